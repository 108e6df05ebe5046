/*
 * Holds one user's identity, lock and PIN state and role as a serializable object, with constants
 * for the user file and built-in accounts. Instances start either blank through InitializeUser or
 * as a property-by-property copy of another user, and ToString gives a one-line summary.
 */
using System;


namespace Quasavel.RENTELIO.Common.Security
{
    /// <summary>
    /// Class that defines a single user and its settings.
    /// </summary>
    [Serializable]
    public class User
    {
        public const string FileExtension = "user";
        public const string DefaultUserId = "default";
        public const string AdminUserId = "admin";
        public const uint DefaultAdminPin = 7913;
        public const uint BuiltInUserPin = 1234;
        public const short UserFileVersion = 1;

        public bool ForcePinReset
        {
            get;
            set;
        }

        public string UserID
        {
            get;
            set;
        }

        public string FirstName
        {
            get;
            set;
        }

        public string LastName
        {
            get;
            set;
        }

        public bool AccountLocked
        {
            get;
            set;
        }

        public DateTime DatePinned
        {
            get;
            set;
        }

        public Guid UserGuid
        {
            get;
            set;
        }

        public uint Role
        {
            get;
            set;
        }

        public string HashedPin
        {
            get;
            set;
        }

        /// <summary>
        /// Internal, so code outside this assembly must supply an ID and names or copy another
        /// user.
        /// </summary>
        internal User()
        {
            InitializeUser(string.Empty, string.Empty, string.Empty);
        }

        public User(string pUserID, string pFirstName, string pLastName)
        {
            InitializeUser(pUserID, pFirstName, pLastName);
        }

        /// <summary>
        /// Copies all nine properties one by one; a null pUser skips this and leaves every property
        /// at its type default, so strings are null rather than empty.
        /// </summary>
        public User(User pUser)
        {
            if (pUser != null)
            {
                UserID = pUser.UserID;
                UserGuid = pUser.UserGuid;
                FirstName = pUser.FirstName;
                LastName = pUser.LastName;
                AccountLocked = pUser.AccountLocked;
                DatePinned = pUser.DatePinned;
                ForcePinReset = pUser.ForcePinReset;
                HashedPin = pUser.HashedPin;
                Role = pUser.Role;
            }
        }

        /// <summary>
        /// Leaves UserGuid and DatePinned untouched, so they keep their type defaults; HashedPin
        /// starts empty and Role starts at 0.
        /// </summary>
        private void InitializeUser(string pUserID, string pFirstName, string pLastName)
        {
            UserID = pUserID;
            FirstName = pFirstName;
            LastName = pLastName;
            HashedPin = String.Empty;
            AccountLocked = false;
            ForcePinReset = false;
            Role = 0;
        }

        public override string ToString()
        {
            string lRet = String.Empty;
            try
            {
                // Example: ID op1 with names A and B and role 2 gives "UserID: op1 (A B), Role =
                // 2"; on a formatting failure the empty string is returned.
                lRet = string.Format("UserID: {0} ({1} {2}), Role = {3}",
                                             new object[] { UserID, FirstName, LastName, Role });
            }
            catch (Exception)
            {
            }
            return lRet;
        }

        /// <summary>
        /// Force the user to reset their password.
        /// </summary>
        public void ForceAPINReset()
        {
            // Only raises the flag; HashedPin is left as it is.
            ForcePinReset = true;
        }
    }
}
