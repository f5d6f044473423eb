using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Manager
{
    // WinForms, VB and System names that the enclosing Autodesk.Map.IM.Forms namespace would otherwise shadow
    using Control = System.Windows.Forms.Control;
    using ListBox = System.Windows.Forms.ListBox;

	[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
	public class DosShell : Form
	{
		private System.ComponentModel.IContainer components;

		[global::System.Runtime.CompilerServices.AccessedThroughProperty("ListOutput")]
		private ListBox _ListOutput;

		private int mExitCode;

		private string mDisplayValue;

		private string mFilename;

		[DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing && components != null)
				{
					components.Dispose();
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			global::System.ComponentModel.ComponentResourceManager componentResourceManager = new global::System.ComponentModel.ComponentResourceManager(typeof(global::Autodesk.Map.IM.Forms.Manager.DosShell));
			ListOutput = new ListBox();
			SuspendLayout();
			ListOutput.BackColor = SystemColors.WindowFrame;
			ListOutput.Dock = DockStyle.Fill;
			ListOutput.Font = new Font("Verdana", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			ListOutput.ForeColor = SystemColors.Window;
			((ListControl)ListOutput).FormattingEnabled = true;
			ListOutput.ItemHeight = 16;
			((Control)ListOutput).Location = new Point(0, 0);
			((Control)ListOutput).Name = "ListOutput";
			((Control)ListOutput).Size = new Size(800, 484);
			((Control)ListOutput).TabIndex = 0;
			base.AutoScaleDimensions = new SizeF(96f, 96f);
			base.AutoScaleMode = AutoScaleMode.Dpi;
			base.ClientSize = new Size(800, 484);
			base.ControlBox = false;
			base.Controls.Add(ListOutput);
			base.Icon = ((System.Drawing.Icon)(componentResourceManager.GetObject("$this.Icon")));
			base.Name = "DosShell";
			((Control)this).Text = "Shell";
			ResumeLayout(false);
		}

		internal virtual ListBox ListOutput
		{
			get
			{
				return _ListOutput;
			}
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_ListOutput = value;
			}
		}

		public DosShell()
		{
			mExitCode = 0;
			mDisplayValue = "";
			mFilename = "";
			InitializeComponent();
		}

		public int Execute(string tempDirectory, string dosCommand)
		{
			mFilename = tempDirectory + "load.bat";
			StreamWriter streamWriter = new StreamWriter(mFilename, append: false, Encoding.Default);
			streamWriter.WriteLine(dosCommand);
			streamWriter.Close();
			Show();
			System.Windows.Forms.Application.DoEvents();
			BringToFront();
			int result = default(int);
			BackgroundWorker backgroundWorker = new BackgroundWorker();
			backgroundWorker.DoWork += BackWorkerDoWork;
			backgroundWorker.RunWorkerAsync();
			while (backgroundWorker.IsBusy)
			{
				System.Windows.Forms.Application.DoEvents();
			}
			result = mExitCode;
			Close();
			return result;
		}

		private void BackWorkerDoWork(object sender, DoWorkEventArgs e)
		{
			Process process = new Process();
			process.StartInfo.FileName = mFilename;
			process.StartInfo.UseShellExecute = false;
			process.StartInfo.RedirectStandardError = true;
			process.StartInfo.RedirectStandardOutput = true;
			process.StartInfo.RedirectStandardInput = true;
			process.StartInfo.CreateNoWindow = true;
			process.OutputDataReceived += ShellProcOutputDataReceived;
			process.ErrorDataReceived += (errSender, errArgs) => { };
			process.Start();
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
			process.WaitForExit();
			mExitCode = process.ExitCode;
			process.Close();
		}

		private void ShellProcOutputDataReceived(object sender, DataReceivedEventArgs e)
		{
			if (e.Data != null)
			{
				UpdateList(e.Data);
				System.Windows.Forms.Application.DoEvents();
			}
		}

		private void UpdateList(string value)
		{
			mDisplayValue = value;
			if (((System.Windows.Forms.Control)this).InvokeRequired)
			{
				((System.Windows.Forms.Control)this).Invoke((Delegate)new MethodInvoker(UpdateListThreadSafe));
			}
			else
			{
				UpdateListThreadSafe();
			}
		}

		private void UpdateListThreadSafe()
		{
			ListOutput.Items.Add((object)mDisplayValue);
			ListOutput.SelectedIndex = checked(ListOutput.Items.Count - 1);
			((System.Windows.Forms.Control)ListOutput).Refresh();
			System.Windows.Forms.Application.DoEvents();
		}
	}
}
