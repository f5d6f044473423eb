/*
 * Delegate for handlers that receive a sender and a PropertiesEventArgs, following the usual .NET
 * event shape.
 */
using Autodesk.Takeoff.Core.PropertiesPalette.Common.Data;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.Utils;

namespace Autodesk.Takeoff.Core.PropertiesPalette.Common.Control
{
	public delegate void PropertyDataEventHandler(object sender, PropertiesEventArgs e);
}
