/*
 * Sits between the UI and a single DBEngine, wrapping each data operation for groups, categories,
 * people, events, payments, conference settings, users, workstations and licenses. Nearly every
 * public method takes the same path: LogStart with a frame built in the method itself, Connect
 * with one of two connection strings, one DBEngine call, Disconnect, then LogEnd, so the engine is
 * open only for the span of one call. User, workstation and license operations use the license
 * connection string and the rest use the main one. Both setters and the ActiveStaffMember property
 * must therefore be set first, because write methods pass the active user's ID to the engine. A
 * few methods add work of their own: filling user names into history, filling group names into
 * payments, and turning a group into XML. The timing fields are shared by every method, so one
 * instance times one call at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;
using GalneTix.Data;
using GalneTix.Entities;
using System.Drawing;

namespace GalneTix.Business
{
    /// <summary>
    /// Business class performs business processes at a high level.  Provides
    /// all high level interface methods to the UI.  The high level interface provides
    /// the user friendly services at the UI level and eases any workflow changes.
    /// </summary>    
    public class GalneTixProcessor
    {
        /// <summary>
        /// Name of the method being timed, as Type\Method. LogStart sets it, LogEnd prints it and
        /// clears it, and LogItem uses it as the prefix of its text.
        /// </summary>
        private String msFunctionName;
        /// <summary>
        /// Start time of the call in progress. LogEnd subtracts it from the current time and then
        /// resets it to DateTime.MinValue. A second LogStart before LogEnd overwrites it.
        /// </summary>
        private DateTime mdStart;
        /// <summary>
        /// The user whose gUserID is passed to every write and delete sent to the engine. It is
        /// read without a null check, so it must be assigned before any such call.
        /// </summary>
        private User moActiveStaffMember;
        /// <summary>
        /// One engine serves all methods. Each method connects it, makes its call and disconnects
        /// it, and the methods switch between the two connection strings as needed.
        /// </summary>
        private DBEngine moDbEngine = new DBEngine();
        /// <summary>
        /// Main data connection string. It stays empty until ConnectionStringSet is called.
        /// </summary>
        private string msConnectionString = string.Empty;
        /// <summary>
        /// Connection string for users, workstations and licenses. It stays empty until
        /// LicenseConnectionStringSet is called. LockCheck and LockObtain use the main string
        /// instead.
        /// </summary>
        private string msLicenseConnectionString = string.Empty;		
        /// <summary>
        /// Starts as true, and no code here changes it. LogStart, LogEnd and LogItem each check it
        /// again themselves.
        /// </summary>
        private bool mflgDebug = true;
        #region Connection String Methods

        /// <summary>
        /// Does no setup. The connection strings and the active user must be supplied afterwards
        /// through the setters and the ActiveStaffMember property.
        /// </summary>
        public GalneTixProcessor()
        {
        }

        public void ConnectionStringSet(string sString)
        {
            msConnectionString = sString;
        }

        public string ConnectionStringGet()
        {
            return msConnectionString;
        }

        /// <summary>
        /// Write-only, with no getter. The class reads the user only internally, through
        /// moActiveStaffMember.
        /// </summary>
        public User ActiveStaffMember
        {
            set { moActiveStaffMember = value; }
        }

        public void LicenseConnectionStringSet(string sString)
        {
            msLicenseConnectionString = sString;
        }
        #endregion

        #region AttendeeGroup methods

        /// <summary>
        /// Reads one group with the engine's flag set to true, whereas AttendeeGroupDelete reads
        /// the same group with false.
        /// </summary>
        public Group AttendeeGroupGet(Guid gAttendeeGroupID)
        {
            Group oGroup;
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msConnectionString);
            oGroup = moDbEngine.AttendeeGroupGet(gAttendeeGroupID, true);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return oGroup;
        }

        /// <summary>
        /// Deletes a group and, only when the engine reports success, writes one history entry
        /// about the deletion on the same connection.
        /// </summary>
        public bool AttendeeGroupDelete(Guid gAttendeeGroupID)
        {
            bool flgSuccess;				            
            List<History> oItems = new List<History>();
            History oItem = null;

            Group oGroup = null;

            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msConnectionString);            
            // The group is read before the delete so that its sName is at hand for the history
            // text.
            oGroup = moDbEngine.AttendeeGroupGet(gAttendeeGroupID, false);
            flgSuccess = moDbEngine.AttendeeGroupDelete(gAttendeeGroupID, moActiveStaffMember.gUserID);

            if (flgSuccess)
            {
                oItem = new History();
                oItem.eHistoryType = Constants.HistoryType.Group;
                // The group's ID goes into gCompanyID. AttendeeGroupHistoryGet passes this same ID
                // to HistoryItemsGet.
                oItem.gCompanyID = gAttendeeGroupID;
                oItem.sDescription = "Attendee group and all items for " + oGroup.sName +  " was deleted";
                oItem.dtCreated = DateTime.Now;
                oItem.eActionType = Constants.HistoryAction.delete;                
                oItems.Add(oItem);
                // The entry is wrapped in a one-item list because the engine's HistoryItemsPut
                // takes a list. The active user's ID is passed along with it.
                moDbEngine.HistoryItemsPut(oItems, moActiveStaffMember.gUserID);                               
            }

            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return flgSuccess;
        }

        /// <summary>
        /// Stores one history entry built by the caller. It returns true whenever the engine call
        /// finishes without throwing, since no result is read back from the engine.
        /// </summary>
        public bool HistoryItemPut(History oItem)
        {
            List<History> oItems = new List<History>();
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msConnectionString);
            oItems.Add(oItem);
            moDbEngine.HistoryItemsPut(oItems, moActiveStaffMember.gUserID);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return true;

        }

        /// <summary>
        /// Saves a group under the active user's ID. Like HistoryItemPut, it returns true whenever
        /// the call finishes, not a result from the engine.
        /// </summary>
        public bool AttendeeGroupPut(Group oAttendeeGroup)
        {
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msConnectionString);
            moDbEngine.AttendeeGroupPut(oAttendeeGroup, moActiveStaffMember.gUserID);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return true;
        }

        /// <summary>
        /// flgDeep is passed straight to the engine's GroupListGet.
        /// </summary>
        public GroupList AttendeeGroupListGet(bool flgDeep)
        {
            GroupList aList;
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msConnectionString);
            aList = moDbEngine.GroupListGet(flgDeep);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return aList;
        }

        /// <summary>
        /// Loads a group's history, then fills each entry's sUserName with the login of the user
        /// whose gUserID matches.
        /// </summary>
        public List<History> AttendeeGroupHistoryGet(Guid gAttendeeGroupID)
        {
            List<History> oItems;
            SortedList oSort;
            UserList oUsers;

            if (mflgDebug) LogStart(new StackFrame()); // start logging


            oSort = null;
            oUsers = null;
            moDbEngine.Connect(msConnectionString);
            oItems = moDbEngine.HistoryItemsGet(gAttendeeGroupID);
            // The main connection is closed before UserListGet is called, because that method
            // reconnects the same engine with the license connection string.
            moDbEngine.Disconnect();

            oUsers = UserListGet();
            // With no users, the history is returned with sUserName left as the engine set it.
            if (oUsers.Count > 0)
            {
                oSort = new SortedList();
                // Users are indexed by the string form of their ID. When two users share an ID,
                // the first is kept and later ones are skipped, because SortedList.Add throws on a
                // duplicate key.
                foreach (User item in oUsers)
                {
                    if (!oSort.ContainsKey(item.gUserID.ToString()))
                    {
                        oSort.Add(item.gUserID.ToString(), item);
                    }
                }

                foreach (History itemHistory in oItems)
                {
                    // History entries whose gUserID matches no listed user keep their existing
                    // sUserName.
                    if (oSort.ContainsKey(itemHistory.gUserID.ToString()))
                    {
                        itemHistory.sUserName = ((User)oSort[itemHistory.gUserID.ToString()]).sLogin;
                    }
                }
             }   
            LogEnd(); // end logging
            return oItems;
        }

        /// <summary>
        /// Returns the IDs from the engine's CompanyIDsGet.
        /// </summary>
        public GuidKeyList AttendeeGroupIDList()
        {
            GuidKeyList aIDs;
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msConnectionString);
            aIDs = moDbEngine.CompanyIDsGet();
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return aIDs;
        }

        /// <summary>
        /// sSearchCriteria goes to the engine unchanged, so any matching rules belong to
        /// CompanyIDsGetFromSearch.
        /// </summary>
        public GuidKeyList AttendeeGroupIDListFromSearch(string sSearchCriteria)
        {
            GuidKeyList aIDs;
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msConnectionString);
            aIDs = moDbEngine.CompanyIDsGetFromSearch(sSearchCriteria);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return aIDs;
        }

        #endregion
        #region Category Methods
        /// <summary>
        /// flgGetEnrolled is passed straight through to the engine.
        /// </summary>
        public CategoryList CategoriesGet(bool flgGetEnrolled)
        {
            CategoryList aCategory;
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msConnectionString);
            aCategory = moDbEngine.CategoryListGet(flgGetEnrolled);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return aCategory;
        }
        #endregion

        #region Person Methods

        public Category CategoryGet(Guid gCategoryID)
        {
            Category aCategory;
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msConnectionString);
            aCategory = moDbEngine.CategoryGet(gCategoryID);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return aCategory;
        }

        /// <summary>
        /// Returns the persons the engine lists for the given gCompanyID.
        /// </summary>
        public PersonList PersonListGet(Guid gCompanyID)
        {
            PersonList aList;
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msConnectionString);
            aList = moDbEngine.PersonListGet(gCompanyID);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return aList;
        }

        public Person PersonGet(Guid gPersonID)
        {
            Person oPerson;
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msConnectionString);
            oPerson = moDbEngine.PersonGet(gPersonID);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return oPerson;
        }

        public RegisteredEvents RegisteredEventsGet(Guid gPersonID)
        {
            RegisteredEvents oRegEvent;
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msConnectionString);
            oRegEvent = moDbEngine.RegisterEventsGet(gPersonID);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return oRegEvent;
        }

        /// <summary>
        /// Saves registrations under the active user's ID and returns the engine's own success
        /// flag.
        /// </summary>
        public bool RegisteredEventsPut(RegisteredEvents oRegEvents)
        {
            bool flgSuccess = false;

            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msConnectionString);
            flgSuccess = moDbEngine.RegisterEventsPut(oRegEvents, moActiveStaffMember.gUserID);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return flgSuccess;
        }

        public RegisteredEntries RegisteredEntriesGet(Guid gCompanyID)
        {
            RegisteredEntries aRegEntries;
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msConnectionString);
            aRegEntries = moDbEngine.RegisterEntriesGet(gCompanyID);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return aRegEntries;
        }
        
        /// <summary>
        /// Passes both the event object and the search text to the engine unchanged.
        /// </summary>
        public PersonKeyList EventAttendeeIDListFromSearch(Event oEvent, string sSearchCriteria)
        {
            PersonKeyList aKeys;
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msConnectionString);
            aKeys = moDbEngine.EventAttendeeIDListFromSearch(oEvent, sSearchCriteria);            
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return aKeys;
        }
        #endregion

        #region User Methods

        /// <summary>
        /// Reads users through the license connection, not the main one, so it depends on
        /// LicenseConnectionStringSet having been called.
        /// </summary>
        public UserList UserListGet()
        {
            UserList oUsers;
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msLicenseConnectionString);
            oUsers = moDbEngine.UserListGet();
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return oUsers;
        }

        public User UserGet(Guid gUserID)
        {
            User oUser;
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msLicenseConnectionString);
            oUser = moDbEngine.UserGet(gUserID);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return oUser;
        }

        /// <summary>
        /// Returns the engine's result. The active user's ID is passed along with the user being
        /// saved.
        /// </summary>
        public bool UserPut(User oUser)
        {
            bool flgRetVal = false;
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msLicenseConnectionString);
            flgRetVal = moDbEngine.UserPut(oUser, moActiveStaffMember.gUserID);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return flgRetVal;
        }

        public bool UserDelete(User oUser)
        {
            bool flgRetVal = false;
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msLicenseConnectionString);
            flgRetVal = moDbEngine.UserDelete(oUser, moActiveStaffMember.gUserID);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return flgRetVal;
        }

        /// <summary>
        /// Both out parameters come straight from the engine call. This method adds only the
        /// connection and the logging around it.
        /// </summary>
        public bool LoginValidate(string sLogin, string sPassword, out string sMessage, out Guid gUserID)
        {
            bool flgRetVal = false;
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msLicenseConnectionString);
            flgRetVal = moDbEngine.LoginValidate(sLogin, sPassword, out sMessage, out gUserID);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return flgRetVal;
        }

        #endregion

        #region Event Methods
        /// <summary>
        /// flgGetEnrollment is passed unchanged to the engine.
        /// </summary>
        public EventList EventListGet(bool flgGetEnrollment)
        {
            EventList aList;
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msConnectionString);
            aList = moDbEngine.EventListGet(flgGetEnrollment);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return aList;
        }

        public Event EventGet(Guid gEventID)
        {
            Event oEvent;
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msConnectionString);
            oEvent = moDbEngine.EventGet(gEventID);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return oEvent;
        }

        /// <summary>
        /// Takes the whole Event object rather than an ID and hands it to the engine.
        /// </summary>
        public AttendeeList EventAttendeesGet(Event oEvent)
        {
            AttendeeList aAttendees;
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msConnectionString);
            aAttendees = moDbEngine.EventAttendeesGet(oEvent);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return aAttendees;
        }

        #endregion

        #region Payment Methods

        /// <summary>
        /// Loads the payments and, when flgCompanyName is true, fills each payment's sGroupName
        /// from a group list read on the same open connection.
        /// </summary>
        public PaymentList PaymentListGet(bool flgCompanyName)
        {
            PaymentList aPayments;
            Hashtable groups = null;
            List<Group> aGroups;
            moDbEngine.Connect(msConnectionString);            
            // Both date bounds are passed as DateTime.MinValue with PaymentMethod.invalid. This call
            // does no trace logging, unlike the other methods.
            aPayments = moDbEngine.PaymentsGet(DateTime.MinValue, DateTime.MinValue,Constants.PaymentMethod.invalid);
            if (flgCompanyName)
            {
                // Maps group ID to group name. Hashtable.Add throws if two groups in the list
                // share an ID.
                groups = new Hashtable();                
                aGroups = moDbEngine.GroupListGet(false);
                foreach (Group item in aGroups)
                {
                    groups.Add(item.gGroupID, item.sName);
                }
                foreach (Payment item in aPayments)
                {
                    // Each payment's gCompanyID must be among the group IDs, because a missing key
                    // yields null from the Hashtable and calling ToString on null throws.
                    item.sGroupName = groups[item.gCompanyID].ToString();
                }
            }

            moDbEngine.Disconnect();
            return aPayments;
        }

        /// <summary>
        /// Same pattern as AttendeeGroupIDListFromSearch, but the search text goes to the engine's
        /// payment search.
        /// </summary>
        public GuidKeyList PaymentIDListFromSearch(string sSearchCriteria)
        {
            GuidKeyList aIDs;
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msConnectionString);
            aIDs = moDbEngine.PaymentIDsGetFromSearch(sSearchCriteria);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return aIDs;
        }
        #endregion

        #region Conference Methods

        /// <summary>
        /// iBrightness and iContrast go to the engine with the bitmap. The method returns true
        /// whenever the call finishes, since flgSuccess is never changed.
        /// </summary>
        public bool ConferenceLogoPut(Bitmap bLogo, int iBrightness, int iContrast)
        {
            bool flgSuccess = true;
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msConnectionString);
            moDbEngine.ConferenceLogoPut(bLogo, iBrightness, iContrast);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return flgSuccess;
        }

        public Bitmap ConferenceLogoGet()
        {
            Bitmap bLogo = null;
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msConnectionString);
            bLogo = moDbEngine.ConferenceLogoGet();
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return bLogo;
        }

        /// <summary>
        /// flgGetLogo passes straight through to the engine's ConferenceGet.
        /// </summary>
        public Conference ConferenceInfoGet(bool flgGetLogo)
        {
            Conference oConference;
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msConnectionString);
            oConference = moDbEngine.ConferenceGet(flgGetLogo);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return oConference;
        }

        /// <summary>
        /// Returns the engine's result for a save made under the active user's ID.
        /// </summary>
        public bool ConferencePut(Conference oConference)
        {
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msConnectionString);
            bool flgRetVal = moDbEngine.ConferencePut(oConference, moActiveStaffMember.gUserID);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return flgRetVal;
        }

        /// <summary>
        /// Determines if the provided file is an Access database
        /// </summary>
        /// <param name="sDatabaseFile"></param>
        /// <param name="sConnectionPreface"></param>
        /// <param name="sErrorText"></param>
        /// <returns></returns>
        public bool DatabaseConnectionEval(string sDatabaseFile, string sConnectionPreface, ref string sErrorText)
        {
            bool flgIsDatabase = false;
            string sFile = string.Empty;

            if (mflgDebug) LogStart(new StackFrame()); // start logging
            sFile = sDatabaseFile.Replace("/", "//");
            // No Connect or Disconnect is made here. The engine is given the combined string
            // directly, and any error text it sets comes back through sErrorText.
            flgIsDatabase = moDbEngine.IsDatabase(sConnectionPreface + sFile, ref sErrorText);
            LogEnd(); // end logging
            return flgIsDatabase;
        }

        #endregion

        #region Workstation/License Methods

        /// <summary>
        /// The workstation and license methods use the license connection string, except LockCheck
        /// and LockObtain.
        /// </summary>
        public WorkstationLicenseList WorkstationListGet()
        {
            WorkstationLicenseList aList;

            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msLicenseConnectionString);
            aList = moDbEngine.WorkstationListGet();
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return aList;
        }

        /// <summary>
        /// lLicenseTicks and sWorkstationID go to the engine together, and the result is the
        /// engine's flag.
        /// </summary>
        public bool WorkstationRegister(Int64 lLicenseTicks, string sWorkstationID)
        {
            bool flgSuccess=false;

            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msLicenseConnectionString);
            flgSuccess = moDbEngine.WorkstationRegister(lLicenseTicks, sWorkstationID);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return flgSuccess;
        }

        public bool WorkstationRemove(Int64 lLicenseTicks, string sWorkstationID)
        {
            bool flgSuccess = false;

            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msLicenseConnectionString);
            flgSuccess = moDbEngine.WorkstationRemove(lLicenseTicks, sWorkstationID);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return flgSuccess;
        }

        /// <summary>
        /// Calls the engine's WorkstationRegisted and returns its answer unchanged.
        /// </summary>
        public bool WorkstationRegistered(Int64 lLicenseTicks, string sWorkstationID)
        {
            bool flgRetVal = false;

            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msLicenseConnectionString);
            flgRetVal = moDbEngine.WorkstationRegisted(lLicenseTicks, sWorkstationID);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return flgRetVal;
        }

        public bool LicenseObtain(Int64 lLicenseTicks, string sWorkstationID)
        {
            bool flgRetVal = false;

            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msLicenseConnectionString);
            flgRetVal = moDbEngine.LicenseObtain(lLicenseTicks, sWorkstationID);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return flgRetVal;
        }

        /// <summary>
        /// The key text is handed to the engine as it is, with no checks made on it here.
        /// </summary>
        public bool LicenseRegister(string sKeyText)
        {
            bool flgRetVal = false;

            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msLicenseConnectionString);
            flgRetVal = moDbEngine.LicenseRegister(sKeyText);
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return flgRetVal;
        }

        public SerialKeyLicense LicenseRead()
        {
            SerialKeyLicense oLicense;

            if (mflgDebug) LogStart(new StackFrame()); // start logging
            moDbEngine.Connect(msLicenseConnectionString);
            oLicense = moDbEngine.LicenseRead();
            moDbEngine.Disconnect();
            LogEnd(); // end logging
            return oLicense;
        }

        /// <summary>
        /// Uses the main connection string, unlike the other methods in this region.
        /// </summary>
        public WorkStationLock LockCheck()
        {
            WorkStationLock oLock = null;
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            // Any exception from connecting or checking is swallowed, and the method returns null.
            // The connection is closed either way.
            try
            {
                moDbEngine.Connect(msConnectionString);
                oLock = moDbEngine.LockCheck();
                moDbEngine.Disconnect();
            }
            catch { moDbEngine.Disconnect(); }
            LogEnd(); // end logging
            return oLock;
        }

        public bool LockObtain(string sWorkstation)
        {
            bool flgRetVal;
            if (mflgDebug) LogStart(new StackFrame()); // start logging
            // Any failure while connecting or obtaining the lock is reported as false, the same
            // result as a refused lock. The connection is closed either way.
            try
            {
                moDbEngine.Connect(msConnectionString);
                flgRetVal = moDbEngine.LockObtain(sWorkstation);
                moDbEngine.Disconnect();
            }
            catch
            {
                moDbEngine.Disconnect();
                flgRetVal = false;
            }
            LogEnd(); // end logging
            return flgRetVal;

        }

        #endregion

        /// <summary>
        /// Produces the XML text of a group through SerializeObject. A null group yields an empty
        /// string.
        /// </summary>
        public string ExportData(Group oGroup)
        {
            return SerializeObject(oGroup);
        }

        #region Serialization



        /// <summary>
        /// Serializes a given object into an XML string representation
        /// </summary>
        /// <param name="oObj">Object to serialize</param>
        /// <returns>String representation of the object</returns>
        private string SerializeObject(object oObj)
        {
            // Stays empty when oObj is null, so callers receive "" rather than null.
            string ret = string.Empty;
            Byte[] byteArray;
            if (oObj != null)
            {
                System.Xml.Serialization.XmlSerializer ser;

                // The serializer is built for the runtime type, so a derived object is written
                // with its own members rather than only those of the declared type.
                ser = new System.Xml.Serialization.XmlSerializer(oObj.GetType());
                MemoryStream oMs = new MemoryStream();

                ser.Serialize(oMs, oObj);  // passing MemoryStream instead of a file writer

                // The stream's whole content is copied out and decoded as UTF-8 to form the
                // returned string.
                byteArray = oMs.ToArray();
                oMs.Close();
                oMs = null;
                ret = UTF8Encoding.UTF8.GetString(byteArray);
                byteArray = null;
            }
            return ret;
        }
        #endregion

        #region Log helper functions
        /// <summary>
        /// Starts the log entry for object and method
        /// </summary>
        /// <param name="oStackFrame"></param>
        private void LogStart(StackFrame oStackFrame)
        {
            if (mflgDebug)
            {
                // Recorded here so that LogEnd can compute the elapsed time.
                mdStart = DateTime.Now;
                // The entry is written as Type\Method, taken from the frame the caller created,
                // for example GalneTixProcessor\UserGet.
                msFunctionName = oStackFrame.GetMethod().ReflectedType.Name +
                    @"\" + oStackFrame.GetMethod().Name;
                // The time is printed with the "T" (long time) pattern, so its layout follows the
                // current culture.
                Trace.WriteLine(mdStart.ToString("T") + " " + msFunctionName + " start");
            }
        }

        /// <summary>
        /// Ends the log entry for object and method
        /// </summary>
        private void LogEnd()
        {
            // Callers invoke LogEnd without checking mflgDebug, so this check alone decides
            // whether anything is written.
            if (mflgDebug)
            {
                TimeSpan time;
                DateTime end = DateTime.Now;
                // Whole seconds in all, then the milliseconds: a run of 65.2 seconds prints as
                // "65s 200ms".
                time = (end - mdStart);
                Trace.WriteLine(end.ToString("T") + " " + msFunctionName + " (" +
                    (int)time.TotalSeconds + "s " + time.Milliseconds + "ms) ended");
                // Clearing the fields means a LogEnd with no matching LogStart prints an empty
                // name and a time measured from DateTime.MinValue.
                msFunctionName = string.Empty;
                mdStart = DateTime.MinValue;
            }
        }

        /// <summary>
        /// Logs an aribtrary string to the log file
        /// </summary>
        /// <param name="sText"></param>
        private void LogItem(string sText)
        {
            if (mflgDebug)
            {
                // Any exception from writing the trace is caught and ignored, so a logging failure
                // does not reach the caller.
                try
                {
                    // Outside a LogStart/LogEnd pair msFunctionName is empty, so the text then
                    // appears after a bare colon.
                    Trace.WriteLine(msFunctionName + ":" + sText);
                }
                catch { }
            }
        }
        #endregion
    }
}
