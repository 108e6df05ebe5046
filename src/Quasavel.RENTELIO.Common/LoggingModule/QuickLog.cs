/*
 * Records a method run as a list of QuickLogEntry items together with its name, plugin version,
 * instrument header and audit data, then prints or saves it. AddLogEntry and
 * AddChangedSettingsLogEntry both cast to QuickLogEntry and append to the same list, while syringe
 * movement entries are dropped. Save first requires the external SD card directory to exist. It
 * then writes only when the logging settings list this method name or IsCFR21Part11Required is
 * set, marking the log read-only and naming the file after the method and the current minute. The
 * base class splits the rows from FormatForPrinting into pages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Quasavel.RENTELIO.Common.Locator;
using Quasavel.RENTELIO.Common.Printing;
using Quasavel.RENTELIO.Common.Security;
using Quasavel.RENTELIO.Common.StringResources;
using System.Drawing;
using Quasavel.RENTELIO.Common.FileIO;
using Quasavel.RENTELIO.Utilities.AppConfiguration;

namespace Quasavel.RENTELIO.Common.LoggingModule
{
    /// <summary>
    /// Besides its own fields, this class fills the base fields mMethodName, mTimestamp, mFilename
    /// and mIsReadOnly from its constructor and from Save.
    /// </summary>
    [Serializable()]
    public class QuickLog : MethodLogBase
    {
        /// <summary>
        /// Taken from StringDictionary.GetDefaultResource, which returns whatever default is
        /// registered at construction time, possibly null.
        /// </summary>
        private StringResource mStrings;
        private AuditHeaderData mAuditData;
        private string mPluginVersion;
        private ML300HeaderData mML300Header;
        

        /// <summary>
        /// One list serves both general and changed-settings entries, so printing shows them in the
        /// order they were added, and GetLoggedEntriesCount reports its size.
        /// </summary>
        public List<QuickLogEntry> LogEntries { get; set; }

        /// <summary>
        /// Leaves the method name, audit data and plugin version null and gives an empty header, so
        /// an object read back from XML gets its values through the setters.
        /// </summary>
        public QuickLog()
        {
            LogEntries = new List<QuickLogEntry>();
            mStrings = StringDictionary.GetDefaultResource();
            mML300Header = new ML300HeaderData();
        }

        /// <summary>
        /// This is a cast, not a check: an entry of another ILogEntry type throws
        /// InvalidCastException, and a null entry is stored as null, which FormatForPrinting later
        /// dereferences.
        /// </summary>
        public override void AddChangedSettingsLogEntry(ILogEntry entry)
        {
            LogEntries.Add((QuickLogEntry)entry);
        }

        /// <summary>
        /// Adds a syringe motion entry to this method.
        /// </summary>
        /// <param name="entry"></param>
        public override void AddSyringeMovementLogEntry(ILogEntry entry)
        {
        }
        public override void AddLogEntry(ILogEntry entry)
        {
            LogEntries.Add((QuickLogEntry)entry);
        }

        /// <summary>
        /// pluginVersion may be null. The other three arguments must not be, or
        /// NullReferenceException is thrown before any field is set.
        /// </summary>
        public QuickLog(string methodName,
            string pluginVersion,
            ML300HeaderData ml300Header,
            AuditHeaderData auditData)
        {
            if (methodName == null || ml300Header == null || auditData == null)
            {
                throw new NullReferenceException();
            }

            mStrings = StringDictionary.GetDefaultResource();
            LogEntries = new List<QuickLogEntry>();
            mMethodName = methodName;
            mML300Header = ml300Header;
            mAuditData = auditData;
            // The timestamp is local time rendered in the current culture's format, taken once at
            // construction rather than at save time.
            mTimestamp = System.DateTime.Now.ToString();
            mPluginVersion = pluginVersion;
            // A new log starts writable; Save sets this to true just before writing.
            mIsReadOnly = false;
        }

        /// <summary>
        /// Formats the QuickLog for printing.
        /// </summary>
        /// <returns>List of PrintItemRows that can be printed.</returns>
        public override List<PrintItemRow> FormatForPrinting()
        {
            PrintItemRow spacer = new PrintItemRow("");

            List<PrintItemRow> outList = new List<PrintItemRow>();

            // Add the method information.
            // Create the header.
            outList.Add(new PrintItemRow(mStrings.GetStringWithStoredCulture("txtMethodInformation"), PrintFormatter.GetCenteredStringFormat(), FontStyle.Bold));
            outList.Add(spacer);

            // Method 
            PrintItemRow methodInfo = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
            // The empty first column of RECTANGLE_WIDTH_SPACER width indents the name and version
            // columns.
            methodInfo.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
            // The method name is passed as a lookup key to the string resource rather than printed
            // directly.
            methodInfo.AddColumnPrintItem(string.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("txtMethodName"), mStrings.GetStringWithStoredCulture(this.mMethodName)), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
            methodInfo.AddColumnPrintItem(string.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("txtMethodVersion"), mPluginVersion), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
            outList.Add(methodInfo);

            outList.Add(spacer);

            // Only the method block and the entries are printed; the instrument header and audit
            // data held here are not part of the output. Each entry gets null for column headers
            // and is followed by a spacer. With no entries, the output ends after the method row
            // and one spacer.
            foreach (QuickLogEntry entry in this.LogEntries)
            {
                outList.AddRange(entry.FormatForPrinting(null));
                outList.Add(spacer);
            }

            return outList;
        }

        
        /// <summary>
        /// Gets/sets the audit data for this method
        /// </summary>
        public AuditHeaderData AuditData
        {
            get { return mAuditData; }
            set { mAuditData = value; }
        }
        /// <summary>
        /// Retrieves/updates the plugin version when this log was recorded
        /// </summary>
        [XmlAttribute("pluginVer")]
        public string PluginVersion
        {
            get { return mPluginVersion; }
            set { mPluginVersion = value; }
        }
        /// <summary>
        /// Gets/sets the ml300 headers for this method;
        /// </summary>
        public ML300HeaderData ML300Headers
        {
            get { return mML300Header; }
            set { mML300Header = value; }
        }

        /// <summary>
        /// Tests to see if SDCard is present
        /// </summary>
        /// <returns></returns>
        private bool SDCardIsPresent()
        {
            // The card counts as present when the configured ExternalSDCardPath directory exists,
            // and the configuration is looked up through the locator on every call.
            System.IO.DirectoryInfo directory = new System.IO.DirectoryInfo(Common.Locator.Locator.Find<IAppConfiguration>().ExternalSDCardPath);
            return directory.Exists;
        }
        /// <summary>
        /// Generates its file name.
        /// </summary>
        /// <param name="pMethodName"></param>
        /// <returns></returns>
        private string GenerateFileName(string pMethodName)
        {
            StringBuilder sbFilename = new StringBuilder();
            // For a method "Dilute" saved at 14:05, the name is "Dilute - ", then year-month-day,
            // then "-14-05.hlf". Two saves of one method within the same minute produce the same
            // name.
            sbFilename.Append(pMethodName);
            sbFilename.Append(" - ");
            sbFilename.Append(System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm"));
            sbFilename.Append(".hlf");
            return sbFilename.ToString();
        }

        /// <summary>
        /// Saves this methodlog information 
        /// </summary>
        public override void Save()
        {
            // Throws before reading any settings, so nothing is written and mFilename keeps its
            // old value when the card is missing.
            if (!this.SDCardIsPresent())
            {
                throw new RENTELIOSecurityException.NoSDCardException();
            }

            ILogging logging = Common.Locator.Locator.Find<ILogging>();
            LoggingSettings settings = logging.GetLoggingSettings();

            // check settings
            if (settings.WizardsToLog.Contains(mMethodName) || settings.IsCFR21Part11Required)
            {
                IRSAFileIOHelper rsaFileServices = new RSAFileIOHelper();
                // gen file name
                mFilename = GenerateFileName(mMethodName);
                // Set before the write, so it stays true even if the write then throws.
                mIsReadOnly = true;

                // check for directory
                DirectoryInfo directory = new DirectoryInfo(settings.LogDirectory);
                if (!directory.Exists)
                {
                    // DirectoryInfo.Create also creates any missing parent directories.
                    directory.Create();
                }

                // save to file
                rsaFileServices.WriteFileNoOverride<QuickLog>(this, settings.LogDirectory +
                                                                     mFilename, 1, "QuickLog");
            }

        }

        /// <summary>
        /// Counts both general and changed-settings entries, because they share one list.
        /// </summary>
        protected override int GetLoggedEntriesCount()
        {
            return LogEntries.Count;
        }
    }
}
