/*
 * Hosts a feature explorer user control in a document fly-in and ties it to a
 * JobExplorerController. The fly-in is available only when the document's connection has jobs
 * enabled. PreLoad subscribes to the document's FlyInInit only when the fly-in is available, and
 * that handler is the one place that creates the controller. After that, mode changes drive the
 * controller: hiding suspends it, and showing it as a fly-in or window resumes it and refreshes
 * the tree. Mode changes must be made on the UI thread.
 */
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.JobManager.JobExplorer.Controller;
using Autodesk.Map.IM.JobManager.Properties;
using System;

namespace Autodesk.Map.IM.JobManager.JobExplorer.Desktop
{
	/// <summary>
	/// Flyin displaying job explorer
	/// </summary>
	public class JobExplorerFlyIn : DocumentFlyIn
	{
		private JobExplorerController controller;

		private FeatureExplorerUserControl featureExplorerUserControl;

		/// <summary>
		/// Constructor
		/// </summary>
		public JobExplorerFlyIn()
		{
			this.InitializeComponent();
			base.PreLoad += this.JobExplorerFlyIn_PreLoad;
			this.Text = Resources.JEFlyInName;
		}

		/// <summary>
		/// Determines if the flyin is available (if jobs are activated only)
		/// </summary>
		public override bool IsAvailable
		{
			get
			{
				return base.IsAvailable && base.Document.Connection.IsJobEnabled;
			}
		}

		/// <summary>
		/// Category
		/// </summary>
		/// <returns>Return Category</returns>
		public override DocumentFlyInCategory Category()
		{
			return DocumentFlyInCategory.AddOn;
		}

		/// <summary>
		/// The label for the picture control
		/// </summary>
		/// <returns>Return the file path and image ressource name for the file to display in the panel preview</returns>
		public override string PictureFile()
		{
			return "JobExplorer";
		}

		/// <summary>
		/// Show or hide the flyin
		/// </summary>
		public override FlyInMode FlyInMode
		{
			get
			{
				return base.FlyInMode;
			}
			set
			{
				// A call from a non-UI thread throws instead of being marshalled.
				if (this.InvokeRequired)
				{
					throw new InvalidOperationException();
				}
				// Setting the current mode again does nothing, so the tree is not refreshed twice.
				if (value != FlyInMode)
				{
					base.FlyInMode = value;
					if (value != FlyInMode.Hidden)
					{
						if (value == FlyInMode.FlyIn || value == FlyInMode.Window)
						{
							// The controller is null until Document_FlyInInit runs. Until then,
							// only the base mode changes, and the initial suspended state is taken
							// from the mode at init time.
							if (controller != null)
							{
								controller.Suspended = false;
								controller.RefreshTreeIfNecessary();
							}
						}
					}
					else if (controller != null)
					{
						controller.Suspended = true;
					}
				}
			}
		}

		/// <summary>
		/// Hide the flyin
		/// </summary>
		public void HideFlyIn()
		{
			if (this.InvokeRequired)
			{
				throw new InvalidOperationException();
			}
			if (FlyInMode != FlyInMode.Hidden)
			{
				FlyInMode = FlyInMode.Hidden;
			}
		}

		private void JobExplorerFlyIn_PreLoad(object sender, EventArgs e)
		{
			// When the fly-in is unavailable, the controller is never created, and the mode setter
			// skips all controller work.
			if (IsAvailable)
			{
				base.Document.FlyInInit += this.Document_FlyInInit;
			}
		}

		private void Document_FlyInInit(object sender, EventArgs e)
		{
			// The zoom-on-click button is turned on at design time and hidden here unless the
			// standalone client is running.
			if (Product.ClientStandalone != ProductInfo.CurrentlyRunning)
			{
				featureExplorerUserControl.ShowZoomOnClickButton = false;
			}
			controller = new JobExplorerController(base.Document, featureExplorerUserControl);
			// This matches the new controller's suspended state to the mode at creation time. Any
			// other mode leaves the state the constructor set.
			switch (FlyInMode)
			{
			case FlyInMode.Hidden:
				controller.Suspended = true;
				break;
			case FlyInMode.FlyIn:
			case FlyInMode.Window:
				controller.Suspended = false;
				break;
			}
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobExplorerFlyIn));
			featureExplorerUserControl = new FeatureExplorerUserControl(true);
			SuspendLayout();
			resources.ApplyResources(featureExplorerUserControl, "featureExplorerUserControl");
			featureExplorerUserControl.Controller = null;
			featureExplorerUserControl.Name = "featureExplorerUserControl";
			featureExplorerUserControl.ShowZoomOnClickButton = true;
			resources.ApplyResources(this, "$this");
			base.Controls.Add(featureExplorerUserControl);
			base.FlyInHeight = 289;
			base.Name = "JobExplorerFlyIn";
			ResumeLayout(false);
		}
	}
}
