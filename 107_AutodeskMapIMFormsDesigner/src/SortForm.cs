/*
 * Runs a modal dialog where the user picks which attributes of a table definition to sort by, in
 * what order, and ascending or descending, and returns the choice as a comma-separated string.
 * Init fills the checked list from the dialog's table attributes, checks those named in the
 * incoming value, moves them to the top in that value's order, then blocks in ShowDialog and
 * returns mValue. The move, check-all and desc buttons edit the list in place; OK rebuilds mValue
 * from the checked items in list order, while Cancel closes and leaves mValue as passed in. Help
 * goes through mDialog, so Init must run before help is requested.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Forms.Designer.My;
using Autodesk.Map.IM.Forms.Desktop.Controls;
using Autodesk.Map.IM.ImageResources.Desktop;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Designer;

using CheckedListBox = Autodesk.Map.IM.Forms.Desktop.Controls.CheckedListBox;
    using Panel = System.Windows.Forms.Panel;
    using Button = System.Windows.Forms.Button;

internal class SortForm : Form
{
        private IContainer components;

        public SortForm()
        {
            // F1 on the form goes through the same ShowHelp path as the Help button.
            base.HelpRequested += SortForm_HelpRequested;
                InitializeComponent();
        }

        /// <summary>
        /// Only the designer container is released here when disposing is true; the base class
        /// disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }


        internal virtual CheckedListBox CheckedListBox1
        {
            get
            {
                return _CheckedListBox1;
            }

            // Setters for controls with no event handler just store the reference under the
            // instance lock.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _CheckedListBox1 = value;
            }
        }

        internal virtual Panel Panel1
        {
            get
            {
                return _Panel1;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Panel1 = value;
            }
        }

        internal virtual Button ButtonOK
        {
            get
            {
                return _ButtonOK;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Detaching from the old button before attaching to the new one keeps exactly one
                // Click subscription even when the button is replaced; every handler-bearing
                // property below repeats this pattern.
                EventHandler handler = ButtonOK_Click;
                if (_ButtonOK != null)
                {
                    _ButtonOK.Click -= handler;
                }

                _ButtonOK = value;
                if (_ButtonOK != null)
                {
                    _ButtonOK.Click += handler;
                }
            }
        }

        internal virtual Button ButtonCancel
        {
            get
            {
                return _ButtonCancel;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ButtonCancel_Click;
                if (_ButtonCancel != null)
                {
                    _ButtonCancel.Click -= handler;
                }

                _ButtonCancel = value;
                if (_ButtonCancel != null)
                {
                    _ButtonCancel.Click += handler;
                }
            }
        }

        internal virtual Panel Panel2
        {
            get
            {
                return _Panel2;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _Panel2 = value;
            }
        }

        internal virtual Button ButtonDown
        {
            get
            {
                return _ButtonDown;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ButtonDown_Click;
                if (_ButtonDown != null)
                {
                    _ButtonDown.Click -= handler;
                }

                _ButtonDown = value;
                if (_ButtonDown != null)
                {
                    _ButtonDown.Click += handler;
                }
            }
        }

        internal virtual Button ButtonUp
        {
            get
            {
                return _ButtonUp;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ButtonUp_Click;
                if (_ButtonUp != null)
                {
                    _ButtonUp.Click -= handler;
                }

                _ButtonUp = value;
                if (_ButtonUp != null)
                {
                    _ButtonUp.Click += handler;
                }
            }
        }

        internal virtual Button ButtonToTop
        {
            get
            {
                return _ButtonToTop;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ButtonToTop_Click;
                if (_ButtonToTop != null)
                {
                    _ButtonToTop.Click -= handler;
                }

                _ButtonToTop = value;
                if (_ButtonToTop != null)
                {
                    _ButtonToTop.Click += handler;
                }
            }
        }

        internal virtual Button ButtonToBottom
        {
            get
            {
                return _ButtonToBottom;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ButtonToBottom_Click;
                if (_ButtonToBottom != null)
                {
                    _ButtonToBottom.Click -= handler;
                }

                _ButtonToBottom = value;
                if (_ButtonToBottom != null)
                {
                    _ButtonToBottom.Click += handler;
                }
            }
        }

        internal virtual Button ButtonCheckAll
        {
            get
            {
                return _ButtonCheckAll;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ButtonCheckAll_Click;
                if (_ButtonCheckAll != null)
                {
                    _ButtonCheckAll.Click -= handler;
                }

                _ButtonCheckAll = value;
                if (_ButtonCheckAll != null)
                {
                    _ButtonCheckAll.Click += handler;
                }
            }
        }

        internal virtual Button ButtonUnCheckAll
        {
            get
            {
                return _ButtonUnCheckAll;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ButtonUnCheckAll_Click;
                if (_ButtonUnCheckAll != null)
                {
                    _ButtonUnCheckAll.Click -= handler;
                }

                _ButtonUnCheckAll = value;
                if (_ButtonUnCheckAll != null)
                {
                    _ButtonUnCheckAll.Click += handler;
                }
            }
        }

        internal virtual Button ButtonHelp
        {
            get
            {
                return _ButtonHelp;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ButtonHelp_Click;
                if (_ButtonHelp != null)
                {
                    _ButtonHelp.Click -= handler;
                }

                _ButtonHelp = value;
                if (_ButtonHelp != null)
                {
                    _ButtonHelp.Click += handler;
                }
            }
        }

        internal virtual Button ButtonDesc
        {
            get
            {
                return _ButtonDesc;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ButtonDesc_Click;
                if (_ButtonDesc != null)
                {
                    _ButtonDesc.Click -= handler;
                }

                _ButtonDesc = value;
                if (_ButtonDesc != null)
                {
                    _ButtonDesc.Click += handler;
                }
            }
        }

        [DebuggerStepThrough]
        private void InitializeComponent()
        {
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SortForm));
            CheckedListBox1 = new CheckedListBox();
            Panel1 = new Panel();
            ButtonCancel = new Button();
            ButtonOK = new Button();
            ButtonDesc = new Button();
            ButtonCheckAll = new Button();
            ButtonUnCheckAll = new Button();
            Panel2 = new Panel();
            ButtonToBottom = new Button();
            ButtonToTop = new Button();
            ButtonDown = new Button();
            ButtonUp = new Button();
            ButtonHelp = new Button();
            Panel1.SuspendLayout();
            Panel2.SuspendLayout();
            SuspendLayout();
            resources.ApplyResources(CheckedListBox1, "CheckedListBox1");
            CheckedListBox1.Name = "CheckedListBox1";
            Panel1.Controls.Add(ButtonHelp);
            Panel1.Controls.Add(ButtonCancel);
            Panel1.Controls.Add(ButtonOK);
            Panel1.Controls.Add(ButtonDesc);
            Panel1.Controls.Add(ButtonCheckAll);
            Panel1.Controls.Add(ButtonUnCheckAll);
            resources.ApplyResources(Panel1, "Panel1");
            Panel1.Name = "Panel1";
            resources.ApplyResources(ButtonCancel, "ButtonCancel");
            ButtonCancel.Name = "ButtonCancel";
            resources.ApplyResources(ButtonOK, "ButtonOK");
            ButtonOK.Name = "ButtonOK";
            resources.ApplyResources(ButtonDesc, "ButtonDesc");
            ButtonDesc.Name = "ButtonDesc";
            resources.ApplyResources(ButtonCheckAll, "ButtonCheckAll");
            ButtonCheckAll.Name = "ButtonCheckAll";
            resources.ApplyResources(ButtonUnCheckAll, "ButtonUnCheckAll");
            ButtonUnCheckAll.Name = "ButtonUnCheckAll";
            Panel2.Controls.Add(ButtonToBottom);
            Panel2.Controls.Add(ButtonToTop);
            Panel2.Controls.Add(ButtonDown);
            Panel2.Controls.Add(ButtonUp);
            resources.ApplyResources(Panel2, "Panel2");
            Panel2.Name = "Panel2";
            resources.ApplyResources(ButtonToBottom, "ButtonToBottom");
            ButtonToBottom.Name = "ButtonToBottom";
            resources.ApplyResources(ButtonToTop, "ButtonToTop");
            ButtonToTop.Name = "ButtonToTop";
            ButtonDown.BackColor = SystemColors.Control;
            resources.ApplyResources(ButtonDown, "ButtonDown");
            ButtonDown.Name = "ButtonDown";
            ButtonDown.UseVisualStyleBackColor = false;
            ButtonUp.BackColor = SystemColors.Control;
            resources.ApplyResources(ButtonUp, "ButtonUp");
            ButtonUp.Name = "ButtonUp";
            ButtonUp.UseVisualStyleBackColor = false;
            resources.ApplyResources(ButtonHelp, "ButtonHelp");
            ButtonHelp.Name = "ButtonHelp";
            ButtonHelp.UseVisualStyleBackColor = true;
            resources.ApplyResources(this, "$this");
            ControlBox = false;
            Controls.Add(CheckedListBox1);
            Controls.Add(Panel2);
            Controls.Add(Panel1);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "SortForm";
            Panel1.ResumeLayout(false);
            Panel2.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Holds the sort string: set to the incoming value by Init, rebuilt by OK, and returned by
        /// Init once the dialog closes.
        /// </summary>
        private string mValue;

        /// <summary>
        /// Supplies the table attributes in Init and the application object in ShowHelp; it is null
        /// until Init runs.
        /// </summary>
        private Dialog mDialog;

        [AccessedThroughProperty("CheckedListBox1")]
        private CheckedListBox _CheckedListBox1;

        [AccessedThroughProperty("Panel1")]
        private Panel _Panel1;

        [AccessedThroughProperty("ButtonOK")]
        private Button _ButtonOK;

        [AccessedThroughProperty("ButtonCancel")]
        private Button _ButtonCancel;

        [AccessedThroughProperty("Panel2")]
        private Panel _Panel2;

        [AccessedThroughProperty("ButtonDown")]
        private Button _ButtonDown;

        [AccessedThroughProperty("ButtonUp")]
        private Button _ButtonUp;

        [AccessedThroughProperty("ButtonToTop")]
        private Button _ButtonToTop;

        [AccessedThroughProperty("ButtonToBottom")]
        private Button _ButtonToBottom;

        [AccessedThroughProperty("ButtonCheckAll")]
        private Button _ButtonCheckAll;

        [AccessedThroughProperty("ButtonUnCheckAll")]
        private Button _ButtonUnCheckAll;

        [AccessedThroughProperty("ButtonHelp")]
        private Button _ButtonHelp;

        [AccessedThroughProperty("ButtonDesc")]
        private Button _ButtonDesc;

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // Each checked item adds "," plus its display Value, which already carries any " desc"
            // suffix, so the output keeps list order and direction.
            mValue = "";
            IEnumerator enumerator = default;
            try
            {
                enumerator = CheckedListBox1.Items.GetEnumerator();
while (enumerator.MoveNext())
                {
                    CheckedListBoxItem i = (CheckedListBoxItem)enumerator.Current;
                    if (i.Checked)
                    {
                        // Example: items A checked, B unchecked, C desc checked give ",A,C desc"
                        // after the loop.
                        mValue = mValue + "," + i.Value;
                    }
                }
            }
            finally
            {
                // Releases the enumerator if the collection's enumerator is disposable, mirroring
                // what foreach does.
                if (enumerator is IDisposable)
                {
                    (enumerator as IDisposable).Dispose();
                }
            }

            // True for any non-empty string, so with nothing checked mValue stays "" and the Mid
            // call is skipped.
            if (Operators.CompareString(mValue, "", false) > 0)
            {
                // Mid is 1-based, so starting at 2 drops only the leading comma: ",A,C desc"
                // becomes "A,C desc".
                mValue = Strings.Mid(mValue, 2);
            }

            Close();
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Icons are assigned at runtime here; OK, Cancel, Help and Desc get no image from this
        /// method.
        /// </summary>
        private void InitButtonImage()
        {
            ButtonToTop.Image = IconAsImage.ToTop;
            ButtonToBottom.Image = IconAsImage.ToBottom;
            ButtonUp.Image = IconAsImage.Up;
            ButtonDown.Image = IconAsImage.Down;
            ButtonCheckAll.Image = IconAsImage.Checkall;
            ButtonUnCheckAll.Image = IconAsImage.UncheckAll;
        }

        /// <summary>
        /// Precondition: value must not be null, since it is upper-cased before any check.
        /// </summary>
        public string Init(Dialog dialog, string value)
        {
            mDialog = dialog;
            mValue = value;
            InitButtonImage();
            CheckedListBox1.Items.Clear();
            
            // Wrapping the value in commas lets each attribute be matched as a whole entry; e.g.
            // "NAME,ID desc" becomes ",NAME,ID DESC," so ID matches only through the ",ID DESC,"
            // test.
            string t = "," + value.ToUpper() + ",";
            foreach (Autodesk.Map.IM.Data.Attribute attr in dialog.TableDefinition.Attributes)
            {
                // The GEOM attribute is never offered for sorting, whatever the incoming value
                // says.
                if (Operators.CompareString(attr.Name.ToUpper(), "GEOM", false) != 0)
                {
                    // Both sides are upper-cased, so matching ignores case; an entry must equal
                    // the name exactly between commas to count.
                    if (Strings.InStr(t, "," + attr.Name.ToUpper() + ",", CompareMethod.Binary) > 0)
                    {
                        // The key is the bare attribute name and the second argument is the
                        // display Value; OK reads the Value, the reorder loop below reads the Key.
                        CheckedListBox1.Items.Add(attr.Name, attr.Name, true);
                    }
                    else if (Strings.InStr(t, "," + attr.Name.ToUpper() + " DESC,", CompareMethod.Binary) > 0)
                    {
                        // The suffix is stored in lowercase " desc" regardless of the input's
                        // case, which is the exact form ButtonDesc_Click searches for.
                        CheckedListBox1.Items.Add(attr.Name, attr.Name + " desc", true);
                    }
                    else
                    {
                        CheckedListBox1.Items.Add(attr.Name, attr.Name, false);
                    }
                }
            }

            // Walking the entries from last to first and moving each to the top leaves them in the
            // value's order; e.g. "B,A" moves A up first, then B, giving B, A, then the rest.
            string[] orders = Strings.Split(value.ToUpper(), ",");
            for (int j = Information.UBound(orders); j >= 0; j += -1)
            {
                string key = orders[j];
                key = key.ToUpper();
                // Strips the direction so the entry can be compared with the bare attribute name
                // held in each item's Key.
                key = key.Replace(" DESC", "");
                // Entries that match no key, including empty ones or GEOM, leave pos at -1 and
                // move nothing.
                int pos = -1;
                // With an empty list lastIndex is -1 and the search loop does not run.
                int lastIndex = checked(CheckedListBox1.Items.Count - 1);
                for (int i = 0; i <= lastIndex; i++)
                {
                    if (Operators.CompareString(CheckedListBox1.Items[i].Key.ToUpper(), key, false) == 0)
                    {
                        pos = i;
                        break;
                    }
                }

                if (pos > -1)
                {
                    // MoveToTop acts on the selected item, so the selection must be set first.
                    CheckedListBox1.Items.SelectedIndex = pos;
                    CheckedListBox1.Items.MoveToTop();
                }
            }

            // Blocks until OK or Cancel closes the form; the value returned reflects whichever
            // handler ran.
            ShowDialog();
            return mValue;
        }

        private void ButtonToTop_Click(object sender, EventArgs e)
        {
            // These move operations act on the list's current selection.
            CheckedListBox1.Items.MoveToTop();
        }

        private void ButtonToBottom_Click(object sender, EventArgs e)
        {
            CheckedListBox1.Items.MoveToBottom();
        }

        private void ButtonUp_Click(object sender, EventArgs e)
        {
            CheckedListBox1.Items.MoveUp();
        }

        private void ButtonDown_Click(object sender, EventArgs e)
        {
            CheckedListBox1.Items.MoveDown();
        }

        private void ButtonCheckAll_Click(object sender, EventArgs e)
        {
            CheckedListBox1.Items.CheckAll();
        }

        private void ButtonUnCheckAll_Click(object sender, EventArgs e)
        {
            CheckedListBox1.Items.UnCheckAll();
        }

        private void ButtonDesc_Click(object sender, EventArgs e)
        {
            // The test is case-sensitive, so it toggles only the lowercase " desc" suffix that
            // Init writes and this handler adds; e.g. "ID desc" becomes "ID" and "ID" becomes "ID
            // desc".
            if (Strings.InStr(CheckedListBox1.Items.SelectedValue, " desc", CompareMethod.Binary) > 0)
            {
                CheckedListBox1.Items.SelectedItem.Value = CheckedListBox1.Items.SelectedValue.Replace(" desc", "");
            }
            else
            {
                CheckedListBox1.Items.SelectedItem.Value = CheckedListBox1.Items.SelectedValue + " desc";
            }

            // Changing an item's Value does not repaint the list, so the new text is shown by
            // forcing a redraw.
            CheckedListBox1.Refresh();
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        private void SortForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            // Opens the help topic named in the designer's resources through the host application,
            // so mDialog must already be set by Init.
            mDialog.ApplicationObject.ShowHelp(My.Resources.Resources.Help_SortForm);
        }
}
