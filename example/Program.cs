/*
 * Sets up the services a run needs, then logs a user in and writes, reads back and prints the log
 * of a two-step ML600 run. The string resource, the folders and the logging are registered with
 * the locator first, because the log classes look them up when they are built and saved. A user is
 * created if missing, given a fresh PIN and logged in. That user's data heads a new log, which
 * gets one method log with two step entries. The log is then saved under the SD card's MethodLogs
 * folder, read back from that path and printed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using Quasavel.RENTELIO.Common.LoggingModule;
using Quasavel.RENTELIO.Common.Security;
using Quasavel.RENTELIO.Common.StringResources;
using Quasavel.RENTELIO.Utilities.AppConfiguration;
using CommonLocator = Quasavel.RENTELIO.Common.Locator.Locator;

namespace Quasavel.RENTELIO.Example
{
    /// <summary>
    /// Does an application's part: registers its services, logs a user in, then logs,
    /// saves, reads back and prints an ML600 run.
    /// </summary>
    public class Program
    {
        private class AppConfiguration : IAppConfiguration
        {
            public string SettingsPath { get; set; }
            public string ExternalSDCardPath { get; set; }
        }

        public static void Main(string[] pArgs)
        {
            // The first argument or "rentelio" is made absolute against the current directory:
            // with no argument and a working directory of C:\run, every later path sits under
            // C:\run\rentelio.
            string lFolder = Path.GetFullPath(pArgs.Length > 0 ? pArgs[0] : "rentelio");

            // LogV2 and ML600MethodLog fetch StringDictionary.GetDefaultResource() in their
            // constructors, so the default resource has to be added before any log is built.
            StringDictionary.AddDefault("Common", new StringResource("Quasavel.RENTELIO.Common.StringResources.Strings", typeof(StringResource).Assembly));
            // LogV2.WriteLog and ML600MethodLog.Save look up IAppConfiguration and check its
            // ExternalSDCardPath, so this must be registered before anything is saved. The sdcard
            // folder is created here, while the settings folder is only named.
            CommonLocator.Add<IAppConfiguration>(new AppConfiguration
            {
                SettingsPath = Path.Combine(lFolder, "settings"),
                ExternalSDCardPath = Directory.CreateDirectory(Path.Combine(lFolder, "sdcard")).FullName
            });
            // the machine's signing key: this project's development key, where none is set yet
            RegistryKey lKeys = Registry.LocalMachine.CreateSubKey(@"Software\Quasavel\Authentication");
            // A value already set is kept, so the file is read only on the first run on a machine.
            if (lKeys.GetValue("ServerKey") == null)
            {
                lKeys.SetValue("ServerKey", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServerKey.xml")));
            }
            lKeys.Close();
            Logging lLogging = new Logging("ML600");
            LoggingSettings lSettings = lLogging.GetLoggingSettings();
            // The trailing separator is required because WriteLog appends the file name to
            // LogDirectory by plain concatenation, giving ...\sdcard\MethodLogs\Dilute -
            // <timestamp>.hlf.
            lSettings.LogDirectory = Path.Combine(lFolder, "sdcard", "MethodLogs") + Path.DirectorySeparatorChar;
            // The save methods write only when the wizard list holds the log's title or CFR 21
            // Part 11 is required. The check keeps repeated runs from adding "Dilute" twice.
            if (!lSettings.WizardsToLog.Contains("Dilute"))
            {
                lSettings.WizardsToLog.Add("Dilute");
            }
            lLogging.EditSettings(lSettings);
            // WriteLog and the Save methods read their settings through Find<ILogging>(), so this
            // instance is the one whose edited settings apply.
            CommonLocator.Add<ILogging>(lLogging);
            Console.WriteLine("Registered the strings, the folders under {0} and the ML600 logging", lFolder);

            ISecurity lSecurity = Security.GetSecurityInterface(Path.Combine(lFolder, "users"));
            lSecurity.InitializeSecurity();
            // The user is created only when missing, so the program can run again over the same
            // users folder.
            if (lSecurity.GetUser("ada") == null)
            {
                lSecurity.CreateUser(new User("ada", "Ada", "Lovelace"));
            }
            // A new PIN is generated and set on each run, and the login uses that same PIN.
            uint lPin = lSecurity.GeneratePin();
            lSecurity.SetUserPin("ada", lPin);
            lSecurity.Login("ada", lPin);
            Console.WriteLine("Logged in as {0} with PIN {1}", lSecurity.CurrentUser.UserID, lPin);

            User lUser = lSecurity.CurrentUser;
            lLogging.StartNewLog("Dilute", new UserHeaderData(lUser.FirstName, lUser.UserID, lUser.LastName),
                new ControllerHeaderData("Bench 1", "C-100", "4.0"), new AuditHeaderData(lUser.UserID, DateTime.Now.ToString()));
            // There is a single pump header, so ML600MethodLog.FormatForPrinting uses the
            // single-pump column widths; it switches only when there is more than one header.
            List<ML600HeaderData> lPumps = new List<ML600HeaderData>
            {
                new ML600HeaderData("1.2", 1000000, 0, "DUAL_DILUTER", 500000, 0, "DUAL_DILUTER", "SN-1", "P1", "ML600", DateTime.Now.ToString())
            };
            ML600MethodLog lMethodLog = new ML600MethodLog("Dilute", "1.0", lPumps, new AuditHeaderData(lUser.UserID, DateTime.Now.ToString()));
            // These fields become the printed columns in this order. The instructional text gets
            // no column and prints on a row of its own.
            lMethodLog.LoggedFields = new List<eLoggedFields> { eLoggedFields.Spacer, eLoggedFields.StepNumber, eLoggedFields.StartTime,
                eLoggedFields.Duration, eLoggedFields.LeftVolumeAndPosition, eLoggedFields.RightVolumeAndPosition, eLoggedFields.InstructionalText };
            // The volumes scale with the step: step 1 logs 250000 and 125000, and step 2 logs
            // 500000 and 250000.
            for (int lStep = 1; lStep <= 2; lStep++)
            {
                string lNow = DateTime.Now.ToString();
                ML600LogEntry lEntry = new ML600LogEntry("0", lNow, new List<ML600DeviceLogEntry>
                {
                    new ML600DeviceLogEntry(100000, 250000 * lStep, "A", 100000, 125000 * lStep, "B", "SN-1", "P1")
                }, lNow, lStep, "", "", new UInt32[6], lStep == 1 ? "Aspirate the sample" : "");
                lEntry.EndEntry(1.0);
                lMethodLog.AddLogEntry(lEntry);
            }
            // When the current log is an ML600LogV2, a method log without entries would be dropped
            // here; this one has two.
            lLogging.CurrentLog.AddMethodLog(lMethodLog);
            lLogging.SaveLog();
            // The path is built the same way WriteLog builds it, so it points at the file just
            // written.
            string lFile = lSettings.LogDirectory + lLogging.CurrentLog.Filename;
            Console.WriteLine("Saved the run log with {0} steps to {1}", lMethodLog.LoggedEntriesCount, lFile);

            LogV2 lRead;
            lLogging.GetMLLogV2(lFile, out lRead);
            // A false IntegrityConfirmed puts the not-authentic note on every printed page.
            Console.WriteLine("Read back {0}: {1} method log(s), signature {2}", lRead.GetType().Name, lRead.MethodLogs.Count,
                lRead.IntegrityConfirmed ? "confirmed" : "NOT confirmed");

            lLogging.PrintLog(lRead);
            Console.WriteLine("Printed it to {0}", Path.GetFullPath("LPT1:"));
        }
    }
}
