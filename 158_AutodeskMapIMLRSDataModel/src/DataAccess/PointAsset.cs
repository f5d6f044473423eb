using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.LRS.API;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.PlaneGeometry;
using JetBrains.Annotations;
using Autodesk.Map.IM.Utilities;
using System.Linq;

namespace Autodesk.Map.IM.LRS.DataModel.DataAccess
{
    /// <summary>
    /// Class for managing a Point Asset.
    /// The Axis is expected to take part in an LRS-network.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [System.Diagnostics.DebuggerDisplay("FID: {FID.HasValue?FID.Value.ToString():\"No Attribute\", nq}, FIDGeom: {FIDGeom.HasValue?FIDGeom.Value.ToString():\"No Geom\", nq}, AxisFID: {AxisFID}, LRS: {LRS.Prefix} ")]
    public class PointAsset : Asset, IPointFeatureItem
    {
        internal PointAsset([NotNull] Feature feature)
            : base(feature)
        { }

        internal PointAsset([NotNull] UtilityFeature utilityFeature) : base(utilityFeature)
        { }

        [NotNull]
        public DoubleWithTolerance Measure
        {
            get { return AxisAsset.MeasureStart; }
            set
            {
                // A point asset occupies a single position on the axis, so start and end measure
                // are kept equal; setting only the start would turn it into a zero-length range
                // with mismatched ends.
                AxisAsset.MeasureStart = value;
                AxisAsset.MeasureEnd = value;
            }
        }

        public MathOrientation? Direction
        {
            get { return AxisAsset.DirectionStart; }
            set
            {
                // Start and end direction are kept identical for the same reason as the measure: a
                // point has one direction along the axis.
                AxisAsset.DirectionStart = value;
                AxisAsset.DirectionEnd = value;
            }
        }

        /// <summary>
        /// Attribute name "Z".
        /// </summary>
        public const string ATTRIBUTE_Z = "Z";

        /// <summary>
        /// Attribute name "ORIENTATION".
        /// </summary>
        public const string ATTRIBUTE_ORIENTATION = "ORIENTATION";

        /// <summary>
        /// Indicates geometry z value.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_Z)]
        public double? Z
        {
            get
            {
                // Z and Orientation are stored on the geometry feature, not the attribute feature,
                // so they need it to exist.
                if (GeomFeature == null)
                    throw new InvalidOperationException("Geometry feature not set");

                var zAttr = GeomFeature.Attributes.Get(ATTRIBUTE_Z);
                return zAttr.ValueNullableDouble;
            }

            set
            {
                if (GeomFeature == null)
                    throw new InvalidOperationException("Geometry feature not set");

                var zAttr = GeomFeature.Attributes.Get(ATTRIBUTE_Z);
                // A null Z is written as DBNull so the attribute is stored as empty rather than as
                // a boxed null.
                if (!value.HasValue)
                    zAttr.Value = DBNull.Value;
                else
                    zAttr.Value = value;
            }
        }

        /// <summary>
        /// Orientation in the Geometry feature. 
        /// This adjusts the geometry symbology's orientation so that zero orientation does not need to be handled explicitly by the symbol definition.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ORIENTATION)]
        public double Orientation
        {
            get
            {
                if (GeomFeature == null)
                    throw new InvalidOperationException("Geometry feature not set");

                var orientationAttr = GeomFeature.Attributes.Get(ATTRIBUTE_ORIENTATION);

                // ValueDouble yields a plain double, so the getter cannot report a missing
                // orientation the way Z can.
                return orientationAttr.ValueDouble;
            }

            set
            {
                if (GeomFeature == null)
                    throw new InvalidOperationException("Geometry feature not set");
                var orientationAttr = GeomFeature.Attributes.Get(ATTRIBUTE_ORIENTATION);
                orientationAttr.Value = value;
            }
        }

        /// <summary>
        /// Orientation, on this asset, in the format the user has seen and entered it.
        /// This property should be used in UI applications, any other use should be considered a bug.
        /// </summary>
        public DocumentOrientation DocumentOrientation
        {
            get
            {
                // The orientation is shown in the connection's angle unit.
                return DocumentOrientation.FromMathOrientation(Connection, new MathOrientation(Orientation));
            }

            set
            {
                // The stored Orientation is mathematical, so the value is converted from the unit it was entered in.
                Orientation = value.ToMathOrientation().Value;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Geometry"/> of the PointAsset. 
        /// The Geometry must have a value, and must be set to null when IsPlaced is false.
        /// </summary>
        [CanBeNull]
        public Point Geometry
        {
            get
            {
                // Returns null instead of throwing so callers can query an asset whose geometry
                // feature is not yet created; the setter still requires it.
                if (GeomFeature == null)
                    return null;

                var geom = GeomFeature.Geometry as Point;

                // A null geometry is allowed and returns null (an unplaced asset), but a non-point
                // geometry is an error rather than being silently hidden as null.
                if ((geom == null) && (GeomFeature.Geometry != null))
                    throw new LrsInvalidOperationException(string.Format("Invalid geometry type {0}", GeomFeature.Geometry.GetType()));

                return geom;
            }

            set
            {
                if (GeomFeature == null)
                    throw new InvalidOperationException("Geometry feature is not set");
                GeomFeature.Geometry = value;
            }
        }
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().ReflectedType);

        /// <inheritdoc />
        /// <summary>
        /// Determines whether given feature class qualifies as a PointAsset.
        /// </summary>
        /// <param name="geomfeatureClass">The <see cref="Autodesk.Map.IM.Data.FeatureClass"/> to check.</param>
        /// <returns>Returns true if given feature class is considered a PointAsset.</returns>
        public override bool IsValidFeatureClass(FeatureClass geomfeatureClass)
        {
            if (geomfeatureClass == null)
            {
                Log.Debug("argument is null");
                return false;
            }

            if (Log.IsDebugEnabled)
                Log.DebugFormat("Validate feature class {0}", geomfeatureClass.Name);

            if (geomfeatureClass.IsAttributeTable)
            {
                UtilityFeatureClass ucfc;
                // An attribute-only class is swapped for its geometry class so the point-type and
                // LRS checks below run against the class that actually carries geometry; if no
                // utility class wraps it, the attribute table itself is checked and fails the
                // point-type test.
                if ((ucfc = UtilityFeatureClassFactory.GetInstance(geomfeatureClass)) != null)
                    geomfeatureClass = ucfc.GeomFeatureClass;
            }

            if (geomfeatureClass.Type != FeatureClassType.Point)
            {
                Log.DebugFormat("{0} is not line string feature class", geomfeatureClass.Name);
                return false;
            }

            // Only classes registered in the Asset role of some LRS definition qualify; a point
            // class outside every definition is rejected even if its geometry type fits.
            if (!geomfeatureClass.Connection.LrsDefinitions.GetWithFC(geomfeatureClass, Role.Asset).Any())
            {
                Log.DebugFormat("{0} is not part a lrs definition", geomfeatureClass.Name);
                return false;
            }

            return true;
        }
    }
}
