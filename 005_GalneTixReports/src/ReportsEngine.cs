using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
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
        public Boolean bIsDemoMode;

        #region Label Reports

        /// <summary>
        /// One row per attendee in oAttendee; Title is filled only when flgIncludeTitles is set.
        /// </summary>
        public DataSet AttendeeLabelsGet(Boolean flgIncludeTitles, List<Guid> oAttendee)
        {
            DataSet oDS = new DataSet();
            TableAdd(oDS, "Attendee", "FirstName,MI,LastName,Title,GroupName,City,State,Zipcode,Rate", AttendeesGet(oAttendee),
                o => new object[] { o.oName.sFirstName, o.oName.sMI, o.oName.sLastName,
                                    flgIncludeTitles ? PersonGet(o.gPersonID).sTitle : String.Empty,
                                    o.sGroupName, o.oAddress.sCity, o.oAddress.sState, o.oAddress.sZipcode, o.sAttendeeRate });
            return DemoMark(oDS, false);
        }

        /// <summary>
        /// The address of each group in oGroups.
        /// </summary>
        public DataSet AddressesGet(List<Guid> oGroups, Boolean flgDemo)
        {
            DataSet oDS = new DataSet();
            AddressTableAdd(oDS, oGroups.Select(g => AttendeeGroupGet(g, false)));
            return DemoMark(oDS, flgDemo);
        }

        /// <summary>
        /// One row per ticket, straight from the list.
        /// </summary>
        public DataSet TicketLabelsGet(List<EventTicket> oTickets, Boolean flgDemo)
        {
            DataSet oDS = new DataSet();
            TableAdd(oDS, "Ticket", "EventDescription,Name,GroupName", oTickets,
                o => new object[] { o.sEventDescription, o.sName, o.sGroup });
            return DemoMark(oDS, flgDemo);
        }

        /// <summary>
        /// A group's receipt: the group, its persons, their events, its payments and its totals.
        /// </summary>
        public DataSet ReceiptGet(Guid gCompanyID, Boolean flgDemo)
        {
            DataSet oDS = new DataSet();
            Group oGroup = AttendeeGroupGet(gCompanyID, true);

            AddressTableAdd(oDS, new[] { oGroup });
            TableAdd(oDS, "Person", "FirstName,MI,LastName,Title,Rate,RateValue:Double", oGroup.oPersonList,
                o => new object[] { o.oName.sFirstName, o.oName.sMI, o.oName.sLastName, o.sTitle,
                                    o.oRate.sCategoryDescription, o.oRate.dValue });
            TableAdd(oDS, "Event", "Name,EventDescription,EventValue:Double",
                oGroup.oEventList.SelectMany(r => r.Select(e => new { r.oPerson, e })),
                o => new object[] { o.oPerson.oName.FullName(), o.e.sDescription, o.e.dValue });
            oGroup.oPaymentList.ForEach(p => p.sGroupName = oGroup.sName);
            PaymentTableAdd(oDS, oGroup.oPaymentList);
            FeeTableAdd(oDS, new[] { oGroup });
            return DemoMark(oDS, flgDemo);
        }

        #endregion

        #region Listing Reports

        public DataSet AttendeeRateDetailGet(String sFromText, String sToText)
        {
            return AttendeeRateTableGet(AttendeeGet(sFromText, sToText, true, false));
        }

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
            Dictionary<Guid, String> oNames = GroupListGet(false).ToDictionary(g => g.gGroupID, g => g.sName);

            TableAdd(oDS, "Attendee", "FirstName,MI,LastName,GroupName,Rate,RateValue:Double", PersonsPerRateGet(oRate),
                o => new object[] { o.oName.sFirstName, o.oName.sMI, o.oName.sLastName, oNames[o.gCompanyID],
                                    o.oRate.sCategoryDescription, o.oRate.dValue });
            return DemoMark(oDS, false);
        }

        /// <summary>
        /// The groups in the range with the count of their persons.
        /// </summary>
        public DataSet AttendeeCountListGet(String sFromText, String sToText)
        {
            DataSet oDS = new DataSet();
            System.Collections.Hashtable oCounts = ParticpantCountPerGroupGet();

            TableAdd(oDS, "Group", "Name,City,State,AttendeeCount:Int32", GroupListGet(false, sFromText, sToText),
                o => new object[] { o.sName, o.oAddress.sCity, o.oAddress.sState, oCounts[o.gGroupID] ?? 0 });
            return DemoMark(oDS, false);
        }

        public DataSet AttendeeGroupAddressListGet()
        {
            DataSet oDS = new DataSet();
            AddressTableAdd(oDS, GroupListGet(false));
            return DemoMark(oDS, false);
        }

        /// <summary>
        /// The attendees of oEvent, or of every event when it is null.
        /// </summary>
        public DataSet EventAttendeeGet(Event oEvent)
        {
            DataSet oDS = new DataSet();
            TableAdd(oDS, "Attendee", "EventName,FirstName,MI,LastName,GroupName", AttendeeEventGet(oEvent),
                o => new object[] { o.sEventName, o.oName.sFirstName, o.oName.sMI, o.oName.sLastName, o.sGroupName });
            return DemoMark(oDS, false);
        }

        /// <summary>
        /// Each registration of the groups in the range, with the group's address.
        /// </summary>
        public DataSet EventGroupDetailGet(String sFromText, String sToText)
        {
            DataSet oDS = new DataSet();
            TableAdd(oDS, "Attendee", "GroupName,AddressLine1,AddressLine2,City,State,Zipcode,FirstName,MI,LastName,EventName,EventPrice:Double",
                AttendeeGroupEventGet(sFromText, sToText),
                o => new object[] { o.sGroupName, o.oAddress.sAddressLine1, o.oAddress.sAddressLine2, o.oAddress.sCity,
                                    o.oAddress.sState, o.oAddress.sZipcode, o.oName.sFirstName, o.oName.sMI,
                                    o.oName.sLastName, o.sEventName, o.dEventPrice });
            return DemoMark(oDS, false);
        }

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
            Dictionary<Guid, String> oNames = GroupListGet(false, flgLimitGroup ? sFromText : String.Empty,
                                                           flgLimitGroup ? sToText : String.Empty)
                                              .ToDictionary(g => g.gGroupID, g => g.sName);
            PaymentList oPayments = PaymentsGet(flgLimitDate ? dStartDate : DateTime.MinValue,
                                                flgLimitDate ? dEndDate : DateTime.MinValue,
                                                flgLimitMethod ? ePaymentMethod : PaymentMethod.invalid);

            oPayments.RemoveAll(p => !oNames.ContainsKey(p.gCompanyID));
            oPayments.ForEach(p => p.sGroupName = oNames[p.gCompanyID]);
            PaymentTableAdd(oDS, oPayments);
            return DemoMark(oDS, false);
        }

        #endregion

        #region Table Helpers

        private DataSet AttendeeRateTableGet(AttendeeList oAttendees)
        {
            DataSet oDS = new DataSet();
            TableAdd(oDS, "Attendee", "FirstName,MI,LastName,GroupName,AddressLine1,City,State,Zipcode,Rate,RateValue:Double", oAttendees,
                o => new object[] { o.oName.sFirstName, o.oName.sMI, o.oName.sLastName, o.sGroupName, o.oAddress.sAddressLine1,
                                    o.oAddress.sCity, o.oAddress.sState, o.oAddress.sZipcode, o.sAttendeeRate, o.dAttendeePrice });
            return DemoMark(oDS, false);
        }

        private void AddressTableAdd(DataSet oDS, IEnumerable<Group> oGroups)
        {
            TableAdd(oDS, "Group", "Name,AddressLine1,AddressLine2,City,State,Zipcode,Phone,Email", oGroups,
                o => new object[] { o.sName, o.oAddress.sAddressLine1, o.oAddress.sAddressLine2, o.oAddress.sCity,
                                    o.oAddress.sState, o.oAddress.sZipcode, o.oPhoneNumber.sPhoneNumber, o.sEmail });
        }

        private void FeeTableAdd(DataSet oDS, IEnumerable<Group> oGroups)
        {
            TableAdd(oDS, "Fees", "Name,ParticipantFee:Decimal,EventFee:Decimal,TotalCharges:Decimal,Paid:Decimal,Balance:Decimal", oGroups,
                o => new object[] { o.sName, o.oFinancials.dParticipantFee, o.oFinancials.dEventFee,
                                    o.oFinancials.TotalCharges(), o.oFinancials.dPaid, o.oFinancials.Balance() });
        }

        private void PaymentTableAdd(DataSet oDS, IEnumerable<Payment> oPayments)
        {
            TableAdd(oDS, "Payment", "GroupName,Date:DateTime,Method,Description,AdditionalNumber:Int32,Amount:Double", oPayments,
                o => new object[] { o.sGroupName, o.dtCreated, GetPaymentMethodDescription(o.eMethod), o.sDescription,
                                    o.iAdditionalNumber, o.dValue });
        }

        /// <summary>
        /// Adds table sName with a row per item. sColumns lists the column names, each text unless
        /// it names a System type after a colon ("Amount:Double").
        /// </summary>
        private void TableAdd<T>(DataSet oDS, String sName, String sColumns, IEnumerable<T> oItems, Func<T, object[]> fRow)
        {
            DataTable oTable = oDS.Tables.Add(sName);
            foreach (String sColumn in sColumns.Split(','))
            {
                String[] sParts = sColumn.Split(':');
                oTable.Columns.Add(sParts[0], sParts.Length > 1 ? Type.GetType("System." + sParts[1]) : typeof(String));
            }
            foreach (T oItem in oItems)
            {
                oTable.Rows.Add(fRow(oItem));
            }
        }

        /// <summary>
        /// Gives every table a DemoText column: "DEMO" on each row when flgDemo or bIsDemoMode is
        /// set, empty otherwise.
        /// </summary>
        private DataSet DemoMark(DataSet oDS, Boolean flgDemo)
        {
            String sText = (flgDemo || bIsDemoMode) ? "DEMO" : String.Empty;

            foreach (DataTable oTable in oDS.Tables)
            {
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
