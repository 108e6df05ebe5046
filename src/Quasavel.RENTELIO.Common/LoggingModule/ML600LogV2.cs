using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Quasavel.RENTELIO.Common.Printing;

namespace Quasavel.RENTELIO.Common.LoggingModule
{
    /// <summary>
    /// ML600's version of the version 2 log file
    /// </summary>
    [Serializable()]
    [XmlInclude(typeof(ML600MethodLog))]
    public class ML600LogV2 : LogV2
    {
        /// <summary>
        /// The file type the log is saved as
        /// </summary>
        protected string strLogVersion = "ML600LogV2";

        #region Constructors

        /// <summary>
        /// Constructor, takes log title, and common log information
        /// </summary>
        /// <param name="title">log's title</param>
        /// <param name="user">user header object</param>
        /// <param name="controller">controller header object</param>
        /// <param name="audit">audit header object</param>
        public ML600LogV2(string title, UserHeaderData user,
            ControllerHeaderData controller, AuditHeaderData audit)
            : base(title, user, controller, audit)
        {
        }

        /// <summary>
        /// Basic Constructor, do not use if possible
        /// </summary>
        public ML600LogV2()
        {
        }
        #endregion Constructors

        /// <summary>
        /// Format the log into an appropriate format for printing
        /// </summary>
        public override List<PrintItemPage> FormatForPrinting()
        {
            // Pump headers are printed once, after all the method logs, so they are not repeated
            // inside each log's section.
            List<PrintItemRow> lRows = new List<PrintItemRow>();
            // This stays null when there are no method logs, and then no pump header section is
            // printed.
            List<ML600HeaderData> lML600Headers = null;

            for (int x = 0; x < mMethodLogs.Count; x++)
            {
                // This throws InvalidCastException if any method log is not an ML600MethodLog.
                ML600MethodLog lML600Log = (ML600MethodLog)mMethodLogs[x];
                lRows.Add(new PrintItemRow(""));
                lRows.AddRange(lML600Log.FormatForPrinting());

                //don't put this line on the last method log
                if (x < mMethodLogs.Count - 1)
                {
                    lRows.Add(new PrintItemRow(""));
                    lRows.Add(new PrintItemRow(PrintFormatter.DrawDashedLine()));
                }
                // This is overwritten on every pass, so only the headers of the last method log
                // are printed. Their headers are assumed to match across logs.
                lML600Headers = lML600Log.ML600Headers;
            }

            // we want the pump headers at the end of the log
            if (lML600Headers != null)
            {
                foreach (ML600HeaderData lHeader in lML600Headers)
                {
                    lRows.AddRange(lHeader.FormatForPrinting());
                }
            }

            return FormatPages("Quasavel MicroLab 600 Log", lRows);
        }

        /// <summary>
        /// Save the log file again.  Required for the few cases where log files must
        /// be updated after creation.
        /// </summary>
        public override void ReSave()
        {
            // The name is only generated when none exists, so a log that was already saved is
            // rewritten under the same file name.
            if (String.IsNullOrEmpty(mFilename))
            {
                mFilename = GenerateFileName(mTitle);
            }
            // Unlike Save, this does not check WizardsToLog or the Part 11 setting. It always
            // writes.
            WriteLog<ML600LogV2>(this, strLogVersion, false);
        }

        /// <summary>
        /// Save the log file.  Checks to see if this log should be saved (wizard in list) and
        /// saves the file appropriately.  Does nothing if the log shouldn't be saved.
        /// </summary>
        public override void Save()
        {
            LoggingSettings settings = Locator.Locator.Find<ILogging>().GetLoggingSettings();
            // The log is saved only if its title is listed in WizardsToLog, or if 21 CFR Part 11
            // logging is required. Otherwise nothing is written and the file name stays unchanged.
            if (settings.WizardsToLog.Contains(mTitle) || settings.IsCFR21Part11Required)
            {
                // Each Save picks a fresh time-stamped name, so saving twice can produce two
                // files.
                mFilename = GenerateFileName(mTitle);
                WriteLog<ML600LogV2>(this, strLogVersion, true);
            }
        }

        /// <summary>
        /// Add the method log - doesn't add log if log is empty.
        /// </summary>
        /// <param name="pLog">Log to add.</param>
        public override void AddMethodLog(MethodLogBase pLog)
        {
            // A null pLog throws NullReferenceException, and a non-ML600 log throws
            // InvalidCastException. Logs with no entries are dropped so that empty sections are
            // never printed. Nothing is added while mMethodLogs is null.
            if (mMethodLogs != null && ((ML600MethodLog)pLog).LogEntries.Count > 0)
            {
                mMethodLogs.Add(pLog);
            }
        }
    }
}
