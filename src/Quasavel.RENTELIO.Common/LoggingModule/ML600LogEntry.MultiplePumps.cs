using System;
using System.Collections.Generic;
using Quasavel.RENTELIO.Common.Printing;

namespace Quasavel.RENTELIO.Common.LoggingModule
{
    public partial class ML600LogEntry
    {
        /// <summary>
        /// Formats the print lines for a step that moved more than one pump: a line for each pump,
        /// the step's own fields on the first pump's line only, then the instructional text.
        /// </summary>
        /// <param name="rows">Rows is filled out by this method.</param>
        /// <param name="pHeaders">Print headers.</param>
        private void FormatForMultiplePumps(List<PrintItemRow> rows, PrintItemRowColumnHeaders pHeaders)
        {
            // Found while laying out the pump lines, but printed only once, after all of them.
            PrintItemColumnHeader instructionalTextHeader = null;
            for (int pump = 0; pump < this.mPumpLogEntries.Count; pump++)
            {
                PrintItemRow row = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, System.Drawing.FontStyle.Regular);
                foreach (PrintItemColumnHeader currentHeader in pHeaders.Headers)
                {
                    // Instructional text never takes a cell on a pump line.
                    if (currentHeader.HeaderKey == (int)eLoggedFields.InstructionalText)
                    {
                        instructionalTextHeader = currentHeader;
                    }
                    else if (pump > 0 && IsStepField(currentHeader.HeaderKey))
                    {
                        // Pumps after the first still get a blank cell here, so their remaining
                        // columns stay aligned under the headers.
                        row.AddColumnPrintItem(String.Empty, currentHeader.HeaderSize);
                    }
                    else
                    {
                        row.AddColumnPrintItem(this.GetField(currentHeader, this.mPumpLogEntries[pump]), currentHeader.HeaderSize);
                    }
                }
                rows.Add(row);
            }

            // The text line appears only if the header set includes instructional text and the
            // text is non-empty.
            if (instructionalTextHeader != null && !String.IsNullOrEmpty(this.InstructionalText))
            {
                PrintItemRow row = new PrintItemRow(PrintFormatter.EIGHT_POINT_FONT, System.Drawing.FontStyle.Regular);
                // Two tabs indent the text under the step's pump lines.
                string formattedInstructionalText = String.Format("\t\t{0}: {1}", instructionalTextHeader.HeaderText, this.InstructionalText);
                row.AddColumnPrintItem(formattedInstructionalText, LoggedFieldsWidth.GetFieldWidth(eLoggedFields.InstructionalText, false));
                rows.Add(row);
            }
        }

        /// <summary>
        /// Tells whether a field belongs to the step rather than to one of its pumps.
        /// </summary>
        /// <param name="pHeaderKey">The HeaderKey of the field.</param>
        /// <returns>True for the step number, start time, duration, trigger and TTL output.</returns>
        private static bool IsStepField(int pHeaderKey)
        {
            // Any key not listed, including an unknown one, counts as a pump field.
            switch ((eLoggedFields)pHeaderKey)
            {
                case eLoggedFields.StepNumber:
                case eLoggedFields.StartTime:
                case eLoggedFields.Duration:
                case eLoggedFields.Trigger:
                case eLoggedFields.TTLOutput:
                    return true;
                default:
                    return false;
            }
        }
    }
}
