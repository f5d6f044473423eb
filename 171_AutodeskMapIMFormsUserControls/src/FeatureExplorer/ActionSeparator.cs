namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer {
	/// <summary>
	/// A representation of an action separator. 
	/// </summary>
	public class ActionSeparator : Action {

		#region constructors

		/// <summary>
		/// Creates a new action separator with the specified action ID.
		/// </summary>
		/// <param name="id">ID of the action separator.</param>
		public ActionSeparator(string id) : base(id, "-", null, true, true, true) { }

		#endregion
	}
}
