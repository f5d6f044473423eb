/*
 * Desktop side of a file-upload picker: a read-only text box with a "..." button in a panel docked
 * on the right. Clicking the button opens an Open dialog using Filter, or an all-files filter when
 * Filter is unset. On OK, the path is stored in the owner's ServerFileName and ClientFileName and
 * shown in the text box, and the owner is told through PerformFileSelected. Exceptions from the
 * click are reported in the exception dialog.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Forms.Ui.Desktop
{
    [System.ComponentModel.ToolboxItem(false)]
    public partial class FileUploadBox : UserControl, Autodesk.Map.IM.Forms.Ui.Interfaces.IControl, Autodesk.Map.IM.Forms.Ui.Interfaces.IFileUploadBox
    {

        private Autodesk.Map.IM.Forms.FileUploadBox mOwner;
		
		private Button _mButton;

		private Button mButton {
			get { return _mButton; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				EventHandler obj = mButton_Click;
				if (_mButton != null)
				{
					_mButton.Click -= obj;
				}
				_mButton = value;
				if (_mButton != null)
				{
					_mButton.Click += obj;
				}
			}
		}

		private TextBox _mTextBox;

		/// <summary>
		/// The setter only stores the field; no text box events are wired.
		/// </summary>
		private TextBox mTextBox {
			get { return _mTextBox; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_mTextBox = value;
			}
		}

		private Panel mPanel;

        /// <summary>
        /// Null or empty means the all-files filter is used when the dialog opens.
        /// </summary>
        private string mFilter;

		#region " +++ Constructors +++ "

        internal FileUploadBox(Autodesk.Map.IM.Forms.FileUploadBox owner)
        {
            SizeChanged += FileUploadBoxDesktop_SizeChanged;

            mOwner = owner;

            // Docking overrides most of the locations and sizes set below: the button fills the
            // panel, and the text box fills what the panel leaves.
            mButton = new Button();
            mTextBox = new TextBox();
            mPanel = new Panel();

            mButton.BackColor = SystemColors.Control;
            mButton.Dock = DockStyle.Fill;
            mButton.Location = new Point(0, 0);
            mButton.Size = new Size(28, 92);
            mButton.TabIndex = 0;
            mButton.Text = "...";
            mButton.FlatStyle = FlatStyle.System;

            mTextBox.Dock = DockStyle.Fill;
            mTextBox.Location = new Point(0, 0);
            mTextBox.ReadOnly = true;
            mTextBox.Size = new Size(424, 22);
            mTextBox.TabIndex = 1;
            mTextBox.Text = "";

            mPanel.BorderStyle = BorderStyle.None;
            mPanel.Controls.Add(mButton);
            mPanel.Dock = DockStyle.Right;
            mPanel.Location = new Point(424, 0);
            mPanel.Size = new Size(32, 96);
            mPanel.TabIndex = 2;

            // The Fill text box is added before the Right panel; WinForms docks from the last
            // control in the collection, so the panel claims its strip first.
            Controls.Add(mTextBox);
            Controls.Add(mPanel);
        }

		#endregion " +++ Constructors +++ "

		public Control Owner
        {
            get
            {
                return mOwner;
            }
        }

        public string Filter
        {
            get
            {
                return mFilter;
            }
            set
            {
                mFilter = value;
            }
        }

        private void mButton_Click(object sender, EventArgs e)
        {
            try
            {
                var openFileDialog = new OpenFileDialog();
                // Example: with Filter "Images (*.png)|*.png" only PNG files are listed; with null
                // or "" every file is listed.
                if (string.IsNullOrEmpty(mFilter))
                {
                    openFileDialog.Filter = "All files (*.*)|*.*";
                }
                else
                {
                    openFileDialog.Filter = mFilter;
                }

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    mOwner.ServerFileName = openFileDialog.FileName;
                    // ClientFileName is copied from the owner's ServerFileName getter, and the
                    // text box shows the owner's ClientFileName getter.
                    mOwner.ClientFileName = mOwner.ServerFileName;
                    mTextBox.Text = mOwner.ClientFileName;
                    // Runs last, so handlers see the text box and both owner file names already
                    // updated.
                    mOwner.PerformFileSelected();
                }
            }
            catch (Exception ex)
            {
                ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
            }
        }
    }
} // Namespace
