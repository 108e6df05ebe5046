/*
 * Holds who last changed a record, when, and a sort order as XML attributes, and turns the first
 * two into print rows for an edit history block. The values come either from the two-argument
 * constructor or from the public setters when the object is read back from XML. FormatForPrinting
 * reads them together with localized labels from the default string resource.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Quasavel.RENTELIO.Common.Printing;
using Quasavel.RENTELIO.Common.StringResources;
using System.Drawing;

namespace Quasavel.RENTELIO.Common.LoggingModule
{
    [Serializable()]
    public class AuditHeaderData : ILogHeader
    {
        private string mLastChangeByUserID;
        private string mLastChangeDateTime;
        private int mOrder;
        /// <summary>
        /// This initializer runs for both constructors. The default resource must therefore be
        /// registered through StringDictionary.AddDefault before any AuditHeaderData is created, or
        /// FormatForPrinting works with a null resource.
        /// </summary>
        private StringResource mStrings = StringDictionary.GetDefaultResource();

        [XmlAttribute("lastChangedByUser")]
        public string LastChangeByUserID
        {
            get { return mLastChangeByUserID; }
            set { mLastChangeByUserID = value; }
        }
        [XmlAttribute("lastChangedByDate")]
        public string LastChangeDateTime
        {
            get { return mLastChangeDateTime; }
            set { mLastChangeDateTime = value; }
        }
        [XmlAttribute("order")]
        public int Order
        {
            get { return mOrder; }
            set { mOrder = value; }
        }


        public AuditHeaderData(string lastChangeByUserID, string lastChangeDateTime)
        {
            mLastChangeByUserID = lastChangeByUserID;
            mLastChangeDateTime = lastChangeDateTime;
            // The two-argument constructor fixes Order at 40. The parameterless one leaves it at 0
            // until the order attribute or the setter supplies a value, and leaves both strings
            // null.
            mOrder = 40;
            
        }
        public AuditHeaderData() { }

        /// <summary>
        /// Formats the editHistory for printing.
        /// </summary>
        /// <returns>List of PrintItemRows that can be printed.</returns>
        public List<PrintItemRow> FormatForPrinting()
        {
            List<PrintItemRow> outList = new List<PrintItemRow>();

            PrintItemRow spacer = new PrintItemRow("");

            // The block opens with the rule from PrintFormatter.DrawLine(100) and then a spacer.
            // The list holds references, so the same spacer object sits at each spacer position.
            PrintItemRow line = new PrintItemRow(PrintFormatter.DrawLine(100));
            outList.Add(line);
            outList.Add(spacer);
            PrintItemRow editHeaderRow = new PrintItemRow(mStrings.GetStringWithStoredCulture("titleEditHistory"), PrintFormatter.GetCenteredStringFormat(), FontStyle.Bold);
            outList.Add(editHeaderRow);
            outList.Add(spacer);

            PrintItemRow modifiedByRow = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
            // Each detail row starts with an empty column of RECTANGLE_WIDTH_SPACER width, which
            // indents the label-and-value text in the second column.
            modifiedByRow.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
            modifiedByRow.AddColumnPrintItem(string.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("txtLastModifiedByUser"), mLastChangeByUserID), PrintFormatter.ONE_COLUMN_FIXED_LENGTH_WITH_SPACER);
            outList.Add(modifiedByRow);

            PrintItemRow modifiedDateRow = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
            modifiedDateRow.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
            modifiedDateRow.AddColumnPrintItem(string.Format("{0}: {1:MM/dd/yy H:mm:ss}", mStrings.GetStringWithStoredCulture("txtLastModified"), mLastChangeDateTime), PrintFormatter.ONE_COLUMN_FIXED_LENGTH_WITH_SPACER);
            outList.Add(modifiedDateRow);

            return outList;
        }
 
    }
}
