/*
 * Two security modes; Closed is 0 and so the enum's default.
 */
namespace Quasavel.RENTELIO.Common.Security
{
    public enum SecurityModel
    {
        Closed,
        Open
    }
}
