/*
 * Builds one conference file through the business processor and checks the DataSet that each
 * report class raises through Done. xUnit builds ReportFixture once and shares it with every test
 * in ReportTests, so the tests only read the file and look up groups and persons by name in oIDs.
 * Run sets the connection and demo flag, starts the report, blocks until Done fires and binds the
 * result to the report's display document. Rows then flattens one table into a sorted string, so
 * the order the report returns rows in does not matter. Every expected string follows from the
 * fixture's rates, events and payments.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using CrystalDecisions.CrystalReports.Engine;
using GalneTix.Business;
using GalneTix.Entities;
using GalneTix.Reports;
using Xunit;
using static GalneTix.Entities.Constants;

namespace GalneTix.Tests
{
    /// <summary>
    /// One conference file for the report tests, filled through GalneTixProcessor: rates Member
    /// (100) and Student (50), events Dinner (30) and Tour (20), and groups Acme, Bolt and Zeta,
    /// each person titled "Dr" and every payment made now. Zeta's Dee Kay registered for the Tour
    /// and then took it back.
    /// </summary>
    public class ReportFixture
    {
        public readonly string sConnection;
        public readonly Conference oConference;
        /// <summary>
        /// Group names and first names share this one map, so a first name equal to a group name or
        /// to another first name would overwrite an entry.
        /// </summary>
        public readonly Dictionary<string, Guid> oIDs = new Dictionary<string, Guid>();

        public ReportFixture()
        {
            GalneTixProcessor oProcessor = new GalneTixProcessor();
            Conference oNew = new Conference { sName = "Expo" };

            // Create makes a new file each time the fixture is built, and every report run reads
            // from it through this connection string.
            sConnection = ConferenceFile.ConnectionString(ConferenceFile.Create());
            oProcessor.ConnectionStringSet(sConnection);
            oProcessor.ActiveStaffMember = new User { gUserID = Guid.NewGuid() };
            oNew.listCategories.Add(new Category { sCategoryDescription = "Member", dValue = 100 });
            oNew.listCategories.Add(new Category { sCategoryDescription = "Student", dValue = 50 });
            oNew.listEvents.Add(new Event { sDescription = "Dinner", dValue = 30 });
            oNew.listEvents.Add(new Event { sDescription = "Tour", dValue = 20 });
            oProcessor.ConferencePut(oNew);
            // GroupPut takes its rates and events from this read-back conference, so this read
            // must come after ConferencePut and before any group is put.
            oConference = oProcessor.ConferenceInfoGet(false);

            // Acme charges Ann 100+30+20 and Bob 50+30, so 230 in all against 100 cash and 50 by
            // check.
            GroupPut(oProcessor, "Acme", new[] { "Ann Lee Member Dinner Tour", "Bob Ray Student Dinner" },
                     (PaymentMethod.cash, 100), (PaymentMethod.check, 50));
            // Bolt charges Cid 100+20=120 against 25 paid in cash.
            GroupPut(oProcessor, "Bolt", new[] { "Cid Fox Member Tour" }, (PaymentMethod.cash, 25));
            GroupPut(oProcessor, "Zeta", new[] { "Dee Kay Student Tour" }, (PaymentMethod.check, 10));

            // The groups and persons are read back from the file, so each key maps to the stored
            // ID.
            foreach (Group oGroup in oProcessor.AttendeeGroupListGet(false))
            {
                oIDs[oGroup.sName] = oGroup.gGroupID;
                oProcessor.PersonListGet(oGroup.gGroupID).ForEach(p => oIDs[p.oName.sFirstName] = p.gPersonID);
            }
            // Zeta has only Dee's registered-events entry, so index 0 is her Tour. Flagging it and
            // putting the group again withdraws the registration while Dee stays a Student
            // attendee, and the by-rate and event-attendee tests rely on this.
            Group oZeta = oProcessor.AttendeeGroupGet(oIDs["Zeta"]);
            oZeta.oEventList[0].flgDelete = true;
            oProcessor.AttendeeGroupPut(oZeta);
        }

        /// <summary>
        /// Each person reads "First Last Rate Event...".
        /// </summary>
        private void GroupPut(GalneTixProcessor oProcessor, string sName, string[] sPersons, params (PaymentMethod, double)[] oPayments)
        {
            Group oGroup = new Group { sName = sName };
            // The city is the group name plus "ton", e.g. "Acmeton", which the address tests
            // expect.
            oGroup.oAddress.sCity = sName + "ton";
            // "Bob Ray Student Dinner" splits into first name, last name, rate and one event. A
            // rate name missing from listCategories makes First throw.
            foreach (string[] sParts in sPersons.Select(s => s.Split(' ')))
            {
                Person oPerson = new Person { sTitle = "Dr", flgIsChanged = true };
                oPerson.oName.sFirstName = sParts[0];
                oPerson.oName.sLastName = sParts[1];
                oPerson.oRate = oConference.listCategories.First(c => c.sCategoryDescription == sParts[2]);
                oGroup.oPersonList.Add(oPerson);
                RegisteredEvents oEvents = new RegisteredEvents { oPerson = oPerson, flgIsChanged = true };
                oEvents.AddRange(sParts.Skip(3).Select(s => oConference.listEvents.EventGet(s)));
                // A person with no events adds no entry to oEventList.
                if (oEvents.Count > 0) oGroup.oEventList.Add(oEvents);
            }
            foreach ((PaymentMethod eMethod, double dValue) in oPayments)
            {
                oGroup.oPaymentList.Add(new Payment { eMethod = eMethod, dValue = dValue, flgIsChanged = true });
            }
            oProcessor.AttendeeGroupPut(oGroup);
        }
    }

    public class ReportTests : IClassFixture<ReportFixture>
    {
        private readonly ReportFixture moFixture;

        public ReportTests(ReportFixture oFixture)
        {
            moFixture = oFixture;
        }

        /// <summary>
        /// Runs the report as the program does, waits for Done (raised on the worker thread) and
        /// hands the DataSet to the report's display class. The fixture's file unless another is given.
        /// </summary>
        private DataSet Run(ReportAsyncBase oReport, bool flgDemo = true, string sConnection = null)
        {
            DataSet oResult = null;
            // Done is raised on a worker thread, so the test thread waits on this event before it
            // reads oResult.
            ManualResetEvent oDone = new ManualResetEvent(false);

            oReport.sConnectionString = sConnection ?? moFixture.sConnection;
            oReport.bIsDemoMode = flgDemo;
            // oResult is written before Set, so it is already in place when WaitOne returns.
            oReport.Done += (oDS, oSender) => { oResult = oDS; oDone.Set(); };
            oReport.RunAction();
            // The wait is capped at thirty seconds, so a report that never finishes fails here and
            // does not hang the run.
            Assert.True(oDone.WaitOne(30000), oReport.sTitle + " never raised Done");

            // oDisplayReport names the display type, and the DataSet is bound to a new instance of
            // it as the program would show it.
            ReportDocument oDisplay = (ReportDocument)Activator.CreateInstance(oReport.oDisplayReport);
            oDisplay.SetDataSource(oResult);
            return oResult;
        }

        /// <summary>
        /// The rows of one table as "value value" for the columns asked, sorted and joined by commas.
        /// </summary>
        private static string Rows(DataSet oDS, string sTable, string sColumns)
        {
            // Each row becomes its chosen column values joined by spaces, and the rows are then
            // sorted ordinally and joined by commas. An empty cell adds nothing, which leaves the
            // double space in untitled badges.
            return string.Join(",", oDS.Tables[sTable].Rows.Cast<DataRow>()
                .Select(r => string.Join(" ", sColumns.Split(',').Select(c => r[c]))).OrderBy(s => s, StringComparer.Ordinal));
        }

        /// <summary>
        /// Only Ann and Cid are chosen, so Bob and Dee are absent. With titles off the Title column
        /// comes out empty.
        /// </summary>
        [Theory]
        [InlineData(typeof(MiviLioBadge5095_5395_5895Async), true, "Ann Lee Dr Acme Member,Cid Fox Dr Bolt Member")]
        [InlineData(typeof(MiviLioBadge5383_5883Async), false, "Ann Lee  Acme Member,Cid Fox  Bolt Member")]
        [InlineData(typeof(MiviLioBadge5384Async), true, "Ann Lee Dr Acme Member,Cid Fox Dr Bolt Member")]
        public void NameBadgesListChosenAttendeesWithTitlesOnlyWhenAsked(Type tReport, bool flgTitles, string sExpected)
        {
            NameBadgeAsyncBase oReport = (NameBadgeAsyncBase)Activator.CreateInstance(tReport);
            oReport.oAttendee = new List<Guid> { moFixture.oIDs["Ann"], moFixture.oIDs["Cid"] };
            oReport.flgIncludeTitles = flgTitles;

            Assert.Equal(sExpected, Rows(Run(oReport), "Attendee", "FirstName,LastName,Title,GroupName,Rate"));
        }

        [Fact]
        public void AddressLabelsListChosenGroups()
        {
            // Bolt is not chosen, so it must not appear.
            MiviLioBadge5161Async oReport = new MiviLioBadge5161Async { oGroups = new List<Guid> { moFixture.oIDs["Acme"], moFixture.oIDs["Zeta"] } };

            Assert.Equal("Acme Acmeton,Zeta Zetaton", Rows(Run(oReport), "Group", "Name,City"));
        }

        [Fact]
        public void TicketsListEachTicket()
        {
            // The report is given the ticket itself, and the expected row is simply the ticket's
            // three fields.
            MiviLioTicket8371Aync oReport = new MiviLioTicket8371Aync { oTickets = new List<EventTicket> {
                new EventTicket { sEventDescription = "Tour", sName = "Ann Lee", sGroup = "Acme" } } };

            Assert.Equal("Tour Ann Lee Acme", Rows(Run(oReport), "Ticket", "EventDescription,Name,GroupName"));
        }

        [Fact]
        public void ReceiptGivesGroupPersonsEventsPaymentsAndTotals()
        {
            DataSet oDS = Run(new MiviLioReceiptAsync { gCompanyID = moFixture.oIDs["Acme"] });

            Assert.Equal("Acme", Rows(oDS, "Group", "Name"));
            Assert.Equal("Lee Member 100,Ray Student 50", Rows(oDS, "Person", "LastName,Rate,RateValue"));
            Assert.Equal("Ann Lee Dinner,Ann Lee Tour,Bob Ray Dinner", Rows(oDS, "Event", "Name,EventDescription"));
            Assert.Equal("Acme Cash 100,Acme Check 50", Rows(oDS, "Payment", "GroupName,Method,Amount"));
            // The participant fee is 100+50=150 and the event fee is 30+20+30=80, so the total is
            // 230. With 150 paid, the balance is 150−230=−80.
            Assert.Equal("150 80 230 150 -80", Rows(oDS, "Fees", "ParticipantFee,EventFee,TotalCharges,Paid,Balance"));
        }

        /// <summary>
        /// "A" to "C" keeps Acme and Bolt and drops Zeta. "Ann" to "Bob z" keeps Ann's and Bob's
        /// rows but not Cid's or Dee's. In the fee list Bolt has 120 charged and 25 paid, so its
        /// balance is −95.
        /// </summary>
        [Theory]
        [InlineData(typeof(MiviLioAttendeeCountAsych), "A", "C", "Group", "Name,AttendeeCount", "Acme 2,Bolt 1")]
        [InlineData(typeof(MiviLioAttendeeRateGroup), "A", "C", "Attendee", "GroupName,LastName,RateValue", "Acme Lee 100,Acme Ray 50,Bolt Fox 100")]
        [InlineData(typeof(MiviLioAttendeeDetail), "Ann", "Bob z", "Attendee", "LastName,Rate,City", "Lee Member Acmeton,Ray Student Acmeton")]
        [InlineData(typeof(MiviLioEventGroupDetailAsync), "A", "C", "Attendee", "GroupName,LastName,EventName,EventPrice",
                    "Acme Lee Dinner 30,Acme Lee Tour 20,Acme Ray Dinner 30,Bolt Fox Tour 20")]
        [InlineData(typeof(MiviLioFeeListAsync), "A", "C", "Fees", "Name,TotalCharges,Balance", "Acme 230 -80,Bolt 120 -95")]
        public void RangeListingsLeaveOutWhatIsOutsideTheRange(Type tReport, string sFrom, string sTo, string sTable, string sColumns, string sExpected)
        {
            // Every type in the data implements IGroupLimiter, so the range can be set through
            // that interface.
            ReportAsyncBase oReport = (ReportAsyncBase)Activator.CreateInstance(tReport);
            ((IGroupLimiter)oReport).sFrom = sFrom;
            ((IGroupLimiter)oReport).sTo = sTo;

            Assert.Equal(sExpected, Rows(Run(oReport), sTable, sColumns));
        }

        [Fact]
        public void AttendeeByRateListsThePersonsOfTheRateWithTheirGroups()
        {
            // The rate is picked by its value of 50, i.e. Student. Dee Kay is still listed because
            // only her event was withdrawn.
            MiviLioAttendeeByRate oReport = new MiviLioAttendeeByRate { oAttendeeRate = moFixture.oConference.listCategories.First(c => c.dValue == 50) };

            Assert.Equal("Bob Ray Acme,Dee Kay Zeta", Rows(Run(oReport), "Attendee", "FirstName,LastName,GroupName"));
        }

        [Fact]
        public void EventAttendeeListsTheAttendeesOfTheEvent()
        {
            // Dee Kay's withdrawn Tour leaves only Ann Lee and Cid Fox.
            MiviLioEventAttendeeAsync oReport = new MiviLioEventAttendeeAsync { oEvent = moFixture.oConference.listEvents.EventGet("Tour") };

            Assert.Equal("Tour Fox Bolt,Tour Lee Acme", Rows(Run(oReport), "Attendee", "EventName,LastName,GroupName"));
        }

        [Fact]
        public void AReportOnAFileThatIsGoneStillRaisesDoneWithNoData()
        {
            // This relies on the fixture's connection string naming Conference.db, and points the
            // report at a file the fixture did not create. Done must still arrive, carrying a null
            // DataSet.
            string sGone = moFixture.sConnection.Replace("Conference.db", "Gone.db");

            Assert.Null(Run(new MiviLioAttendeeGroupAddressAsync(), true, sGone));
        }

        [Fact]
        public void GroupAddressListingListsEveryGroup()
        {
            // This listing takes no choice of groups, so it returns all three.
            Assert.Equal("Acme Acmeton,Bolt Boltton,Zeta Zetaton", Rows(Run(new MiviLioAttendeeGroupAddressAsync()), "Group", "Name,City"));
        }

        /// <summary>
        /// Every limit is set to leave payments out; only the flagged one may apply.
        /// </summary>
        [Theory]
        [InlineData(-3, true, false, false, "")]
        [InlineData(-3, false, true, false, "Acme Cash 100,Bolt Cash 25")]
        [InlineData(-3, false, false, true, "Acme Cash 100,Acme Check 50,Bolt Cash 25")]
        public void TransactionListingAppliesOnlyTheFlaggedLimits(int iFromDay, bool flgDate, bool flgMethod, bool flgGroup, string sExpected)
        {
            // Payments are stamped when the fixture runs, and the window runs from three days ago
            // to one day ago, so the date limit drops all of them. The cash limit keeps Acme's 100
            // and Bolt's 25, and A to C drops only Zeta's 10.
            MiviLioTransactionListAsync oReport = new MiviLioTransactionListAsync
            {
                dStartDate = DateTime.Now.AddDays(iFromDay), dEndDate = DateTime.Now.AddDays(iFromDay + 2),
                ePaymentMethod = PaymentMethod.cash, sFromText = "A", sToText = "C",
                flgLimitDate = flgDate, flgLimitMethod = flgMethod, flgLimitGroup = flgGroup
            };

            Assert.Equal(sExpected, Rows(Run(oReport), "Payment", "GroupName,Method,Amount"));
        }

        /// <summary>
        /// The receipt passes the demo flag to its query; the listings leave it to the engine.
        /// </summary>
        [Theory]
        [InlineData(typeof(MiviLioReceiptAsync), true, "DEMO")]
        [InlineData(typeof(MiviLioAttendeeGroupAddressAsync), true, "DEMO")]
        [InlineData(typeof(MiviLioAttendeeGroupAddressAsync), false, "")]
        public void DemoModeMarksEveryRowOfEveryTable(Type tReport, bool flgDemo, string sExpected)
        {
            ReportAsyncBase oReport = (ReportAsyncBase)Activator.CreateInstance(tReport);
            // The ID is set for every type so that the receipt has Acme to read.
            oReport.gCompanyID = moFixture.oIDs["Acme"];
            DataSet oDS = Run(oReport, flgDemo);

            // An empty table would pass the DemoText check with nothing to test, so each table
            // must have rows first.
            Assert.All(oDS.Tables.Cast<DataTable>(), t => Assert.NotEmpty(t.Rows));
            Assert.All(oDS.Tables.Cast<DataTable>().SelectMany(t => t.Rows.Cast<DataRow>()), r => Assert.Equal(sExpected, r["DemoText"]));
        }
    }
}
