namespace Quasavel.RENTELIO.Utilities.AppConfiguration
{
    /// <summary>
    /// The application's folders, registered by the application in the Locator.
    /// </summary>
    public interface IAppConfiguration
    {
        /// <summary>
        /// Folder that holds the signed settings files (Security.dat, Logging.dat).
        /// </summary>
        string SettingsPath { get; }

        /// <summary>
        /// Path of the removable SD card that the logs are kept on.
        /// </summary>
        string ExternalSDCardPath { get; }
    }
}
