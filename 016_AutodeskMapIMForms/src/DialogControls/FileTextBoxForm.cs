using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DialogControls
{
	/// <summary>
	/// The web file picker of a dialog control (PictureBox's select button): lists the files of a
	/// directory; OK writes the chosen name, relative to that directory as the desktop picker stores
	/// it, into the control's value.
	/// </summary>
	internal class FileTextBoxForm : ApplicationForm
	{
		private string mDialogGuid;
		private string mControlGuid;
		private Button ButtonCancel;
		private Button ButtonOK;
		private ListBox ListFiles;

		public FileTextBoxForm(Forms.Application application) : base(application)
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			ButtonCancel = new Button();
			ButtonOK = new Button();
			ListFiles = new ListBox();
			Name = "FileTextBoxForm";
			Location = new Point(13, 13);
			Size = new Size(368, 448);
			ClientSize = new Size(360, 416);
			Text = "Files";

			ListFiles.Name = "ListFiles";
			ListFiles.Location = new Point(8, 8);
			ListFiles.Size = new Size(344, 368);

			ButtonOK.Name = "ButtonOK";
			ButtonOK.Location = new Point(8, 384);
			ButtonOK.Size = new Size(168, 24);
			ButtonOK.Text = "OK";
			ButtonOK.Click += ButtonOK_Click;

			ButtonCancel.Name = "ButtonCancel";
			ButtonCancel.Location = new Point(184, 384);
			ButtonCancel.Size = new Size(168, 24);
			ButtonCancel.Text = "Cancel";
			ButtonCancel.Click += (s, e) => Close();

			if (IsDesktop)
			{
				Desktop.Dock = DockStyle.None;
				ListFiles.Desktop.Dock = DockStyle.None;
				ButtonOK.Desktop.Dock = DockStyle.None;
				ButtonCancel.Desktop.Dock = DockStyle.None;
			}

			Controls.Add(ListFiles);
			Controls.Add(ButtonOK);
			Controls.Add(ButtonCancel);
		}

		/// <summary>
		/// Lists the files of <paramref name="directory"/> for the control <paramref name="controlGuid"/>
		/// of the dialog <paramref name="dialogGuid"/>, then shows the form.
		/// </summary>
		public void Init(string dialogGuid, string controlGuid, string directory)
		{
			mDialogGuid = dialogGuid;
			mControlGuid = controlGuid;
			ListFiles.Items.Clear();
			if (!string.IsNullOrEmpty(directory) && Directory.Exists(directory))
			{
				string[] files = Directory.GetFiles(directory);
				Array.Sort(files, StringComparer.OrdinalIgnoreCase);
				foreach (string file in files)
				{
					string name = Path.GetFileName(file);
					ListFiles.Items.Add(name, name);
				}
			}
			Show();
		}

		private void ButtonOK_Click(object sender, EventArgs e)
		{
			string fileName = ListFiles.SelectedKey;
			Dialog dialog = Application.Dialogs.ItemByGuid(mDialogGuid);
			if (dialog != null && !string.IsNullOrEmpty(fileName))
			{
				foreach (Control control in dialog.Controls)
				{
					if (control.Guid == mControlGuid)
					{
						control.Value = fileName;
						break;
					}
				}
			}
			Close();
		}
	}
}
