using System;
using System.Collections.Generic;
using System.Linq;
using Quasavel.RENTELIO.Common.Printing;
using Quasavel.RENTELIO.Common.StringResources;

namespace Quasavel.RENTELIO.Common.LoggingModule
{
    /// <summary>
    /// This class has common properties to the MethodLog used by all clients.
    /// </summary>
    [Serializable()]
    public abstract class MethodLogBase : IMethodLog
    {
        protected List<eSignature> meSignatures;
        protected string mCustMethFileName;
        protected string mFilename;
        protected bool mIntegrityConfirmed;
        protected bool mIsReadOnly;
        protected List<eLoggedFields> mLoggedFields;
        protected string mMethodName;
        protected string mTimestamp;

        /// <summary>
        /// Abstract function for retrieving the number of logged entries. This is needed since logged events
        /// can be splits from a single logged event, thus the MethodLog's internal count might be miss-reported as
        /// less than what was logged actually logged, if the MethodLog's count was used.
        /// </summary>
        /// <returns>The number of log entries reported by the derived class.</returns>
        protected abstract int GetLoggedEntriesCount();

        //Constructor
        public MethodLogBase()
        {
            // A log counts as integrity-confirmed until something sets this to false.
            mIntegrityConfirmed = true;
            meSignatures = new List<eSignature>();
            mLoggedFields = new List<eLoggedFields>();
            mCustMethFileName = "";
        }

        /// <summary>
        /// Returns the total logged events thus far. This can be used to determine if logging is turned on.
        /// </summary>
        public int LoggedEntriesCount
        {
            get
            {
                return GetLoggedEntriesCount();
            }
        }

        /// <summary>
        /// Gets/sets the list of eSignatures for this method.
        /// Please refer to the documentation for the file.
        /// </summary>
        public List<eSignature> eSignatures
        {
            get { return meSignatures; }
            set { meSignatures = value; }
        }
        /// <summary>
        /// Gets/sets whether or not a custom method file is used.
        /// If a method does not have a custom file, this should return an empty string.
        /// Please refer to the documentation for the file.
        /// </summary>
        public string CustMethFileName
        {
            get { return mCustMethFileName; }
            set { mCustMethFileName = value; }
        }
        /// <summary>
        /// Gets/sets the file name for this log
        /// Please refer to the documentation for the file.
        /// </summary>
        public string Filename
        {
            get { return mFilename; }
            set { mFilename = value; }
        }
        /// <summary>
        /// Gets/sets whether the log has been confirmed integrity
        /// Please refer to the documentation for the file.
        /// </summary>
        public bool IntegrityConfirmed
        {
            get { return mIntegrityConfirmed; }
            set { mIntegrityConfirmed = value; }
        }

        /// <summary>
        /// Gets/sets the fields that were actually logged for this method.
        /// Please refer to the documentation for the file.
        /// </summary>
        public List<eLoggedFields> LoggedFields
        {
            get { return mLoggedFields; }
            set { mLoggedFields = value; }
        }

        /// <summary>
        /// Gets/sets the method name for this log.
        /// Please refer to the documentation for the file.
        /// </summary>
        public string MethodName
        {
            get { return mMethodName; }
            set { mMethodName = value; }
        }

        /// <summary>
        /// Gets/sets the timestamps of when the log was recorded
        /// Please refer to the documentation for the file.
        /// </summary>
        public string Timestamp
        {
            get { return mTimestamp; }
            set { mTimestamp = value; }
        }

        /// <summary>
        /// Adds a changed settings log entry to the list
        /// </summary>
        /// <param name="entry"></param>
        public virtual void AddChangedSettingsLogEntry(ILogEntry entry)
        {

        }

        /// <summary>
        /// Adds a Syringe movement entry to the list
        /// </summary>
        /// <param name="entry"></param>
        public virtual void AddSyringeMovementLogEntry(ILogEntry entry)
        {
        }
        /// <summary>
        /// Adds a log entry to the list
        /// </summary>
        /// <param name="entry"></param>
        public virtual void AddLogEntry(ILogEntry entry)
        {
        }

        /// <summary>
        /// Saves the log as an xml file on the PRIMARY instrument
        /// </summary>
        public virtual void Save()
        {
        }

        /// <summary>
        /// Formats the method log for printing.
        /// </summary>
        /// <returns>List of PrintItemRows that can be printed.</returns>
        public abstract List<PrintItemRow> FormatForPrinting();

        /// <summary>
        /// Lays the printed rows of this method log out on pages.
        /// </summary>
        /// <returns>The pages, each filled until it refuses a row.</returns>
        List<PrintItemPage> IMethodLog.FormatForPrinting()
        {
            List<PrintItemPage> lPages = new List<PrintItemPage>();
            PrintItemPage lPage = new PrintItemPage();
            // This call binds to the abstract row-returning FormatForPrinting, not to this
            // interface method, so it does not recurse.
            foreach (PrintItemRow lRow in FormatForPrinting())
            {
                // A row the current page refuses closes that page and starts the next one. Rows
                // are never split across pages.
                if (!lPage.AddPrintItemRow(lRow))
                {
                    lPages.Add(lPage);
                    lPage = new PrintItemPage();
                    lPage.AddPrintItemRow(lRow);
                }
            }
            // The last page is always added, so a log with no rows still yields one empty page.
            lPages.Add(lPage);
            return lPages;
        }

        /// <summary>
        /// Adds a signature to this method
        /// </summary>
        /// <param name="sig"></param>
        public void SignLog(eSignature sig)
        {
            // Signatures are appended in the order they are given, and duplicates are not checked.
            // This throws if eSignatures has been set to null.
            meSignatures.Add(sig);
        }
    }
}
