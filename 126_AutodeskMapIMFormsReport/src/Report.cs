/*
 * Wraps one stored report: a row of tb_rpt_report supplies id, name, caption, module and privacy
 * flag, and the full definition is loaded lazily from the id. Every output first runs Preparation
 * on the definition, then hands it to a printer, HTML, text or plug-in writer. PreView shows a
 * reused dialog while a wait form runs on a second thread during preparation; in a non-interactive
 * process output goes to the host's temp directory and is opened through injected JavaScript. Old
 * temp files are purged before new ones are written and after printing ends.
 */
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Report;
using Autodesk.Map.IM.Forms.Report.Utils;
using Microsoft.VisualBasic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;


namespace Autodesk.Map.IM.Forms.Report
{
	public partial class Report
	{
		private ReportEngineBase mReportEngine;
		private Autodesk.Map.IM.Forms.Report.Definition.Report mReport;
		private string mName;
		private string mCaption;
		private string mModuleName;
		private long mId;
		private bool mIsPrivate;
		private PreViewDialog mPreViewDialog;
		/// <summary>
		/// mWaitThread and mReady form the handshake between PreView and StartWait; mWaitForm is
		/// created on the wait thread and closed from the calling thread.
		/// </summary>
		private Thread mMainThread;
		private Thread mWaitThread;
		private bool mReady;
		private WaitForm mWaitForm;

