using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using Quasavel.RENTELIO.Common.FileIO;
using Quasavel.RENTELIO.Common.Printing;
using Quasavel.RENTELIO.Common.StringResources;
using Quasavel.RENTELIO.Utilities.AppConfiguration;
using Quasavel.RENTELIO.Utilities.CeExtensions;

namespace Quasavel.RENTELIO.Common.LoggingModule
{
    /// <summary>
    /// Version 2 of the log file: the method logs of a run with the user, signature,
    /// audit and controller information, so that it can be saved to the file system or printed.
    /// </summary>
    [Serializable()]
    public abstract class LogV2
    {
        // print justification widths for page footer
        protected const int FOOTER_METHOD_NAME_WIDTH = 325;
        /// <summary>
        /// The footer columns sit side by side at these fixed widths, in this order: method name,
        /// page count, spacer, date. Changing one width shifts the columns after it.
        /// </summary>
        protected const int FOOTER_PAGE_OF_WIDTH = 130;
        protected const int FOOTER_SPACER_WIDTH = 260;
        protected const int FOOTER_DATE_WIDTH = 75;

        /// <summary>
        /// Both constructors set this, so derived logs built by deserialization can also look up
        /// printable strings.
        /// </summary>
        protected StringResource mStrings; // printable string values

        protected string mTitle;
        protected string mLinkedMethodName;
        protected List<eSignature> meSignatures;
        protected List<MethodLogBase> mMethodLogs;
        protected bool mIntegrityConfirmed;
        protected string mFilename;
        protected string mTimestamp;
        protected bool mIsReadOnly;
        protected UserHeaderData mUserData;
        protected ControllerHeaderData mControllerHeader;
        protected AuditHeaderData mAuditData;

        #region Constructors
        /// <summary>
        /// This is the normal constructor.
        /// </summary>
        /// <param name="title">The title of the method the log was created for.</param>
        /// <param name="user">The user info of the currently logged in person</param>
        /// <param name="controller">controller header object</param>
        /// <param name="audit">audit header object</param>
        protected LogV2(string title, UserHeaderData user, ControllerHeaderData controller, AuditHeaderData audit)
        {
            // Title, controller and audit are required. User may be null, because FormatPages
            // checks it before use.
            if (title == null || controller == null || audit == null)
            {
                throw new NullReferenceException();
            }
            mStrings = StringDictionary.GetDefaultResource();
            mTitle = title;
            mUserData = user;
            mControllerHeader = controller;
            mAuditData = audit;
            mMethodLogs = new List<MethodLogBase>();
            meSignatures = new List<eSignature>();
        }

        /// <summary>
        /// This is the default constructor needed for serialization
        /// </summary>
        protected LogV2()
        {
            // Serialization fills the fields after this runs. The headers and lists are created
            // first so they are not null when a file leaves them out.
            mStrings = StringDictionary.GetDefaultResource();
            mControllerHeader = new ControllerHeaderData();
            mAuditData = new AuditHeaderData();
            mMethodLogs = new List<MethodLogBase>();
            meSignatures = new List<eSignature>();
        }
        #endregion Constructors

        #region Public properties
        /// <summary>
        /// The title of the method
        /// </summary>
        public string Title
        {
            get { return mTitle; }
            set { mTitle = value; }
        }

        /// <summary>
        /// The name of the package that contains the method
        /// </summary>
        public string LinkedMethodName
        {
            get { return mLinkedMethodName; }
            set { mLinkedMethodName = value; }
        }

        /// <summary>
        /// CFR 21 Part 11 information for each signature that has been entered.
        /// </summary>
        public List<eSignature> eSignatures
        {
            get { return meSignatures; }
            set { meSignatures = value; }
        }

        /// <summary>
        /// The controller the log was made on
        /// </summary>
        public ControllerHeaderData ControllerHeader
        {
            get { return mControllerHeader; }
            set { mControllerHeader = value; }
        }

        /// <summary>
        /// The user who ran the method
        /// </summary>
        public UserHeaderData UserData
        {
            get { return mUserData; }
            set { mUserData = value; }
        }

