/*
 * A multi-line text box that records how editing ended and raises Closing, so a host such as
 * PopupWindow can hide it and then read Result.
 */
namespace Autodesk.Map.Metadata.Common.UI
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Multi-line text box shown in a PopupWindow. Ctrl+Enter closes it with OK, Escape with
    /// CANCEL.
    /// </summary>
    public class PopupTextEditControl : TextBox, IPopupControl
    {
        /// <summary>
        /// Only Close changes this; until then Result reads CANCEL.
        /// </summary>
        private PopupResult _result = PopupResult.CANCEL;

        public PopupTextEditControl()
        {
            Multiline = true;
            // Plain Enter adds a new line here, which is why OK needs Ctrl held.
            AcceptsReturn = true;
            ScrollBars = ScrollBars.Vertical;
        }

        public Control InnerControl
        {
            get { return this; }
        }

        public PopupResult Result
        {
            get { return _result; }
        }

        public event EventHandler Closing;

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.KeyCode == Keys.Enter && e.Control)
                Close(PopupResult.OK, e);
            else if (e.KeyCode == Keys.Escape)
                Close(PopupResult.CANCEL, e);
        }

        private void Close(PopupResult result, EventArgs e)
        {
            // Result is set before Closing fires, so a handler reading it sees the new value.
            _result = result;
            if (Closing != null)
                Closing(this, e);
        }
    }
}
