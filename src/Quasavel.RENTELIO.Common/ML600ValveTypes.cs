namespace Quasavel.RENTELIO.Common
{
    /// <summary>
    /// Enumeration of the ML600 Valve Types
    /// </summary>
    public enum ML600ValveTypes
    {
        /// <summary>
        /// Each value is written as one hex digit in file-name codes, so values stay below 16.
        /// </summary>
        DUAL_DISPENSER = 8,
        CONTINUOUS_DISPENSER = 9,
        DUAL_DILUTER = 10,
        Default = 0
    }

}
