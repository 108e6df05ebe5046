using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Linq;
using System.Xml.Serialization;
using System.Text;
using System.Drawing;
using Quasavel.RENTELIO.Common.FileIO;
using Quasavel.RENTELIO.Common.Printing;
using Quasavel.RENTELIO.Common.StringResources;
using Quasavel.RENTELIO.Common.Security;
using System.Globalization;
using Quasavel.RENTELIO.Utilities.AppConfiguration;

namespace Quasavel.RENTELIO.Common.LoggingModule
{
    /// <summary>
    /// Method log for ML300 runs. It holds the run entries plus the instrument headers, audit data
    /// and plugin version that print above them.
    /// </summary>
    [Serializable()]
    public class ML300MethodLog : MethodLogBase
    {
        private StringResource mStrings;
        private List<ML300LogEntry> mLogEntries;
        private AuditHeaderData mAuditData;
        private string mPluginVersion;
        private ML300HeaderData mML300Header;
        
        /// <summary>
        /// Method name, audit data and plugin version stay unset here; they are filled through
        /// properties.
        /// </summary>
        public ML300MethodLog()
        {
            mStrings = StringDictionary.GetDefaultResource();
            mLogEntries = new List<ML300LogEntry>();
            mML300Header = new ML300HeaderData();

        }

        /// <summary>
        /// Constructor for a new methodlog
        /// </summary>
        /// <param name="methodName"></param>
        /// <param name="pluginVersion"></param>
        /// <param name="ml300Header"></param>
        /// <param name="auditData"></param>
        /// <remarks no="doctest" />
        public ML300MethodLog(string methodName,
            string pluginVersion,
            ML300HeaderData ml300Header,
            AuditHeaderData auditData)
        {

            // pluginVersion is not checked and may be null, in which case the version prints
            // empty.
            if (methodName == null || ml300Header == null || auditData == null)
            {
                throw new NullReferenceException();
            }

            mStrings = StringDictionary.GetDefaultResource();
           mLogEntries = new List<ML300LogEntry>();
            mMethodName = methodName;
            mML300Header = ml300Header;
            mAuditData = auditData;
            // The timestamp is stored as text in the current culture's default format.
            mTimestamp = System.DateTime.Now.ToString();
            mPluginVersion = pluginVersion;
            // A new log stays editable until Save marks it read-only.
            mIsReadOnly = false;
        }

        public override void AddChangedSettingsLogEntry(ILogEntry entry)
        {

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
            // Only ML300LogEntry is accepted; any other ILogEntry throws InvalidCastException.
            mLogEntries.Add((ML300LogEntry)entry);
        }
        /// <summary>
        /// Gets/sets the logged entries list
        /// </summary>
        public List<ML300LogEntry> LogEntries
        {
            get { return mLogEntries; }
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
            // The card counts as present when the configured card path exists as a directory at
            // the time of the call.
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
            // The name is "method - yyyy-MM-dd-HH-mm.hlf" at minute resolution. A save at 14:05
            // ends in "-14-05.hlf", and two saves of the same method within one minute get the
            // same name.
            StringBuilder sbFilename = new StringBuilder();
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
            // The card check comes before the logging settings are read. A missing card throws
            // NoSDCardException even when this method is not set to be logged.
            if (!this.SDCardIsPresent())
            {
                throw new RENTELIOSecurityException.NoSDCardException();
            }

            ILogging logging = Common.Locator.Locator.Find<ILogging>();
            LoggingSettings settings = logging.GetLoggingSettings();

            // check settings
            if (settings.WizardsToLog.Contains(mMethodName) || settings.IsCFR21Part11Required)
            {
                // The log is saved only when the method name is in WizardsToLog or 21 CFR Part 11
                // is required; otherwise nothing is written.
                IRSAFileIOHelper rsaFileServices = new RSAFileIOHelper();
                // gen file name
                mFilename = GenerateFileName(mMethodName);
                // The log is marked read-only before the write, and each Save makes a new file
                // name.
                mIsReadOnly = true;

                // check for directory
                DirectoryInfo directory = new DirectoryInfo(settings.LogDirectory);
                // LogDirectory is joined to the file name by concatenation, so it must end with a
                // path separator.
                if (!directory.Exists)
                {
                    directory.Create();
                }

                // save to file
                rsaFileServices.WriteFileNoOverride<Quasavel.RENTELIO.Common.LoggingModule.ML300MethodLog>(this, settings.LogDirectory +
                                                                     mFilename, 1, "ML300MethodLog");
            }

        }

