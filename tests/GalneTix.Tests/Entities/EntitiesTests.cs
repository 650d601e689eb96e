/*
 * Unit tests for the entity layer, with no database: the repeatable name, address and rate
 * generators, the history each entity writes when compared with an edited copy, key navigation,
 * group financials, payment method text, sort comparers, list-view rows, and the add and lookup
 * rules of the typed lists. Helpers build persons, events and payments holding only the fields a
 * test needs. Detail calls HandleHistory at the fixed time mdtWhen and turns the result into its
 * full text, or null when no history is written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GalneTix.Entities;
using Xunit;

namespace GalneTix.Tests
{
    public class EntitiesTests
    {
        /// <summary>
        /// Expected history text is built with the platform newline.
        /// </summary>
        private static readonly string NL = Environment.NewLine;
        /// <summary>
        /// A fixed time passed to HandleHistory so dtCreated can be compared exactly.
        /// </summary>
        private static readonly DateTime mdtWhen = new DateTime(2008, 3, 1, 9, 30, 0);

        #region HELPERS
        private static Person PersonMake(Guid gID, string sFirst, string sLast, string sRate)
        {
            Person oPerson = new Person();
            oPerson.gPersonID = gID;
            oPerson.oName.sFirstName = sFirst;
            oPerson.oName.sLastName = sLast;
            oPerson.oRate.sCategoryDescription = sRate;
            return oPerson;
        }

        private static Event EventMake(string sDescription, double dValue)
        {
            Event oEvent = new Event();
            oEvent.gEventID = Guid.NewGuid();
            oEvent.sDescription = sDescription;
            oEvent.dValue = dValue;
            return oEvent;
        }

        private static Payment PaymentMake(Guid gID, Constants.PaymentMethod eMethod, double dValue)
        {
            Payment oPayment = new Payment();
            oPayment.gPaymentID = gID;
            oPayment.eMethod = eMethod;
            oPayment.dValue = dValue;
            return oPayment;
        }

        /// <summary>
        /// HandleHistory with null describes creation; given another object it describes the change
        /// to it, or returns null when nothing differs.
        /// </summary>
        private static string Detail(IHistory oItem, object oCompare)
        {
            History oHist = oItem.HandleHistory(oCompare, mdtWhen);
            return oHist == null ? null : oHist.GetFullDetail();
        }
        #endregion

        #region GENERATORS
        /// <summary>
        /// Two new generators give the same three names, each exactly two words, and the first two
        /// differ, so the sequence is fixed per instance rather than random.
        /// </summary>
        [Fact]
        public void NameGenerator_RepeatsItsSequenceInEveryInstance()
        {
            NameGenerator oFirst = new NameGenerator();
            NameGenerator oSecond = new NameGenerator();
            List<string> asNames = Enumerable.Range(0, 3).Select(i => oFirst.Generate().FullName()).ToList();

            Assert.Equal(asNames, Enumerable.Range(0, 3).Select(i => oSecond.Generate().FullName()));
            Assert.All(asNames, s => Assert.Matches(@"^\S+ \S+$", s));
            Assert.NotEqual(asNames[0], asNames[1]);
        }

        [Fact]
        public void AddressGenerator_BuildsRepeatableAddresses()
        {
            Address oAddress = new AddressGenerator().Generate();

            Assert.Matches(@"^\d{1,4} [A-Z]+ [A-Z]+$", oAddress.sAddressLine1);
            Assert.Matches(@"^[A-Z]{2}$", oAddress.sState);
            Assert.Matches(@"^[1-9]\d{4}$", oAddress.sZipcode);
            Assert.NotEmpty(oAddress.sCity);
            Assert.Equal(oAddress.FullAddress(false), new AddressGenerator().Generate().FullAddress(false));
        }

        /// <summary>
        /// Two generators on one list draw the same rate at each of five steps, always from the
        /// list. A one-rate list always gives that rate, and five draws from two rates include
        /// both.
        /// </summary>
        [Fact]
        public void RateGenerator_DrawsRatesFromTheList()
        {
            CategoryList oRates = new CategoryList();
            foreach (string s in new[] { "Adult", "Child", "Senior" })
                oRates.Add(new Category { sCategoryDescription = s });
            RateGenerator oFirst = new RateGenerator(oRates);
            RateGenerator oSecond = new RateGenerator(oRates);

            for (int i = 0; i < 5; i++)
            {
                Category oRate = oFirst.Generate();
                Assert.Contains(oRate, oRates);
                Assert.Same(oRate, oSecond.Generate());
            }
            Assert.Same(oRates[0], new RateGenerator(new CategoryList { oRates[0] }).Generate());
            RateGenerator oTwo = new RateGenerator(new CategoryList { oRates[0], oRates[1] });
            List<Category> oDrawn = Enumerable.Range(0, 5).Select(i => oTwo.Generate()).ToList();
            Assert.Contains(oRates[0], oDrawn);
            Assert.Contains(oRates[1], oDrawn);
        }
        #endregion

        #region HISTORY
        /// <summary>
        /// Creation lists name, phone as digits only, and email; modification lists only the
        /// changed fields, phones shown formatted on both sides. The same name and a phone with
        /// other punctuation but the same digits give null, as does creating an empty group.
        /// </summary>
        [Fact]
        public void GroupHistory_CreateModifyAndUnchanged()
        {
            Group oOld = new Group { gGroupID = Guid.NewGuid(), sName = "Acme", sEmail = "a@acme.test" };
            oOld.oPhoneNumber.sPhoneNumber = "(555) 123-4567";
            Group oNew = new Group { gGroupID = oOld.gGroupID, sName = "Acme Inc", sEmail = oOld.sEmail };
            oNew.oPhoneNumber.sPhoneNumber = "555-765-4321";

            // The entry carries the group's ID as gCompanyID and the time passed in as dtCreated.
            History oHist = oOld.HandleHistory(null, mdtWhen);
            Assert.Equal(oOld.gGroupID, oHist.gCompanyID);
            Assert.Equal(mdtWhen, oHist.dtCreated);
            Assert.Equal("Group was created   Name:Acme" + NL + "  Phone:5551234567" + NL + "  Email:a@acme.test" + NL,
                oHist.GetFullDetail());
            Assert.Equal("Group was modified " + NL + "  Name:Acme to Acme Inc" + NL
                + "  Phone:(555) 123-4567 to (555) 765-4321" + NL, Detail(oOld, oNew));
            oNew.sName = oOld.sName;
            oNew.oPhoneNumber.sPhoneNumber = "555 123 4567";
            Assert.Null(oOld.HandleHistory(oNew, mdtWhen));
            Assert.Null(new Group().HandleHistory(null, mdtWhen));
        }

        /// <summary>
        /// The modified header names the old person in brackets; only changed fields follow, with
        /// the rate going from empty to Child. Once flgDelete is set on the new copy, the entry is
        /// a delete with no field list.
        /// </summary>
        [Fact]
        public void PersonHistory_CreateModifyAndDeleteFirst()
        {
            Guid gRateID = Guid.NewGuid();
            Person oOld = PersonMake(Guid.NewGuid(), "Ann", "Lee", "");
            Person oNew = PersonMake(oOld.gPersonID, "Ann", "Li", "Child");
            oNew.oRate.gCategoryID = gRateID;
            oNew.flgIsChanged = true;

            Assert.Equal("Attendee was created   First:Ann" + NL + "  Last:Lee" + NL + "  Rate:" + NL, Detail(oOld, null));
            Assert.Equal("Attendee was modified [Ann Lee]" + NL + "  Last:Lee to Li" + NL + "  Rate: to Child" + NL,
                Detail(oOld, oNew));
            oNew.flgDelete = true;
            Assert.Equal("Attendee was deleted Deleting Ann Lee", Detail(oOld, oNew));
        }

        /// <summary>
        /// Event creation lists description, max and rate value; changing only the value from 20 to
        /// 25 gives one line. A rate's creation labels its text Name but its change labels it
        /// Description. Comparing with itself or an equal copy gives null, as does an empty new
        /// rate.
        /// </summary>
        [Fact]
        public void EventAndCategoryHistory_CreateModifyAndUnchanged()
        {
            Event oOld = EventMake("Dinner", 20);
            oOld.iMax = 50;
            Event oNew = EventMake("Dinner", 25);
            oNew.gEventID = oOld.gEventID;
            oNew.iMax = 50;
            Category oRate = new Category { sCategoryDescription = "Adult", dValue = 100 };
            // The copy differs only in its description, so the change text below has exactly one
            // line.
            Category oRateNew = oRate.GetCopy();
            oRateNew.sCategoryDescription = "Adults";

            // Both write HistoryType.Group, so only the action and the change text are checked.
            Assert.Equal("  Description:Dinner" + NL + "  Max:50" + NL + "  Rate Value:20" + NL,
                oOld.HandleHistory(null, mdtWhen).sDescription);
            History oHist = oOld.HandleHistory(oNew, mdtWhen);
            Assert.Equal(Constants.HistoryAction.modify, oHist.eActionType);
            Assert.Equal("  Rate Value:20 to 25" + NL, oHist.sDescription);
            Assert.Null(oOld.HandleHistory(oOld, mdtWhen));
            Assert.Equal("  Name:Adult" + NL + "  Rate Value:100" + NL, oRate.HandleHistory(null, mdtWhen).sDescription);
            oHist = oRate.HandleHistory(oRateNew, mdtWhen);
            Assert.Equal(Constants.HistoryAction.modify, oHist.eActionType);
            Assert.Equal("  Description:Adult to Adults" + NL, oHist.sDescription);
            Assert.Null(oRate.HandleHistory(oRate.GetCopy(), mdtWhen));
            Assert.Null(new Category().HandleHistory(null, mdtWhen));
        }

        /// <summary>
        /// Payment text has no newlines; the value stays 25, so only the method change shows. A
        /// registration compares event sets: Dinner is in both, so the change lists Golf added and
        /// Tour deleted. The person named comes from the old registration, as the new one has none;
        /// with flgDelete the entry deletes all events for that person.
        /// </summary>
        [Fact]
        public void PaymentAndRegistrationHistory_CreateModifyAndDelete()
        {
            Payment oOld = PaymentMake(Guid.NewGuid(), Constants.PaymentMethod.cash, 25);
            Payment oNew = PaymentMake(oOld.gPaymentID, Constants.PaymentMethod.check, 25);
            oNew.flgIsChanged = true;
            Event oDinner = EventMake("Dinner", 20), oTour = EventMake("Tour", 5), oGolf = EventMake("Golf", 40);
            RegisteredEvents oRegOld = new RegisteredEvents { oDinner, oTour };
            oRegOld.oPerson = PersonMake(Guid.NewGuid(), "Ann", "Lee", "Adult");
            RegisteredEvents oRegNew = new RegisteredEvents { oDinner, oGolf };
            oRegNew.flgIsChanged = true;

            Assert.Equal("Payment was created   Method: cash  Value: 25", Detail(oOld, null));
            Assert.Equal("Payment was modified   Method: cash to check", Detail(oOld, oNew));
            oNew.flgDelete = true;
            Assert.Equal("Payment was deleted Deleting payment", Detail(oOld, oNew));
            Assert.Equal("Events was created [Ann Lee]" + NL + "  Added: Dinner  Added: Tour", Detail(oRegOld, null));
            Assert.Equal("Events was modified [Ann Lee]" + NL + "  Added: Golf  Deleted: Tour", Detail(oRegOld, oRegNew));
            oRegNew.flgDelete = true;
            Assert.Equal("Events was deleted Deleting all events for Ann Lee", Detail(oRegOld, oRegNew));
        }
        #endregion

        #region KEYS AND MONEY
        /// <summary>
        /// CurrentPosition is 1-based and clamped: MovePrevious at the start stays at 1, and four
        /// MoveNext calls on three keys stop at 3. SyncPosition to the second key then MovePrevious
        /// gives the first; an unknown key leaves the position alone. An empty list still reports 1
        /// and gives Guid.Empty.
        /// </summary>
        [Fact]
        public void GuidKeyList_MovesWithinBoundsAndSyncs()
        {
            Guid gA = Guid.NewGuid(), gB = Guid.NewGuid(), gC = Guid.NewGuid();
            GuidKeyList oKeys = new GuidKeyList { gA, gB, gC };

            oKeys.MovePrevious();
            Assert.Equal(1, oKeys.CurrentPosition);
            for (int i = 0; i < 4; i++) oKeys.MoveNext();
            Assert.Equal(3, oKeys.CurrentPosition);
            Assert.Equal(gC, oKeys.GetCurrentKey());
            oKeys.SyncPosition(gB);
            oKeys.MovePrevious();
            Assert.Equal(gA, oKeys.GetCurrentKey());
            oKeys.SyncPosition(Guid.NewGuid());
            Assert.Equal(gA, oKeys.GetCurrentKey());

            GuidKeyList oEmpty = new GuidKeyList();
            oEmpty.MoveNext();
            Assert.Equal(1, oEmpty.CurrentPosition);
            Assert.Equal(Guid.Empty, oEmpty.GetCurrentKey());
        }

        /// <summary>
        /// Deleted persons, registrations and payments are left out: the participant fee is 100
        /// from the kept person, events 20 + 5 = 25 with the 1000 Golf dropped, and paid 60 with
        /// the 40 visa dropped. The workshop fee of 10 set by hand survives the update, so charges
        /// are 100 + 25 + 10 = 135 and the balance 60 − 135 = −75.
        /// </summary>
        [Fact]
        public void Financials_SumTheGroupListsLeavingDeletedOut()
        {
            Group oGroup = new Group();
            Person oGone = PersonMake(Guid.NewGuid(), "Bob", "Roe", "Adult");
            oGone.oRate.dValue = 50;
            oGone.flgDelete = true;
            oGroup.oPersonList.Add(oGone);
            oGroup.oPersonList.Add(PersonMake(Guid.NewGuid(), "Ann", "Lee", "Adult"));
            oGroup.oPersonList[1].oRate.dValue = 100;
            oGroup.oEventList.Add(new RegisteredEvents { EventMake("Dinner", 20), EventMake("Tour", 5) });
            oGroup.oEventList.Add(new RegisteredEvents { EventMake("Golf", 1000) });
            oGroup.oEventList[1].flgDelete = true;
            oGroup.oPaymentList.Add(PaymentMake(Guid.NewGuid(), Constants.PaymentMethod.cash, 60));
            oGroup.oPaymentList.Add(PaymentMake(Guid.NewGuid(), Constants.PaymentMethod.visa, 40));
            oGroup.oPaymentList[1].flgDelete = true;
            oGroup.oFinancials.dWorkShopFee = 10;

            oGroup.oFinancials.UpdateFromLists();

            Assert.Equal(100m, oGroup.oFinancials.dParticipantFee);
            Assert.Equal(25m, oGroup.oFinancials.dEventFee);
            Assert.Equal(60m, oGroup.oFinancials.dPaid);
            Assert.Equal(135m, oGroup.oFinancials.TotalCharges());
            Assert.Equal(-75m, oGroup.oFinancials.Balance());
        }

        /// <summary>
        /// Every method except invalid round-trips through its text; invalid's own text and any
        /// unknown text map back to invalid.
        /// </summary>
        [Fact]
        public void PaymentMethod_TextAndEnumRoundTrip()
        {
            foreach (Constants.PaymentMethod eMethod in Enum.GetValues(typeof(Constants.PaymentMethod)))
            {
                if (eMethod == Constants.PaymentMethod.invalid)
                    continue;
                string sText = Constants.GetPaymentMethodDescription(eMethod);
                Assert.NotEmpty(sText);
                Assert.Equal(eMethod, Constants.GetPaymentMethodEnum(sText));
            }
            Assert.Equal(Constants.PaymentMethod.invalid, Constants.GetPaymentMethodEnum(Constants.GetPaymentMethodDescription(Constants.PaymentMethod.invalid)));
            Assert.Equal(Constants.PaymentMethod.invalid, Constants.GetPaymentMethodEnum("Bitcoin"));
        }
        #endregion

        #region LISTS
        /// <summary>
        /// The Desc name comparer sorts A to Z and the Asc one Z to A. The balance comparer orders
        /// Bravo, with 30 paid, then Alpha at 0, then Charlie, who owes 10. The two payment-type
        /// comparers give exactly reversed orders, and a payment compared with itself gives 0.
        /// </summary>
        [Fact]
        public void Iterators_SortListsAndMirrorEachOther()
        {
            List<Group> oGroups = new[] { "Bravo", "Alpha", "Charlie" }.Select(s => new Group { sName = s }).ToList();
            oGroups[0].oFinancials.dPaid = 30;
            oGroups[2].oFinancials.dEventFee = 10;
            List<Payment> oPayments = new[] { Constants.PaymentMethod.visa, Constants.PaymentMethod.cash,
                Constants.PaymentMethod.check }.Select(e => PaymentMake(Guid.Empty, e, 1)).ToList();

            oGroups.Sort(new GroupNameIteratorDesc());
            Assert.Equal(new[] { "Alpha", "Bravo", "Charlie" }, oGroups.Select(o => o.sName));
            oGroups.Sort(new GroupNameIteratorAsc());
            Assert.Equal(new[] { "Charlie", "Bravo", "Alpha" }, oGroups.Select(o => o.sName));
            oGroups.Sort(new GroupBalanceIteratorDesc());
            Assert.Equal(new[] { "Bravo", "Alpha", "Charlie" }, oGroups.Select(o => o.sName));
            oPayments.Sort(new PaymentTypeIteratorDesc());
            List<Constants.PaymentMethod> oOrder = oPayments.Select(o => o.eMethod).ToList();
            oPayments.Sort(new PaymentTypeIteratorAsc());
            oOrder.Reverse();
            Assert.Equal(oOrder, oPayments.Select(o => o.eMethod));
            Assert.Equal(0, new PaymentTypeIteratorAsc().Compare(oPayments[0], oPayments[0]));
        }

        /// <summary>
        /// Attendee rows show the full name with the group name as first subitem. User rows leave
        /// out the user flagged for delete, carry the user ID in Tag, and show the first name as
        /// text with the login next to it.
        /// </summary>
        [Fact]
        public void GetListView_RowsForAttendeesAndLiveUsers()
        {
            AttendeeList oAttendees = new AttendeeList { new Attendee { sGroupName = "Acme" } };
            oAttendees[0].oName.sFirstName = "Ann";
            oAttendees[0].oName.sLastName = "Lee";
            UserList oUsers = new UserList { new User { gUserID = Guid.NewGuid(), sLogin = "ann" },
                new User { gUserID = Guid.NewGuid(), sLogin = "gone", flgDelete = true } };
            oUsers[0].oName.sFirstName = "Ann";

            // GetListView's result is only enumerated, so it is cast item by item to ListViewItem.
            ListViewItem oRow = (ListViewItem)oAttendees.GetListView().Cast<object>().Single();
            Assert.Equal("Ann Lee", oRow.Text);
            Assert.Equal("Acme", oRow.SubItems[1].Text);
            oRow = (ListViewItem)oUsers.GetListView().Cast<object>().Single();
            Assert.Equal(oUsers[0].gUserID, oRow.Tag);
            Assert.Equal("Ann", oRow.Text);
            Assert.Equal("ann", oRow.SubItems[1].Text);
        }

        /// <summary>
        /// PersonAdd replaces a person with the same ID and flags it changed; with no ID it matches
        /// by name ignoring case. A replaced entry ends up last, so each replacement moves it to
        /// index 1. A new ID with a known name is added, and a name lookup then gives the first
        /// match, the replaced person.
        /// </summary>
        [Fact]
        public void PersonList_PersonAddReplacesByIdElseByName()
        {
            Guid gAnn = Guid.NewGuid();
            PersonList oList = new PersonList { PersonMake(gAnn, "Ann", "Lee", ""), PersonMake(Guid.Empty, "Bob", "Roe", "") };
            Person oAnn = PersonMake(gAnn, "Ann", "Li", "");

            oList.PersonAdd(oAnn);
            Assert.Equal(2, oList.Count);
            Assert.Same(oAnn, oList[1]);
            Assert.True(oAnn.flgIsChanged);
            oList.PersonAdd(PersonMake(Guid.Empty, "BOB", "roe", ""));
            Assert.Equal(2, oList.Count);
            Assert.Equal("BOB", oList[1].oName.sFirstName);
            oList.PersonAdd(PersonMake(Guid.NewGuid(), "Ann", "Li", ""));
            Assert.Equal(3, oList.Count);
            Assert.Same(oAnn, oList.PersonGet(gAnn));
            Assert.Same(oAnn, oList.PersonGet("ANN LI"));
            Assert.Same(oList[1], oList.PersonFind(new Name { sFirstName = "bob", sLastName = "ROE" }));
            Assert.Null(oList.PersonGet(Guid.NewGuid()));
        }

        /// <summary>
        /// UserAdd and PaymentAdd replace an entry with the same ID and add one with an empty ID,
        /// giving 3 users and 2 payments. PaymentGet by time still finds a payment 300 ms later
        /// than its creation. Event and rate lookup by text ignores case and surrounding spaces,
        /// and an unknown rate gives null.
        /// </summary>
        [Fact]
        public void Lists_AddReplaceByIdAndGetByText()
        {
            Guid gID = Guid.NewGuid();
            UserList oUsers = new UserList { new User { gUserID = gID }, new User() };
            User oUser = new User { gUserID = gID, sLogin = "new" };
            oUsers.UserAdd(oUser);
            oUsers.UserAdd(new User());
            Assert.Equal(3, oUsers.Count);
            Assert.Same(oUser, oUsers.UserGet(gID));

            PaymentList oPayments = new PaymentList { PaymentMake(gID, Constants.PaymentMethod.cash, 5) };
            Payment oPayment = PaymentMake(gID, Constants.PaymentMethod.cash, 9);
            oPayment.dtCreated = mdtWhen;
            oPayments.PaymentAdd(oPayment);
            oPayments.PaymentAdd(PaymentMake(Guid.Empty, Constants.PaymentMethod.cash, 1));
            Assert.Equal(2, oPayments.Count);
            Assert.Same(oPayment, oPayments.PaymentGet(gID));
            Assert.Same(oPayment, oPayments.PaymentGet(mdtWhen.AddMilliseconds(300)));

            EventList oEvents = new EventList { EventMake("Dinner", 20) };
            CategoryList oRates = new CategoryList { new Category { sCategoryDescription = "Adult " } };
            Assert.Same(oEvents[0], oEvents.EventGet(" dinner"));
            Assert.Same(oEvents[0], oEvents.EventGet(oEvents[0].gEventID));
            Assert.Same(oRates[0], oRates.CategoryGet("ADULT"));
            Assert.Null(oRates.CategoryGet("Child"));
        }

        /// <summary>
        /// RegisteredEntriesAdd replaces the entry for the same person, by ID or, when the person
        /// has no ID, by name ignoring case, so two adds leave two entries in their first places.
        /// The total fee is the two Golf events, 40 + 40 = 80.
        /// </summary>
        [Fact]
        public void RegisteredEntries_AddReplacesOnePersonsEntry()
        {
            Person oAnn = PersonMake(Guid.NewGuid(), "Ann", "Lee", "");
            Person oBob = PersonMake(Guid.Empty, "Bob", "Roe", "");
            RegisteredEntries oEntries = new RegisteredEntries {
                new RegisteredEvents { EventMake("Dinner", 20) }, new RegisteredEvents { EventMake("Tour", 5) } };
            oEntries[0].oPerson = oAnn;
            oEntries[1].oPerson = oBob;
            RegisteredEvents oAnnNew = new RegisteredEvents { EventMake("Golf", 40) };
            oAnnNew.oPerson = oAnn;
            RegisteredEvents oBobNew = new RegisteredEvents { EventMake("Golf", 40) };
            oBobNew.oPerson = PersonMake(Guid.Empty, "BOB", "ROE", "");

            oEntries.RegisteredEntriesAdd(oAnnNew);
            oEntries.RegisteredEntriesAdd(oBobNew);

            Assert.Equal(new[] { oAnnNew, oBobNew }, oEntries);
            Assert.Same(oAnnNew, oEntries.RegisteredEntriesGet(oAnn.gPersonID));
            Assert.Same(oBobNew, oEntries.RegisteredEntriesGet("bob roe"));
            Assert.Equal(80m, oEntries.RegisteredEntryTotalFee());
        }
        #endregion
    }
}
