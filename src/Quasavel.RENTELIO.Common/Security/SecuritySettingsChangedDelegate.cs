/*
 * Callback signature for settings changes; ILogging.SecuritySettingsChangedHandler matches it.
 */
namespace Quasavel.RENTELIO.Common.Security
{
    public delegate void SecuritySettingsChangedDelegate(SecuritySettings pSecSet);
}
