using System;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.CommandRegistry.API;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.DataChecker.Web;
using wfm = System.Windows.Forms;

namespace Autodesk.Map.IM.DataChecker
{
	/// <summary>This is an example for a document plugin</summary>
	/// <remarks>
	/// Each document can have a plugin. A plugin provides additional functionality (menus, special dialogs, etc.).
	/// All plugin classes which derive directly or indirectly from the Autodesk.Map.IM.Forms.DocumentPlugIn class will be
	/// searched in all installed plugins, when the document is opened.
	/// </remarks>
	public class DocumentPlugIn : Autodesk.Map.IM.Forms.DocumentPlugIn
	{
		private DataChecker dataChecker;

		/// <summary>ToolBarButton for the data checking</summary>
		protected ToolBarButton dataCheckerToolbarButton = new ToolBarButton();
		private MenuItem dataCheckerMenuItem = new MenuItem();

		/// <summary>Constructor of the DocumentPlugIn</summary>
		public DocumentPlugIn()
		{
			InitMenus += new MenusEventHandler(DocumentPlugIn_InitMenus);
			InitToolBars += new ToolBarsEventHandler(DocumentPlugIn_InitToolBars);
			Load += new EventHandler(DocumentPlugIn_Load);
			Unload += DocumentPlugIn_Unload;
		}

		private void DocumentPlugIn_InitToolBars(object sender, ToolBarsEventArgs e)
		{
			// The same button instance goes on the Properties toolbar and, in the Flex web viewer,
			// also on the Flex toolbar, so both share one Click handler.
			e.ToolBars.Item(DocumentToolbarType.Main).Buttons.Add(dataCheckerToolbarButton, "DataChecker", Properties.Resources.ToolbarButtonCaption);
			if (Product.Web == ProductInfo.CurrentlyRunning && Application.Web.WebViewerType == WebViewerType.Fusion)
			{
				ToolBar tbFlex = e.ToolBars.Item(DocumentToolbarType.FusionCommon);
				tbFlex.Buttons.Add(dataCheckerToolbarButton, "DataChecker", Properties.Resources.ToolbarButtonCaption);
			}
			// The handler is attached once, after all Adds, so a click on either toolbar runs the
			// checks once.
			dataCheckerToolbarButton.Click += new EventHandler(dataCheckerToolbarButton_Click);
		}

		private void DocumentPlugIn_InitMenus(object sender, MenusEventArgs e)
		{
			e.Menus.Item(DocumentContextMenuType.Document).MenuItems.Add(dataCheckerMenuItem, Properties.Resources.DocumentMenuItem);
			dataCheckerMenuItem.Click += new MenuItemClickEventHandler(dataCheckerMenuItem_Click);

			// The checker is obtained here rather than in Load, so the toolbar, menu and command
			// handlers rely on menus having been initialized first.
			dataChecker = DataChecker.GetInstance(this.Document);
		}

		private void DocumentPlugIn_Load(object sender, EventArgs e)
		{
			ICommandRegistry commandRegistry = Document.ApplicationObject.Services.GetService(typeof(ICommandRegistry)) as ICommandRegistry;
			if (commandRegistry == null)
				throw new InvalidOperationException("No CommandRegistry service found");
			// The command is keyed by name and document name, so Unload must pass the same pair to
			// remove it.
			commandRegistry.Register("TBDATACHECK", Document.Name, new CommandExecute(DataCheckCommand));

			if (Product.Web == ProductInfo.CurrentlyRunning)
			{
				Document.Connection.JobStateChanging += connection_JobStateChanging_Web;
				Document.Connection.Jobs.JobTopicStateChanging += JobTopics_JobTopicStateChanging_Web;
			}
			else
			{
				Document.Connection.JobStateChanging += connection_JobStateChanging_Desktop;
				Document.Connection.Jobs.JobTopicStateChanging += JobTopics_JobTopicStateChanging_Desktop;
			}
		}

		private void DocumentPlugIn_Unload(object sender, EventArgs e)
		{
			ICommandRegistry commandRegistry = Document.ApplicationObject.Services.GetService(typeof(ICommandRegistry)) as ICommandRegistry;
			if (commandRegistry == null)
				throw new InvalidOperationException("No CommandRegistry service found");
			commandRegistry.Unregister("TBDATACHECK", Document.Name);

			Document.Connection.JobStateChanging -= connection_JobStateChanging_Web;
			Document.Connection.JobStateChanging -= connection_JobStateChanging_Desktop;
			Document.Connection.Jobs.JobTopicStateChanging -= JobTopics_JobTopicStateChanging_Web;
			Document.Connection.Jobs.JobTopicStateChanging -= JobTopics_JobTopicStateChanging_Desktop;

			if (dataCheckerToolbarButton != null)
			{
				// Removing a new delegate instance works because delegates compare equal by target
				// and method.
				dataCheckerToolbarButton.Click -= new EventHandler(dataCheckerToolbarButton_Click);
			}

			if (dataCheckerMenuItem != null)
			{
				dataCheckerMenuItem.Click -= new MenuItemClickEventHandler(dataCheckerMenuItem_Click);
			}
		}

