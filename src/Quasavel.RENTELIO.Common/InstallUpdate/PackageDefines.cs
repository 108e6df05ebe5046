/*
 * Shared file names and name patterns for install and update packages.
 */
namespace Quasavel.RENTELIO.Common.InstallUpdate
{
    public static class PackageDefines
    {
        public static string MANIFEST_FILENAME = "Manifest.xml";
        public static int    MANIFEST_FILE_VERSION = 1;
        /// <summary>
        /// The asterisk is a wildcard, so this pattern matches any text between the prefix and the
        /// .zip extension.
        /// </summary>
        public static string INSTALLER_PACKAGE_FILENAME = "Installer_*.zip";
        public static string FULL_INSTALLER_PACKAGE_FILENAME = "FullProductInstaller_*.zip";
        public static string SERVICE_PACK_FILENAME = "ServicePack.zip";
    }
}
