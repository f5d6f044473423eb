/*
 * Wraps a feature and exposes its geometry through GeomFeature, which by default is the wrapped
 * feature itself but can be overridden to return another feature. Geometry, FIDGeom, Tolerance and
 * Dimensions all read through GeomFeature or its class. When GeomFeature yields null, Geometry
 * reads as null while the other geometry members throw FeatureItemHasNoGeometryFeatureException.
 * Permission checks combine the item's own class with the geometry class.
 */
using System.Diagnostics;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.Common.API {
    [DebuggerDisplay(@"Fid = {FID}, GeomFid = {GeomFeature.FID}")]
    public abstract class GeometryFeatureItem : FeatureItem, IGeometryFeatureItem {

        public const string ATTRIBUTE_GEOM = "GEOM";

        internal GeometryFeatureItem() {
        }

        protected GeometryFeatureItem([NotNull] Feature feature)
            : base(feature) {
        }

        /// <summary>
        /// False both when there is no geometry feature and when it carries no geometry, since
        /// Geometry returns null in either case.
        /// </summary>
        public virtual bool HasGeometry {
            get {
                return (Geometry != null);
            }
        }

        /// <summary>
        /// Reads the geometry feature's class, so like Dimensions it throws through
        /// GeomFeatureClass when GeomFeature is null.
        /// </summary>
        public virtual double Tolerance {
            get {
                return GeomFeatureClass.Tolerance;
            }
        }

        public virtual int Dimensions {
            get {
                return GeomFeatureClass.Dimensions;
            }
        }

        [CanBeNull]
        public virtual Geometry Geometry {
            get {
                if (GeomFeature == null)
                {
                    return null;
                }
             
	            return GeomFeature.Geometry;
            }
            // Unlike the getter, which yields null, assigning without a geometry feature throws
            // rather than discarding the value.
            set {
                if (GeomFeature == null) {
                    throw new FeatureItemHasNoGeometryFeatureException(this);
                }
                GeomFeature.Geometry = value;
            }
        }

        /// <summary>
        /// Id of the feature that holds the geometry, which is the wrapped feature unless
        /// GeomFeature is overridden.
        /// </summary>
        public long FIDGeom {
            get {
                if (GeomFeature == null) {
                    throw new FeatureItemHasNoGeometryFeatureException(this);
                }
                return GeomFeature.FID;
            }
        }

        [NotNull]
        public Autodesk.Map.IM.Data.FeatureClass GeomFeatureClass
        {
            get {
                if (GeomFeature == null) {
                    throw new FeatureItemHasNoGeometryFeatureException(this);
                }
                return GeomFeature.FeatureClass;
            }
        }
		
        /// <summary>
        /// Every geometry member above goes through this property, so an override that returns a
        /// separate feature redirects all of them at once.
        /// </summary>
        [NotNull]
        public virtual Feature GeomFeature {
            get {
                return Feature;
            }
        }

        /// <summary>
        /// Empty hook that does nothing unless overridden.
        /// </summary>
        public virtual void LoadGeometry() { }

        /// <summary>
        /// The geometry feature class is checked as well only when it differs from the item's own class.
        /// A geometry class equal to the item's own class is already covered by the base check.
        /// </summary>
        public override bool IsDatabaseOperationAllowed(params PrivilegeType[] operations) {
            bool isOperationAllowed = base.IsDatabaseOperationAllowed(operations);
            if (isOperationAllowed && !FeatureClass.Equals(GeomFeatureClass)) {
                // Reached only after the base check passed, so the result becomes exactly the
                // geometry class's answer: base true and geometry class false gives false.
                isOperationAllowed &= GeomFeatureClass.IsDatabaseOperationAllowed(operations);
            }
            return isOperationAllowed;
        }
    }
}
