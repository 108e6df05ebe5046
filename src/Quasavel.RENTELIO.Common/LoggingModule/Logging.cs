using System;
using System.Collections.Generic;
using Microsoft.Win32; 
using System.IO;
using System.Globalization;
using System.Reflection;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml.Serialization;
using System.Linq;

using Quasavel.RENTELIO.Common.Security;
using Quasavel.RENTELIO.Utilities.AppConfiguration;
using Quasavel.RENTELIO.Common.FileIO;
using Quasavel.RENTELIO.Common.Locator;
using Quasavel.RENTELIO.Common.Printing;
using Quasavel.RENTELIO.Common.StringResources;

namespace Quasavel.RENTELIO.Common.LoggingModule
{
    /// <summary>
    /// Marked serializable, so every field, including the current log and string resource, must be
    /// serializable when an instance is.
    /// </summary>
    [Serializable()]
    public class Logging : ILogging
    {
        /// <summary>
        /// Printing switches this resource to English for formatting and must always restore the
        /// previous culture afterwards.
        /// </summary>
        private Quasavel.RENTELIO.Common.StringResources.StringResource mStrings = Quasavel.RENTELIO.Common.StringResources.StringDictionary.GetDefaultResource();
        private LoggingSettings mLoggingSettings;
        private string mProductName;
        private bool mSignaturePending;
        LogV2 mLog;
        /// <summary>
        /// ML300 and ML600 are matched exactly and case-sensitively against the product name in
        /// StartNewLog.
        /// </summary>
        private const string COM1 = "COM1:";
        private const string LPT1 = "LPT1:";
        private const string ML300 = "ML300";
        private const string ML600 = "ML600";

        public LoggingSettings LoggingSettings
        {
            get
            {
                return mLoggingSettings;
            }
        }

        public bool SignaturePending
        {
            get
            {
                return this.mSignaturePending;
            }
            set
            {
                this.mSignaturePending = value;
            }
        }

        public LogV2 CurrentLog
        {
            get
            {
                return mLog;
            }
            set
            {
                mLog = value;
            }
        }               


        #region EventHandler

		/// <summary>
		/// This event is invoked when the settings on the Logging class are changed
		/// </summary>
		/// <param name="settings">SecuritySettings class that was modified.</param>
        public void SecuritySettingsChangedHandler( SecuritySettings settings )
        {           
        }
        #endregion //EventHandler

        #region Constructor
        /// <summary>
        /// This constructor attempts to read the logging settings from the registry
        /// and if it fails to find something, it creates the registry entry
        /// </summary>
        public Logging()
        {
            // Defaults must exist before ReadSettings: they are what gets written when the key is
            // missing, and they remain for any value that fails to convert.
            mLoggingSettings = new LoggingSettings();            
            ReadSettings();                        
        }

        /// <summary>
        /// This version of the constructor allows the RENTELIO Manager to set the
        /// product name so that we know what type of log to write.
        /// </summary>
        /// <param name="pProductName">The name of the product that has instantiated the logging module.</param>
        public Logging(string pProductName) : this()
        {
            // Assigned after this() has run, so reading settings never depends on the product
            // name.
            mProductName = pProductName;
        }
 
        #endregion

        #region Private Functions
        
