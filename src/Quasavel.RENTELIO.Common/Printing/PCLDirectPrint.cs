using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;

namespace Quasavel.RENTELIO.Common.Printing
{
    /// <summary>
    /// Sends pages straight to a printer port as PCL commands.
    /// </summary>
    public static class PCLDirectPrint
    {
        private const string ESC = "\x1B";

        // PCL units per 1/100 inch of the page layout (PCL's default unit is 1/300 inch)
        private const int PCL_UNITS_PER_LAYOUT_UNIT = 3;

        // width of a Courier character, in ems
        private const double FIXED_CHARACTER_WIDTH = 0.6;

        /// <summary>
        /// Prints the pages on the printer at the given port.
        /// </summary>
        /// <param name="pPages">Pages to print.</param>
        /// <param name="pPort">Name of the printer port, opened as a file (e.g. "LPT1:").</param>
        /// <param name="pProtocol">Name of the printer's PrintProtocol; the pages are written as PCL.</param>
        public static void PrintPages(List<PrintItemPage> pPages, string pPort, string pProtocol)
        {
            if (pPages == null)
            {
                throw new ArgumentNullException("pPages");
            }

            StringBuilder lPcl = new StringBuilder();
            // reset, Windows Latin 1 symbol set, fixed pitch Courier
            lPcl.Append(ESC + "E" + ESC + "(19U" + ESC + "(s0p3T");
            foreach (PrintItemPage lPage in pPages)
            {
                AppendRow(lPcl, lPage.PageHeader);
                foreach (PrintItemRow lRow in lPage.PageItems)
                {
                    AppendRow(lPcl, lRow);
                }
                AppendRow(lPcl, lPage.NoteFooter);
                AppendRow(lPcl, lPage.PageFooter);
                lPcl.Append('\f');
            }
            lPcl.Append(ESC + "E");

            // Code page 1252 matches the Windows Latin 1 symbol set selected at the start, so
            // characters such as µ map to the same byte.
            byte[] lBytes = Encoding.GetEncoding(1252).GetBytes(lPcl.ToString());
            using (FileStream lPort = new FileStream(pPort, FileMode.Create, FileAccess.Write))
            {
                lPort.Write(lBytes, 0, lBytes.Length);
            }
        }

        /// <summary>
        /// Writes each column's text of a row at its rectangle, in the row's font.
        /// </summary>
        private static void AppendRow(StringBuilder pPcl, PrintItemRow pRow)
        {
            // Absent headers or footers are skipped.
            if (pRow == null)
            {
                return;
            }

            // Character width in 1/100 inch: 0.6 × 8 pt × 100/72 ≈ 6.67, which gives a pitch of 15
            // characters per inch. Stroke weight is 3 for bold and 0 otherwise.
            double lCharacterWidth = FIXED_CHARACTER_WIDTH * pRow.FontSize * 100 / 72;
            pPcl.AppendFormat(CultureInfo.InvariantCulture, "{0}(s{1}v{2:0.##}h{3}B", ESC, pRow.FontSize, 100 / lCharacterWidth,
                (pRow.Style & FontStyle.Bold) == FontStyle.Bold ? 3 : 0);

            bool lCentered = pRow.Format != null && pRow.Format.Alignment == StringAlignment.Center;
            foreach (PrintItemColumn lColumn in pRow.PrintItemColumns)
            {
                // Spacer columns carry empty text and produce no output.
                if (string.IsNullOrEmpty(lColumn.Text))
                {
                    continue;
                }
                Rectangle lRect = lColumn.Rectangle;
                int lX = lRect.X;
                if (lCentered)
                {
                    // Centring estimates the text width from its character count. Text wider than
                    // the rectangle starts at the left edge.
                    lX += Math.Max(0, (int)((lRect.Width - lColumn.Text.Length * lCharacterWidth) / 2));
                }
                // the text's baseline, with the text centred in the rectangle's height
                int lY = lRect.Y + (lRect.Height + pRow.FontSize) / 2;
                // Positions are multiplied by 3 to turn layout units into PCL units, so x 50
                // becomes 150.
                pPcl.AppendFormat("{0}*p{1}x{2}Y{3}", ESC, lX * PCL_UNITS_PER_LAYOUT_UNIT, lY * PCL_UNITS_PER_LAYOUT_UNIT, lColumn.Text);
            }
        }
    }
}
