/*
 * Keeps the record of one ML600 method: its step entries in the order added, one header per pump,
 * the audit data and the plugin version. Save writes this record as a signed file in the log
 * directory. It writes only when the method is in the wizard list or CFR 21 Part 11 is required.
 * FormatForPrinting builds rows with the method information and one bold header row taken from the
 * logged fields. It then hands each entry the same column headers, so every step lines up under
 * them. ML600LogV2 joins these rows for all its method logs and adds the pump headers at the end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Quasavel.RENTELIO.Common.FileIO;
using Quasavel.RENTELIO.Common.Printing;
using Quasavel.RENTELIO.Common.StringResources;
using Quasavel.RENTELIO.Utilities.AppConfiguration;
using Quasavel.RENTELIO.Utilities.CeExtensions;

namespace Quasavel.RENTELIO.Common.LoggingModule
{
    /// <summary>
    /// The log of one ML600 method: a log entry for each step, with the information of each pump.
    /// </summary>
    [Serializable()]
    public class ML600MethodLog : MethodLogBase
    {
        /// <summary>
        /// The strings are taken from the default resource when the object is built, so a default
        /// must already be registered in StringDictionary.
        /// </summary>
        private StringResource mStrings;
        private List<ML600LogEntry> mLogEntries;
        private AuditHeaderData mAuditData;
        private string mPluginVersion;
        /// <summary>
        /// The number of headers decides the column widths: more than one header selects the
        /// multiple-pump widths.
        /// </summary>
        private List<ML600HeaderData> mML600Headers;

        /// <summary>
        /// The lists start empty so that AddLogEntry and printing work. The method name, the audit
        /// data and the plugin version stay unset until assigned.
        /// </summary>
        public ML600MethodLog()
        {
            mStrings = StringDictionary.GetDefaultResource();
            mLogEntries = new List<ML600LogEntry>();
            mML600Headers = new List<ML600HeaderData>();
        }

        /// <summary>
        /// Constructor for a new methodlog
        /// </summary>
        /// <param name="methodName"></param>
        /// <param name="pluginVersion"></param>
        /// <param name="ml600Headers">One header for each pump</param>
        /// <param name="auditData"></param>
        public ML600MethodLog(string methodName,
            string pluginVersion,
            List<ML600HeaderData> ml600Headers,
            AuditHeaderData auditData)
        {
            // The plugin version is not checked and may be null; it then prints empty after the
            // version label.
            if (methodName == null || ml600Headers == null || auditData == null)
            {
                throw new NullReferenceException();
            }

            mStrings = StringDictionary.GetDefaultResource();
            mLogEntries = new List<ML600LogEntry>();
            mMethodName = methodName;
            mML600Headers = ml600Headers;
            mAuditData = auditData;
            // The timestamp uses the current culture's default date format.
            mTimestamp = System.DateTime.Now.ToString();
            mPluginVersion = pluginVersion;
            mIsReadOnly = false;
        }

        public override void AddLogEntry(ILogEntry entry)
        {
            // The cast throws InvalidCastException for any entry that is not an ML600LogEntry.
            mLogEntries.Add((ML600LogEntry)entry);
        }

        /// <summary>
        /// Gets/sets the logged entries list
        /// </summary>
        public List<ML600LogEntry> LogEntries
        {
            get { return mLogEntries; }
            // Setting null here makes AddLogEntry, printing and the entry count throw.
            set { mLogEntries = value; }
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
        /// Gets/sets the headers of the pumps, one for each pump
        /// </summary>
        public List<ML600HeaderData> ML600Headers
        {
            get { return mML600Headers; }
            set { mML600Headers = value; }
        }

        /// <summary>
        /// Saves this methodlog information
        /// </summary>
        public override void Save()
        {
            // The SD card state is checked before the settings, so the check runs even when
            // nothing is saved.
            Common.Locator.Locator.Find<IAppConfiguration>().ExternalSDCardPath.VerifyRemovableMediaState();

            LoggingSettings settings = Common.Locator.Locator.Find<ILogging>().GetLoggingSettings();

            // check settings
            if (settings.WizardsToLog.Contains(mMethodName) || settings.IsCFR21Part11Required)
            {
                IRSAFileIOHelper rsaFileServices = new RSAFileIOHelper();
                // The name has only minute resolution, so two saves of one method within a minute
                // give the same path, which is then written with WriteFileNoOverride.
                // LogV2.GenerateFileName adds seconds.
                mFilename = new StringBuilder(mMethodName).Append(" - ")
                    .Append(System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm")).Append(".hlf").ToString();
                // The record is marked read-only before the write is attempted.
                mIsReadOnly = true;

                // check for directory
                DirectoryInfo directory = new DirectoryInfo(settings.LogDirectory);
                if (!directory.Exists)
                {
                    directory.Create();
                }

                // The path is a plain concatenation, so LogDirectory must end in a separator;
                // "ML600MethodLog" is the file type stored in the file.
                rsaFileServices.WriteFileNoOverride<ML600MethodLog>(this, settings.LogDirectory + mFilename, 1, "ML600MethodLog");
            }
        }

        /// <summary>
        /// Formats the MethodLog for printing.
        /// </summary>
        /// <returns>List of PrintItemRows that can be printed.</returns>
        public override List<PrintItemRow> FormatForPrinting()
        {
            List<PrintItemRow> outList = new List<PrintItemRow>();

            // Add the method information.
            outList.Add(new PrintItemRow(mStrings.GetStringWithStoredCulture("txtMethodInformation"), PrintFormatter.GetCenteredStringFormat(), FontStyle.Bold));
            outList.Add(new PrintItemRow(""));

            // The empty first column indents the method line by the spacer width.
            PrintItemRow methodInfo = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
            methodInfo.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
            methodInfo.AddColumnPrintItem(string.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("txtMethodName"), mStrings.GetStringWithStoredCulture(this.mMethodName)), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
            methodInfo.AddColumnPrintItem(string.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("txtMethodVersion"), mPluginVersion), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
            outList.Add(methodInfo);

            outList.Add(new PrintItemRow(""));
            outList.Add(new PrintItemRow(""));

            // Add the headers once for the method log items, from the fields that were logged.
            bool lMultiplePumps = mML600Headers.Count > 1;
            // headerList keeps the instructional text header, but headerRow does not.
            // ML600LogEntry finds that header by its HeaderKey and prints the text on its own row.
            List<PrintItemColumnHeader> headerList = new List<PrintItemColumnHeader>();
            PrintItemRow headerRow = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Bold);
            foreach (eLoggedFields field in mLoggedFields)
            {
                int lWidth = LoggedFieldsWidth.GetFieldWidth(field, lMultiplePumps);
                // A field whose width is zero or less is left out of both lists, so no entry
                // prints it.
                if (lWidth > 0)
                {
                    // The enum value is stored as HeaderKey, and ML600LogEntry compares it against
                    // eLoggedFields to tell step fields from pump fields.
                    PrintItemColumnHeader header = new PrintItemColumnHeader(GetFieldHeaderText(field), lWidth, (int)field);
                    headerList.Add(header);
                    // the instructional text prints on its own row
                    if (field != eLoggedFields.InstructionalText)
                    {
                        headerRow.AddColumnPrintItem(header.HeaderText, header.HeaderSize);
                    }
                }
            }
            outList.Add(headerRow);

            // The same headers go to every entry, so all step rows share one column layout.
            PrintItemRowColumnHeaders headers = new PrintItemRowColumnHeaders(headerList);
            foreach (ML600LogEntry entry in mLogEntries)
            {
                outList.AddRange(entry.FormatForPrinting(headers));
            }

            return outList;
        }

        /// <summary>
        /// Returns the column header text of a logged field.
        /// </summary>
        private string GetFieldHeaderText(eLoggedFields pField)
        {
            switch (pField)
            {
                case eLoggedFields.PumpID:
                    return mStrings.GetStringWithStoredCulture("PumpId");
                case eLoggedFields.StepNumber:
                    return mStrings.GetStringWithStoredCulture("txtStep");
                case eLoggedFields.StartTime:
                    return mStrings.GetStringWithStoredCulture("txtStartTime");
                case eLoggedFields.Duration:
                    return mStrings.GetStringWithStoredCulture("txtDuration");
                case eLoggedFields.Trigger:
                    return mStrings.GetStringWithStoredCulture("txtTrigger");
                case eLoggedFields.TTLOutput:
                    return mStrings.GetStringWithStoredCulture("txtTTLOutput");
                case eLoggedFields.LeftSyringeFlowRate:
                    // The header is joined from two strings, for example the translations of
                    // "Left" and "txtFlowRate" separated by a space.
                    return string.Format("{0} {1}", mStrings.GetStringWithStoredCulture("Left"), mStrings.GetStringWithStoredCulture("txtFlowRate"));
                case eLoggedFields.LeftVolumeAndPosition:
                    return string.Format("{0} {1}", mStrings.GetStringWithStoredCulture("Left"), mStrings.GetStringWithStoredCulture("txtVolumePosition"));
                case eLoggedFields.RightSyringeFlowRate:
                    return string.Format("{0} {1}", mStrings.GetStringWithStoredCulture("Right"), mStrings.GetStringWithStoredCulture("txtFlowRate"));
                case eLoggedFields.RightVolumeAndPosition:
                    return string.Format("{0} {1}", mStrings.GetStringWithStoredCulture("Right"), mStrings.GetStringWithStoredCulture("txtVolumePosition"));
                case eLoggedFields.InstructionalText:
                    return mStrings.GetStringWithStoredCulture("txtInstruction");
                // Any field not listed here gets an empty header text, though it still gets a
                // column if its width is positive.
                default:
                    return string.Empty;
            }
        }

        protected override int GetLoggedEntriesCount()
        {
            // The count is the number of entries held; it is 2 after the example's two AddLogEntry
            // calls.
            return mLogEntries.Count;
        }
    }
}
