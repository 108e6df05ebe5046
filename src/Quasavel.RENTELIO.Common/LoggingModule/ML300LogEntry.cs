/*
 * Records one wizard run as a serializable log entry and turns it into printable rows. The
 * constructors store a separate WizardSettings built from the caller's, plus the counts and a
 * start time as text. FormatForPrinting then lays out header rows and calls
 * GetBasicAndAdvancedSettingStrings to split the settings text into lines, which it packs two to a
 * row. Labels come from the default string resource, looked up with its stored culture, so a
 * missing key prints as the key in angle brackets.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Quasavel.RENTELIO.Common.Printing;
using Quasavel.RENTELIO.Common.StringResources;

namespace Quasavel.RENTELIO.Common.LoggingModule
{
    /// <summary>
    /// This class contains stuff specific to the ML300 log entry.
    /// </summary>
    [Serializable]
    public class ML300LogEntry : ILogEntry
    {
        #region Internal Data

        /// <summary>
        /// Both constructors assign this; FormatForPrinting reads every label through it.
        /// </summary>
        private StringResource mStrings;

        #endregion

        #region Properties

        public WizardSettings Settings
        {
            get;
            set;
        }

        public int IterationsCompleted
        {
            get;
            set;
        }

        public int Cancellations
        {
            get;
            set;
        }

        /// <summary>
        /// Kept as text produced by DateTime.ToString(), which formats with the current thread's
        /// culture at construction time.
        /// </summary>
        public string StartTime
        {
            get;
            set;
        }

        public string Duration
        {
            get;
            set;
        }

        #endregion

        #region Constructors

        public ML300LogEntry(WizardSettings pSettings, int pIterationsComplete, int pCancellations, DateTime pStartTime)
        {
            // Built from pSettings through a WizardSettings constructor instead of holding the
            // caller's reference.
            Settings = new WizardSettings(pSettings);
            IterationsCompleted = pIterationsComplete;
            mStrings = StringDictionary.GetDefaultResource();
            Cancellations = pCancellations;
            StartTime = pStartTime.ToString();
        }
        #endregion

        #region Class Implementation

        /// <summary>
        /// Creates an empty instance of the ML300LogEntry class.
        /// </summary>
        public ML300LogEntry()
        {
            Settings = new WizardSettings();
            IterationsCompleted = 0;
            mStrings = StringDictionary.GetDefaultResource();
            Cancellations = 0;
            // The empty entry takes the moment it was created as its start time.
            StartTime = DateTime.Now.ToString();
        }
        #endregion

        #region ILogEntry Interface Implementation

        /// <returns>List of PrintItemRows</returns>
        public List<PrintItemRow> FormatForPrinting(PrintItemRowColumnHeaders pHeaders)
        {
            // Every row opens with an empty spacer column before its text columns.
            List<PrintItemRow> lList = new List<PrintItemRow>();
            PrintItemRow lStartRow = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);

            lStartRow.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
            lStartRow.AddColumnPrintItem(string.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("txtStartTime"),StartTime), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
            lStartRow.AddColumnPrintItem(string.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("txtIterationsCompleted"),IterationsCompleted), PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
            lList.Add(lStartRow);

            // The instruction row is added only when Settings.Instruction has text; a null or
            // empty instruction leaves it out.
            if (!string.IsNullOrEmpty(Settings.Instruction))
            {
                PrintItemRow lInstrRow = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
                lInstrRow.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
                lInstrRow.AddColumnPrintItem(string.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("txtInstruction"), Settings.Instruction), PrintFormatter.ONE_COLUMN_FIXED_LENGTH_WITH_SPACER);
                lList.Add(lInstrRow);
            }

            PrintItemRow lCancelRow = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
            lCancelRow.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
            lCancelRow.AddColumnPrintItem(string.Format("{0}: {1}", mStrings.GetStringWithStoredCulture("txtNumCancellations"), Cancellations), PrintFormatter.ONE_COLUMN_FIXED_LENGTH_WITH_SPACER);
            lList.Add(lCancelRow);

            // Settings lines fill rows two at a time, the last row holding one when the count is
            // odd. Example: five lines give rows (0,1), (2,3) and (4), so three rows after the
            // header rows.
            List<string> lSettings = GetBasicAndAdvancedSettingStrings();
            if (lSettings != null && lSettings.Count > 0)
            {
                bool lCellFull = true;
                int i = 0;
                // The loop ends on the pass where i has reached the list count; an empty list
                // skips it entirely through the check above.
                while (lCellFull)
                {
                    if (i < lSettings.Count)
                    {
                        PrintItemRow lItemRow = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, FontStyle.Regular);
                        lItemRow.AddColumnPrintItem(string.Empty, PrintFormatter.RECTANGLE_WIDTH_SPACER);
                        lItemRow.AddColumnPrintItem(lSettings[i], PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
                        i++;
                        if (i < lSettings.Count)
                        {
                            lItemRow.AddColumnPrintItem(lSettings[i], PrintFormatter.TWO_COLUMN_FIXED_LENGTH_WITH_SPACER);
                            i++;
                        }
                        lList.Add(lItemRow);
                    }
                    else
                    {
                        lCellFull = false;
                    }
                }
            }
            return lList;
        }

        /// <summary>
        /// Splits the basic settings text, then the advanced text, on CRLF and returns the pieces
        /// in that order. Only text followed by a CRLF is taken: "A\r\nB\r\n" gives A and B, while
        /// "A\r\nB" gives only A. Two CRLFs in a row give an empty string.
        /// </summary>
        public List<string> GetBasicAndAdvancedSettingStrings()
        {
            List<string> lStrings = new List<string>();
            string lSplitter = "\r\n";

            string lBasicSettings = this.Settings.ReadBasicSettings();
            string lAdvancedSettings = this.Settings.ReadAdvancedSettings();

            bool lLoopThrough = true;

            // Null or empty text skips the loop, so that part adds nothing.
            if (string.IsNullOrEmpty(lBasicSettings))
            {
                lLoopThrough = false;
            }
            while (lLoopThrough)
            {
                int lIndex = lBasicSettings.IndexOf(lSplitter);
                if (lIndex != -1)
                {
                    string lString = lBasicSettings.Substring(0, lIndex);
                    lStrings.Add(lString);
                    // Removes the piece plus the two separator characters so the next IndexOf
                    // starts at the following line.
                    lBasicSettings = lBasicSettings.Remove(0, (lIndex + lSplitter.Length));
                }
                else
                {
                    lLoopThrough = false;
                }
            }

            // Reset before the advanced text, since the first loop always leaves this false.
            lLoopThrough = true;

            if (string.IsNullOrEmpty(lAdvancedSettings))
            {
                lLoopThrough = false;
            }
            while (lLoopThrough)
            {
                int lIndex = lAdvancedSettings.IndexOf(lSplitter);
                if (lIndex != -1)
                {
                    string lString = lAdvancedSettings.Substring(0, lIndex);
                    lStrings.Add(lString);
                    lAdvancedSettings = lAdvancedSettings.Remove(0, (lIndex + lSplitter.Length));
                }
                else
                {
                    lLoopThrough = false;
                }
            }

            return lStrings;
        }

        public void EndEntry(double pDuration)
        {
        }
        #endregion
    }
}
