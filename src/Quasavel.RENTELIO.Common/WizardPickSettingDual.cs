using System;

namespace Quasavel.RENTELIO.Common
{
    /// <summary>
    /// Contains a left and right side dropdown box for wizards with dual heads.
    /// </summary>
    [Serializable()]
    public class WizardPickSettingDual : WizardSettingBase
    {
        /// <summary>
        /// Left side pick setting.
        /// </summary>
        public WizardPickSetting LeftValue { get; set; }

        /// <summary>
        /// Right side pick setting.
        /// </summary>
        public WizardPickSetting RightValue { get; set; }

        /// <summary>
        /// Empty constructor to ensure no error in serialization
        /// </summary>
        public WizardPickSettingDual()
        {
            
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pKey">Pick key.</param>
        /// <param name="pLeftValue">Left side value.</param>
        /// <param name="pRightValue">Right side value.</param>
        public WizardPickSettingDual(string pKey, WizardPickSetting pLeftValue, WizardPickSetting pRightValue)
        {
            Key = pKey;
            // Two values, left and right. This replaces the base default of 1.
            ValueCount = 2;
            LeftValue = pLeftValue;
            RightValue = pRightValue;
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="pOld"></param>
        public WizardPickSettingDual(WizardPickSettingDual pOld)
        {
            Key = pOld.Key;
            ValueCount = pOld.ValueCount;
            // Each side is copied through the WizardPickSetting copy constructor, so the new
            // object shares no side with pOld. A side that is null in pOld is null here too, so
            // callers must check both sides.
            LeftValue = (pOld.LeftValue == null) ? null : new WizardPickSetting(pOld.LeftValue);
            RightValue = (pOld.RightValue == null) ? null : new WizardPickSetting(pOld.RightValue);
        }
    }
}
