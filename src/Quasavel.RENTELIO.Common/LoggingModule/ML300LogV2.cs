using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Drawing;
using Quasavel.RENTELIO.Common.FileIO;
using Quasavel.RENTELIO.Common.Printing;
using Quasavel.RENTELIO.Common.Locator;
using Quasavel.RENTELIO.Common.StringResources;
using Quasavel.RENTELIO.Common.EventManager;

using Quasavel.RENTELIO.Utilities.AppConfiguration;
using Quasavel.RENTELIO.Utilities.CeExtensions;

namespace Quasavel.RENTELIO.Common.LoggingModule
{
    /// <summary>
    /// ML300's version of the version 2 log file
    /// </summary>
    [Serializable()]
    [XmlInclude(typeof(ML300MethodLogV2))]
    public class ML300LogV2 : LogV2
    {
        #region Constructors

        /// <summary>
        /// Constructor, takes log title, and common log information
        /// </summary>
        /// <param name="title">log's title</param>
        /// <param name="user">user header object</param>
        /// <param name="controller">controller header object</param>
        /// <param name="audit">audit header object</param>
        public ML300LogV2(string title, UserHeaderData user,
            ControllerHeaderData controller, AuditHeaderData audit)
            : base(title, user, controller, audit)
        {
        }

        /// <summary>
        /// Basic Constructor, do not use if possible
        /// </summary>
        public ML300LogV2()
        {
        }
        #endregion Constructors

        /// <summary>
        /// Format the log into an appropriate format for printing
        /// </summary>        
        public override List<PrintItemPage> FormatForPrinting()
        {
            // Sections print in this order: user data, signatures, dividing line, each method log,
            // ML300 headers, audit data, controller header. Every row goes through AddRowToPage,
            // so a full page is closed and a new one with the page header and any authenticity
            // note is opened.
            List<PrintItemPage> aPages = new List<PrintItemPage>();
            PrintItemPage aCurrentPage = CreateNewPage();            

            // User data is printed only when a user ID is set.
            if (mUserData != null && !string.IsNullOrEmpty(mUserData.UserID))
            {
                List<PrintItemRow> aItemCollection = mUserData.FormatForPrinting();
                for (int x = 0; x < aItemCollection.Count; x++)
                {
                    AddRowToPage(aPages, ref aCurrentPage, aItemCollection[x]);
                }
            }

            if (meSignatures != null && meSignatures.Count > 0)
            {
                List<PrintItemRow> aItemCollection = GeteSignaturePrintItems();
                for (int x = 0; x < aItemCollection.Count; x++)
                {
                    AddRowToPage(aPages, ref aCurrentPage, aItemCollection[x]);
                }
            }

            //Add the dividing line for the method log headers
            AddRowToPage(aPages, ref aCurrentPage, new PrintItemRow(""));
            AddRowToPage(aPages, ref aCurrentPage, new PrintItemRow(PrintFormatter.DrawLine(100)));

            ML300HeaderData aML300Headers = null;

            // Each entry is cast to ML300MethodLogV2, so any other type in the list throws
            // InvalidCastException.
            for (int x = 0; x < mMethodLogs.Count; x++)
            {
                ML300MethodLogV2 aML300Log = (ML300MethodLogV2)mMethodLogs[x];
                List<PrintItemRow> aTempItems = aML300Log.FormatForPrinting();

                AddRowToPage(aPages, ref aCurrentPage, new PrintItemRow(""));
                foreach (PrintItemRow aRow in aTempItems)
                {                    
                    AddRowToPage(aPages, ref aCurrentPage, aRow);
                }

                //don't put this line on the last method log
                if (x < mMethodLogs.Count - 1)
                {                    
                    AddRowToPage(aPages, ref aCurrentPage, new PrintItemRow(""));
                    AddRowToPage(aPages, ref aCurrentPage, new PrintItemRow(PrintFormatter.DrawDashedLine()));
                }

                // This is overwritten on each pass. Only the last method log's instrument headers
                // are printed, once, after all logs. With no method logs, none are printed.
                aML300Headers = aML300Log.ML300Headers;
            }

            if (aML300Headers != null)
            {
                List<PrintItemRow> aItemCollection = aML300Headers.FormatForPrinting();
                for (int x = 0; x < aItemCollection.Count; x++)
                {
                    AddRowToPage(aPages, ref aCurrentPage, aItemCollection[x]);
                }
            }

            if (mAuditData != null)
            {
                List<PrintItemRow> aItemCollection = mAuditData.FormatForPrinting();
                for (int x = 0; x < aItemCollection.Count; x++)
                {
                    AddRowToPage(aPages, ref aCurrentPage, aItemCollection[x]);
                }
            }

            List<PrintItemRow> aControllerItemCollection = mControllerHeader.FormatForPrinting();
            for (int x = 0; x < aControllerItemCollection.Count; x++)
            {
                AddRowToPage(aPages, ref aCurrentPage, aControllerItemCollection[x]);
            }

            // AddRowToPage only hands over pages that have filled up. The page still being filled
            // must be added here or its rows are lost.
            aPages.Add(aCurrentPage);

            // Footers go on last because "Page x of N" needs the final page count. With 3 pages,
            // the second reads "Page 2 of 3".
            AddFootersToPages(aPages);

            return aPages;
        }