        /// <summary>
        /// The last change of the method
        /// </summary>
        public AuditHeaderData AuditData
        {
            get { return mAuditData; }
            set { mAuditData = value; }
        }

        /// <summary>
        /// The method logs of the run
        /// </summary>
        public List<MethodLogBase> MethodLogs
        {
            get { return mMethodLogs; }
            set { mMethodLogs = value; }
        }

        /// <summary>
        /// The file name the log is saved under
        /// </summary>
        public string Filename
        {
            get { return mFilename; }
            set { mFilename = value; }
        }

        /// <summary>
        /// Whether the signature of the file read matched its contents
        /// </summary>
        public bool IntegrityConfirmed
        {
            get { return mIntegrityConfirmed; }
            set { mIntegrityConfirmed = value; }
        }

        /// <summary>
        /// The time the log was saved or printed
        /// </summary>
        public string Timestamp
        {
            get { return mTimestamp; }
            set { mTimestamp = value; }
        }
        #endregion Public properties

        #region Abstract methods
        /// <summary>
        /// Format the log into pages for printing
        /// </summary>
        public abstract List<PrintItemPage> FormatForPrinting();

        /// <summary>
        /// Save the log file when its method is to be logged.
        /// </summary>
        public abstract void Save();

        /// <summary>
        /// Save the log file again, over the file it was saved to.
        /// </summary>
        public abstract void ReSave();

        /// <summary>
        /// Add a method log to the log.
        /// </summary>
        /// <param name="pLog">Log to add.</param>
        public abstract void AddMethodLog(MethodLogBase pLog);
        #endregion Abstract methods

        #region Protected helper methods
        /// <summary>
        /// Writes this log, signed, to the log directory on the SD card under mFilename.
        /// </summary>
        /// <typeparam name="T">Type the log is written as</typeparam>
        /// <param name="pLog">This log</param>
        /// <param name="pFileType">File type written in the file</param>
        /// <param name="pNoOverride">True to refuse to write over an existing file</param>
        protected void WriteLog<T>(T pLog, string pFileType, bool pNoOverride)
        {
            // On CE platform check if SD card is available and accesible
            Locator.Locator.Find<IAppConfiguration>().ExternalSDCardPath.VerifyRemovableMediaState();

            // The settings are read on every write, so a change to LogDirectory takes effect on
            // the next save.
            LoggingSettings settings = Locator.Locator.Find<ILogging>().GetLoggingSettings();
            IRSAFileIOHelper fileIO = new RSAFileIOHelper();
            // This is set before the write, so the object handed to the writer is already marked
            // read-only.
            mIsReadOnly = true;

            // Check to make sure the directory to save to exists
            DirectoryInfo dirInfo = new DirectoryInfo(settings.LogDirectory);
            // The directory is created only after the removable media check has run.
            if (!dirInfo.Exists)
            {
                dirInfo.Create();
            }

            // T lets a derived log pass itself as its concrete type. pNoOverride picks the writer
            // that refuses to write over an existing file.
            if (pNoOverride)
            {
                // mFilename must be set before this call, because WriteLog never builds it.
                // LogDirectory must end with a path separator, since the path is joined by
                // concatenation.
                fileIO.WriteFileNoOverride<T>(pLog, settings.LogDirectory + mFilename, 1, pFileType);
            }
            else
            {
                fileIO.WriteFile<T>(pLog, settings.LogDirectory + mFilename, 1, pFileType);
            }
        }

