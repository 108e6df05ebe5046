/*
 * Flow-rate choice with current, minimum and maximum values plus a list of possible settings. It
 * has a parameterless constructor for XML serialization and a copy constructor.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Quasavel.RENTELIO.Common
{
    [Serializable]
    public class WizardFlowRateSettings : WizardSettingBase
    {
        [XmlAttribute("currentVal")]
        public int CurrentValue { get; set; }
        
        [XmlAttribute("minVal")]
        public int MinValue { get; set; }
        
        [XmlAttribute("maxVal")]
        public int MaxValue { get; set; }
        
        public List<WizardFlowRateSetting> PossibleValues { get; set; }

        /// <summary>
        /// Default constructor for serialization only
        /// </summary>
        public WizardFlowRateSettings()
        {
            // Only this constructor creates an empty list.
            PossibleValues = new List<WizardFlowRateSetting>();
        }

        public WizardFlowRateSettings(WizardFlowRateSettings pOld)
        {
            CurrentValue = pOld.CurrentValue;
            MinValue = pOld.MinValue;
            MaxValue = pOld.MaxValue;
            Key = pOld.Key;
            if (pOld.PossibleValues != null)
            {
                // Copies the list itself, but each entry is the same WizardFlowRateSetting
                // instance as in pOld. A null list in pOld leaves the copy's list null.
                PossibleValues = new List<WizardFlowRateSetting>(pOld.PossibleValues);
            }
        }
    }
}
