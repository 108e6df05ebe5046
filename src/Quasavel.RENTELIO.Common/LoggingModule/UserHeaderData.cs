/*
 * Holds the logged-in user's id and names for a log header. It serializes them as the XML
 * attributes firstName, userId, lastName and order. FormatForPrinting turns the data into six
 * print rows: a separator line, a blank row, a bold centered title, another blank row, an ID row,
 * and a row with the first and last names. The full constructor fixes Order at 30. The
 * parameterless one leaves Order at 0 and every name null until the properties are set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using Quasavel.RENTELIO.Common.Printing;
using Quasavel.RENTELIO.Common.StringResources;

namespace Quasavel.RENTELIO.Common.LoggingModule
{
    /// <summary>
    /// Log header holding the information of the logged in user
    /// </summary>
    [Serializable()]
    public class UserHeaderData : ILogHeader
    {
        #region Fields
        private string mUserFirstName;
        private string mUserID;
        private string mUserLastName;
        private int mOrder;
        /// <summary>
        /// The localized label lookup is set at the field declaration, so it is ready under either
        /// constructor, including the parameterless one used when the object is rebuilt from XML.
        /// </summary>
        private StringResource mStrings = StringDictionary.GetDefaultResource();
        #endregion Fields

        #region Properties
        [XmlAttribute("firstName")]
        public string UserFirstName
        {
            get { return mUserFirstName; }
            set { mUserFirstName = value; }
        }

        [XmlAttribute("userId")]
        public string UserID
        {
            get { return mUserID; }
            set { mUserID = value; }
        }

        [XmlAttribute("lastName")]
        public string UserLastName
        {
            get { return mUserLastName; }
            set { mUserLastName = value; }
        }

        [XmlAttribute("order")]
        public int Order
        {
            get { return mOrder; }
            set { mOrder = value; }
        }
        #endregion Properties

        #region Constructors
        /// <summary>
        /// Constructor, takes the user's names and id
        /// </summary>
        public UserHeaderData(string userFirstName, string userID, string userLastName)
        {
            mUserFirstName = userFirstName;
            mUserID = userID;
            mUserLastName = userLastName;
            // Every header built by this constructor gets Order 30; nothing here checks that value
            // against the other headers.
            mOrder = 30;
        }

        /// <summary>
        /// Basic Constructor, do not use if possible
        /// </summary>
        public UserHeaderData()
        {
        }
        #endregion Constructors

        /// <summary>
        /// Format the user information into rows for printing
        /// </summary>
        public List<PrintItemRow> FormatForPrinting()
        {
            List<PrintItemRow> aReturn = new List<PrintItemRow>();

            // Draw line
            aReturn.Add(new PrintItemRow(PrintFormatter.DrawLine(100)));
            // The blank rows serve only as vertical spacing around the title.
            aReturn.Add(new PrintItemRow(""));

            // Add User Information
            aReturn.Add(new PrintItemRow(mStrings.GetStringWithStoredCulture("txtUserInformation"),
                PrintFormatter.GetCenteredStringFormat(), FontStyle.Bold));

            aReturn.Add(new PrintItemRow(""));

            // Each data row opens with an empty spacer column of RECTANGLE_WIDTH_SPACER, which
            // indents the text.
            PrintItemRow aUserData1 = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
            aUserData1.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
            // The ID sits in a two-column-width cell even though it is alone on its row, so it
            // lines up with the first-name cell below.
            aUserData1.AddColumnPrintItem(string.Format("{0}: {1}",
                mStrings.GetStringWithStoredCulture("txtUserID"), mUserID), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
            aReturn.Add(aUserData1);

            PrintItemRow aUserData2 = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
            aUserData2.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
            aUserData2.AddColumnPrintItem(string.Format("{0}: {1}",
                mStrings.GetStringWithStoredCulture("txtFirstName"), mUserFirstName), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
            // A null name is formatted as empty text after the colon, so the row still prints its
            // label.
            aUserData2.AddColumnPrintItem(string.Format("{0}: {1}",
                mStrings.GetStringWithStoredCulture("txtLastName"), mUserLastName), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
            aReturn.Add(aUserData2);

            return aReturn;
        }
    }
}
