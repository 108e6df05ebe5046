/*
 * Tests how wizard settings are deep-copied, summarized as text and round-tripped through XML.
 * Pick and Dispense build the fixtures: Dispense yields a Dispense setup with loop count 3, four
 * basic number settings and five advanced ones, where the mix flag and air-gap trigger decide
 * which lines the summaries are expected to show. Each test that checks summary text calls
 * TestEnvironment.Start before building its settings.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Xunit;

namespace Quasavel.RENTELIO.Common.Tests
{
    public class WizardSettingsTests
    {
        /// <summary>
        /// Possible values are "Off" plus the current value, so the list always has two entries,
        /// which the copy test counts.
        /// </summary>
        private static WizardPickSetting Pick(string pKey, string pValue)
        {
            return new WizardPickSetting { Key = pKey, CurrentValue = pValue, PossibleValues = new List<string> { "Off", pValue } };
        }

        /// <summary>
        /// The two tests that check text call this with (true, "Time"), where every line is
        /// expected, and with (false, "Off"), where MixVolume, AirGapVolume and AirGapDelay are
        /// expected to vanish.
        /// </summary>
        private static WizardSettings Dispense(bool pMix, string pAirGapTrigger)
        {
            WizardSettings lSettings = LogData.Settings("Dispense");
            lSettings.LoopCount = 3;
            // Settings are appended to the lists of the object LogData.Settings returns, so their
            // order here is the order the summaries are expected to print.
            lSettings.LastUsedSettings.Settings.AddRange(new WizardSettingBase[] {
                new WizardNumberSetting("DispenseVolume", 2500), new WizardNumberSetting("NumberOfAliquots", 12),
                new WizardNumberSetting("MixVolume", 1000), new WizardNumberSetting("AirGapVolume", 500) });
            lSettings.AdvancedSettings.Settings.AddRange(new WizardSettingBase[] {
                new WizardBooleanSetting("MixMode", pMix), Pick("AirGapTrigger", pAirGapTrigger),
                new WizardNumberSetting("AirGapDelay", 2000), new WizardNumberSetting("MixCount", 4), new WizardNumberSetting("TimerPeriod", 30) });
            return lSettings;
        }

        [Fact]
        public void CopyListCopiesEachKindDeeply()
        {
            // One row goes into the table so that the copy's row count can still be checked after
            // the source rows are cleared.
            DataTable lSteps = new DataTable();
            lSteps.Columns.Add("Volume", typeof(int));
            lSteps.Rows.Add(100);
            List<WizardSettingBase> lOriginal = new List<WizardSettingBase> {
                new WizardNumberSetting("Volume", 100), Pick("Valve", "In"), new WizardBooleanSetting("Mix", true),
                new WizardNumberSettingDual("Volumes", new WizardNumberSetting("L", 1), new WizardNumberSetting("R", 2)),
                new WizardPickSettingDual("Valves", Pick("L", "In"), Pick("R", "Out")),
                new WizardStringSetting { Key = "Name", CurrentValue = "A" },
                new WizardTipSetting { Key = "Tip", Settings = new List<WizardSettingBase> { new WizardNumberSetting("Size", 5) } },
                new DispenseStepsList { Key = "Steps", DispenseSteps = lSteps },
                new WizardFlowRateSettingsDual("Rates", new WizardFlowRateSettings { CurrentValue = 1 }, new WizardFlowRateSettings { CurrentValue = 2, MinValue = 100, MaxValue = 9000 }),
                new WizardFlowRateSettings { Key = "Rate", CurrentValue = 3, MinValue = 100, MaxValue = 9000 },
                new WizardFlowRateSetting("Fast", 5000) };

            // Each line after the copy changes the original, and the asserts then expect the copy
            // to be unchanged, so CopyList must not share these values, lists or the table.
            List<WizardSettingBase> lCopy = WizardSettingBase.CopyList(lOriginal);
            ((WizardNumberSetting)lOriginal[0]).CurrentValue = 0;
            ((WizardPickSetting)lOriginal[1]).PossibleValues.Clear();
            ((WizardNumberSettingDual)lOriginal[3]).LeftValue.CurrentValue = 0;
            ((WizardTipSetting)lOriginal[6]).Settings.Clear();
            lSteps.Rows.Clear();

            // The copy keeps the runtime type and key of every element, in the same order.
            Assert.Equal(lOriginal.Select(s => s.GetType()), lCopy.Select(s => s.GetType()));
            Assert.Equal(lOriginal.Select(s => s.Key), lCopy.Select(s => s.Key));
            Assert.Equal(100, ((WizardNumberSetting)lCopy[0]).CurrentValue);
            Assert.Equal(2, ((WizardPickSetting)lCopy[1]).PossibleValues.Count);
            Assert.Equal(1, ((WizardNumberSettingDual)lCopy[3]).LeftValue.CurrentValue);
            Assert.Equal("Out", ((WizardPickSettingDual)lCopy[4]).RightValue.CurrentValue);
            Assert.Equal("A", ((WizardStringSetting)lCopy[5]).CurrentValue);
            Assert.Single(((WizardTipSetting)lCopy[6]).Settings);
            Assert.Equal(1, ((DispenseStepsList)lCopy[7]).DispenseSteps.Rows.Count);
            Assert.Equal(2, ((WizardFlowRateSettingsDual)lCopy[8]).RightValue.CurrentValue);
            // Min and max are checked as well as the current value, so a copy that kept only the
            // value would fail here.
            Assert.Equal(9000, ((WizardFlowRateSettingsDual)lCopy[8]).RightValue.MaxValue);
            Assert.Equal(100, ((WizardFlowRateSettings)lCopy[9]).MinValue);
            Assert.Equal(9000, ((WizardFlowRateSettings)lCopy[9]).MaxValue);
            Assert.Equal(5000, ((WizardFlowRateSetting)lCopy[10]).Value);
        }

        [Fact]
        public void BasicSettingsShowLoopsVolumesInMlAndHideWhatIsOff()
        {
            TestEnvironment.Start();

            // Volumes are expected divided by 1000, so 2500 gives 2.5, 1000 gives 1 and 500 gives
            // 0.5, while the aliquot count 12 stays as it is. Every line ends with "\r\n".
            Assert.Equal("Loop: 3\r\n<DispenseVolume>: 2.5\r\n<NumberOfAliquots>: 12\r\n<MixVolume>: 1\r\n<AirGapVolume>: 0.5\r\n",
                Dispense(true, "Time").ReadBasicSettings());
            // With mix off and trigger "Off", the MixVolume and AirGapVolume lines are expected to
            // be left out.
            Assert.Equal("Loop: 3\r\n<DispenseVolume>: 2.5\r\n<NumberOfAliquots>: 12\r\n",
                Dispense(false, "Off").ReadBasicSettings());
        }

        [Fact]
        public void AdvancedSettingsShowOnOffAndPlainCountsAndHideTheAirGapDelay()
        {
            TestEnvironment.Start();

            // The boolean prints as On or Off, and AirGapDelay 2000 prints as 2, while MixCount
            // and TimerPeriod print as they are.
            Assert.Equal("<MixMode>: On\r\n<AirGapTrigger>: Time\r\n<AirGapDelay>: 2\r\n<MixCount>: 4\r\n<TimerPeriod>: 30\r\n",
                Dispense(true, "Time").ReadAdvancedSettings());
            // Trigger "Off" hides AirGapDelay, yet MixCount stays even though mix is off.
            Assert.Equal("<MixMode>: Off\r\n<AirGapTrigger>: Off\r\n<MixCount>: 4\r\n<TimerPeriod>: 30\r\n",
                Dispense(false, "Off").ReadAdvancedSettings());
        }

        [Fact]
        public void WizardSettingsGoThroughXmlAndBack()
        {
            TestEnvironment.Start();
            WizardSettings lSettings = Dispense(true, "Time");
            XmlSerializer lSerializer = new XmlSerializer(typeof(WizardSettings));
            StringWriter lXml = new StringWriter();
            lSerializer.Serialize(lXml, lSettings);

            WizardSettings lRead = (WizardSettings)lSerializer.Deserialize(new StringReader(lXml.ToString()));

            Assert.Equal(3, lRead.LoopCount);
            // The comparison goes through both summaries, so any setting that shows in them must
            // survive serialization.
            Assert.Equal(lSettings.ReadBasicSettings(), lRead.ReadBasicSettings());
            Assert.Equal(lSettings.ReadAdvancedSettings(), lRead.ReadAdvancedSettings());
        }
    }
}
