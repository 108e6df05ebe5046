using System;
using System.Xml.Serialization;

namespace Quasavel.RENTELIO.Common
{
    /// <summary>
    /// WizardNumberSettingDual
    /// </summary>
    [Serializable]
    public class WizardNumberSettingDual : WizardSettingBase
    {
        /// <summary>
        /// These carry no XmlAttribute, so XmlSerializer writes each side as a child element.
        /// </summary>
        public WizardNumberSetting LeftValue { get; set; }
        public WizardNumberSetting RightValue { get; set; }
        /// <summary>
        /// Creates an empty instance of the WizardNumberSettingDual.
        /// </summary>
        public WizardNumberSettingDual()
        {
        }

        /// <summary>
        /// Creates a new instance of the WizardNumberSettingDual
        /// </summary>
        /// <param name="pKey">The key constant for this setting.</param>
        /// <param name="pLeftValue">The initial left value of the setting.</param>
        /// <param name="pRightValue">The initial right value of the setting.</param>
        public WizardNumberSettingDual(string pKey, WizardNumberSetting pLeftValue, WizardNumberSetting pRightValue)
        {
            Key = pKey;
            // ValueCount is fixed at 2 here. The parameterless constructor leaves it at whatever
            // the base sets.
            ValueCount = 2;
            // Stores the passed instances, not copies, so later changes made by the caller show
            // through.
            LeftValue = pLeftValue;
            RightValue = pRightValue;
        }

        /// <summary>
        /// Clone an existing WizardNumberSettingDual.
        /// </summary>
        /// <param name="pOld"></param>
        public WizardNumberSettingDual(WizardNumberSettingDual pOld)
        {
            Key = pOld.Key;
            ValueCount = pOld.ValueCount;
            // Each side is cloned, so the copy shares no WizardNumberSetting with pOld. Both sides
            // must be non-null, or the clone constructor throws.
            LeftValue = new WizardNumberSetting(pOld.LeftValue);
            RightValue = new WizardNumberSetting(pOld.RightValue);
        }
    }
}