        /// <summary>
        /// Add row to a page, or handle creating a new one
        /// </summary>        
        protected void AddRowToPage(List<PrintItemPage> pItems, ref PrintItemPage pPage, PrintItemRow pRow)
        {
            // pPage is passed by ref so the caller keeps filling the fresh page. When the row does
            // not fit, the full page is stored and the row goes to the new page.
            if (!pPage.AddPrintItemRow(pRow))
            {
                //the page was too long for the current page, get a new page
                pPage = GetNewPage(pItems, pPage);

                //add element to new page
                pPage.AddPrintItemRow(pRow);
            }
        }

        /// <summary>
        /// Get a new page - called when a page can't hold the next print item
        /// </summary>        
        protected PrintItemPage GetNewPage(List<PrintItemPage> pItems, PrintItemPage pItem)
        {
            // The full page is stored before the new one is made, which keeps pages in print
            // order.
            pItems.Add(pItem);
            return CreateNewPage();
        }

        /// <summary>
        /// Generate a new page with the proper headers as necessary
        /// </summary>        
        private PrintItemPage CreateNewPage()
        {
            StringFormat aFormat = new StringFormat();
            aFormat.Alignment = StringAlignment.Center;
            aFormat.LineAlignment = StringAlignment.Center;

            PrintItemPage aPage = new PrintItemPage();

            // Every page gets the same fixed title, centered in the header band.
            PrintItemColumn aHeader = new PrintItemColumn("Quasavel MicroLab 300 Log", aPage.PageHeaderHeight);
            List<PrintItemColumn> aHeaders = new List<PrintItemColumn>();
            aHeaders.Add(aHeader);
            aPage.AddPageHeader(aHeaders, aFormat);

            // This blank row keeps the first content row apart from the header.
            aPage.AddPrintItemRow(new PrintItemRow(""));

            // Every page, not just the first, carries the not-authentic note when integrity was
            // not confirmed.
            if (mIntegrityConfirmed == false)
            {
                PrintItemColumn aNote = new PrintItemColumn(mStrings.GetStringWithStoredCulture("txtFileNotAuthentic"), aPage.PageNoteHeight);
                List<PrintItemColumn> aNotes = new List<PrintItemColumn>();
                aNotes.Add(aNote);
                aPage.AddPageNote(aNotes, aFormat);                
            }

            return aPage;
        }


