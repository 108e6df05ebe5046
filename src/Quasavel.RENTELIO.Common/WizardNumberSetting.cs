using System;
using System.Xml.Serialization;

namespace Quasavel.RENTELIO.Common
{
    /// <summary>
    /// WizardNumberSetting
    /// </summary>
    [Serializable]
    public class WizardNumberSetting : WizardSettingBase
    {
        /// <summary>
        /// These XML attribute names form the stored format. Renaming them stops existing XML from
        /// loading into these properties.
        /// </summary>
        [XmlAttribute("currentVal")]
        public int CurrentValue
        {
            get; set;
        }

        [XmlAttribute("defaultVal")]
        public int DefaultValue
        {
            get; set;
        }

        [XmlAttribute("max")]
        public int Max
        {
            get; set;
        }

        [XmlAttribute("min")]
        public int Min
        {
            get; set;
        }

        /// <summary>
        /// Creates an empty instance of the WizardNumberSetting.
        /// </summary>
        public WizardNumberSetting()
        {
        }

        /// <summary>
        /// Creates a new instance of the WizardNumberSetting
        /// </summary>
        /// <param name="pKey">The key constant for this setting.</param>
        /// <param name="pValue">The initial value of the setting.</param>
        public WizardNumberSetting(string pKey, int pValue)
        {
            // Only Key and CurrentValue are set, so DefaultValue, Max and Min stay 0. Nothing
            // checks that CurrentValue lies between Min and Max.
            Key = pKey;
            CurrentValue = pValue;
        }

        /// <summary>
        /// Clone an existing WizardNumberSetting.
        /// </summary>
        /// <param name="pOld"></param>
        public WizardNumberSetting(WizardNumberSetting pOld)
        {
            // pOld must not be null. Key and the four numbers are copied.
            Key = pOld.Key;
            CurrentValue = pOld.CurrentValue;
            DefaultValue = pOld.DefaultValue;
            Max = pOld.Max;
            Min = pOld.Min;
        }
    }
}