        /// <summary>
        /// Attempts to initialize the logging settings from the registry.
        /// If there is no registry entry yet then it will write 
        /// this settings to the registry.
        /// </summary>
        private void ReadSettings()
        {
            try
            {
                // Reflection
                //
                RegistryKey rkLogSettings = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(LoggingSettings.RegistryPath);
                // A missing key means first run; the defaults are written so later reads find
                // every value.
                if (rkLogSettings == null)
                {    // Can't read the registry then write needs to be done
                    WriteSettings();
                }
                else
                {                    
                    // Get all the properties of LoggingSetting class
                    //
                    PropertyInfo[] settingsProperties = mLoggingSettings.GetType().GetProperties();
                    // Each property is read in its own try, so one bad or missing value only
                    // leaves that property at its default and the rest still load.
                    foreach (PropertyInfo propertyInfo in settingsProperties)
                    {
                        // Read the value from registry and set the corresponding LoggingSetting property
                        // using reflection
                        //
                        try
                        {
                            // Properties are dispatched on the short type name; "List`1" matches
                            // any single-argument generic List, but the cast below only works for
                            // List<string>.
                            switch (propertyInfo.PropertyType.Name)                            
                            {
                                case "Boolean":
                                    // A missing value comes back as null, which Convert turns into
                                    // false, 0 or an empty string, overwriting the default rather
                                    // than keeping it.
                                    propertyInfo.SetValue(this.mLoggingSettings, Convert.ToBoolean(rkLogSettings.GetValue(propertyInfo.Name)), null);
                                    break;
                                case "String":
                                    string property = Convert.ToString(rkLogSettings.GetValue(propertyInfo.Name));
                                    propertyInfo.SetValue(this.mLoggingSettings, property, null);
                                    break;
                                case "Int16":
                                    propertyInfo.SetValue(this.mLoggingSettings, Convert.ToInt16(rkLogSettings.GetValue(propertyInfo.Name)), null);
                                    break;
                                case "Int32":
                                    propertyInfo.SetValue(this.mLoggingSettings, Convert.ToInt32(rkLogSettings.GetValue(propertyInfo.Name)), null);
                                    break;
                                case "UInt16":
                                    propertyInfo.SetValue(this.mLoggingSettings, Convert.ToUInt16(rkLogSettings.GetValue(propertyInfo.Name)), null);
                                    break;
                                case "UInt32":
                                    propertyInfo.SetValue(this.mLoggingSettings, Convert.ToUInt32(rkLogSettings.GetValue(propertyInfo.Name)), null);
                                    break;
                                case "List`1":
                                    // A missing value makes ToList throw on null, so a list
                                    // property keeps its default instead.
                                    string[] strings = (string[])rkLogSettings.GetValue(propertyInfo.Name);
                                    List<string> list = strings.ToList<string>();
                                    propertyInfo.SetValue(this.mLoggingSettings, list, null);
                                    break;
                                default:
                                    // Enums are stored by name; parsing ignores case, and an empty
                                    // or unknown name throws and leaves the default in place.
                                    if (propertyInfo.PropertyType.BaseType.Name == "Enum")
                                    {
                                        Type enumType = System.Type.GetType(propertyInfo.PropertyType.FullName);
                                        string enumValue = Convert.ToString(rkLogSettings.GetValue(propertyInfo.Name));
                                        object settingValue = Enum.Parse(enumType, enumValue, true);
                                        propertyInfo.SetValue(this.mLoggingSettings, settingValue, null);
                                    }
                                    break;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    // Only reached when the loop completes; an exception escaping here skips
                    // Close.
                    rkLogSettings.Close();
                }
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// Attempts to save the current logging settings to the registry.
        /// If a problem occurs, this function just eats the error.
        /// </summary>
        private void WriteSettings()
        {
            try
            {
                // Reflection
                //   
                RegistryKey rkLogSettings = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(LoggingSettings.RegistryPath);              
                if (rkLogSettings == null)
                {
                    rkLogSettings = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(LoggingSettings.RegistryPath);              
                }

                // Get the current settings and write them all in registry
                //
                PropertyInfo[] settingsProperties = mLoggingSettings.GetType().GetProperties();                
                // Each property is written in its own try, so a value that cannot be stored is
                // skipped without losing the others.
                foreach (PropertyInfo propertyInfo in settingsProperties)
                {
                    try
                    {
                        object member = propertyInfo.GetValue(this.mLoggingSettings, null);
                        switch (propertyInfo.PropertyType.Name)
                        {
                            case "String":
                                rkLogSettings.SetValue(propertyInfo.Name, member, RegistryValueKind.String);
                                break;
                            case "Boolean":
                            case "Int16":
                            case "Int32":
                            case "UInt16":
                            case "UInt32":
                                // Booleans are stored as 1 or 0 and read back with
                                // Convert.ToBoolean; a UInt32 above Int32.MaxValue does not fit a
                                // DWord and that property is skipped.
                                rkLogSettings.SetValue(propertyInfo.Name, member, RegistryValueKind.DWord);
                                break;
                            case "List`1":
                                List<string> list = (List<string>)member;
                                string[] strings = list.ToArray<string>();
                                // MultiString needs a string array; a null list throws here and
                                // that property is not written.
                                rkLogSettings.SetValue(propertyInfo.Name, strings, RegistryValueKind.MultiString);
                                break;
                            default:
                                if (propertyInfo.PropertyType.BaseType.Name == "Enum")
                                {
                                    // Written as its name so ReadSettings can recover it with
                                    // Enum.Parse.
                                    rkLogSettings.SetValue(propertyInfo.Name, member, RegistryValueKind.String);
                                }
                                break;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // Flush before Close so the values reach the registry before the handle is
                // released.
                rkLogSettings.Flush();                
                rkLogSettings.Close();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Log/LoggingSettings functions
        /// <summary>
        /// Updates the Log settings with the settings specified;
        /// All settings are required, DO NOT pass a null reference;
        /// </summary>
        /// <param name="newSettings">This is the new LoggingSettings object that will be used</param>
        public void EditSettings(LoggingSettings newSettings)
        {
            // Rejected before assignment, so the current settings and the registry stay unchanged
            // on null.
            if (newSettings == null)
            {
                throw new NullReferenceException();
            }
            mLoggingSettings = newSettings;
            // Edits are persisted to the registry at once; the settings file is only written by
            // WriteLoggingSettingsToFile.
            WriteSettings();
        }

        /// <summary>
        /// This function allows the instrument to update its settings from XML file
        /// must be a trusted Quasavel Code Author
        /// </summary>
        public void ReadLoggingSettingsFromFile()
        {
            IAppConfiguration appConfig = Locator.Locator.Find<IAppConfiguration>();
            string logSettingsFilePath = Path.Combine(appConfig.SettingsPath, LoggingSettings.LoggingSettingsFile);
            if ( File.Exists( logSettingsFilePath ) )
            {  // read the file and read the settings object if possible.				
                AuditableFile<LoggingSettings> wrappedData = new AuditableFile<LoggingSettings>();
                wrappedData.Data = this.mLoggingSettings;
                wrappedData.AddAuditEntry(new AuditEntry(DateTime.Now, "System"));              
                IRSAFileIOHelper fileReader = new RSAFileIOHelper();
                // The file is read with the version of the settings currently held, so this must
                // run after the registry settings are loaded.
                fileReader.ReadFile<AuditableFile<LoggingSettings>>(logSettingsFilePath, (int)this.LoggingSettings.Version, out wrappedData);
                this.mLoggingSettings = wrappedData.Data;
                // The loaded file settings are mirrored into the registry so the next construction
                // picks them up.
                this.WriteSettings();                
            }              
        }

        /// <summary>
        /// This function to be used by individual modules
        /// if they want to use the logging module to write settings to file (include FDA)  
        /// </summary>
        public void WriteLoggingSettingsToFile()
        {
            IAppConfiguration appConfig = Locator.Locator.Find<IAppConfiguration>();
            DirectoryInfo dirInfo = new DirectoryInfo(appConfig.SettingsPath);
            if (!dirInfo.Exists)
            {
                // The settings folder must exist before the file can be written into it.
                Directory.CreateDirectory(appConfig.SettingsPath);
            }
            AuditableFile<LoggingSettings> wrappedData = new AuditableFile<LoggingSettings>();
            wrappedData.Data = this.mLoggingSettings;
            wrappedData.AddAuditEntry(new AuditEntry(DateTime.Now, "System"));
            IRSAFileIOHelper fileWriter = new RSAFileIOHelper();
            string filename = Path.Combine(appConfig.SettingsPath, LoggingSettings.LoggingSettingsFile);
            fileWriter.WriteFile<AuditableFile<LoggingSettings>>(wrappedData, filename, (int)this.LoggingSettings.Version, "LoggingSettings");
        }        

        /// <summary>
        /// Send a log to be printed at the printer with PCL commands.
        /// </summary>
        /// <param name="log">Log to be printed.</param>
        public void PrintLog(IMethodLog log)
        {
            CultureInfo lCulture = this.mStrings.CurrentCulture;
            try
            {
                // Logs are always formatted in English whatever the user's culture; the previous
                // culture is restored before printing and again on any failure.
                this.mStrings.SetCurrentCulture(new CultureInfo("en", false));
                List<PrintItemPage> pages = log.FormatForPrinting();
                this.mStrings.CurrentCulture = lCulture;
                PCLDirectPrint.PrintPages(pages, LPT1, this.LoggingSettings.CurrentProtocol);                
            }
            catch (Exception ex)
            {
                this.mStrings.CurrentCulture = lCulture;
                throw ex;
            }
        }

        /// <summary>
        /// Send a log to be printed at the printer with PCL commands.
        /// </summary>
        /// <param name="pLog">Log to be printed.</param>
        public void PrintLog(LogV2 pLog)
        {
            CultureInfo lCulture = this.mStrings.CurrentCulture;
            try
            {
                this.mStrings.SetCurrentCulture(new CultureInfo("en", false));
                List<PrintItemPage> pages = pLog.FormatForPrinting();
                this.mStrings.CurrentCulture = lCulture;
                PCLDirectPrint.PrintPages(pages, LPT1, this.LoggingSettings.CurrentProtocol);                
            }
            catch (Exception ex)
            {
                this.mStrings.CurrentCulture = lCulture;
                throw ex;
            }
        }

        /// <summary>
        /// Send a log to be printed at the printer with PCL commands.
        /// </summary>
        /// <param name="pLog">Log to be printed.</param>
        public void PrintLog(Log pLog)
        {
            CultureInfo lCulture = this.mStrings.CurrentCulture;
            try
            {
                this.mStrings.SetCurrentCulture(new CultureInfo("en", false));
                List<PrintItemPage> pages = pLog.FormatForPrinting();
                this.mStrings.CurrentCulture = lCulture;
                PCLDirectPrint.PrintPages(pages, LPT1, this.LoggingSettings.CurrentProtocol);
            }
            catch (Exception ex)
            {
                this.mStrings.CurrentCulture = lCulture;
                throw ex;
            }
        }

        /// <summary>
        /// Retrieves an ML Log V3 from an XML File path;
        /// If the filepath is empty, a exception will be raised;
        /// </summary>
        /// <param name="filename">Fully qualified path to the file to be loaded.</param>
        /// <returns>The ILog object that was read</returns>
        public IMethodLog GetLog(string filename)
        {
            IMethodLog returnedLog = null;
            #region Log Parsing/Signatures
            IRSAFileIOHelper LogReader = new RSAFileIOHelper();
            // The file type selects the reader; any type other than ML600MethodLog returns null.
            string fileType = LogReader.GetFileType(filename);
            try
            {
                switch (fileType)
                {                  
                    case "ML600MethodLog":
                        ML600MethodLog ml600MethodLog = null;
                        try
                        {
                            LogReader.ReadFile<ML600MethodLog>(filename, 1, out ml600MethodLog);
                        }
                        finally
                        {
                            // the log is read also when its signature does not match
                            returnedLog = ml600MethodLog;
                        }
                        break;
                }
                if (returnedLog != null)
                {
                    returnedLog.IntegrityConfirmed = true;
                }
            }
            catch (HashNotEqualException)
            {
                // Relies on the inner finally having already assigned the log before this catch
                // runs.
                returnedLog.IntegrityConfirmed = false;
            }           
            #endregion
            return returnedLog;
        }

        /// <summary>
        /// Retrieves an ML300/600 Log V2 from an XML File path;
        /// If the filepath is empty, a exception will be raised;
        /// </summary>
        /// <param name="filename">Fully qualified path to the file to be loaded.</param>
        /// <param name="log">The LogV2 object, if available.  If the log is formatted as a V1
        /// log, then this parameter will be null.</param>
        public void GetMLLogV2(string filename, out LogV2 log)
        {            
            // Stays null when the file type is none of the three known V2/V3 types.
            log = null;
            ML300LogV2 mlLogV2 = null;
            ML600LogV2 ml600LogV2 = null;
            ML600LogV3 ml600LogV3 = null;
            #region Log Parsing/Signatures
            IRSAFileIOHelper LogReader = new RSAFileIOHelper();
            string fileType = LogReader.GetFileType(filename);
            try
            {
                switch (fileType)
                {
                    case "ML300LogV2":
                        LogReader.ReadFile<ML300LogV2>(filename, 1, out mlLogV2);
                        mlLogV2.IntegrityConfirmed = true;
                        break;
                    case "ML600LogV2":
                        LogReader.ReadFile<ML600LogV2>(filename, 1, out ml600LogV2);
                        ml600LogV2.IntegrityConfirmed = true;
                        break;
                    case "ML600LogV3":
                        LogReader.ReadFile<ML600LogV3>(filename, 1, out ml600LogV3);
                        ml600LogV3.IntegrityConfirmed = true;
                        break;
                }                               
            }
            catch (HashNotEqualException)
            {
                // At most one of the three variables is set, because only one branch of the switch
                // runs.
                if (mlLogV2 != null)
                {
                    mlLogV2.IntegrityConfirmed = false;
                }
                else if (ml600LogV2 != null)
                {
                    ml600LogV2.IntegrityConfirmed = false;
                }
                else if (ml600LogV3 != null)
                {
                    ml600LogV3.IntegrityConfirmed = false;
                }
            }
            finally
            {
                // Runs even after a signature mismatch, so a log with IntegrityConfirmed false
                // still becomes the current log.
                switch (fileType)
                {
                    case "ML300LogV2":
                        log = mLog = mlLogV2;
                        break;
                    case "ML600LogV2":
                        log = mLog = ml600LogV2;
                        break;
                    case "ML600LogV3":
                        log = mLog = ml600LogV3;
                        break;
                }
            }
            #endregion            
        }

        /// <summary>
        /// Retrieves an ML300/600 Log V1 calibration log from an XML File path;
        /// If the filepath is empty, a exception will be raised;
        /// </summary>
        /// <param name="filename">Fully qualified path to the file to be loaded.</param>
        /// <returns>The Log object that was read</returns>
        public Log GetMLLogV1(string filename)
        {
            Log returnedLog = null;
            #region Log Parsing/Signatures
            IRSAFileIOHelper LogReader = new RSAFileIOHelper();     
           
            try
            {
                LogReader.ReadFile<Log>(filename, 1, out returnedLog);
                returnedLog.IntegrityConfirmed = true;               
            }            
            catch (HashNotEqualException)
            {
                // Relies on ReadFile assigning its out value before it throws on a signature
                // mismatch.
                returnedLog.IntegrityConfirmed = false;
            }           
            #endregion
            return returnedLog;
        }

        /// <summary>
        /// Gets the settings for the logging system.        
        /// </summary>
        /// <returns>Settings that the print with log system uses.</returns>
        public LoggingSettings GetLoggingSettings()
        {
            return this.mLoggingSettings;
        }

        /// <summary>
        /// Indicates if the method will be logged or not
        /// </summary>
        /// <param name="methodType">non localised method type</param>
        /// <returns>If the method is to be logged</returns>
        public bool IsLoggingRequiredForMethod( string methodType )
        {
            // When CFR 21 Part 11 is required, every method is logged whatever WizardsToLog holds;
            // the name match is exact and case-sensitive.
            if ( this.mLoggingSettings.WizardsToLog.Contains( methodType ) ||
                this.mLoggingSettings.IsCFR21Part11Required )
                return true;

            return false;
        }

        /// <summary>
        /// This one is actually an entry point for the thread queuing item.
        /// It exists to send the pages to the printer asynchronously and return
        /// immediately to the caller.
        /// </summary>
        /// <param name="pData">List of log strings that need to be printed.</param>
        private void PrintPagesWorkItem(object pData)
        {
            try
            {              
                // pData must be a List<PrintItemPage>; a wrong type or a print failure is
                // swallowed so the worker thread never crashes.
                System.Collections.Generic.List<PrintItemPage> pages = (List<PrintItemPage>)pData;
                PCLDirectPrint.PrintPages(pages, LPT1, this.LoggingSettings.CurrentProtocol);
            }
            catch
            {
                // We do not want to crash the thread.
                // We could not log anything from the thread so just forget this error case.
            }
        }

        /// <summary>
        /// Creates a new, empty log in the logging module.  It can then be filled with ML600LogEntries in chronological order.
        /// </summary>
        /// <param name="title">title of the log (e.g. method name)</param>
        /// <param name="user">Informatino about the current user</param>
        /// <param name="controller">information about the current controller</param>
        /// <param name="audit">Audit header data</param>
        public void StartNewLog(string title, UserHeaderData user, ControllerHeaderData controller,
            AuditHeaderData audit)
        {
            // The parameterless constructor leaves the product name null, so only an instance
            // built with "ML300" or "ML600" can start a log.
            if (mProductName == ML300)
            {
                mLog = new ML300LogV2(title, user, controller, audit);
            }
            else if (mProductName == ML600)
            {
                mLog = new ML600LogV3(title, user, controller, audit);
            }
            else
            {
                throw new NotSupportedException();
            }
            
        }

        /// <summary>
        /// Saves the current log as a file
        /// </summary>
        public void SaveLog()
        {
            // Requires a log from StartNewLog or GetMLLogV2 first; mLog is null until then.
            mLog.Save();
        }


        #endregion //Log/LoggingSettings functions

        #region reset settings
        /// <summary>
        /// reset the settings back to the default settings
        /// Can then update the system security setting back to defaults
        /// </summary>
        /// <remarks>This should be used and then a write to permanent storage should be called to
        /// make this permanent.</remarks>
        public void ResetToDefault()
        {
            // Replacing the defaults also overwrites the registry at once; the settings file is
            // left as it is.
            mLoggingSettings = new LoggingSettings();
            WriteSettings();
        }
        #endregion

    }
}
