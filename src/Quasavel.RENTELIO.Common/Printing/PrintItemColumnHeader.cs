using System;

namespace Quasavel.RENTELIO.Common.Printing
{
    /// <summary>
    /// Repsonsible for storing column header information for printing.
    /// </summary>
    public class PrintItemColumnHeader
    {
        /// <summary>
        /// Holds value of HeaderText property.
        /// </summary>
        private String mHeaderText;

        /// <summary>
        /// Holds value of HeaderSize property.
        /// </summary>
        private int mHeaderSize;

        /// <summary>
        /// Holds value of HeaderKey property.
        /// </summary>
        private int mHeaderKey;

        /// <summary>
        /// Gets the print column's header text.
        /// </summary>
        /// <returns>The text for the column header in the PrintItemColumnHeader object.</returns>
        public String HeaderText { get { return mHeaderText; } }

        /// <summary>
        /// Gets the print column's header size.
        /// </summary>
        /// <returns>The size of the column header in the PrintItemColumnHeader object.</returns>
        public int HeaderSize { get { return mHeaderSize; } }

        /// <summary>
        /// Gets the print column's header key.
        /// </summary>
        /// <returns>The key of the column header in the PrintItemColumnHeader object.</returns>
        public int HeaderKey { get { return mHeaderKey; } }

        /// <summary>
        /// Creates a new PrintItemColumnHeader instance.
        /// </summary>
        /// <param name="pHeaderText">Print column header text.</param>
        /// <param name="pHeaderSize">Print column header size between 1 and 780.</param>
        /// <param name="pHeaderKey">The key to reference this column in the row.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown when header size is less than 1 or greater than 780.
        /// </exception>
        public PrintItemColumnHeader(String pHeaderText, int pHeaderSize, int pHeaderKey)
        {
            // Size must be between 1 and PrintItemRow.A4_ROW_WIDTH inclusive. The check runs
            // before any field is set, so an out-of-range size leaves no header. Text and key are
            // not checked here; a null text or a repeated key is accepted.
            if(1 > pHeaderSize || pHeaderSize > PrintItemRow.A4_ROW_WIDTH)
            {
                throw new ArgumentOutOfRangeException("pHeaderSize");
            }

            mHeaderSize = pHeaderSize;
            mHeaderText = pHeaderText;
            mHeaderKey = pHeaderKey;
        }
    }
}
