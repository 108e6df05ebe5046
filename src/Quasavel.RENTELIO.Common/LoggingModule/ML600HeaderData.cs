/*
 * Holds the configuration of an ML600 pump and turns it into print rows for a log printout. The
 * stored configuration covers firmware, serial number, type, friendly name, calibration date, and
 * per-side syringe volume, initial volume and valve type. The two data constructors set Duality,
 * and FormatForPrinting uses that flag alone to pick the six-row dual layout or the four-row
 * single layout. Both layouts look up their labels through the shared string resource. They also
 * parse the stored calibration date string with en-US rules before printing it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Quasavel.RENTELIO.Common.MethodData;
using Quasavel.RENTELIO.Common.Printing;
using Quasavel.RENTELIO.Common.StringResources;
using System.Text;
using System.Xml.Serialization;
using Quasavel.RENTELIO.Common.Locator;
using Quasavel.RENTELIO.Common.FileIO;

namespace Quasavel.RENTELIO.Common.LoggingModule
{
	[Serializable]
	public class ML600HeaderData : ILogHeader
	{
		#region Instance Variables

		/// <summary>
		/// Firmware, serial number, type and friendly name are kept as text and printed as they
		/// are. The calibration date is also text, but it is reparsed into a DateTime when printed.
		/// </summary>
		private String mFirmwareVersion;
		private uint mLeftSyringeVolume;
		private uint mLeftSyringeInitialVolume;
		private string mLeftValveType;
		private uint mRightSyringeVolume;
		private uint mRightSyringeInitialVolume;
		private string mRightValveType;
		private String mSerialNumber;
        private String mType;
        private String mFriendlyName;
        private String mLastCalibrationDate;
        /// <summary>
        /// Both data constructors set this to 20; the parameterless constructor leaves it at 0.
        /// </summary>
        private int mOrder;
		/// <summary>
		/// Decides the print layout: the dual-side constructor sets it to true, while the
		/// single-side constructor and the parameterless default leave it false.
		/// </summary>
		private bool mDuality;

		#endregion

		#region Properties

		/// <summary>
		/// These short XmlAttribute names are the attribute names written to and read from XML.
		/// Renaming them stops existing data from mapping onto these properties.
		/// </summary>
		[XmlAttribute("firmwareVer")]
		public String FirmwareVersion
		{
			get { return mFirmwareVersion; }
			set { mFirmwareVersion = value; }
		}

		[XmlAttribute("lSyringeVol")]
		public uint LeftSyringeVolume
		{
			get { return mLeftSyringeVolume; }
			set { mLeftSyringeVolume = value; }
		}

		[XmlAttribute("lSyringeInitVol")]
		public uint LeftSyringeInitialVolume
		{
			get { return mLeftSyringeInitialVolume; }
			set { mLeftSyringeInitialVolume = value; }
		}

        [XmlAttribute("lValveType")]
        public string LeftValveType
		{
			get { return mLeftValveType; }
			set { mLeftValveType = value; }
		}

		[XmlAttribute("rSyringeVol")]
		public uint RightSyringeVolume
		{
			get { return mRightSyringeVolume; }
			set { mRightSyringeVolume = value; }
		}

		[XmlAttribute("rSyringeInitVol")]
		public uint RightSyringeInitialVolume
		{
			get { return mRightSyringeInitialVolume; }
			set { mRightSyringeInitialVolume = value; }
		}

        [XmlAttribute("rValveType")]
        public string RightValveType
		{
			get { return mRightValveType; }
			set { mRightValveType = value; }
		}

		[XmlAttribute("serialNum")]
		public String SerialNumber
		{
			get { return mSerialNumber; }
			set { mSerialNumber = value; }
		}
        [XmlAttribute("type")]
        public String Type
        {
            get { return mType; }
            set { mType = value; }
        }

        [XmlAttribute("friendlyName")]
        public String FriendlyName
        {
            get { return mFriendlyName; }
            set { mFriendlyName = value; }
        }

        [XmlAttribute("lastCalibrationDate")]
        public String LastCalibrationDate
        {
            get { return mLastCalibrationDate; }
            set { mLastCalibrationDate = value; }
        }

        [XmlAttribute("order")]
        public int Order
        {
            get { return mOrder; }
            set { mOrder = value; }
        }

        [XmlAttribute("duality")]
        public bool Duality
        {
            get { return mDuality; }
            set { mDuality = value; }
        }

		/// <summary>
		/// This field initializer runs for every constructor, including the parameterless one, so
		/// label lookups work whichever constructor was used.
		/// </summary>
		StringResource mStrings = StringDictionary.GetDefaultResource();
        #endregion

		#region Constructors

		/// <summary>
		/// Dual-side header: records both syringes and valves and sets Duality, so printing uses
		/// the six-row layout.
		/// </summary>
		public ML600HeaderData(String firmwareVersion, uint leftSyringeVolume, uint leftSyringeInitialVolume, string leftValveType,
							   uint rightSyringeVolume, uint rightSyringeInitialVolume, string rightValveType,
							   String serialNumber, String friendlyName, String type, String lastCalibrationDate)
		{
			mFirmwareVersion = firmwareVersion;
			mFriendlyName = friendlyName;
			mLeftSyringeVolume = leftSyringeVolume;
			mLeftSyringeInitialVolume = leftSyringeInitialVolume;
			mLeftValveType = leftValveType;
			mRightSyringeVolume = rightSyringeVolume;
			mRightSyringeInitialVolume = rightSyringeInitialVolume;
			mRightValveType = rightValveType;
			mSerialNumber = serialNumber;
            mType = type;
            mOrder = 20;
			mLastCalibrationDate = lastCalibrationDate;
			mDuality = true;
		}

		/// <summary>
		/// Single-side header: the right volumes become 0, the right valve type becomes an empty
		/// string, and Duality is false. Printing therefore uses the four-row layout, which shows
		/// only the left values.
		/// </summary>
		public ML600HeaderData(String firmwareVersion, uint leftSyringeVolume, uint leftSyringeInitialVolume, string leftValveType,
							   String serialNumber, String friendlyName, String type, String lastCalibrationDate)
		{
			mFirmwareVersion = firmwareVersion;
			mFriendlyName = friendlyName;
			mLeftSyringeVolume = leftSyringeVolume;
			mLeftSyringeInitialVolume = leftSyringeInitialVolume;
			mLeftValveType = leftValveType;
			mRightSyringeVolume = 0;
			mRightSyringeInitialVolume = 0;
			mRightValveType = "";
			mSerialNumber = serialNumber;
            mType = type;
            mOrder = 20;
			mLastCalibrationDate = lastCalibrationDate;
			mDuality = false;
		}

		/// <summary>
		/// Leaves every field at its default: Duality false, Order 0, strings null.
		/// FormatForPrinting would then take the single layout, and it needs LeftValveType and a
		/// parseable LastCalibrationDate set first.
		/// </summary>
		public ML600HeaderData()
		{
		}

		#endregion

        public List<PrintItemRow> FormatForPrinting()
        {
            List<PrintItemRow> retVal = new List<PrintItemRow>();
            // Only the flag decides the layout; the right-side values are never checked. A header
            // with Duality true and zero right volumes still prints the right-side rows.
            if (Duality)
            {
                retVal = FormatForDualPump();
            }
            else
            {
                retVal = FormatForSinglePump();
            }
        
            return retVal;
        }

        #region Formatting Methods
        public List<PrintItemRow> FormatForDualPump()
        {
            List<PrintItemRow> retVal = new List<PrintItemRow>();
            // Both layouts open with a separator line, a blank row, a bold centred title and
            // another blank row.
            retVal.Add(new PrintItemRow(PrintFormatter.DrawLine(100)));
            retVal.Add(new PrintItemRow(""));
            retVal.Add(new PrintItemRow(mStrings.GetStringWithStoredCulture("ML600PumpInformation"), PrintFormatter.GetCenteredStringFormat(), FontStyle.Bold));
            retVal.Add(new PrintItemRow(""));

            // Every detail row starts with an empty spacer column, followed by up to two
            // fixed-width columns. The first holds left/right side details and the second holds
            // general pump details.
            PrintItemRow row1 = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
            row1.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
            // mLeftValveType and mRightValveType must be non-null for these ToString calls.
            row1.AddColumnPrintItem(String.Format("{0} {1}: {2}", mStrings.GetStringWithStoredCulture("Left"), mStrings.GetStringWithStoredCulture("ValveType"), this.mLeftValveType.ToString()), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
            row1.AddColumnPrintItem(String.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("Type"), this.Type), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);

            retVal.Add(row1);

            PrintItemRow row2 = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
            row2.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
            row2.AddColumnPrintItem(String.Format("{0} {1}: {2}", mStrings.GetStringWithStoredCulture("Right"), mStrings.GetStringWithStoredCulture("ValveType"), this.mRightValveType.ToString()), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
            row2.AddColumnPrintItem(String.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("SerialNumber"), this.mSerialNumber), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);

            retVal.Add(row2);

            PrintItemRow row3 = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
            row3.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
            // Each unsigned volume is cast to int before being handed to
            // PrintFormatter.FormatVolumeToMicroLiters.
            row3.AddColumnPrintItem(String.Format("{0} {1}: {2}", mStrings.GetStringWithStoredCulture("Left"), mStrings.GetStringWithStoredCulture("SyringeSize"), PrintFormatter.FormatVolumeToMicroLiters((int)this.mLeftSyringeVolume)), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
            // The Pump ID column shows the friendly name.
            row3.AddColumnPrintItem(String.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("PumpId"), this.mFriendlyName), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);

            retVal.Add(row3);

            PrintItemRow row4 = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
            row4.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
            row4.AddColumnPrintItem(String.Format("{0} {1}: {2}", mStrings.GetStringWithStoredCulture("Right"), mStrings.GetStringWithStoredCulture("SyringeSize"), PrintFormatter.FormatVolumeToMicroLiters((int)this.mRightSyringeVolume)), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
            row4.AddColumnPrintItem(String.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("Firmware"), this.mFirmwareVersion), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);

            retVal.Add(row4);

            PrintItemRow row5 = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
            row5.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
            row5.AddColumnPrintItem(String.Format("{0} {1}: {2}", mStrings.GetStringWithStoredCulture("Left"), mStrings.GetStringWithStoredCulture("InitialVolume"), PrintFormatter.FormatVolumeToMicroLiters((int)this.mLeftSyringeInitialVolume)), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
            // Parsing happens during formatting, so a null or unparsable calibration string makes
            // the whole printout fail.
            DateTime calTime = ParseDateTime(mLastCalibrationDate);
            // The date is printed month first with a two-digit year, however the stored string was
            // written.
            row5.AddColumnPrintItem(String.Format("{0}: {1:MM/dd/yy}", mStrings.GetStringWithStoredCulture("LastCalibrationDate"), calTime), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);

            retVal.Add(row5);

            PrintItemRow row6 = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
            row6.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
            // The last row holds only the right initial volume, so its second column is absent.
            row6.AddColumnPrintItem(String.Format("{0} {1}: {2}", mStrings.GetStringWithStoredCulture("Right"), mStrings.GetStringWithStoredCulture("InitialVolume"), PrintFormatter.FormatVolumeToMicroLiters((int)this.mRightSyringeInitialVolume)), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);

            retVal.Add(row6);

            return retVal;
        }

        /// <summary>
        /// Uses the same header as the dual layout, but the labels carry no Left/Right prefix and
        /// only left-side fields are shown.
        /// </summary>
        public List<PrintItemRow> FormatForSinglePump()
        {
            List<PrintItemRow> retVal = new List<PrintItemRow>();

            retVal.Add(new PrintItemRow(PrintFormatter.DrawLine(100)));
            retVal.Add(new PrintItemRow(""));
            retVal.Add(new PrintItemRow(mStrings.GetStringWithStoredCulture("ML600PumpInformation"), PrintFormatter.GetCenteredStringFormat(), FontStyle.Bold));
            retVal.Add(new PrintItemRow(""));

            PrintItemRow row1 = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
            row1.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
            row1.AddColumnPrintItem(String.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("ValveType"), this.mLeftValveType.ToString()), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
            row1.AddColumnPrintItem(String.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("Type"), this.Type), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);

            retVal.Add(row1);

            PrintItemRow row2 = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
            row2.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
            row2.AddColumnPrintItem(String.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("SyringeSize"), PrintFormatter.FormatVolumeToMicroLiters((int)this.mLeftSyringeVolume)), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
            row2.AddColumnPrintItem(String.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("SerialNumber"), this.mSerialNumber), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);

            retVal.Add(row2);

            PrintItemRow row3 = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
            row3.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
            row3.AddColumnPrintItem(String.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("InitialVolume"), PrintFormatter.FormatVolumeToMicroLiters((int)this.mLeftSyringeInitialVolume)), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
            row3.AddColumnPrintItem(String.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("PumpId"), this.mFriendlyName), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);

            retVal.Add(row3);

            PrintItemRow row4 = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
            row4.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
            // As in the dual layout, the calibration string is parsed here, so it must be non-null
            // and readable under en-US rules.
            DateTime calTime = ParseDateTime(mLastCalibrationDate);
            row4.AddColumnPrintItem(String.Format("{0}: {1:MM/dd/yy}", mStrings.GetStringWithStoredCulture("LastCalibrationDate"), calTime), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
            row4.AddColumnPrintItem(String.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("Firmware"), this.mFirmwareVersion), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);

            retVal.Add(row4);

            return retVal;
        }
        #endregion

        /// <summary>
        /// Uses en-US rules with user overrides allowed (the true argument), so an all-numeric date
        /// is read month first. DateTime.Parse throws FormatException for text it cannot read and
        /// ArgumentNullException for null.
        /// </summary>
        private DateTime ParseDateTime(string pDateTimeAsString)
        {
            IFormatProvider culture = new System.Globalization.CultureInfo("en-US", true);
            return DateTime.Parse(pDateTimeAsString, culture);
        }
    }
}
