/*
 * Pairs a selection type with a boundary type for a spatial operation; the default constructor
 * uses SelectionType.None and BoundaryType.Point, and both values can be set afterwards.
 */
namespace Autodesk.Gis.UI.ExpressionEditor
{
public class SpatialOperationDefinition
	{
		private SelectionType selectionType;
		private BoundaryType boundaryType;
		
		public SpatialOperationDefinition()
			{
			this.selectionType = SelectionType.None;
			this.boundaryType = BoundaryType.Point;
			}
		public SpatialOperationDefinition(SelectionType selectionType, BoundaryType boundaryType)
			{
			this.selectionType = selectionType;
			this.boundaryType  = boundaryType;
			}

		public virtual SelectionType SelectionType
			{
			get{ return this.selectionType;}
			set{ this.selectionType = value;}
			}
		public virtual BoundaryType BoundaryType
			{
			get{ return this.boundaryType;}
			set{ this.boundaryType = value;}
			}
		}
}
