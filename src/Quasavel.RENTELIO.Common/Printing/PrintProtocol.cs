namespace Quasavel.RENTELIO.Common.Printing
{
    public enum PrintProtocol
    {
        /// <summary>
        /// The first three take 0, 1 and 2 from order; the rest are pinned.
        /// </summary>
        PCL3,					        // HP Laserjet 4L Printer
        EpsonESCP2,				        // Epson ESC/P 2 compatible printer
        EpsonStylusColor,		        // Epson Color Inkjet (Stylus Color 600) Printer
        /// <summary>
        /// Numbering jumps here, so values such as 3, 4 and 7 have no name.
        /// </summary>
        CanonBJ300dpi = 5,		        // Canon BJ-300 printer, 180 dpi
        CanonBJ360dpi = 6,		        // Canon BJ-300 printer, 360 dpi
        EpsonLX = 8,			        // Epson LX-300

        CanonIP90 = 11,                 // Canon IP 90 Color Inkjet Printer
        CanonIP100 = 14,                // Canon IP 100 Color Inkjet Printer
        PCL5E = 19,			            // Colorado AZTEC LX printer

        PCL3GUI = 23,			        // same as protocol 0, but printing graphics?
    };
}
