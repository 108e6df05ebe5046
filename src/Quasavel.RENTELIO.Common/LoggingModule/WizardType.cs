/*
 * Lists wizard types as single-bit values, so several can share one integer.
 */
namespace Quasavel.RENTELIO.Common.LoggingModule
{
    /// <summary>
    /// Defines wizard types using bitshifting
    /// </summary>
    public enum eWIZARD_TYPE
    {
        None = 0,
        Aliquot = 1,
        Serial = 2,
        Dilution = 4,
        Pipette = 8,
        Titrate = 16,
        MVP = 32,
        Eight_Syringe = 64,
        LASI = 128,
        Custom = 256,
        /// <summary>
        /// Each value is one bit; for example, Aliquot | Dilution is 5, and testing with &amp; 4
        /// finds Dilution.
        /// </summary>
        QuickStart = 512,
    }
}
