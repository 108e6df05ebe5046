using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Security.Cryptography.Xml;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Globalization;
using Quasavel.RENTELIO.Common.Printing;
using Quasavel.RENTELIO.Common.StringResources;

namespace Quasavel.RENTELIO.Common.LoggingModule
{
    /// <summary>
    /// A log entry for a specific step in an ML600 method, this collects pumpLogEntries from all of the system's pumps that lead to a step
    /// </summary>
    [Serializable()]
    public partial class ML600LogEntry : ILogEntry
    {
        /// <summary>
        /// StringReasource to be used for printing
        /// </summary>
        private StringResource mStrings = Quasavel.RENTELIO.Common.StringResources.StringDictionary.GetDefaultResource();

        /// <summary>
        /// Delay duration between steps, in seconds.  This could be either a programmed delay between steps
        /// in the method, or the period between XYZ staging work based on the maximum flow rate.
        /// </summary>
        private string mDelay;

        /// <summary>
        /// Delay duration between steps, in seconds.  This could be either a programmed delay between steps
        /// in the method, or the period between XYZ staging work based on the maximum flow rate.
        /// </summary>
        [XmlAttribute("delay")]
        public string Delay
        {
            get { return mDelay; }
            set { mDelay = value; }
        }

        /// <summary>
        /// system time when the step was completed
        /// </summary>
        private string mEndTime;

        /// <summary>
        /// system time when the step was completed
        /// </summary>
        [XmlAttribute("endTime")]
        public string EndTime
        {
            get { return mEndTime; }
            set { mEndTime = value; }
        }

        /// <summary>
        /// ML600 log entries from any pumps that might have moved during this step
        /// </summary>
        private List<ML600DeviceLogEntry> mPumpLogEntries;

        /// <summary>
        /// ML600 log entries from any pumps that might have moved during this step
        /// </summary>
        public List<ML600DeviceLogEntry> PumpLogEntries
        {
            get { return mPumpLogEntries;}
            set { mPumpLogEntries = value;}
        }

        /// <summary>
        /// system time when the step was begun
        /// </summary>
        private string mStartTime;

        /// <summary>
        /// system time when the step was begun
        /// </summary>
        [XmlAttribute("startTime")]
        public string StartTime
        {
            get { return mStartTime; }
            set { mStartTime = value; }
        }

        /// <summary>
        /// The number of the step in the method (e.g., 3 for the third step), including steps in subroutines or loops
        /// </summary>
        private int mStepNumber;

        /// <summary>
        /// The number of the step in the method (e.g., 3 for the third step), including steps in subroutines or loops
        /// </summary>
        [XmlAttribute("stepNum")]
        public int StepNumber
        {
            get { return mStepNumber; }
            set { mStepNumber = value; }
        }

        /// <summary>
        /// Any delay triggering listened to by the device that did this step
        /// </summary>
        private string mTriggering;

        /// <summary>
        /// Any delay triggering listened to by the device that did this step
        /// </summary>
        [XmlAttribute("triggering")]
        public string Triggering
        {
            get { return mTriggering; }
            set { mTriggering = value; }
        }

        /// <summary>
        /// Counters
        /// </summary>
        private UInt32[] mCounters;

        /// <summary>
        /// Counter
        /// </summary>
        public UInt32[] Counters
        {
            get { return mCounters; }
            set { mCounters = value; }
        }

        /// <summary>
        /// TTLState
        /// </summary>
        private string mTTLState;

        /// <summary>
        /// TTLState
        /// </summary>
        [XmlAttribute("TTLState")]
        public string TTLState
        {
            get { return mTTLState; }
            set { mTTLState = value; }
        }

        /// <summary>
        /// Step duration
        /// </summary>
        private string mDuration;

        /// <summary>
        /// Duration
        /// </summary>
        [XmlAttribute("Duration")]
        public string Duration
        {
            get { return mDuration; }
            set { mDuration = value; }
        }

        /// <summary>
        /// Instructional text
        /// </summary>
        private string mInstText;

