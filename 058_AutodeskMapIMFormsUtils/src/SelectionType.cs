/*
 * Names three selection shapes: rectangle, polygon and point.
 */
namespace Autodesk.Map.IM.Forms.Utils
{
	public enum SelectionType
	{
		Rectangle,
		Polygon,
		Point
	}
}
