using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;
using DataAttribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.Common.API
{
    /// <summary>
    /// Base for feature items whose geometry is a point. Z and the orientation are attributes of
    /// the geometry feature.
    /// </summary>
    public abstract class PointFeatureItem : GeometryFeatureItem, IPointFeatureItem
    {
        #region Constants

        public const string ATTRIBUTE_Z = "Z";

        public const string ATTRIBUTE_ORIENTATION = "ORIENTATION";

        #endregion

        #region Cnstr/Dstr

        protected PointFeatureItem([NotNull] Feature feature)
            : base(feature)
        {
        }

        #endregion

        #region IPointFeatureItem Members

        [FeatureAttribute(ATTRIBUTE_Z)]
        public double? Z
        {
            get
            {
                DataAttribute da = GeomFeature.Attributes.Get(ATTRIBUTE_Z);
                if (da.IsDBNull) return null;
                return da.ValueDouble;
            }
            set
            {
                DataAttribute da = GeomFeature.Attributes.Get(ATTRIBUTE_Z);
                if (value == null)
                    da.Value = DBNull.Value;
                else
                    da.Value = value;
            }
        }

        /// <summary>
        /// Orientation as stored, in the document's angle unit.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ORIENTATION)]
        public double Orientation
        {
            get { return GeomFeature.Attributes.Get(ATTRIBUTE_ORIENTATION).ValueDouble; }
            set { GeomFeature.Attributes.Get(ATTRIBUTE_ORIENTATION).Value = value; }
        }

        /// <summary>
        /// Orientation in the document's angle unit; a value in another unit is converted when set.
        /// </summary>
        public DocumentOrientation DocumentOrientation
        {
            get { return new DocumentOrientation(Orientation, Connection.GetUnit(MeasuringUnitType.Angle)); }
            set { Orientation = Conversion.FromUnitToUnit(value.Value, value.Unit, Connection.GetUnit(MeasuringUnitType.Angle)); }
        }

        [CanBeNull]
        public new virtual Point Geometry
        {
            // Anything other than a Point throws InvalidCastException, as for line strings.
            get { return (Point)base.Geometry; }
            set { base.Geometry = value; }
        }

        [CanBeNull]
        Graphic.Geometry IGeometryFeatureItem.Geometry
        {
            get { return Geometry; }
            set { Geometry = (Point)value; }
        }

        #endregion
    }
}
