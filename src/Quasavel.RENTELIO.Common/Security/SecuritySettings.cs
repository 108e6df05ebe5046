using System;

namespace Quasavel.RENTELIO.Common.Security
{
    /// <summary>
    /// This class defines the security settings that any module can read and
    /// save.  There is a reference to a localized string for the settings description
    /// that can be displayed at a user interface, there is also a float value that
    /// represents the maximum allowed age in days for a password in a restricted or secured
    /// system.
    /// </summary>
    [Serializable()]
    public class SecuritySettings
    {        
        /// <summary>
        /// Every new instance starts at version 1, and the field is serialized with the rest of the
        /// object.
        /// </summary>
        private uint mVersion = 1;
        public  uint Version
        {
            get
            {
                return mVersion;
            }
            set
            {
                mVersion = value;
            }
        }        
        #region Constructors / Generic Initialize
              
        /// <summary>
        /// This is the default constructor, which will initialize the security object
        /// to the unrestricted mode.
        /// </summary>
        public SecuritySettings()
        {
            // Uses the defaults of 5 attempts, 180 days of PIN life and a 5-day warning. The int
            // constants convert implicitly to the uint parameters because their values are
            // non-negative.
            InitializeSecuritySettings(mDefaultLoginRetryAttempts, mDefaultPinLife, mDefaultPinExpirationWarning);
        }

        /// <summary>
        /// This constructor allows the caller to specify the initialization setup for
        /// class.
        /// </summary>        
        /// <param name="pMaxLoginAttemps">Maximum number of password/pin login attempts before user is locked out.</param>
        /// <param name="pPinLifeSpan">The HSM supports pin expiration tracking.</param>
        /// <param name="pExpirationWarningDays">Determines what the warning users will
        /// get when their password will expire.</param>
        public SecuritySettings( ushort pMaxLoginAttemps, uint pPinLifeSpan, uint pExpirationWarningDays )
        {
            InitializeSecuritySettings( pMaxLoginAttemps, pPinLifeSpan, pExpirationWarningDays );
        }

        private void InitializeSecuritySettings(ushort pMaxLoginAttempts, uint pPinLifeSpan, uint pExpirationWarning)
        {
            // Every constructor starts in Open mode whatever limits are passed. A restricted model
            // has to be assigned through SystemSecurity afterwards.
            mSystemSecurity = SecurityModel.Open;
            // The ushort argument widens to uint. A value built this way can never exceed 65535,
            // but the setter accepts the full uint range.
            mMaxLoginAttempts = pMaxLoginAttempts;
            mPinLife = pPinLifeSpan;
            mPinExpiresWarning = pExpirationWarning;
            
        }

        #endregion

        #region Members
        /// <summary>
        /// Neither the constructors nor the setters in this class clamp to these bounds, so any
        /// range check happens outside this class.
        /// </summary>
        public const uint MinRetryAttempts = 1;
        public const uint MaxRetryAttempts = 100;

        public const uint MinPinLife = 10;
        public const uint MaxPinLife = 365;

        public const uint MinPinExpirationWarning = 5;
        public const uint MaxPinExpirationWarning = 90;

        public const string SecuritySettingsFile = "Security.dat";

        // Defaults for all the settings
        internal const ushort mDefaultLoginRetryAttempts = 5;   // default is 5 tries
        /// <summary>
        /// 180 falls inside MinPinLife..MaxPinLife (10..365), and the 5-day warning equals
        /// MinPinExpirationWarning.
        /// </summary>
        internal const int mDefaultPinLife = 180;               // default is 180 days
        internal const int mDefaultPinExpirationWarning = 5;    // default is 5 days
        internal const string RegistryPath = @"Software\Quasavel\SecuritySettings";

        // This is the object that controls what the system sees if the restricted/secured security 
        // interface is used.
        private SecurityModel mSystemSecurity;
        public SecurityModel SystemSecurity
        {
            get
            {
                return mSystemSecurity;
            }
            set
            {
                mSystemSecurity = value;
            }
        }

        private uint mMaxLoginAttempts;        
        public uint MaxLoginAttempts
        {
            get
            {
                return mMaxLoginAttempts;
            }
            set
            {
                mMaxLoginAttempts = value;
            }
        }

        private uint mPinExpiresWarning;
        public uint PinExpiresWarning
        {
            get
            {
                return mPinExpiresWarning;
            }
            set
            {
                mPinExpiresWarning = value;
            }
        }

        private uint mPinLife;
        public uint PinLife
        {
            get
            {
                return mPinLife;
            }
            set
            {
                mPinLife = value;
            }
        }

        #endregion		
        /// <summary>
        /// This function will take the current values contained in the security object
        /// and return them in the form of a human readable string.
        /// </summary>
        /// <returns>A humanly useful string about the security settings.</returns>
        public override string ToString()
        {  
            string retVal = string.Empty;
            try
            {                
                // Only the retry count and PIN life are shown. The warning days and security model
                // are left out.
                retVal = String.Format( "Security Settings: Max Retries = {0}, LifeSpan = {1}", mMaxLoginAttempts, mPinLife );
            }
            catch ( Exception )
            {   // Simply allow any exception to go unnoticed and return an empty string
            }
            // Returns an empty string if formatting throws.
            return retVal;
        }
    }
}
