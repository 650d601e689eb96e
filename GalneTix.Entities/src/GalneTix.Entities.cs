/*
 * Defines the data entities for groups, attendees, rate categories, conferences, addresses and
 * phone numbers, plus the shared enums and the payment-method text conversions in Constants.
 * Group, Category, Person and Conference build History records by comparing the current object
 * with a second instance. The current object supplies the "from" values and the compare object
 * supplies the "to" values, and a null compare means creation. ChangeFieldsGet writes the
 * description text, HandleHistory wraps it in a record, and Group and Category return null when
 * nothing changed. The IComparer classes sort lists of groups, event items, categories and people
 * by one key each, in pairs that order in opposite directions, while GuidKeyList keeps a cursor
 * for moving through a list of keys one record at a time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace GalneTix.Entities
{
    /// <summary>
    /// Holds the shared enums and two static conversions between PaymentMethod and its display
    /// text; it has no instance state.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Every member has an explicit number, so reordering the members does not change their
        /// integer values.
        /// </summary>
        public enum ReportType
        {
            Invalid = 0,
            AttendeeReport = 1,
            GroupReport = 2,
            EventReport = 3,
            NameLabel = 4,
            TicketLabel = 5,
            PaymentReport = 6,
            Receipt = 7,
            AddressLabel = 8,
            MultiGroup = 9,
            MultiEvent = 10,
            ListingRange = 11,
            ProcessPayment = 12,
            SingleEvent = 13,
            NameBadge = 14
        }
        public enum ReportLimiter
        {
            Invalid = 0,
            GroupOnly = 1,
            AttendeeOnly = 2,
            AlphaState = 3,
            AttendeeRate = 4,
            Event = 5,
            Financial = 6,
            AttendeeCategoryDropdown = 7,
            RunReportOnly = 8,
            EventDropdown = 9,
            AllSixLimiter = 10
        }
    

        public enum eDBType
        {
            Access = 0
        }
        public enum eMainPanels
        {
            Contacts = 0,
            Events = 1,
            History = 2,
            Financial = 3
        }
        public enum eRightPanels
        {
            AttendeeGroupList = 0,
            AttendeeGroupDetail = 1,
            EventRegistrationList = 2,
            EventRegistrationDetail = 3,
            ReportList = 4,
            StaffList = 5,
            PaymentList = 6,
            LicenseList = 7,
            Login = 8,
            MessageDetail = 9,
            ConferenceDetail = 10
        }
        /// <summary>
        /// Sort keys come in desc/asc pairs; invalid is the first member, so default(eGroupSort) is
        /// invalid.
        /// </summary>
        public enum eGroupSort
        {
            invalid,
            namedesc,
            nameasc,
            addressdesc,
            addressasc,
            ratedesc,
            rateasc,
            pricedesc,
            priceasc,
            totaldesc,
            totalasc,
            paiddesc,
            paidasc,
            balancedesc,
            balanceasc,
            maxdesc,
            maxasc,
            paytypedesc,
            paytypeasc,
            enterdatedesc,
            enterdateasc,
            descdesc,
            descasc,
            codedesc,
            codeasc,
            enrolleddesc,
            enrolledasc
        }
        /// <summary>
        /// Values are implicit and run from 0 in declaration order, so inserting a member in the
        /// middle shifts every later value; invalid is 0 and is the default.
        /// </summary>
        public enum PaymentMethod
        {
            invalid,
            cash,
            check,
            mastercard,
            visa,
            amex,
            refund,
            other,
            CreditCard,
            DebitCard,
            Money_Order,
            PO,
            Wire
        }
        /// <summary>
        /// Maps each member to its display text, and invalid becomes "(select)". A value outside
        /// the declared members matches no case and returns an empty string.
        /// </summary>
        public static string GetPaymentMethodDescription(PaymentMethod eMethod)
        {
            string sDesc = string.Empty;
            switch(eMethod)
            {
                case PaymentMethod.invalid:
                    sDesc = "(select)";
                    break;
                case PaymentMethod.refund:
                    sDesc = "Refund";
                    break;
                case PaymentMethod.amex:
                    sDesc = "American Express";
                    break;
                case PaymentMethod.cash:
                    sDesc = "Cash";
                    break;
                case PaymentMethod.check:
                    sDesc = "Check";
                    break;
                case PaymentMethod.mastercard:
                    sDesc = "Mastercard";
                    break;
                case PaymentMethod.visa:
                    sDesc = "Visa";
                    break;
                case PaymentMethod.other:
                    sDesc = "Other";
                    break;
                case PaymentMethod.CreditCard:
                    sDesc = "Credit Card";
                    break;
                case PaymentMethod.DebitCard:
                    sDesc = "Debit Card";
                    break;
                case PaymentMethod.Money_Order:
                    sDesc = "Money Order";
                    break;
                case PaymentMethod.PO:
                    sDesc = "PO";
                    break;
                case PaymentMethod.Wire:
                    sDesc = "Wire";
                    break;
            }
            return sDesc;
        }
        /// <summary>
        /// Reverses GetPaymentMethodDescription with an exact, case-sensitive match on the display
        /// text. Anything else falls through to invalid, including "(select)", "credit card" in
        /// lower case and null. The round trip holds for every named method: Money_Order gives
        /// "Money Order", which gives Money_Order again.
        /// </summary>
        public static PaymentMethod GetPaymentMethodEnum(String sMethod)
        {
            PaymentMethod ePm = PaymentMethod.invalid;
            switch (sMethod)
            {
                case "American Express":
                    ePm = PaymentMethod.amex;
                    break;
                case "Cash":
                    ePm = PaymentMethod.cash;
                    break;
                case "Check":
                    ePm = PaymentMethod.check;
                    break;
                case "Mastercard":
                    ePm = PaymentMethod.mastercard;
                    break;
                case "Visa":
                    ePm = PaymentMethod.visa;
                    break;
                case "Refund":
                    ePm = PaymentMethod.refund;
                    break;
                case "Other":
                    ePm = PaymentMethod.other;
                    break;
                case "Credit Card":
                    ePm = PaymentMethod.CreditCard;
                    break;
                case "Debit Card":
                    ePm = PaymentMethod.DebitCard;
                    break;
                case "Money Order":
                    ePm = PaymentMethod.Money_Order;
                    break;
                case "PO":
                    ePm = PaymentMethod.PO;
                    break;
                case "Wire":
                    ePm = PaymentMethod.Wire;
                    break;
            }
            return ePm;
        }
        public enum ProductType
        {
            Invalid,
            Basic,
            Professional,
            Enterprise
        }
        /// <summary>
        /// create is the zero member, so a new History reports create until eActionType is
        /// assigned.
        /// </summary>
        public enum HistoryAction
        {
            create,
            modify,
            delete
        }
        public enum HistoryType
        {
            Group,
            Person,
            RegisterEvent,
            Payment,
            Conference
        }
    }
    /// <summary>
    /// Holds the conference header data with its own category and event lists; it offers
    /// HandleHistory but does not declare IHistory.
    /// </summary>
    public class Conference
    {
        #region ENTITIES

        public int iConferenceID;
        public string sName = string.Empty;
        public bool flgUseLogo;
        public object oLocation;
        public Image bGraphic;
        public int iBrightness = 0;
        public int iContrast = 0;
        public DateTime dStartDate = DateTime.Now;
        public DateTime dEndDate = DateTime.Now;

        /// <summary>
        /// HandleHistory reads this flag from the compare object, and it fills a modify record only
        /// when the flag is true.
        /// </summary>
        public bool bHasChanged = false;
        public CategoryList listCategories = new CategoryList();
        public EventList listEvents = new EventList();
        #endregion

        #region CONSTRUCTOR
        public Conference()
        {
        }
        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Each line reads "  Label:old to new", where this object holds the old value and oCompare
        /// the new one. Only the name, the use-logo flag and the logo are compared; dates,
        /// location, brightness and contrast are not. Image does not overload !=, so the logo is
        /// compared by reference and any new Image instance counts as changed. With a null compare,
        /// the name and flag lines are always written, and the logo line only when a graphic is
        /// set.
        /// </summary>
        public string ChangeFieldsGet(Conference oCompare)
        {
            StringBuilder sChanges = new StringBuilder();
            if (oCompare != null)
            {
                if (oCompare.sName != sName)
                    sChanges.Append("  Name:" + sName + " to " + oCompare.sName + Environment.NewLine);
                if (oCompare.flgUseLogo != flgUseLogo)
                    sChanges.Append("  Use logo:" + flgUseLogo.ToString() + " to " + oCompare.flgUseLogo.ToString() + Environment.NewLine);
                if (oCompare.bGraphic != bGraphic)
                    sChanges.Append("  Logo changed:" + Environment.NewLine);
            }
            else
            {
                sChanges.Append("  Name:" + sName + Environment.NewLine);
                sChanges.Append("  Use logo:" + flgUseLogo.ToString() + Environment.NewLine);
                if(bGraphic != null)
                sChanges.Append("  Logo added:" + Environment.NewLine);

            }
            return sChanges.ToString();
        }

        /// <summary>
        /// oCompare must be a Conference or null, because any other type throws
        /// InvalidCastException at the cast. This method never returns null. When the compare
        /// object has bHasChanged false, the record keeps its defaults: create as the action and a
        /// null description. gCompanyID is not set.
        /// </summary>
        public History HandleHistory(object oCompare, DateTime dtTime)
        {
            History oHist = new History();
            oHist.eHistoryType = Constants.HistoryType.Conference;
            oHist.dtCreated = dtTime;
            if (oCompare != null)
            {
                if (((Conference)oCompare).bHasChanged)
                {
                    oHist.eActionType = Constants.HistoryAction.modify;
                    oHist.sDescription = ChangeFieldsGet((Conference)oCompare);
                }
            }
            else
            {
                oHist.eActionType = Constants.HistoryAction.create;
                oHist.sDescription = ChangeFieldsGet(null);
            }

            return oHist;
        }

        #endregion

    }
	


    //====================================================================================================
    #region ADDRESS
    public class AddressInfo
    {
        public string sAddrLine1 = string.Empty;
        public string sAddrLine2 = string.Empty;
        public string sAddrLine3 = string.Empty;
        public string sAddrLine4 = string.Empty;
        public string sCity = string.Empty;
        public string sState = string.Empty;
        public string sPostal = string.Empty;
        public string sCountry = string.Empty;

        public void FormatAddress()
        { sAddrLine3 = sCity + ", " + sState + " " + sPostal; }
        /// <summary>
        /// Joins the non-empty lines in order with no separator, so "L1" and "L2" come out as
        /// "L1L2". Country is never included. Every line must be non-null, because each one is
        /// checked through Length.
        /// </summary>
        public string FullAddress()
        {
            StringBuilder sb = new StringBuilder();
            if (sAddrLine1.Length > 0)
            {
                sb.Append(sAddrLine1);
            }
            if (sAddrLine2.Length > 0)
            {
                sb.Append(sAddrLine2);
            }

            if (sAddrLine3.Length > 0)
            {
                sb.Append(sAddrLine3);
            }

            if (sAddrLine4.Length > 0)
            {
                sb.Append(sAddrLine4);
            }
            return sb.ToString();
        }
    }
    #endregion
    //----------------------------------------------------------------------------------------------------

    public class GuidKeyList : List<Guid>
    {
        /// <summary>
        /// Zero-based index into the list. CurrentPosition shows it one-based, so index 0 reads as
        /// 1, and it reads as 1 even when the list is empty.
        /// </summary>
        protected int miCurrentPosition = 0;

        public int CurrentPosition { get { return miCurrentPosition + 1; } }

        /// <summary>
        /// Returns Guid.Empty for an empty list instead of indexing into it.
        /// </summary>
        public Guid GetCurrentKey() 
        { 
            Guid gKey = Guid.Empty;
            if(this.Count > 0)
            {
                gKey = this[miCurrentPosition];
            }
            return gKey; 
        }
        /// <summary>
        /// Stops at the last element and never wraps. On an empty list Count - 1 is -1, so the
        /// position never moves.
        /// </summary>
        public void MoveNext() 
        {
            if (miCurrentPosition < (this.Count - 1))
            {
                ++miCurrentPosition;
            }
        }
        /// <summary>
        /// Stops at the first element and never wraps to the end.
        /// </summary>
        public void MovePrevious() 
        {
            if (miCurrentPosition > 0)
            {
                --miCurrentPosition;
            }
        }
        /// <summary>
        /// Rule: if the key is not in the list, the position goes back to the first key.
        /// Duplicate keys resolve to the first match.
        /// </summary>
        public void SyncPosition(Guid gCompanyID)
        {
            // Traces: for [A,B,C], syncing to B skips A (count 1), then matches B and breaks,
            // leaving 1. Syncing to D counts up to 3, which equals Count, so the position resets
            // to 0. An empty list leaves 0 == Count, which also gives 0.
            miCurrentPosition = 0;
            foreach(Guid gKey in this)
            {
                if (gKey == gCompanyID) break;
                ++miCurrentPosition;
            }
            if (miCurrentPosition == this.Count) miCurrentPosition = 0;
        }
    }

    public class ContactName
    {
        #region ENTITIES
        public string sFirst = string.Empty;
        public string sLast = string.Empty;
        public string sMiddle = string.Empty;

        public AddressInfo oAddressInfo = new AddressInfo();
        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// Always inserts two separating spaces and never trims, so an empty middle name gives "A
        /// B" with a double space.
        /// </summary>
        public string sFullName()
        {
            StringBuilder sbFullName = new StringBuilder();
            sbFullName.Append(sFirst);
            sbFullName.Append(" ");
            sbFullName.Append(sMiddle);
            sbFullName.Append(" ");
            sbFullName.Append(sLast);
            return sbFullName.ToString();
        }
        #endregion


    }

    [Serializable]
    public class Group : IHistory
    {
        #region FIELDS
        public Guid gGroupID;
        public string sName = string.Empty;
        public Address oAddress = new Address();
        public PhoneNumber oPhoneNumber = new PhoneNumber();
        public string sEmail = string.Empty;

        /// <summary>
        /// Created in the constructor with a back reference to this Group; the total, paid and
        /// balance comparers read their values from it.
        /// </summary>
        public Financials oFinancials = null;
        public PersonList oPersonList = new PersonList();
        public RegisteredEntries oEventList = new RegisteredEntries();
        public PaymentList oPaymentList = new PaymentList();
        /// <summary>
        /// Changed only through IsChanged; no other code in this class sets it.
        /// </summary>
        private bool flgChanged = false;
        #endregion

        #region CONSTRUCTOR
        public Group()
        {           
            oFinancials = new Financials(this);
        }
        #endregion

        #region PUBLIC
        public bool IsChanged { get { return flgChanged; } set { flgChanged = value; } }

        public string ChangeFieldsGet(Group oCompare)
        {
            StringBuilder sChanges = new StringBuilder();
            if (oCompare != null)
            {
                sChanges.Append(Environment.NewLine);
                if (oCompare.sName != sName) 
                    sChanges.Append("  Name:" + sName + " to " + oCompare.sName + Environment.NewLine);
                if (oCompare.oAddress.sAddressLine1 != oAddress.sAddressLine1) 
                    sChanges.Append("  Address:" + oAddress.sAddressLine1 + " to " + oCompare.oAddress.sAddressLine1 + Environment.NewLine);
                if (oCompare.oAddress.sCity != oAddress.sCity) 
                    sChanges.Append("  City:" + oAddress.sCity + " to " + oCompare.oAddress.sCity + Environment.NewLine);
                if (oCompare.oAddress.sState != oAddress.sState) 
                    sChanges.Append("  State:" + oAddress.sState + " to " + oCompare.oAddress.sState + Environment.NewLine);
                if (oCompare.oAddress.sZipcode != oAddress.sZipcode) 
                    sChanges.Append("  Zipcode:" + oAddress.sZipcode + " to " + oCompare.oAddress.sZipcode + Environment.NewLine);
                if (oCompare.oPhoneNumber.sPhoneNumber != oPhoneNumber.sPhoneNumber) 
                    sChanges.Append("  Phone:" + oPhoneNumber.FormattedOfficial + " to " + oCompare.oPhoneNumber.FormattedOfficial + Environment.NewLine);
                if (oCompare.sEmail != sEmail) 
                    sChanges.Append("  Email:" + sEmail + " to " + oCompare.sEmail);
            }
            else
            {
                // On creation, only non-empty fields are listed, and the phone appears as stripped
                // digits.
                if (sName.Length > 0) 
                    sChanges.Append("  Name:" + sName + Environment.NewLine);
                if (oAddress.sAddressLine1.Length > 0) 
                    sChanges.Append("  Address:" + oAddress.sAddressLine1 + Environment.NewLine);
                if (oAddress.sCity.Length > 0) 
                    sChanges.Append("  City:" + oAddress.sCity + Environment.NewLine);
                if (oAddress.sState.Length > 0) 
                    sChanges.Append("  State:" + oAddress.sState + Environment.NewLine);
                if (oAddress.sZipcode.Length > 0) 
                    sChanges.Append("  Zipcode:" + oAddress.sZipcode + Environment.NewLine);
                if (oPhoneNumber.sPhoneNumber.Length > 0) 
                    sChanges.Append("  Phone:" + oPhoneNumber.sPhoneNumber + Environment.NewLine);
                if (sEmail.Length > 0) 
                    sChanges.Append("  Email:" + sEmail + Environment.NewLine);
            }
             return sChanges.ToString();
        }

        /// <summary>
        /// oCompare must be a Group or null. Traced: a modify where no field differs yields a
        /// description of just Environment.NewLine, and TrimStart removes the carriage return and
        /// line feed, leaving length 0, so the method returns null. A create with every field empty
        /// also returns null, so callers must handle a null result.
        /// </summary>
        public History HandleHistory(object oCompare, DateTime dtTime)
        {
            History oHist = new History();
            oHist.eHistoryType = Constants.HistoryType.Group;
            oHist.gCompanyID = gGroupID;
            oHist.dtCreated = dtTime;
            string sTemp = string.Empty;
            if (oCompare == null)
            {
                oHist.eActionType = Constants.HistoryAction.create;
            }
            else  // Must be a modify
            {
                oHist.eActionType = Constants.HistoryAction.modify;
            }
            oHist.sDescription = ChangeFieldsGet((Group)oCompare);
            sTemp = oHist.sDescription.TrimStart(Environment.NewLine.ToCharArray());
            if (sTemp.Length == 0)
                oHist = null;

            return oHist;
        }
        #endregion
    }

    /// <summary>
    /// Orders groups by name from A to Z with culture-sensitive string.Compare; a null name sorts
    /// before any text.
    /// </summary>
    public class GroupNameIteratorDesc : IComparer<Group>
    {
        public int Compare(Group x, Group y)
        {
            return string.Compare(x.sName, y.sName);
        }
    }

    /// <summary>
    /// Swaps the arguments, so names sort from Z to A.
    /// </summary>
    public class GroupNameIteratorAsc : IComparer<Group>
    {
        public int Compare(Group x, Group y)
        {
            return string.Compare(y.sName, x.sName);
        }
    }

    /// <summary>
    /// Orders by the single-line address from A to Z; both address strings are rebuilt on every
    /// comparison.
    /// </summary>
    public class GroupAddressIteratorDesc : IComparer<Group>
    {
        public int Compare(Group x, Group y)
        {
            return string.Compare(x.oAddress.FullAddress(false), y.oAddress.FullAddress(false));
        }
    }

    public class GroupAddressIteratorAsc : IComparer<Group>
    {
        public int Compare(Group x, Group y)
        {
            return string.Compare(y.oAddress.FullAddress(false), x.oAddress.FullAddress(false));
        }
    }

    /// <summary>
    /// Compares y before x, so the largest total charges come first.
    /// </summary>
    public class GroupTotalIteratorDesc : IComparer<Group>
    {
        public int Compare(Group x, Group y)
        {
            return Decimal.Compare(y.oFinancials.TotalCharges(), x.oFinancials.TotalCharges());
        }
    }

    /// <summary>
    /// Smallest total charges first.
    /// </summary>
    public class GroupTotalIteratorAsc : IComparer<Group>
    {
        public int Compare(Group x, Group y)
        {
            return Decimal.Compare(x.oFinancials.TotalCharges(), y.oFinancials.TotalCharges());
        }
    }

    /// <summary>
    /// Largest amount paid first.
    /// </summary>
    public class GroupPaidIteratorDesc : IComparer<Group>
    {
        public int Compare(Group x, Group y)
        {
            return Decimal.Compare(y.oFinancials.dPaid, x.oFinancials.dPaid);
        }
    }

    /// <summary>
    /// Smallest amount paid first.
    /// </summary>
    public class GroupPaidIteratorAsc : IComparer<Group>
    {
        public int Compare(Group x, Group y)
        {
            return Decimal.Compare(x.oFinancials.dPaid, y.oFinancials.dPaid);
        }
    }

    /// <summary>
    /// Largest balance first.
    /// </summary>
    public class GroupBalanceIteratorDesc : IComparer<Group>
    {
        public int Compare(Group x, Group y)
        {
            return Decimal.Compare(y.oFinancials.Balance(), x.oFinancials.Balance());
        }
    }

    /// <summary>
    /// Smallest balance first.
    /// </summary>
    public class GroupBalanceIteratorAsc : IComparer<Group>
    {
        public int Compare(Group x, Group y)
        {
            return Decimal.Compare(x.oFinancials.Balance(), y.oFinancials.Balance());
        }
    }

    [Serializable]
    public class Address
    {
        public string sAddressLine1 = string.Empty;
        public string sAddressLine2 = string.Empty;
        public string sCity = string.Empty;
        public string sState = string.Empty;
        public string sZipcode = string.Empty;

        public string FullAddress(bool flgUseBR)
        {
           StringBuilder sbFullAddress = new StringBuilder();
            
            sbFullAddress.Append(sAddressLine1);
            if (flgUseBR)
                sbFullAddress.Append(Environment.NewLine);
            else
                sbFullAddress.Append(" ");

            if(sAddressLine2.Length > 0)
            {
                sbFullAddress.Append(sAddressLine2);
                if (flgUseBR)
                    sbFullAddress.Append(Environment.NewLine);
                else
                    sbFullAddress.Append(" ");
            }

            sbFullAddress.Append(sCity);
            sbFullAddress.Append(", ");
            sbFullAddress.Append(sState);
            sbFullAddress.Append(" ");
            sbFullAddress.Append(sZipcode);
            return sbFullAddress.ToString();
        }

        /// <summary>
        /// Copies each string field; strings are immutable, so later edits to either Address do not
        /// affect the other.
        /// </summary>
        public Address ReturnCopy()
        {
            Address oAddress = new Address();
            oAddress.sAddressLine1 = sAddressLine1;
            oAddress.sAddressLine2 = sAddressLine2;
            oAddress.sCity = sCity;
            oAddress.sState = sState;
            oAddress.sZipcode = sZipcode;

            return oAddress;
        }
    }

    [Serializable]
    public class PhoneNumber 
    {
        #region FIELDS
        /// <summary>
        /// The setter stores the stripped form, so assigning "(123) 456-7890" reads back as
        /// "1234567890". A null value throws NullReferenceException at the first Replace.
        /// </summary>
        public string sPhoneNumber 
        {
            get { return msPhoneNumber; }
            set 
            {
                msPhoneNumber = StripValues(value);
            } 
        }
        #endregion

        #region PUBLIC FUNCTIONS
        /// <summary>
        /// Strips the argument the same way before comparing, so formatting differences are
        /// ignored; any other character, such as a dot or "+", is kept and makes the strings
        /// differ.
        /// </summary>
        public bool IsSame(string sValue)
        { return StripValues(sValue) == msPhoneNumber; }
        #endregion

        #region PROTECTED FUNCTIONS
        /// <summary>
        /// Removes only parentheses, hyphens and spaces; every other character passes through.
        /// </summary>
        protected string StripValues(string sValue)
        {
            string myNum = sValue.Replace("(", "");
            myNum = myNum.Replace(")", "");
            myNum = myNum.Replace("-", "");
            myNum = myNum.Replace(" ", "");
            return myNum;
        }
        #endregion

        #region PROTECTED FIELDS
        /// <summary>
        /// Starts empty, so the Length checks in FormattedOfficial and Group.ChangeFieldsGet work
        /// before any value has been set.
        /// </summary>
        protected string msPhoneNumber = string.Empty;
        #endregion
    

        #region PROPERTIES
        /// <summary>
        /// Only an exact 10-character value is formatted, so "1234567890" gives "(123) 456-7890".
        /// Any other length, such as 7 digits or 11 with a country prefix, returns an empty string.
        /// </summary>
        public string FormattedOfficial
        {
            get
            {
                StringBuilder sbPhone = new StringBuilder();
                if (this.sPhoneNumber.Length == 10)
                {
                    sbPhone.Append("(");
                    sbPhone.Append(this.sPhoneNumber.Substring(0, 3));
                    sbPhone.Append(") ");
                    sbPhone.Append(this.sPhoneNumber.Substring(3, 3));
                    sbPhone.Append("-");
                    sbPhone.Append(this.sPhoneNumber.Substring(6, 4));
                }
                return sbPhone.ToString();
            }
        }
        #endregion
    }

    /// <summary>
    /// One row of an event listing, sorted by the EventItem comparers below.
    /// </summary>
    public class EventItem
    {
        public Guid gPersonID;
        public Name oName = new Name();
        public string sDescription = string.Empty;
        public double dValue = 0;
    }

    /// <summary>
    /// Orders by Name.FullName from A to Z.
    /// </summary>
    public class EventItemNameIteratorDesc : IComparer<EventItem>
    {
        public int Compare(EventItem x, EventItem y)
        {
            return string.Compare(x.oName.FullName(), y.oName.FullName());
        }
    }

    /// <summary>
    /// Orders by full name from Z to A.
    /// </summary>
    public class EventItemNameIteratorAsc : IComparer<EventItem>
    {
        public int Compare(EventItem x, EventItem y)
        {
            return string.Compare(y.oName.FullName(), x.oName.FullName());
        }
    }

    /// <summary>
    /// Orders by description from A to Z.
    /// </summary>
    public class EventItemDescIteratorDesc : IComparer<EventItem>
    {
        public int Compare(EventItem x, EventItem y)
        {
            return string.Compare(x.sDescription, y.sDescription);
        }
    }

    /// <summary>
    /// Orders by description from Z to A.
    /// </summary>
    public class EventItemDescIteratorAsc : IComparer<EventItem>
    {
        public int Compare(EventItem x, EventItem y)
        {
            return string.Compare(y.sDescription, x.sDescription);
        }
    }

    /// <summary>
    /// Largest value first. Casting the double to decimal throws OverflowException for NaN,
    /// infinity or values outside the decimal range.
    /// </summary>
    public class EventItemPriceIteratorDesc : IComparer<EventItem>
    {
        public int Compare(EventItem x, EventItem y)
        {
            return Decimal.Compare((Decimal)y.dValue, (Decimal)x.dValue);
        }
    }

    /// <summary>
    /// Smallest value first, with the same cast limits.
    /// </summary>
    public class EventItemPriceIteratorAsc : IComparer<EventItem>
    {
        public int Compare(EventItem x, EventItem y)
        {
            return Decimal.Compare((Decimal)x.dValue, (Decimal)y.dValue);
        }
    }

    public class Fee
    {
        public int iFeeID;
        public Fee()
        {
        }

    }
	
    /// <summary>
    /// A single audit entry. The HandleHistory methods here never fill gUserID or sUserName.
    /// </summary>
    public class History
    {
        public Guid gCompanyID;
        public Guid gUserID;
        public DateTime dtCreated;
        public Constants.HistoryType eHistoryType;
        public Constants.HistoryAction eActionType;
        public String sDescription;

        public string sUserName = string.Empty;
        public History()
        { }

        /// <summary>
        /// Builds a type prefix, an action verb, then the description; for example, Person with
        /// modify gives "Attendee was modified " followed by the description. Conference has no
        /// case here, so it gets no prefix. A null description appends nothing.
        /// </summary>
        public string GetFullDetail()
        {
            StringBuilder sbDetail = new StringBuilder();
            switch (eHistoryType)
            {
                case Constants.HistoryType.Group:
                    sbDetail.Append("Group ");
                    break;
                case Constants.HistoryType.Person:
                    sbDetail.Append("Attendee ");
                    break;
                case Constants.HistoryType.RegisterEvent:
                    sbDetail.Append("Events ");
                    break;
                case Constants.HistoryType.Payment:
                    sbDetail.Append("Payment ");
                    break;
            }
            switch (eActionType)
            {
                case Constants.HistoryAction.create:
                    sbDetail.Append("was created ");
                    break;
                case Constants.HistoryAction.modify:
                    sbDetail.Append("was modified ");
                    break;
                case Constants.HistoryAction.delete:
                    sbDetail.Append("was deleted ");
                    break;
            }
            sbDetail.Append(sDescription);
            
            return sbDetail.ToString();
        }
    }	

    public class Location
    {
        public int iLocationID;
        public string sRoom = string.Empty;
        public int iBuilding;
        public int iCapacity;
        public bool flgWarning;
        public decimal dWarnPercent;
        
        public Location()
        {
        }
 
    }
	
    [Serializable]
    public class Category : IHistory
    {
        public Guid gCategoryID;
        public string sCategoryDescription;
        public double dValue;
        /// <summary>
        /// Read by the enrolled comparers; GetCopy does not carry it over.
        /// </summary>
        public int iEnrolled = 0;    
        public bool flgDelete = false;
        public bool flgIsChanged = false;

        public Category()
        {
            sCategoryDescription = string.Empty;
        }
        public override String ToString()
        {
            return sCategoryDescription;
        }

        /// <summary>
        /// Copies only the ID, description and value, so the copy starts with iEnrolled 0 and both
        /// flags false.
        /// </summary>
        public Category GetCopy()
        {
            Category oCategory = new Category();
            oCategory.gCategoryID = gCategoryID;
            oCategory.sCategoryDescription = sCategoryDescription;
            oCategory.dValue = dValue;
            return oCategory;
        }

        /// <summary>
        /// The compare branch writes no leading line, so an unchanged category yields an empty
        /// string. dValue is compared with exact double inequality. On creation the description is
        /// labelled "Name:", and the rate line appears only for a positive value, so zero or
        /// negative values are left out.
        /// </summary>
        public string ChangeFieldsGet(Category oCompare)
        {
            StringBuilder sChanges = new StringBuilder();
            if (oCompare != null)
            {
                if (oCompare.sCategoryDescription != sCategoryDescription) 
                    sChanges.Append("  Description:" + sCategoryDescription + " to " + oCompare.sCategoryDescription + Environment.NewLine);
                if (oCompare.dValue != dValue) 
                    sChanges.Append("  Rate Value:" + dValue.ToString() + " to " + oCompare.dValue.ToString() + Environment.NewLine);
            }
            else
            {
                if (sCategoryDescription.Length > 0) 
                    sChanges.Append("  Name:" + sCategoryDescription + Environment.NewLine);
                if (dValue > 0) 
                    sChanges.Append("  Rate Value:" + dValue.ToString() + Environment.NewLine);
            }
            return sChanges.ToString();
        }

        /// <summary>
        /// Returns null when ChangeFieldsGet produces no text. The record is typed with the Group
        /// member of HistoryType, and no company ID is set. oCompare must be a Category or null.
        /// </summary>
        public History HandleHistory(object oCompare, DateTime dtTime)
        {
            History oHist = new History();
            oHist.eHistoryType = Constants.HistoryType.Group;
            oHist.dtCreated = dtTime;
            string sTemp = string.Empty;
            if (oCompare == null)
            {
                oHist.eActionType = Constants.HistoryAction.create;
            }
            else  // Must be a modify
            {
                oHist.eActionType = Constants.HistoryAction.modify;
            }
            oHist.sDescription = ChangeFieldsGet((Category)oCompare);
            sTemp = oHist.sDescription.TrimStart(Environment.NewLine.ToCharArray());
            if (sTemp.Length == 0)
                oHist = null;

            return oHist;
        }
    }

    /// <summary>
    /// Orders by category description from A to Z.
    /// </summary>
    public class RateDescriptionIteratorDesc : IComparer<Category>
    {
        public int Compare(Category x, Category y)
        {
            return string.Compare(x.sCategoryDescription, y.sCategoryDescription);
        }
    }

    /// <summary>
    /// Orders by category description from Z to A.
    /// </summary>
    public class RateDescriptionIteratorAsc : IComparer<Category>
    {
        public int Compare(Category x, Category y)
        {
            return string.Compare(y.sCategoryDescription, x.sCategoryDescription);
        }
    }

    /// <summary>
    /// Largest rate value first; the double-to-decimal cast throws for NaN, infinity or
    /// out-of-range values.
    /// </summary>
    public class RatePriceIteratorDesc : IComparer<Category>
    {
        public int Compare(Category x, Category y)
        {
            return Decimal.Compare((Decimal)y.dValue, (Decimal)x.dValue);
        }
    }

    /// <summary>
    /// Smallest rate value first, with the same cast limits.
    /// </summary>
    public class RatePriceIteratorAsc : IComparer<Category>
    {
        public int Compare(Category x, Category y)
        {
            return Decimal.Compare((Decimal)x.dValue, (Decimal)y.dValue);
        }
    }

    public class RateEnrolledIteratorDesc : IComparer<Category>
    {
        public int Compare(Category x, Category y)
        {
            // y is compared before x, so the largest enrollment comes first.
            return Decimal.Compare(y.iEnrolled, x.iEnrolled);
        }
    }

    /// <summary>
    /// Smallest enrollment first; int converts to decimal implicitly, so this cannot overflow.
    /// </summary>
    public class RateEnrolledIteratorAsc : IComparer<Category>
    {
        public int Compare(Category x, Category y)
        {
            return Decimal.Compare(x.iEnrolled, y.iEnrolled);
        }
    }

    [Serializable]
    public class Person : IHistory
    {
        #region FIELDS
        public Guid gPersonID;
        /// <summary>
        /// ID of the owning group. HandleHistory copies it into History.gCompanyID, and it stays
        /// Guid.Empty until assigned.
        /// </summary>
        public Guid gCompanyID = Guid.Empty;
        public Name oName;
        public string sTitle;
        /// <summary>
        /// Each person holds its own Category instance; GetCopy copies it through Category.GetCopy.
        /// </summary>
        public Category oRate;

        /// <summary>
        /// HandleHistory reads flgIsChanged and flgDelete from the compare object, not from this
        /// one.
        /// </summary>
        public bool flgIsChanged;
        public bool flgDelete;

        #endregion

        #region CONSTRUCTOR
        public Person()
        {
            oName = new Name();
            sTitle = String.Empty;
            oRate = new Category();
        }
        #endregion

        #region OVERIDES
        public override String ToString()
        { return oName.FullName(); }
        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// Copies the name and rate through their own GetCopy methods; flgIsChanged and flgDelete
        /// are not copied and start false.
        /// </summary>
        public Person GetCopy()
        {
            Person oPerson = new Person();
            oPerson.gPersonID = gPersonID;
            oPerson.gCompanyID = gCompanyID;
            oPerson.oName = oName.GetCopy();
            oPerson.sTitle = sTitle;
            oPerson.oRate = oRate.GetCopy();
            return oPerson;
        }

        /// <summary>
        /// The compare branch always begins with "[full name]" taken from the current object, so
        /// its text is never empty. The rate is compared by category ID but shown by description,
        /// so renaming the same category produces no line. On creation the rate line is always
        /// written, even when its description is empty.
        /// </summary>
        public string ChangeFieldsGet(Person oCompare)
        {
            StringBuilder sChanges = new StringBuilder();
            if (oCompare != null)
            {
                sChanges.Append("[" + oName.FullName() + "]" + Environment.NewLine);
                if (oCompare.oName.sFirstName != oName.sFirstName) 
                    sChanges.Append("  First:" + oName.sFirstName + " to " + oCompare.oName.sFirstName + Environment.NewLine);
                if (oCompare.oName.sMI != oName.sMI) 
                    sChanges.Append("  MI:" + oName.sMI + " to " + oCompare.oName.sMI + Environment.NewLine);
                if (oCompare.oName.sLastName != oName.sLastName) 
                    sChanges.Append("  Last:" + oName.sLastName + " to " + oCompare.oName.sLastName + Environment.NewLine);
                if (oCompare.oRate.gCategoryID != oRate.gCategoryID) 
                    sChanges.Append("  Rate:" + oRate.sCategoryDescription + " to " + oCompare.oRate.sCategoryDescription + Environment.NewLine);
                if (oCompare.sTitle != sTitle) 
                    sChanges.Append("  Title:" + sTitle + " to " + oCompare.sTitle + Environment.NewLine);
            }
            else
            {
                if (oName.sFirstName.Length > 0) 
                    sChanges.Append("  First:" + oName.sFirstName + Environment.NewLine);
                if (oName.sMI.Length > 0) 
                    sChanges.Append("  MI:" + oName.sMI + Environment.NewLine);
                if (oName.sLastName.Length > 0) 
                    sChanges.Append("  Last:" + oName.sLastName + Environment.NewLine);
                sChanges.Append("  Rate:" + oRate.sCategoryDescription + Environment.NewLine);
                if (sTitle.Length > 0) 
                    sChanges.Append("  Title:" + sTitle + Environment.NewLine);
            }
            return sChanges.ToString();
        }

        /// <summary>
        /// oCompare must be a Person or null, and this method never returns null. Delete takes
        /// precedence: if the compare object is flagged both deleted and changed, only "Deleting"
        /// plus the current full name is recorded. If neither flag is set, the record keeps its
        /// defaults, create as the action and a null description.
        /// </summary>
        public History HandleHistory(object oCompare, DateTime dtTime)
        {
            History oHist = new History();
            oHist.eHistoryType = Constants.HistoryType.Person;
            oHist.gCompanyID = gCompanyID;
            oHist.dtCreated = dtTime;
            if(oCompare != null)
            {
                if (((Person)oCompare).flgDelete)
                {
                    oHist.eActionType = Constants.HistoryAction.delete;
                    oHist.sDescription = "Deleting " + oName.FullName();
                }
                else if (((Person)oCompare).flgIsChanged)
                {
                    oHist.eActionType = Constants.HistoryAction.modify;
                    oHist.sDescription = ChangeFieldsGet((Person)oCompare);
                }
            }
            else
            {
                oHist.eActionType = Constants.HistoryAction.create;
                oHist.sDescription = ChangeFieldsGet(null);
            }

            return oHist;
        }
        #endregion
    }

    /// <summary>
    /// Orders people by full name from A to Z.
    /// </summary>
    public class PersonNameIteratorDesc : IComparer<Person>
    {
        public int Compare(Person x, Person y)
        {
            return string.Compare(x.oName.FullName(), y.oName.FullName());
        }
    }

    /// <summary>
    /// Orders people by full name from Z to A.
    /// </summary>
    public class PersonNameIteratorAsc : IComparer<Person>
    {
        public int Compare(Person x, Person y)
        {
            return string.Compare(y.oName.FullName(), x.oName.FullName());
        }
    }

    /// <summary>
    /// Orders by rate description from A to Z.
    /// </summary>
    public class PersonRateIteratorDesc : IComparer<Person>
    {
        public int Compare(Person x, Person y)
        {
            return string.Compare(x.oRate.sCategoryDescription, y.oRate.sCategoryDescription);
        }
    }

    /// <summary>
    /// Orders by rate description from Z to A.
    /// </summary>
    public class PersonRateIteratorAsc : IComparer<Person>
    {
        public int Compare(Person x, Person y)
        {
            return string.Compare(y.oRate.sCategoryDescription, x.oRate.sCategoryDescription);
        }
    }

    /// <summary>
    /// Largest rate value first; the double-to-decimal cast throws for NaN, infinity or
    /// out-of-range values.
    /// </summary>
    public class PersonPriceIteratorDesc : IComparer<Person>
    {
        public int Compare(Person x, Person y)
        {
            return Decimal.Compare((Decimal)y.oRate.dValue, (Decimal)x.oRate.dValue);
        }
    }

    /// <summary>
    /// Smallest rate value first.
    /// </summary>
    public class PersonPriceIteratorAsc : IComparer<Person>
    {
        public int Compare(Person x, Person y)
        {
            return Decimal.Compare((Decimal)x.oRate.dValue, (Decimal)y.oRate.dValue);
        }
    }
}