        /// <summary>
        /// Lays the log out on pages: the user and signature blocks, the given method rows,
        /// the audit and controller data, with the page header, note and footers on each page.
        /// </summary>
        /// <param name="pPageTitle">Title in each page's header</param>
        /// <param name="pMethodRows">Rows of the method logs</param>
        protected List<PrintItemPage> FormatPages(string pPageTitle, List<PrintItemRow> pMethodRows)
        {
            // All rows are gathered first and paginated afterwards. The order is user, signatures,
            // divider, method rows, audit, controller.
            List<PrintItemRow> lRows = new List<PrintItemRow>();
            if (mUserData != null && !string.IsNullOrEmpty(mUserData.UserID))
            {
                lRows.AddRange(mUserData.FormatForPrinting());
            }
            if (meSignatures != null && meSignatures.Count > 0)
            {
                lRows.AddRange(GeteSignaturePrintItems());
            }

            //Add the dividing line for the method log headers
            lRows.Add(new PrintItemRow(""));
            lRows.Add(new PrintItemRow(PrintFormatter.DrawLine(100)));
            // The method rows are placed exactly as given, so any separators between method logs
            // must come from the caller.
            lRows.AddRange(pMethodRows);

            if (mAuditData != null)
            {
                lRows.AddRange(mAuditData.FormatForPrinting());
            }
            // mControllerHeader is used without a null check, so it must be set before printing.
            lRows.AddRange(mControllerHeader.FormatForPrinting());

            List<PrintItemPage> lPages = new List<PrintItemPage>();
            PrintItemPage lPage = CreateNewPage(pPageTitle);
            foreach (PrintItemRow lRow in lRows)
            {
                // A row that does not fit closes the current page and starts the next one.
                if (!lPage.AddPrintItemRow(lRow))
                {
                    //the row was too long for the current page, add it to a new page
                    lPages.Add(lPage);
                    lPage = CreateNewPage(pPageTitle);
                    lPage.AddPrintItemRow(lRow);
                }
            }
            // The page still being filled is added last. Footers come after all pages exist
            // because each footer shows the total page count.
            lPages.Add(lPage);

            AddFootersToPages(lPages);
            return lPages;
        }

        /// <summary>
        /// This is a helper method to build the file name for the log file.
        /// </summary>
        /// <param name="pMethodName"></param>
        /// <returns></returns>
        protected string GenerateFileName(string pMethodName)
        {
            StringBuilder _filename = new StringBuilder();
            // For ComplexMethod, the linked method name, when set, names the file instead of the
            // method name.
            if (pMethodName == "ComplexMethod" && !String.IsNullOrEmpty(mLinkedMethodName))
            {
                _filename.Append(mLinkedMethodName);
            }
            else
            {
                _filename.Append(pMethodName);
            }
            _filename.Append(" - ");
            // This also stores the timestamp on the log, so Timestamp matches the file name. Names
            // are only unique to the second, e.g. the pattern gives "Name -
            // yyyy-MM-dd-HH-mm-ss.hlf".
            mTimestamp = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss");
            _filename.Append(mTimestamp);
            _filename.Append(".hlf");
            return _filename.ToString();
        }
        #endregion Protected helper methods

        #region Private helper methods
        /// <summary>
        /// Generate a new page with the header, and the note when the file is not authentic
        /// </summary>
        private PrintItemPage CreateNewPage(string pPageTitle)
        {
            StringFormat lFormat = PrintFormatter.GetCenteredStringFormat();
            PrintItemPage lPage = new PrintItemPage();

            List<PrintItemColumn> lHeaders = new List<PrintItemColumn>();
            lHeaders.Add(new PrintItemColumn(pPageTitle, lPage.PageHeaderHeight));
            lPage.AddPageHeader(lHeaders, lFormat);

            // This blank row counts toward the page's capacity like any other row.
            lPage.AddPrintItemRow(new PrintItemRow(""));

            // Every page of a log whose integrity was not confirmed carries the not-authentic
            // note.
            if (!mIntegrityConfirmed)
            {
                List<PrintItemColumn> lNotes = new List<PrintItemColumn>();
                lNotes.Add(new PrintItemColumn(mStrings.GetStringWithStoredCulture("txtFileNotAuthentic"), lPage.PageNoteHeight));
                lPage.AddPageNote(lNotes, lFormat);
            }
            return lPage;
        }

