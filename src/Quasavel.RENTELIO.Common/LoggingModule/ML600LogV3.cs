using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Quasavel.RENTELIO.Common;
using Quasavel.RENTELIO.Common.Printing;
using Quasavel.RENTELIO.Common.FileIO;
using Quasavel.RENTELIO.Common.Locator;
using Quasavel.RENTELIO.Common.StringResources;
using Quasavel.RENTELIO.Common.EventManager;

using Quasavel.RENTELIO.Utilities.AppConfiguration;
using Quasavel.RENTELIO.Utilities.CeExtensions;

namespace Quasavel.RENTELIO.Common.LoggingModule
{
    /// <summary>
    /// ML600's version 3 log file
    /// </summary>
    [System.Serializable]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Quasavel.RENTELIO.Common.LoggingModule.ML600MethodLog))]
    public class ML600LogV3 : ML600LogV2
    {
        #region Constructors

        /// <summary>
        /// Constructor, takes log title, and common log information
        /// </summary>
        /// <param name="title">log's title</param>
        /// <param name="user">user header object</param>
        /// <param name="controller">controller header object</param>
        /// <param name="audit">audit header object</param>
        public ML600LogV3(string title, UserHeaderData user,
            ControllerHeaderData controller, AuditHeaderData audit)
            : base(title, user, controller, audit)
        {
            // Both constructors set this tag, and it is passed as the file type when the log is
            // written.
            strLogVersion = "ML600LogV3";
        }

        /// <summary>
        /// Basic Constructor, do not use if possible
        /// </summary>
        public ML600LogV3()
        {
            strLogVersion = "ML600LogV3";
        }
        #endregion Constructors

        /// <summary>
        /// Save the log file again.  Required for the few cases where log files must
        /// be updated after creation.
        /// </summary>            
        public override void ReSave()
        {
            // On CE platform check if SD card is available and accesible 
            IAppConfiguration appConfig = Locator.Locator.Find<IAppConfiguration>();
            appConfig.ExternalSDCardPath.VerifyRemovableMediaState();
            
            // Unlike Save, there is no WizardsToLog or CFR 21 Part 11 check here, so ReSave always
            // writes.
            LoggingSettings settings = Locator.Locator.Find<ILogging>().GetLoggingSettings();
            IRSAFileIOHelper fileIO = new RSAFileIOHelper();
            // Set before the write, so the object is read-only whether or not the write succeeds.
            mIsReadOnly = true;

            // Check to make sure the directory to save to exists
            DirectoryInfo dirInfo = new DirectoryInfo(settings.LogDirectory);
            if (!dirInfo.Exists)
            {
                dirInfo.Create();
            }

            // This reuses mFilename from an earlier Save, so Save must have run first. The path is
            // plain concatenation, so LogDirectory needs a trailing separator: "Logs\" + "a.xml"
            // gives "Logs\a.xml".
            fileIO.WriteFile<ML600LogV3>(this, settings.LogDirectory + mFilename, 1, strLogVersion);
        }

        /// <summary>
        /// Save the log file.  Checks to see if this log should be saved (wizard in list) and
        /// saves the file appropriately.  Does nothing if the log shouldn't be saved.
        /// </summary>        
        public override void Save()
        {
            // Resolved up front, but used only when the log is actually saved.
            IAppConfiguration appConfig = Locator.Locator.Find<IAppConfiguration>();

            LoggingSettings settings = Locator.Locator.Find<ILogging>().GetLoggingSettings();
            // If neither condition holds, nothing is written and mFilename keeps its previous
            // value.
            if (settings.WizardsToLog.Contains(mTitle) || settings.IsCFR21Part11Required)
            {
                // On CE platform check if SD card is available and accesible 
                appConfig.ExternalSDCardPath.VerifyRemovableMediaState();
                
                IRSAFileIOHelper fileIO = new RSAFileIOHelper();

                // Set the filename on save
                mFilename = GenerateFileName(mTitle);
                // Set before the write, so the flag is already true when this object is passed to
                // WriteFileNoOverride.
                mIsReadOnly = true;

                // Check to make sure the directory to save to exists
                DirectoryInfo dirInfo = new DirectoryInfo(settings.LogDirectory);
                if (!dirInfo.Exists)
                {
                    dirInfo.Create();
                }

                fileIO.WriteFileNoOverride<ML600LogV3>(this, settings.LogDirectory + mFilename, 1, strLogVersion);
            }
        }
    }
}
