using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using Quasavel.RENTELIO.Common.LoggingModule;
using Quasavel.RENTELIO.Common.StringResources;
using Quasavel.RENTELIO.Utilities.AppConfiguration;

namespace Quasavel.RENTELIO.Common.Tests
{
    /// <summary>
    /// What the application registers: the English strings, its folders and the logging module.
    /// </summary>
    internal class TestAppConfiguration : IAppConfiguration
    {
        public string SettingsPath { get; set; }
        public string ExternalSDCardPath { get; set; }
    }

    internal static class TestEnvironment
    {
        public const string StringsBaseName = "Quasavel.RENTELIO.Common.StringResources.Strings";
        public static readonly TestAppConfiguration AppConfig = new TestAppConfiguration();

        /// <summary>
        /// This runs once, before the first use of TestEnvironment, so every test that calls Start
        /// gets the strings, the configuration and the key. ServerKey.xml has to sit beside the
        /// test assembly.
        /// </summary>
        static TestEnvironment()
        {
            StringDictionary.AddDefault("Common", new StringResource(StringsBaseName, typeof(StringResource).Assembly));
            Locator.Locator.Add<IAppConfiguration>(AppConfig);
            // the signing key a machine is set up with
            Registry.LocalMachine.CreateSubKey(@"Software\Quasavel\Authentication")
                .SetValue("ServerKey", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServerKey.xml")));
        }

        /// <summary>
        /// Makes a new temp folder the working directory, with the SD card and settings folders in it.
        /// </summary>
        public static string Start()
        {
            // A new GUID folder for each call keeps tests from seeing each other's files.
            string lFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(lFolder, "\\PRIMARY2\\"));
            // The working directory is process-wide, so relative paths in the code under test
            // resolve into this folder.
            Environment.CurrentDirectory = lFolder;
            // The settings folder is only named here, not created.
            AppConfig.SettingsPath = Path.Combine(lFolder, "settings");
            AppConfig.ExternalSDCardPath = Path.Combine(lFolder, "\\PRIMARY2\\");
            return lFolder;
        }

        /// <summary>
        /// Runs pAction with the thread's culture set to pName, as on a device set up for that culture.
        /// </summary>
        public static void InCulture(string pName, Action pAction)
        {
            // The earlier culture is put back in finally, even when pAction throws.
            CultureInfo lCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(pName);
            try
            {
                pAction();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = lCulture;
            }
        }

        /// <summary>
        /// Registers a new Logging for the product, from default settings, that logs pMethod to a folder in the working directory.
        /// </summary>
        public static Logging StartLogging(string pProduct, string pMethod)
        {
            Start();
            // With no stored settings, Logging starts from its defaults.
            Registry.LocalMachine.DeleteSubKeyTree(@"Software\Quasavel\LoggingSettings", false);
            Logging lLogging = new Logging(pProduct);
            LoggingSettings lSettings = lLogging.GetLoggingSettings();
            // Path.Combine adds no trailing separator, so one is appended here.
            lSettings.LogDirectory = Path.Combine(Environment.CurrentDirectory, "logs") + Path.DirectorySeparatorChar;
            lSettings.WizardsToLog.Add(pMethod);
            lLogging.EditSettings(lSettings);
            try
            {
                // Remove throws ObjectNotFoundException when nothing is registered yet. That case
                // is ignored, so the new Logging replaces any earlier one.
                Locator.Locator.Remove<ILogging>();
            }
            catch (ObjectNotFoundException)
            {
            }
            Locator.Locator.Add<ILogging>(lLogging);
            return lLogging;
        }
    }
}
