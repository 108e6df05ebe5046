/*
 * Holds one pump's identifying values as XML attributes and turns them into localized rows for
 * printing. The parameterless constructor lets the XML serializer create an instance and fill it
 * through the property setters. The full constructor sets the private fields directly.
 * FormatForPrinting reads those same fields, along with labels from the string resource fetched
 * when the object is built, and returns its rows in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;//use this for font mangement, this is from GDI
using System.Globalization;
using System.Linq;



using Quasavel.RENTELIO.Common.Printing;
using Quasavel.RENTELIO.Common.StringResources;
using System.Xml.Serialization;

namespace Quasavel.RENTELIO.Common.LoggingModule
{
    /// <summary>
    /// The XmlAttribute names below, not the property names, are what appear in the XML, so
    /// changing one stops existing files from filling that property.
    /// </summary>
    [System.SerializableAttribute()]
    public class ML300HeaderData: ILogHeader
    {
        #region Properties
        

        private string mFirmwareVersion;
        /// <summary>
        /// Property Stroage
        /// mapping to xml to identify record, record need to mapping to xml attribute
        /// prop to be declared for serialization
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("FirmwareVer")]
        public string FirmwareVersion
        {
            get
            {
                return this.mFirmwareVersion;
            }
            set
            {
                this.mFirmwareVersion = value;
            }
        }


        /// <summary>
        /// Property Stroage
        /// </summary>
        private uint mSyringeVolume;
        /// <summary>
        /// Being uint, the volume cannot hold a negative value, and FormatForPrinting does not
        /// print it.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("SyringeVol")]
        public uint SyringeVolume//unit nano liters
        {
            get
            {
                return this.mSyringeVolume;
            }
            set
            {
                this.mSyringeVolume = value;
            }
        }

        private string mValveType;
        [System.Xml.Serialization.XmlAttributeAttribute("ValveType")]
        public string ValveType
        {
            get
            {
                return this.mValveType;
            }
            set
            {
                this.mValveType = value;
            }
        }

        /// <summary>
        /// XML attribute names are case-sensitive, so "serialNum" must match the file exactly even
        /// though its casing differs from "FirmwareVer" and "SyringeVol".
        /// </summary>
        private string mSerialNumber;
        /// <summary>
        /// the real serial number in string
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("serialNum")]
        public string SerialNumber
        {
            get
            {
                return this.mSerialNumber;
            }
            set
            {
                this.mSerialNumber = value;
            }
        }


        private string mFriendlyName;
        [System.Xml.Serialization.XmlAttributeAttribute("friendlyName")]
        public string FriendlyName
        {
            get
            {
                return this.mFriendlyName;
            }
            set
            {
                this.mFriendlyName = value;
            }
        }

        private string mLastCalibrationDate;
        [System.Xml.Serialization.XmlAttributeAttribute("lastCalibrationDate")]
        public string LastCalibrationDate
        {
            get
            {
                return this.mLastCalibrationDate;
            }
            set
            {
                this.mLastCalibrationDate = value;
            }
        }

        private string mInstrumentDriverVersion;
        [System.Xml.Serialization.XmlAttributeAttribute("instrumentDriverVersion")]
        public string InstrumentDriverVersion
        {
            get
            {
                return this.mInstrumentDriverVersion;
            }
            set
            {
                this.mInstrumentDriverVersion = value;
            }
        }

        /// <summary>
        /// The full constructor always sets this to 20, while the parameterless one leaves it at 0
        /// until the serializer reads the "order" attribute.
        /// </summary>
        private int mOrder;
        /// <summary>
        /// header order in the file, make sure they are in correct order at the beginning of loading
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("order")]
        public int Order
        {
            get
            {
                return this.mOrder;
            }
            set
            {
                this.mOrder = value;
            }
        }
        /// <summary>
        /// Localization
        /// simple parameter variable for localization
        /// </summary>
        private StringResource mStrings = StringDictionary.GetDefaultResource();
        #endregion
        #region Constructors
        /// <summary>
        /// Assigns the backing fields directly, so any logic later added to the setters would not
        /// run here, and Order is fixed at 20 whatever the arguments are.
        /// </summary>
        public ML300HeaderData(string instrumentDriverVersion, string firmwareVersion, uint syringeVolume, uint syringeInitialVolume, string valveType, string serialNumber, string friendlyName, string lastCalibrationDate)
        {
            this.mFirmwareVersion = firmwareVersion;
            this.mFriendlyName = friendlyName;
            this.mSyringeVolume = syringeVolume;
            this.mValveType = valveType;
            this.mSerialNumber = serialNumber;
            this.mInstrumentDriverVersion = instrumentDriverVersion;
            this.mOrder = 20;
            this.mLastCalibrationDate = lastCalibrationDate;
        }
        /// <summary>
        /// logging module
        /// create an object for serialization of elements
        /// </summary>
        public ML300HeaderData()
        {
            //empty constructor is needed
        }
        #endregion
        #region Member Functions
        /// <summary>
        /// Builds six rows in this order: a 100-character underscore rule, a blank row, a bold
        /// centered title, another blank row, then two rows of label and value pairs; a null field
        /// prints as its label and colon only, because string.Format renders null as empty.
        /// </summary>
        public List<PrintItemRow> FormatForPrinting()
        {
            List<PrintItemRow> lPrintItemRow = new List<PrintItemRow>();

            //Lines Header
            lPrintItemRow.Add( new PrintItemRow( PrintFormatter.DrawLine( 100 ) ) );
            // The empty rows act as vertical spacing between the rule, the title and the data
            // rows.
            lPrintItemRow.Add( new PrintItemRow( "" ) );

            //Pump Information
            lPrintItemRow.Add( new PrintItemRow( mStrings.GetStringWithStoredCulture( "txtML300PumpInformation" ), PrintFormatter.GetCenteredStringFormat(), FontStyle.Bold ) );

            lPrintItemRow.Add( new PrintItemRow( "" ) );

            //Serial Number, Firmware Version
            PrintItemRow lSerialFirmwareRow = new PrintItemRow( PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular );
            // An empty 30-wide column indents the row, and each data column is (780 - 30) / 2 =
            // 375 wide, so 30 + 375 + 375 fills the full 780 width.
            lSerialFirmwareRow.AddColumnPrintItem( string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER );
            lSerialFirmwareRow.AddColumnPrintItem( string.Format( "{0}: {1}", mStrings.GetStringWithStoredCulture( "txtSerialNumber" ), this.mSerialNumber ), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER );
            lSerialFirmwareRow.AddColumnPrintItem( string.Format( "{0}: {1}", mStrings.GetStringWithStoredCulture( "txtFirmwareVersion" ), this.mFirmwareVersion ), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER );
            lPrintItemRow.Add( lSerialFirmwareRow );

            //Device Version, Last Calibration Date
            PrintItemRow lVersionCalibrationRow = new PrintItemRow( PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular );
            lVersionCalibrationRow.AddColumnPrintItem( string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER );
            // The "device version" label is paired with the instrument driver version, not the
            // firmware version, which is printed on the row above.
            lVersionCalibrationRow.AddColumnPrintItem( string.Format( "{0}: {1}", mStrings.GetStringWithStoredCulture( "txtDeviceVersion" ), this.mInstrumentDriverVersion ), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER );
            // The calibration date is printed exactly as stored, without parsing or reformatting
            // it.
            lVersionCalibrationRow.AddColumnPrintItem( string.Format( "{0}: {1}", mStrings.GetStringWithStoredCulture( "txtLastCalibrationDate" ), this.mLastCalibrationDate ), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER );
            lPrintItemRow.Add( lVersionCalibrationRow );

            return lPrintItemRow;
        }

        /// <summary>
        /// convert date time as string to DateTime data structure
        /// </summary>
        /// <param name="pDateTimeAsString"></param>
        /// <returns></returns>
        private DateTime ParseDateTime( string pDateTimeAsString )
        {
            // With en-US rules, a numeric date is read month first; a string it cannot recognize
            // makes DateTime.Parse throw FormatException, and a null string makes it throw
            // ArgumentNullException.
            IFormatProvider lFormatProvider = new CultureInfo( "en-US", true );
            return DateTime.Parse( pDateTimeAsString, lFormatProvider );
        }
    }
    #endregion
}
