/*
 * Checks that saving a conference stores its details, rates and events, and that a second save
 * applies the edits, deletions and additions marked on the object it read back. ProcessorGet
 * points a GalneTixProcessor at a fresh conference file and gives it a staff member before any
 * call is made. Results are read back through the processor, and the HISTORY table is also queried
 * directly with sqlite3 to check the text the saves wrote.
 */
using System;
using GalneTix.Business;
using GalneTix.Entities;
using Xunit;

namespace GalneTix.Tests
{
    /// <summary>
    /// The conference job: details, rates and events through GalneTixProcessor on a fresh file.
    /// </summary>
    public class ConferenceTests
    {
        #region Helpers
        private static GalneTixProcessor ProcessorGet(string sFile)
        {
            // The connection string is set first, then the acting staff member, which is a bare
            // User holding only a new random ID.
            GalneTixProcessor oProcessor = new GalneTixProcessor();
            oProcessor.ConnectionStringSet(ConferenceFile.ConnectionString(sFile));
            oProcessor.ActiveStaffMember = new User { gUserID = Guid.NewGuid() };
            return oProcessor;
        }
        #endregion

        /// <summary>
        /// The first save holds only new items: two rates and two events with no IDs, so everything
        /// in the conference is expected to be written.
        /// </summary>
        [Fact]
        public void ConferencePutAddsChangesAndDeletesRatesAndEvents()
        {
            string sFile = ConferenceFile.Create();
            GalneTixProcessor oProcessor = ProcessorGet(sFile);
            Conference oConference = new Conference { sName = "Spring Meet", flgUseLogo = true };
            oConference.listCategories.Add(new Category { sCategoryDescription = "Member", dValue = 100 });
            oConference.listCategories.Add(new Category { sCategoryDescription = "Guest", dValue = 40.5 });
            oConference.listEvents.Add(new Event { sDescription = "Dinner", sEventCode = "DIN", dValue = 25, iMax = 80 });
            oConference.listEvents.Add(new Event { sDescription = "Tour", sEventCode = "TOUR", dValue = 10, iMax = 20 });
            Assert.True(oProcessor.ConferencePut(oConference));

            Conference oSaved = oProcessor.ConferenceInfoGet(false);
            Assert.Equal("Spring Meet", oSaved.sName);
            Assert.True(oSaved.flgUseLogo);
            Assert.Equal(2, oProcessor.CategoriesGet(true).Count);
            // CategoryGet finds the rate by description in the list read back; its stored ID is
            // then looked up again through the processor to check the value really saved.
            Category oMember = oSaved.listCategories.CategoryGet("Member");
            Assert.Equal(100, oProcessor.CategoryGet(oMember.gCategoryID).dValue);
            Event oDinner = oSaved.listEvents.EventGet("Dinner");
            Assert.Equal("DIN", oProcessor.EventGet(oDinner.gEventID).sEventCode);

            // The second save works on the object read back, so each item keeps its stored ID;
            // edits are marked with bHasChanged or flgIsChanged, deletions with flgDelete, and the
            // Speaker rate is new with no ID.
            oSaved.sName = "Spring Meeting";
            oSaved.bHasChanged = true;
            oMember.dValue = 120;
            oMember.flgIsChanged = true;
            oSaved.listCategories.CategoryGet("Guest").flgDelete = true;
            oSaved.listCategories.Add(new Category { sCategoryDescription = "Speaker", dValue = 0 });
            oDinner.iMax = 90;
            oDinner.flgIsChanged = true;
            oSaved.listEvents.EventGet("Tour").flgDelete = true;
            Assert.True(oProcessor.ConferencePut(oSaved));

            Conference oChanged = oProcessor.ConferenceInfoGet(false);
            Assert.Equal("Spring Meeting", oChanged.sName);
            // Guest is gone and Speaker added, so the names read back are Member then Speaker, in
            // that order.
            Assert.Equal(new[] { "Member", "Speaker" }, oChanged.listCategories.ConvertAll(o => o.sCategoryDescription).ToArray());
            Assert.Equal(120, oProcessor.CategoryGet(oMember.gCategoryID).dValue);
            // Of the two events only Dinner remains, with its max raised from 80 to 90.
            EventList oEvents = oProcessor.EventListGet(true);
            Assert.Single(oEvents);
            Assert.Equal(90, oEvents[0].iMax);
            // History reads "old to new", as for groups, persons and payments.
            string sHistory = ConferenceFile.SqlRun(sFile, "SELECT HistoryDesc FROM HISTORY;");
            Assert.Contains("Rate Value:100 to 120", sHistory);
            Assert.Contains("Max:80 to 90", sHistory);
            // Deleting the Tour compares it with the Tour it was, so it is not written as made again.
            Assert.Equal("1", ConferenceFile.SqlRun(sFile, "SELECT count(*) FROM HISTORY WHERE HistoryDesc LIKE '%Description:Tour%';"));
        }
    }
}
