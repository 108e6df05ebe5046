namespace Quasavel.RENTELIO.Common
{
    /// <summary>
    /// The sizes of syringes available on the ML600
    /// </summary>
    public enum ML600SyringeVolume
    {
    /// <summary>
    /// Values stay below 16, since each is written as one hex digit in file-name codes.
    /// </summary>
    v0 = 0, 
    v10 = 1, 
    v25 = 2, 
    v50 = 3, 
    v100 = 4,
    v250 = 5, 
    v500 = 6, 
    v1000 = 7, 
    v2500 = 8, 
    v5000 = 9, 
    v10000 = 10, 
    v25000 = 11, 
    v50000 = 12,
    Default = 15
    }
}
