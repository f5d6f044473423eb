using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Utilities.App.FeatureExplorer;

namespace Autodesk.Map.IM.Workflows.Forms {
	/// <summary>
	/// Data class for a feature explorer control.
	/// </summary>
	/// <remarks>
	/// Internal members/methods are ensured to be accessible by the user control. 
	/// To give outside classes an access to these members and methods, their accessbility can easily 
	/// be raised by modifying the keyword 'internal' to 'public'.
	/// </remarks>
	[WorkflowUserControl(typeof(FeatureExplorerControlDesktop), typeof(FeatureExplorerControlWeb))]
	public abstract class FeatureExplorerCommonData : WorkflowData {
		/// <summary>
		/// Feature explorer steps pass no settings thema or key, so these steps keep no settings.
		/// </summary>
		protected FeatureExplorerCommonData(WorkflowSupport workflowSupport, string key, string settingsThema, string settingsKey)
			: base(workflowSupport, key, settingsThema, settingsKey) {
		}

		#region Public properties
		/// <summary>
		/// Both the desktop and web controls call InitTree on this controller and look up its
		/// highlight action.
		/// </summary>
		public abstract AbstractFeatureExplorerController Controller { get; }

		/// <summary>
		/// When true, the control runs the highlight action on the first tree node once the tree is
		/// built.
		/// </summary>
		public bool AutoHighlight {
			get {
				return _autoHighlight;
			}
			set {
				_autoHighlight = value;
			}
		}
		#endregion

		#region Private members
		private bool _autoHighlight;
		#endregion
	}
}
