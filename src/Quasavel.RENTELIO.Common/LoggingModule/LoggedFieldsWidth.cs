namespace Quasavel.RENTELIO.Common.LoggingModule
{
    /// <summary>
    /// Contains a set of values for column widths that can be used when writing to a report
    /// </summary>
    public static class LoggedFieldsWidth
    {
        /// <summary>
        /// Single-pump layout widths, one row per step; the multiple-pump widths below are kept
        /// narrower where needed to make room for the extra PumpID column.
        /// </summary>
        private const int DURATION_WIDTH = 70;
        private const int START_TIME_WIDTH = 85;
        private const int STEP_NUM_WIDTH = 45;
        private const int TTL_OUTPUT_WIDTH = 60;
        private const int TRIGGER_WIDTH = 65;
        private const int FLOW_RATE_WIDTH = 90;
        private const int VOLUME_POSITION_WIDTH = 115;

        /// <summary>
        /// StepType, TipSize and LiquidClass have no multiple-pump variant, so both layouts return
        /// these same widths.
        /// </summary>
        private const int STEP_TYPE_WIDTH = 115;
        private const int TIP_SIZE_WIDTH = 100;
        private const int LIQUID_CLASS_WIDTH = 100;

        /// <summary>
        /// Multiple-pump layout widths; StartTime, TTLOutput, Trigger and FlowRate are 5 to 10
        /// narrower than in single-pump layout, while Duration, StepNumber and VolumeAndPosition
        /// keep the same value.
        /// </summary>
        private const int DURATION_WIDTH_MULTIPLE_PUMPS = 70;
        private const int PUMP_ID_WIDTH_MULTIPLE_PUMPS = 60;
        private const int START_TIME_WIDTH_MULTIPLE_PUMPS = 75;
        private const int STEP_NUM_WIDTH_MULTIPLE_PUMPS = 45;
        private const int TTL_OUTPUT_WIDTH_MULTIPLE_PUMPS = 55;
        private const int TRIGGER_WIDTH_MULTIPLE_PUMPS = 55;
        private const int FLOW_RATE_WIDTH_MULTIPLE_PUMPS = 80;
        private const int VOLUME_POSITION_WIDTH_MULTIPLE_PUMPS = 115;

        /// <summary>
        /// Shared by both layouts; at 575 it is far wider than any other column.
        /// </summary>
        private const int INSTRUCTIONAL_TEXT_WIDTH = 575;


        /// <summary>
        /// Get the width of a specified column
        /// </summary>
        /// <param name="pField">Enum representing the field the caller wants the width of</param>
        /// <param name="pMultiplePumpFormat">Returns the correct width for multiple pupms, multiple fields per pump</param>
        /// <returns>Integer representation of the column width for the specified field</returns>
        public static int GetFieldWidth(eLoggedFields pField, bool pMultiplePumpFormat)
        {
            // Both helpers start at 0, so a field they do not list yields a zero-width column
            // rather than an exception.
            int lReturnWidth = 0;

            if (pMultiplePumpFormat)
            {
                //Get the width for multiple pumps on a single line
                lReturnWidth = GetFieldWidthMultiplePumps(pField);
            }
            else
            {
                //Single syringe pump, get default width
                lReturnWidth = GetFieldWidthSinglePump(pField);
            }
            return lReturnWidth;
        }

        /// <summary>
        /// Get the field width for multiple pumps on one line
        /// </summary>
        /// <param name="pField">Enum representing the field the caller wants the width of</param>
        /// <returns>Integer representation of the column width for the specified field during multiple pumps on the same line</returns>
        private static int GetFieldWidthMultiplePumps(eLoggedFields pField)
        {
            int lReturnWidth = 0;
            // Every case here must have a counterpart in the single-pump switch; a field added to
            // one only gets width 0 in the other layout.
            switch (pField)
            {
                case eLoggedFields.Duration:
                    lReturnWidth = DURATION_WIDTH_MULTIPLE_PUMPS;
                    break;
                case eLoggedFields.PumpID:
                    lReturnWidth = PUMP_ID_WIDTH_MULTIPLE_PUMPS;
                    break;
                case eLoggedFields.StartTime:
                    lReturnWidth = START_TIME_WIDTH_MULTIPLE_PUMPS;
                    break;
                case eLoggedFields.StepNumber:
                    lReturnWidth = STEP_NUM_WIDTH_MULTIPLE_PUMPS;
                    break;
                case eLoggedFields.Trigger:
                    lReturnWidth = TRIGGER_WIDTH_MULTIPLE_PUMPS;
                    break;
                case eLoggedFields.TTLOutput:
                    lReturnWidth = TTL_OUTPUT_WIDTH_MULTIPLE_PUMPS;
                    break;
                // Left and right syringe columns always share one width, so the two sides line up.
                case eLoggedFields.LeftSyringeFlowRate:
                case eLoggedFields.RightSyringeFlowRate:
                    lReturnWidth = FLOW_RATE_WIDTH_MULTIPLE_PUMPS;
                    break;
                case eLoggedFields.LeftVolumeAndPosition:
                case eLoggedFields.RightVolumeAndPosition:
                    lReturnWidth = VOLUME_POSITION_WIDTH_MULTIPLE_PUMPS;
                    break;
                case eLoggedFields.Spacer:
                    // Spacer width is owned by PrintFormatter, so both layouts and the printed
                    // rectangles use one value.
                    lReturnWidth = Printing.PrintFormatter.RECTANGLE_WIDTH_SPACER;
                    break;
                case eLoggedFields.StepType:
                    lReturnWidth = STEP_TYPE_WIDTH;
                    break;
                case eLoggedFields.TipSize:
                    lReturnWidth = TIP_SIZE_WIDTH;
                    break;
                case eLoggedFields.LiquidClass:
                    lReturnWidth = LIQUID_CLASS_WIDTH;
                    break;
                case eLoggedFields.InstructionalText:
                    lReturnWidth = INSTRUCTIONAL_TEXT_WIDTH;
                    break;
            }

            return lReturnWidth;
        }

        /// <summary>
        /// Get the field width for a single pump on a single line
        /// </summary>
        /// <param name="pField">Enum representing the field the caller wants the width of</param>
        /// <returns>Integer representation of the column width for the specified field during a single pump on the same line</returns>
        private static int GetFieldWidthSinglePump(eLoggedFields pField)
        {
            // PumpID has no case here, so in single-pump layout it returns 0 and takes no space.
            int lReturnWidth = 0;
            switch (pField)
            {
                case eLoggedFields.Duration:
                    lReturnWidth = DURATION_WIDTH;
                    break;
                case eLoggedFields.StartTime:
                    lReturnWidth = START_TIME_WIDTH;
                    break;
                case eLoggedFields.StepNumber:
                    lReturnWidth = STEP_NUM_WIDTH;
                    break;
                case eLoggedFields.Trigger:
                    lReturnWidth = TRIGGER_WIDTH;
                    break;
                case eLoggedFields.TTLOutput:
                    lReturnWidth = TTL_OUTPUT_WIDTH;
                    break;
                case eLoggedFields.LeftSyringeFlowRate:
                case eLoggedFields.RightSyringeFlowRate:
                    lReturnWidth = FLOW_RATE_WIDTH;
                    break;
                case eLoggedFields.LeftVolumeAndPosition:
                case eLoggedFields.RightVolumeAndPosition:
                    lReturnWidth = VOLUME_POSITION_WIDTH;
                    break;
                case eLoggedFields.Spacer:
                    lReturnWidth = Printing.PrintFormatter.RECTANGLE_WIDTH_SPACER;
                    break;
                case eLoggedFields.StepType:
                    lReturnWidth = STEP_TYPE_WIDTH;
                    break;
                case eLoggedFields.TipSize:
                    lReturnWidth = TIP_SIZE_WIDTH;
                    break;
                case eLoggedFields.LiquidClass:
                    lReturnWidth = LIQUID_CLASS_WIDTH;
                    break;
                case eLoggedFields.InstructionalText:
                    lReturnWidth = INSTRUCTIONAL_TEXT_WIDTH;
                    break;
            }

            return lReturnWidth;
        }
    }
}