		[DllImport("shell32.dll", EntryPoint = "ShellExecuteA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern Int32 ShellExecute(int hWnd, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpOperation, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpFile, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpParameters, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpDirectory, int nShowCmd);

		internal Report(ReportEngineBase reportEngine, string reportName)
		{
			mReady = false;
			mReportEngine = reportEngine;
			PreInit(reportEngine, reportName);
			AddTBConnectionToReportHelper();
		}

		private void PreInit(ReportEngineBase reportEngine, string reportName)
		{
			RecordReader reader;
			reader = new RecordReader(reportEngine.Connection);
			// Name matching ignores case and the argument's surrounding spaces. With no matching
			// row the fields keep their defaults, so Init loads a definition for Id 0.
			reader.Open("select * from tb_rpt_report where upper(name)=:p1", reportName.Trim().ToUpper());
			if (reader.Read())
			{
				LoadData(reader);
			}
			reader.Close();
			Init();
		}

		/// <summary>
		/// The caller positions the reader on a row; unlike the name constructor, the definition is
		/// not loaded until Definition is first read.
		/// </summary>
		internal Report(ReportEngineBase reportEngine, RecordReader reader)
		{
			mReady = false;
			mReportEngine = reportEngine;
			LoadData(reader);

			AddTBConnectionToReportHelper();
		}

		/// <summary>
		/// Runs on every Report construction, pointing ReportHelper at this engine's connection.
		/// </summary>
		void AddTBConnectionToReportHelper()
		{
			ReportHelper.Initialize(mReportEngine.Connection);
		}

		private void LoadData(RecordReader reader)
		{
			mId = reader.LngValue("Id");
			mName = reader.StrValue("name");
			mCaption = reader.StrValue("caption");
			mModuleName = reader.StrValue("modulname");
			mIsPrivate = reader.BoolValue("isPrivate");
		}

		private void Init()
		{
			if (mReport == null)
			{
				mReport = new Autodesk.Map.IM.Forms.Report.Definition.Report(mReportEngine, mId, false);
				mReport.Load();
			}
		}

		public Autodesk.Map.IM.Forms.Report.Definition.Report Definition
		{
			get
			{
				Init();
				return mReport;
			}
		}
		public long Id
		{
			get
			{
				return mId;
			}
		}
		public string Name
		{
			get
			{
				return mName;
			}
		}
		public string Caption
		{
			get
			{
				return mCaption;
			}
		}
		public string ModuleName
		{
			get
			{
				return mModuleName;
			}
		}
		public bool IsPrivate
		{
			get
			{
				return mIsPrivate;
			}
		}
		public override string ToString()
		{
			return mName;
		}

		/// <summary>
		/// This is the definition's own list, so the Clear in PreView also empties
		/// Definition.AllErrors.
		/// </summary>
		public List<string> Errors
		{
			get
			{
				return this.Definition.AllErrors;
			}
		}


		public void SetParameter(string name, string value)
		{
			if (Definition.Parameters.Contains(name))
			{
				Definition.Parameters.Item(name).Value = value;
			}
			else
			{
				// Unknown parameter names are reported only in interactive processes; otherwise
				// the call does nothing.
				if (System.Environment.UserInteractive)
				{
					Microsoft.VisualBasic.Interaction.MsgBox(string.Format(My.Resources.Resources.ReportHasNoParameter,name),Microsoft.VisualBasic.MsgBoxStyle.Information, My.Resources.Resources.Information);
				}
			}
		}

		public void SetProperty(string name, object value)
		{
			this.Definition.SetProperty(name, value);
		}

		public object GetProperty(string name)
		{
			return this.Definition.GetProperty(name);
		}


		private bool IsWeb()
		{
			return (!System.Environment.UserInteractive);
		}

		public void PreView(string format)
		{
			if (format == "DEFAULT" | string.IsNullOrEmpty(format))
			{
				PreView();
			}
			else
			{
				string filename;
				string tempDir = mReportEngine.Host.TempDirectory;
				DeleteTempFiles(tempDir);
				// The name is a GUID's 32 hex digits without hyphens plus an extension, so each
				// preview writes its own file.
				filename = Guid.NewGuid().ToString().Replace("-", "");

				switch (format)
				{
					case "PDF":
						filename += ".pdf";
						SavePdf(tempDir + filename);
						break;
					case "HTML":
						filename += ".html";
						SaveHtml(tempDir + filename);
						break;
					case "TEXT":
						filename += ".txt";
						SaveAscii(tempDir + filename);
						break;
					default:
						// A plug-in whose FormatName equals the format prints the report itself,
						// and the method returns without opening any file.
						foreach (ReportGeneratorPlugIn plugin in mReportEngine.PlugIns)
						{
							if (plugin.FormatName == format)
							{
								this.Definition.PrintCustom(plugin);
								return;
							}
						}
						PreView();
						break;
				}

				if (IsWeb())
				{
					// Only the file name reaches the script, so the web page must serve the host's
					// TempDirectory under ./Temp/.
					mReportEngine.Host.AddJavaScriptCode("window.open('./Temp/" + filename + "');");
				}
				else
				{
					if (!ShowDocument(tempDir + filename))
					{
						System.Windows.Forms.MessageBox.Show(string.Format(My.Resources.Resources.NoViewerFound, tempDir + filename), My.Resources.Resources.Information);
					}
				}
			}
		}

		public void PreView()
		{
			PreView(false);
		}

		/// <summary>
		/// Steps run in a fixed order: clear errors, prepare the definition behind a wait form,
		/// then initialize printing into the shared dialog and show it.
		/// </summary>
		public void PreView(bool modalWindow)
		{
			Errors.Clear();

			if (IsWeb())
			{
				PreViewWeb();
			}
			else
			{
				if (Printing.PrinterInstalled) {
					Preparation preparation = new Preparation();
					Printer printer = new Printer(mReportEngine, this.Definition);

					// When the print document ends a print run, temp files are purged shortly
					// afterwards by a timer.
					printer.mMyPage.EndPrint += EndPrinted;

					// The wait thread sets mReady only after creating its form, and this loop
					// polls every 100 ms until then, so StopWait has a form to close.
					mMainThread = Thread.CurrentThread;
					mWaitThread = new Thread(new ThreadStart(StartWait));
					mReady = false;
					mWaitThread.Start();
					while ((!mReady))
					{
					  Thread.Sleep(100);
					}
					// finally closes the wait form even when preparation throws; the exception
					// still propagates to the caller.
					try
					{
						preparation.Execute(this.Definition);
					}
					finally
					{
						StopWait();
					}

					System.Windows.Forms.Application.DoEvents();

					// Cancel is read from the same definition that was passed to the wait form;
					// when set, no dialog is shown.
					if (!mReport.Cancel)
					{
						// The dialog is created once and reused; its control keeps the Printer
						// given at creation, while later calls initialize their new Printer
						// against the same preview.
						if (mPreViewDialog == null)
						{
							mPreViewDialog = new PreViewDialog();
							mPreViewDialog.PreViewControl.Init(this.Definition, printer);
						}
						if (printer.InitializePrint(mPreViewDialog.PreViewControl.PrintPreview))
						{
							Autodesk.Map.IM.Forms.Desktop.FormLocatorDisk locator = new Autodesk.Map.IM.Forms.Desktop.FormLocatorDisk(mPreViewDialog);
							mPreViewDialog.Text = mReportEngine.Host.ProductDisplayName + " " + My.Resources.Resources.ReportPreview;
							mPreViewDialog.PreViewControl.LabelPage.Text = string.Format(My.Resources.Resources.pageOfShort, "1", this.Definition.PagesContent.Count);
							// SavePdf prints through this same dialog with PrintToFile set, so it
							// is switched back off before showing on screen.
							mPreViewDialog.PreViewControl.PrintPreview.Document.PrinterSettings.PrintToFile = false;

							// ShowDialog blocks until the dialog closes; Show returns at once, so
							// the locator is disposed while a modeless dialog is still open.
							if (modalWindow)
							{
								mPreViewDialog.ShowDialog();
							}
							else
							{
								mPreViewDialog.Show();
							}
							locator.Dispose();
						}
					}
				}
				else {
					mReportEngine.Host.ShowMessage(My.Resources.Resources.unableToAccessPrinterSettings, string.Format(My.Resources.Resources.MessageBoxTitle, My.Resources.Resources.MessageBoxTitleActionNoPrinterInstalled));
				}
			}
		}

		/// <summary>
		/// Runs on the wait thread: the form is created and hidden, mReady releases the polling
		/// loop, and ShowDialog keeps this thread in the form's message loop until StopWait closes
		/// it.
		/// </summary>
		private void StartWait()
		{
			try
			{
				mWaitForm = new WaitForm();
				mWaitForm.Init(mReport);
				mWaitForm.Hide();
				mReady = true;
				mWaitForm.ShowDialog();
			}
			catch (System.Exception ex)
			{

			}
		}

		private delegate void SimpleDelegate();

		/// <summary>
		/// Called from the preview thread; errors from closing are ignored and the field is cleared
		/// so the next preview creates a fresh form.
		/// </summary>
		private void StopWait()
		{
			try
			{
				mWaitForm.Close();
			}
			catch (System.Exception ex)
			{

			}
			mWaitForm = null;
		}

		private void PreViewWeb()
		{
			string filename;
			string tempDir = mReportEngine.Host.TempDirectory;
			DeleteTempFiles(tempDir);
			filename = Guid.NewGuid().ToString().Replace("-", "");
			SaveHtml(tempDir + filename + ".html");
			
			// The page takes its base URL from a Fusion object when one exists, otherwise the path
			// into ../appext/Temp/ stays relative.
			string js = "var baseURL=(typeof(Fusion)!='undefined' && Fusion!=null)?Fusion.getFusionURL() : '';\r\n";
			js += "window.open(baseURL + '../appext/Temp/" + filename + ".html');";
			
			mReportEngine.Host.AddJavaScriptCode(js);		
		}

		private void EndPrinted(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
			TimerCallback tcb = null;
			tcb = new TimerCallback(t_expired);
			// One-shot timer: due in 300 ms with an infinite period, so t_expired runs once on a
			// thread-pool thread.
			new System.Threading.Timer(tcb, null, 300, Timeout.Infinite);
		}

		private void t_expired(object state)
		{
			DeleteTempFiles(mReportEngine.Host.TempDirectory);
		}

		private void DeleteTempFiles(string tempDir)
		{
			string file;
			var fileList = new System.Collections.ArrayList();
			string[] files;
			int i;

			try
			{
				
				files = System.IO.Directory.GetFiles(tempDir);
				for (i = 0; i <= files.Length - 1; i++)
				{
					file = files[i];
					var fileinfo=new System.IO.FileInfo(file);
					// Only files created more than one hour back by DateDiff's hour count are
					// collected; they are gathered first and deleted afterwards.
					if (DateAndTime.DateDiff(DateInterval.Hour, fileinfo.CreationTime, DateAndTime.Now) > 1)
					{
						fileList.Add(file);
					}
				}
				// Any failure ends the pass silently, so files later in the list wait for the next
				// purge.
				foreach (string fileToDelete in fileList)
				{
					System.IO.File.Delete(fileToDelete);
				}
			}
			catch (System.Exception ex)
			{

			}
		}

		/// <summary>
		/// Each SaveHtml, SaveAscii and SavePdf call runs Preparation again on the definition
		/// before writing.
		/// </summary>
		public void SaveHtml(string filename) { SaveHtml(filename, true); }

		public void SaveHtml(System.IO.StreamWriter writer)
		{
			Preparation preparation = new Preparation();
			PrintHtml printHtml = new PrintHtml(this.Definition);

			preparation.Execute(this.Definition);
			printHtml.Print(ref writer, true, true);

		}

		public void SaveHtml(string filename, bool web)
		{
			Preparation preparation = new Preparation();
			PrintHtml printHtml = new PrintHtml(this.Definition);

			preparation.Execute(this.Definition);
			printHtml.Print(filename, true, web);

		}


		public void SaveAscii(string filename) { SaveAscii(filename, true); }

		public void SaveAscii(string filename, bool showPreview)
		{
			Preparation preparation = new Preparation();
			PrintAscii printAscii = new PrintAscii(this.Definition);

			preparation.Execute(this.Definition);
			printAscii.Print(filename, showPreview);
		}

		public void SavePdf(string filename)
		{
			Preparation preparation = new Preparation();
			Printer printer = new Printer(mReportEngine, this.Definition);

			// Preparation runs before the printer check, so without a printer the definition is
			// prepared but no file is written and no message appears; exceptions while printing
			// are ignored.
			preparation.Execute(this.Definition);
			if (Printing.PrinterInstalled)
			{
				try
				{
					if (mPreViewDialog == null)
					{
						mPreViewDialog = new PreViewDialog();
						mPreViewDialog.PreViewControl.Init(this.Definition, printer);
					}
					// Uses the same lazily created dialog as PreView, whose control is bound
					// before MSPDFPrinter prints its document.
					if (printer.InitializePrint(mPreViewDialog.PreViewControl.PrintPreview))
					{
						MSPDFPrinter.Print(mPreViewDialog.PreViewControl, filename);
					}
				}
				catch (System.Exception ex)
				{

				}
			}
		}

		private bool ShowDocument(string filename)
		{
			const int showNormal = 1;
			string SaveCurDir = System.Environment.CurrentDirectory;
			System.Environment.CurrentDirectory = System.Environment.CurrentDirectory.Substring(0, Microsoft.VisualBasic.Strings.InStr(System.Environment.CurrentDirectory, "\\"));
			string operation = "OPEN";
			string parameters = "0";
			string directory = "0";
			bool opened = (ShellExecute(0, ref operation, ref filename, ref parameters, ref directory, showNormal) > 32);
			System.Environment.CurrentDirectory = SaveCurDir;
			return opened;
		}

		/// <summary>
		/// Compiles every function code of the definition in test mode; when compilation reports
		/// errors, result gets a heading naming the report, a blank line, then each error, and
		/// stays untouched otherwise.
		/// </summary>
		public void Check(IStatusDisplay display, List<string> result)
		{
			ScriptCompiler compiler = new ScriptCompiler(this.Definition.Host);
			compiler.TestMode = true;

			display.Status = string.Format(My.Resources.Resources.CheckSyntax, Name);
			foreach (Autodesk.Map.IM.Forms.Report.Definition.FunctionCode functionCode in this.Definition.FunctionCodes)
			{
				compiler.Functions.Add(functionCode);
			}
			compiler.Compile();

			if (compiler.Errors.Count > 0)
			{
				result.Add(string.Format(My.Resources.Resources.ErrorInScriptCodeOfReport, Name));
				result.Add("");

				foreach (var error in compiler.Errors)
				{
					result.Add(error);
				}
			}

		}

	}
}
