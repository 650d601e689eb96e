/*
 * Each test gets its own conference file from ConferenceFile.Create and a GalneTixProcessor whose
 * connection string points at it, since xUnit builds a new instance of the class for every test.
 * The tests go only through the processor, except for lock times, which they set with
 * ConferenceFile.SqlRun so that a lock can be made live or expired at will.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using GalneTix.Business;
using GalneTix.Entities;
using Xunit;

namespace GalneTix.Tests
{
    /// <summary>
    /// The conference logo, checking a file, and the edit lock, through GalneTixProcessor.
    /// </summary>
    public class ConferenceFileTests
    {
        private readonly string msFile = ConferenceFile.Create();
        private readonly GalneTixProcessor moProcessor = new GalneTixProcessor();

        public ConferenceFileTests()
        {
            moProcessor.ConnectionStringSet(ConferenceFile.ConnectionString(msFile));
        }

        private static Bitmap BitmapNew(Color oColor)
        {
            // A 4 by 3 bitmap with one coloured pixel at (1, 2), so the size and that pixel show
            // whether the bitmap came back whole.
            Bitmap oBitmap = new Bitmap(4, 3);
            oBitmap.SetPixel(1, 2, oColor);
            return oBitmap;
        }

        [Fact]
        public void ConferenceLogoPutAndGetGiveTheBitmapBack()
        {
            // Before any logo is put, the logo reads back as null.
            Assert.Null(moProcessor.ConferenceLogoGet());

            Assert.True(moProcessor.ConferenceLogoPut(BitmapNew(Color.Red), 5, 7));
            Conference oConference = moProcessor.ConferenceInfoGet(true);
            Assert.Equal(new Size(4, 3), oConference.bGraphic.Size);
            Assert.Equal(Color.Red.ToArgb(), ((Bitmap)oConference.bGraphic).GetPixel(1, 2).ToArgb());
            Assert.Equal(5, oConference.iBrightness);
            Assert.Equal(7, oConference.iContrast);

            // A second put replaces the first: the new pixel colour, brightness and contrast all
            // read back.
            moProcessor.ConferenceLogoPut(BitmapNew(Color.Blue), 6, 8);
            Assert.Equal(Color.Blue.ToArgb(), moProcessor.ConferenceLogoGet().GetPixel(1, 2).ToArgb());
            oConference = moProcessor.ConferenceInfoGet(false);
            Assert.Equal(6, oConference.iBrightness);
            Assert.Equal(8, oConference.iContrast);
        }

        [Fact]
        public void DatabaseConnectionEvalTellsAConferenceFileOtherFilesAndAMissingFileApart()
        {
            const string sPreface = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=";
            string sDir = Path.GetDirectoryName(msFile);
            string sText = Path.Combine(sDir, "notes.txt");
            string sEmpty = Path.Combine(sDir, "empty.db");
            File.WriteAllText(sText, "Not a database at all, just some words in a file.");
            // SQLite opens a zero-length file as an empty database, so this file passes the format
            // check and fails later, on the missing conference data.
            File.WriteAllBytes(sEmpty, new byte[0]);
            string sError = string.Empty;

            Assert.True(moProcessor.DatabaseConnectionEval(msFile, sPreface, ref sError));
            Assert.Equal(string.Empty, sError);
            Assert.False(moProcessor.DatabaseConnectionEval(sEmpty, sPreface, ref sError));
            Assert.Equal("This file does not contain conference data", sError);
            // Text is not a SQLite file, so OleDbConnection.Open fails with its format error.
            Assert.False(moProcessor.DatabaseConnectionEval(sText, sPreface, ref sError));
            Assert.StartsWith("Unrecognized database format", sError);
            // A missing file fails before any open is tried.
            Assert.False(moProcessor.DatabaseConnectionEval(Path.Combine(sDir, "gone.db"), sPreface, ref sError));
            Assert.StartsWith("Could not find file", sError);
        }

        [Fact]
        public void LockObtainTakesAFreeLockRenewsItsOwnTakesOverAnExpiredOneAndRefusesALiveOne()
        {
            Assert.Null(moProcessor.LockCheck());
            Assert.True(moProcessor.LockObtain("DESK1"));
            WorkStationLock oLock = moProcessor.LockCheck();
            Assert.Equal("DESK1", oLock.sWorkstationName);
            // A new lock runs 30 minutes from when it is taken; the lower bound of 29 leaves room
            // for the time the test takes.
            Assert.InRange(oLock.dLockRelease, DateTime.Now.AddMinutes(29), DateTime.Now.AddMinutes(30));

            Assert.False(moProcessor.LockObtain("DESK2"));
            // The time is written as the sortable text the file keeps dates in; one minute ahead
            // keeps the lock live, so only its owner, DESK1, can renew it.
            ConferenceFile.SqlRun(msFile, "UPDATE LockInfo SET LockRelease = ?1;", DateTime.Now.AddMinutes(1).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
            Assert.True(moProcessor.LockObtain("DESK1"));
            Assert.True(moProcessor.LockCheck().dLockRelease > DateTime.Now.AddMinutes(29));

            // A release time in the past makes the lock expired, so another workstation may take
            // it over.
            ConferenceFile.SqlRun(msFile, "UPDATE LockInfo SET LockRelease = ?1;", DateTime.Now.AddMinutes(-1).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
            Assert.True(moProcessor.LockObtain("DESK2"));
            Assert.Equal("DESK2", moProcessor.LockCheck().sWorkstationName);
            Assert.False(moProcessor.LockObtain("DESK1"));
            // The takeover replaces the lock row rather than adding a second one.
            Assert.Equal("1", ConferenceFile.SqlRun(msFile, "SELECT count(*) FROM LockInfo;"));
        }

        [Fact]
        public void LockCheckAndLockObtainOnAMissingFileGiveNullAndFalse()
        {
            // A file that does not exist gives null and false here rather than an exception.
            moProcessor.ConnectionStringSet(ConferenceFile.ConnectionString(msFile + ".gone"));
            Assert.Null(moProcessor.LockCheck());
            Assert.False(moProcessor.LockObtain("DESK1"));
        }
    }
}
