using System;
using System.Drawing;
using System.Text;

using Quasavel.RENTELIO.Common.StringResources;

namespace Quasavel.RENTELIO.Common.Printing
{
    public static class PrintFormatter
    {
        #region Constants

        /// <summary>
        /// Height of rectangle is dependent on the font.  Adding four on here for border spacing.
        /// At 10-point font height is 15.
        /// </summary>
        public const int RECTANGLE_HEIGHT_TEN_POINT_FONT = 15;

        /// <summary>
        /// Height of rectangle is dependent on the font.  Adding four on here for border spacing.
        /// At 12-point font height is 20.
        /// </summary>
        public const int RECTANGLE_HEIGHT_TWELVE_POINT_FONT = 20;

        /// <summary>
        /// Maximum width of rectangle.  This seemed to work best to extend the entire width of the paper.
        /// </summary>
        public const int RECTANGLE_WIDTH_MAX = 780;

        /// <summary>
        /// Width of spacer between multi-column fields.
        /// </summary>
        public const int RECTANGLE_WIDTH_SPACER = 30;

        /// <summary>
        /// Common Font Sizes.
        /// </summary>
        public const int EIGHT_POINT_FONT = 8;
        public const int TEN_POINT_FONT = 10;
        public const int TWELVE_POINT_FONT = 12;

        /// <summary>
        /// One Column Widths.
        /// </summary>
        public const int ONE_COLUMN_FIXED_LENGTH_WITH_SPACER = RECTANGLE_WIDTH_MAX - RECTANGLE_WIDTH_SPACER;

        /// <summary>
        /// Two Column Widths.
        /// </summary>
        public const int TWO_COLUMN_FIXED_LENGTH = 390;

        /// <summary>
        /// Six Column Widths
        /// </summary>
        public const int SIX_COLUMN_FIXED_LENGTH = 130;
        /// <summary>
        /// Integer division: (780 - 30) / 2 = 375, so one spacer plus two such columns fills
        /// exactly 780.
        /// </summary>
        public const int TWO_COLUMN_FIXED_LENGTH_WITH_SPACER = ONE_COLUMN_FIXED_LENGTH_WITH_SPACER / 2;
        #endregion

        #region Public Methods

        static public StringFormat GetCenteredStringFormat()
        {
            return new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center,
            };
        }
        /// <summary>
        /// Returns a line that will work irrespective of font, but make certain to set an effect font.
        /// </summary>
        static public string DrawLine(int pLength)
        {
            StringBuilder lStringBuilder = new StringBuilder();

            // A length of 0 gives an empty string. A negative length makes StringBuilder.Append
            // throw ArgumentOutOfRangeException.
            lStringBuilder.Append('_', pLength);

            return lStringBuilder.ToString();
        }

        /// <summary>
        /// Returns a line that will work irrespective of font, but make certain to set an effect font.
        /// </summary>
        static public string DrawDashedLine()
        {
            StringBuilder lStringBuilder = new StringBuilder();

            // Fixed at 100 characters, the same length the ML300 header passes to DrawLine.
            lStringBuilder.Append('.', 100);

            return lStringBuilder.ToString();
        }

        /// <summary>
        /// Given a nano liter number convert to micro liters, with fewer decimal places as the value grows.
        /// </summary>
        static public string FormatVolumeToMicroLiters( Int32 pVolumeInNanoLiters )
        {
            string lString = string.Empty;
            // Casting to float before dividing keeps the fraction, so 1500 nL becomes 1.5 µL. A
            // float holds about seven significant digits, so the largest int inputs lose their
            // last digits.
            float lVolumeInMicroLiters = (float)pVolumeInNanoLiters / 1000;

            // Decimals shrink as the magnitude grows so the number stays near 7 characters,
            // right-aligned: 1.5 prints as "  1.500µL" and 150 as " 150.00µL". The bounds are
            // tested on both signs, so negatives get the same precision. Alignment is a minimum
            // width and never truncates. No culture is passed, so the decimal separator follows
            // the current culture.
            if( lVolumeInMicroLiters > 9999 || lVolumeInMicroLiters < -9999 )
            {
                // Above 9999 the default float format is used with no fixed decimal count, so the
                // result can run past 7 characters.
                lString = string.Format("{0,7}µL", lVolumeInMicroLiters);
            }
            else if( lVolumeInMicroLiters > 999 || lVolumeInMicroLiters < -999 )
            {
                lString = string.Format("{0,7:0.0}µL", lVolumeInMicroLiters);
            }
            else if( lVolumeInMicroLiters > 99 || lVolumeInMicroLiters < -99 )
            {
                lString = string.Format("{0,7:0.00}µL", lVolumeInMicroLiters);
            }
            else
            {
                lString = string.Format("{0,7:0.000}µL", lVolumeInMicroLiters);
            }

            return lString;
        }

        /// <summary>
        /// Given a nano liters per second number convert to micro liters per second, with fewer decimal places as the value grows.
        /// </summary>
        static public string FormatFlowRateToMicroLitersPerSec( int pFlowRateInNanoLitersPerSec )
        {
            string lString = string.Empty;
            // 2500 nL/s gives 2.5 µL/s, printed as "2.500µL/s". The width of 5 exactly fits values
            // up to 9.999.
            float lFlowRateInMicroLitersPerSec = (float)pFlowRateInNanoLitersPerSec / 1000;

            // Only positive bounds are tested, so every negative rate takes the three-decimal
            // branch.
            if( lFlowRateInMicroLitersPerSec > 999 )
            {
                lString = string.Format("{0,5}µL/s", (lFlowRateInMicroLitersPerSec));
            }
            else if( lFlowRateInMicroLitersPerSec > 99 )
            {
                lString = string.Format("{0,5:0.0}µL/s", (lFlowRateInMicroLitersPerSec));
            }
            else if( lFlowRateInMicroLitersPerSec > 9 )
            {
                lString = string.Format("{0,5:0.00}µL/s", (lFlowRateInMicroLitersPerSec));
            }
            else
            {
                lString = string.Format("{0,5:0.000}µL/s", (lFlowRateInMicroLitersPerSec));
            }
            return lString;
        }
        #endregion
    }
}
