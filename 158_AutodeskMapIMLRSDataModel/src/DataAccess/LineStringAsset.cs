/*
 * Line-shaped asset: it exposes the start and end measures, directions and measure direction held
 * by the AxisAsset, together with the line geometry of its geometry feature. Geometry returns null
 * when there is no geometry feature or no geometry yet, and throws for a non-line shape. Start and
 * End throw rather than return null. IsValidFeatureClass accepts a line feature class listed in
 * the asset role by some LRS definition, resolving an attribute table to its utility geometry
 * class first.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.LRS.DataModel.Properties;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.LRS.DataModel.DataAccess
{
    [DebuggerDisplay("FID: {FID.HasValue?FID.Value.ToString():\"No Attribute\", nq}, FIDGeom: {FIDGeom.HasValue?FIDGeom.Value.ToString():\"No Geom\", nq}, AxisFID: {AxisFID}, LRS: {LRS.Prefix} ")]
    public class LineStringAsset : Asset
    {
        /// <summary>
        /// Instances come from Asset.TryGet when the geometry feature class type is LineString.
        /// </summary>
        internal LineStringAsset([NotNull] Feature feature) : base(feature)
        {
        }

        internal LineStringAsset([NotNull] UtilityFeature utilityFeature) : base(utilityFeature)
        {
        }

        public bool AsPointAsset => HasGeometry && MeasureStart == MeasureEnd &&
                                    Geometry.Length != 0;

        /// <summary>
        /// Like the Asset properties, these read and write the AxisAsset directly and throw while
        /// no AxisAsset is attached.
        /// </summary>
        [NotNull]
        public DoubleWithTolerance MeasureStart
        {
            get => AxisAsset.MeasureStart;
            set => AxisAsset.MeasureStart = value;
        }

        public MathOrientation? DirectionStart
        {
            get => AxisAsset.DirectionStart;
            set => AxisAsset.DirectionStart = value;
        }

        [NotNull]
        public DoubleWithTolerance MeasureEnd
        {
            get => AxisAsset.MeasureEnd;
            set => AxisAsset.MeasureEnd = value;
        }

        public MathOrientation? DirectionEnd
        {
            get => AxisAsset.DirectionEnd;
            set => AxisAsset.DirectionEnd = value;
        }

        public bool MeasureDirection
        {
            get => AxisAsset.MeasureDirection;
            set => AxisAsset.MeasureDirection = value;
        }

        /// <summary>
        /// Taken from the geometry's first and last vertex, not from the measures.
        /// </summary>
        [NotNull]
        public Point Start
        {
            get
            {
                if (Geometry == null)
                    throw new InvalidOperationException("Geometry is null");

                return Geometry.StartPoint;
            }
        }

        [NotNull]
        public Point End
        {
            get
            {
                if (Geometry == null)
                    throw new InvalidOperationException("Geometry is null");

                return Geometry.EndPoint;
            }
        }

        [CanBeNull]
        public LineString Geometry
        {
            get
            {
                var feature = GeomFeature;
                if (feature == null)
                    return null;

                if (feature.Geometry == null)
                {
                    Log.Warn("No geometry set yet, can occur when a new feature is created with Forms");
                    return null;
                }

                // Geometry of any shape other than LineString throws instead of returning null, so
                // a wrong feature class shows up here.
                if (!(feature.Geometry is LineString geom))
                    throw new WrongGeometryTypeException(Resources.Exception_InvalidLineAssetGeometry(FID));

                return geom;
            }
            // Sets the geometry only on the in-memory geometry feature; it is stored by Update or
            // Insert.
            set
            {
                if (GeomFeature == null)
                    throw new InvalidOperationException("Geometry is null");

                GeomFeature.Geometry = value;
            }
        }

        /// <summary>
        /// The check does not use this instance's state or its LRS prefix; any LRS definition that
        /// lists the class as an asset is enough.
        /// </summary>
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
                UtilityFeatureClass ufc;
                // When the factory returns null, the attribute table class itself goes through the
                // checks below.
                if ((ufc = UtilityFeatureClassFactory.GetInstance(geomfeatureClass)) != null)
                    geomfeatureClass = ufc.GeomFeatureClass;
            }

            if (geomfeatureClass.Type != FeatureClassType.LineString)
            {
                Log.DebugFormat("{0} is not line string feature class", geomfeatureClass.Name);
                return false;
            }

            if (!(geomfeatureClass.Connection.LrsDefinitions.GetWithFC(geomfeatureClass, Role.Asset)
                .Any()))
            {
                Log.DebugFormat("{0} is not part a lrs definition", geomfeatureClass.Name);
                return false;
            }

            return true;
        }

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().ReflectedType);
    }
}
