/*
 * Tests the logging service end to end. Each test starts a fresh environment for a product and a
 * method, then builds or starts a log and saves it to the log directory. It reads the log back by
 * file name and checks its type, content and integrity flag, often printing it and reading the
 * printer port. Other tests cover when a log is written at all, the SD card check, tampering, and
 * logging settings kept in the registry and in a settings file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Quasavel.RENTELIO.Common.FileIO;
using Quasavel.RENTELIO.Common.LoggingModule;
using Quasavel.RENTELIO.Common.Printing;
using Quasavel.RENTELIO.Common.Security;
using Xunit;

namespace Quasavel.RENTELIO.Common.Tests
{
    public class LoggingTests
    {
        private static string SavedFile(Logging pLogging, string pFilename)
        {
            // The paths are joined by plain concatenation, so LogDirectory must already end with a
            // path separator.
            return pLogging.GetLoggingSettings().LogDirectory + pFilename;
        }

        private static ML600MethodLog OneAndTwoPumpSteps(string pMethod)
        {
            ML600MethodLog lLog = LogData.ML600MethodLog(pMethod, 2);
            lLog.AddLogEntry(LogData.Step(1, "Fill", LogData.Move("P1", 50000)));
            // Step 1 moves one pump and step 2 moves both, so read-back and printing cover both
            // the one-pump and the two-pump row forms.
            lLog.AddLogEntry(LogData.Step(2, "", LogData.Move("P1", 20000), LogData.Move("P2", 30000)));
            return lLog;
        }

        [Fact]
        public void ML300RunLogIsSavedReadBackAndPrinted()
        {
            Logging lLogging = TestEnvironment.StartLogging("ML300", "Dispense");
            lLogging.StartNewLog("Dispense", LogData.User(), LogData.Controller(), new AuditHeaderData("admin", "x"));
            lLogging.CurrentLog.AddMethodLog(LogData.ML300MethodLog("Dispense", 3));
            // The file name is read only after the save, since a log that has not been saved has
            // no Filename (see the Part 11 test).
            lLogging.SaveLog();
            string lFile = SavedFile(lLogging, lLogging.CurrentLog.Filename);

            LogV2 lRead;
            lLogging.GetMLLogV2(lFile, out lRead);

            // The saved file names its own log type, and GetMLLogV2 returns an instance of that
            // type.
            Assert.Equal("ML300LogV2", new RSAFileIOHelper().GetFileType(lFile));
            Assert.IsType<ML300LogV2>(lRead);
            Assert.True(lRead.IntegrityConfirmed);
            Assert.Equal("ada", lRead.UserData.UserID);
            // Index 2 is the third of the three entries, whose instruction LogData sets to "Entry
            // 2".
            Assert.Equal("Entry 2", ((ML300MethodLogV2)lRead.MethodLogs.Single()).LogEntries[2].Settings.Instruction);
            lLogging.PrintLog(lRead);
            Assert.Contains("Instruction: Entry 2", File.ReadAllText("LPT1:"));
        }

        [Fact]
        public void ML600RunLogIsSavedReadBackAndPrinted()
        {
            Logging lLogging = TestEnvironment.StartLogging("ML600", "Dilute");
            lLogging.StartNewLog("Dilute", LogData.User(), LogData.Controller(), new AuditHeaderData("admin", "x"));
            lLogging.CurrentLog.AddMethodLog(OneAndTwoPumpSteps("Dilute"));
            lLogging.SaveLog();
            string lFile = SavedFile(lLogging, lLogging.CurrentLog.Filename);

            LogV2 lRead;
            lLogging.GetMLLogV2(lFile, out lRead);

            Assert.IsType<ML600LogV3>(lRead);
            Assert.True(lRead.IntegrityConfirmed);
            ML600MethodLog lMethodLog = (ML600MethodLog)lRead.MethodLogs.Single();
            // Entry 1 is step 2, which moved both pumps, so both of its moves survive the round
            // trip.
            Assert.Equal(2, lMethodLog.LogEntries[1].PumpLogEntries.Count);
            Assert.Equal("P2", lMethodLog.ML600Headers[1].FriendlyName);
            Assert.Equal("2.0", lMethodLog.PluginVersion);
            lLogging.PrintLog(lRead);
            Assert.Contains("ML600 Pump Information", File.ReadAllText("LPT1:"));
        }

        [Fact]
        public void ML600V2LogIsReadBackAsV2()
        {
            Logging lLogging = TestEnvironment.StartLogging("ML600", "Dilute");
            ML600LogV2 lLog = new ML600LogV2("Dilute", LogData.User(), LogData.Controller(), new AuditHeaderData("admin", "x"));
            lLog.AddMethodLog(OneAndTwoPumpSteps("Dilute"));
            // The log is saved directly because StartNewLog for ML600 gives an ML600LogV3 (see the
            // run-log test); this file must read back as the V2 type.
            lLog.Save();

            LogV2 lRead;
            lLogging.GetMLLogV2(SavedFile(lLogging, lLog.Filename), out lRead);

            Assert.IsType<ML600LogV2>(lRead);
            Assert.True(lRead.IntegrityConfirmed);
            Assert.Equal(2, ((ML600MethodLog)lRead.MethodLogs.Single()).LogEntries.Count);
        }

        [Fact]
        public void StartNewLogRefusesAnUnknownProduct()
        {
            Logging lLogging = TestEnvironment.StartLogging("ML900", "Dilute");
            // ML900 is not a product that StartNewLog accepts, so it throws NotSupportedException.
            Assert.Throws<NotSupportedException>(() => lLogging.StartNewLog("Dilute", LogData.User(), LogData.Controller(), new AuditHeaderData()));
        }

        [Fact]
        public void LogIsWrittenOnlyForLoggedMethodsOrUnderPart11()
        {
            Logging lLogging = TestEnvironment.StartLogging("ML600", "Dilute");
            ML600LogV3 lLog = new ML600LogV3("Prime", LogData.User(), LogData.Controller(), new AuditHeaderData("admin", "x"));
            lLog.AddMethodLog(OneAndTwoPumpSteps("Prime"));

            // "Prime" is not among the methods to log, since the environment was started for
            // Dilute. So Save writes nothing and leaves Filename null; once Part 11 is required,
            // the same log is written.
            lLog.Save();
            Assert.Null(lLog.Filename);

            lLogging.GetLoggingSettings().IsCFR21Part11Required = true;
            lLog.Save();
            Assert.True(File.Exists(SavedFile(lLogging, lLog.Filename)));
        }

        [Fact]
        public void LogIsNotSavedWithoutTheSdCard()
        {
            TestEnvironment.StartLogging("ML300", "Dispense");
            ML300LogV2 lLog = new ML300LogV2("Dispense", LogData.User(), LogData.Controller(), new AuditHeaderData("admin", "x"));
            // With the card folder gone, both Save and ReSave throw NoSDCardException.
            Directory.Delete(TestEnvironment.AppConfig.ExternalSDCardPath);

            Assert.Throws<RENTELIOSecurityException.NoSDCardException>(() => lLog.Save());
            Assert.Throws<RENTELIOSecurityException.NoSDCardException>(() => lLog.ReSave());
        }

        [Fact]
        public void TamperedLogIsReadButMarkedNotAuthentic()
        {
            Logging lLogging = TestEnvironment.StartLogging("ML600", "Dilute");
            lLogging.StartNewLog("Dilute", LogData.User(), LogData.Controller(), new AuditHeaderData("admin", "x"));
            lLogging.CurrentLog.AddMethodLog(OneAndTwoPumpSteps("Dilute"));
            lLogging.SaveLog();
            string lFile = SavedFile(lLogging, lLogging.CurrentLog.Filename);
            // Code page 28591 maps every byte to one character and back, so the rewrite changes
            // only the replaced last name and leaves all other bytes as they were.
            File.WriteAllText(lFile, File.ReadAllText(lFile, System.Text.Encoding.GetEncoding(28591)).Replace("Lovelace", "Byron"),
                System.Text.Encoding.GetEncoding(28591));

            LogV2 lRead;
            lLogging.GetMLLogV2(lFile, out lRead);

            // The altered file still reads, with the new name, but it fails the integrity check,
            // and every printed page says so in its note footer.
            Assert.False(lRead.IntegrityConfirmed);
            Assert.Equal("Byron", lRead.UserData.UserLastName);
            Assert.All(lRead.FormatForPrinting(), p => Assert.Equal("FILE NOT AUTHENTIC", p.NoteFooter.PrintItemColumns[0].Text));
        }

        [Fact]
        public void CalibrationLogIsSavedAndReadBack()
        {
            Logging lLogging = TestEnvironment.StartLogging("ML300", "Calibrate");
            Log lLog = new Log("Calibrate", LogData.User(), LogData.Controller(), new AuditHeaderData("admin", "x"));
            QuickLog lQuickLog = new QuickLog("Calibrate", "1.0", new ML300HeaderData(), new AuditHeaderData("admin", "x"));
            lQuickLog.AddLogEntry(new QuickLogEntry(LogData.Settings("Weigh"), 2, 0, DateTime.Now));
            lLog.AddLog(lQuickLog);
            // The second quick log has no entries, and Single below shows that only the first is
            // kept.
            lLog.AddLog(new QuickLog("Calibrate", "1.0", new ML300HeaderData(), new AuditHeaderData()));
            lLog.Save();

            // Log is the older format, so it is read with GetMLLogV1 instead of GetMLLogV2.
            Log lRead = lLogging.GetMLLogV1(SavedFile(lLogging, lLog.Filename));

            Assert.True(lRead.IntegrityConfirmed);
            Assert.Equal("Weigh", lRead.MethodLogs.Single().LogEntries.Single().Settings.Instruction);
            List<PrintItemPage> lPages = null;
            string lToday = null;
            TestEnvironment.InCulture("de-DE", () => { lPages = lRead.FormatForPrinting(); lToday = DateTime.Now.ToString("MM/dd/yy"); });
            Assert.Contains(lPages.SelectMany(p => p.PageItems), r => r.PrintItemColumns.Any(c => c.Text == "Instruction: Weigh"));
            Assert.Equal(lToday, lPages[0].PageFooter.PrintItemColumns[3].Text);
            // The timestamp is kept through the save and the read.
            Assert.Equal(lLog.Timestamp, lRead.Timestamp);
        }

        [Fact]
        public void MethodLogsAreSavedOnlyWithTheSdCard()
        {
            Logging lLogging = TestEnvironment.StartLogging("ML600", "Dilute");
            // Part 11 is required, so every log is written whatever its method name, which leaves
            // the SD card as the only thing that decides.
            lLogging.GetLoggingSettings().IsCFR21Part11Required = true;
            ML300MethodLog lML300 = new ML300MethodLog("One", "1", new ML300HeaderData(), new AuditHeaderData());
            ML300MethodLogV2 lML300V2 = LogData.ML300MethodLog("Two", 1);
            QuickLog lQuick = new QuickLog("Three", "1", new ML300HeaderData(), new AuditHeaderData());
            ML600MethodLog lML600 = OneAndTwoPumpSteps("Dilute");
            List<IMethodLog> lLogs = new List<IMethodLog> { lML300, lML300V2, lQuick, lML600 };
            // The card now points at a folder that does not exist yet, so each of the four saves
            // throws.
            TestEnvironment.AppConfig.ExternalSDCardPath = Path.GetFullPath("card");

            Assert.All(lLogs, l => Assert.Throws<RENTELIOSecurityException.NoSDCardException>(() => l.Save()));
            Directory.CreateDirectory("card");
            Directory.Delete("\\PRIMARY2\\");
            // Once the card folder exists every log saves, one file each, which gives the four
            // files in the log directory.
            lLogs.ForEach(l => l.Save());

            Assert.Equal(4, Directory.GetFiles(lLogging.GetLoggingSettings().LogDirectory).Length);
            // GetLog reads a single method log file, here the ML600 one with its two steps.
            IMethodLog lRead = lLogging.GetLog(SavedFile(lLogging, lML600.Filename));
            Assert.True(lRead.IntegrityConfirmed);
            Assert.Equal(2, lRead.LoggedEntriesCount);
            lLogging.PrintLog(lRead);
            Assert.Contains("\t\tInstruction: Fill", File.ReadAllText("LPT1:"));
        }

        [Fact]
        public void LoggingSettingsAreKeptInTheRegistry()
        {
            Logging lLogging = TestEnvironment.StartLogging("ML600", "Dilute");
            LoggingSettings lSettings = new LoggingSettings();
            lSettings.WizardsToLog.Add("Prime");
            lSettings.IsCFR21Part11Required = false;
            lSettings.CurrentProtocol = "PCL5E";
            // EditSettings stores the settings, so a new Logging instance sees them.
            lLogging.EditSettings(lSettings);

            Logging lSecond = new Logging();
            Assert.Equal("PCL5E", lSecond.GetLoggingSettings().CurrentProtocol);
            Assert.True(lSecond.IsLoggingRequiredForMethod("Prime"));
            // Dilute, logged by the environment, is no longer listed, so the edited list replaces
            // the old one.
            Assert.False(lSecond.IsLoggingRequiredForMethod("Dilute"));
            // Passing null ends in a NullReferenceException.
            Assert.Throws<NullReferenceException>(() => lSecond.EditSettings(null));

            lSecond.ResetToDefault();
            // After ResetToDefault, new instances see the default protocol PCL3 and an empty list
            // of methods to log.
            Assert.Equal("PCL3", new Logging().GetLoggingSettings().CurrentProtocol);
            Assert.Empty(new Logging().GetLoggingSettings().WizardsToLog);
        }

        [Fact]
        public void LoggingSettingsFileBringsBackTheSettings()
        {
            Logging lLogging = TestEnvironment.StartLogging("ML600", "Dilute");
            lLogging.GetLoggingSettings().IsCFR21Part11Required = true;
            // The file is written before the reset, so it still holds the Part 11 flag and Dilute.
            // Reading it restores both, and a further new Logging sees them too, so the read also
            // stores them.
            lLogging.WriteLoggingSettingsToFile();
            lLogging.ResetToDefault();

            Logging lSecond = new Logging();
            lSecond.ReadLoggingSettingsFromFile();

            Assert.True(lSecond.GetLoggingSettings().IsCFR21Part11Required);
            Assert.Contains("Dilute", new Logging().GetLoggingSettings().WizardsToLog);
        }
    }
}
