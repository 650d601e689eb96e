/*
 * Business-level tests for attendee groups. BusinessFill makes a processor on a new conference
 * file, creates and validates the staff login it acts for, then saves a conference with two rates
 * and two events and one group of two persons, one Dinner registration and one cash payment.
 * GroupTests builds its processor in a field initializer and its group in the constructor, and
 * xUnit makes a new instance for each test, so every test starts on its own file. Tests read the
 * group back through listing, search, history, registration and payment calls, or edit and re-save
 * it and check the history the save appends.
 */
using System;
using System.Linq;
using GalneTix.Business;
using GalneTix.Entities;
using Xunit;
using static GalneTix.Entities.Constants;

namespace GalneTix.Tests
{
    /// <summary>
    /// Fills fresh conference files for the Business tests through GalneTixProcessor.
    /// </summary>
    internal static class BusinessFill
    {
        /// <summary>
        /// A processor on a fresh conference file and the given licence file, acting for the staff
        /// login "desk" (password "pw1") made there by UserPut.
        /// </summary>
        public static GalneTixProcessor ProcessorGet(string sLicenceFile)
        {
            GalneTixProcessor oProcessor = new GalneTixProcessor();
            string sMessage;
            Guid gUserID;

            // Conference data and licence data are opened through two separate connection strings,
            // the conference one always on a new file.
            oProcessor.ConnectionStringSet(ConferenceFile.ConnectionString(ConferenceFile.Create()));
            oProcessor.LicenseConnectionStringSet(ConferenceFile.ConnectionString(sLicenceFile));
            // A bare User is set before UserPut runs; after LoginValidate the processor acts for
            // the ID of the new login, which is why the history tests expect sUserName to be the
            // desk login.
            oProcessor.ActiveStaffMember = new User();
            oProcessor.UserPut(new User { sLogin = "desk", sPassword = "pw1" });
            // The result and message are not checked here; StaffLicenceTests covers LoginValidate
            // itself.
            oProcessor.LoginValidate("desk", "pw1", out sMessage, out gUserID);
            oProcessor.ActiveStaffMember = new User { gUserID = gUserID };
            return oProcessor;
        }

        /// <summary>
        /// Rates Member (100) and Guest (40), events Dinner (25) and Tour (10), and the group
        /// "Harbor Club": Ann Lee (Member, at Dinner) and Bob Stone (Guest), a cash payment of 50.
        /// Gives the group as AttendeeGroupGet reads it back.
        /// </summary>
        public static Group GroupPut(GalneTixProcessor oProcessor)
        {
            Conference oConference = new Conference { sName = "Harbor Days" };
            oConference.listCategories.Add(new Category { sCategoryDescription = "Member", dValue = 100 });
            oConference.listCategories.Add(new Category { sCategoryDescription = "Guest", dValue = 40 });
            oConference.listEvents.Add(new Event { sDescription = "Dinner", sEventCode = "DIN", dValue = 25, iMax = 50 });
            oConference.listEvents.Add(new Event { sDescription = "Tour", sEventCode = "TOUR", dValue = 10, iMax = 20 });
            // The conference is read back so the rates and events given to persons and
            // registrations below carry the IDs the save gave them.
            oProcessor.ConferencePut(oConference);
            oConference = oProcessor.ConferenceInfoGet(false);

            Group oGroup = new Group { sName = "Harbor Club", sEmail = "club@harbor.test" };
            oGroup.oAddress.sCity = "Portsmouth";
            Person oAnn = PersonNew("Ann", "Lee", oConference.listCategories.CategoryGet("Member"));
            oGroup.oPersonList.Add(oAnn);
            oGroup.oPersonList.Add(PersonNew("Bob", "Stone", oConference.listCategories.CategoryGet("Guest")));
            // The registration, both persons (through PersonNew) and the payment are flagged
            // flgIsChanged; the first test expects each of them to be saved and to write one
            // history entry.
            RegisteredEvents oEvents = new RegisteredEvents { oPerson = oAnn, flgIsChanged = true };
            oEvents.Add(oConference.listEvents.EventGet("Dinner"));
            oGroup.oEventList.Add(oEvents);
            oGroup.oPaymentList.Add(new Payment { eMethod = PaymentMethod.cash, dValue = 50, sDescription = "Deposit", flgIsChanged = true });
            Assert.True(oProcessor.AttendeeGroupPut(oGroup));
            // The group is read back by the ID AttendeeGroupPut set on it, so tests work with the
            // stored form, including its computed oFinancials.
            return oProcessor.AttendeeGroupGet(oGroup.gGroupID);
        }

