using System;

namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer {
	/// <summary>
	/// Can be used to the group <see cref="Action"/> in a context menu
	/// </summary>
	public class ActionGroup {

		string text;
		/// <summary>
		/// Instantiate a new <see cref="ActionGroup"/>
		/// </summary>
		/// <param name="text">The header text as displayed of this particular group</param>
		public ActionGroup(string text) {
			// The text is taken as given, and null is allowed.
			this.text = text;
		}

		/// <summary>
		/// The header text of the gorup
		/// </summary>
		public string Text { get { return this.text; } }

	}
}
