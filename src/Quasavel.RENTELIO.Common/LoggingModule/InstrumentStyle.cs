namespace Quasavel.RENTELIO.Common.LoggingModule
{
    /// <summary>
    /// Defines instrument styles using bitshifting
    /// </summary>
    public enum eINSTRUMENT_STYLE
    {
        NONE = 0,
        /// <summary>
        /// Each style is its own power of two, so styles combine with | and test with &amp;.
        /// </summary>
        BASIC_SINGLE_SYRINGE = 1,
        BASIC_DUAL_SYRINGE = 2,
        ADV_SINGLE_SYRINGE = 4,
        ADV_DUAL_SYRINGE = 8,
        MVP = 16
    }
}
