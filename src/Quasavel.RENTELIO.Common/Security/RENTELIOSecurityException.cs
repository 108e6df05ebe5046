/*
 * Groups the exception types for user management, PIN handling, login verification and security
 * settings as nested classes of one container, so callers name them as
 * RENTELIOSecurityException.NoSDCardException and so on. Each nested type derives directly from
 * Exception and offers the same three constructors: none, a message, or a message with an inner
 * exception. None adds data beyond these. Because no nested type derives from another, catching
 * one type never catches a sibling. The container itself is not an Exception and cannot be thrown.
 */
using System;

namespace Quasavel.RENTELIO.Common.Security
{
    /// <summary>
    /// Serves only as a namespace-like holder; constructing it does nothing and it has no other
    /// members.
    /// </summary>
    public class RENTELIOSecurityException
    {
        public RENTELIOSecurityException()
        {
           
        }

        #region User Exceptions

        /// <summary>
        /// There is no shared base between these types and Exception. A handler that must react to
        /// all user failures has to catch each type or catch Exception itself.
        /// </summary>
        public class InvalidUser : Exception
        {
            public InvalidUser()
            {

            }

            /// <summary>
            /// The message form sets Message; the parameterless form leaves the framework's default
            /// text.
            /// </summary>
            public InvalidUser(string pMessage) : base(pMessage)
            {

            }
            public InvalidUser(string pMessage, Exception pInnerException) : base(pMessage, pInnerException)
            {
                
            }
        }

		/// <summary>
		/// QuickLog.Save and ML300MethodLog.Save throw this with the parameterless constructor, so
		/// its Message is the framework's default text and carries no path.
		/// </summary>
		public class NoSDCardException : Exception
		{
			public NoSDCardException()
			{

			}

			public NoSDCardException(string pMessage) : base(pMessage)
			{

			}
			/// <summary>
			/// The two-argument form keeps the underlying failure in InnerException, so a handler
			/// can inspect the original cause while catching this type.
			/// </summary>
			public NoSDCardException(string pMessage, Exception pInnerException)
				: base(pMessage, pInnerException)
			{

			}
		}

		public class DuplicateUser : Exception
		{
			public DuplicateUser()
			{

			}

			public DuplicateUser(string pMessage) : base(pMessage)
			{

			}
			/// <summary>
			/// The second parameter is named differently from its siblings, but like theirs it
			/// becomes InnerException.
			/// </summary>
			public DuplicateUser(string pMessage, Exception pException) : base(pMessage, pException)
			{

			}
		}
		public class SaveUser : Exception
		{
			public SaveUser()
			{

			}

			public SaveUser(string pMessage) : base(pMessage)
			{

			}
			public SaveUser(string pMessage, Exception pInnerException) : base(pMessage, pInnerException)
			{

			}
		}
		public class ReadUsers : Exception
		{
			public ReadUsers()
			{

			}

			public ReadUsers(string pMessage) : base(pMessage)
			{

			}
			public ReadUsers(string pMessage, Exception pInnerException) : base(pMessage, pInnerException)
			{

			}
		}
		public class DeleteUser : Exception
		{
			public DeleteUser()
			{

			}

			public DeleteUser(string pMessage) : base(pMessage)
			{

			}
			public DeleteUser(string pMessage, Exception pInnerException) : base(pMessage, pInnerException)
			{

			}
		}
		public class ImportExportUser : Exception
		{
			public ImportExportUser()
			{

			}

			public ImportExportUser(string pMessage) : base(pMessage)
			{

			}
			public ImportExportUser(string pMessage, Exception pInnerException) : base(pMessage, pInnerException)
			{

			}
		}

		/// <summary>
		/// PinInvalid, ForcePinReset, PinWarning and PinExpired are independent types. A handler
		/// for PinExpired does not see PinInvalid, and the reverse also holds.
		/// </summary>
		public class PinInvalid : Exception
		{
			public PinInvalid()
			{

			}

			public PinInvalid(string pMessage)
				: base(pMessage)
			{

			}
			public PinInvalid(string pMessage, Exception pInnerException)
				: base(pMessage, pInnerException)
			{

			}
		}

