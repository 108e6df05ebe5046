namespace Quasavel.RENTELIO.Common.Security
{
    /// <summary>
    /// Defines user roles using bitshifting
    /// </summary>
    public enum UserRole : uint
    {
        /// <summary>
        /// Administrator also sets unnamed bit 4, so it is 31; the four named roles alone make 15.
        /// </summary>
        None            = 0,                // 00000000
        Operator        = 1U,               // 00000001
        Configure       = 1U << 1,          // 00000010
        UserManager     = 1U << 2,          // 00000100
        Programmer      = 1U << 3,          // 00001000

        // combination of all options
        Administrator   = Operator | Configure | UserManager | Programmer | (1U << 4)                // 00011111
    }
}
