using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using Quasavel.RENTELIO.Common.Printing;
using System.Drawing.Printing;
using System.Resources;
using System.Drawing;
using Quasavel.RENTELIO.Common.StringResources;

namespace Quasavel.RENTELIO.Common.LoggingModule
{
    /// <summary>
    /// Header block for the controller's name, serial number, software version and plugin version.
    /// XmlSerializer writes the public properties as attributes; the private mStrings field is not
    /// written.
    /// </summary>
    [Serializable]
    public class ControllerHeaderData: ILogHeader
    {
        private StringResource mStrings;

        /// <summary>
        /// Default public constuctor
        /// </summary>
        public ControllerHeaderData()
        {
            // Fields start empty rather than null. mOrder stays 0 here, since deserialization sets
            // it from the order attribute.
            mFriendlyName = string.Empty;
            mSerialNumber = string.Empty;
            mSoftwareVersion = string.Empty;
            mPluginVersion = String.Empty;

            // Set here because mStrings isn't serialized, and a deserialized object still needs it
            // for printing.
            mStrings = Common.StringResources.StringDictionary.GetDefaultResource();
        }

        /// <summary>
        /// Public constructor with values passed in
        /// </summary>
        /// <param name="friendlyName">The "friendly name" given to the controller by the user</param>
        /// <param name="serialNumber">The serial number of the controller</param>
        /// <param name="softwareVersion">The version of the controller software</param>
        public ControllerHeaderData(string friendlyName, string serialNumber, string softwareVersion)
        {
            mFriendlyName = friendlyName;
            mSerialNumber = serialNumber;
            mSoftwareVersion = softwareVersion;
            // An empty plugin version leaves the plugin column out of the printout.
            mPluginVersion = string.Empty;
            // 10, against 40 for AuditHeaderData.
            mOrder = 10;

            mStrings = Common.StringResources.StringDictionary.GetDefaultResource();
        }

        /// <summary>
        /// Overloaded constructor to accept the Quasavel CAT plugin version
        /// </summary>
        /// <param name="friendlyName">The "friendly name" given to the controller by the user</param>
        /// <param name="serialNumber">The serial number of the controller</param>
        /// <param name="softwareVersion">The version of the controller software</param>
        /// <param name="pluginVersion">The version of the Quasavel CAT plugin in use</param>
        public ControllerHeaderData(string friendlyName, string serialNumber, string softwareVersion, string pluginVersion)
        {
            mFriendlyName = friendlyName;
            mSerialNumber = serialNumber;
            mSoftwareVersion = softwareVersion;
            mPluginVersion = pluginVersion;
            mOrder = 10;

            mStrings = Common.StringResources.StringDictionary.GetDefaultResource();
        }

        /// <summary>
        /// Format the data in the object for printing
        /// </summary>
        /// <returns>List representing lines of text to be printed</returns>
        public List<PrintItemRow> FormatForPrinting()
        {
            List<PrintItemRow> lRows = new List<PrintItemRow>();

            string lHeaderText = mStrings.GetStringWithStoredCulture("txtControllerInformation");

            //Draw the line between the header and the content
            lRows.Add(new PrintItemRow(PrintFormatter.DrawLine(100)));
            lRows.Add(new PrintItemRow(""));

            //Add header
            lRows.Add(new PrintItemRow(lHeaderText, PrintFormatter.GetCenteredStringFormat(), FontStyle.Bold));
            lRows.Add(new PrintItemRow(""));

            //Add the two items (serial number and software version) for the controller on one line with some identification text

            PrintItemRow lFirstRow = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);

            lFirstRow.AddColumnPrintItem(String.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
            // The serial number and the software version share the first row, in two fixed-width
            // columns after the spacer.
            lFirstRow.AddColumnPrintItem(String.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("txtMACAddress"), mSerialNumber), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
            lFirstRow.AddColumnPrintItem(String.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("txtSoftwareVersion"), mSoftwareVersion), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
      
            lRows.Add(lFirstRow);

            PrintItemRow lSecondRow = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);

            lSecondRow.AddColumnPrintItem(String.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
            lSecondRow.AddColumnPrintItem(String.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("txtControllerName"), mFriendlyName), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);

            // The second row gets a plugin version column only when one is set; with none it has a
            // single data column.
            if (String.IsNullOrEmpty(mPluginVersion) == false)
            {
                    lSecondRow.AddColumnPrintItem(String.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("txtPluginVersion"), mPluginVersion) , PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
            }

            lRows.Add(lSecondRow);

            return lRows;
        }

        /// <summary>
        /// Opportunity to order the meta data in an optimal location based on desired layout
        /// </summary>
        [XmlAttribute("order")]
        public int Order
        {
            get
            {
                return mOrder;
            }
            set
            {
                mOrder = value;
            }
        }

        private string mFriendlyName;
        /// <summary>
        /// The friendly name of the controller
        /// </summary>
        [XmlAttribute("friendlyName")]
        public string FriendlyName
        {
            get 
            { 
                return mFriendlyName; 
            }
            set 
            { 
                mFriendlyName = value; 
            }
        }

        private string mSerialNumber;
        /// <summary>
        /// The serial number of the controller
        /// </summary>
        [XmlAttribute("serialNum")]
        public string SerialNumber
        {
            get 
            { 
                return mSerialNumber; 
            }
            set 
            { 
                mSerialNumber = value; 
            }
        }

        private string mSoftwareVersion;
        /// <summary>
        /// The software version of the controller
        /// </summary>
        [XmlAttribute("softwareVer")]
        public string SoftwareVersion
        {
            get 
            { 
                return mSoftwareVersion; 
            }
            set 
            { 
                mSoftwareVersion = value; 
            }
        }
        private string mPluginVersion;
        /// <summary>
        /// Version of the CAT plugin in use, if applicable
        /// </summary>
        [XmlAttribute("pluginVer")]
        public string PluginVersion
        {
            get
            {
                return mPluginVersion;
            }
            set
            {
                mPluginVersion = value;
            }
        }

        /// <summary>
        /// 0 unless set by a constructor that takes values or by the order attribute.
        /// </summary>
        private int mOrder;
    }
}
