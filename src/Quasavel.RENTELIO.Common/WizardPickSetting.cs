using System;
using System.Collections.Generic;

namespace Quasavel.RENTELIO.Common
{
    /// <summary>
    /// Settings for a dropdown box.
    /// </summary>
    [Serializable()]
    public class WizardPickSetting : WizardSettingBase
    {
        /// <summary>
        /// Gets/sets the current value from this dropdown box.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("currentVal")]
        public string CurrentValue { get; set; }

        /// <summary>
        /// Gets/sets the default value from this dropdown box.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("defaultVal")]
        public string DefaultValue { get; set; }

        /// <summary>
        /// Gets/sets the possible values of this dropdown box.
        /// </summary>
        public List<string> PossibleValues { get; set; }

        /// <summary>
        /// Empty constructor to ensure no error in serialization
        /// </summary>
        public WizardPickSetting()
        {

        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="pOld"></param>
        public WizardPickSetting(WizardPickSetting pOld)
        {
            // pOld must not be null; reading Key from it throws first.
            Key = pOld.Key;
            CurrentValue = pOld.CurrentValue;
            DefaultValue = pOld.DefaultValue;
            if (pOld.PossibleValues != null)
            {
                // A new list, so adding to or removing from the copy's values leaves the original
                // untouched; a null list stays null.
                PossibleValues = new List<string>(pOld.PossibleValues);
            }
        }
    }
}
