/*
 * WinForms button that serves as the desktop GUI of the form Button. Its own Click is routed to
 * the owner's PerformClick, and any exception is shown in the exception dialog instead of escaping
 * the event. PictureFile loads an icon or image by name into the button. ToolTipText manages a
 * ToolTip that is created only when text is first set.
 */
using System;
using System.Linq;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using System.Windows.Forms;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.ExceptionDialog;
using System.Drawing;
using System.ComponentModel;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Forms.Ui.Desktop
{
    [ToolboxItem(false)]
    public class Button : global::System.Windows.Forms.Button, IControl, IButton
    {
        /// <summary>
        /// The form-level button this GUI belongs to; every click is forwarded to it.
        /// </summary>
        private Autodesk.Map.IM.Forms.Button mOwner;

        private string mPictureFile;

        private string mToolTipText;

        private System.Windows.Forms.ToolTip mToolTip;

        internal Button(Autodesk.Map.IM.Forms.Button owner)
        {
            base.Click += new EventHandler(ButtonDesktop_Click);
            mPictureFile = "";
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

        public string PictureFile
        {
            set
            {
                // Empty names and design mode leave both the stored name and the image untouched,
                // so an empty value cannot clear a picture.
                if (base.DesignMode || !(Operators.CompareString(value, "", TextCompare: false) != 0))
                    return;
                mPictureFile = value;
                if (!Owner.IsDesktop)
                    return;
                try
                {
                    // A name without an extension is treated as an icon, so "Save" becomes
                    // "Save.ico", and the getter then returns the extended name.
                    if (!mPictureFile.Contains("."))
                        mPictureFile += ".ico";
                    // The extension test ignores case, so ".ICO" also goes through the icon
                    // loader. Any other extension uses Images.GetImage.
                    if (mPictureFile.EndsWith(".ico", StringComparison.OrdinalIgnoreCase))
                        base.Image = (Image)IconAsImage.GetIconAsImage(mPictureFile);
                    else
                        base.Image = (Image)Images.GetImage(mPictureFile, true);
                    // These alignments are set only after a successful load, so a failed load
                    // keeps the previous ones.
                    base.ImageAlign = ContentAlignment.MiddleLeft;
                    base.TextAlign = ContentAlignment.MiddleRight;
                }
                catch (System.Exception ex)
                {
                    // A loading failure is swallowed. mPictureFile keeps the new name even though
                    // Image was not replaced.
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
            get
            {
                string PictureFile = mPictureFile;
                return PictureFile;
            }
        }

        private void ButtonDesktop_Click(object sender, EventArgs e)
        {
            try
            {
                mOwner.PerformClick();
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
                ProjectData.ClearProjectError();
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
                // An empty text removes the tool tip but keeps the ToolTip object for reuse.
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
                // Clearing first leaves only the current text registered for this control.
                mToolTip.RemoveAll();
                mToolTip.SetToolTip(this, mToolTipText);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The button creates this ToolTip component itself, so it is released here, and only
            // on a disposing call.
            if (disposing && mToolTip != null)
            {
                mToolTip.Dispose();
            }
            base.Dispose(disposing);
        }

        public void ReLayoutUnderHiPPI()
        {
            if (!ControlHiPPIHelper.IsHiPPI)
                return;
            var image = this.Image;
        }
    }
}
