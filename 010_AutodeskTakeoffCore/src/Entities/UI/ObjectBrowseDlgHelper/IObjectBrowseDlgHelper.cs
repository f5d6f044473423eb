/*
 * Contract a helper implements to fill an ObjectBrowseDlg and to decide, for each takeoff item,
 * whether it may be added or is unselectable.
 */
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Utilities.Diagnostics;

namespace Autodesk.Takeoff.Core.Entities.UI.ObjectBrowseDlgHelper
{
	internal interface IObjectBrowseDlgHelper
	{
		// Methods
		void Populate(ObjectBrowseDlg dlg);
		bool CanAddItem(ITakeoffItem item);
		bool IsUnselectable(ITakeoffItem item);
	}
}
