/*
 * Numbers the fields a method log can record, starting at zero and counting up by one.
 */
namespace Quasavel.RENTELIO.Common.LoggingModule
{
    public enum eLoggedFields
    {
        PumpID = 0,
        /// <summary>
        /// Members are numbered implicitly, so inserting one here shifts all that follow;
        /// InstructionalText is 15.
        /// </summary>
        Duration,
        StartTime,
        StepNumber,
        TTLOutput,
        Trigger,
        LeftSyringeFlowRate,
        LeftVolumeAndPosition,
        RightSyringeFlowRate,
        RightVolumeAndPosition,
        Spacer,
        Counters,
        StepType,
        TipSize,
        LiquidClass,
        InstructionalText,
    }
}
