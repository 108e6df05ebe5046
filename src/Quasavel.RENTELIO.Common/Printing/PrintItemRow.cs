using System;
using System.Collections.Generic;
using System.Drawing;

namespace Quasavel.RENTELIO.Common.Printing
{
	/// <summary>
	/// This represents a logical group of columns that can be
	/// printed on consecutive lines.
	/// </summary>
	public class PrintItemRow
	{
		/// <summary>
		/// The full width of a row, the most that a row allows.
		/// </summary>
		public const int A4_ROW_WIDTH = 780;

		public List<PrintItemColumn> PrintItemColumns
		{
			get
			{
				return this.mPrintItemColumns;
			}
		}
		public StringFormat Format
		{
			get
			{
				return this.mStringFormat;
			}
		}

		public int FontSize
		{
			get 
			{
				return this.mFontSize;
			}
		}

		public FontStyle Style
		{
			get
			{
				return this.mStyle;
			}
		}

		public int Height
		{
			get
			{
				return this.mHeight;
			}
		}

		private List<PrintItemColumn> mPrintItemColumns;
		private StringFormat mStringFormat;
		private int mFontSize;
		private int mHeight;
		private FontStyle mStyle;
		/// <summary>
		/// Sum of the widths of the columns added so far. AddColumnPrintItem(String, int) refuses
		/// to go past A4_ROW_WIDTH: widths 400 then 380 reach 780 exactly, and any further width
		/// fails.
		/// </summary>
		private int mCurrentWidth;

		#region Constructors
		/// <summary>
		/// The normal constructor.
		/// </summary>
		/// <param name="pHeight">The line height</param>
		public PrintItemRow(int pHeight,
							StringFormat pStringFormat,
							int pFontSize,
							FontStyle pFontStyle)
		{
			// Only sizes from EIGHT_POINT_FONT through TWELVE_POINT_FONT are accepted. The
			// convenience constructors pass through this check as well.
			if(pFontSize < PrintFormatter.EIGHT_POINT_FONT || pFontSize > PrintFormatter.TWELVE_POINT_FONT) {
				throw new ArgumentOutOfRangeException("pFontSize");
			}
			this.mPrintItemColumns = new List<PrintItemColumn>();
			this.mStringFormat = pStringFormat;
			this.mFontSize = pFontSize;
			this.mHeight = pHeight;
			this.mStyle = pFontStyle;
			this.mCurrentWidth = 0;
		}

		public PrintItemRow(int pHeight,
							StringFormat pStringFormat,
							int pFontSize) : this(pHeight, pStringFormat, pFontSize, FontStyle.Regular) {}

		public PrintItemRow(StringFormat pStringFormat,
							FontStyle pFontSyle) : this(PrintFormatter.RECTANGLE_HEIGHT_TEN_POINT_FONT, pStringFormat, PrintFormatter.TEN_POINT_FONT, pFontSyle) {}

		/// <summary>
		/// Uses a fixed line height of 15 and no StringFormat, whatever the font size.
		/// </summary>
		public PrintItemRow(int pFontSize,
							FontStyle pFontStyle) : this(15, null, pFontSize, pFontStyle) {}

		public PrintItemRow(StringFormat pStringFormat): this(pStringFormat, FontStyle.Regular) {}

		/// <summary>
		/// The cast selects the StringFormat overload, because a bare null would also match the
		/// String one.
		/// </summary>
		public PrintItemRow(): this((StringFormat)null) {}
		/// <summary>
		/// This is a helper constructor that adds one full-width cell with the
		/// text in it.
		/// </summary>
		/// <param name="pText"></param>
		public PrintItemRow(String pText,
							StringFormat pStringFormat,
							FontStyle pFontStyle) : this(pStringFormat, pFontStyle)
		{
			AddMaxWidthColumnPrintItem(pText); 
		}

		/// <summary>
		/// Another helper function to make sure that there is at least one
		/// cell in the row.
		/// </summary>
		/// <param name="pText"></param>
		public PrintItemRow(String pText): this()
		{
			AddMaxWidthColumnPrintItem(pText);
		}
		#endregion

		/// <summary>
		/// Given a point that represents the upper-left-hand corner of
		/// the cell, this calculates the boundaries of each of the cells
		/// in the row.
		/// </summary>
		/// <param name="pPoint"></param>
		public void UpdateRectangleStartingPoint(Point pPoint)
		{
			// move through the collection and set the rectangle's starting points
			int _xincrement = pPoint.X;
			// Columns are laid out left to right in insertion order, each starting where the
			// previous one ended. Starting at X 10 with widths 100 and 200, they begin at 10 and
			// 110. Call this again after adding columns.
			for(int i = 0; i < mPrintItemColumns.Count; i++)
			{
				mPrintItemColumns[i].UpdateRectangleStartPoints(new Point(_xincrement, pPoint.Y));
				_xincrement += mPrintItemColumns[i].Rectangle.Width;
			}
		}

		public void AddColumnPrintItem(String pText, int pWidth)
		{
			if (pWidth <= 0 || mCurrentWidth + pWidth > A4_ROW_WIDTH)
			{
				throw new ArgumentOutOfRangeException("pWidth");
			}
			PrintItemColumn _column = new PrintItemColumn(pText, mHeight, pWidth);
			mPrintItemColumns.Add(_column);
			mCurrentWidth += pWidth;
		}

		public void AddColumnPrintItem(PrintItemColumn pColumn)
		{
			if(pColumn == null)
				throw new ArgumentNullException("pColumn");
			mPrintItemColumns.Add(pColumn);
			mCurrentWidth += pColumn.Rectangle.Width;
		}

		/// <summary>
		/// Adds a large column with text that spans the entire page.
		/// </summary>
		/// <param name="pText"></param>
		public void AddMaxWidthColumnPrintItem(string pText)
		{
			// Only an exactly full row is rejected here.
			if(mCurrentWidth == A4_ROW_WIDTH)
			{
				throw new ArgumentException(); // should not be able to add anything over max width
			}
			PrintItemColumn _column = new PrintItemColumn(pText, mHeight);
			mPrintItemColumns.Add(_column);
		}
	}
}
