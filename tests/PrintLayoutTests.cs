/*
 * Checks the print layout limits, the fixed-width volume and flow-rate formatting, and how an
 * audited file trims its history. The page test fills a page until AddPrintItemRow returns false,
 * so it relies on the method refusing a row quietly once the page is full, not throwing. The
 * formatter inputs are integers in thousandths of a microliter, and every expected string is nine
 * characters long.
 */
using System;
using System.Drawing;
using Quasavel.RENTELIO.Common.FileIO;
using Quasavel.RENTELIO.Common.Printing;
using Xunit;

namespace Quasavel.RENTELIO.Common.Tests
{
    public class PrintLayoutTests
    {
        [Fact]
        public void PageRefusesARowPastTheNoteFooter()
        {
            PrintItemPage lPage = new PrintItemPage();
            int lRows = 0;
            // Rows are added until the page refuses one, which ends the loop.
            while (lPage.AddPrintItemRow(new PrintItemRow("row")))
            {
                lRows++;
            }

            // Rows start at y 40, each takes 15 and the limit is 985, so (985 - 40) / 15 = 63 rows
            // fit.
            Assert.Equal((985 - 40) / 15, lRows);
            // The last accepted row sits at 40 + 15 * 62 = 970, and its first column carries that
            // Y.
            Assert.Equal(40 + 15 * (lRows - 1), lPage.PageItems[lRows - 1].PrintItemColumns[0].Rectangle.Y);
            Assert.Throws<ArgumentNullException>(() => lPage.AddPrintItemRow(null));
        }

        [Fact]
        public void RowRefusesOtherFontSizesAndColumnsPastTheFullWidth()
        {
            // Sizes 7 and 13 are outside the accepted range while 8 is inside it.
            Assert.Throws<ArgumentOutOfRangeException>(() => new PrintItemRow(7, FontStyle.Regular));
            Assert.Throws<ArgumentOutOfRangeException>(() => new PrintItemRow(13, FontStyle.Regular));
            PrintItemRow lRow = new PrintItemRow(8, FontStyle.Regular);
            lRow.AddColumnPrintItem("a", 400);
            // 400 + 380 = 780 fills the row, so any further column, even one unit wide, is
            // refused.
            lRow.AddColumnPrintItem("b", 380);

            Assert.Throws<ArgumentOutOfRangeException>(() => lRow.AddColumnPrintItem("c", 1));
            // A zero width is refused even on an empty row.
            Assert.Throws<ArgumentOutOfRangeException>(() => new PrintItemRow(8, FontStyle.Regular).AddColumnPrintItem("c", 0));
            // A max-width column needs space left, so on the full row it throws ArgumentException.
            Assert.Throws<ArgumentException>(() => lRow.AddMaxWidthColumnPrintItem("c"));
        }

        [Fact]
        public void VolumesAndFlowRatesLoseDecimalsAsTheyGrow()
        {
            // Decimals drop from three to none as the integer part grows, keeping nine characters:
            // 1500 gives 1.500, 2500000 gives 2500.0 and 25000000 gives 25000.
            Assert.Equal("  1.500µL", PrintFormatter.FormatVolumeToMicroLiters(1500));
            Assert.Equal(" 250.00µL", PrintFormatter.FormatVolumeToMicroLiters(250000));
            Assert.Equal(" 2500.0µL", PrintFormatter.FormatVolumeToMicroLiters(2500000));
            Assert.Equal("  25000µL", PrintFormatter.FormatVolumeToMicroLiters(25000000));
            // A negative value uses the leading pad space for its minus sign.
            Assert.Equal("-2500.0µL", PrintFormatter.FormatVolumeToMicroLiters(-2500000));
            // Flow rates keep four digits within nine characters, so 2500000 ends up with one
            // leading space and no decimals.
            Assert.Equal("2.500µL/s", PrintFormatter.FormatFlowRateToMicroLitersPerSec(2500));
            Assert.Equal("25.00µL/s", PrintFormatter.FormatFlowRateToMicroLitersPerSec(25000));
            Assert.Equal("250.0µL/s", PrintFormatter.FormatFlowRateToMicroLitersPerSec(250000));
            Assert.Equal(" 2500µL/s", PrintFormatter.FormatFlowRateToMicroLitersPerSec(2500000));
        }

        [Fact]
        public void AuditFileKeepsTheNewestEntries()
        {
            // Caps the history at three entries.
            AuditableFile<string> lFile = new AuditableFile<string> { MaxNumAudits = 3 };
            DateTime lStart = new DateTime(2026, 1, 1);
            // Entries are added out of date order, so trimming must go by timestamp and not by
            // insertion order.
            foreach (int lDay in new[] { 2, 1, 4, 3 })
            {
                lFile.AddAuditEntry(new AuditEntry(lStart.AddDays(lDay), "user" + lDay));
            }

            // The oldest entry, day 1, is dropped, and the others keep the order they were added
            // in rather than being sorted.
            Assert.Equal(new[] { "user2", "user4", "user3" }, lFile.AuditEntries.ConvertAll(e => e.UserId));
            // The latest entry is chosen by timestamp, so day 4 wins even though day 3 was added
            // last.
            Assert.Equal("user4", lFile.GetLatestAuditEntry().UserId);
            // An empty history yields null.
            Assert.Null(new AuditableFile<string>().GetLatestAuditEntry());
        }
    }
}