        /// <summary>
        /// Add footer to each page with basic page count and other information.
        /// Manipulates the list of pages passed in, not copies passed in.
        /// </summary>        
        private void AddFootersToPages(List<PrintItemPage> pages)
        {
            for (int x = 0; x < pages.Count; ++x)
            {
                List<PrintItemColumn> aFooter = new List<PrintItemColumn>();

                PrintItemColumn aLogType = null;
                // A linked method name gives "Title (name)". Otherwise the footer reads "Title
                // method (file)", with the parentheses left out when the first method log has no
                // file name.
                if (!string.IsNullOrEmpty(mLinkedMethodName))
                {
                    aLogType = new PrintItemColumn(string.Format("{0} ({1})", mStrings.GetStringWithStoredCulture(mTitle), mLinkedMethodName),
                        pages[x].PageFooterHeight, FOOTER_METHOD_NAME_WIDTH);
                }
                else
                {
                    string aMethodName = string.Empty;
                    if (mMethodLogs.Count > 0 && mMethodLogs[0] != null && !string.IsNullOrEmpty(mMethodLogs[0].CustMethFileName))
                    {
                        aMethodName = string.Format("({0})", mMethodLogs[0].CustMethFileName);
                    }

                    aLogType = new PrintItemColumn(
                        string.Format("{0} {1} {2}", mStrings.GetStringWithStoredCulture(mTitle),
                            mStrings.GetStringWithStoredCulture("method"), aMethodName),
                            pages[x].PageFooterHeight, FOOTER_METHOD_NAME_WIDTH);                    
                }
                aFooter.Add(aLogType);

                PrintItemColumn aPage = new PrintItemColumn(string.Format("{0} {1} {2} {3}",
                    mStrings.GetStringWithStoredCulture("txtPage"), (x + 1), mStrings.GetStringWithStoredCulture("txtOf"), pages.Count),
                    pages[x].PageFooterHeight, FOOTER_PAGE_OF_WIDTH);
                aFooter.Add(aPage);

                PrintItemColumn aSpace = new PrintItemColumn(string.Empty, pages[x].PageFooterHeight, FOOTER_SPACER_WIDTH);
                aFooter.Add(aSpace);

                // This is the print date, not the log date, and it is read anew for each page. In
                // a .NET custom format "/" is the culture's date separator, so some cultures print
                // a different separator.
                string aShortDate = string.Format("{0:MM/dd/yy}", DateTime.Now);

                PrintItemColumn aDate = new PrintItemColumn(aShortDate, pages[x].PageFooterHeight, FOOTER_DATE_WIDTH);
                aFooter.Add(aDate);

                pages[x].AddPageFooter(aFooter, null);
            }
        }


