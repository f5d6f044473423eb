/*
 * WinForms check box used as the desktop GUI of the form CheckBox. Each Click is forwarded to the
 * owner's PerformClick, and an exception from there is shown in the exception dialog rather than
 * thrown from the event. Checked passes through to the base check box. ToolTipText keeps a lazily
 * created ToolTip in step with its text.
 */
using System;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using System.Windows.Forms;
using Autodesk.Map.IM.ExceptionDialog;
using System.ComponentModel;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Forms.Ui.Desktop
{
    [ToolboxItem(false)]
    public class CheckBox : global::System.Windows.Forms.CheckBox, IControl, ICheckBox
    {
        private Autodesk.Map.IM.Forms.CheckBox mOwner;

        private string mToolTipText;

        private System.Windows.Forms.ToolTip mToolTip;

        internal CheckBox(Autodesk.Map.IM.Forms.CheckBox owner)
        {
            base.Click += new EventHandler(CheckBoxDesktop_Click);
            mToolTipText = "";
            mOwner = owner;
        }

        public Control Owner
        {
            get
            {
                Control Owner = mOwner;
                return Owner;
            }
        }

        private void CheckBoxDesktop_Click(object sender, EventArgs e)
        {
            try
            {
                // Exceptions from the owner's handlers end here, so the WinForms event loop never
                // sees them.
                mOwner.PerformClick();
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Hides the base Checked with a pass-through, so reads and writes go straight to the
        /// native check state.
        /// </summary>
        public new bool Checked
        {
            get
            {
                bool Checked = base.Checked;
                return Checked;
            }
            set
            {
                base.Checked = value;
            }
        }

        public string ToolTipText
        {
            get
            {
                string ToolTipText = mToolTipText;
                return ToolTipText;
            }
            set
            {
                mToolTipText = value;
                // Empty text clears the tool tip but keeps the ToolTip object for reuse on the
                // next non-empty text.
                if (Operators.CompareString(mToolTipText, "", TextCompare: false) == 0)
                {
                    if (mToolTip != null)
                    {
                        mToolTip.RemoveAll();
                    }
                    return;
                }
                if (mToolTip == null)
                {
                    mToolTip = new System.Windows.Forms.ToolTip();
                }
                // Clearing first leaves exactly one tool tip text for this control.
                mToolTip.RemoveAll();
                mToolTip.SetToolTip(this, mToolTipText);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Only the ToolTip is disposed explicitly, and only on a disposing call, not from a
            // finalizer.
            if (disposing && mToolTip != null)
            {
                mToolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
