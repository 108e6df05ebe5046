/*
 * Tests how logs become printed pages: rows are built from the log entries and split into pages
 * with headers and footers. PrintLog then sends the pages as PCL to the printer port, which the
 * last test reads back. Row checks join a row's column texts with '|', so an empty column shows as
 * two bars side by side.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Quasavel.RENTELIO.Common.LoggingModule;
using Quasavel.RENTELIO.Common.Printing;
using Quasavel.RENTELIO.Common.StringResources;
using Xunit;

namespace Quasavel.RENTELIO.Common.Tests
{
    public class LogPrintingTests
    {
        private static string RowText(PrintItemRow pRow)
        {
            return string.Join("|", pRow.PrintItemColumns.Select(c => c.Text));
        }

        private static List<string> PageTexts(PrintItemPage pPage)
        {
            return pPage.PageItems.Select(RowText).ToList();
        }

        [Fact]
        public void MethodLogRowsAreLaidOutOnPagesInOrder()
        {
            TestEnvironment.Start();
            ML300MethodLogV2 lLog = LogData.ML300MethodLog("Dispense", 25);

            List<string> lRows = lLog.FormatForPrinting().Select(RowText).ToList();
            // The cast selects the IMethodLog form, which returns pages; called on the class, the
            // same method returns the flat rows, so the two can be compared.
            List<PrintItemPage> lPages = ((IMethodLog)lLog).FormatForPrinting();

            // The 25 entries fill two pages, and joining the pages' rows must give the flat rows
            // unchanged and in order.
            Assert.Equal(2, lPages.Count);
            Assert.Equal(lRows, lPages.SelectMany(PageTexts).ToList());
        }

        [Fact]
        public void ML600LogPrintsEachPumpOfAStepAndThePumpHeaders()
        {
            TestEnvironment.Start();
            ML600LogV3 lLog = new ML600LogV3("Dilute", LogData.User(), LogData.Controller(), new AuditHeaderData("admin", "x"));
            ML600MethodLog lFirst = LogData.ML600MethodLog("Dilute", 1);
            lFirst.AddLogEntry(LogData.Step(1, "Fill", LogData.Move("P1", 50000)));
            ML600MethodLog lSecond = LogData.ML600MethodLog("Dilute", 2);
            lSecond.AddLogEntry(LogData.Step(2, "", LogData.Move("P1", 200000), LogData.Move("P2", 300000)));
            lLog.AddMethodLog(lFirst);
            lLog.AddMethodLog(lSecond);
            // This method log has no entries, and the count of 2 checked below shows that it is
            // not kept.
            lLog.AddMethodLog(LogData.ML600MethodLog("Empty", 1));
            ML600LogEntry lWait = LogData.Step(3, "Wait");
            lWait.StartTime = DateTime.Now.ToString(CultureInfo.GetCultureInfo("en-US"));
            // lWait is added after lSecond has gone into lLog and still prints as step 3, so lLog
            // sees entries added to a method log later.
            lSecond.AddLogEntry(lWait);

            string lFooterDate = null;
            string lToday = null;
            TestEnvironment.InCulture("de-DE", () =>
            {
                lWait.EndEntry(1.0);
                // Footer column 3 is the date; it and lToday are taken inside the same InCulture
                // call, so the expected text uses that culture's date separator in place of '/'.
                lFooterDate = lLog.FormatForPrinting()[0].PageFooter.PrintItemColumns[3].Text;
                lToday = DateTime.Now.ToString("MM/dd/yy");
            });
            List<string> lText = lLog.FormatForPrinting().SelectMany(PageTexts).ToList();

            Assert.Equal(2, lLog.MethodLogs.Count);
            // one pump: the step's fields, then its instructional text on its own row
            int lStep1 = lText.FindIndex(t => t.StartsWith("|1|10:00:01|"));
            // The left volume prints in µL: 50,000 nL as 50.000 and 200,000 nL as 200.00, each
            // followed by the position A.
            Assert.Contains(" 50.000µL/A", lText[lStep1]);
            Assert.Equal("\t\tInstruction: Fill", lText[lStep1 + 1]);
            // two pumps: a row for each, the step's fields on the first row only
            int lStep2 = lText.FindIndex(t => t.StartsWith("|P1|2|10:00:02|"));
            Assert.Contains("200.00µL/A", lText[lStep2]);
            Assert.StartsWith("|P2||||", lText[lStep2 + 1]);
            Assert.Contains("300.00µL/A", lText[lStep2 + 1]);
            Assert.Contains("|Pump ID|Step|Start Time|Duration|Left Volume/Position", lText);
            // There are three pumps in all, but the heading appears twice, once for each method
            // log that is kept.
            Assert.Equal(2, lText.Count(t => t == "ML600 Pump Information"));
            // a step that moved no pump: its own fields, no pump's
            int lStep3 = lText.FindIndex(t => t.StartsWith("||3|"));
            // The row ends after the duration: the start time is digits and colons, the duration
            // is under ten seconds, and no pump or volume column is filled.
            Assert.Matches(@"^\|\|3\|[0-9:]+\|00:00:0[0-9]\|$", lText[lStep3]);
            Assert.Equal(lToday, lFooterDate);
        }

        [Fact]
        public void ML300LogPagesCarryUserMethodAndPageCount()
        {
            TestEnvironment.Start();
            ML300LogV2 lLog = new ML300LogV2("Dispense", LogData.User(), LogData.Controller(), new AuditHeaderData("admin", "x"));
            lLog.AddMethodLog(LogData.ML300MethodLog("Dispense", 15));

            List<PrintItemPage> lPages = lLog.FormatForPrinting();
            List<string> lText = lPages.SelectMany(PageTexts).ToList();

            Assert.Equal(2, lPages.Count);
            Assert.Contains("|User ID: ada", lText);
            Assert.Contains("|Method Name: <Dispense>|Method Version: 3.1", lText);
            // IntegrityConfirmed is never set here, so the last page's note footer marks the file
            // as not authentic.
            Assert.Equal("FILE NOT AUTHENTIC", lPages[1].NoteFooter.PrintItemColumns[0].Text);
            Assert.Equal("Page 2 of 2", lPages[1].PageFooter.PrintItemColumns[1].Text);
        }

        [Fact]
        public void PrintLogWritesThePagesAsPclToThePrinterPort()
        {
            Logging lLogging = TestEnvironment.StartLogging("ML300", "Dispense");
            ML300LogV2 lLog = new ML300LogV2("Dispense", new UserHeaderData("Ada", "ada", "O’Neill"), LogData.Controller(), new AuditHeaderData("admin", "x"));
            lLog.AddMethodLog(LogData.ML300MethodLog("Dispense", 15));
            lLog.IntegrityConfirmed = true;
            StringDictionary.GetDefaultResource().SetCurrentCulture(new CultureInfo("de-DE"));

            string lToday = null;
            TestEnvironment.InCulture("de-DE", () => { lLogging.PrintLog(lLog); lToday = DateTime.Now.ToString("MM/dd/yy"); });

            // PrintPages encodes the PCL with code page 1252, so reading it back the same way
            // gives the same characters, including the curly apostrophe of the last name.
            string lPcl = Encoding.GetEncoding(1252).GetString(File.ReadAllBytes("LPT1:"));
            Assert.StartsWith("\x1B" + "E", lPcl);
            Assert.EndsWith("\f\x1B" + "E", lPcl);
            // PrintPages ends every page with a form feed and then appends the reset, so two pages
            // give two form feeds and the text ends with a form feed followed by the reset.
            Assert.Equal(2, lPcl.Count(c => c == '\f'));
            // footer columns at y 1015 (1/100 inch), x 10 + 325, in 1/300 inch
            Assert.Contains("\x1B*p1005x3105YPage 1 of 2", lPcl);
            // AppendRow writes each position as layout units times 3. So 1005 and 3105 mean x 335
            // and a baseline of 1035, which is 20 below the top of 1015, the (Height + FontSize) /
            // 2 offset.
            Assert.Contains("\x1B*p1005x3105YPage 2 of 2", lPcl);
            Assert.Contains("Method Information", lPcl);
            Assert.Contains("Last Name: O’Neill", lPcl);
            Assert.Contains("Y" + lToday, lPcl);
            Assert.DoesNotContain("FILE NOT AUTHENTIC", lPcl);
            // Printing leaves the resource's stored culture as it was set earlier in the test.
            Assert.Equal("de-DE", StringDictionary.GetDefaultResource().CurrentCulture.Name);
        }
    }
}
