/*
 * Names three columns, Name, Formula and Unit, valued 0, 1 and 2.
 */
namespace Autodesk.Takeoff.Core.Entities.UI
{
	internal enum ColumIdentify
	{
		Name,
		Formula,
		Unit
	}
}