        /// <summary>
        /// Instructional text
        /// </summary>
        [XmlAttribute("InstructionalText")]
        public string InstructionalText
        {
            get { return mInstText; }
            set { mInstText = value; }
        }
        /// <summary>
        /// Constructor for ML600LogEntry
        /// </summary>
        /// <param name="delay"> Delay duration between steps, in seconds.  This could be either a programmed delay between steps in the method, or the period between XYZ staging work </param>
        /// <param name="endTime"> system time when the step was completed </param>
        /// <param name="deviceLogEntries"> ML600 log entries from any device that might have moved during this step </param>
        /// <param name="startTime"> system time when the step was initiated </param>
        /// <param name="stepNumber"> the number of the step in the method </param>
        /// <param name="triggering"> Any delay triggering listened to by the device that did this step </param>
		/// <param name="tTLState">TTL State</param>
		/// <param name="counters">Counter</param>
        /// <param name="instructionalText"> method instructional text</param>
        public ML600LogEntry(string delay, string endTime, List<ML600DeviceLogEntry> deviceLogEntries, string startTime, int stepNumber, string triggering, string tTLState, UInt32[] counters, string instructionalText)
        {
            // The list is stored as given. It must not be null for printing, which reads its
            // Count.
            mDelay = delay;
            mEndTime = endTime;
            mPumpLogEntries = deviceLogEntries;
            mStartTime = startTime;
            mStepNumber = stepNumber;
            mTriggering = triggering;
            mTTLState = tTLState;
            mCounters = counters;
            mInstText = instructionalText;
        }
        /// <summary>
        /// Creates an empty log entry.
        /// </summary>
        public ML600LogEntry()
        {
			mPumpLogEntries = new List<ML600DeviceLogEntry>();
            // Six counters by default. The other constructor takes the caller's array as is,
            // whatever its length.
            mCounters = new UInt32[6];
            mInstText = String.Empty;
        }

        /// <summary>
        /// All properties will be translated to strings and sent to the printer.  The objects numbers can not be read 
        /// in any meaningfull manner, the need to be translated into human readable format.
        /// </summary>
        /// <returns>String version of an the log entry.</returns>
        public List<PrintItemRow> FormatForPrinting(PrintItemRowColumnHeaders pHeaders)
        {
            // pHeaders must not be null. Both layouts read pHeaders.Headers.
            List<PrintItemRow> rows = new List<PrintItemRow>();
            // Zero or one pump takes the single layout. Only two or more pumps get one line each.
            if (this.mPumpLogEntries.Count > 1)
            {
                FormatForMultiplePumps(rows, pHeaders);
            }
            else
            {
                FormatForSinglePump(rows, pHeaders);
            }
            return rows;
        }

