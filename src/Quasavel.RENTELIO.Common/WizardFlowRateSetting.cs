using System;
using System.Xml.Serialization;

namespace Quasavel.RENTELIO.Common
{
    [Serializable]
    public class WizardFlowRateSetting : WizardSettingBase
    {
        /// <summary>
        /// Stored in thousandths of the displayed unit; GetDisplayValue divides by 1000.
        /// </summary>
        [XmlAttribute("val")]
        public int Value { get; set; }

        /// <summary>
        /// Derived from Value, so it is left out of the XML.
        /// </summary>
        [XmlIgnore]
        public string DisplayValue
        {
            get
            {
                return GetDisplayValue(Value);
            }
        }

        /// <summary>
        /// Default constructor for serialization only
        /// </summary>
        public WizardFlowRateSetting()
        {
            // Key is left unset here; XmlSerializer fills it in when reading.
            Value = 0;
        }

        /// <summary>
        /// Basic constructor
        /// </summary>
        /// <param name="pKey">Symbolic value to associate with the setting</param>
        /// <param name="pValue">Actual value to store</param>
        public WizardFlowRateSetting(string pKey, int pValue)
        {
            Key = pKey;
            Value = pValue;
        }

        /// <summary>
        /// Constructor based on an existing instance
        /// </summary>
        /// <param name="pOld">This instance to be based on</param>
        public WizardFlowRateSetting(WizardFlowRateSetting pOld)
        {
            Key = pOld.Key;
            Value = pOld.Value;
        }

        /// <summary>
        /// Formats a display value for the specified microliter rate value
        /// </summary>
        /// <param name="pValue">Microliter rate value to format</param>
        /// <returns>Formatted string</returns>
        public static string GetDisplayValue(int pValue)
        {
            // Example: 1500 gives "1.5 µL/Sec". ToString uses the current culture, so the decimal
            // separator may appear as a comma.
            return string.Format("{0} µL/Sec", (pValue / 1000.0).ToString());
        }
    }
}
