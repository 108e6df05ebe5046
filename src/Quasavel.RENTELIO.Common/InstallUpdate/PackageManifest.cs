using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quasavel.RENTELIO.Common.InstallUpdate
{
    public enum ItemType
    {
        Application = 0,
        Device = 1,
        Plugin = 2,
        OS = 3,
        ApplicationConfig = 4
    }

    /// <summary>
    /// None is zero, so a manifest whose XML has no Type attribute deserializes with Type None.
    /// </summary>
    public enum PackageType
    {
        None = 0,
        ServicePack = 1,
        Installer = 2,
        FullProductInstaller = 3 // used when creating packages that have full product installers 
    }

    /// <summary>
    /// Name, Version, Type and RequiredBaseVersion serialize as XML attributes. PackageItems has no
    /// XmlAttribute, so it serializes as a child element.
    /// </summary>
    [Serializable()]
    public class PackageManifest
    {
        /// <summary>
        /// Optional - name of deployment package
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Required - version of the deployment package
        /// </summary>
        [XmlAttribute]
        public string Version { get; set; }

        /// <summary>
        /// Required - Type of deployment package - can be none   
        /// </summary>
        [XmlAttribute]
        public PackageType Type { get; set; }

        /// <summary>
        /// Optional - used only for packages with installers (type not equal to none) - which version of the base SW should be installed
        /// </summary>
        [XmlAttribute]
        public string RequiredBaseVersion { get; set; }

        /// <summary>
        /// List of items in this package
        /// </summary>
        public List<PackageItem> PackageItems { get; set; }
    }
}
