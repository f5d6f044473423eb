/*
 * Holds one cell's text, colours, alignment, read-only flag and button flag in fields, and on the
 * desktop copies each setting into the Ui.Desktop.MatrixCell's text box or button as it is set.
 * Text is read back from that text box on the desktop, so what the user typed is returned. Cells
 * start read-only, left aligned, black on WhiteSmoke, without a button. The click events are
 * raised only through the internal Fire methods.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// One cell of a <see cref="Matrix"/>: its text, colours and an optional button. On the
    /// desktop it is shown by <see cref="Ui.Desktop.MatrixCell"/>.
    /// </summary>
    public class MatrixCell
    {
        private readonly Matrix mMatrix;
        private readonly Ui.Desktop.MatrixCell mDesktop;
        private string mText = "";
        private bool mReadonly = true;
        private bool mButton;
        private Color mBackColor = Color.WhiteSmoke;
        private Color mForeColor = Color.Black;
        private HorizontalAlignment mTextAlign = HorizontalAlignment.Left;

        /// <summary>
        /// Internal, so code outside this assembly gets cells from Matrix.Cell, which also caches
        /// them; row and column are fixed here for the cell's life.
        /// </summary>
        internal MatrixCell(Matrix matrix, int row, int col)
        {
            mMatrix = matrix;
            Row = row;
            Col = col;
            // Only a desktop host gets a view; elsewhere each setter just keeps the value in its
            // field.
            if (matrix.IsDesktop)
            {
                mDesktop = new Ui.Desktop.MatrixCell(this);
            }
        }

        public event EventHandler ButtonClick;

        public event EventHandler Click;

        public event EventHandler DoubleClick;

        public Matrix Matrix => mMatrix;

        public int Row { get; }

        public int Col { get; }

        public Ui.Desktop.MatrixCell Desktop => mDesktop;

        /// <summary>
        /// The picture of the cell's button in the web client.
        /// </summary>
        public string WebIconFilePath { get; set; } = "";

        public string Text
        {
            // On the desktop the text box is the source, so edits made there are seen; mText is
            // read only when there is no view.
            get { return mDesktop?.TextBox.Text ?? mText; }
            set
            {
                // Null becomes an empty string, so Text never returns null when no view exists.
                mText = value ?? "";
                if (mDesktop != null) mDesktop.TextBox.Text = mText;
            }
        }

        public bool Readonly
        {
            get { return mReadonly; }
            set
            {
                mReadonly = value;
                if (mDesktop != null) mDesktop.TextBox.ReadOnly = value;
            }
        }

        public bool Button
        {
            get { return mButton; }
            set
            {
                mButton = value;
                if (mDesktop != null) mDesktop.ShowButton = value;
            }
        }

        public Color BackColor
        {
            get { return mBackColor; }
            set
            {
                mBackColor = value;
                if (mDesktop != null) mDesktop.TextBox.BackColor = value;
            }
        }

        public Color ForeColor
        {
            get { return mForeColor; }
            set
            {
                mForeColor = value;
                if (mDesktop != null) mDesktop.TextBox.ForeColor = value;
            }
        }

        public HorizontalAlignment TextAlign
        {
            get { return mTextAlign; }
            set
            {
                mTextAlign = value;
                if (mDesktop != null) mDesktop.TextBox.TextAlign = value;
            }
        }

        /// <summary>
        /// Passes the caller's sender through, while Click and DoubleClick send the cell itself.
        /// </summary>
        internal void FireButtonClick(object sender, EventArgs e) => ButtonClick?.Invoke(sender, e);

        internal void FireClickEvent() => Click?.Invoke(this, EventArgs.Empty);

        internal void FireDoubleClickEvent() => DoubleClick?.Invoke(this, EventArgs.Empty);
    }
}
