using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.IO;

namespace Quasavel.RENTELIO.Common.InstallUpdate
{
    /// <summary>
    /// This is the base class for an installable item.  Information on directory
    /// and file structure will be stored in these items
    /// </summary>
    [Serializable]
    public class PackageItem
    {
        /// <summary>
        /// The type of item being described
        /// </summary>
        [XmlAttribute]
        public ItemType Type { get; set; }

        /// <summary>
        /// The name of the item itself (serves as the key)
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// The version of the item
        /// </summary>
        [XmlAttribute]
        public string Version { get; set; }
        
        /// <summary>
        /// Path to where the items are (where to copy from)
        /// </summary>
        [XmlAttribute]
        public string InstallPath { get; set; }

        /// <summary>
        /// This is a list of sub items such as configuration schemas, themes, etc.
        /// </summary>
        public List<PackageSubItem> SubItems { get; set; }
    }
}