		public class ForcePinReset : Exception
		{
			public ForcePinReset()
			{

			}

			public ForcePinReset(string pMessage)
				: base(pMessage)
			{

			}
			public ForcePinReset(string pMessage, Exception pInnerException)
				: base(pMessage, pInnerException)
			{

			}
		}

		/// <summary>
		/// Being an Exception, PinWarning unwinds the caller's stack like the failure types do.
		/// Code that throws it stops at the throw point unless the caller catches it.
		/// </summary>
		public class PinWarning : Exception
		{
			public PinWarning()
			{

			}

			public PinWarning(string pMessage) : base(pMessage)
			{

			}
			public PinWarning(string pMessage, Exception pInnerException)
				: base(pMessage, pInnerException)
			{

			}
		}

		public class PinExpired : Exception
		{
			public PinExpired()
			{

			}

			public PinExpired(string pMessage) : base(pMessage)
			{

			}
			public PinExpired(string pMessage, Exception pInnerException)
				: base(pMessage, pInnerException)
			{

			}
		}
        #endregion

        #region Verification Exceptions
        /// <summary>
        /// MediaIo, Login, ExceededLoginRetry, AccessLevel and UserLocked share no base below
        /// Exception. Catching Login therefore does not catch ExceededLoginRetry or UserLocked.
        /// </summary>
        public class MediaIo : Exception
        {
            public MediaIo()
            {

            }

            public MediaIo(string pMessage)
                : base(pMessage)
            {

            }
            public MediaIo(string pMessage, Exception pInnerException) : base(pMessage, pInnerException)
            {

            }
        }
        public class Login : Exception
        {
            public Login()
            {

            }

            public Login(string pMessage)
                : base(pMessage)
            {

            }
            public Login(string pMessage, Exception pInnerException)
                : base(pMessage, pInnerException)
            {

            }
        }

        public class ExceededLoginRetry : Exception
        {
            public ExceededLoginRetry()
            {

            }

            public ExceededLoginRetry(string pMessage)
                : base(pMessage)
            {

            }
            public ExceededLoginRetry(string pMessage, Exception pInnerException)
                : base(pMessage, pInnerException)
            {

            }
        }

        public class AccessLevel : Exception
        {
            public AccessLevel()
            {

            }

            public AccessLevel(string pMessage)
                : base(pMessage)
            {

            }
            public AccessLevel(string pMessage, Exception pInnerException)
                : base(pMessage, pInnerException)
            {

            }
        }

        public class UserLocked : Exception
        {
            public UserLocked()
            {

            }

            public UserLocked(string pMessage)
                : base(pMessage)
            {

            }
            public UserLocked(string pMessage, Exception pInnerException)
                : base(pMessage, pInnerException)
            {

            }
        }
        #endregion

        #region Security Settings Exceptions
        /// <summary>
        /// WriteSecuritySettings, ReadSecuritySettings and InvalidSecuritySettings are separate
        /// types, so a caller can tell the three cases apart by type alone without parsing Message.
        /// </summary>
        public class WriteSecuritySettings : Exception
		{
			public WriteSecuritySettings()
			{

			}

			public WriteSecuritySettings(string pMessage)
				: base(pMessage)
			{

			}
			public WriteSecuritySettings(string pMessage, Exception pInnerException)
				: base(pMessage, pInnerException)
			{

			}
		}

        public class ReadSecuritySettings : Exception
        {
            public ReadSecuritySettings()
            {

            }

            public ReadSecuritySettings(string pMessage)
                : base(pMessage)
            {

            }
            public ReadSecuritySettings(string pMessage, Exception pInnerException)
                : base(pMessage, pInnerException)
            {

            }
        }

        public class InvalidSecuritySettings : Exception
        {
            public InvalidSecuritySettings()
            {

            }

            public InvalidSecuritySettings(string pMessage)
                : base(pMessage)
            {

            }
            public InvalidSecuritySettings(string pMessage, Exception pInnerException)
                : base(pMessage, pInnerException)
            {

            }
        }
        #endregion

    }

}
