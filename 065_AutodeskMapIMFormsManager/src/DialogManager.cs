/*
 * Form manager for this namespace; it passes the document to the base DialogManager and adds
 * nothing.
 */
namespace Autodesk.Map.IM.Forms.Manager {
	using Autodesk.Map.IM.DataModel;
	using Autodesk.Map.IM.Forms;
	using System.Windows.Forms;

	/// <summary>
	/// The dialog manager/form manager.
	/// </summary>
	public class DialogManager : Autodesk.Map.IM.Forms.DialogManager {
		public DialogManager(Autodesk.Map.IM.Forms.Document document) : base(document) {
		}
	}
}
