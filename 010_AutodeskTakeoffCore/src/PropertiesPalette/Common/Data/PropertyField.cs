/*
 * Names six property fields, Name through OverideNativeValue, numbered 0 to 5 in order.
 */
using Autodesk.Takeoff.Common.Data;

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.Takeoff.Core.PropertiesPalette.Common.Data
{
	public enum PropertyField
	{
		Name,
		Value,
		Category,
		NativeValue,
		NativeUnits,
		OverideNativeValue
	}
}
