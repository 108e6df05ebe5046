/*
 * Pairs a left and a right WizardFlowRateSettings under one key, with a copy constructor that
 * copies each side separately.
 */
using System;
using System.Xml.Serialization;

namespace Quasavel.RENTELIO.Common
{
    [Serializable]
    public class WizardFlowRateSettingsDual : WizardSettingBase
    {
        public WizardFlowRateSettings LeftValue { get; set; }
        public WizardFlowRateSettings RightValue { get; set; }

        public WizardFlowRateSettingsDual()
        {
        }

        public WizardFlowRateSettingsDual(string pKey, WizardFlowRateSettings pLeftValue, WizardFlowRateSettings pRightValue)
        {
            Key = pKey;
            // Set to 2, one for each side.
            ValueCount = 2;
            LeftValue = pLeftValue;
            RightValue = pRightValue;
        }

        public WizardFlowRateSettingsDual(WizardFlowRateSettingsDual pOld)
        {
            Key = pOld.Key;
            ValueCount = pOld.ValueCount;
            // Each non-null side is copied with the WizardFlowRateSettings copy constructor, and a
            // null side stays null.
            LeftValue = (pOld.LeftValue == null) ? null : new WizardFlowRateSettings(pOld.LeftValue);
            RightValue = (pOld.RightValue == null) ? null : new WizardFlowRateSettings(pOld.RightValue);
        }
    }
}
