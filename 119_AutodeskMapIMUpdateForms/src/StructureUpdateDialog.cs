/*
 * Lists the pending structure updates for each registered plug-in, runs them in order when the
 * user confirms, and reports progress in a log box and a progress bar. Callers add plug-ins with
 * AddPlugIn before the dialog loads, because Load renders the version info from that list.
 * RunUpdatePlugIns removes each plug-in whose update returns without error or cancel, so the next
 * WritePlugInsInfo shows only what is still pending. Closing sets DialogResult from the handler's
 * HasOpenUpdates rather than from the button that was pressed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Update.Properties;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Update.Forms
{
	internal partial class StructureUpdateDialog : Form
	{
		#region private classes

		#region ProgressBarWrapper
		/// <summary>
		/// Adapts a WinForms ProgressBar to IStatusDisplay: range and position go straight to the
		/// bar, while cancellation is only a local flag that callers poll through CancelRequested.
		/// </summary>
		private class ProgressBarWrapper : IStatusDisplay
		{
			[NotNull]
			private readonly ProgressBar progressBar;
			/// <summary>
			/// Set only by RequestCancel and cleared only by ResetCancelRequest; nothing here
			/// resets it between runs.
			/// </summary>
			private bool cancelRequested;

			/// <summary>
			/// Resets the bar to a 0..100 range at 0 with a step of 1, so each PerformStep advances
			/// one unit.
			/// </summary>
			internal ProgressBarWrapper([NotNull] ProgressBar progressBar)
			{
				if (progressBar == null) {
					throw new ArgumentNullException("progressBar");
				}

				this.progressBar = progressBar;
				this.progressBar.Minimum = 0;
				this.progressBar.Maximum = 100;
				this.progressBar.Value = 0;
				this.progressBar.Step = 1;
			}

			public bool CancelRequested
			{
				get { return IsCancelRequested(); }
			}

			public bool IsCancelRequested()
			{
				return cancelRequested;
			}

			public int Maximum
			{
				get { return progressBar.Maximum; }
				set { progressBar.Maximum = value; }
			}

			public int Minimum
			{
				get { return progressBar.Minimum; }
				set { progressBar.Minimum = value; }
			}

			public void PerformStep()
			{
				progressBar.PerformStep();
			}

			public void RequestCancel()
			{
				cancelRequested = true;
			}

			public void ResetCancelRequest()
			{
				cancelRequested = false;
			}

			/// <summary>
			/// Stored only; the bar never shows it.
			/// </summary>
			public string Status { get; set; }

			public int UpdateInterval
			{
				get { throw new NotImplementedException(); }
				set { throw new NotImplementedException(); }
			}

			public int Value
			{
				get { return progressBar.Value; }
				set { progressBar.Value = value; }
			}
		}
		#endregion
		#endregion

		/// <summary>
		/// Run order is list order; entries are removed as their updates succeed, so the list
		/// always holds what remains to be done.
		/// </summary>
		private readonly List<DocumentStructureUpdatePlugIn> plugInList = new List<DocumentStructureUpdatePlugIn>();
		[NotNull]
		private readonly UpdatePlugInHandler updatePlugInHandler;

		/// <summary>
		/// The handler must be non-null; the form is positioned by the document's application only
		/// when a document exists.
		/// </summary>
		internal StructureUpdateDialog([NotNull] UpdatePlugInHandler updatePlugInHandler)
		{
			if (updatePlugInHandler == null) {
				throw new ArgumentNullException("updatePlugInHandler");
			}
			InitializeComponent();

			this.updatePlugInHandler = updatePlugInHandler;

			Document doc = updatePlugInHandler.Connection.GetDocument();
			if (doc != null) {
				doc.ApplicationObject.LocateForm(this);
			}
			this.rtbVersionInfo.Dock = DockStyle.Fill;
			this.Load += StructureUpdateDialog_Load;
            this.Closing += StructureUpdateDialog_Closing;
        }

		private void StructureUpdateDialog_Load([NotNull] object sender, [NotNull] EventArgs e)
		{
			WritePlugInsInfo();
		}

        /// <summary>
        /// The result depends only on whether the handler still reports open updates: Cancel if any
        /// remain, otherwise OK, even when the Cancel button closed the form.
        /// </summary>
        private void StructureUpdateDialog_Closing([NotNull] object sender, [NotNull] CancelEventArgs e)
        {
            if (updatePlugInHandler.HasOpenUpdates)
            {
                DialogResult = DialogResult.Cancel;
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
        }

		/// <summary>
		/// Tag stays null until a run finishes with no errors; after that the button reads as Close
		/// and a click only closes the form.
		/// </summary>
		private void btnUpdate_Click(
			[NotNull] object sender,
			[NotNull] EventArgs e)
		{
			if (this.btnUpdate.Tag != null) {
				Close();
				return;
			}

			// Shows the log and splitter, then disables the button so the run cannot be restarted
			// while it is in progress.
			this.rtbLog.Visible = this.splitter1.Visible = true;
			this.btnUpdate.Enabled = false;
			RunUpdatePlugIns();
			// Rebuilds the version info so that only plug-ins still in the list are shown.
			WritePlugInsInfo();
		}

		/// <summary>
		/// Only disables the button; during a run, RunUpdatePlugIns attaches a separate handler
		/// that requests the cancel.
		/// </summary>
		private void btnCancel_Click(
			[NotNull] object sender,
			[NotNull] EventArgs e)
		{
			this.btnCancel.Enabled = false;
		}

		/// <summary>
		/// Uses the active application's help when there is one, otherwise the desktop help, with
		/// an empty topic in both cases.
		/// </summary>
		private void btnHelp_Click(
			[NotNull] object sender,
			[NotNull] EventArgs e)
		{
            Autodesk.Map.IM.Forms.Application activeApplication = Autodesk.Map.IM.Forms.Application.Active;
			if (activeApplication != null) {
				activeApplication.ShowHelp(string.Empty);
			} else {
			    Autodesk.Map.IM.Forms.ApplicationDesktop.ShowHelp(string.Empty);
			}
		}

		internal void AddPlugIn([NotNull] DocumentStructureUpdatePlugIn plugIn)
		{
			if (plugIn == null) {
				throw new ArgumentNullException("plugIn");
			}

			plugInList.Add(plugIn);
		}

		private void RunUpdatePlugIns()
		{
			// Splits the bar into one equally weighted task per plug-in; with four plug-ins, each
			// covers a quarter of the range.
			var statusSequence = new StatusDisplaySequence(new ProgressBarWrapper(this.progressBar1));
			statusSequence.AddEqualWeighedTasks(plugInList.Count, 1);

			// The cancel handler and the static info-message subscription exist only for the
			// length of the run, and the finally block removes both even when the loop throws.
			EventHandler cancelHandler = (c, d) => statusSequence.RequestCancel();
			try {
				this.btnCancel.Click += cancelHandler;
				SimpleStructure.UpdateInfoMessageEvent += Structure_UpdateInfoMessageEvent;

				int errorCount = 0;
				// Cancellation is checked only before each plug-in starts, so a plug-in that is
				// already running decides on its own how to react to the request.
				for (int i = 0; i < plugInList.Count; ++i) {
					if (statusSequence.CancelRequested) {
						break;
					}

					DocumentStructureUpdatePlugIn plugIn = plugInList[i];
					statusSequence.NextTask();

					string msg = string.Format(
						CultureInfo.CurrentCulture,
						Resources.msgStartUpdate2,
						plugIn,
						plugIn.TBConnection.Identifier.SafeConnectionString);
					AddToLogWindowNewLine(msg, FontStyle.Bold);
					logger.Info(msg);
					try {
						// Subscribed for each plug-in and removed in the finally block, so a retry
						// does not write duplicate version headers.
						plugIn.BeforeVersionUpdating += PlugIn_BeforeVersionUpdating;
						plugIn.UpdateDocumentStructure(statusSequence);
						if (!statusSequence.CancelRequested) {
							// Removing the item shifts the next plug-in into index i, so i is
							// decremented and ++i visits that index again. Example: with [A, B], A
							// succeeds at i=0, i becomes -1, then 0 points at B. Failed or
							// cancelled plug-ins stay in the list.
							plugInList.RemoveAt(i--);

							msg = string.Format(CultureInfo.CurrentCulture, Resources.SuccessfullyRunUpdate, plugIn);
							AddToLogWindowNewLine(msg, FontStyle.Bold);
							logger.Info(msg);
						}
					} catch (StructureUpdateException ex) {
						++errorCount;
						// Okay, this is a known exception. So we do not need a message box, just print it out
						ShowUpdateExceptionMessage(plugIn, ex, Resources.ExceptionTextStructureUpdateException);
					} catch (System.Exception ex) {
						++errorCount;
						ShowUpdateExceptionMessage(plugIn, ex, Resources.ExceptionTextUnhandledException);
					} finally {
						plugIn.BeforeVersionUpdating -= PlugIn_BeforeVersionUpdating;
					}
				}

				// Tag is still null here, so clicking the re-enabled button runs the plug-ins that
				// remain in the list again.
				if (errorCount > 0) {
					this.btnUpdate.Enabled = true; // Let him have the chance to close the log window
					AddToLogWindowNewLine(string.Empty);
					AddErrorToLogWindowNewLine(
						string.Format(
							CultureInfo.CurrentCulture,
							Resources.msgStructureupdatepluginFailed1,
							errorCount));
					AddToLogWindowNewLine(string.Empty);
				} else {
					// Fills the bar completely and turns the update button into a Close button by
					// giving Tag a non-null value.
					statusSequence.Value = statusSequence.Maximum;
					this.btnCancel.Enabled = false;

					this.btnUpdate.Tag = false;
					this.btnUpdate.Text = Resources.sClose;
					this.btnUpdate.Enabled = true;
					AddToLogWindowNewLine(Resources.sUpdateFinished, FontStyle.Bold);
					AddToLogWindowNewLine(string.Empty);
				}
			} finally {
				SimpleStructure.UpdateInfoMessageEvent -= Structure_UpdateInfoMessageEvent;
				this.btnCancel.Click -= cancelHandler;
			}
		}

		/// <summary>
		/// The inner exception's message is added only when it differs from the outer one, so a
		/// wrapper that repeats its cause is not shown twice. The format receives the message, the
		/// extra text and the plug-in, in that order.
		/// </summary>
		private void ShowUpdateExceptionMessage(
			[NotNull] DocumentStructureUpdatePlugIn plugIn,
			[NotNull] System.Exception ex,
			[NotNull] string errorMessageFormat)
		{
			string additionalMessage = string.Empty;
			if ((ex.InnerException != null)
				&& !string.Equals(ex.Message, ex.InnerException.Message, StringComparison.Ordinal))
			{
				additionalMessage = string.Format(
					CultureInfo.CurrentCulture,
					Resources.ExceptionTextSpecificError,
					ex.InnerException.Message);
			}

			string msg = string.Format(
				CultureInfo.CurrentCulture,
				errorMessageFormat,
				ex.Message,
				additionalMessage,
				plugIn);
			logger.Error(msg, ex);
			AddErrorToLogWindowNewLine(msg);
			AddToLogWindowNewLine(string.Empty);
		}

		/// <summary>
		/// Writes a bold old-to-new version header into the log before each version step runs.
		/// </summary>
		private void PlugIn_BeforeVersionUpdating(
			[NotNull] object sender,
			[NotNull] DocumentStructureUpdatePlugIn.UpdateVersionEventArgs e)
		{
			string msg = string.Format(
				CultureInfo.CurrentCulture,
				Resources.msgTo2,
				e.OldVersion,
				e.NewVersion);
			AddToLogWindowNewLine(msg, FontStyle.Bold);
		}

		/// <summary>
		/// Error messages are red, Default and Information are plain, and every other type is
		/// italic.
		/// </summary>
		private void Structure_UpdateInfoMessageEvent(
			[NotNull] object sender,
			[NotNull] UpdateInfoMessageEventArgs e)
		{
			if (e.Type == UpdateMessageType.Error) {
				AddErrorToLogWindowNewLine(e.Message);
			} else if ((e.Type == UpdateMessageType.Default) || (e.Type == UpdateMessageType.Information)) {
				AddToLogWindowNewLine(e.Message);
			} else {
				AddToLogWindowNewLine(e.Message, FontStyle.Italic);
			}
		}

		/// <summary>
		/// Plug-ins that are up to date write nothing, so empty text after the loop means no update
		/// is pending and a placeholder is shown instead.
		/// </summary>
		private void WritePlugInsInfo()
		{
			this.rtbVersionInfo.Clear();
			foreach (DocumentStructureUpdatePlugIn plugIn in this.plugInList) {
				WriteSinglePlugInInfo(plugIn);
			}

			this.rtbVersionInfo.SelectionStart = 0;
			if (this.rtbVersionInfo.TextLength == 0) {
				string msg = Resources.sNoUpdateFound;
				this.rtbVersionInfo.AppendText(msg);
			}
		}

		/// <summary>
		/// Each block uses the same pattern: note the text length, append, select from that offset
		/// to the end, then style the selection. The step font is the bold font scaled by 1.2, so
		/// 10pt becomes 12pt.
		/// </summary>
		private void WriteSinglePlugInInfo([NotNull] DocumentStructureUpdatePlugIn plugIn)
		{
			VersionNumber currentVersion = plugIn.GetCurrentVersion();
			List<DocumentStructureUpdateVersionBase> steps = plugIn.GetVersionSteps();
			IEnumerable<DocumentStructureUpdateVersionBase> versions = steps.GetVersionsAbove(currentVersion);
			if (versions.Any() == false) {
				// The document is structural up to date => do not write anything
				return;
			}

			// The target version is the last step returned above the current version.
			VersionNumber versionTo = versions.Last().Version;

			#region Message: "xx-structure is not up to date"
			string msg = string.Format(
				CultureInfo.CurrentCulture,
				Resources.msgStructureNotUpToDate6,
				Resources.sDatamodelcode,
				plugIn,
				currentVersion,
				versionTo,
				plugIn.TBConnection.Identifier.SafeConnectionString);
			#endregion
			#region Message: "Xml update of plugIn from v.X to v.Y for Tradebox Y"
			string msg2 = string.Format(
				CultureInfo.CurrentCulture,
				Resources.msgUpdatingFromTo5,
				plugIn,
				plugIn.TBConnection.Identifier.SafeConnectionString,
				currentVersion,
				versionTo);
			#endregion

			var boldFont = new Font(rtbVersionInfo.Font, FontStyle.Bold);
			var bigBoldFont = new Font(boldFont.FontFamily, boldFont.Size * 1.2f, FontStyle.Bold);

			int length = this.rtbVersionInfo.TextLength;
			this.rtbVersionInfo.AppendText(msg);
			this.rtbVersionInfo.AppendText(Environment.NewLine);
			this.rtbVersionInfo.AppendText(Environment.NewLine);
			this.rtbVersionInfo.SelectionStart = length;
			this.rtbVersionInfo.SelectionLength = rtbVersionInfo.TextLength - length;
			this.rtbVersionInfo.SelectionFont = boldFont;

			length = this.rtbVersionInfo.TextLength;
			this.rtbVersionInfo.AppendText(msg2);
			this.rtbVersionInfo.AppendText(Environment.NewLine);
			this.rtbVersionInfo.AppendText(Environment.NewLine);
			this.rtbVersionInfo.SelectionStart = length;
			this.rtbVersionInfo.SelectionLength = rtbVersionInfo.TextLength - length;
			this.rtbVersionInfo.SelectionFont = boldFont;
			this.rtbVersionInfo.SelectionColor = Color.Red;
			// Collapses the selection to the end so the step text starts unstyled.
			this.rtbVersionInfo.SelectionLength = 0;
			rtbVersionInfo.SelectionStart = rtbVersionInfo.TextLength;

			// Chains the step ranges: with current 1.0 and steps 1.1 and 1.2, the headers read 1.0
			// to 1.1, then 1.1 to 1.2.
			VersionNumber currentStepVersionFrom = currentVersion;
			foreach (DocumentStructureUpdateVersionBase versionStep in versions) {
				bool updateNeeded = versionStep.UpdateCondition;
				
				length = this.rtbVersionInfo.TextLength;
				string msg4 = string.Format(Resources.msgVersionTo2, currentStepVersionFrom, versionStep.Version);
				this.rtbVersionInfo.AppendText(msg4);
				this.rtbVersionInfo.SelectionStart = length;
				this.rtbVersionInfo.SelectionLength = rtbVersionInfo.TextLength - length;
				this.rtbVersionInfo.SelectionFont = bigBoldFont;

				// A step whose UpdateCondition is false gets an italic already-up-to-date note,
				// and its commentary is shown in gray.
				if (updateNeeded == false) {
					length = this.rtbVersionInfo.TextLength;
					this.rtbVersionInfo.AppendText(Resources.msgStructureAlreadyUpToDate);
					this.rtbVersionInfo.SelectionStart = length;
					this.rtbVersionInfo.SelectionLength = rtbVersionInfo.TextLength - length;
					this.rtbVersionInfo.SelectionFont = new Font(rtbVersionInfo.Font, FontStyle.Italic);
				}
				string msg3 = GetVersionCommentary(versionStep);
				length = this.rtbVersionInfo.TextLength;
				this.rtbVersionInfo.AppendText(msg3);
				this.rtbVersionInfo.SelectionStart = length;
				this.rtbVersionInfo.SelectionLength = rtbVersionInfo.TextLength - length;
				this.rtbVersionInfo.SelectionFont = rtbVersionInfo.Font;
				if (!updateNeeded)
				    {
				        this.rtbVersionInfo.SelectionColor = Color.Gray;
				    }

				this.rtbVersionInfo.AppendText(Environment.NewLine);
				this.rtbVersionInfo.AppendText(Environment.NewLine);

				currentStepVersionFrom = versionStep.Version;
			}
			this.rtbVersionInfo.AppendText(Environment.NewLine);
		}

		/// <summary>
		/// For an XML step with merged versions, builds a heading, one line per merged version
		/// (Major.Minor.Build plus its localized text), and a final line with the step's own
		/// version and commentary. Other steps use their commentary, with null turned into empty.
		/// </summary>
		[NotNull]
		private static string GetVersionCommentary([NotNull] DocumentStructureUpdateVersionBase version)
		{
			string commentary;
			var xmlVersionStep = version as XmlBasedDocumentStructureVersion;
			if ((xmlVersionStep != null) && (xmlVersionStep.VersionNode.MergedVersions.Count > 0)) {
				var sb = new StringBuilder();
				sb.Append(Resources.CondensedStructureUpdateStepVersionComment);
				foreach (KeyValuePair<System.Version, ResourceElement> keyValuePair in xmlVersionStep.VersionNode.MergedVersions) {
					sb.AppendLine();
					sb.AppendFormat(
						CultureInfo.CurrentCulture,
						Resources.CondensedStructureUpdateSingleStepFormat,
						keyValuePair.Key.Major,
						keyValuePair.Key.Minor,
						keyValuePair.Key.Build,
						xmlVersionStep.DataModelResourceTranslator.GetLocalizedString(keyValuePair.Value));
				}
				sb.AppendLine();
				sb.AppendFormat(
                    CultureInfo.CurrentCulture,
                    Resources.CondensedStructureUpdateLastStepFormat,
                    xmlVersionStep.Version,
				    xmlVersionStep.Commentary);
				commentary = sb.ToString();
			} else {
				commentary = version.Commentary ?? string.Empty;
			}

			// Normalizes every kind of line break to Environment.NewLine; \r\n is tried before \r,
			// so a CRLF pair becomes one break, not two.
			return Regex.Replace(commentary, @"(\r\n|\n\r|\r|\n)", Environment.NewLine);
		}

		private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private void AddToLogWindowNewLine([NotNull] string msg)
		{
			this.AddToLogWindow(msg);
			this.AddToLogWindow(Environment.NewLine);
		}

		/// <summary>
		/// Colors only the text just appended, starting at the offset returned by the base
		/// overload.
		/// </summary>
		private void AddToLogWindow([NotNull] string msg, Color color)
		{
			this.rtbLog.SelectionStart = this.AddToLogWindow(msg);
			this.rtbLog.SelectionLength = this.rtbLog.TextLength - this.rtbLog.SelectionStart;
			this.rtbLog.SelectionColor = color;
		}

		/// <summary>
		/// Returns the text length before appending, which is the start offset of the new text.
		/// DoEvents pumps messages so the log repaints during the synchronous run, and it is also
		/// how a Cancel click gets processed mid-run.
		/// </summary>
		private int AddToLogWindow([NotNull] string msg)
		{
			if (!this.rtbLog.Focused) {
				this.rtbLog.Focus();
			}

			int oldTextLength = this.rtbLog.TextLength;
			this.rtbLog.AppendText(msg);
			System.Windows.Forms.Application.DoEvents();
			return oldTextLength;
		}

		private void AddToLogWindowNewLine([NotNull] string msg, FontStyle style)
		{
			this.AddToLogWindow(msg, style);
			this.AddToLogWindow(Environment.NewLine);
		}

		/// <summary>
		/// Applies the style only to the text just appended.
		/// </summary>
		private void AddToLogWindow([NotNull] string msg, FontStyle style)
		{
			this.rtbLog.SelectionStart = this.AddToLogWindow(msg);
			this.rtbLog.SelectionLength = this.rtbLog.TextLength - this.rtbLog.SelectionStart;
			this.rtbLog.SelectionFont = new Font( rtbLog.Font, style ); // no need to dispose Font
		}

		/// <summary>
		/// The message is red; the following line break is appended unstyled.
		/// </summary>
		private void AddErrorToLogWindowNewLine([NotNull] string msg)
		{
			AddToLogWindow(msg, Color.Red);
			AddToLogWindowNewLine(string.Empty);
		}
	}
}