        /// <summary>
        /// Build the print rows for the electronic signatures of this log.
        /// </summary>
        protected List<PrintItemRow> GeteSignaturePrintItems()
        {
            // Each signature prints a line, a bold centered title, the user ID, first and last
            // name, then state and timestamp.
            List<PrintItemRow> aReturn = new List<PrintItemRow>();
            for (int i = 0; i < meSignatures.Count; i++)
            {
                eSignature aSignature = meSignatures[i];

                // Draw line
                aReturn.Add(new PrintItemRow(PrintFormatter.DrawLine(100)));
                aReturn.Add(new PrintItemRow(""));

                // Add User Information
                aReturn.Add(new PrintItemRow(mStrings.GetStringWithStoredCulture("txtElectronicSignatureInformation"),
                    PrintFormatter.GetCenteredStringFormat(), FontStyle.Bold));

                aReturn.Add(new PrintItemRow(""));


                PrintItemRow aUserData2 = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
                aUserData2.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
                aUserData2.AddColumnPrintItem(string.Format("{0}: {1}",
                    mStrings.GetStringWithStoredCulture("txtUserID"), aSignature.UserID), PrintFormatter.ONE_COLUMN_FIXED_LENGTH_WITH_SPACER);
                aReturn.Add(aUserData2);

                PrintItemRow aUserData3 = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
                aUserData3.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
                aUserData3.AddColumnPrintItem(string.Format("{0}: {1}",
                    mStrings.GetStringWithStoredCulture("txtFirstName"), aSignature.UserFirstName), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
                aUserData3.AddColumnPrintItem(string.Format("{0}: {1}",
                    mStrings.GetStringWithStoredCulture("txtLastName"), aSignature.UserLastName), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
                aReturn.Add(aUserData3);

                PrintItemRow aUserData4 = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
                aUserData4.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
                // State is stored as a string resource key and translated here.
                aUserData4.AddColumnPrintItem(string.Format("{0}: {1}",
                    mStrings.GetStringWithStoredCulture("txtState"), mStrings.GetStringWithStoredCulture(aSignature.State)), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
                // The timestamp uses 24-hour time with no leading zero on the hour, for example
                // 9:05:07.
                aUserData4.AddColumnPrintItem(string.Format("{0}: {1:MM/dd/yy H:mm:ss}",
                    mStrings.GetStringWithStoredCulture("txtTimestamp"), aSignature.Timestamp),
                    PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
                aReturn.Add(aUserData4);
            }

            return aReturn;
        }

        /// <summary>
        /// Save the log file again.  Required for the few cases where log files must
        /// be updated after creation.
        /// </summary>            
        public override void ReSave()
        {
            // On CE platform check if SD card is available and accesible 
            IAppConfiguration appConfig = Locator.Locator.Find<IAppConfiguration>();
            // This runs before the file name or directory is touched.
            appConfig.ExternalSDCardPath.VerifyRemovableMediaState();
            
            LoggingSettings settings = Locator.Locator.Find<ILogging>().GetLoggingSettings();
            IRSAFileIOHelper fileIO = new RSAFileIOHelper();

            // ReSave keeps an existing file name, so the same name is written again. A name is
            // made only for a log that was never saved.
            if (String.IsNullOrEmpty(mFilename))
            {
                mFilename = GenerateFileName(mTitle);
            }
            // The log is marked read-only before the write.
            mIsReadOnly = true;

            // Check to make sure the directory to save to exists
            DirectoryInfo dirInfo = new DirectoryInfo(settings.LogDirectory);
            // LogDirectory is joined to the file name by plain concatenation, so it must end with
            // a path separator.
            if (!dirInfo.Exists)
            {
                dirInfo.Create();
            }

            fileIO.WriteFile<ML300LogV2>(this, settings.LogDirectory + mFilename, 1, "ML300LogV2");
        }

        /// <summary>
        /// Save the log file.  Checks to see if this log should be saved (wizard in list) and
        /// saves the file appropriately.  Does nothing if the log shouldn't be saved.
        /// </summary>        
        public override void Save()
        {
            IAppConfiguration appConfig = Locator.Locator.Find<IAppConfiguration>();

            LoggingSettings settings = Locator.Locator.Find<ILogging>().GetLoggingSettings();
            // A log whose title is not in WizardsToLog is saved only when 21 CFR Part 11 is
            // required. Otherwise Save does nothing, not even the media check.
            if (settings.WizardsToLog.Contains(mTitle) || settings.IsCFR21Part11Required)
            {
                // On CE platform check if SD card is available and accesible 
                appConfig.ExternalSDCardPath.VerifyRemovableMediaState();
                
                IRSAFileIOHelper fileIO = new RSAFileIOHelper();

                // Set the filename on save
                mFilename = GenerateFileName(mTitle);
                // A new file name is made on every Save, so a later Save writes under a new name.
                // ReSave is the path that keeps the name.
                mIsReadOnly = true;

                // Check to make sure the directory to save to exists
                DirectoryInfo dirInfo = new DirectoryInfo(settings.LogDirectory);
                if (!dirInfo.Exists)
                {
                    dirInfo.Create();
                }

                // As in ReSave, LogDirectory must end with a path separator.
                fileIO.WriteFileNoOverride<ML300LogV2>(this, settings.LogDirectory + mFilename, 1, "ML300LogV2");
            }
        }

        /// <summary>
        /// Add the method log - doesn't add log if log is empty.
        /// </summary>
        ///<param name="pLog">Log to add.</param>;
        public override void AddMethodLog(MethodLogBase pLog)
        {
            // Method logs with no entries are dropped. pLog must be an ML300MethodLogV2, or an
            // InvalidCastException is thrown. Nothing is added while mMethodLogs is null.
            if (mMethodLogs != null && ((LoggingModule.ML300MethodLogV2)pLog).LogEntries.Count > 0)
            {
                mMethodLogs.Add(pLog);
            }
        }
    }
}
