/*
 * Desktop side of a file-path picker: a text box with a "..." button to its right, built in code
 * and laid out by the size handler. Clicking the button or double-clicking the text box opens an
 * Open or Save dialog, depending on the owner's Mode. The dialog is seeded with the owner's
 * InitialDirectory, Filter and FilterIndex, and a confirmed choice is written into the text box.
 * The Text property reads and writes the inner text box, whose TextChanged is re-raised as this
 * control's own TextChanged event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Ui.Desktop
{
    [ToolboxItem(false)]
    public class FileTextBox : System.Windows.Forms.UserControl, Autodesk.Map.IM.Forms.Ui.Interfaces.IControl, Autodesk.Map.IM.Forms.Ui.Interfaces.IFileTextBox
    {

        /// <summary>
        /// Supplies Mode and the dialog settings read on every open, and is handed back unchanged
        /// through Owner.
        /// </summary>
        private Autodesk.Map.IM.Forms.FileTextBox mOwner;
		
		private System.Windows.Forms.Button _mButton;

		/// <summary>
		/// The setter moves the Click subscription from the old button to the new one, so
		/// reassigning never leaves a stale or doubled handler.
		/// </summary>
		private System.Windows.Forms.Button mButton {
			get { return _mButton; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler handler = mButton_Click;
				if (_mButton != null)
				{
					_mButton.Click -= handler;
				}
				_mButton = value;
				if (_mButton != null)
				{
					_mButton.Click += handler;
				}
			}
		}

		private System.Windows.Forms.TextBox _mTextBox;

		/// <summary>
		/// Same pattern as mButton, for both DoubleClick and TextChanged.
		/// </summary>
		private System.Windows.Forms.TextBox mTextBox {
			get { return _mTextBox; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler doubleClickHandler = mTextBox_DoubleClick;
				EventHandler textChangedHandler = mTextBox_TextChanged;
				if (_mTextBox != null)
				{
					_mTextBox.DoubleClick -= doubleClickHandler;
					_mTextBox.TextChanged -= textChangedHandler;
				}
				_mTextBox = value;
				if (_mTextBox != null)
				{
					_mTextBox.DoubleClick += doubleClickHandler;
					_mTextBox.TextChanged += textChangedHandler;
				}
			}
		}

		#region " +++ Event Implementations +++ "

        /// <summary>
        /// Hides the inherited Control.TextChanged and is raised only from mTextBox_TextChanged, so
        /// subscribers get the inner text box as sender.
        /// </summary>
        public new event EventHandler TextChanged;

		#endregion " +++ Event Implementations +++ "

		#region " +++ Constructors +++ "

        internal FileTextBox(Autodesk.Map.IM.Forms.FileTextBox owner)
        {
            // Subscribed before Size is set at the end, so that assignment runs the layout once
            // both children exist.
            SizeChanged += FileTextBoxDesktop_SizeChanged;

            mOwner = owner;

            mTextBox = new System.Windows.Forms.TextBox();
            mButton = new System.Windows.Forms.Button();

            mTextBox.Location = new Point(0, 0);
            mTextBox.Size = new Size(326, 20);
            mTextBox.Text = "";

            mButton.Location = new Point(332, 0);
            mButton.Size = new Size(26, 20);
            mButton.Size = ControlHiPPIHelper.ReCalcSizeUnderHiPPI(mButton.Size);
            mButton.Text = "...";
            // Tab order puts the button first and the text box second.
            mButton.TabIndex = 0;

            mTextBox.TabIndex = 1;

            Controls.Add(mTextBox);
            Controls.Add(mButton);

            Size = new Size(360, 20);
        }

		#endregion " +++ Constructors +++ "

		public Control Owner
        {
            get
            {
                return mOwner;
            }
        }

        private void mButton_Click(object sender, EventArgs e)
        {
            OpenFileDialogBox();
        }

        private void mTextBox_DoubleClick(object sender, EventArgs e)
        {
            OpenFileDialogBox();
        }

        /// <summary>
        /// A Mode other than Open or Save opens nothing; Cancel leaves the text untouched.
        /// </summary>
        private void OpenFileDialogBox()
        {
            switch (mOwner.Mode)
            {
                case Autodesk.Map.IM.Forms.FileTextBox.FileTextBoxMode.Open:
                    {
                        var openBox = new OpenFileDialog();
                        openBox.InitialDirectory = mOwner.InitialDirectory;
                        openBox.Filter = mOwner.Filter;
                        openBox.FilterIndex = mOwner.FilterIndex;
                        // RestoreDirectory puts the process's current directory back after the
                        // dialog closes.
                        openBox.RestoreDirectory = true;
                        if (openBox.ShowDialog() == DialogResult.OK)
                        {
                            mTextBox.Text = openBox.FileName;
                            // Setting mTextBox.Text has already raised the forwarded TextChanged;
                            // OnTextChanged raises the inherited Control.TextChanged, which the
                            // new event hides.
                            OnTextChanged(new EventArgs());
                        }

                        break;
                    }
                case Autodesk.Map.IM.Forms.FileTextBox.FileTextBoxMode.Save:
                    {
                        var saveBox = new SaveFileDialog();
                        saveBox.InitialDirectory = mOwner.InitialDirectory;
                        saveBox.Filter = mOwner.Filter;
                        saveBox.FilterIndex = mOwner.FilterIndex;
                        saveBox.RestoreDirectory = true;
                        if (saveBox.ShowDialog() == DialogResult.OK)
                        {
                            mTextBox.Text = saveBox.FileName;
                            OnTextChanged(new EventArgs());
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Setting Text goes through the inner text box, so it also raises the forwarded
        /// TextChanged.
        /// </summary>
        public override string Text
        {
            get
            {
                return mTextBox.Text;
            }
            set
            {
                mTextBox.Text = value;
            }
        }

        /// <summary>
        /// The control's height snaps to the text box height, and the button is shrunk to fit if it
        /// is taller. The text box then takes the width left after the button and a 6-pixel gap.
        /// Example: Width 360 with a 26-pixel button gives a text box 328 wide and the button at
        /// Left 334.
        /// </summary>
        private void FileTextBoxDesktop_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                //size of the box is base on the textbox
                Height = mTextBox.Height;

                //check the height of the button
                if (mButton.Height > mTextBox.Height)
                {
                    mButton.Height = mTextBox.Height;
                }

                //change size of the textBox
                mTextBox.Width = Width - mButton.Width - 6;
                mButton.Left = mTextBox.Width + 6;
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// The TextBox is readonly or not
        /// </summary>
        public bool TextBoxReadOnly
        {
            get
            {
                return mTextBox.ReadOnly;
            }
            // Only the text box becomes read-only; the button still opens the dialog and
            // overwrites Text.
            set
            {
                mTextBox.ReadOnly = value;
            }
        }

        private void mTextBox_TextChanged(object sender, EventArgs e)
        {
            // Null-conditional, so nothing happens without subscribers; GetObjectValue returns the
            // same reference for a reference-type sender such as the text box.
            TextChanged?.Invoke(RuntimeHelpers.GetObjectValue(sender), e);
        }
    }
} // Namespace
