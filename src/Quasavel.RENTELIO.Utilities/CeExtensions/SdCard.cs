using System.IO;
using Quasavel.RENTELIO.Common.Security;

namespace Quasavel.RENTELIO.Utilities.CeExtensions
{
    /// <summary>
    /// Checks on the removable media of the device.
    /// </summary>
    public static class SdCard
    {
        /// <summary>
        /// Throws NoSDCardException when no card is present at the given path.
        /// </summary>
        /// <param name="pPath">Path of the SD card.</param>
        public static void VerifyRemovableMediaState(this string pPath)
        {
            // Only the directory's existence is checked, so any existing folder passes. A null or
            // empty path makes Directory.Exists return false, so it throws as well.
            if (!Directory.Exists(pPath))
            {
                throw new RENTELIOSecurityException.NoSDCardException();
            }
        }
    }
}
