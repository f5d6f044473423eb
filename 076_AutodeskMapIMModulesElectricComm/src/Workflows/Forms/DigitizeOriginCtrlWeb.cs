/*
 * Web counterpart of the origin panel, with the same digitize-or-move behaviour, except that the
 * button click hands the work to an application interaction callback instead of running it
 * directly. Moving reassigns OriginPoint, so every change reaches the label through the
 * DataChanged handler. The updated controls are flagged ManagedByServer.
 */
using System;
using System.ComponentModel;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Workflows.Forms;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{
	/// <summary>
	///  Web control to digitize origin point. Web Specific.
	/// </summary>
	internal class DigitizeOriginCtrlWeb : WorkflowUserControlWeb
	{
		private DigitizeOriginData contextData;
		private IElectricHelper helper;

		[NotNull]
		private IElectricHelper ElectricHelper
		{
			get
			{
				// Resolved from the connection on first use and cached.
				if (helper == null)
				{
					helper = Document.Connection.GetElectricHelper();
				}
				return helper;
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="workflowData">Context object.</param>
		public DigitizeOriginCtrlWeb(DigitizeOriginData workflowData)
			: base(workflowData)
		{
			InitializeComponent();
			contextData = workflowData;
			contextData.DataChanged += new WorkflowData.DataChangedDelegate(contextData_DataChanged);
			buttonDigitize.Click += new EventHandler(buttonDigitize_Click);
			// The button is disabled while the data is read-only.
			buttonDigitize.Enabled = !contextData.Readonly;
			// Update Origin Point.
			UpdateOriginPointLocation();
		}

		// Context object changed.
		private void contextData_DataChanged(WorkflowData data, EventArgs e)
		{
			buttonDigitize.Enabled = !contextData.Readonly;
			buttonDigitize.ManagedByServer = true;
			// Update Origin Point.
			UpdateOriginPointLocation();
		}

		// Initiate the operator to digitize the origin point.
		private void buttonDigitize_Click(object sender, EventArgs e)
		{
			// Digitizing and moving run in Origin_Interaction, which is passed to
			// Application.Interaction, not inside this handler.
			Application.Interaction(Origin_Interaction);
		}

		// AppServer/web: call back to digitize the origin point when the digitize button clicked.
		private void Origin_Interaction(object sender, InteractionEventArgs e)
		{
			if (contextData.OriginPoint != null)
			{
				// Reassigning the returned feature raises DataChanged even though it is the same
				// object, and that handler redraws the coordinates.
				contextData.OriginPoint = MoveFeature(contextData.OriginPoint);
				return;
			}
			FeatureClass fc = contextData.FeatureClass;
			FeatureList fl = Document.Map.DigitizeFeatures(fc, fc.Type, Resources.DigitizeOriginPoint, null, true);
			if (fl != null && fl.Count > 0)
			{
				// Only the first digitized feature becomes the origin.
				contextData.OriginPoint = fl[0];
			}
		}

		private Feature MoveFeature(Feature feature)
		{
			// Returns the same feature object in every case; its geometry is replaced only when a
			// point is picked.
			if (feature.Geometry is Point)
			{
				using (contextData.Document.Map.InitiateDrawBurst())
				{
					Point p = contextData.WorkflowSupport.Document.Map.GetPoint(Resources.PromptMoveFeature);
					if (p != null)
					{
						feature.Geometry = p;
						try
						{
							// Unlike the desktop control, the label is not refreshed here; the
							// caller's reassignment of OriginPoint does that.
							feature.FeatureClass.UpdateFeature(feature);
						}
						catch (System.Exception ex)
						{

							// Rethrows unless the module's handler accepts the exception.
							if (!ex.HandleException(contextData.Document, Resources.ModuleName, ElectricHelper.CustomExceptionHandler))
								throw;
						}
					}
				}
			}
			// Update Origin Point.
			return feature;
		}

		/// <summary>
		/// Update the Origin Point on the dialog.
		/// </summary>
		private void UpdateOriginPointLocation()
		{
			Feature point = contextData.OriginPoint;
			if (point == null)
			{
				labelCoord.Text = Resources.NullLocation;
			}
			else
			{
				Point p = (Point)point.Geometry;
				labelCoord.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:F4}/{1:F4}", p.X, p.Y);
			}
			// Set after both the empty case and the coordinate case.
			labelCoord.ManagedByServer = true;
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DigitizeOriginCtrlWeb));
			this.labelTitle = new Autodesk.Map.IM.Forms.Label();
			this.labelCoord = new Autodesk.Map.IM.Forms.Label();
			this.buttonDigitize = new Button();
			// 
			// labelTitle
			// 
			resources.ApplyResources(this.labelTitle, "labelTitle");
			// 
			// labelCoord
			// 
			resources.ApplyResources(this.labelCoord, "labelCoord");
			this.labelCoord.TextAlignHorizontal = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// buttonDigitize
			// 
			resources.ApplyResources(this.buttonDigitize, "buttonDigitize");
			// 
			// DigitizeOriginCtrlWeb
			// 
			this.ContainerName = "buttonDigitize";
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.labelCoord);
			this.Controls.Add(this.buttonDigitize);
			resources.ApplyResources(this, "$this");
		}

		private Autodesk.Map.IM.Forms.Label labelTitle;
		private Autodesk.Map.IM.Forms.Label labelCoord;
		private Button buttonDigitize;
		#endregion
	}
}