        private static Person PersonNew(string sFirst, string sLast, Category oRate)
        {
            Person oPerson = new Person { oRate = oRate, flgIsChanged = true };
            oPerson.oName.sFirstName = sFirst;
            oPerson.oName.sLastName = sLast;
            return oPerson;
        }
    }

    /// <summary>
    /// Attendee groups, their persons, registrations and payments, through GalneTixProcessor.
    /// </summary>
    public class GroupTests
    {
        /// <summary>
        /// Runs again for every test instance, giving each test a new conference file, a new
        /// licence file and a new processor.
        /// </summary>
        private readonly GalneTixProcessor moProcessor = BusinessFill.ProcessorGet(ConferenceFile.Create());
        private readonly Group moGroup;

        public GroupTests()
        {
            // Fills the new file with the conference and the one group every test below starts
            // from.
            moGroup = BusinessFill.GroupPut(moProcessor);
        }

        /// <summary>
        /// Gives the first person in the group read back with that first name; throws if there is
        /// none.
        /// </summary>
        private Person PersonGet(string sFirst)
        {
            return moGroup.oPersonList.First(p => p.oName.sFirstName == sFirst);
        }

        /// <summary>
        /// Fees come from the rates and events: Member 100 plus Guest 40 gives a participant fee of
        /// 140, the single Dinner registration gives 25, and the deposit gives 50 paid. History
        /// lists the group, both persons, the registration and the payment in that order, each by
        /// the desk login.
        /// </summary>
        [Fact]
        public void AttendeeGroupPutReadsBackWithFinancialsAndHistory()
        {
            Assert.Equal("Harbor Club", moGroup.sName);
            Assert.Equal("Portsmouth", moGroup.oAddress.sCity);
            Assert.Equal(2, moGroup.oPersonList.Count);
            Assert.Equal("Dinner", moGroup.oEventList.Single().Single().sDescription);
            Assert.Equal("Deposit", moGroup.oPaymentList.Single().sDescription);
            Assert.Equal(140m, moGroup.oFinancials.dParticipantFee);
            Assert.Equal(25m, moGroup.oFinancials.dEventFee);
            Assert.Equal(50m, moGroup.oFinancials.dPaid);

            var oHistory = moProcessor.AttendeeGroupHistoryGet(moGroup.gGroupID);
            Assert.Equal("Group Person Person RegisterEvent Payment", string.Join(" ", oHistory.Select(h => h.eHistoryType)));
            Assert.All(oHistory, h => Assert.Equal("desk", h.sUserName));
        }

        /// <summary>
        /// A second, empty group sorts first by name; its charges total zero, while the original
        /// group keeps 140, 25 and 50. The ID list is compared after sorting, so its order does not
        /// matter.
        /// </summary>
        [Fact]
        public void AttendeeGroupListAndIDListGiveEveryGroupByName()
        {
            moProcessor.AttendeeGroupPut(new Group { sName = "Alder Band" });

            GroupList oList = moProcessor.AttendeeGroupListGet(false);
            Assert.Equal(new[] { "Alder Band", "Harbor Club" }, oList.Select(g => g.sName));
            Assert.Equal(140m, oList[1].oFinancials.dParticipantFee);
            Assert.Equal(25m, oList[1].oFinancials.dEventFee);
            Assert.Equal(50m, oList[1].oFinancials.dPaid);
            Assert.Equal(0m, oList[0].oFinancials.TotalCharges());
            Assert.Equal(oList.Select(g => g.gGroupID).OrderBy(g => g), moProcessor.AttendeeGroupIDList().OrderBy(g => g));
        }