		private void dataCheckerMenuItem_Click(object sender, MenuItemClickEventArgs e)
		{
			// The menu path refuses to run in admin preview and shows a message instead.
			if (Document.IsAdminPreview)
			{
				Application.MessageBox(Properties.Resources.NoRealFunctionForAdminPreview);
				return;
			}

			dataChecker.ExecuteInteractiveChecks();
		}

		private void dataCheckerToolbarButton_Click(object sender, EventArgs e)
		{
			dataChecker.ExecuteInteractiveChecks();
		}

		/// <summary>Event for job state changes on the web  </summary>
		private void connection_JobStateChanging_Web(object sender, JobStateCancelEventArgs e)
		{
			if (ShouldCheckBeTriggered(e.Job.JobTopics, e.NewState) && Application.ConfirmBox(Properties.Resources.PromptJobStateChanged, Properties.Resources.MessageBoxTitle))
			{
				dataChecker.ExecuteJobStateChangedChecks(e);
			}
		}

		private void JobTopics_JobTopicStateChanging_Web(object sender, JobTopicStateCancelEventArgs e)
		{
			// The confirm box is last in the short-circuit chain, so the user is only asked when
			// the flag and the transition test both allow a check.
			if (!e.TopicsJobEventFired  && ShouldCheckBeTriggered(e.JobTopic, Document.Connection.JobStates[e.NewJobTopicState.JobStateID]) && Application.ConfirmBox(Properties.Resources.PromptJobStateChanged, Properties.Resources.MessageBoxTitle))
			{
				dataChecker.ExecuteJobTopicStateChangedChecks(e);
			}
		}

		private void JobTopics_JobTopicStateChanging_Desktop(object sender, JobTopicStateCancelEventArgs e)
		{
			// The desktop variant asks through a Windows Forms Yes/No box, and only Yes runs the
			// checks.
			if (!e.TopicsJobEventFired  && ShouldCheckBeTriggered(e.JobTopic, Document.Connection.JobStates[e.NewJobTopicState.JobStateID]) && wfm.MessageBox.Show(Properties.Resources.PromptJobStateChanged, 
							Properties.Resources.MessageBoxTitle, wfm.MessageBoxButtons.YesNo) == wfm.DialogResult.Yes)
			{
				dataChecker.ExecuteJobTopicStateChangedChecks(e);
			}
		}

		/// <summary>Event for job state changes on the desktop </summary>
		private void connection_JobStateChanging_Desktop(object sender, JobStateCancelEventArgs e)
		{
			if (ShouldCheckBeTriggered(e.Job.JobTopics, e.NewState) && wfm.MessageBox.Show(Properties.Resources.PromptJobStateChanged,
				Properties.Resources.MessageBoxTitle, wfm.MessageBoxButtons.YesNo) == wfm.DialogResult.Yes)
			{
				dataChecker.ExecuteJobStateChangedChecks(e);
			}
		}

		/// <summary>Method to call the data checks via command registry</summary>
		public void DataCheckCommand(params object[] args)
		{
			dataChecker.ExecuteInteractiveChecks();
		}

		/// <summary>Method to check if at least one job topic has a state transition for topics that should cause the execution of data checks</summary>
		private bool ShouldCheckBeTriggered(JobTopicList jobTopics, JobState newState)
		{
			bool result = false;
			// The loop stops at the first topic that triggers, and an empty topic list returns
			// false.
			for (int i = 0; i < jobTopics.Count && !result; i++)
			{
				result |= ShouldCheckBeTriggered(jobTopics[i], newState);
			}
			return result;
		}

		/// <summary>Method to check if the job topic has a state transition for topics that should cause the execution of data checks</summary>
		private bool ShouldCheckBeTriggered(JobTopic jobTopic, JobState newState)
		{
			// The topic's current state must allow feature edits; otherwise no transition triggers
			// checks.
			bool jobTopicFeaturesEditable = jobTopic.CurrentJobState.FeaturesEditable;
			JobStateTransition jobStateTransition = jobTopic.GetJobStateTransition(newState);
			// A missing transition to newState gives null, which counts as no trigger; only type
			// 'M' with direction 'F' triggers.
			bool triggerCheck = jobStateTransition != null && jobStateTransition.Type == 'M' && jobStateTransition.Direction == 'F';
			return jobTopicFeaturesEditable && triggerCheck;
		}

		/// <summary>Returns true, if all needed licenses for using the data checker are available, otherwise false.</summary>
		/// <returns>Returns true, if all needed licenses for using the data checker are available, otherwise false.</returns>
		public override bool LicenseAvailable()
		{
			return base.LicenseAvailable();
		}
	}
}
