/*
 * Runs the wizard's update step over the selected system documents and turns the run into a
 * filled-in log file. PerformAutomaticTask first counts the selected non-module documents to size
 * the progress bar. It then updates each selected document with a connection: pending pre-update
 * tasks run first, then a data model update if the version is behind, then a reopened connection
 * and a plug-in structure update. Logger, structure and plug-in events all flow into AddLogMessage
 * or AddErrorLogMessage, which fill the shared details and errors builders. Any error text makes
 * the run Failed. When the task finishes, the page clears the selections and limits navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Autodesk.IndustryModelSetup.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DataModel;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.WpfControls.Wizard;
using Autodesk.Map.IM.Forms.WpfControls.Wizard.Pages;
using Autodesk.Map.IM.Tools.Logging;
using Autodesk.Map.IM.Update;
using static Autodesk.Map.IM.Update.DocumentStructureUpdatePlugIn;
using JetBrains.Annotations;
using Convert = System.Convert;

namespace Autodesk.IndustryModelSetup.Wizard.Pages
{
	/// <summary>
	/// Interaction logic for UpdateIndustryModelsPage.xaml
	/// </summary>
	public partial class UpdateIndustryModelsPage
	{
		/// <summary>
		/// details collects every logged line and errors only the prefixed error lines; both are
		/// emptied at the start of each run and written to log placeholders at its end.
		/// </summary>
		private readonly StringBuilder details;
		private readonly StringBuilder errors;

		/// <summary>
		/// Per-run counters: a document counts as successful only after its structure update ends
		/// without a cancel request, and as failed when an IndustryModelException is caught for it.
		/// </summary>
		private int successfulUpdatedCount;
		private int errorUpdatedCount;

		public UpdateIndustryModelsPage()
		{
			InitializeComponent();
			AutomaticTaskFinished += ProcessIndustryModelsPage_AutomaticTaskFinished;

			details = new StringBuilder();
			errors = new StringBuilder();

			successfulUpdatedCount = 0;
			errorUpdatedCount = 0;
		}

		public ServerAdministratorDataObject DataObject { get { return (ServerAdministratorDataObject)DataContext; } }

	    /// <summary>
	    /// Sets the title and description from fixed resources without reading e, then clears the
	    /// document selections and leaves only the ConnectToDatabasePage link enabled.
	    /// </summary>
	    private void ProcessIndustryModelsPage_AutomaticTaskFinished(object sender, AutomaticTaskFinishedEventArgs e)
		{

			// Modify the title
			Title = IndustryModelSetup.Properties.Resources.UpdateSuccessfullyCompleted;
			Description = IndustryModelSetup.Properties.Resources.SelectedDocumentsUpdated;

			// Uncheck all successfully updated databases to avoid accidently repeated updates
			DataObject.ResetSystemDocuments();

			// disable links to avoid accidentally re-running admin setup for updated users.
			Controller.DisablePreviousNavigationLinks();
			Controller.EnableLink("ConnectToDatabasePage");
		}

		/// <summary>
		/// A Yes answer sets e.Cancel to true and any other answer sets it to false; the loop
		/// checks CancelRequested only between documents and after a structure update, so a running
		/// document is finished first.
		/// </summary>
		private static void StatusDisplay_ConfirmCancel(object sender, CancelEventArgs e)
		{
			if (TaskDialog.Show(IndustryModelSetup.Properties.Resources.DoYouReallyWantToAbortTheUpdateProcess, IndustryModelSetup.Properties.Resources.AbortUpdate,
						TaskDialogButtons.YesNo, TaskDialogIcons.Warning,
						IndustryModelSetup.Properties.Resources.TheUpdateOfTheCurrentDocumentWillGetFinishedAndThenTheUpdateProcessWillBeAborted, false) == TaskDialogResult.Yes)
			{
				e.Cancel = true;
				return;
			}

			e.Cancel = false;
		}

		/// <summary>
		/// Logger errors go through AddErrorLogMessage, so they land in errors and make the run
		/// return Failed even if no exception was thrown.
		/// </summary>
		private void observableLogger_ErrorOccurred(object sender, LogEventArgs e)
		{
			AddErrorLogMessage(e.Message);
		}

		private void observableLogger_InfoOccurred(object sender, LogEventArgs e)
		{
			AddLogMessage(e.Message, LogMessageType.Log);
		}

		/// <summary>
		/// Paired with CleanUpUI, which removes this ConfirmCancel handler and restores the Cancel
		/// caption; this keeps repeated visits to the page from stacking handlers.
		/// </summary>
		public override void InitUI()
		{
			base.InitUI();

			// Stop button is needed
			IsCancelSupported = true;
			// cancel should always be confirmed
			StatusDisplay.ConfirmCancel += StatusDisplay_ConfirmCancel;
			Controller.RenameButton("CancelButton", IndustryModelSetup.Properties.Resources.ButtonClose);
		}

		public override void CleanUpUI()
		{
			// reset Cancel button text for other users
			Controller.RenameButton("CancelButton", IndustryModelSetup.Properties.Resources.ButtonCancel);
			StatusDisplay.ConfirmCancel -= StatusDisplay_ConfirmCancel;
			base.CleanUpUI();
		}

		public override TaskResult PerformAutomaticTask([NotNull] object dataContext, [NotNull] IStatusDisplay status)
		{
			var dataObject = (ServerAdministratorDataObject)dataContext;
			var abortUpdate = false;

			// Resetting builders and counters lets a second run start from empty text and zero
			// counts.
			details.Length = 0;
			errors.Length = 0;
			successfulUpdatedCount = 0;
			errorUpdatedCount = 0;

			// return on empty documents to return result always
			if (dataObject.SystemDocuments == null)
			{
				return TaskResult.Success;
			}

			// calculate actual number of connections to update
			var actualUpdates = 0;
			// Counting pass that only sizes the progress sequence; Selected is read synchronously
			// through the page's Dispatcher at Send priority, and the exact type check means
			// ModuleInfo subclasses are not skipped.
			foreach (DocumentInfo info in dataObject.SystemDocuments)
			{
				if (info.GetType().Equals(typeof(ModuleInfo))) continue;
				
				var selected = false;
				GenericDelegate doWork = () =>
				{
					selected = info.Selected;
				};
				Dispatcher.Invoke(doWork, DispatcherPriority.Send);

				if (!selected) continue;
                
				actualUpdates += 1;
			}

			// Each counted document gets two equal tasks: with 3 selected documents, 6 tasks share
			// the Maximum of 100, so each step is worth about 16.7.
			var statusSequence = new StatusDisplaySequence(status) { Maximum = 100 };
			// 2 tasks per actual update necessary; 1 for updating the structure, 1 for updating the documents. At the end each gets the same weighting.
			statusSequence.AddEqualWeighedTasks(actualUpdates * 2, 1.0);


			var observableLogger = new ObservableLogger();
			observableLogger.ErrorOccurred += observableLogger_ErrorOccurred;
			observableLogger.InfoOccurred += observableLogger_InfoOccurred;

			// Index loop; the lambda captures i, which is safe here because Dispatcher.Invoke runs
			// it before the loop moves on. Cancel is checked before each document.
			for (var i = 0; i < dataObject.SystemDocuments.Count; i++)
			{
				if (statusSequence.CancelRequested)
				{
					AddLogMessage(IndustryModelSetup.Properties.Resources.UpdateCancelled, LogMessageType.Log);
					abortUpdate = true;
					break;
				}

				var selected = false;

				GenericDelegate doWork = () =>
				{
					selected = dataObject.SystemDocuments[i].Selected;
				};
				Dispatcher.Invoke(doWork, DispatcherPriority.Send);

				if (dataObject.SystemDocuments[i].GetType().Equals(typeof (ModuleInfo))) continue;

				if (!selected) continue;

				// First of the two progress tasks for this document; it is taken even if
				// TbConnection is null and the document is then skipped.
				statusSequence.NextTask();

				var document = dataObject.SystemDocuments[i];

				if (document.TbConnection != null)
				{
					try
					{
						AddLogMessage(string.Format(IndustryModelSetup.Properties.Resources.StartedUpdatingDocument0Version1, document.Name, document.LatestVersion), LogMessageType.Log);

                        List<KeyValuePair<string, Action<Connection, IStatusDisplay>>> preUpdateTasks;

                        // Pending pre-update tasks run in list order on the document connection
                        // with a null status display, before the version check.
                        if (Factory.GetInstance(document.TbConnection).CreateDbDataModel(document.TbConnection).HasPendingUpdates(out preUpdateTasks))
				        {
                            foreach (KeyValuePair<string, Action<Connection, IStatusDisplay>> pair in preUpdateTasks)
                            {
                                pair.Value.Invoke(document.TbConnection, null);   
                            }
				        }
			
						// For example, CurrentVersion 5 and LatestVersion 7 run the data model
						// update; equal versions go straight to the reopen.
						if (document.CurrentVersion < document.LatestVersion)
						{
							// perform the database update
							var handler = DataModelFactory.GetInstance(document.TbConnection).CreateDataModelHandler();
							handler.UpdateDocumentUser(document.TbConnection, statusSequence, observableLogger);
						}

						// close the database connection. If not, following updates will fail.
						document.TbConnection.Close();
						try
						{
							document.TbConnection.Open();
						}
						catch (OpenTBConnectionFailedException ex)
						{
							// Open failure is rethrown as StructureUpdateException carrying only
							// the safe form of the connection string.
							throw new StructureUpdateException(string.Format(IndustryModelSetup.Properties.Resources.UnableToOpenTBConnection, document.TbConnection.Identifier.SafeConnectionString), ex);
						}
                        // Second progress task for the document; meta tables are then reloaded on
                        // the reopened connection before feature rules and plug-ins run.
                        statusSequence.NextTask();
                        document.TbConnection.LoadMetaTables(true);

						// perform the structure update
						SimpleStructure.UpdateInfoMessageEvent += DocumentStructure_UpdateInfoMessageEvent;
						var instance = new FeatureRulePlugInHandler(document.TbConnection, null);
						instance.LoadAndStartFeatureRules();
						using (var pluginhandler = new UpdatePlugInHandler(document.TbConnection, null))
						{
							pluginhandler.PerformUpdate(statusSequence, PlugIn_BeforeVersionUpdating, PlugIn_BeforePlugInUpdateStarted);
						}

						// A cancel seen here leaves the document uncounted as successful and ends
						// the loop; the result becomes Cancelled unless errors were logged.
						if (statusSequence.CancelRequested)
						{
							abortUpdate = true;
							break;
						}

						AddLogMessage(IndustryModelSetup.Properties.Resources.Done, LogMessageType.Log);
						successfulUpdatedCount++;
					} // inner try
					catch (IndustryModelException ex)
					{
						AddErrorLogMessage(ex.Message);
						errorUpdatedCount++;
						document.TbConnection.Dispose();
					} // inner catch
					finally
					{
						SimpleStructure.UpdateInfoMessageEvent -= DocumentStructure_UpdateInfoMessageEvent;
					}
				}


			} // outer loop

			// normalize progress bar to 100%
			statusSequence.Value = statusSequence.Maximum;


			// Finally, log statistics
			SetLogFilePlaceholderValue("selectedConnection", dataObject.AdminConnectionIdentifier.SafeConnectionString);
			SetLogFilePlaceholderValue("selectedSystemUser", dataObject.SystemConnectionIdentifier.SafeConnectionString);
			SetLogFilePlaceholderValue("successfulUpdatedCount", successfulUpdatedCount.ToString());
			SetLogFilePlaceholderValue("errorUpdateCount", errorUpdatedCount.ToString());
			SetLogFilePlaceholderValue("details", details.ToString());
			SetLogFilePlaceholderValue("errors", errors.ToString());

			// Errors are checked before abortUpdate, so a run that both logged errors and was
			// cancelled returns Failed.
			if (errors.Length > 0)
			{
				return TaskResult.Failed;
			}
			if(abortUpdate)
			{
				return TaskResult.Cancelled;
			}
				return TaskResult.Success;

		}	// performAutomaticTask

		/// <summary>
		/// Error-typed messages go to both details and errors; every other type goes to details
		/// only.
		/// </summary>
		private void DocumentStructure_UpdateInfoMessageEvent(object sender, UpdateInfoMessageEventArgs m)
		{
			// the messages are labeled as error messages and should be showned in such
			if (m.Type == UpdateMessageType.Error)
			{
				AddErrorLogMessage(m.Message);
				return;
			}

			AddLogMessage(m.Message, LogMessageType.Log);
		}

		private void PlugIn_BeforeVersionUpdating(object sender, UpdateVersionEventArgs e)
		{
			// Builds the version-step line from the old and new version using the current culture.
			string title = string.Format(System.Globalization.CultureInfo.CurrentCulture, Autodesk.Map.IM.Update.Properties.Resources.msgTo2, e.OldVersion, e.NewVersion);

			AddLogMessage(title, LogMessageType.Log);
		}
		
		private void PlugIn_BeforePlugInUpdateStarted(object sender, BeforePlugInUpdateStartedEventArgs args)
		{
			AddLogMessage(args.Message, LogMessageType.Log);
		}

		[NotNull]
		public override string LogFileName
		{
			get { return IndustryModelSetup.Properties.Resources.DocumentUpdateLogFileName; }
		}

		[NotNull]
		public override string LogFileTemplate
		{
			get { return IndustryModelSetup.Properties.Resources.DocumentUpdateLogTemplate; }
		}

		/// <summary>
		/// Overriding the virtual method means any AddLogMessage call on this page also lands in
		/// details.
		/// </summary>
		protected override void AddLogMessage(string text, LogMessageType type)
		{
			base.AddLogMessage(text, type);

			details.AppendLine(text);
		}

		/// <summary>
		/// Calls base.AddLogMessage directly so the text is not appended twice; the prefix is added
		/// only to the builders, not to the on-screen message.
		/// </summary>
		private void AddErrorLogMessage(string text)
		{
			var preFix = IndustryModelSetup.Properties.Resources.ErrorLinePrefix;

			base.AddLogMessage(text, LogMessageType.Error);

			text = preFix + " " + text;
			details.AppendLine(text);
			errors.AppendLine(text);
		}
	}
}
