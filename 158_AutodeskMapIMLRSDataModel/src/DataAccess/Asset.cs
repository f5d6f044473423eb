/*
 * Binds a map feature, either a plain Feature or a UtilityFeature that pairs an attribute feature
 * with a geometry feature, to an AxisAsset record that holds its placement on an axis. The
 * placement properties forward straight to AxisAsset, so that record must be attached before they
 * are used. The static TryGet overloads check a feature against an LRS definition by prefix and
 * build a PointAsset or LineStringAsset from the geometry feature class type. The public overloads
 * then link the asset and its AxisAsset in both directions. Get finds every AxisAsset row that
 * points at a feature, and CreateNew builds a new AxisAsset and feature together. Insert writes
 * the feature, then the AxisAsset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.LRS.DataModel.DataAccess
{
    /// <summary>
    /// Equality is defined against ILRSDataTable, Asset and AxisAsset, so an asset can be compared
    /// directly with its axis record.
    /// </summary>
    public abstract class Asset : LRSGeometryFeatureItem,
        ILRSDataTable,
        IFeatureItem,
        IEquatable<ILRSDataTable>,
        IEquatable<Asset>,
        IEquatable<AxisAsset>
    {
        protected Asset(Feature feature) : base(feature)
        {
        }

        protected Asset(UtilityFeature utilityFeature) : base(utilityFeature)
        {
        }

        /// <summary>
        /// Stays null until a TryGet overload or CreateNew assigns it; the forwarding properties
        /// below and Update, Insert and Equals dereference it without a check.
        /// </summary>
        [CanBeNull]
        public AxisAsset AxisAsset { get; internal set; }

        /// <summary>
        /// Hands the AxisAsset to the base class as its LRS data table.
        /// </summary>
        protected override ILRSDataTable LrsDataTable => AxisAsset;

        /// <summary>
        /// These setters change only the in-memory AxisAsset; the values reach the database only
        /// when the AxisAsset is inserted or updated, for example through Update with geometryOnly
        /// false.
        /// </summary>
        public long AxisFID
        {
            get => AxisAsset.AxisFID;
            set => AxisAsset.AxisFID = value;
        }

        public double Offset
        {
            get => AxisAsset.Offset;
            set => AxisAsset.Offset = value;
        }

        [NotNull]
        public DoubleWithTolerance OffsetMathematical
        {
            get => AxisAsset.OffsetMathematical;
            set => AxisAsset.OffsetMathematical = value;
        }

        public LrsBehavior Behavior
        {
            get => AxisAsset.Behavior;
            set => AxisAsset.Behavior = value;
        }

        public LrsOrientationBehavior OrientationBehavior
        {
            get => AxisAsset.OrientationBehavior;
            set => AxisAsset.OrientationBehavior = value;
        }

        [CanBeNull]
        public Axis GetAxis()
        {
            // The TryGet result is ignored and its out value is returned as is, which is why the
            // method is marked as possibly returning null.
            Axis axis;
            Axis.TryGet(Connection, AxisFID, LRS.Prefix, out axis);
            return axis;
        }

        /// <summary>
        /// Writes both the feature and the AxisAsset.
        /// </summary>
        public override bool Update()
        {
            return Update(false);
        }

        /// <summary>
        /// Requires an asset that is already stored. A feature is written only when it reports
        /// itself modified: for a utility feature either half counts. The result is true when any
        /// write reports success.
        /// </summary>
        public bool Update(bool geometryOnly = false)
        {
            if (!IsInDatabase())
                throw new InvalidOperationException("Asset is not inserted");

            var result = false;

            if (UtilityFeature != null)
            {
                if ((UtilityFeature.AttrFeature != null && UtilityFeature.AttrFeature.Modified)
                    || (UtilityFeature.GeomFeature != null && UtilityFeature.GeomFeature.Modified))
                    result = UtilityFeature.UtilityFeatureClass.UpdateFeature(UtilityFeature);
            }

            else
            {
                var feature = Feature;
                if (feature != null && feature.Modified)
                {
                    // UpdateFeature takes the feature by ref and may hand back another instance,
                    // which is kept only when the update succeeded.
                    result = FeatureClass.UpdateFeature(ref feature);
                    if (result)
                        Feature = feature;
                }
            }

            // The else binds to the inner if, so geometryOnly true leaves the AxisAsset untouched,
            // and otherwise an unsaved AxisAsset is inserted instead of updated.
            if (!geometryOnly)
                if (!AxisAsset.IsInDatabase())
                    result |= AxisAsset.Insert();
                else
                    result |= AxisAsset.Update();

            return result;
        }

        /// <summary>
        /// Deletes only the asset feature, through its utility feature class or by FID; this method
        /// does not touch the AxisAsset record.
        /// </summary>
        public override bool Delete()
        {
            if (UtilityFeature != null)
                return UtilityFeature.UtilityFeatureClass.DeleteFeature(UtilityFeature);

            return FeatureClass.DeleteFeature(((IFeatureItem)this).FID);
        }

        /// <summary>
        /// Inserts the feature, passing the base field theFeature by ref so the stored instance
        /// replaces it, then inserts the AxisAsset only when it is not stored yet. If the AxisAsset
        /// already exists, the result depends on the feature insert alone.
        /// </summary>
        public override bool Insert()
        {
            var result = false;
            using (var trans = Connection.BeginTransaction())
            {
                if (UtilityFeature != null)
                    result |= UtilityFeature.UtilityFeatureClass.InsertFeature(UtilityFeature);
                else
                    result |= FeatureClass.InsertFeature(ref theFeature);

                if (result && !AxisAsset.IsInDatabase())
                    result &= AxisAsset.Insert();

                // A failed axis insert after a successful feature insert rolls back the
                // feature as well.
                if (result)
                    trans.Commit();
                else
                    trans.Rollback();
            }

            return result;
        }

        /// <summary>
        /// Combines the rights on the AxisAsset table and the feature class. It also checks the
        /// geometry feature class when the geometry feature is a separate object from Feature, as
        /// for utility features.
        /// </summary>
        public override bool IsDatabaseOperationAllowed([NotNull] params PrivilegeType[] operations)
        {
            var result = AxisAsset.IsDatabaseOperationAllowed(operations);
            result &= FeatureClass.IsDatabaseOperationAllowed(operations);
            if (GeomFeature != Feature)
                result &= GeomFeatureClass.IsDatabaseOperationAllowed(operations);
            return result;
        }

        /// <summary>
        /// Returns false for a null feature or an empty prefix. For an attribute-table feature in a
        /// utility model, it checks the geometry class of the first utility feature class, and an
        /// empty model list throws. It returns true only when the connection has an LRS with this
        /// prefix that lists the class in the asset role.
        /// </summary>
        public static bool IsValidFeature([CanBeNull] Feature assetFeature, [CanBeNull] string lrsPrefix)
        {
            if (assetFeature == null || string.IsNullOrEmpty(lrsPrefix))
            {
                Log.Debug("argument is null");
                return false;
            }

            if (Log.IsDebugEnabled)
                Log.DebugFormat("Validate feature {0} fc: {1}", assetFeature.FID, assetFeature.FeatureClass);

            var featureClass = assetFeature.FeatureClass.ID;
            if (assetFeature.FeatureClass.IsAttributeTable && assetFeature.IsUtilityFeature(out var ufcs))
            {
                var ufc = ufcs.FirstOrDefault();
                if (ufc == null)
                    throw new LrsInvalidOperationException(
                        $"Invalid utility model for feature {assetFeature.FeatureClass.Name}");

                featureClass = ufc.GeomFeatureClass.ID;
            }

            if (!assetFeature.FeatureClass.Connection.LrsDefinitions.TryGet(lrsPrefix, out var lrs) ||
                !lrs.FeatureClasses.TryGet(featureClass,
                    Role.Asset, out _))
            {
                Log.DebugFormat("{0} is not part of the lrs definition {1}", assetFeature.FeatureClass.Name,
                    lrsPrefix);
                return false;
            }

            return true;
        }

        public override bool ReGetFeatureFromDatabase()
        {
            // Both reloads always run, the feature first and then the AxisAsset; the result is
            // true when either reports success.
            var result = base.ReGetFeatureFromDatabase();

            // get AxisAsset again
            result |= AxisAsset.ReGetFeatureFromDatabase();

            return result;
        }

        /// <summary>
        /// A null feature returns false before the axisAsset argument is checked. On success, the
        /// asset gets the AxisAsset, and the AxisAsset's AssetFID and FeatureClassIDAsset are
        /// overwritten with the geometry feature's FID and class ID. An asset without a geometry
        /// FID throws.
        /// </summary>
        public static bool TryGet([CanBeNull] Feature assetFeature, [NotNull] AxisAsset axisAsset, out Asset asset)
        {
            if (assetFeature == null)
            {
                asset = null;
                return false;
            }

            if (axisAsset == null)
                throw new ArgumentNullException(nameof(axisAsset));

            if (!TryGet(assetFeature, axisAsset.LRS.Prefix, out asset))
                return false;

            if (!asset.FIDGeom.HasValue)
                throw new InvalidOperationException("Asset has no geometry feature");

            asset.AxisAsset = axisAsset;
            axisAsset.AssetFID = asset.FIDGeom.Value;
            axisAsset.FeatureClassIDAsset = asset.GeomFeatureClass.ID;
            return true;
        }

        /// <summary>
        /// Validates the geometry feature, falling back to the attribute feature only for
        /// validation, then still rejects a utility feature with no geometry. The subclass follows
        /// the geometry feature class type. No AxisAsset is attached here; the public overloads do
        /// that.
        /// </summary>
        internal static bool TryGet(UtilityFeature assetFeature, string lrsPrefix, out Asset asset)
        {
            if (!IsValidFeature(assetFeature.GeomFeature ?? assetFeature.AttrFeature, lrsPrefix))
            {
                asset = null;
                return false;
            }

            if (assetFeature.GeomFeature == null)
            {
                Log.WarnFormat("Asset ({0}) has no geometry feature.",
                    assetFeature.AttrFeature?.FID.ToString() ?? string.Empty);
                asset = null;
                return false;
            }

            var geomType = assetFeature.UtilityFeatureClass.GeomFeatureClass.Type;
            if (geomType == FeatureClassType.Point)
                asset = new PointAsset(assetFeature);
            else if (geomType == FeatureClassType.LineString)
                asset = new LineStringAsset(assetFeature);
            else
            {
                Log.DebugFormat("{0} is not a supported feature class type for assets", geomType);
                asset = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Point classes give a PointAsset and LineString classes a LineStringAsset; any other
        /// class type returns false with a debug log. No AxisAsset is attached here.
        /// </summary>
        internal static bool TryGet([CanBeNull] Feature assetFeature, string lrsPrefix, out Asset asset)
        {
            if (assetFeature == null)
            {
                asset = null;
                return false;
            }

            if (!IsValidFeature(assetFeature, lrsPrefix))
            {
                asset = null;
                return false;
            }

            var type = assetFeature.FeatureClass.Type;
            if (type == FeatureClassType.Point)
                asset = new PointAsset(assetFeature);
            else if (type == FeatureClassType.LineString)
                asset = new LineStringAsset(assetFeature);
            else
            {
                Log.DebugFormat("{0} is not a supported feature class type for assets", type);
                asset = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// When no class ID is given, the class is found by searching which feature class holds the
        /// FID, and the first match is used. A feature that GetFeature does not return makes the
        /// inner TryGet return false. The linking afterwards is the same as in the Feature
        /// overload.
        /// </summary>
        public static bool TryGet(long fid, long? fClassID, [NotNull] AxisAsset axisAsset, out Asset asset)
        {
            if (axisAsset == null)
                throw new ArgumentNullException(nameof(axisAsset));

            var connection = axisAsset.Connection;
            FeatureClass featureClass;
            if (fClassID.HasValue)
            {
                featureClass = connection.FeatureClasses.Get(fClassID.Value);
            }
            else
            {
                if (!connection.FeatureClasses.GetFeatureClassesWithFIDs(new[] { fid })
                    .TryGetFirst(out var found))
                {
                    Log.WarnFormat("Feature class not found for asset {0}", fid);
                    asset = null;
                    return false;
                }

                featureClass = found.Key;
            }

            var feature = featureClass.GetFeature(fid, false, false);
            if (!TryGet(feature, axisAsset.LRS.Prefix, out asset))
                return false;

            if (!asset.FIDGeom.HasValue)
                throw new InvalidOperationException("Asset has no geometry feature");

            asset.AxisAsset = axisAsset;
            axisAsset.AssetFID = asset.FIDGeom.Value;
            axisAsset.FeatureClassIDAsset = asset.GeomFeatureClass.ID;
            return true;
        }

        /// <summary>
        /// Goes the other way: it loads the asset feature from the AssetFID and AssetFeatureClass
        /// already stored in the AxisAsset. Those fields are therefore left as they are, and
        /// withGeometry controls whether geometry is fetched.
        /// </summary>
        public static bool TryGet([NotNull] AxisAsset axisAsset, bool withGeometry, out Asset asset)
        {
            if (axisAsset == null)
                throw new ArgumentNullException(nameof(axisAsset));

            var feature = axisAsset.AssetFeatureClass.GetFeature(axisAsset.AssetFID, withGeometry, false);
            if (feature == null)
            {
                asset = null;
                return false;
            }

            if (!TryGet(feature, axisAsset.LRS.Prefix, out asset))
                return false;

            asset.AxisAsset = axisAsset;
            return true;
        }

        /// <summary>
        /// Returns false for a null utility feature or a missing geometry feature, both before the
        /// axisAsset argument is checked, and then links the two as the Feature overload does.
        /// </summary>
        public static bool TryGet([CanBeNull] UtilityFeature assetFeature, [NotNull] AxisAsset axisAsset,
            out Asset asset)
        {
            if (assetFeature == null)
            {
                asset = null;
                return false;
            }

            if (assetFeature.GeomFeature == null)
            {
                Log.WarnFormat("Asset ({0}) has no geometry feature.",
                    assetFeature.AttrFeature?.FID.ToString() ?? string.Empty);
                asset = null;
                return false;
            }

            if (axisAsset == null)
                throw new ArgumentNullException(nameof(axisAsset));

            if (!TryGet(assetFeature, axisAsset.LRS.Prefix, out asset))
                return false;

            if (!asset.FIDGeom.HasValue)
                throw new InvalidOperationException("Asset has no geometry feature");

            asset.AxisAsset = axisAsset;
            axisAsset.AssetFID = asset.FIDGeom.Value;
            axisAsset.FeatureClassIDAsset = asset.GeomFeatureClass.ID;
            return true;
        }

        /// <summary>
        /// This is a lazy iterator, so no query runs until it is enumerated. Each AxisAsset row
        /// whose FID_ASSET equals the feature FID, in every LRS definition's axis-asset table,
        /// yields a new Asset around the same feature. A feature placed on three axes therefore
        /// gives three Assets.
        /// </summary>
        public static IEnumerable<Asset> Get([CanBeNull] Feature assetFeature)
        {
            if (assetFeature == null)
                yield break;

            // An attribute-table feature that is not part of a utility model yields nothing.
            // Otherwise it is turned into a utility feature through the first utility feature
            // class and handled by the UtilityFeature overload.
            if (assetFeature.FeatureClass.IsAttributeTable)
            {
                if (!assetFeature.IsUtilityFeature(out var ufcs))
                    yield break;

                var ufc = ufcs.First();
                var utilityFeature = ufc.GetUtilityFeaturesFromAttrFeatures(new[] { assetFeature }).First();
                foreach (var asset in Get(utilityFeature))
                    yield return asset;
            }
            else
            {
                var connection = assetFeature.FeatureClass.Connection;
                var axisAssetClasses = connection.LrsDefinitions
                    .Select(lrs => connection.FeatureClasses.Get(lrs.AxisAssetTableName));
                foreach (var featureClass in axisAssetClasses)
                {
                    var features = featureClass.GetFeatures(null,
                        new QField("FID_ASSET") == assetFeature.FID);
                    foreach (var feature in features)
                    {
                        if (AxisAsset.TryGet(feature, out var axisAsset) &&
                            TryGet(assetFeature, axisAsset, out var asset))
                            yield return asset;
                    }
                }
            }
        }

        /// <summary>
        /// Matches FID_ASSET against the geometry feature's FID, because TryGet stores the geometry
        /// FID as AssetFID. A null utility feature or a missing geometry feature yields nothing.
        /// </summary>
        public static IEnumerable<Asset> Get(UtilityFeature assetUtility)
        {
            if (assetUtility == null || assetUtility.GeomFeature == null)
                yield break;

            var connection = assetUtility.UtilityFeatureClass.GeomFeatureClass.Connection;
            var axisAssetClasses = connection.LrsDefinitions
                .Select(lrs => connection.FeatureClasses.Get(lrs.AxisAssetTableName));
            foreach (var featureClass in axisAssetClasses)
            {
                var features = featureClass.GetFeatures(null,
                    new QField("FID_ASSET") == assetUtility.GeomFeature.FID);
                foreach (var feature in features)
                {
                    if (AxisAsset.TryGet(feature, out var axisAsset) &&
                        TryGet(assetUtility, axisAsset, out var asset))
                        yield return asset;
                }
            }
        }

        /// <summary>
        /// Any table that is not an Asset becomes null and compares unequal.
        /// </summary>
        public bool Equals(ILRSDataTable other)
        {
            return Equals(other as Asset);
        }

        public bool Equals(Asset other)
        {
            if (other == null) return false;
            // The Equals call here resolves to the AxisAsset overload, so both the FID and the
            // axis records must match.
            return FID == other.FID && Equals(other.AxisAsset);
        }

        public bool Equals(AxisAsset other)
        {
            // Relies on this asset having an AxisAsset attached.
            return AxisAsset.Equals(other);
        }

        /// <summary>
        /// Finds the feature class that holds axisFID, then takes the first LRS definition returned
        /// for that class. It returns null, with a warning, when either lookup finds nothing.
        /// </summary>
        [CanBeNull]
        public static Asset CreateNew([NotNull] FeatureClass assetFeatureClass, long axisFID)
        {
            if (assetFeatureClass == null)
                throw new ArgumentNullException(nameof(assetFeatureClass));

            if (!assetFeatureClass.Connection.FeatureClasses.GetFeatureClassesWithFIDs(new[] { axisFID })
                .TryGetFirst(out var axisFeatureClass))
            {
                Log.WarnFormat("Feature class not found for Axis {0}", axisFID);
                return null;
            }

            if (!assetFeatureClass.Connection.LrsDefinitions.GetWithFC(axisFeatureClass.Key, null).
                TryGetFirst(out var lrs))
            {
                Log.WarnFormat("LRS Definition not found for feature class {0}", axisFeatureClass.Key.Name);
                return null;
            }

            return CreateNew(assetFeatureClass, axisFID, lrs);
        }

        /// <summary>
        /// Nothing is written to the database here; the caller must call Insert. The TryGet result
        /// is ignored, so the returned asset is null whenever that lookup rejects the new feature,
        /// for example when its class is not an asset class of any matching LRS.
        /// </summary>
        [CanBeNull]
        public static Asset CreateNew([NotNull] FeatureClass assetFeatureClass, long axisFID,
            [NotNull] Lrs lrs)
        {
            if (assetFeatureClass == null)
                throw new ArgumentNullException(nameof(assetFeatureClass));

            if (lrs == null)
                throw new ArgumentNullException(nameof(lrs));

            var axisAsset = AxisAsset.CreateNew(lrs);
            if (axisAsset == null)
                return null;

            axisAsset.AxisFID = axisFID;

            Asset asset;
            if (assetFeatureClass.IsAttributeTable)
            {
                // An attribute-table class gets a new utility feature from its factory, so that a
                // geometry feature exists alongside the attribute row.
                var uc = UtilityFeatureClassFactory.GetInstance(assetFeatureClass);
                var uf = uc.Create();
                TryGet(uf, axisAsset, out asset);
            }
            else
            {
                var feature = assetFeatureClass.CreateFeature();
                TryGet(feature, axisAsset, out asset);
            }

            return asset;
        }

        /// <summary>
        /// Each class declares its own logger, named after the declaring type.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().ReflectedType);
    }
}
