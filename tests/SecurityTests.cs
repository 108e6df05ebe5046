/*
 * Checks user storage, roles, PIN rules, login outcomes, user import and export, and how security
 * settings are kept. Each test gets a fresh temp folder and has its settings registry key deleted,
 * so settings start from defaults. Open builds and initializes a security instance over a named
 * user folder, and WithUser creates a user and then sets its PIN. Many checks open a second
 * instance over the same folder to show a change was written to disk or the registry rather than
 * kept only in memory. Failed logins surface as typed RENTELIOSecurityException subclasses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Quasavel.RENTELIO.Common.Security;
using Xunit;

namespace Quasavel.RENTELIO.Common.Tests
{
    public class SecurityTests
    {
        private readonly string mFolder;

        public SecurityTests()
        {
            mFolder = TestEnvironment.Start();
            // Removing the stored settings makes each test start from defaults; the false argument
            // keeps a missing key from throwing.
            Registry.LocalMachine.DeleteSubKeyTree(@"Software\Quasavel\SecuritySettings", false);
        }

        private ISecurity Open(string pUserFolder = "users")
        {
            ISecurity lSecurity = Security.Security.GetSecurityInterface(Path.Combine(mFolder, pUserFolder));
            // Initialization has to succeed before any other call in these tests.
            Assert.True(lSecurity.InitializeSecurity());
            return lSecurity;
        }

        private static ISecurity WithUser(ISecurity pSecurity, string pUserId, uint pPin)
        {
            // A user is created first and gets its PIN in a separate call.
            pSecurity.CreateUser(new User(pUserId, "First " + pUserId, "Last"));
            pSecurity.SetUserPin(pUserId, pPin);
            return pSecurity;
        }

        [Fact]
        public void UsersAreKeptInTheUserFolderAcrossInstances()
        {
            ISecurity lFirst = Open();
            WithUser(lFirst, "ada", 1111);
            WithUser(lFirst, "bob", 2222);
            WithUser(lFirst, "eve", 3333);
            lFirst.UpdateUserName("ada", "Ada", "Lovelace");
            lFirst.LockUserAccount("bob", true);
            lFirst.DeleteUser("eve");

            // A second instance over the same folder only sees what the first one wrote to its
            // user files.
            ISecurity lSecond = Open();

            Assert.Equal(new[] { "ada", "bob" }, lSecond.GetUserListing().Select(u => u.UserID).OrderBy(u => u));
            Assert.Equal("Lovelace", lSecond.GetUser("ada").LastName);
            Assert.True(lSecond.GetUser("bob").AccountLocked);
            Assert.True(lSecond.ValidateUser("ada", 1111));
            // One file per remaining user: the deleted user's file is gone.
            Assert.Equal(2, Directory.GetFiles(Path.Combine(mFolder, "users")).Length);
        }

        [Fact]
        public void CreateUserRefusesDuplicateReservedAndEmptyIds()
        {
            ISecurity lSecurity = WithUser(Open(), "ada", 1111);

            Assert.Throws<RENTELIOSecurityException.DuplicateUser>(() => lSecurity.CreateUser(new User("ada", "", "")));
            // The id default is refused (Logout switches CurrentUser to that id), and an empty id
            // is refused too.
            Assert.Throws<RENTELIOSecurityException.InvalidUser>(() => lSecurity.CreateUser(new User("default", "", "")));
            Assert.Throws<RENTELIOSecurityException.InvalidUser>(() => lSecurity.CreateUser(new User("", "", "")));
        }

        [Fact]
        public void RolesAreSetAddedRemovedAndQueried()
        {
            ISecurity lSecurity = WithUser(WithUser(Open(), "ada", 1111), "root", 2222);

            // The value 1U << 5 is refused with AccessLevel instead of being stored.
            Assert.Throws<RENTELIOSecurityException.AccessLevel>(() => lSecurity.SetUserRole("ada", 1U << 5));
            lSecurity.SetUserRole("ada", (uint)UserRole.Operator);
            lSecurity.AddUserRole("ada", UserRole.Programmer);
            Assert.True(lSecurity.UserHasRole("ada", UserRole.Programmer));
            lSecurity.RemoveUserRole("ada", UserRole.Operator);
            Assert.False(lSecurity.UserHasRole("ada", UserRole.Operator));
            // A fresh instance shows that adding and removing roles saved the user, leaving only
            // Programmer.
            Assert.Equal((uint)UserRole.Programmer, Open().GetUser("ada").Role);

            lSecurity.SetUserRole("root", (uint)UserRole.Administrator);
            // Setting Operator on an Administrator is not kept: the stored role stays
            // Administrator.
            lSecurity.SetUserRole("root", (uint)UserRole.Operator);
            Assert.Equal((uint)UserRole.Administrator, Open().GetUser("root").Role);
            // An Administrator is reported with these five roles in this order, while a user given
            // one role gets only that role back.
            Assert.Equal(new[] { UserRole.Operator, UserRole.Configure, UserRole.UserManager, UserRole.Programmer, UserRole.Administrator },
                lSecurity.GetUserRoles("root").ToArray());
            Assert.Equal(new[] { UserRole.Programmer }, lSecurity.GetUserRoles("ada").ToArray());
        }

        [Fact]
        public void GeneratedPinsStayInRange()
        {
            ISecurity lSecurity = Open();
            // Many draws make a generator that strays outside the bounds likely to be caught.
            for (int i = 0; i < 200; i++)
            {
                uint lPin = lSecurity.GeneratePin();
                Assert.InRange(lPin, Security.Security.MinPinValue, Security.Security.MaxPinValue);
            }
        }

        [Fact]
        public void WrongPinsLockTheAccountButSendAdminToPinReset()
        {
            ISecurity lSecurity = WithUser(WithUser(WithUser(Open(), "ada", 1111), "bob", 2222), "admin", 7913);
            // The arguments are max login attempts, PIN life and expiry warning, in the order the
            // registry test reads them back; two attempts are allowed here.
            lSecurity.UpdateSecuritySettings(2, 180, 5);

            Assert.Throws<RENTELIOSecurityException.PinInvalid>(() => lSecurity.Login("ada", 1));
            Assert.Throws<RENTELIOSecurityException.PinInvalid>(() => lSecurity.Login("ada", 2));
            // After four wrong PINs, with another user's successful login in between, the correct
            // PIN raises UserLocked and a fresh instance sees the lock saved.
            lSecurity.Login("bob", 2222);
            Assert.Throws<RENTELIOSecurityException.PinInvalid>(() => lSecurity.Login("ada", 1));
            Assert.Throws<RENTELIOSecurityException.PinInvalid>(() => lSecurity.Login("ada", 2));
            Assert.Throws<RENTELIOSecurityException.UserLocked>(() => lSecurity.Login("ada", 1111));
            Assert.True(Open().GetUser("ada").AccountLocked);

            // The same failures do not lock admin: its correct PIN raises ForcePinReset instead,
            // also from a fresh instance, so the reset demand is saved.
            Assert.Throws<RENTELIOSecurityException.PinInvalid>(() => lSecurity.Login("admin", 1));
            Assert.Throws<RENTELIOSecurityException.PinInvalid>(() => lSecurity.Login("admin", 2));
            Assert.Throws<RENTELIOSecurityException.ForcePinReset>(() => lSecurity.Login("admin", 7913));
            Assert.Throws<RENTELIOSecurityException.ForcePinReset>(() => Open().Login("admin", 7913));
            // Setting the PIN again clears the reset demand, and the next login succeeds.
            lSecurity.SetUserPin("admin", 7913);
            lSecurity.Login("admin", 7913);
            Assert.Equal("admin", lSecurity.CurrentUser.UserID);
        }

        [Fact]
        public void LoginChecksPinResetExpiryAndWarning()
        {
            ISecurity lSecurity = WithUser(WithUser(Open(), "ada", 1111), "bob", 2222);
            User lBob = lSecurity.GetUser("bob");
            // Marks the user for a PIN reset and saves it, so even the correct PIN then raises
            // ForcePinReset.
            lBob.ForceAPINReset();
            lSecurity.SaveUser(lBob, true);
            Assert.Throws<RENTELIOSecurityException.ForcePinReset>(() => lSecurity.Login("bob", 2222));

            // A PIN life of 0 makes a newly set PIN count as expired at once.
            lSecurity.UpdateSecuritySettings(5, 0, 0);
            Assert.Throws<RENTELIOSecurityException.PinExpired>(() => lSecurity.Login("ada", 1111));

            // A warning of 20 against a life of 10 puts a fresh PIN inside the warning window:
            // PinWarning is thrown, yet the user is logged in anyway.
            lSecurity.UpdateSecuritySettings(5, 10, 20);
            Assert.Throws<RENTELIOSecurityException.PinWarning>(() => lSecurity.Login("ada", 1111));
            Assert.Equal("ada", lSecurity.CurrentUser.UserID);

            // With the defaults 5, 180 and 5, a fresh PIN logs in without a warning.
            lSecurity.UpdateSecuritySettings(5, 180, 5);
            lSecurity.Login("ada", 1111);
            Assert.Equal("ada", lSecurity.CurrentUser.UserID);
        }

        [Fact]
        public void AuthenticationDependsOnTheSecurityModel()
        {
            ISecurity lSecurity = WithUser(Open(), "ada", 1111);
            lSecurity.Login("ada", 1111);
            // In the default model, AuthenticateUser accepts even a wrong PIN for the current
            // user.
            Assert.True(lSecurity.AuthenticateUser(9999));

            lSecurity.SetSecurityModel(SecurityModel.Closed);
            // In the Closed model, only the current user's real PIN passes.
            Assert.False(lSecurity.AuthenticateUser(9999));
            Assert.True(lSecurity.AuthenticateUser(1111));

            lSecurity.Logout();
            Assert.Equal("default", lSecurity.CurrentUser.UserID);
            // The user left after logout has no Operator role.
            Assert.False(lSecurity.UserHasRole(UserRole.Operator));
        }

        [Fact]
        public void UsersAreImportedAndExportedWithConflictsReported()
        {
            ISecurity lSource = WithUser(WithUser(WithUser(Open("source"), "ada", 1111), "bob", 2222), "admin", 7913);
            ISecurity lTarget = WithUser(Open("target"), "bob", 3333);
            string lExport = Path.Combine(mFolder, "export");
            List<User> lConflicts;

            // Three source users give two export files, and the first export reports no conflicts.
            lSource.CopyUsers(Security.Security.TransferMode.Export, Path.Combine(mFolder, "source"), lExport, false, out lConflicts);
            Assert.Empty(lConflicts);
            Assert.Equal(2, Directory.GetFiles(lExport).Length);
            // Repeating the export onto the same folder reports each of the two existing users as
            // a conflict.
            lSource.CopyUsers(Security.Security.TransferMode.Export, Path.Combine(mFolder, "source"), lExport, false, out lConflicts);
            Assert.Equal(2, lConflicts.Count);

            // The target already holds bob, so only bob is reported, and the other exported user
            // is imported with its PIN.
            lTarget.CopyUsers(Security.Security.TransferMode.Import, lExport, Path.Combine(mFolder, "target"), false, out lConflicts);
            Assert.Equal("bob", lConflicts.Single().UserID);
            Assert.True(lTarget.ValidateUser("ada", 1111));
            // A fresh instance confirms the imported user was written to the target folder.
            Assert.True(Open("target").ValidateUser("ada", 1111));

            // Finds the file holding admin by reading each source file back as a user.
            string lAdminFile = Directory.GetFiles(Path.Combine(mFolder, "source"))
                .Single(f => lSource.GetUser(new FileInfo(f)).UserID == "admin");
            // Importing the admin user is refused with InvalidUser.
            Assert.Throws<RENTELIOSecurityException.InvalidUser>(
                () => lTarget.CopyUser(Security.Security.TransferMode.Import, lAdminFile, Path.Combine(mFolder, "target", "a.user"), false));
            string lBobFile = Directory.GetFiles(lExport).Single(f => lSource.GetUser(new FileInfo(f)).UserID == "bob");
            // In a folder without bob, a single-user import brings bob over with the original PIN.
            WithUser(Open("other"), "eve", 4444).CopyUser(Security.Security.TransferMode.Import, lBobFile, Path.Combine(mFolder, "other", "bob.user"), false);
            Assert.True(Open("other").ValidateUser("bob", 2222));
        }

        [Fact]
        public void SecuritySettingsAreKeptInTheRegistry()
        {
            ISecurity lSecurity = Open();
            // Values written by one instance are read back by new ones, so they do not live in the
            // user folder.
            lSecurity.UpdateSecuritySettings(3, 30, 7);
            lSecurity.SetSecurityModel(SecurityModel.Closed);

            SecuritySettings lRead = Open().SecuritySettings;
            Assert.Equal(new uint[] { 3, 30, 7 }, new[] { lRead.MaxLoginAttempts, lRead.PinLife, lRead.PinExpiresWarning });
            Assert.Equal(SecurityModel.Closed, lRead.SystemSecurity);

            // ResetToDefault restores 5, 180 and 5 and the Open model.
            lSecurity.ResetToDefault();
            lRead = Open().SecuritySettings;
            Assert.Equal(new uint[] { 5, 180, 5 }, new[] { lRead.MaxLoginAttempts, lRead.PinLife, lRead.PinExpiresWarning });
            Assert.Equal(SecurityModel.Open, lRead.SystemSecurity);
        }

        [Fact]
        public void SecuritySettingsFileBringsBackTheSettings()
        {
            ISecurity lSecurity = Open();
            lSecurity.UpdateSecuritySettings(3, 30, 7);
            lSecurity.SetSecurityModel(SecurityModel.Closed);
            // Written before the reset, so afterwards the registry holds defaults while the file
            // holds 3, 30 and 7.
            lSecurity.WriteSecuritySettingsToFile();
            lSecurity.ResetToDefault();

            ISecurity lSecond = Open();
            // Reading the file loads it into this instance and, as a further fresh instance shows,
            // into the stored settings as well.
            lSecond.ReadSecuritySettingsFromFile();

            Assert.Equal(30u, lSecond.SecuritySettings.PinLife);
            Assert.Equal(SecurityModel.Closed, Open().SecuritySettings.SystemSecurity);
        }
    }
}
