/*
 * Declares the logging service: it starts, holds, prints and saves method logs in several formats,
 * tracks whether a signature is pending, and reads, writes or resets its settings.
 */
using System.Xml.Serialization;
using Quasavel.RENTELIO.Common.Rapi;
using Quasavel.RENTELIO.Common.Security;

namespace Quasavel.RENTELIO.Common.LoggingModule
{
    public interface ILogging
    {
        void EditSettings(LoggingSettings newSettings);
        IMethodLog GetLog(string filename);
        Log GetMLLogV1(string filename);
        /// <summary>
        /// Returns the log through an out parameter, unlike GetMLLogV1, which returns it.
        /// </summary>
        void GetMLLogV2(string filename, out LogV2 log);
        void StartNewLog(string title, UserHeaderData user, ControllerHeaderData controller, AuditHeaderData audit);
        LoggingSettings GetLoggingSettings();
        void PrintLog(IMethodLog log);
        void PrintLog(Log log);
        void PrintLog(LogV2 pLog);
        /// <summary>
        /// Matches the SecuritySettingsChangedDelegate signature, so it can be attached to that
        /// delegate.
        /// </summary>
        void SecuritySettingsChangedHandler(SecuritySettings settings);
        bool IsLoggingRequiredForMethod(string methodType);
        void SaveLog();
        LogV2 CurrentLog { get;set; }
        bool SignaturePending { get;set; }
        void WriteLoggingSettingsToFile();
        void ReadLoggingSettingsFromFile();
        void ResetToDefault();
    }
}