        /// <summary>
        /// Add footer to each page: the method, the page count and the date.
        /// </summary>
        private void AddFootersToPages(List<PrintItemPage> pages)
        {
            for (int x = 0; x < pages.Count; ++x)
            {
                List<PrintItemColumn> lFooter = new List<PrintItemColumn>();
                string lLogType;
                if (!string.IsNullOrEmpty(mLinkedMethodName))
                {
                    // With a linked method the footer reads the translated title followed by the
                    // linked name in parentheses. For example, a title that translates to Transfer
                    // with linked name PkgA gives "Transfer (PkgA)".
                    lLogType = string.Format("{0} ({1})", mStrings.GetStringWithStoredCulture(mTitle), mLinkedMethodName);
                }
                else
                {
                    string lMethodName = string.Empty;
                    // Without a linked method, only the first method log's custom file name is
                    // shown. When it is empty, the footer text ends in a trailing space.
                    if (mMethodLogs.Count > 0 && mMethodLogs[0] != null && !string.IsNullOrEmpty(mMethodLogs[0].CustMethFileName))
                    {
                        lMethodName = string.Format("({0})", mMethodLogs[0].CustMethFileName);
                    }
                    lLogType = string.Format("{0} {1} {2}", mStrings.GetStringWithStoredCulture(mTitle),
                        mStrings.GetStringWithStoredCulture("method"), lMethodName);
                }
                lFooter.Add(new PrintItemColumn(lLogType, pages[x].PageFooterHeight, FOOTER_METHOD_NAME_WIDTH));

                lFooter.Add(new PrintItemColumn(string.Format("{0} {1} {2} {3}",
                    mStrings.GetStringWithStoredCulture("txtPage"), (x + 1), mStrings.GetStringWithStoredCulture("txtOf"), pages.Count),
                    pages[x].PageFooterHeight, FOOTER_PAGE_OF_WIDTH));

                // This empty column pushes the date to the right edge.
                lFooter.Add(new PrintItemColumn(string.Empty, pages[x].PageFooterHeight, FOOTER_SPACER_WIDTH));

                // The date is the time of printing, not the time the log was made.
                lFooter.Add(new PrintItemColumn(string.Format("{0:MM/dd/yy}", DateTime.Now), pages[x].PageFooterHeight, FOOTER_DATE_WIDTH));

                pages[x].AddPageFooter(lFooter, null);
            }
        }

        /// <summary>
        /// Build the print rows for the electronic signatures of this log.
        /// </summary>
        private List<PrintItemRow> GeteSignaturePrintItems()
        {
            List<PrintItemRow> lReturn = new List<PrintItemRow>();
            // Each signature yields seven rows: line, blank, heading, blank, user ID, names, and
            // state with time. Two signatures give fourteen rows.
            foreach (eSignature lSignature in meSignatures)
            {
                lReturn.Add(new PrintItemRow(PrintFormatter.DrawLine(100)));
                lReturn.Add(new PrintItemRow(""));
                lReturn.Add(new PrintItemRow(mStrings.GetStringWithStoredCulture("txtElectronicSignatureInformation"),
                    PrintFormatter.GetCenteredStringFormat(), FontStyle.Bold));
                lReturn.Add(new PrintItemRow(""));

                PrintItemRow lRow = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
                // The empty first column indents the signature fields.
                lRow.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
                lRow.AddColumnPrintItem(string.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("txtUserID"), lSignature.UserID), PrintFormatter.ONE_COLUMN_FIXED_LENGTH_WITH_SPACER);
                lReturn.Add(lRow);

                lRow = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
                lRow.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
                lRow.AddColumnPrintItem(string.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("txtFirstName"), lSignature.UserFirstName), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
                lRow.AddColumnPrintItem(string.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("txtLastName"), lSignature.UserLastName), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
                lReturn.Add(lRow);

                lRow = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
                lRow.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
                // State is also passed as a string key, so the printed state is translated.
                lRow.AddColumnPrintItem(string.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("txtState"), mStrings.GetStringWithStoredCulture(lSignature.State)), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
                lRow.AddColumnPrintItem(string.Format("{0}: {1:MM/dd/yy H:mm:ss}", mStrings.GetStringWithStoredCulture("txtTimestamp"), lSignature.Timestamp), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
                lReturn.Add(lRow);
            }
            return lReturn;
        }
        #endregion Private helper methods
    }
}
