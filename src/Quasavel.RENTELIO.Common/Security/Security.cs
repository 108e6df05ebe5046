/*
 * Manages user accounts, PINs and security settings, keeping every user file it loads or creates
 * in an in-memory list that all lookups and saves go through. Callers get an instance from
 * GetSecurityInterface and must call InitializeSecurity first; it loads settings from the
 * registry, reads each user file, and builds the two built-in users that are current while nobody
 * is logged in. A change to a user is applied to the cached object and then written back by the
 * private SaveUser, which appends an audit entry and rewrites that user's file, named by its Guid,
 * through RSAFileIOHelper. Settings live as registry values and can also be copied to and from a
 * settings file. Login enforces a per-ID retry limit, account locks, forced PIN resets and PIN
 * expiry, and reports each outcome by throwing an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Quasavel.RENTELIO.Utilities.AppConfiguration;
using Quasavel.RENTELIO.Common.Locator;
using Microsoft.Win32;
using Quasavel.RENTELIO.Common.FileIO;

namespace Quasavel.RENTELIO.Common.Security
{
    public class Security : ISecurity
    {
        /// <summary>
        /// Version number passed to every RSAFileIOHelper read and write of user files in this
        /// class.
        /// </summary>
        public const Int16 SecurityFileVersion = 1;
        /// <summary>
        /// Inclusive bounds for GeneratePin's output, so generated PINs always have four digits.
        /// </summary>
        public const UInt32 MinPinValue = 1000;
        public const UInt32 MaxPinValue = 9999;
        private String mUserDataPath;
        private SecuritySettings mSecuritySettings;
        private User mCurrentUser;
        private User mOpenSystemUser;
        private User mClosedSystemUser;
        /// <summary>
        /// Cache of every loaded, created or imported user file; FindUser, the private SaveUser and
        /// the parameterless listing work on this list rather than on disk.
        /// </summary>
        private List<AuditableFile<User>> mAuditableUserFile;
        /// <summary>
        /// Failed-login count for the user ID held in mLastLoginAttempt; ResetLoginTracking clears
        /// both together.
        /// </summary>
        private Int16 mLoginRetryCount;
        private String mLastLoginAttempt;
        private Boolean mDisposed;

        /// <summary>
        /// Direction for CopyUser and CopyUsers; only Import adds users to the cache, and the
        /// conflict rules in CopyUsers differ by direction.
        /// </summary>
        public enum TransferMode { Import, Export };

        public SecuritySettings SecuritySettings
        {
            get { return mSecuritySettings; }
        }

        public User CurrentUser
        {
            get { return mCurrentUser; }
        }

        /// <summary>
        /// Each call makes a new, uninitialized instance with its own user cache, so
        /// InitializeSecurity must be called on it before use.
        /// </summary>
        public static ISecurity GetSecurityInterface(String pUserDataPath)
        {
            return new Security(pUserDataPath);
        }

        /// <summary>
        /// Only stores the path and clears state; nothing is read until InitializeSecurity runs, so
        /// the settings stay null until then.
        /// </summary>
        private Security(String pUserPath)
        {
            this.mUserDataPath = pUserPath;
            this.mAuditableUserFile = new List<AuditableFile<User>>();
            this.mCurrentUser = null;
            this.mSecuritySettings = null;
            this.mLoginRetryCount = 0;
            this.mLastLoginAttempt = String.Empty;
        }

        /// <summary>
        /// Returns false when the registry settings could not be read but still goes on to load
        /// users; a failure while loading users throws ReadUsers instead. Calling it again clears
        /// and reloads the user list.
        /// </summary>
        public bool InitializeSecurity()
        {
            bool success = true;

            try
            {
                // Created before the read so that a failed read still leaves a settings object for
                // the SystemSecurity check below.
                mSecuritySettings = new SecuritySettings();
                ReadSecuritySettings();
            }
            catch (Exception)
            {
                success = false;
            }

            try
            {
                mAuditableUserFile.Clear();

                if (!System.IO.Directory.Exists(mUserDataPath))
                {
                    // Creating the folder lets a first run continue with an empty user list
                    // instead of failing.
                    Directory.CreateDirectory(mUserDataPath);
                }

                // Only files with the user extension are loaded; a folder that was just created
                // yields none.
                String[] files = Directory.GetFiles(mUserDataPath, String.Format("*.{0}", User.FileExtension));
                foreach (String filePath in files)
                {
                    RSAFileIOHelper fileIOHelper = new RSAFileIOHelper();
                    AuditableFile<User> fileData = new AuditableFile<User>();
                    FileInfo fileInfo = new FileInfo(filePath);
                    fileIOHelper.ReadFile<AuditableFile<User>>(fileInfo.FullName, Security.SecurityFileVersion, out fileData);
                    mAuditableUserFile.Add(fileData);
                }

                // Template for both built-in users: unlocked, no names, and the built-in PIN
                // hashed with GetHash like any other PIN.
                User tempUser = new User(User.DefaultUserId, "", "");
                tempUser.AccountLocked = false;
                tempUser.HashedPin = GetHash(User.BuiltInUserPin);
                tempUser.DatePinned = DateTime.Now;
                tempUser.ForcePinReset = false;

                // The two built-in users come from the same template and differ only in role:
                // Administrator for the open model, None for the closed one.
                mOpenSystemUser = new User(tempUser);
                mOpenSystemUser.Role = (UInt32)UserRole.Administrator;
                mClosedSystemUser = new User(tempUser);
                mClosedSystemUser.Role = (UInt32)UserRole.None;

                // Picks the starting current user from the model; Logout makes the same choice
                // later.
                mCurrentUser = (mSecuritySettings.SystemSecurity == SecurityModel.Open) ? mOpenSystemUser : mClosedSystemUser;
            }
            catch (Exception exp)
            {
                throw new RENTELIOSecurityException.ReadUsers("Unable to read user data.", exp);
            }

            return success;
        }

        /// <summary>
        /// Creates a settings object if none exists yet, then writes every settings property to the
        /// registry, not only the three passed in.
        /// </summary>
        public void UpdateSecuritySettings(UInt32 pMaxLoginAttempts, UInt32 pPinLifeInDays, UInt32 pPinExpiresWarningDays)
        {
            if (mSecuritySettings == null)
            {
                mSecuritySettings = new SecuritySettings();
            }

            mSecuritySettings.MaxLoginAttempts = pMaxLoginAttempts;
            mSecuritySettings.PinLife = pPinLifeInDays;
            mSecuritySettings.PinExpiresWarning = pPinExpiresWarningDays;

            WriteSecuritySettings();
        }

        /// <summary>
        /// Unlike the SecuritySettings property, which just returns the field, this throws when no
        /// settings exist yet.
        /// </summary>
        public SecuritySettings GetSecuritySettings()
        {
            if (mSecuritySettings == null)
            {
                throw new RENTELIOSecurityException.InvalidSecuritySettings();
            }
            return this.mSecuritySettings;
        }

        /// <summary>
        /// Reads a user straight from a file without looking at or changing the cache; throws
        /// MediaIo for a missing file and InvalidUser when the file holds no user data.
        /// </summary>
        public User GetUser(FileInfo pFile)
        {
            AuditableFile<User> auditableFile = new AuditableFile<User>();

            if (!File.Exists(pFile.FullName))
            {
                throw new RENTELIOSecurityException.MediaIo("User file does not exist.");
            }

            {
                RSAFileIOHelper fileIO = new RSAFileIOHelper();

                fileIO.ReadFile<AuditableFile<User>>(pFile.FullName, Security.SecurityFileVersion, out auditableFile);

                if (auditableFile.Data == null)
                {
                    throw new RENTELIOSecurityException.InvalidUser();
                }

                return new User(auditableFile.Data);
            }
        }
        /// <summary>
        /// Returns a new User built from the cached one, or null when the ID is unknown.
        /// </summary>
        public User GetUser(String pUserId)
        {
            User user = FindUser(pUserId);
            return (user == null) ? null : new User(user);
        }

        /// <summary>
        /// Adds the cached Data objects themselves, without the new User(...) wrapping GetUser
        /// uses, so the list holds the same objects as the cache.
        /// </summary>
        public List<User> GetUserListing()
        {
            List<User> users = new List<User>();

            foreach (AuditableFile<User> auditableFile in mAuditableUserFile)
            {
                users.Add(auditableFile.Data);
            }

            return users;
        }
        /// <summary>
        /// Gets a  List of User objects from the User directory indicated by the path
        /// parameter.
        /// </summary>
        /// <param name="pUserFilePath"></param>
        /// <returns></returns>
        public List<User> GetUserListing(string pUserFilePath)
        {
            // Reads matching files from any folder without touching the cache; any read failure
            // aborts the whole listing with ReadUsers.
            List<User> users = new List<User>();
            try
            {
                DirectoryInfo dir = new DirectoryInfo(pUserFilePath);
                FileInfo[] files = dir.GetFiles();
                RSAFileIOHelper fileIO = new RSAFileIOHelper();
                foreach (FileInfo file in files)
                {
                    // Extension includes the leading dot, so Contains is used instead of equality;
                    // any extension containing the user extension text also matches.
                    if (file.Extension.Contains(User.FileExtension))
                    {
                        AuditableFile<User> auditableFile = new AuditableFile<User>();
                        fileIO.ReadFile<AuditableFile<User>>(file.FullName, Security.SecurityFileVersion, out auditableFile);
                        users.Add(auditableFile.Data);
                    }
                }
            }
            catch (Exception exp)
            {
                throw new RENTELIOSecurityException.ReadUsers("Unable to read user data.", exp);
            }
            return users;
        }

        /// <summary>
        /// Throws InvalidUser for an unknown ID instead of returning false.
        /// </summary>
        public bool UserHasRole(String pUserId, UserRole pRole)
        {
            User user = FindUser(pUserId);

            if (user == null)
            {
                throw new RENTELIOSecurityException.InvalidUser();
            }

            return HasRole(user, pRole);
        }

        public bool UserHasRole(UserRole pRole)
        {
            if (CurrentUser == null)
            {
                throw new RENTELIOSecurityException.InvalidUser();
            }

            return HasRole(CurrentUser, pRole);
        }

        /// <summary>
        /// Returns null instead of throwing when the user is unknown or any check fails, because
        /// the InvalidUser below is caught along with everything else.
        /// </summary>
        public List<UserRole> GetUserRoles(String pUserId)
        {
            List<UserRole> rolesList = new List<UserRole>();

            try
            {
                User user = FindUser(pUserId);
                if (user == null)
                {
                    throw new RENTELIOSecurityException.InvalidUser();
                }

                Enum tempEnum = UserRole.None;
                // The public static fields of an enum type are its members, so this walks every
                // UserRole value, including None, which HasRole reports only for a user whose role
                // is zero.
                System.Reflection.FieldInfo[] fieldInfoList = tempEnum.GetType().GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
                for (int listIndex = 0; listIndex < fieldInfoList.Length; listIndex++)
                {
                    UserRole role = (UserRole)fieldInfoList[listIndex].GetValue(tempEnum);
                    if (UserHasRole(user.UserID, role))
                    {
                        rolesList.Add(role);
                    }
                }
            }
            catch (Exception)
            {
                rolesList = null;
            }

            return rolesList;
        }

        /// <summary>
        /// Checks run in order: duplicate ID, reserved default ID, then empty ID, so an ID already
        /// in the cache is reported as a duplicate before the other checks.
        /// </summary>
        public void CreateUser(User pUserData)
        {
            try
            {
                if (FindUser(pUserData.UserID) != null)
                {
                    throw new RENTELIOSecurityException.DuplicateUser("User ID already exists");
                }
                if (pUserData.UserID == User.DefaultUserId)
                {
                    throw new RENTELIOSecurityException.InvalidUser(String.Format("'{0}' is a reserved system name.",
                        User.DefaultUserId));
                }
                if (String.IsNullOrEmpty(pUserData.UserID))
                {
                    throw new RENTELIOSecurityException.InvalidUser("User ID is required.");
                }
                // The new Guid names the user's file, so it has to be set before anything is
                // saved.
                pUserData.UserGuid = Guid.NewGuid();

                AuditableFile<User> userFile = new AuditableFile<User>();

                // Needs a current user; after a successful InitializeSecurity one is always set,
                // because Login and Logout only ever replace it.
                AuditEntry userEntry = new AuditEntry(DateTime.Now, mCurrentUser.UserID);

                userFile.AddAuditEntry(userEntry);
                userFile.Data = pUserData;
                // The entry has to be in the cache before SaveUser, which finds it there by user
                // ID to add its audit entry and write the file.
                this.mAuditableUserFile.Add(userFile);

                SaveUser(pUserData);
            }
            catch (Exception exp)
            {
                throw exp;
            }
        }

        /// <summary>
        /// Creates the user when the ID is unknown; for a known ID it overwrites only when
        /// pOverwriteFlag is set, and otherwise throws SaveUser.
        /// </summary>
        public void SaveUser(User pUser, bool pOverwriteFlag)
        {
            if (FindUser(pUser.UserID) == null)
            {
                CreateUser(pUser);
                return;
            }

            if (pOverwriteFlag)
            {
                SaveUser(pUser);
                return;
            }

            throw new RENTELIOSecurityException.SaveUser();
        }

        public void SetUserRole(String pUserId, UInt32 pUserRole)
        {
            User user = FindUser(pUserId);
            if (user == null)
            {
                throw new RENTELIOSecurityException.InvalidUser(String.Format("'{0}' does NOT exist!", pUserId));
            }

            //create a mask of all valid bits in the UserRole enum
            UInt32 roleMask = 0;
            // Every field is a defined member, so IsDefined holds for each one and the mask
            // becomes the OR of all UserRole values.
            Enum tempEnum = UserRole.None;
            System.Reflection.FieldInfo[] fieldInfoList = tempEnum.GetType().GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
            for (int listIndex = 0; listIndex < fieldInfoList.Length; listIndex++)
            {
                Object roleValue = fieldInfoList[listIndex].GetValue(tempEnum);
                if (Enum.IsDefined(typeof(UserRole), roleValue))
                {
                    // For example, members worth 0, 1, 2 and 4 give a mask of 7; the check below
                    // compares pUserRole numerically, so 5 is accepted and 8 throws AccessLevel.
                    roleMask |= (UInt32)roleValue;
                }
            }

            //mask rest of bits in the UserRole type not in the mask
            if (pUserRole <= roleMask)
            {
                // A user who already holds Administrator keeps those bits whatever value is passed
                // in, so this method cannot take that role away; RemoveUserRole can.
                if (HasRole(user, UserRole.Administrator))
                {
                    //make sure all bits up to the administrator role are set
                    pUserRole |= (UInt32)UserRole.Administrator;
                }
                user.Role = pUserRole;
                SaveUser(user);
            }
            else
            {
                throw new RENTELIOSecurityException.AccessLevel(String.Format("'{0}' is NOT a value UserRole!", pUserRole));
            }
        }

        /// <summary>
        /// Acts on the logged-in user; the built-in users carry the default ID and are rejected
        /// here.
        /// </summary>
        public void AddUserRole(UserRole pUserRole)
        {
            if (CurrentUser == null || mCurrentUser.UserID == User.DefaultUserId)
            {
                throw new RENTELIOSecurityException.InvalidUser();
            }
            AddRole(CurrentUser, pUserRole);
        }

        public void AddUserRole(String pUserId, UserRole pUserRole)
        {
            User user = FindUser(pUserId);
            if (user == null)
            {
                throw new RENTELIOSecurityException.InvalidUser();
            }
            AddRole(user, pUserRole);
        }

        public void RemoveUserRole(UserRole pUserRole)
        {
            if (CurrentUser == null || mCurrentUser.UserID == User.DefaultUserId)
            {
                throw new RENTELIOSecurityException.InvalidUser();
            }
            RemoveRole(CurrentUser, pUserRole);
        }

        public void RemoveUserRole(String pUserId, UserRole pUserRole)
        {
            User user = FindUser(pUserId);
            if (user == null)
            {
                throw new RENTELIOSecurityException.InvalidUser();
            }
            RemoveRole(user, pUserRole);
        }

        /// <summary>
        /// Removes the cache entry by matching the cached object itself, then deletes the file
        /// named from the user's Guid, the same path the private SaveUser writes; an unknown ID
        /// throws DeleteUser.
        /// </summary>
        public void DeleteUser(String pUserId)
        {
            User user = FindUser(pUserId);

            if (user != null)
            {
                String fileName = user.UserGuid.ToString();

                AuditableFile<User> foundUser = mAuditableUserFile.Find(o => o.Data == user);

                if (foundUser != null)
                {
                    mAuditableUserFile.Remove(foundUser);
                }

                String filePath = Path.Combine(mUserDataPath, String.Format("{0}.{1}", fileName, User.FileExtension));
                File.Delete(filePath);
            }
            else
            {
                throw new RENTELIOSecurityException.DeleteUser();
            }
        }

        public void UpdateUserName(String pUserId, String pFirstName, String pLastName)
        {
            User user = FindUser(pUserId);

            if (user != null)
            {
                user.FirstName = pFirstName;
                user.LastName = pLastName;
                SaveUser(user);
                return;
            }

            throw new RENTELIOSecurityException.InvalidUser(String.Format("'{0}' does NOT exist!", pUserId));
        }

        /// <summary>
        /// Switches to the open model and the default limits, writing the registry twice; the
        /// current user stays as it is until the next Logout or Login.
        /// </summary>
        public void ResetToDefault()
        {
            try
            {
                SetSecurityModel(SecurityModel.Open);
                UpdateSecuritySettings(SecuritySettings.mDefaultLoginRetryAttempts, SecuritySettings.mDefaultPinLife, SecuritySettings.mDefaultPinExpirationWarning);
            }
            catch (Exception exp)
            {
                throw new RENTELIOSecurityException.WriteSecuritySettings("ResetToDefault FAILED!", exp);
            }
        }

        /// <summary>
        /// Needs settings to exist; only the model changes, and mCurrentUser is not switched here.
        /// </summary>
        public void SetSecurityModel(SecurityModel pSecurityModel)
        {
            mSecuritySettings.SystemSecurity = pSecurityModel;
            WriteSecuritySettings();
        }

        /// <summary>
        /// Login also calls this to lock an account after too many failures; the lock is written to
        /// the user's file at once.
        /// </summary>
        public void LockUserAccount(String pUserId, Boolean pLockState)
        {
            User user = FindUser(pUserId);

            if (user != null)
            {
                user.AccountLocked = pLockState;
                SaveUser(user);
                return;
            }

            throw new RENTELIOSecurityException.InvalidUser(String.Format("'{0}' does NOT exist!", pUserId));
        }

        /// <summary>
        /// Draws four random bytes and maps them into the PIN range: a value of 123456 gives 123456
        /// % 9000 = 6456, plus 1000 = 7456. The PIN is only returned, not stored.
        /// </summary>
        public UInt32 GeneratePin()
        {
            Byte[] randomBytes = new Byte[4];
            using (RandomNumberGenerator rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(randomBytes);
            }
            UInt32 pin = MinPinValue + (BitConverter.ToUInt32(randomBytes, 0) % (MaxPinValue - MinPinValue + 1));
            return pin;
        }

        /// <summary>
        /// Stores only the hash, restarts the PIN age used by Login's expiry check, and clears any
        /// forced reset; the account lock is left as it is.
        /// </summary>
        public void SetUserPin(String pUserId, UInt32 pNewPin)
        {
            User user = FindUser(pUserId);
            if (user != null)
            {
                user.HashedPin = GetHash(pNewPin);
                user.DatePinned = DateTime.Now;
                user.ForcePinReset = false;
                SaveUser(user);
                return;
            }

            throw new RENTELIOSecurityException.InvalidUser(String.Format("'{0}' does NOT exist!", pUserId));
        }

        /// <summary>
        /// In the open model any PIN is accepted. Otherwise ValidateUser looks up the current
        /// user's ID in the cache and compares PIN hashes.
        /// </summary>
        public Boolean AuthenticateUser(UInt32 pPin)
        {
            if (mSecuritySettings.SystemSecurity == SecurityModel.Open)
            {
                return true;
            }

            if (mCurrentUser == null)
            {
                throw new RENTELIOSecurityException.InvalidUser();
            }

            return ValidateUser(mCurrentUser.UserID, pPin);
        }

        /// <summary>
        /// Logs in the User identified by pUserId if pPin matches the pin of that User.
        /// </summary>
        /// <param name="pUserId"></param>
        /// <param name="pPin"></param>
        public void Login(String pUserId, UInt32 pPin)
        {
            // Logging out first means any failed attempt below leaves a built-in user as current,
            // not the previously logged-in user.
            if (mCurrentUser != null)
            {
                Logout();
            }

            User user = FindUser(pUserId);
            if (user == null)
            {
                throw new RENTELIOSecurityException.InvalidUser(pUserId);
            }

            // A pending forced reset blocks login before any retry counting or PIN check.
            if (user.ForcePinReset)
            {
                throw new RENTELIOSecurityException.ForcePinReset(pUserId);
            }

            // The retry count belongs to the last ID tried; trying a different ID starts from
            // zero, so alternating between IDs never builds up a count.
            if (mLastLoginAttempt != user.UserID)
            {
                ResetLoginTracking();
            }

            // The admin account is never locked here; reaching the limit forces a PIN reset
            // instead. The limit is checked before the PIN, so with MaxLoginAttempts 3 the first
            // three wrong PINs throw PinInvalid and a fourth attempt fails even with the right
            // PIN.
            if (user.UserID == User.AdminUserId)
            {
                if (mLoginRetryCount >= mSecuritySettings.MaxLoginAttempts)
                {
                    user.ForcePinReset = true;
                    SaveUser(user);
                    ResetLoginTracking();
                    throw new RENTELIOSecurityException.ForcePinReset(pUserId);
                }
            }
            else
            {
                // A locked account is rejected here whatever the count, and the lock is then saved
                // to the user's file.
                if (mLoginRetryCount >= mSecuritySettings.MaxLoginAttempts || user.AccountLocked)
                {
                    LockUserAccount(user.UserID, true);
                    ResetLoginTracking();
                    throw new RENTELIOSecurityException.UserLocked(pUserId);
                }
            }

            if (!ValidateUser(pUserId, pPin))
            {
                // Only failed PIN checks move the counter forward.
                mLastLoginAttempt = user.UserID;
                mLoginRetryCount++;
                throw new RENTELIOSecurityException.PinInvalid(pUserId);
            }

            // Expiry is checked only after a correct PIN and before the user becomes current, so
            // an expired PIN leaves the built-in user in place.
            DateTime pinExpires = user.DatePinned.AddDays(mSecuritySettings.PinLife);
            if (pinExpires < DateTime.Now)
            {
                throw new RENTELIOSecurityException.PinExpired(pUserId);
            }

            // From here the login has succeeded; PinWarning is thrown afterwards, so callers must
            // treat it as a successful login with a notice. With PinLife 90 and PinExpiresWarning
            // 10, a PIN set on day 0 warns from day 80 and expires after day 90.
            mCurrentUser = user;
            ResetLoginTracking();
            DateTime pinWarnings = pinExpires.Subtract(new TimeSpan((int)mSecuritySettings.PinExpiresWarning, 0, 0, 0));
            if (DateTime.Now > pinWarnings)
            {
                throw new RENTELIOSecurityException.PinWarning(pUserId);
            }
        }

        /// <summary>
        /// Needs settings to exist; picks the built-in user that matches the current model.
        /// </summary>
        public void Logout()
        {
            if (this.SecuritySettings.SystemSecurity == SecurityModel.Open)
            {
                mCurrentUser = mOpenSystemUser;
            }
            else
            {
                mCurrentUser = mClosedSystemUser;
            }
        }

        /// <summary>
        /// Reads the source first to reject files without user data and the admin user, then copies
        /// the file unchanged and sets its attributes to Normal, clearing flags such as read-only.
        /// Only an import of an ID not yet cached changes the cache, and the entry added is the one
        /// read from the source.
        /// </summary>
        public void CopyUser(TransferMode pMode, String pSrcFile, String pDstFile, Boolean pOverwrite)
        {
            if (!File.Exists(pSrcFile))
            {
                throw new RENTELIOSecurityException.MediaIo("Source file does not exist.");
            }

            RSAFileIOHelper fileIO = new RSAFileIOHelper();
            FileInfo info = new FileInfo(pSrcFile);
            AuditableFile<User> auditableFile = new AuditableFile<User>();
            fileIO.ReadFile<AuditableFile<User>>(info.FullName, Security.SecurityFileVersion, out auditableFile);

            User user = auditableFile.Data;
            if (user == null)
            {
                throw new RENTELIOSecurityException.InvalidUser();
            }
            if (user.UserID == User.AdminUserId)
            {
                throw new RENTELIOSecurityException.InvalidUser("Can't copy the admin user.");
            }

            // File.Copy throws when the destination exists and pOverwrite is false.
            File.Copy(pSrcFile, pDstFile, pOverwrite);
            FileInfo dstInfo = new FileInfo(pDstFile);
            dstInfo.Attributes = FileAttributes.Normal;

            User foundUser = FindUser(user.UserID);

            // if the user is being imported and the user doesn't already exist, add it to the auditable user file
            if (pMode == TransferMode.Import && foundUser == null)
            {
                mAuditableUserFile.Add(auditableFile);
            }
        }

        /// <summary>
        /// Reads every file in pSrc whatever its extension and skips, without reporting, those that
        /// hold no user data or hold the admin user. Users not copied are returned as conflicts: on
        /// import, users whose ID is already cached; on export, users whose destination file exists
        /// while pOverwrite is false. The rest are copied as in CopyUser.
        /// </summary>
        public void CopyUsers(TransferMode pMode, String pSrc, String pDst, Boolean pOverwrite,
            out List<User> pCopyConflicts)
        {
            pCopyConflicts = new List<User>();
            DirectoryInfo dir = new DirectoryInfo(pSrc);
            FileInfo[] files = dir.GetFiles();
            RSAFileIOHelper fileIO = new RSAFileIOHelper();

            foreach (FileInfo file in files)
            {
                String srcFile = Path.Combine(pSrc, file.Name);
                String dstFile = Path.Combine(pDst, file.Name);

                if (!Directory.Exists(Path.GetDirectoryName(srcFile)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(srcFile));
                }
                if (!Directory.Exists(Path.GetDirectoryName(dstFile)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(dstFile));
                }

                AuditableFile<User> auditableFile = new AuditableFile<User>();
                fileIO.ReadFile<AuditableFile<User>>(file.FullName, Security.SecurityFileVersion, out auditableFile);
                User user = auditableFile.Data;

                if (user != null && user.UserID != User.AdminUserId)
                {
                    if (pMode == TransferMode.Import && FindUser(user.UserID) != null)
                    {
                        pCopyConflicts.Add(user);
                    }
                    else if (pMode == TransferMode.Export && pOverwrite == false && File.Exists(dstFile))
                    {
                        pCopyConflicts.Add(user);
                    }
                    else
                    {
                        File.Copy(srcFile, dstFile, pOverwrite);
                        FileInfo dstInfo = new FileInfo(dstFile);
                        dstInfo.Attributes = FileAttributes.Normal;

                        User foundUser = FindUser(user.UserID);

                        // if the user is being imported and the user doesn't already exist, add it to the auditable user file
                        if (pMode == TransferMode.Import && foundUser == null)
                        {
                            mAuditableUserFile.Add(auditableFile);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unknown IDs give false instead of an exception; a match needs the stored hash string to
        /// equal the one GetHash produces for pPin.
        /// </summary>
        public Boolean ValidateUser(String pUserId, UInt32 pPin)
        {
            bool validated = false;

            User user = FindUser(pUserId);
            if (user != null)
            {
                String hashPin = GetHash(pPin);
                if (user.HashedPin == hashPin)
                {
                    validated = true;
                }
            }

            return validated;
        }

        /// <summary>
        /// Finds the user with the given ID.
        /// </summary>
        /// <param name="pUserId">User ID</param>
        /// <returns>The user, or null if not found</returns>
        private User FindUser(String pUserId)
        {
            // Returns the cached object itself, so callers that change it change the cache;
            // entries with null Data are skipped, and any exception gives null.
            User user = null;

            try
            {
                AuditableFile<User> foundUser = this.mAuditableUserFile.Find(o => o.Data != null && o.Data.UserID == pUserId);

                if (foundUser != null)
                {
                    user = foundUser.Data;
                }
            }
            catch (Exception)
            {
            }

            return user;
        }

        private void ResetLoginTracking()
        {
            mLoginRetryCount = 0;
            mLastLoginAttempt = String.Empty;
        }

        private void SaveUser(User pUser)
        {
            // The audit entry records the current user's ID, or an empty ID when none is set.
            String currentUser = (mCurrentUser != null) ? mCurrentUser.UserID : String.Empty;

            // The user's entry must already be in the cache; CreateUser adds it before calling
            // here.
            AuditableFile<User> auditableFile = mAuditableUserFile.Find(o => o.Data != null && o.Data.UserID == pUser.UserID);
            auditableFile.AddAuditEntry(new AuditEntry(DateTime.Now, currentUser));
            auditableFile.Data = pUser;

            RSAFileIOHelper fileIO = new RSAFileIOHelper();
            // The file name is the user's Guid plus the user extension, the same name DeleteUser
            // removes.
            String filePath = Path.Combine(mUserDataPath, String.Format("{0}.{1}", auditableFile.Data.UserGuid, User.FileExtension));
            fileIO.WriteFile<AuditableFile<User>>(auditableFile, filePath, Security.SecurityFileVersion,
                pUser.UserGuid.ToString());
        }

        private bool HasRole(User pUser, UserRole pRole)
        {
            // None matches only a user with no role bits at all.
            if (pRole == UserRole.None && pUser.Role == (uint)UserRole.None)
            {
                return true;
            }

            // Any other role needs all of its bits present: a user role of 6 holds role 2 but not
            // role 10, since 6 & 10 is 2.
            if (pRole != UserRole.None && ((uint)pRole & pUser.Role) == (uint)pRole)
            {
                return true;
            }

            return false;
        }

        private void AddRole(User pUser, UserRole pRole)
        {
            // OR-ing leaves the role as it is when already held, and the change is written at
            // once.
            pUser.Role |= (UInt32)pRole;
            SaveUser(pUser);
        }

        private void RemoveRole(User pUser, UserRole pRole)
        {
            // Clears only pRole's bits: removing 4 from 5 leaves 1.
            pUser.Role &= ~(uint)pRole;
            SaveUser(pUser);
        }

        private void ReadSecuritySettings()
        {
            try
            {
                // Opened read-only under HKEY_LOCAL_MACHINE; when the key is missing, the settings
                // object as it stands is written there instead.
                RegistryKey securityReadKey = Registry.LocalMachine.OpenSubKey(SecuritySettings.RegistryPath);
                if (securityReadKey == null)
                {
                    WriteSecuritySettings();
                    return;
                }

                // Each public property of the settings is looked up as a registry value of the
                // same name.
                System.Reflection.PropertyInfo[] settingsProperties = this.SecuritySettings.GetType().GetProperties();
                foreach (System.Reflection.PropertyInfo property in settingsProperties)
                {
                    try
                    {
                        // Only these five types and enums are read; properties of other types keep
                        // their current values. A missing value reads as null, which converts to 0
                        // or an empty string.
                        switch (property.PropertyType.Name)
                        {
                            case "String":
                                String stringPropertyValue = Convert.ToString(securityReadKey.GetValue(property.Name));
                                property.SetValue(mSecuritySettings, stringPropertyValue, null);
                                break;
                            case "Int16":
                                property.SetValue(mSecuritySettings, Convert.ToInt16(securityReadKey.GetValue(property.Name)), null);
                                break;
                            case "Int32":
                                property.SetValue(mSecuritySettings, Convert.ToInt32(securityReadKey.GetValue(property.Name)), null);
                                break;
                            case "UInt16":
                                property.SetValue(mSecuritySettings, Convert.ToUInt16(securityReadKey.GetValue(property.Name)), null);
                                break;
                            case "UInt32":
                                property.SetValue(mSecuritySettings, Convert.ToUInt32(securityReadKey.GetValue(property.Name)), null);
                                break;
                        }
                        // Enums are stored by name, so they are parsed here without regard to
                        // case; a parse failure, like any failure for one property, is caught and
                        // leaves that property unchanged.
                        if (property.PropertyType.BaseType.Name == "Enum")
                        {
                            Type enumType = Type.GetType(property.PropertyType.FullName);
                            String enumPropertyValue = Convert.ToString(securityReadKey.GetValue(property.Name));
                            object tempResult = Enum.Parse(enumType, enumPropertyValue, true);
                            property.SetValue(mSecuritySettings, tempResult, null);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                securityReadKey.Close();
            }
            catch (Exception exp)
            {
                throw new RENTELIOSecurityException.ReadSecuritySettings("Unable to read the security settings.", exp);
            }
        }

        private void WriteSecuritySettings()
        {
            try
            {
                // CreateSubKey opens the key for writing and creates it when it does not exist.
                RegistryKey securityWriteKey = Registry.LocalMachine.CreateSubKey(SecuritySettings.RegistryPath);

                if (securityWriteKey == null)
                {
                    securityWriteKey = Registry.LocalMachine.CreateSubKey(SecuritySettings.RegistryPath);
                }

                System.Reflection.PropertyInfo[] settingsProperties = this.SecuritySettings.GetType().GetProperties();

                object tempResult;

                foreach (System.Reflection.PropertyInfo property in settingsProperties)
                {
                    try
                    {
                        tempResult = property.GetValue(this.mSecuritySettings, null);
                        // All four integer types are written as DWORD values and strings as string
                        // values, matching the conversions in ReadSecuritySettings.
                        switch (property.PropertyType.Name)
                        {
                            case "String":
                                securityWriteKey.SetValue(property.Name, tempResult, RegistryValueKind.String);
                                break;
                            case "Int16":
                            case "Int32":
                            case "UInt16":
                            case "UInt32":
                                securityWriteKey.SetValue(property.Name, tempResult, RegistryValueKind.DWord);
                                break;
                        }

                        // Enums are written by name so ReadSecuritySettings can parse them back.
                        if (property.PropertyType.BaseType.Name == "Enum")
                        {
                            securityWriteKey.SetValue(property.Name, tempResult.ToString(), RegistryValueKind.String);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                securityWriteKey.Flush();
                securityWriteKey.Close();
            }
            catch (Exception exp)
            {
                throw new RENTELIOSecurityException.WriteSecuritySettings("Unable to write the security settings.", exp);
            }
        }

        /// <summary>
        /// Reads the settings from the settings file, if present, and writes them to the registry.
        /// </summary>
        public void ReadSecuritySettingsFromFile()
        {
            // The file sits in the configured settings folder and is read with the version from
            // the current settings; its data replaces mSecuritySettings and is then written to the
            // registry. When the file is missing nothing changes.
            IAppConfiguration appConfiguration = Locator.Locator.Find<IAppConfiguration>();
            string securitySettingsFile = System.IO.Path.Combine(appConfiguration.SettingsPath, SecuritySettings.SecuritySettingsFile);

            if (System.IO.File.Exists(securitySettingsFile))
            {
                AuditableFile<SecuritySettings> tempFile = new AuditableFile<SecuritySettings>();
                tempFile.Data = mSecuritySettings;
                tempFile.AddAuditEntry(new AuditEntry(DateTime.Now, mCurrentUser.UserID));
                IRSAFileIOHelper io = new RSAFileIOHelper();
                io.ReadFile<AuditableFile<SecuritySettings>>(securitySettingsFile, (int)this.SecuritySettings.Version, out tempFile);
                mSecuritySettings = tempFile.Data;

                WriteSecuritySettings();
            }

        }

        /// <summary>
        /// Write the settings to a file.
        /// </summary>
        public void WriteSecuritySettingsToFile()
        {
            // Creates the settings folder when needed, then writes the current settings with one
            // audit entry for the current user, which must be set.
            IAppConfiguration appConfiguration = Locator.Locator.Find<IAppConfiguration>();
            System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(appConfiguration.SettingsPath);

            if (!di.Exists)
            {
                System.IO.Directory.CreateDirectory(appConfiguration.SettingsPath);
            }

            AuditableFile<SecuritySettings> tempFile = new AuditableFile<SecuritySettings>();
            tempFile.Data = mSecuritySettings;
            tempFile.AddAuditEntry(new AuditEntry(DateTime.Now, mCurrentUser.UserID));
            IRSAFileIOHelper io = new RSAFileIOHelper();
            string securitySettingsPath = System.IO.Path.Combine(appConfiguration.SettingsPath, SecuritySettings.SecuritySettingsFile);
            io.WriteFile<AuditableFile<SecuritySettings>>(tempFile, securitySettingsPath, (int)this.SecuritySettings.Version, "SecuritySettings");
        }

        private String GetSalt()
        {
            // Fills 32 non-zero random bytes and decodes them as ASCII into a 32-character string.
            Byte[] saltBytes = new Byte[32];
            RandomNumberGenerator rng = new RNGCryptoServiceProvider();
            rng.GetNonZeroBytes(saltBytes);
            return Encoding.ASCII.GetString(saltBytes, 0, saltBytes.Length);
        }

        private String GetHash(UInt32 pPin)
        {
            // The PIN's four bytes in machine byte order come first, then the fixed ASCII salt
            // bytes; the whole buffer is hashed once with SHA-1.
            Byte[] pinHash = BitConverter.GetBytes(pPin);
            Byte[] salt = Encoding.ASCII.GetBytes("PIN_HASH_SALT_PLACEHOLDER");
            Byte[] pinData = new Byte[pinHash.Length + salt.Length];
            System.Buffer.BlockCopy(pinHash, 0, pinData, 0, pinHash.Length);
            System.Buffer.BlockCopy(salt, 0, pinData, pinHash.Length, salt.Length);
            HashAlgorithm hashValue = new SHA1CryptoServiceProvider();
            Byte[] hashResult = hashValue.ComputeHash(pinData);
            // BitConverter gives uppercase hex pairs joined by dashes; removing the dashes leaves
            // 40 characters for the 20-byte SHA-1 result, the form kept in HashedPin.
            String resultData = BitConverter.ToString(hashResult).Replace("-", String.Empty);
            return resultData;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Sets mDisposed on the first call; later calls change nothing.
        /// </summary>
        protected virtual void Dispose(Boolean pDisposing)
        {
            if (this.mDisposed == false)
            {
                this.mDisposed = true;
            }
        }
    }
}
