/*
 * Holds the WinForms controls behind one matrix cell: a read-only text box, a 1-pixel label used
 * as the row line, and an optional "..." button docked inside the text box. Its wrapped properties
 * detach event handlers from a replaced control and attach them to the new one. The handlers turn
 * focus, clicks and Up/Down keys into calls on the library cell and its matrix, such as selecting
 * the cell, firing click events or moving between cells.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Autodesk.Map.IM.ExceptionDialog;

namespace Autodesk.Map.IM.Forms.Ui.Desktop
{
    public class MatrixCell
    {
        /// <summary>
        /// The library cell this desktop cell belongs to. Its Matrix property is the target for
        /// selection, navigation and key-press calls.
        /// </summary>
        private Autodesk.Map.IM.Forms.MatrixCell mCell;

        private System.Windows.Forms.TextBox? _mTextBoxControl;
        /// <summary>
        /// Every assignment goes through this setter, which moves the five event handlers from the
        /// old text box to the new one. This keeps exactly one set of handlers on the current box.
        /// </summary>
        private System.Windows.Forms.TextBox? mTextBoxControl
        {
            get
            {
                return _mTextBoxControl;
            }
            // The synchronized setter locks on this instance, so two threads replacing the control
            // cannot interleave the detach and attach steps.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // The delegates are rebuilt on every call. Removing one still works, because
                // delegates compare equal when they have the same target and method.
                EventHandler GotFocusEventHandler = new EventHandler(TextBoxControl_GotFocus);
                EventHandler EnterEventHandler = new EventHandler(TextBoxControl_Enter);
                EventHandler ClickEventHandler = new EventHandler(TextBoxControl_Click);
                KeyEventHandler KeyDownEventHandler = new KeyEventHandler(TextBoxControl_KeyDown);
                EventHandler DoubleClickEventHandler = new EventHandler(TextBoxControl_DoubleClick);

                var argEvents = _mTextBoxControl;
                if (argEvents != null)
                {
                    argEvents.GotFocus -= GotFocusEventHandler;
                    argEvents.Enter -= EnterEventHandler;
                    argEvents.Click -= ClickEventHandler;
                    argEvents.KeyDown -= KeyDownEventHandler;
                    argEvents.DoubleClick -= DoubleClickEventHandler;
                }

                // The new control is stored only after the old one has been unhooked. Assigning
                // the same text box again therefore unhooks it and hooks it once more, leaving one
                // subscription.
                _mTextBoxControl = value;

                var textBox = _mTextBoxControl;
                if (textBox != null)
                {
                    textBox.GotFocus += GotFocusEventHandler;
                    textBox.Enter += EnterEventHandler;
                    textBox.Click += ClickEventHandler;
                    textBox.KeyDown += KeyDownEventHandler;
                    textBox.DoubleClick += DoubleClickEventHandler;
                }
            }
        }

        private System.Windows.Forms.Label? _mLabelControl;
        /// <summary>
        /// Holds the 1-pixel separator label. It raises no events, so its setter only stores the
        /// value.
        /// </summary>
        private System.Windows.Forms.Label? mLabelControl
        {
            get
            {
                return _mLabelControl;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _mLabelControl = value;
            }
        }

        private System.Windows.Forms.Button? _mButtonControl;
        /// <summary>
        /// Each assignment moves the Click handler from the old button to the new one. ShowButton
        /// reassigns the same button on later toggles, and the detach-then-attach order keeps it at
        /// one Click subscription.
        /// </summary>
        private System.Windows.Forms.Button? mButtonControl
        {
            get
            {
                return _mButtonControl;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler ClickEventHandler = new EventHandler(ButtonControl_Click);

                System.Windows.Forms.Button argEvents = _mButtonControl;
                if (argEvents != null)
                {
                    argEvents.Click -= ClickEventHandler;
                }

                _mButtonControl = value;

                System.Windows.Forms.Button button = _mButtonControl;
                if (button != null)
                {
                    button.Click += ClickEventHandler;
                }
            }
        }

        /// <summary>
        /// The text box is assigned first, so its handlers are attached before its colors and
        /// read-only state are set. The cell starts read-only with black text on a WhiteSmoke
        /// background.
        /// </summary>
        internal MatrixCell(Autodesk.Map.IM.Forms.MatrixCell cell) : base()
        {
            mTextBoxControl = new System.Windows.Forms.TextBox();
            mCell = cell;
            mTextBoxControl.ForeColor = Color.Black;
            mTextBoxControl.BackColor = Color.WhiteSmoke;

            mTextBoxControl.TextAlign = HorizontalAlignment.Left;
            mTextBoxControl.ReadOnly = true;


            mLabelControl = new System.Windows.Forms.Label();

            // Key presses go straight to the matrix's handler, not through the wrapped setter.
            // Replacing the text box later would not move this subscription.
            mTextBoxControl.KeyPress += mCell.Matrix.PerformCellKeyPress;
        }
        public System.Windows.Forms.TextBox TextBox
        {
            get
            {
                System.Windows.Forms.TextBox functionReturnValue = mTextBoxControl;
                return functionReturnValue;
            }
        }
        /// <summary>
        /// Stays null until ShowButton is first set to true.
        /// </summary>
        public System.Windows.Forms.Button Button
        {
            get
            {
                var functionReturnValue = mButtonControl;
                return functionReturnValue;
            }
        }
        /// <summary>
        /// The row separator that Matrix.ReDraw places under the text box.
        /// </summary>
        internal System.Windows.Forms.Label Label
        {
            get
            {
                var functionReturnValue = mLabelControl;
                return functionReturnValue;
            }
        }
        /// <summary>
        /// The cell is marked as selected in the matrix explicitly, besides whatever the text box's
        /// focus events trigger.
        /// </summary>
        public void Focus()
        {
            mTextBoxControl.Focus();
            mCell.Matrix.SetSelectedItem(mCell);
        }

        #region Event Handlers
        /// <summary>
        /// An exception from the cell's button-click handlers is shown in the exception dialog. The
        /// cell itself is passed as the sender.
        /// </summary>
        private void ButtonControl_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                mCell.FireButtonClick(mCell, null);
            }
            catch (System.Exception ex)
            {
                ExceptionDialog.Dialog.ShowExceptionDialog(ex);
            }
        }
        private void TextBoxControl_GotFocus(System.Object sender, System.EventArgs e)
        {
            mCell.Matrix.SetSelectedItem(mCell);
        }

        private void TextBoxControl_Enter(System.Object sender, System.EventArgs e)
        {
            mCell.Matrix.SetSelectedItem(mCell);
        }

        private void TextBoxControl_Click(System.Object sender, System.EventArgs e)
        {
            mCell.Matrix.SetSelectedItem(mCell);
            mCell.FireClickEvent();
        }

        /// <summary>
        /// Only Up and Down are consumed and turned into matrix navigation. All other keys reach
        /// the text box as normal.
        /// </summary>
        private void TextBoxControl_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
            Keys KeyCode = e.KeyCode;
            switch (KeyCode)
            {
                case Keys.Up:
                    {
                        e.Handled = true;
                        mCell.Matrix.PerformCellNavigateUp(mCell);
                        break;
                    }

                case Keys.Down:
                    {
                        e.Handled = true;
                        mCell.Matrix.PerformCellNavigateDown(mCell);
                        break;
                    }
            }
        }

        /// <summary>
        /// Like the button click, double-click errors are shown in the exception dialog. The
        /// single-click handler above has no such wrapping.
        /// </summary>
        private void TextBoxControl_DoubleClick(System.Object sender, System.EventArgs e)
        {
            try
            {
                mCell.FireDoubleClickEvent();
            }
            catch (System.Exception ex)
            {
                ExceptionDialog.Dialog.ShowExceptionDialog(ex);
            }
        }
        #endregion
        #region Internal Functions
        bool mShowButton = false;
        /// <summary>
        /// The button is the text box's first child control. It is created once, on the first true,
        /// and from then on it is only shown or hidden.
        /// </summary>
        internal bool ShowButton
        {
            get
            {
                bool functionReturnValue = mShowButton;
                return functionReturnValue;
            }
            set
            {
                mShowButton = value;
                if (mShowButton)
                {
                    // With no child controls yet, a new "..." button is created and docked to the
                    // right inside the text box.
                    if (mTextBoxControl.Controls.Count == 0)
                    {
                        mButtonControl = new System.Windows.Forms.Button();

                        mButtonControl.Dock = DockStyle.Right;
                        // The width equals the text box height, so the button is square at the row
                        // height.
                        mButtonControl.Width = mTextBoxControl.Height;
                        mButtonControl.Text = "...";
                        mButtonControl.Cursor = Cursors.Default;
                        mButtonControl.BackColor = SystemColors.Control;
                        mButtonControl.FlatStyle = FlatStyle.Popup;

                        mTextBoxControl.Controls.Add(mButtonControl);
                    }
                    else
                    {
                        // Reassigning the existing child button runs the wrapped setter, which
                        // re-hooks Click once.
                        mButtonControl = (System.Windows.Forms.Button)mTextBoxControl.Controls[0];
                        mButtonControl.Visible = true;
                    }
                }
                else
                {
                    // Setting false before any button exists does nothing. The stored flag still
                    // changes.
                    if (mTextBoxControl.Controls.Count > 0)
                    {
                        mButtonControl = (System.Windows.Forms.Button)mTextBoxControl.Controls[0];
                        mButtonControl.Visible = false;
                    }
                }
            }
        }
        #endregion

    }
}
