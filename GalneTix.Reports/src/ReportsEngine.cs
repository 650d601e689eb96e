/*
 * Builds the DataSets the report layouts read: each public method loads entities through the
 * DBEngine methods it inherits, writes them into named tables whose column order matches the order
 * of the values in each row, and returns through DemoMark. Shared helpers add the Group, Fees and
 * Payment tables, so the receipt and the listings that use them get the same columns. bIsDemoMode
 * is read when DemoMark runs, so it must be set before a report is built; methods with a flgDemo
 * parameter can also force the mark, and the rest pass false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using GalneTix.Data;
using GalneTix.Entities;
using static GalneTix.Entities.Constants;

namespace GalneTix.Reports
{
    /// <summary>
    /// Turns the data layer's report queries into DataSets for the report layouts. Every table
    /// carries a DemoText column: "DEMO" on each row in demo mode, empty with a licence.
    /// </summary>
    public class ReportsEngine : DBEngine
    {
        #region Fields

        /// <summary>
        /// Set when the program runs without a licence: every report is marked DEMO.
        /// </summary>
        public Boolean bIsDemoMode;

        #endregion

        #region Label Reports

        /// <summary>
        /// One row per attendee in oAttendee; Title is filled only when flgIncludeTitles is set.
        /// </summary>
        public DataSet AttendeeLabelsGet(Boolean flgIncludeTitles, List<Guid> oAttendee)
        {
            DataSet oDS = new DataSet();
            DataTable oTable = oDS.Tables.Add("Attendee");

            // Title is always a column, holding empty strings when titles are off, so the layout
            // sees the same nine data columns either way.
            ColumnsAdd(oTable, typeof(String), "FirstName", "MI", "LastName", "Title", "GroupName", "City", "State", "Zipcode", "Rate");
            foreach (Attendee oItem in AttendeesGet(oAttendee))
            {
                // With titles on, each row costs one more PersonGet call for the attendee's
                // gPersonID; the other values come from the Attendee itself.
                oTable.Rows.Add(oItem.oName.sFirstName, oItem.oName.sMI, oItem.oName.sLastName,
                                flgIncludeTitles ? PersonGet(oItem.gPersonID).sTitle : String.Empty, oItem.sGroupName,
                                oItem.oAddress.sCity, oItem.oAddress.sState, oItem.oAddress.sZipcode, oItem.sAttendeeRate);
            }
            // false here, so only bIsDemoMode decides the DEMO mark.
            return DemoMark(oDS, false);
        }

        /// <summary>
        /// The address of each group in oGroups.
        /// </summary>
        public DataSet AddressesGet(List<Guid> oGroups, Boolean flgDemo)
        {
            DataSet oDS = new DataSet();
            GroupList oList = new GroupList();

            // Rows follow the order of the IDs in oGroups; each group is loaded with false, as in
            // the listings.
            foreach (Guid gGroupID in oGroups)
            {
                oList.Add(AttendeeGroupGet(gGroupID, false));
            }
            AddressTableAdd(oDS, oList);
            return DemoMark(oDS, flgDemo);
        }

        /// <summary>
        /// One row per ticket, straight from the list.
        /// </summary>
        public DataSet TicketLabelsGet(List<EventTicket> oTickets, Boolean flgDemo)
        {
            DataSet oDS = new DataSet();
            DataTable oTable = oDS.Tables.Add("Ticket");

            ColumnsAdd(oTable, typeof(String), "EventDescription", "Name", "GroupName");
            foreach (EventTicket oItem in oTickets)
            {
                // Takes the tickets as given; no data is read for this report.
                oTable.Rows.Add(oItem.sEventDescription, oItem.sName, oItem.sGroup);
            }
            return DemoMark(oDS, flgDemo);
        }

        /// <summary>
        /// A group's receipt: the group, its persons, their events, its payments and its totals.
        /// </summary>
        public DataSet ReceiptGet(Guid gCompanyID, Boolean flgDemo)
        {
            DataSet oDS = new DataSet();
            // Loaded with true, unlike the other group reads in this class; the person, event and
            // payment lists below are all taken from this one group.
            Group oGroup = AttendeeGroupGet(gCompanyID, true);
            GroupList oList = new GroupList();
            DataTable oTable;

            // A one-group list lets the shared Group and Fees helpers serve the receipt, each
            // giving a single row.
            oList.Add(oGroup);
            AddressTableAdd(oDS, oList);

            oTable = oDS.Tables.Add("Person");
            ColumnsAdd(oTable, typeof(String), "FirstName", "MI", "LastName", "Title", "Rate");
            // Added after the strings so RateValue is the sixth column, matching the sixth value
            // in each row below.
            ColumnsAdd(oTable, typeof(Double), "RateValue");
            foreach (Person oItem in oGroup.oPersonList)
            {
                oTable.Rows.Add(oItem.oName.sFirstName, oItem.oName.sMI, oItem.oName.sLastName, oItem.sTitle,
                                oItem.oRate.sCategoryDescription, oItem.oRate.dValue);
            }

            oTable = oDS.Tables.Add("Event");
            ColumnsAdd(oTable, typeof(String), "Name", "EventDescription");
            ColumnsAdd(oTable, typeof(Double), "EventValue");
            foreach (RegisteredEvents oEvents in oGroup.oEventList)
            {
                // One row per event per person; the Name column holds the full name of the person
                // the RegisteredEvents entry belongs to.
                foreach (Event oItem in oEvents)
                {
                    oTable.Rows.Add(oEvents.oPerson.oName.FullName(), oItem.sDescription, oItem.dValue);
                }
            }

            // The group's own payment objects get its name, as PaymentTableAdd reads GroupName
            // from each payment; this must come before that call.
            foreach (Payment oItem in oGroup.oPaymentList)
            {
                oItem.sGroupName = oGroup.sName;
            }
            PaymentTableAdd(oDS, oGroup.oPaymentList);
            FeeTableAdd(oDS, oList);
            return DemoMark(oDS, flgDemo);
        }

        #endregion

        #region Listing Reports

        /// <summary>
        /// The attendees whose names fall in the range, with their rates.
        /// </summary>
        public DataSet AttendeeRateDetailGet(String sFromText, String sToText)
        {
            // Same table as AttendeeRateGroupGet; only the two flags given to AttendeeGet differ,
            // true then false here.
            return AttendeeRateTableGet(AttendeeGet(sFromText, sToText, true, false));
        }

        /// <summary>
        /// The attendees of the groups whose names fall in the range, with their rates.
        /// </summary>
        public DataSet AttendeeRateGroupGet(String sFromText, String sToText)
        {
            return AttendeeRateTableGet(AttendeeGet(sFromText, sToText, false, true));
        }

        /// <summary>
        /// The persons with oRate, each with the name of its group.
        /// </summary>
        public DataSet AttendeeByRateGet(Category oRate)
        {
            DataSet oDS = new DataSet();
            DataTable oTable = oDS.Tables.Add("Attendee");
            // Names come from all groups, unfiltered; a person whose gCompanyID is not among them
            // makes the indexer below throw KeyNotFoundException.
            Dictionary<Guid, String> oNames = GroupNamesGet(GroupListGet(false));

            ColumnsAdd(oTable, typeof(String), "FirstName", "MI", "LastName", "GroupName", "Rate");
            ColumnsAdd(oTable, typeof(Double), "RateValue");
            foreach (Person oItem in PersonsPerRateGet(oRate))
            {
                oTable.Rows.Add(oItem.oName.sFirstName, oItem.oName.sMI, oItem.oName.sLastName, oNames[oItem.gCompanyID],
                                oItem.oRate.sCategoryDescription, oItem.oRate.dValue);
            }
            return DemoMark(oDS, false);
        }

        /// <summary>
        /// The groups in the range with the count of their persons.
        /// </summary>
        public DataSet AttendeeCountListGet(String sFromText, String sToText)
        {
            DataSet oDS = new DataSet();
            DataTable oTable = oDS.Tables.Add("Group");
            // Counts keyed by group ID; the Hashtable indexer gives null for a missing key.
            Hashtable oCounts = ParticpantCountPerGroupGet();

            ColumnsAdd(oTable, typeof(String), "Name", "City", "State");
            ColumnsAdd(oTable, typeof(Int32), "AttendeeCount");
            foreach (Group oItem in GroupListGet(false, sFromText, sToText))
            {
                // A group with no entry in the counts gets 0 through ??, so it is still listed.
                oTable.Rows.Add(oItem.sName, oItem.oAddress.sCity, oItem.oAddress.sState, oCounts[oItem.gGroupID] ?? 0);
            }
            return DemoMark(oDS, false);
        }

        /// <summary>
        /// The address of every group.
        /// </summary>
        public DataSet AttendeeGroupAddressListGet()
        {
            DataSet oDS = new DataSet();
            // Every group, with no range.
            AddressTableAdd(oDS, GroupListGet(false));
            return DemoMark(oDS, false);
        }

        /// <summary>
        /// The attendees of oEvent, or of every event when it is null.
        /// </summary>
        public DataSet EventAttendeeGet(Event oEvent)
        {
            DataSet oDS = new DataSet();
            DataTable oTable = oDS.Tables.Add("Attendee");

            ColumnsAdd(oTable, typeof(String), "EventName", "FirstName", "MI", "LastName", "GroupName");
            // The EventName column lets rows of several events be told apart when oEvent is null.
            foreach (Attendee oItem in AttendeeEventGet(oEvent))
            {
                oTable.Rows.Add(oItem.sEventName, oItem.oName.sFirstName, oItem.oName.sMI, oItem.oName.sLastName, oItem.sGroupName);
            }
            return DemoMark(oDS, false);
        }

        /// <summary>
        /// Each registration of the groups in the range, with the group's address.
        /// </summary>
        public DataSet EventGroupDetailGet(String sFromText, String sToText)
        {
            DataSet oDS = new DataSet();
            DataTable oTable = oDS.Tables.Add("Attendee");

            // Eleven columns in the order of the row values below, with the Double EventPrice
            // last.
            ColumnsAdd(oTable, typeof(String), "GroupName", "AddressLine1", "AddressLine2", "City", "State", "Zipcode",
                       "FirstName", "MI", "LastName", "EventName");
            ColumnsAdd(oTable, typeof(Double), "EventPrice");
            foreach (Attendee oItem in AttendeeGroupEventGet(sFromText, sToText))
            {
                oTable.Rows.Add(oItem.sGroupName, oItem.oAddress.sAddressLine1, oItem.oAddress.sAddressLine2, oItem.oAddress.sCity,
                                oItem.oAddress.sState, oItem.oAddress.sZipcode, oItem.oName.sFirstName, oItem.oName.sMI,
                                oItem.oName.sLastName, oItem.sEventName, oItem.dEventPrice);
            }
            return DemoMark(oDS, false);
        }

        /// <summary>
        /// The charges, payments and balance of each group in the range.
        /// </summary>
        public DataSet GroupFeesGet(String sFromText, String sToText)
        {
            DataSet oDS = new DataSet();
            FeeTableAdd(oDS, GroupListGet(false, sFromText, sToText));
            return DemoMark(oDS, false);
        }

        /// <summary>
        /// The payments, limited by date, by method and by group range, each only when its flag is set.
        /// </summary>
        public DataSet TranactionListByDateRangeGet(DateTime dStartDate, DateTime dEndDate, String sFromText, String sToText,
                                                    PaymentMethod ePaymentMethod, Boolean flgLimitDate,
                                                    Boolean flgLimitMethod, Boolean flgLimitGroup)
        {
            DataSet oDS = new DataSet();
            // The group range is passed only when flgLimitGroup is set, String.Empty otherwise;
            // PaymentsGet receives no group limit, so groups are filtered below by matching
            // payments to this lookup.
            Dictionary<Guid, String> oNames = GroupNamesGet(GroupListGet(false, flgLimitGroup ? sFromText : String.Empty,
                                                                         flgLimitGroup ? sToText : String.Empty));
            // Date and method limits that are off pass DateTime.MinValue and PaymentMethod.invalid
            // instead of the caller's values.
            PaymentList oPayments = PaymentsGet(flgLimitDate ? dStartDate : DateTime.MinValue,
                                                flgLimitDate ? dEndDate : DateTime.MinValue,
                                                flgLimitMethod ? ePaymentMethod : PaymentMethod.invalid);
            PaymentList oList = new PaymentList();

            foreach (Payment oItem in oPayments)
            {
                // A payment whose gCompanyID is not in the lookup is dropped, whether or not
                // flgLimitGroup is set.
                if (oNames.ContainsKey(oItem.gCompanyID))
                {
                    // Sets the name on the payment object itself, for PaymentTableAdd to read.
                    oItem.sGroupName = oNames[oItem.gCompanyID];
                    oList.Add(oItem);
                }
            }
            PaymentTableAdd(oDS, oList);
            return DemoMark(oDS, false);
        }

        #endregion

        #region Table Helpers

        /// <summary>
        /// Shared by both rate listings: Rate is the attendee's rate text and RateValue its price.
        /// </summary>
        private DataSet AttendeeRateTableGet(AttendeeList oAttendees)
        {
            DataSet oDS = new DataSet();
            DataTable oTable = oDS.Tables.Add("Attendee");

            ColumnsAdd(oTable, typeof(String), "FirstName", "MI", "LastName", "GroupName", "AddressLine1", "City", "State", "Zipcode", "Rate");
            ColumnsAdd(oTable, typeof(Double), "RateValue");
            foreach (Attendee oItem in oAttendees)
            {
                oTable.Rows.Add(oItem.oName.sFirstName, oItem.oName.sMI, oItem.oName.sLastName, oItem.sGroupName, oItem.oAddress.sAddressLine1,
                                oItem.oAddress.sCity, oItem.oAddress.sState, oItem.oAddress.sZipcode, oItem.sAttendeeRate, oItem.dAttendeePrice);
            }
            return DemoMark(oDS, false);
        }

        /// <summary>
        /// Adds the Group table, one row per group in list order; Phone comes from the group's
        /// oPhoneNumber.
        /// </summary>
        private void AddressTableAdd(DataSet oDS, GroupList oGroups)
        {
            DataTable oTable = oDS.Tables.Add("Group");

            ColumnsAdd(oTable, typeof(String), "Name", "AddressLine1", "AddressLine2", "City", "State", "Zipcode", "Phone", "Email");
            foreach (Group oItem in oGroups)
            {
                oTable.Rows.Add(oItem.sName, oItem.oAddress.sAddressLine1, oItem.oAddress.sAddressLine2, oItem.oAddress.sCity,
                                oItem.oAddress.sState, oItem.oAddress.sZipcode, oItem.oPhoneNumber.sPhoneNumber, oItem.sEmail);
            }
        }

        /// <summary>
        /// Adds the Fees table; TotalCharges and Balance are computed by each group's oFinancials,
        /// not here.
        /// </summary>
        private void FeeTableAdd(DataSet oDS, GroupList oGroups)
        {
            DataTable oTable = oDS.Tables.Add("Fees");

            ColumnsAdd(oTable, typeof(String), "Name");
            // These five columns are Decimal, while rate, event and payment amounts elsewhere in
            // this class are Double.
            ColumnsAdd(oTable, typeof(Decimal), "ParticipantFee", "EventFee", "TotalCharges", "Paid", "Balance");
            foreach (Group oItem in oGroups)
            {
                oTable.Rows.Add(oItem.sName, oItem.oFinancials.dParticipantFee, oItem.oFinancials.dEventFee,
                                oItem.oFinancials.TotalCharges(), oItem.oFinancials.dPaid, oItem.oFinancials.Balance());
            }
        }

        private void PaymentTableAdd(DataSet oDS, PaymentList oPayments)
        {
            DataTable oTable = oDS.Tables.Add("Payment");

            // One ColumnsAdd call per type run keeps the order GroupName, Date, Method,
            // Description, AdditionalNumber, Amount, matching the row values.
            ColumnsAdd(oTable, typeof(String), "GroupName");
            ColumnsAdd(oTable, typeof(DateTime), "Date");
            ColumnsAdd(oTable, typeof(String), "Method", "Description");
            ColumnsAdd(oTable, typeof(Int32), "AdditionalNumber");
            ColumnsAdd(oTable, typeof(Double), "Amount");
            foreach (Payment oItem in oPayments)
            {
                // Method holds the description text for eMethod, not the enum value.
                oTable.Rows.Add(oItem.sGroupName, oItem.dtCreated, GetPaymentMethodDescription(oItem.eMethod), oItem.sDescription,
                                oItem.iAdditionalNumber, oItem.dValue);
            }
        }

        /// <summary>
        /// Adds a column of type tType to oTable for each name in sNames, in order.
        /// </summary>
        private void ColumnsAdd(DataTable oTable, Type tType, params String[] sNames)
        {
            // An empty sNames adds no columns; a name already in the table makes Columns.Add throw
            // DuplicateNameException, which is also why each helper's table can be added to a
            // DataSet only once.
            foreach (String sName in sNames)
            {
                oTable.Columns.Add(sName, tType);
            }
        }

        /// <summary>
        /// The name of each group in oGroups, by its ID.
        /// </summary>
        private Dictionary<Guid, String> GroupNamesGet(GroupList oGroups)
        {
            Dictionary<Guid, String> oNames = new Dictionary<Guid, String>();

            foreach (Group oItem in oGroups)
            {
                // The indexer overwrites, so a group ID seen twice keeps the later name instead of
                // throwing as Add would.
                oNames[oItem.gGroupID] = oItem.sName;
            }
            return oNames;
        }

        /// <summary>
        /// Gives every table a DemoText column: "DEMO" on each row when flgDemo or bIsDemoMode is
        /// set, empty otherwise.
        /// </summary>
        private DataSet DemoMark(DataSet oDS, Boolean flgDemo)
        {
            // Either flag gives DEMO: e.g. flgDemo false with bIsDemoMode true still marks every
            // row.
            String sText = (flgDemo || bIsDemoMode) ? "DEMO" : String.Empty;

            foreach (DataTable oTable in oDS.Tables)
            {
                // Added after the rows are filled, so DemoText is the last column and each
                // existing row starts as DBNull until the loop sets it; a table with no rows still
                // gets the column. A second DemoMark on the same DataSet would throw
                // DuplicateNameException.
                oTable.Columns.Add("DemoText", typeof(String));
                foreach (DataRow oRow in oTable.Rows)
                {
                    oRow["DemoText"] = sText;
                }
            }
            return oDS;
        }

        #endregion
    }
}
