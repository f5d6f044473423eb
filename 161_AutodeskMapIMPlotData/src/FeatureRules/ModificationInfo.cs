/*
 * Holds what a feature edit changes: whether it is a geometry or an attribute edit, plus the new
 * insertion point, scale, scale definition and orientation that callers assign after construction.
 */
namespace Autodesk.Map.IM.Plot.Data.FeatureRules {
	using Autodesk.Map.IM.Graphic;

	internal class ModificationInfo {
		private bool geometryEdit;
		private bool attributeEdit;
		private Point newInsertionPoint;
		private Scale newScale;
		/// <summary>
		/// This stays 0 until it is set, so an unset orientation looks the same as a real zero.
		/// </summary>
		private double newOrientation;
		private IPlotScaleDef newScaleDef;

		/// <summary>
		/// Exactly one of the two flags is true, and neither can change later because neither
		/// property has a setter.
		/// </summary>
		internal ModificationInfo(bool isGeomEdit) {
			geometryEdit = isGeomEdit;
			attributeEdit = !isGeomEdit;
		}

		internal bool IsGeometryEdit {
			get {
				return (geometryEdit);
			}
		}

		internal bool IsAttributeEdit {
			get {
				return (attributeEdit);
			}
		}

		internal Point NewInsertionPoint {
			get {
				return (newInsertionPoint);
			}

			set {
				newInsertionPoint = value;
			}
		}

		internal Scale NewScale {
			get {
				return (newScale);
			}

			set {
				newScale = value;
			}
		}

		internal IPlotScaleDef NewPlotScaleDef {
			get {
				return (newScaleDef);
			}

			set {
				newScaleDef = value;
			}
		}

		internal double NewOrientation {
			get {
				return (newOrientation);
			}

			set {
				newOrientation = value;
			}
		}
	}
}
