namespace Quasavel.RENTELIO.Common.Printing
{
    /// <summary>
    /// Defines the paper size for a printer
    /// </summary>
    public enum PaperSize
    {
        /// <summary>
        /// Sizes number 0 to 6 by order, from A4 to Custom.
        /// </summary>
        A4,
        A5,
        B5,
        Letter,
        Legal,
        Executive,
        Custom,
    };
}
