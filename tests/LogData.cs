/*
 * Builds fixed log contents for the logging and printing tests: pump headers, pump moves, steps,
 * method logs for both pump types, wizard settings, and user and controller headers. The
 * identifiers tie together: a pump named P1 gets serial SN-P1, and Move uses the same scheme. A
 * move therefore refers to a pump of ML600MethodLog only when its id matches one of P1..Pn.
 */
using System;
using System.Collections.Generic;
using Quasavel.RENTELIO.Common.LoggingModule;

namespace Quasavel.RENTELIO.Common.Tests
{
    /// <summary>
    /// Log contents as a running method makes them.
    /// </summary>
    internal static class LogData
    {
        public static ML600HeaderData Pump(string pName)
        {
            return new ML600HeaderData("1.2", 1000000, 0, "DUAL_DILUTER", 500000, 0, "DUAL_DILUTER",
                "SN-" + pName, pName, "ML600", "01/02/2026 10:00:00");
        }

        public static ML600DeviceLogEntry Move(string pPumpId, int pLeftVolume_nl)
        {
            // pLeftVolume_nl is in nanolitres, so 50000 prints in the tests as 50 µL; the "A"
            // passed after it appears after the volume in the printed row.
            return new ML600DeviceLogEntry(250000, pLeftVolume_nl, "A", 0, 0, "B", "SN-" + pPumpId, pPumpId);
        }

        public static ML600LogEntry Step(int pStep, string pText, params ML600DeviceLogEntry[] pMoves)
        {
            // The step number becomes the seconds of the time, so step 2 starts at 10:00:02; it
            // must lie between 0 and 59 or DateTime throws. The same en-US text is passed for both
            // time arguments of the entry.
            string lTime = new DateTime(2026, 1, 2, 10, 0, pStep).ToString(System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            return new ML600LogEntry("0", lTime, new List<ML600DeviceLogEntry>(pMoves), lTime, pStep, "", "Low", new UInt32[6], pText);
        }

        public static ML600MethodLog ML600MethodLog(string pMethod, int pPumps)
        {
            List<ML600HeaderData> lPumps = new List<ML600HeaderData>();
            for (int i = 0; i < pPumps; i++)
            {
                lPumps.Add(Pump("P" + (i + 1)));
            }
            ML600MethodLog lLog = new ML600MethodLog(pMethod, "2.0", lPumps, new AuditHeaderData("admin", "01/02/2026 09:00:00"));
            // This order sets the printed columns: the tests' rows read spacer, pump id, step,
            // start time, duration, left volume, then the instruction.
            lLog.LoggedFields = new List<eLoggedFields> { eLoggedFields.Spacer, eLoggedFields.PumpID, eLoggedFields.StepNumber,
                eLoggedFields.StartTime, eLoggedFields.Duration, eLoggedFields.LeftVolumeAndPosition, eLoggedFields.InstructionalText };
            return lLog;
        }

        public static WizardSettings Settings(string pInstruction)
        {
            WizardSettings lSettings = new WizardSettings();
            lSettings.Instruction = pInstruction;
            lSettings.LastUsedSettings = new WizardVersionSettings { Settings = new List<WizardSettingBase>() };
            lSettings.AdvancedSettings = new WizardVersionSettings { Settings = new List<WizardSettingBase>() };
            return lSettings;
        }

        public static ML300MethodLogV2 ML300MethodLog(string pMethod, int pEntries)
        {
            ML300MethodLogV2 lLog = new ML300MethodLogV2(pMethod, "3.1", new ML300HeaderData(), new AuditHeaderData("admin", "01/02/2026 09:00:00"));
            for (int i = 0; i < pEntries; i++)
            {
                // Entry i carries the instruction "Entry i", which the tests look up by index.
                lLog.AddLogEntry(new ML300LogEntry(Settings("Entry " + i), 1, 0, new DateTime(2026, 1, 2, 10, 0, 0)));
            }
            return lLog;
        }

        public static UserHeaderData User()
        {
            return new UserHeaderData("Ada", "ada", "Lovelace");
        }

        public static ControllerHeaderData Controller()
        {
            return new ControllerHeaderData("Bench 1", "C-100", "4.0");
        }
    }
}
