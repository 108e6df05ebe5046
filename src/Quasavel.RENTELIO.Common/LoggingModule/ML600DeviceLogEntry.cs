/*
 * Holds one XML-serializable snapshot of a pump: the flow rate, syringe volume and valve position
 * for each of the left and right sides, plus a pump ID and a serial number. Each public property
 * is a plain get/set over a private field. Each one is written as a short-named XML attribute, so
 * an entry is a single attribute-only element. Entries are filled either through the
 * eight-argument constructor or by XmlSerializer, which sets the properties one by one after
 * calling the parameterless constructor.
 */
using System;
using System.Xml.Serialization;

namespace Quasavel.RENTELIO.Common.LoggingModule
{
	/// <summary>
	/// This represents a single log entry, whether by rpc or by method.
	/// </summary>
	[Serializable]
	public class ML600DeviceLogEntry
	{
		/// <summary>
		/// These attribute names are the keys stored in saved XML. If one is renamed, XmlSerializer
		/// skips the old attribute in existing files, and the property keeps its default (0 or
		/// null).
		/// </summary>
		[XmlAttribute("lFlowRate")]
		public int LeftSyringeFlowRate_nl_s
		{
			get
			{
				return mLeftSyringeFlowRate_nl_s;
			}
			set
			{
				mLeftSyringeFlowRate_nl_s = value;
			}
		}

		[XmlAttribute("lSyringeVol")]
		public int LeftSyringeVolume_nl
		{
			get
			{
				return mLeftSyringeVolume_nl;
			}
			set
			{
				mLeftSyringeVolume_nl = value;
			}
		}

		[XmlAttribute("lValvePos")]
		public string LeftValvePosition
		{
			get
			{
				return mLeftValvePosition;
			}
			set
			{
				mLeftValvePosition = value;
			}
		}

		[XmlAttribute("rFlowRate")]
		public int RightSyringeFlowRate_nl_s
		{
			get
			{
				return mRightSyringeFlowRate_nl_s;
			}
			set
			{
				mRightSyringeFlowRate_nl_s = value;
			}
		}

		[XmlAttribute("rSyringeVol")]
		public int RightSyringeVolume_nl
		{
			get
			{
				return mRightSyringeVolume_nl;
			}
			set
			{
				mRightSyringeVolume_nl = value;
			}
		}

		[XmlAttribute("rValvePos")]
		public string RightValvePosition
		{
			get
			{
				return mRightValvePosition;
			}
			set
			{
				mRightValvePosition = value;
			}
		}

		[XmlAttribute("pumpId")]
		public string PumpID
		{
			get
			{
				return mPumpID;
			}
			set
			{
				mPumpID = value;
			}
		}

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
		/// <summary>
		/// The serial number comes before the pump ID here, which is the reverse of the property
		/// order. Positional string arguments must follow this order or the two values are swapped
		/// silently.
		/// </summary>
		public ML600DeviceLogEntry(int syringeFlowRateLeft_nl_s, int syringeVolumeLeft_nl, string valvePositionLeft, int syringeFlowRateRight_nl_s, int syringeVolumeRight_nl, string valvePositionRight, string serialNumber, string pumpID)
		{
			this.mLeftSyringeFlowRate_nl_s = syringeFlowRateLeft_nl_s;
			this.mLeftSyringeVolume_nl = syringeVolumeLeft_nl;
			this.mLeftValvePosition = valvePositionLeft;
			this.mRightSyringeFlowRate_nl_s = syringeFlowRateRight_nl_s;
			this.mRightSyringeVolume_nl = syringeVolumeRight_nl;
			this.mRightValvePosition = valvePositionRight;
			this.mSerialNumber = serialNumber;
			this.mPumpID = pumpID;
		}
		/// <summary>
		/// XmlSerializer needs a public parameterless constructor to rebuild entries, so removing
		/// this breaks reading logs back.
		/// </summary>
		public ML600DeviceLogEntry()
		{
		}
		private int mLeftSyringeFlowRate_nl_s;

		private int mLeftSyringeVolume_nl;

		private string mLeftValvePosition;

		private int mRightSyringeFlowRate_nl_s;

		private int mRightSyringeVolume_nl;

		private string mRightValvePosition;

		private string mPumpID;

		private string mSerialNumber;
	}
}
