/*
 * Tests staff logins, workstation registration and licence storage through GalneTixProcessor. Each
 * test instance uses a fresh conference file as the licence file and gets its processor from
 * BusinessFill, so the desk login with password pw1 already exists. The LoginValidate helper wraps
 * the processor call, checking that it returns true exactly when the user ID it gives is
 * non-empty, and hands back only the ID and message.
 */
using System;
using System.Linq;
using GalneTix.Business;
using GalneTix.Entities;
using Xunit;

namespace GalneTix.Tests
{
    /// <summary>
    /// Staff logins, workstations and the licence, through GalneTixProcessor on a licence file.
    /// No licence key is ever made here: only text that is not one.
    /// </summary>
    public class StaffLicenceTests
    {
        /// <summary>
        /// Kept so the test can query the licence table directly with sqlite3.
        /// </summary>
        private readonly string msLicenceFile = ConferenceFile.Create();
        private readonly GalneTixProcessor moProcessor;

        public StaffLicenceTests()
        {
            moProcessor = BusinessFill.ProcessorGet(msLicenceFile);
        }

        private Guid LoginValidate(string sLogin, string sPassword, out string sMessage)
        {
            Guid gUserID;
            bool flgValid = moProcessor.LoginValidate(sLogin, sPassword, out sMessage, out gUserID);
            // Validity and a non-empty ID must agree on every call, so tests can check the
            // returned ID alone.
            Assert.Equal(flgValid, gUserID != Guid.Empty);
            return gUserID;
        }

        /// <summary>
        /// The list holds the existing desk login plus the new one, sorted before comparing; after
        /// UserDelete only desk remains.
        /// </summary>
        [Fact]
        public void UserPutListGetGetAndDelete()
        {
            User oUser = new User { sLogin = "kim", sPassword = "secret" };
            oUser.oName.sFirstName = "Kim";
            oUser.oName.sLastName = "Park";
            Assert.True(moProcessor.UserPut(oUser));
            Assert.Equal(new[] { "desk", "kim" }, moProcessor.UserListGet().Select(u => u.sLogin).OrderBy(s => s));

            string sMessage;
            User oSaved = moProcessor.UserGet(LoginValidate("kim", "secret", out sMessage));
            Assert.Equal("Park", oSaved.oName.sLastName);

            Assert.True(moProcessor.UserDelete(oSaved));
            Assert.Equal(new[] { "desk" }, moProcessor.UserListGet().Select(u => u.sLogin));
        }

        /// <summary>
        /// Saving a user with no password set keeps the stored one, so desk still logs in with pw1
        /// after the name change. A new user saved without one is counted in the list but cannot
        /// log in, even with an empty password.
        /// </summary>
        [Fact]
        public void UserPutKeepsThePasswordWhenNoneIsGivenAndANewUserWithoutOneCannotLogIn()
        {
            string sMessage;
            User oUser = moProcessor.UserGet(LoginValidate("desk", "pw1", out sMessage));
            oUser.oName.sFirstName = "Front";
            moProcessor.UserPut(oUser);
            Assert.Equal("Front", moProcessor.UserGet(LoginValidate("desk", "pw1", out sMessage)).oName.sFirstName);

            moProcessor.UserPut(new User { sLogin = "nopass" });
            Assert.Equal(2, moProcessor.UserListGet().Count);
            Assert.Equal(Guid.Empty, LoginValidate("nopass", string.Empty, out sMessage));
        }

        /// <summary>
        /// Success leaves the message empty; a wrong password and an unknown login give different
        /// messages, and both return Guid.Empty.
        /// </summary>
        [Fact]
        public void LoginValidateTellsARightPasswordAWrongOneAndAnUnknownLogin()
        {
            string sMessage;
            Assert.NotEqual(Guid.Empty, LoginValidate("desk", "pw1", out sMessage));
            Assert.Equal(string.Empty, sMessage);
            Assert.Equal(Guid.Empty, LoginValidate("desk", "pw2", out sMessage));
            Assert.Equal("* The password is not valid for this staff member", sMessage);
            Assert.Equal(Guid.Empty, LoginValidate("nobody", "pw1", out sMessage));
            Assert.Equal("* The login is not in the list of valid staff members", sMessage);
        }

        /// <summary>
        /// The key is a tick count. LicenseObtain fails before any registration. A second
        /// workstation under the same key is accepted by WorkstationRegister yet is neither listed
        /// nor registered, so only the first shows. A key one tick off matches nothing, and a
        /// second remove of the same workstation fails.
        /// </summary>
        [Fact]
        public void WorkstationsRegisterListCheckAndRemove()
        {
            long lKey = new DateTime(2021, 3, 4, 5, 6, 7).Ticks;
            Assert.False(moProcessor.LicenseObtain(lKey, "DESK1"));
            Assert.True(moProcessor.WorkstationRegister(lKey, "DESK1"));
            Assert.True(moProcessor.WorkstationRegister(lKey, "DESK2"));

            WorkstationLicense oWorkstation = moProcessor.WorkstationListGet().Single();
            Assert.Equal("DESK1", oWorkstation.sWorkstationName);
            Assert.Equal(lKey, oWorkstation.dKeyDate.Ticks);
            Assert.True(moProcessor.WorkstationRegistered(lKey, "DESK1"));
            Assert.False(moProcessor.WorkstationRegistered(lKey, "DESK2"));
            Assert.False(moProcessor.WorkstationRegistered(lKey + 1, "DESK1"));
            Assert.True(moProcessor.LicenseObtain(lKey, "DESK1"));
            Assert.False(moProcessor.LicenseObtain(lKey + 1, "DESK1"));

            Assert.True(moProcessor.WorkstationRemove(lKey, "DESK1"));
            Assert.False(moProcessor.WorkstationRemove(lKey, "DESK1"));
            Assert.False(moProcessor.WorkstationRegistered(lKey, "DESK1"));
            Assert.Empty(moProcessor.WorkstationListGet());
        }

        /// <summary>
        /// With no licence stored LicenseRead gives null. The table holds a single row after two
        /// registrations, from the second text: its fourth line as the serial and the following
        /// lines joined as the data; reading that data back throws because it is not a key.
        /// </summary>
        [Fact]
        public void LicenseRegisterStoresTheTextAndLicenseReadFindsNoLicence()
        {
            Assert.Null(moProcessor.LicenseRead());

            Assert.True(moProcessor.LicenseRegister("BEGIN LICENSE\nTest Co\n00001\nNOT-A-SERIAL\nNOTAKEY     TEXT\nEND LICENSE"));
            Assert.True(moProcessor.LicenseRegister("BEGIN LICENSE\nTest Co\n00001\nSTILL-NOT-ONE\nPLAIN\nTEXT\nEND LICENSE"));
            Assert.Equal("STILL-NOT-ONE|PLAINTEXT", ConferenceFile.SqlRun(msLicenceFile, "SELECT SerialNumber, LicenseData FROM LICENSEINFO;"));
            Assert.ThrowsAny<Exception>(() => moProcessor.LicenseRead());
        }
    }
}