        /// <summary>
        /// Formats the MethodLog for printing.
        /// </summary>
        /// <returns>List of PrintItemRows that can be printed.</returns>
        public override List<PrintItemRow> FormatForPrinting()
        {
            // One row object is added at every spacer position, so changing it changes all of
            // them.
            PrintItemRow spacer = new PrintItemRow("");

            List<PrintItemRow> outList = new List<PrintItemRow>();

            // Add the method information.
            // Create the header.
            outList.Add(new PrintItemRow(mStrings.GetStringWithStoredCulture("txtMethodInformation"), PrintFormatter.GetCenteredStringFormat(), FontStyle.Bold));
            outList.Add(spacer);

            // Method 
            PrintItemRow methodInfo = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
            methodInfo.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
            // The method name is passed through the string resources, so it prints translated when
            // it is a resource key.
            methodInfo.AddColumnPrintItem(string.Format("{0}: {1}",mStrings.GetStringWithStoredCulture("txtMethodName"), mStrings.GetStringWithStoredCulture(this.mMethodName)), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
            methodInfo.AddColumnPrintItem(string.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("txtMethodVersion"), mPluginVersion), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
            outList.Add(methodInfo);

            

            outList.Add(spacer);
            outList.Add(spacer);

            // Add the instrument information.
            List<PrintItemRow> mlHeaders = mML300Header.FormatForPrinting();
            outList.AddRange(mlHeaders);
            
            outList.Add(spacer);
            outList.Add(spacer);

            // Add the method log items.
            // Add the headers once for the method log items.
            PrintItemRowColumnHeaders headers = CreateColumnHeaders();
            outList.Add(FormatColumnHeaders(headers));

            // Every entry gets the same headers object, so all entries share one column layout.
            foreach (ML300LogEntry entry in this.mLogEntries)
            {
                outList.AddRange(entry.FormatForPrinting(headers));
            }

            return outList;
        }

        /// <summary>
        /// This creates all the column headers that print after the log file header items.
        /// These match the header values in the log csv files that are shown in the UI.
        /// </summary>
        /// <returns>Complete list of headers that all had positions and sizes properly laid out for printing.</returns>
        private PrintItemRowColumnHeaders CreateColumnHeaders()
        {
            // Headers print left to right in the order they are added here. Widths come from
            // LoggedFieldsWidth.
            List<PrintItemColumnHeader> headerList = new List<PrintItemColumnHeader>();

            headerList.Add(new PrintItemColumnHeader(string.Empty, LoggedFieldsWidth.GetFieldWidth(eLoggedFields.Spacer, false), 10));
            headerList.Add(new PrintItemColumnHeader(
                mStrings.GetStringWithStoredCulture("txtStep"),
                LoggedFieldsWidth.GetFieldWidth(eLoggedFields.StepNumber, false),
                3));
            headerList.Add(new PrintItemColumnHeader(
                mStrings.GetStringWithStoredCulture("txtStepType"),
                LoggedFieldsWidth.GetFieldWidth(eLoggedFields.StepType, false),
                12));
            headerList.Add(new PrintItemColumnHeader(
                mStrings.GetStringWithStoredCulture("txtVolumePosition"),
                LoggedFieldsWidth.GetFieldWidth(eLoggedFields.LeftVolumeAndPosition, false),
                7));
            headerList.Add(new PrintItemColumnHeader(
                mStrings.GetStringWithStoredCulture("txtFlowRate"),
                LoggedFieldsWidth.GetFieldWidth(eLoggedFields.LeftSyringeFlowRate, false),
                6));
            headerList.Add(new PrintItemColumnHeader(
                mStrings.GetStringWithStoredCulture("txtTipSize"),
                LoggedFieldsWidth.GetFieldWidth(eLoggedFields.TipSize, false),
                13));
            headerList.Add(new PrintItemColumnHeader(
                mStrings.GetStringWithStoredCulture("txtLiquidClass"),
                LoggedFieldsWidth.GetFieldWidth(eLoggedFields.LiquidClass, false),
                14));
            headerList.Add(new PrintItemColumnHeader(
                mStrings.GetStringWithStoredCulture("txtStartTime"),
                LoggedFieldsWidth.GetFieldWidth(eLoggedFields.StartTime, false),
                2));
            headerList.Add(new PrintItemColumnHeader(
                mStrings.GetStringWithStoredCulture("txtDuration"),
                LoggedFieldsWidth.GetFieldWidth(eLoggedFields.Duration, false),
                1));

            return new PrintItemRowColumnHeaders(headerList);
        }

        /// <summary>
        /// This is the format for the table column headers in the UI.
        /// </summary>
        /// <param name="headers"></param>
        /// <returns></returns>
        private PrintItemRow FormatColumnHeaders(PrintItemRowColumnHeaders headers)
        {
            PrintItemRow headerRow = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Bold);

            // Display the headers
            for (int i = 0; i < headers.Headers.Count; ++i)
            {
                PrintItemColumnHeader header = headers.Headers[i];
                headerRow.AddColumnPrintItem(header.HeaderText, header.HeaderSize);
            }

            return headerRow;
        }

        private DateTime ParseDateTime(string pDateTimeAsString)
        {
            // Parsing with en-US gives the same result whatever the machine culture is. Input that
            // en-US cannot read throws FormatException.
            IFormatProvider culture = new CultureInfo("en-US", true);
            DateTime dateAndTimeVal = DateTime.Parse(pDateTimeAsString, culture);
            return dateAndTimeVal;
        }

        protected override int GetLoggedEntriesCount()
        {
            // Counts only the run entries held in mLogEntries.
            return mLogEntries.Count;
        }
    }
}
