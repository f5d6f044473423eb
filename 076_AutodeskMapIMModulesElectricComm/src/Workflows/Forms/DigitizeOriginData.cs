using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{
	/// <summary>
	/// Context object created to digitize origin point.
	/// </summary>
#if WEB_CONTROLS
	[WorkflowDataControl(typeof(DigitizeOriginCtrlDesktop), typeof(DigitizeOriginCtrlWeb))]
#else
	// the web half stays out: it names web-label and image members of another version (ImageNames, Label.TextAlignHorizontal)
	[WorkflowDataControl(typeof(DigitizeOriginCtrlDesktop), null)]
#endif
	public class DigitizeOriginData : WorkflowData
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="support">WorkflowSupport object.</param>
		/// <param name="key">Workflow Key.</param>
		/// <param name="settingsThema">Settings thema.</param>
		/// <param name="settingsKey"> settings key.</param>
		/// <param name="originFeatureClass">Feature class for Origin Point.</param>
		public DigitizeOriginData(WorkflowSupport support, string key, string settingsThema, string settingsKey, FeatureClass originFeatureClass)
			: base(support, key, settingsThema, settingsKey)
		{
			// The origin feature class is required because digitizing uses it.
			if (originFeatureClass == null)
			{
				throw new ArgumentNullException("originFeatureClass");
			}
			FeatureClass = originFeatureClass;
			isReadonly = false;
		}

		/// <summary>
		/// Gets the origin Feature class.
		/// </summary>          
		public FeatureClass FeatureClass { get; private set; }

		private Feature origin;
		/// <summary>
		/// Gets or sets the origin point.
		/// </summary>		          
		public Feature OriginPoint
		{
			get
			{
				return origin;
			}
			set
			{
				origin = value;
				// Raised on every assignment, including the same feature or null.
				OnDataChanged();
			}
		}

		private bool isReadonly;
		/// <summary>
		/// To disable the digitize button for view operation.
		/// </summary>
		public bool Readonly
		{
			get
			{
				return (isReadonly);
			}
			set
			{
				// Raised only when the value actually changes.
				if (isReadonly != value)
				{
					isReadonly = value;
					OnDataChanged();
				}
			}
		}

		/// <summary>
		/// Provides the indication whether the workflow data has been completed.
		/// </summary>
		public override bool DataComplete
		{
			get
			{
				// Complete only with an origin whose geometry is a point; null counts as
				// incomplete.
				return origin != null && origin.Geometry is Point ? true : false;
			}
		}

		/// <summary>
		/// Don't need to save
		/// </summary>
		public override void RetrieveSettings()
		{
		}

		/// <summary>
		/// Don't need to save
		/// </summary>
		public override void SaveSettings()
		{
		}
	}
}