        /// <summary>
        /// Search is expected to ignore case and to match a person's last name as well as the group
        /// name, giving the ID of the group holding that person.
        /// </summary>
        [Fact]
        public void AttendeeGroupSearchFindsByGroupAndPersonName()
        {
            Assert.Equal(new[] { moGroup.gGroupID }, moProcessor.AttendeeGroupIDListFromSearch("harbor"));
            Assert.Equal(new[] { moGroup.gGroupID }, moProcessor.AttendeeGroupIDListFromSearch("Stone"));
            Assert.Empty(moProcessor.AttendeeGroupIDListFromSearch("Nobody"));
        }

        /// <summary>
        /// After the delete, the group, its persons, its payments and its Dinner registration no
        /// longer show up. A history item added afterwards still attaches to the group's ID, so the
        /// delete entry is second to last; it names the group, and both entries name the login.
        /// </summary>
        [Fact]
        public void AttendeeGroupDeleteHidesItAndWritesHistoryNamingTheLogin()
        {
            Assert.True(moProcessor.AttendeeGroupDelete(moGroup.gGroupID));
            Assert.Empty(moProcessor.AttendeeGroupListGet(false));
            Assert.Empty(moProcessor.PersonListGet(moGroup.gGroupID));
            Assert.Empty(moProcessor.PaymentListGet(false));
            Assert.Empty(moProcessor.EventAttendeesGet(moGroup.oEventList[0][0]));

            Assert.True(moProcessor.HistoryItemPut(new History { gCompanyID = moGroup.gGroupID, eHistoryType = HistoryType.Group,
                eActionType = HistoryAction.modify, sDescription = "Called back", dtCreated = DateTime.Now }));
            var oHistory = moProcessor.AttendeeGroupHistoryGet(moGroup.gGroupID);
            History oDelete = oHistory[oHistory.Count - 2];
            Assert.Equal(HistoryAction.delete, oDelete.eActionType);
            Assert.Contains("Harbor Club", oDelete.sDescription);
            Assert.Equal("desk", oDelete.sUserName);
            Assert.Equal("Called back", oHistory.Last().sDescription);
            Assert.Equal("desk", oHistory.Last().sUserName);
        }

