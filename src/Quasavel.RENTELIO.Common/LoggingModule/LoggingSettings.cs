/*
 * Holds serializable logging options, each a plain get/set property over a private field, with
 * defaults filled in by the constructor and two constants naming a registry path and a settings
 * file.
 */
using System;
using System.Collections.Generic;
using Quasavel.RENTELIO.Common.FileIO;
using Quasavel.RENTELIO.Common.LoggingModule;
using Quasavel.RENTELIO.Utilities;
using Microsoft.Win32;

namespace Quasavel.RENTELIO.Common.LoggingModule
{   
    [Serializable]
    public class LoggingSettings
    {
        #region Constants
        /// <summary>
        /// Internal, so only code in this assembly can use the registry path; the doubled
        /// backslashes are C# escapes for single separators.
        /// </summary>
        internal const string RegistryPath = "Software\\Quasavel\\LoggingSettings";
        public const string LoggingSettingsFile = "Logging.dat";
        #endregion

        #region Fields
        private bool mIsCFR21Part11Required;
        /// <summary>
        /// Starts at 1 through this initializer; the constructor does not set it, so a new instance
        /// reports version 1 until it is changed.
        /// </summary>
        private uint mVersion = 1;
        private bool mLinkedMethodOrderEnforcement; 
        private List<string> mWizardsToLog;
        private string mControllerName;
        private string mLogDirectory;
        private string mCurrentProtocol;

        #endregion

        #region Properties
        /// <summary>
        /// Is CFR21 Part11 required?
        /// </summary>
        public bool IsCFR21Part11Required
        {
            get { return mIsCFR21Part11Required; }
            set { mIsCFR21Part11Required = value; }
        }

        /// <summary>
        /// Version number.
        /// </summary>
        public uint Version
        {
            get { return mVersion; }
            set { mVersion = value; }
        }

        /// <summary>
        /// Is Linked Method Order Enforcement required?
        /// </summary>
        public bool LinkedMethodOrderEnforcement
        {
            get { return mLinkedMethodOrderEnforcement; }
            set { mLinkedMethodOrderEnforcement = value; }

        }

        /// <summary>
        /// List of wizards to automatically log
        /// </summary>
        public List<string> WizardsToLog
        {
            // The constructor starts this as an empty list, but the setter accepts any value,
            // including null.
            get { return mWizardsToLog; }
            set { mWizardsToLog = value; }
        }

        /// <summary>
        /// Name of the controller.
        /// </summary>

        public string ControllerName
        {
            get { return mControllerName; }
            set { mControllerName = value; }
        }

        /// <summary>
        /// controller log directory
        /// </summary>
        public string LogDirectory
        {
            get { return mLogDirectory; }
            set { mLogDirectory = value; }
        }

        /// <summary>
        /// Current protocol
        /// </summary>
        public string CurrentProtocol
        {
            get { return mCurrentProtocol; }
            set { mCurrentProtocol = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Sets every option except Version to a fixed default: both flags off, no wizards listed,
        /// and fixed controller, directory and protocol names.
        /// </summary>
        public LoggingSettings()
        {
            //initialize all of our stuff.
            mWizardsToLog = new List<string>();
            mIsCFR21Part11Required = false;
            mLinkedMethodOrderEnforcement = false;
            // Verbatim string, so the backslashes are literal; the path begins and ends with a
            // separator.
            mLogDirectory = @"\PRIMARY2\MethodLogs\";
            mControllerName = "Default";
            mCurrentProtocol = "PCL3";
        }
        #endregion
    }
}
