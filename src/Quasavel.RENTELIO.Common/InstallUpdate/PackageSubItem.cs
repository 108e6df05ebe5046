using System;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Security.Cryptography.X509Certificates;

namespace Quasavel.RENTELIO.Common.InstallUpdate
{
    /// <summary>
    /// Sub items that have a version that will not cause a major packagw update.  
    /// </summary>
    [Serializable]
    public class PackageSubItem
    {
        /// <summary>
        /// Written as XML attributes, so both values must be simple strings rather than nested
        /// elements.
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Version { get; set; }
    }
}