        /// <summary>
        /// The first save changes the group name, a person's title, adds a Tour registration for
        /// the Guest and a check of 30, and must append exactly four entries: group, person and
        /// registration as modify, the payment as create. The person entry reads from an empty
        /// title to the new one.
        /// </summary>
        [Fact]
        public void AttendeeGroupPutWritesOneHistoryItemPerChangeAndDeletes()
        {
            int iBefore = moProcessor.AttendeeGroupHistoryGet(moGroup.gGroupID).Count;
            Person oBob = PersonGet("Bob");
            moGroup.sName = "Harbor Yacht Club";
            PersonGet("Ann").sTitle = "Dr";
            PersonGet("Ann").flgIsChanged = true;
            RegisteredEvents oTour = new RegisteredEvents { oPerson = oBob, flgIsChanged = true };
            oTour.Add(moProcessor.EventListGet(false).EventGet("Tour"));
            moGroup.oEventList.Insert(0, oTour);
            moGroup.oPaymentList.Insert(0, new Payment { eMethod = PaymentMethod.check, dValue = 30, flgIsChanged = true });
            moProcessor.AttendeeGroupPut(moGroup);

            // Skip leaves out every entry written before this test's saves.
            var oNew = moProcessor.AttendeeGroupHistoryGet(moGroup.gGroupID).Skip(iBefore).ToList();
            Assert.Equal("Group Person RegisterEvent Payment", string.Join(" ", oNew.Select(h => h.eHistoryType)));
            Assert.Equal("modify modify modify create", string.Join(" ", oNew.Select(h => h.eActionType)));
            Assert.Contains("Title: to Dr", oNew[1].sDescription);
            Assert.Contains("Added: Tour", oNew[2].sDescription);

            // The second save starts from a fresh read so the check of 30 and the Tour
            // registration carry their stored IDs.
            Group oSaved = moProcessor.AttendeeGroupGet(moGroup.gGroupID);
            // The Guest and the original payment of 50 are deleted; the Guest's Tour registration
            // is expected to go with them.
            oSaved.oPersonList.First(p => p.gPersonID == oBob.gPersonID).flgDelete = true;
            oSaved.oPaymentList.First(p => p.dValue == 50).flgDelete = true;
            // A payment added and taken back before it was ever saved.
            oSaved.oPaymentList.Add(new Payment { eMethod = PaymentMethod.cash, dValue = 5, flgIsChanged = true, flgDelete = true });
            moProcessor.AttendeeGroupPut(oSaved);
            // After the second save the Member is the only person left: participant fee 100, event
            // fee 25 from Dinner alone since the Guest's Tour 10 no longer counts, and 30 paid
            // from the check.
            oSaved = moProcessor.AttendeeGroupGet(moGroup.gGroupID);
            Assert.Equal("Harbor Yacht Club", oSaved.sName);
            Assert.Equal("Dr", oSaved.oPersonList.Single().sTitle);
            Assert.Equal(100m, oSaved.oFinancials.dParticipantFee);
            Assert.Equal(25m, oSaved.oFinancials.dEventFee);
            Assert.Equal(30m, oSaved.oFinancials.dPaid);
            // Past the earlier entries and the four from the first save, only two deletes follow,
            // so the payment added and deleted before saving writes no history.
            Assert.Equal("delete delete", string.Join(" ", moProcessor.AttendeeGroupHistoryGet(moGroup.gGroupID)
                .Skip(iBefore + 4).Select(h => h.eActionType)));
        }

        /// <summary>
        /// Persons come back in no set order, so first names are sorted before comparing; each
        /// carries its group's ID as gCompanyID.
        /// </summary>
        [Fact]
        public void PersonListGetAndPersonGetGiveThePersonsWithTheirRates()
        {
            PersonList oPersons = moProcessor.PersonListGet(moGroup.gGroupID);
            Assert.Equal(new[] { "Ann", "Bob" }, oPersons.Select(p => p.oName.sFirstName).OrderBy(s => s));
            Assert.All(oPersons, p => Assert.Equal(moGroup.gGroupID, p.gCompanyID));

            // The person read by ID carries its rate's description and value as well as the name.
            Person oBob = moProcessor.PersonGet(PersonGet("Bob").gPersonID);
            Assert.Equal("Stone", oBob.oName.sLastName);
            Assert.Equal("Guest", oBob.oRate.sCategoryDescription);
            Assert.Equal(40, oBob.oRate.dValue);
        }

        /// <summary>
        /// Only the Member is registered, so RegisteredEntriesGet gives a single entry and Dinner
        /// has one attendee, carrying the group name. Attendee search matches the person's last
        /// name or the group name in any case; the Guest's last name finds nobody at Dinner.
        /// </summary>
        [Fact]
        public void RegistrationsReadBackByPersonGroupAndEvent()
        {
            Person oAnn = PersonGet("Ann");
            Event oDinner = moGroup.oEventList[0][0];
            RegisteredEvents oEvents = moProcessor.RegisteredEventsGet(oAnn.gPersonID);
            Assert.Equal("Ann", oEvents.oPerson.oName.sFirstName);
            Assert.Equal("Dinner", oEvents.Single().sDescription);
            Assert.Equal(oAnn.gPersonID, moProcessor.RegisteredEntriesGet(moGroup.gGroupID).Single().oPerson.gPersonID);

            Attendee oAttendee = moProcessor.EventAttendeesGet(oDinner).Single();
            Assert.Equal(oAnn.gPersonID, oAttendee.gPersonID);
            Assert.Equal("Harbor Club", oAttendee.sGroupName);
            Assert.Equal(new[] { oAnn.gPersonID }, moProcessor.EventAttendeeIDListFromSearch(oDinner, "lee"));
            Assert.Equal(new[] { oAnn.gPersonID }, moProcessor.EventAttendeeIDListFromSearch(oDinner, "HARBOR"));
            Assert.Empty(moProcessor.EventAttendeeIDListFromSearch(oDinner, "Stone"));
        }