        /// <summary>
        /// Formats a print line for a single pump.
        /// </summary>
        /// <param name="rows">Rows is filled out by this method.</param>
        /// <param name="pHeaders">Print headers.</param>
        private void FormatForSinglePump(List<PrintItemRow> rows, PrintItemRowColumnHeaders pHeaders)
        {
            PrintItemRow row = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, System.Drawing.FontStyle.Regular);
            // A step that moved no pump passes null. GetField then returns blanks for every pump
            // field.
            ML600DeviceLogEntry device = (this.mPumpLogEntries.Count > 0) ? this.mPumpLogEntries[0] : null;
            for (int i = 0; i < pHeaders.Headers.Count; i++)
            {
                PrintItemColumnHeader currentHeader = pHeaders.Headers[i];                  
                string columnText = this.GetField(currentHeader, device);
                if (currentHeader.HeaderKey == (int)eLoggedFields.InstructionalText)
                {
                    if (!String.IsNullOrEmpty(columnText))
                    {
                        // The row built so far is closed and the text starts its own row. Headers
                        // after this one are appended to the text row.
                        rows.Add(row);
                        row = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, System.Drawing.FontStyle.Regular);
                        string formattedInstructionalText = String.Format("\t\t{0}: {1}", currentHeader.HeaderText, columnText);
                        row.AddColumnPrintItem(formattedInstructionalText, LoggedFieldsWidth.GetFieldWidth(eLoggedFields.InstructionalText, false));
                    }
                }
                else
                {
                    // Empty text adds no cell at all, so a blank instructional text leaves no gap
                    // in the row.
                    row.AddColumnPrintItem(columnText, currentHeader.HeaderSize);
                }
			}
            rows.Add(row);
        }

        /// <summary>
        /// This function returns a formatted string based on what value key is passed.
        /// </summary>
        /// <param name="header">The HeaderKey indictes what field to grab.</param>
        /// <param name="device">The pump that the data will be grabbed from.</param>
        /// <returns>A formatted string for printing</returns>
        private string GetField(PrintItemColumnHeader header, ML600DeviceLogEntry device)
        {
            string result = String.Empty;
            // Step fields and the instructional text come from the entry itself. Every other case
            // dereferences device, so a null device must stop here.
            if (device == null && !IsStepField(header.HeaderKey) && header.HeaderKey != (int)eLoggedFields.InstructionalText)
            {
                // a step that moved no pump has no pump fields
                return result;
            }
            
            switch (header.HeaderKey)
            {
                case (int)eLoggedFields.LeftSyringeFlowRate:
                    result = String.Format("{0}", PrintFormatter.FormatFlowRateToMicroLitersPerSec(device.LeftSyringeFlowRate_nl_s)) ;
                    break;
                case (int)eLoggedFields.RightSyringeFlowRate:
                    result = String.Format("{0}", PrintFormatter.FormatFlowRateToMicroLitersPerSec(device.RightSyringeFlowRate_nl_s)) ;
                    break;
                case (int)eLoggedFields.StepNumber:
                    result = String.Format("{0}", this.mStepNumber);
                    break;
                case (int)eLoggedFields.PumpID:
                    result = String.Format("{0}", device.PumpID);
                    break;
                case (int)eLoggedFields.StartTime:
                    DateTime startDateTime = this.ParseDateTime(this.mStartTime);
                    // 24-hour time with no leading zero on the hour, for example 9:05:07.
                    result = String.Format("{0:H:mm:ss}", startDateTime);
                    break;
                case (int)eLoggedFields.Trigger:
                    if (!String.IsNullOrEmpty(this.mTriggering))
                    {
                        // mTriggering is used as a string resource key, not printed directly.
                        result = String.Format("{0}", mStrings.GetStringWithStoredCulture(this.mTriggering));
                    }
                    else
                    {
                        result = String.Empty;
                    }
                    break;
                case (int)eLoggedFields.TTLOutput:
                    result = String.Format("{0}", this.mTTLState);
                    break;
                case (int)eLoggedFields.LeftVolumeAndPosition:
                    // The valve position is padded left-aligned to six characters, for example "A"
                    // becomes "A     ", so the column width stays fixed.
                    result = String.Format("{0}/{1,-6}", PrintFormatter.FormatVolumeToMicroLiters(device.LeftSyringeVolume_nl),device.LeftValvePosition);
                    break;
                case (int)eLoggedFields.RightVolumeAndPosition:
                    result = String.Format("{0}/{1,-6}", PrintFormatter.FormatVolumeToMicroLiters(device.RightSyringeVolume_nl),device.RightValvePosition);
                    break;
                case (int)eLoggedFields.Duration:
                    // Duration is recomputed from the start and end strings, not taken from the
                    // Duration property. Both must parse as en-US, and the result is only as fine
                    // as those strings.
                    TimeSpan timeSpan = this.ParseDateTime(this.mEndTime) - this.ParseDateTime(this.mStartTime);
                    if (timeSpan == TimeSpan.Zero)
                    {   //some systems may clock too quickly to capture the clock change.  Manufactured results are easier to 
                        //understand than zeros in this instance.  
                        timeSpan = new TimeSpan(0, 0, 1);
                    }
                    // A TimeSpan prints as hh:mm:ss, for example 90 seconds prints as 00:01:30. A
                    // negative span keeps its minus sign.
                    result = String.Format("{0}", timeSpan);
                    break;
                case (int)eLoggedFields.InstructionalText:
                    result = String.Format("{0}", this.InstructionalText);
                    break;
                default:
                    break;
            }
            return result;
        }
        /// <summary>
        /// Performs a formatted parsing of a string to a DateTime.
        /// </summary>
        /// <param name="pDateTimeAsString">The string to be converted</param>
        /// <returns>The DateTime equivelent of the string</returns>
        private DateTime ParseDateTime(string pDateTimeAsString)
        {
            //Sets to U.S.A. as the default time formatter of the system arcitecture as not to crash the log regardless of the OS.
            IFormatProvider culture = new CultureInfo("en-US", true);
            // Null throws ArgumentNullException and unparseable text throws FormatException, which
            // stops the entry from printing.
            return DateTime.Parse(pDateTimeAsString, culture);
        }

        /// <summary>
        /// signal the end of the entry to let it calculate certain values
        /// </summary>
        /// <param name="pDuration">duration of the step, in seconds</param>
        public void EndEntry(double pDuration)
        {
            // "F" uses the current culture's default decimals and separator, for example 12.5
            // becomes "12.50" under en-US.
            this.Duration = pDuration.ToString("F");
            // Written in en-US so ParseDateTime can read it back. StartTime must be stored in a
            // format en-US can parse as well.
            this.EndTime = DateTime.Now.ToString(new CultureInfo("en-US", true));
        }


    }
}
