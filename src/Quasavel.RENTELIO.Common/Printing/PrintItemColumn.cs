using System;
using System.Drawing;

namespace Quasavel.RENTELIO.Common.Printing
{
    public class PrintItemColumn
    {
        #region Internal Data.

        private Rectangle mRectangle;
        private string mText;

        #endregion

        #region Properties.

        public Rectangle Rectangle
        {
            get { return mRectangle; }
        }

        public string Text
        {
            get { return mText; }
        }

        #endregion

        #region Constructors.

        /// <summary>
        /// Creates a column print item with the given text and size.
        /// </summary>
        /// <param name="pText">Text of the column.</param>
        /// <param name="pHeight">Height of the column.</param>
        /// <param name="pWidth">Width of the column.</param>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public PrintItemColumn(string pText, int pHeight, int pWidth)
        {
            // Height must be at least 1. Width is used as given, and the two-argument overload
            // supplies PrintItemRow.A4_ROW_WIDTH.
            if (pHeight <= 0)
            {
                throw new ArgumentOutOfRangeException("pHeight");
            }

            mText = pText;
            // The origin starts at (0,0). UpdateRectangleStartPoints later moves it without
            // changing the size.
            mRectangle = new Rectangle(0, 0, pWidth, pHeight);
        }

        public PrintItemColumn(string pText, int pHeight) : this(pText, pHeight, PrintItemRow.A4_ROW_WIDTH)
        {
            
        }
        #endregion

        #region Print handler methods.

        public void UpdateRectangleStartPoints(Point pPoint)
        {
            // Rectangle is a struct stored in the field, so these assignments change the stored
            // value. The Rectangle property hands out copies, so callers cannot move the column
            // through it.
            mRectangle.X = pPoint.X;
            mRectangle.Y = pPoint.Y;
        }

        #endregion
    }
}
