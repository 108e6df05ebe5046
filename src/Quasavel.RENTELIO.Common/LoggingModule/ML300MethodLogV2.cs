/*
 * Collects ML300 log entries for one method run, renders them as print rows under a
 * method-information heading, and writes the whole object to a log file. Entry adds are cast to
 * ML300LogEntry, syringe movement entries are dropped, and GetLoggedEntriesCount reports the list
 * size. Save first requires the configured external SD card directory to exist. It then writes
 * only when the logging settings name this method in WizardsToLog or IsCFR21Part11Required is set,
 * generating a minute-stamped file name and marking the log read-only.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Quasavel.RENTELIO.Common.FileIO;
using Quasavel.RENTELIO.Common.Locator;
using Quasavel.RENTELIO.Common.Printing;
using static Quasavel.RENTELIO.Common.Security.RENTELIOSecurityException;
using Quasavel.RENTELIO.Common.StringResources;
using Quasavel.RENTELIO.Utilities.AppConfiguration;

namespace Quasavel.RENTELIO.Common.LoggingModule
{
    [Serializable]
    public class ML300MethodLogV2 : MethodLogBase
    {
        /// <summary>
        /// Localised text source for the print headings; it is also used to translate the method
        /// name itself.
        /// </summary>
        private StringResource mStrings;

        private AuditHeaderData mAuditData;
        private String mPluginVersion;
        public List<ML300LogEntry> LogEntries { get; set; }

        private ML300HeaderData mML300Header;

        /// <summary>
        /// Leaves the method name, audit data and plugin version unset; only the entry list, the
        /// strings and an empty ML300 header are created.
        /// </summary>
        public ML300MethodLogV2()
        {
            LogEntries = new List<ML300LogEntry>();
            mStrings = StringDictionary.GetDefaultResource();
            mML300Header = new ML300HeaderData();
        }

        public override void AddChangedSettingsLogEntry(ILogEntry entry)
        {
            // The cast throws InvalidCastException for any entry that is not an ML300LogEntry. A
            // null entry passes the cast and is stored.
            LogEntries.Add((ML300LogEntry)entry);
        }

        public override void AddSyringeMovementLogEntry(ILogEntry entry)
        {
            // Do nothing. We don't want syringe movements in the V2 logs.
        }

        public override void AddLogEntry(ILogEntry entry)
        {
            LogEntries.Add((ML300LogEntry)entry);
        }

        public ML300MethodLogV2(String methodName, String pluginVersion, ML300HeaderData ml300Header, AuditHeaderData auditData)
        {
            // Method name, header and audit data are required, while the plugin version may be
            // null. A missing required value throws NullReferenceException.
            if (methodName == null || ml300Header == null || auditData == null)
            {
                throw new NullReferenceException();
            }
            mStrings = StringDictionary.GetDefaultResource();
            LogEntries = new List<ML300LogEntry>();
            mMethodName = methodName;
            mML300Header = ml300Header;
            mAuditData = auditData;
            // The creation time is stored as text in the current culture's default format.
            mTimestamp = DateTime.Now.ToString();
            mPluginVersion = pluginVersion;
            // The log starts writable; Save sets the flag only once it decides to write.
            mIsReadOnly = false;
        }

        public override List<PrintItemRow> FormatForPrinting()
        {
            List<PrintItemRow> retVal = new List<PrintItemRow>();
            retVal.Add(new PrintItemRow(mStrings.GetStringWithStoredCulture("txtMethodInformation"), PrintFormatter.GetCenteredStringFormat(), FontStyle.Bold));
            retVal.Add(new PrintItemRow(""));

            PrintItemRow row1 = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
            row1.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
            // mMethodName is passed as a resource key, so the printed name is whatever the string
            // resource returns for it, not the raw name.
            row1.AddColumnPrintItem(String.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("txtMethodName"), mStrings.GetStringWithStoredCulture(mMethodName)), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
            row1.AddColumnPrintItem(String.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("txtMethodVersion"), PluginVersion), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
            retVal.Add(row1);
            retVal.Add(new PrintItemRow(""));

            // Add the log entries.
            foreach (ML300LogEntry entry in LogEntries)
            {
                // Each entry contributes its own rows, followed by a blank spacer row.
                retVal.AddRange(entry.FormatForPrinting(null));
                retVal.Add(new PrintItemRow(""));
            }


            return retVal;
        }

        #region Properties
        public AuditHeaderData AuditData
        {
            get { return mAuditData; }
            set { mAuditData = value; }
        }

        [XmlAttribute("pluginVer")]
        public String PluginVersion
        {
            get { return mPluginVersion; }
            set { mPluginVersion = value; }
        }

        public ML300HeaderData ML300Headers
        {
            get { return mML300Header; }
            set { mML300Header = value; }
        }
        #endregion

        private bool SDCardIsPresent()
        {
            // The configured ExternalSDCardPath counts as present only when that directory exists
            // at call time.
            DirectoryInfo directory = new DirectoryInfo(Locator.Locator.Find<IAppConfiguration>().ExternalSDCardPath);
            return directory.Exists;
        }

        private string GenerateFileName(string pMethodName)
        {
            StringBuilder stringBuilder = new StringBuilder();
            
            stringBuilder.Append(pMethodName);
            stringBuilder.Append(" - ");
            // The stamp has minute resolution, giving a name of the form "Method -
            // yyyy-MM-dd-HH-mm.hlf". Two saves of the same method within one minute therefore
            // generate the same name.
            stringBuilder.Append(DateTime.Now.ToString("yyyy-MM-dd-HH-mm"));
            stringBuilder.Append(".hlf");

            return stringBuilder.ToString();
        }

        public override void Save()
        {
            // This runs before the logging settings are read, so a missing SD card throws
            // NoSDCardException even when this method would not be logged.
            if (!SDCardIsPresent())
            {
                throw new NoSDCardException();
            }
            // Check to see if need to log
            LoggingSettings logSettings = Locator.Locator.Find<ILogging>().GetLoggingSettings();
            // When neither condition holds, Save returns without setting a file name or the
            // read-only flag.
            if (logSettings.WizardsToLog.Contains(mMethodName) || logSettings.IsCFR21Part11Required)
            {
                IRSAFileIOHelper fileIOHelper = new RSAFileIOHelper();

                mFilename = GenerateFileName(mMethodName);

                // The flag is set before the write, so this instance is read-only even if the
                // write below throws.
                mIsReadOnly = true;
                // Ensure directory exist
                DirectoryInfo directory = new DirectoryInfo(logSettings.LogDirectory);
                if (!directory.Exists)
                {
                    directory.Create();
                }
                // The path is built by plain concatenation, so LogDirectory must end with a
                // directory separator for the file to land inside it.
                fileIOHelper.WriteFileNoOverride(this, logSettings.LogDirectory + mFilename, 1, "ML300MethodLog");
            }
        }

        protected override int GetLoggedEntriesCount()
        {
            return LogEntries.Count;
        }
    }
}
