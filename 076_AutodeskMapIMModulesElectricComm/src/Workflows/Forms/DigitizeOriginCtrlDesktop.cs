/*
 * Desktop panel that shows the origin point's X/Y and lets the user digitize a new origin or move
 * the existing one. It subscribes to the DigitizeOriginData's DataChanged, so any change to the
 * origin or the read-only flag refreshes the button state and the coordinate label. Register in
 * the constructor is paired with Unregister in Dispose.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{
	/// <summary>
	///  Desktop control to digitize origin point. Desktop Specific.
	/// </summary>
	internal class DigitizeOriginCtrlDesktop : WorkflowUserControlDesktop
	{
		[NotNull]
		private IElectricHelper ElectricHelper
		{
			get
			{
				// Fetched from the connection on first use and reused afterwards.
				if (helper == null)
				{
					helper = Document.Connection.GetElectricHelper();
				}
				return helper;
			}
		}

		protected override void RefreshForTheme()
		{
			base.RefreshForTheme();
			buttonDigitize.SetThemeColor();
		}

		private DigitizeOriginData contextData;
		private IElectricHelper helper;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="workflowData">Context object.</param>
		public DigitizeOriginCtrlDesktop(DigitizeOriginData workflowData)
			: base(workflowData)
		{
			// The controls must exist before the label is filled and the button is wired.
			InitializeComponent();
			contextData = workflowData;
			UpdateOriginPointLocation();
			buttonDigitize.Enabled = !contextData.Readonly;
			buttonDigitize.Click += new EventHandler(buttonDigitize_Click);
			contextData.DataChanged += new WorkflowData.DataChangedDelegate(contextData_DataChanged);
			Register();
		}

		// Context object changed.
		private void contextData_DataChanged(WorkflowData data, EventArgs e)
		{
			buttonDigitize.Enabled = !contextData.Readonly;
			UpdateOriginPointLocation();
		}

		// Initiate the operator to digitize the origin point.
		private void buttonDigitize_Click(object sender, EventArgs e)
		{
			// An existing origin is moved in place instead of a second one being digitized.
			if (contextData.OriginPoint != null)
			{
				MoveFeature(contextData.OriginPoint);
				return;
			}
			FeatureClass fc = contextData.FeatureClass;
			FeatureList fl = Document.Map.DigitizeFeatures(fc, fc.Type, Resources.DigitizeOriginPoint, null, true);
			if (fl != null && fl.Count > 0)
			{
				// Only the first digitized feature is kept; assigning it raises DataChanged, which
				// refreshes the label.
				contextData.OriginPoint = fl[0];
			}
		}

		private void MoveFeature(Feature feature)
		{
			// Features whose geometry is not a Point are left untouched.
			if (feature.Geometry is Point)
			{
				using (contextData.Document.Map.InitiateDrawBurst())
				{
					Point p = contextData.WorkflowSupport.Document.Map.GetPoint(Resources.PromptMoveFeature);
					// A null point from the prompt leaves the feature unchanged.
					if (p != null)
					{
						feature.Geometry = p;
						try
						{
							// OriginPoint is not reassigned here, so no DataChanged fires; the
							// label is refreshed directly after the update succeeds.
							feature.FeatureClass.UpdateFeature(ref feature);
							// Update Origin Point.
							UpdateOriginPointLocation();
						}
						catch (System.Exception ex)
						{

							// Rethrows only when the module's handler does not take the exception.
							if (!ex.HandleException(contextData.Document, Resources.ModuleName, ElectricHelper.CustomExceptionHandler))
								throw;
						}
					}
				}
			}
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
				return;
			}
			Point p = (Point)point.Geometry;
			// Shows four decimals in the current culture; for example, X 1234.5 and Y 7.25 show as
			// 1234.5000/7.2500 with a period separator.
			labelCoord.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0:F4}/{1:F4}", p.X, p.Y);
		}

		/// <summary>
		/// Remove the registration of the control before closing
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Undoes the Register call made in the constructor.
				Unregister();
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DigitizeOriginCtrlDesktop));
			this.labelOrigin = new System.Windows.Forms.Label();
			this.labelCoord = new System.Windows.Forms.Label();
			this.buttonDigitize = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedButton();
			this.SuspendLayout();
			// 
			// labelOrigin
			// 
			resources.ApplyResources(this.labelOrigin, "labelOrigin");
			this.labelOrigin.Name = "labelOrigin";
			// 
			// labelCoord
			// 
			resources.ApplyResources(this.labelCoord, "labelCoord");
			this.labelCoord.Name = "labelCoord";
			// 
			// buttonDigitize
			// 
			resources.ApplyResources(this.buttonDigitize, "buttonDigitize");
			this.buttonDigitize.Name = "buttonDigitize";
			this.buttonDigitize.UseVisualStyleBackColor = true;
			// 
			// DigitizeOriginCtrlDesktop
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.buttonDigitize);
			this.Controls.Add(this.labelCoord);
			this.Controls.Add(this.labelOrigin);
			this.Name = "DigitizeOriginCtrlDesktop";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label labelOrigin;
		private System.Windows.Forms.Label labelCoord;
		private Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcMapThemedButton buttonDigitize;
		#endregion
	}
}
