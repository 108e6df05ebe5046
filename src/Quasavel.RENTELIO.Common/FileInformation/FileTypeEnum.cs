/*
 * Distinct file kinds numbered 0 to 8, with 0 meaning undefined. The numbers are set explicitly,
 * so each member keeps its value if members are reordered.
 */
using System.Xml.Serialization;

namespace Quasavel.RENTELIO.Common.FileInformation
{
    /// <summary>
    /// Enumeration flags for type of file.
    /// </summary>
    public enum FileTypeEnum
    {
        enumFileTypeUndefined   = 0,
        enumFileTypeDirectory   = 1,
        enumFileTypeFavorite    = 2,
        enumFileTypeLinkedMethod= 3,
        enumFileTypeLiquidClass = 4,
        enumFileTypeLog         = 5,
        enumFileTypeUpdate      = 6,
        enumFileTypeUser        = 7,
        enumFileTypeCustomMethod= 8
    }
}
