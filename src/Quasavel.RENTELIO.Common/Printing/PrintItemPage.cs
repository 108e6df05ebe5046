using System;
using System.Collections.Generic;
using System.Drawing;

namespace Quasavel.RENTELIO.Common.Printing
{
    /// <summary>
    /// Class for representing a row of column headers for a print item row
    /// </summary>
    public class PrintItemRowColumnHeaders
    {
        #region Properties
        /// <summary>
        /// List of headers for this column
        /// </summary>
        private List<PrintItemColumnHeader> mHeaders;
        public List<PrintItemColumnHeader> Headers
        {
            get { return mHeaders; }
        }
        #endregion Properties

        #region Constructors
        public PrintItemRowColumnHeaders(List<PrintItemColumnHeader> pHeaders)
        {
            if (pHeaders == null)
            {
                throw new ArgumentNullException("pHeaders");
            }

            mHeaders = pHeaders;
        }
        #endregion Constructors
    }


    /// <summary>
    /// Class that represents a page of the printer module
    /// </summary>
    public class PrintItemPage
    {
        #region Constants
        private const int TOP_PAD                   = 10;
        private const int LEFT_PAD                  = 10;
        private const int PAGE_HEADER_HEIGHT        = 30;
        private const int PAGE_NOTE_FOOTER_HEIGHT   = 30;
        private const int PAGE_FOOTER_HEIGHT        = 30;
        /// <summary>
        /// The note band starts where body rows must end. 985 plus PAGE_NOTE_FOOTER_HEIGHT (30)
        /// gives 1015, the footer's Y, so the note sits directly on the footer. Change these values
        /// together.
        /// </summary>
        private const int PAGE_NOTE_FOOTER_Y_INDEX  = 985;
        private const int PAGE_FOOTER_Y_INDEX       = 1015;
        #endregion Constants

        #region Fields
        private PrintItemRow mPageHeader;
        private PrintItemRow mNoteFooter;
        private PrintItemRow mPageFooter;
        private List<PrintItemRow> mPageItems;

        //track the current Y index for the next print item added.
        private int mCurrentYIndex;
        private bool mPageClosed;
        #endregion Fields

        #region Properties
        public int PageHeaderHeight
        {
            get { return PAGE_HEADER_HEIGHT; }
        }

        public int PageNoteHeight
        {
            get { return PAGE_NOTE_FOOTER_HEIGHT; }
        }

        public int PageFooterHeight
        {
            get { return PAGE_FOOTER_HEIGHT; }
        }
        public PrintItemRow PageHeader
        {
            get { return mPageHeader; }
        }
        public PrintItemRow NoteFooter
        {
            get { return mNoteFooter; }
        }
        public PrintItemRow PageFooter
        {
            get { return mPageFooter; }
        }
        public List<PrintItemRow> PageItems
        {
            get { return mPageItems; }
        }
        public bool PageClosed
        {
            get { return mPageClosed; }
        }
        #endregion Properties

        #region Constructor
        public PrintItemPage()
        {
            // Body rows start below the header band: 10 + 30 = 40.
            mCurrentYIndex = TOP_PAD + PAGE_HEADER_HEIGHT;
            mPageClosed = false;
            mPageItems = new List<PrintItemRow>();
        }
        #endregion Constructor


        /// <summary>
        /// Add a row to the page if the page is open and has room for it
        /// </summary>
        public bool AddPrintItemRow(PrintItemRow pItem)
        {
            bool aReturn = false;

            if (pItem == null)
            {
                throw new System.ArgumentNullException("pItem");
            }

            //make sure we don't close the page when we add and have enough space to complete the step
            if (!mPageClosed && pItem.Height + mCurrentYIndex <= PAGE_NOTE_FOOTER_Y_INDEX)
            {
                // The row is placed before it is added, so every row in PageItems already has its
                // final position.
                pItem.UpdateRectangleStartingPoint(new Point(LEFT_PAD, mCurrentYIndex));
                mPageItems.Add(pItem);
                mCurrentYIndex += pItem.Height;
                aReturn = true;
            }

            return aReturn;
        }

        /// <summary>
        /// Close a page to prevent additional items
        /// </summary>        
        public void ClosePage()
        {
            // One-way: nothing reopens a page, so AddPrintItemRow returns false from here on.
            mPageClosed = true;
        }

        /// <summary>
        /// Add a page header, to be used to setup headers prior to printing or for the beginning of
        /// a new page in a method log again
        /// </summary>        
        public void AddPageHeader(List<PrintItemColumn> pColumns, StringFormat pFormat)
        {    
           // Replaces any previous header. The header sits in the top padding band above the body
           // start, so it never uses body space.
           mPageHeader = new PrintItemRow(PAGE_HEADER_HEIGHT, pFormat, PrintFormatter.TWELVE_POINT_FONT, FontStyle.Bold);

           for (int x = 0; x < pColumns.Count; x++)
           {
               mPageHeader.AddColumnPrintItem(pColumns[x]);
           }

           // Must run after all columns are added, since it positions only the columns already
           // present.
           mPageHeader.UpdateRectangleStartingPoint(new Point(LEFT_PAD, TOP_PAD));
        }

        /// <summary>
        /// Add a page note, to be used to setup a header for a bad signature, or other note
        /// </summary>        
        public void AddPageNote(List<PrintItemColumn> pColumns, StringFormat pFormat)
        {
            mNoteFooter = new PrintItemRow(PAGE_NOTE_FOOTER_HEIGHT, pFormat, PrintFormatter.TWELVE_POINT_FONT, FontStyle.Bold);
            for (int x = 0; x < pColumns.Count; x++)
            {
                mNoteFooter.AddColumnPrintItem(pColumns[x]);
            }
            mNoteFooter.UpdateRectangleStartingPoint(new Point(LEFT_PAD, PAGE_NOTE_FOOTER_Y_INDEX));
        }

        /// <summary>
        /// Add a page footer, to be used when closing a page.
        /// </summary>        
        public void AddPageFooter(List<PrintItemColumn> pColumns, StringFormat pFormat)
        {
            mPageFooter = new PrintItemRow(PAGE_FOOTER_HEIGHT, pFormat, PrintFormatter.TEN_POINT_FONT);

            for (int x = 0; x < pColumns.Count; x++)
            {
                mPageFooter.AddColumnPrintItem(pColumns[x]);
            }

            mPageFooter.UpdateRectangleStartingPoint(new Point(LEFT_PAD, PAGE_FOOTER_Y_INDEX));
        }
    }
}
