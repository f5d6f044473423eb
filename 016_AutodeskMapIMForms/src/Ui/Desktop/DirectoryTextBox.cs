/*
 * User control that pairs a text box with a "..." button for choosing a folder. Double-clicking
 * the text box or clicking the button opens a folder browser at the owner's InitialDirectory, and
 * a confirmed choice is written into the text box. The inner text box's TextChanged is re-raised
 * through this control's own TextChanged event, and Text reads and writes the text box directly.
 * The children are built only when the owner runs on the desktop. SizeChanged keeps them laid out
 * across the control's width.
 */
using Autodesk.Map.IM.Forms.Ui.Desktop;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.CompilerServices;


namespace Autodesk.Map.IM.Forms.Ui.Desktop
{
    [ToolboxItem(false)]
    public partial class DirectoryTextBox : global::System.Windows.Forms.UserControl, IControl , IDirectoryTextBox
    {
        private new Autodesk.Map.IM.Forms.DirectoryTextBox mOwner;

        private System.Windows.Forms.TextBox _mTextBox;

        private System.Windows.Forms.Button _mButton;

        /// <summary>
        /// Assigning a new text box moves the DoubleClick and TextChanged handlers off the old one
        /// and onto the new one. The setter is Synchronized, so it runs under a lock on this
        /// instance.
        /// </summary>
        private System.Windows.Forms.TextBox mTextBox
        {
            get
            {
                return _mTextBox;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler doubleClickHandler = mTextBox_DoubleClick;
                EventHandler textChangedHandler = mTextBox_TextChanged;
                System.Windows.Forms.TextBox mTextBox = _mTextBox;
                if (mTextBox != null)
                {
                    mTextBox.DoubleClick -= doubleClickHandler;
                    mTextBox.TextChanged -= textChangedHandler;
                }
                _mTextBox = value;
                // This assigns the local variable, not the property, so the setter does not
                // recurse.
                mTextBox = _mTextBox;
                if (mTextBox != null)
                {
                    mTextBox.DoubleClick += doubleClickHandler;
                    mTextBox.TextChanged += textChangedHandler;
                }
            }
        }

        private System.Windows.Forms.Button mButton
        {
            get
            {
                return _mButton;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Same handler swap as for mTextBox, here for the button's Click.
                EventHandler handler = mButton_Click;
                System.Windows.Forms.Button mButton = _mButton;
                if (mButton != null)
                {
                    mButton.Click -= handler;
                }
                _mButton = value;
                mButton = _mButton;
                if (mButton != null)
                {
                    mButton.Click += handler;
                }
            }
        }

        public event EventHandler TextChanged;

        internal DirectoryTextBox(Autodesk.Map.IM.Forms.DirectoryTextBox owner)
        {
            // Attached before the children exist. The handler returns early while mTextBox is
            // null.
            base.SizeChanged += new EventHandler(DirectoryTextBox_SizeChanged);
            mOwner = owner;
            if (Owner.IsDesktop)
            {
                mTextBox = new global::System.Windows.Forms.TextBox();
                mButton = new global::System.Windows.Forms.Button();
                mTextBox.Location = new Point(0, 0);
                mTextBox.Size = new Size(326, 20);
                mTextBox.Text = "";
                mButton.Location = new Point(332, 0);
                // Only the button size is scaled for high DPI. The positions and the text box size
                // are fixed starting values that the SizeChanged handler recomputes.
                mButton.Size = ControlHiPPIHelper.ReCalcSizeUnderHiPPI(new Size(26, 20));
                mButton.Text = "...";
                // The button has TabIndex 0 and the text box 1, so tabbing reaches the button
                // first.
                mButton.TabIndex = 0;
                mTextBox.TabIndex = 1;
                base.Controls.Add(mTextBox);
                base.Controls.Add(mButton);
                // Setting the size raises SizeChanged, which lays the children out. With a
                // 26-pixel-wide button, the text box becomes 360 - 26 - 6 = 328 pixels wide and
                // the button moves to 334.
                base.Size = new Size(360, 20);
            }
        }

        public Control Owner
        {
            get
            {
                Control Owner = mOwner;
                return Owner;
            }
        }

        private void mTextBox_DoubleClick(object sender, EventArgs e)
        {
            OpenDirBox();
        }

        private void mButton_Click(object sender, EventArgs e)
        {
            OpenDirBox();
        }

        private void OpenDirBox()
        {
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new global::System.Windows.Forms.FolderBrowserDialog();
            // CompareString above zero means the directory sorts after the empty string, that is,
            // it is non-empty.
            if (Operators.CompareString(mOwner.InitialDirectory, "", TextCompare: false) > 0)
            {
                try
                {
                    // If the dialog rejects InitialDirectory, the error is dropped and the dialog
                    // opens at its own default location.
                    folderBrowserDialog.SelectedPath = mOwner.InitialDirectory;
                }
                catch (System.Exception projectError)
                {
                    ProjectData.SetProjectError(projectError);
                    ProjectData.ClearProjectError();
                }
            }
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                // Writing here raises the inner TextChanged and so this control's TextChanged.
                // Cancelling leaves the text unchanged.
                mTextBox.Text = folderBrowserDialog.SelectedPath;
            }
        }

        public override string Text
        {
            get
            {
                string Text = mTextBox.Text;
                return Text;
            }
            set
            {
                mTextBox.Text = value;
            }
        }

        /// <summary>
        /// Keeps the height of the text box, and fills the width with the text box and the button
        /// 6 pixels right of it, as the file name box does.
        /// </summary>
        private void DirectoryTextBox_SizeChanged(object sender, EventArgs e)
        {
            // With no children (a non-desktop owner) there is nothing to lay out.
            if (mTextBox == null)
            {
                return;
            }
            Height = mTextBox.Height;
            // The button is only ever shrunk to the text box height, never grown.
            if (mButton.Height > mTextBox.Height)
            {
                mButton.Height = mTextBox.Height;
            }
            mTextBox.Width = Width - mButton.Width - 6;
            mButton.Left = mTextBox.Width + 6;
        }

        private void mTextBox_TextChanged(object sender, EventArgs e)
        {
            // Forwards with the inner text box as sender, not this control. This event hides the
            // inherited Control.TextChanged, so subscribers of the base event are not called by
            // this path.
            this.TextChanged?.Invoke(sender, e);
        }
    }
}
