using System.Windows.Forms;
using System;


namespace Autodesk.Map.Metadata.Common.UI
{
    /// <summary>
    /// Listbox display on top of the command entry window for predicting user input
    /// Users may choose from it to populate their desired input in the entry window.
    /// </summary>
    public class PopupIntelliListboxEditControl : ListBox, IPopupControl
    {
        /// <summary>
        /// Stays CANCEL until a click or Enter sets it to OK.
        /// </summary>
        private PopupResult _result = PopupResult.CANCEL;

        public Control InnerControl
        {
            get { return this; }
        }

        public PopupResult Result
        {
            get { return _result; }
        }

        public event EventHandler Closing;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            // Set before Closing is raised, so handlers read the new value.
            _result = PopupResult.OK;
            if (Closing != null)
                Closing(this, e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Only Enter and Escape close the list. Escape resets the result to CANCEL even after
            // an earlier click set it to OK.
            switch (e.KeyCode)
            {
                case Keys.Enter:
                    _result = PopupResult.OK;
                    if (Closing != null)
                        Closing(this, e);
                    break;
                case Keys.Escape:
                    _result = PopupResult.CANCEL;
                    if (Closing != null)
                        Closing(this, e);
                    break;
                default:
                    break;
            }
        }
    }
}
