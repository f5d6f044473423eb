/*
 * Declares an admin tab page tied to a document, with a first-activation hook.
 */
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Modules.Electric.Common.Forms
{
	internal interface IElectricExplorerAdminTabPage
	{
		Document Document { get; }

		void ActivateFirstTime();
	}
}