        /// <summary>
        /// Clearing and re-adding swaps Dinner for Tour in one save; adding Dinner back gives both,
        /// Dinner still has a single attendee, and the group's event fee becomes 25 + 10 = 35.
        /// </summary>
        [Fact]
        public void RegisteredEventsPutAddsRemovesAndRestoresEvents()
        {
            EventList oAll = moProcessor.EventListGet(false);
            RegisteredEvents oEvents = moProcessor.RegisteredEventsGet(PersonGet("Ann").gPersonID);
            oEvents.Clear();
            oEvents.Add(oAll.EventGet("Tour"));
            Assert.True(moProcessor.RegisteredEventsPut(oEvents));
            Assert.Equal("Tour", moProcessor.RegisteredEventsGet(oEvents.oPerson.gPersonID).Single().sDescription);

            oEvents.Add(oAll.EventGet("Dinner"));
            moProcessor.RegisteredEventsPut(oEvents);
            Assert.Equal(new[] { "Dinner", "Tour" },
                moProcessor.RegisteredEventsGet(oEvents.oPerson.gPersonID).Select(e => e.sDescription).OrderBy(s => s));
            Assert.Single(moProcessor.EventAttendeesGet(oAll.EventGet("Dinner")));
            Assert.Equal(35m, moProcessor.AttendeeGroupListGet(false)[0].oFinancials.dEventFee);
        }

        /// <summary>
        /// Without the flag, sGroupName is an empty string rather than null; with it, the payment
        /// carries the group name.
        /// </summary>
        [Fact]
        public void PaymentListGetGivesGroupNamesOnlyWhenAsked()
        {
            Payment oPayment = moProcessor.PaymentListGet(false).Single();
            Assert.Equal(50, oPayment.dValue);
            Assert.Equal(PaymentMethod.cash, oPayment.eMethod);
            Assert.Equal(string.Empty, oPayment.sGroupName);
            Assert.Equal("Harbor Club", moProcessor.PaymentListGet(true).Single().sGroupName);
        }

        /// <summary>
        /// Search matches the amount as text, the group name and the method name regardless of
        /// case; the group has no check payment, so "check" finds nothing.
        /// </summary>
        [Fact]
        public void PaymentIDListFromSearchFindsByAmountGroupAndMethod()
        {
            Guid gPaymentID = moGroup.oPaymentList[0].gPaymentID;
            Assert.Equal(new[] { gPaymentID }, moProcessor.PaymentIDListFromSearch("50"));
            Assert.Equal(new[] { gPaymentID }, moProcessor.PaymentIDListFromSearch("harbor"));
            Assert.Equal(new[] { gPaymentID }, moProcessor.PaymentIDListFromSearch("Cash"));
            Assert.Empty(moProcessor.PaymentIDListFromSearch("check"));
        }

        /// <summary>
        /// Field names appear as XML element names, persons included; a null group gives an empty
        /// string.
        /// </summary>
        [Fact]
        public void ExportDataGivesTheGroupAsXml()
        {
            string sXml = moProcessor.ExportData(moGroup);
            Assert.Contains("<sName>Harbor Club</sName>", sXml);
            Assert.Contains("<sFirstName>Bob</sFirstName>", sXml);
            Assert.Equal(string.Empty, moProcessor.ExportData(null));
        }
    }
}
