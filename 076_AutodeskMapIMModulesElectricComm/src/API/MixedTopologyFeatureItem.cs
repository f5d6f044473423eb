using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
    /// <summary>
    /// A class that allows using one class of both SIE's Logical and Spatial topology
    /// </summary>
	public abstract class MixedTopologyFeatureItem : LogicalTopologyFeatureItem, IMixedTopologyFeatureItem, IGeometryFeatureItem
    {
        /// <summary>
        /// Set only by the UtilityFeature constructor and replaced by ReGetFeatureFromDatabase;
        /// when null, every member falls back to the plain logical topology feature.
        /// </summary>
        [CanBeNull] private UtilityFeature utilityFeature;

        /// <summary>
        /// Create a MixedTopologyFeatureItem
        /// </summary>
        /// <param name="feature">Associated Feature</param>
        /// <exception cref="TopologyNotFoundException">If no logical topology is found that contains the feature</exception>
        /// <exception cref="ArgumentNullException">feature is null</exception>
        protected MixedTopologyFeatureItem([NotNull] Feature feature)
            : this(feature, feature.FeatureClass.GetLogicalTopology(true))
        {

        }
        /// <summary>
        /// Create a MixedTopologyFeatureItem
        /// </summary>
        /// <param name="feature">Associated Feature</param>
        /// <param name="topology">The topology to use for this feature.</param>
        /// <exception cref="ArgumentNullException">feature or topology is null</exception>
        protected MixedTopologyFeatureItem([NotNull] Feature feature, [NotNull] LogicalTopology topology)
            : base(feature, null, topology)
        {

        }

        /// <summary>
        /// Create a MixedTopologyFeatureItem
        /// </summary>
        /// <param name="utilityFeature">utility feature wrapped</param>
        /// <exception cref="ArgumentNullException">feature or topology is null</exception>
        [UsedImplicitly]
        protected MixedTopologyFeatureItem([NotNull] UtilityFeature utilityFeature)
            : base(utilityFeature?.AttrFeature,
                utilityFeature?.GeomFeature,
                utilityFeature?.UtilityFeatureClass.Utility.Topology)
        {
            // Assigned after the base constructor runs, so base code reading UtilityFeature during
            // construction still sees null.
            this.utilityFeature = utilityFeature;
        }


        #region IMixedTopologyFeatureItem Members

        /// <summary>
        /// Filled lazily on first access to FeatureItemFetcher and reused afterwards.
        /// </summary>
        [NotNull] private IFeatureItemFetcher featureItemFetcher;

        /// <summary>
        /// the FeatureItemFetcher for this ElectricFeatureItem
        /// </summary>
        [NotNull]
        public IFeatureItemFetcher FeatureItemFetcher
        {
            // The null-coalescing assignment fetches once per item; later calls return the stored
            // fetcher.
            get { return featureItemFetcher ?? (featureItemFetcher = global::Autodesk.Map.IM.Modules.Common.API.FeatureItemFetcher.GetInstance(Connection, "ElectricFeatureFetcher", true)); }
        }

        /// <summary>
        /// Updates an existing feature in the database if it has been modified since it was fetched
        /// </summary>
        /// <returns>Returns whether feature was updated or not</returns>
        public override bool Update()
        {
            // A utility wrapper is saved through its utility feature class so the attribute and
            // geometry parts are written together.
            if (UtilityFeature != null)
            {
                bool updated = UtilityFeature.UtilityFeatureClass.UpdateFeature(UtilityFeature);
                // The attribute feature is refreshed after saving, so Feature reflects what the
                // utility class holds after the update.
                this.Feature = UtilityFeature.AttrFeature;
                return updated;
            }
            return base.Update();
        }

        /// <summary>
        /// Deletes an existing feature in the database
        /// </summary>
        /// <returns>Returns whether feature was deleted or not</returns>
        public override bool Delete()
        {
            // Utility wrappers delete through the utility feature class; plain features use the
            // base delete.
            return UtilityFeature != null ? UtilityFeature.UtilityFeatureClass.DeleteFeature(UtilityFeature) : base.Delete();
        }

        /// <summary>
        /// Inserts a new feature in the database
        /// </summary>
        /// <returns>Returns whether feature was inserted or not</returns>
        public override bool Insert()
        {
            // Same split as Delete: utility wrappers insert through their utility feature class.
            return UtilityFeature != null ? UtilityFeature.UtilityFeatureClass.InsertFeature(UtilityFeature) : base.Insert();
        }


        /// <summary>
        /// Regets Feature (Feature class) from database
        /// </summary>
        /// <returns>True if feature found</returns>
        public override bool ReGetFeatureFromDatabase()
        {
            // For a utility wrapper, both the attribute feature and its paired geometry feature
            // must be found again; a miss on either returns false and keeps the old wrapper.
            if (utilityFeature != null)
            {
                // FeatureClass and FID come from the attribute side of the current wrapper.
                var newFeature = FeatureClass.GetFeature(FID);
                if (newFeature == null)
                    return false;
                UtilityFeature utFeature = null;
                // The geometry id of the old wrapper is used to locate the matching utility
                // feature for the reread attribute feature.
                if (FIDGeom.HasValue)
                    utFeature = UtilityFeatureClass.GetUtilityFeature(FIDGeom.Value, newFeature);
                if (utFeature == null)
                    return false;
                utilityFeature = utFeature;
                // The cache is cleared only after a successful reload, so a failed reload leaves
                // cached values as they were.
                ClearFeatureCache();
                return true;
            }

            // Plain feature path: reread by the same class and FID, and keep the current feature
            // when none is found.
            Feature newUtilityFeature = Feature.FeatureClass.GetFeature(Feature.FID);
            if (newUtilityFeature != null)
            {
                Feature = newUtilityFeature;
                ClearFeatureCache();
                return true;
            }

            return false;
        }

        /// <summary>
        /// For a utility wrapper, the attribute feature is returned and a missing one throws, so
        /// this getter never returns null.
        /// </summary>
        [NotNull]
        public override Feature Feature
        {
            get
            {
                // Any Feature set on the base is ignored while a utility feature is wrapped.
                if (UtilityFeature != null)
                    return UtilityFeature.AttrFeature ?? throw new InvalidOperationException("Utility Attribute Feature Class is null");

                return base.Feature;
            }
        }
        #endregion

        #region IGeometryFeatureItem Members

        /// <summary>
        /// Gets/sets the geometry for the feature
        /// </summary>
        /// <exception cref="FeatureItemHasNoGeometryFeatureException">If this feature has no geometry (no GeomFeature)</exception>
        [CanBeNull]
        public Geometry Geometry
        {
            // Returns null rather than throwing when there is no geometry feature; the setter
            // throws instead.
            get { return GeomFeature?.Geometry; }

            set
            {
                if (GeomFeature == null)
                    throw new FeatureItemHasNoGeometryFeatureException(this);
                GeomFeature.Geometry = value;
            }
        }

        /// <summary>
        /// The feature id of the geometry feature
        /// </summary>
        /// <exception cref="FeatureItemHasNoGeometryFeatureException">If this feature has no geometry (no GeomFeature)</exception>
        [UsedImplicitly]
        long IGeometryFeatureItem.FIDGeom
        {
            get
            {
                // Checked first because FIDGeom is null exactly when GeomFeature is null, and
                // .Value would throw otherwise.
                if (GeomFeature == null)
                    throw new FeatureItemHasNoGeometryFeatureException(this);
                return FIDGeom.Value;
            }
        }

        /// <summary>
        /// The feature id of the geometry feature
        /// </summary>
        public long? FIDGeom => GeomFeature?.FID;

        /// <summary>
        /// Associated Geometry Feature
        /// </summary>
        [NotNull]
        public Feature GeomFeature
        {
            // Without a utility wrapper, the feature held in the topology serves as the geometry
            // feature.
            get { return UtilityFeature != null ? UtilityFeature.GeomFeature : FeatureInTopology; }
        }

        /// <summary>
        /// Associated Geometry FeatureClass
        /// </summary>
        [NotNull]
        public FeatureClass GeomFeatureClass
        {
            // Tolerance and Dimensions come from here, so a utility wrapper may report values that
            // differ from the logical topology's.
            get { return UtilityFeature != null ? UtilityFeature.UtilityFeatureClass.GeomFeatureClass : FeatureClass; }
        }

        /// <summary>
        /// Whether is has a geometry or not in IGeometryFeatureItem
        /// </summary>
        public bool HasGeometry => Geometry != null;

        /// <summary>
        /// Get associated Tolerance for geometry, may not be the same as the logical tolerance.
        /// </summary>
        public double Tolerance => GeomFeatureClass.Tolerance;

        /// <summary>
        /// Get associated number of dimensions for geometry, may not be the same as the logical topology.
        /// </summary>
        public int Dimensions => GeomFeatureClass.Dimensions;

        #endregion

        #region IUtilityWrapperFeatureItem Members

        /// <summary>
        /// Whether this feature item wraps a utility feature
        /// </summary>
        public bool IsUtilityWrapper
        {
            get { return UtilityFeature != null; }
        }

        /// <summary>
        /// The wrapped utility feature (if any)
        /// </summary>
        [CanBeNull]
        public UtilityFeature UtilityFeature
        {
            get { return utilityFeature; }
        }

        /// <summary>
        /// The wrapped utility feature class (if any)
        /// </summary>
        public UtilityFeatureClass UtilityFeatureClass
        {
            get { return UtilityFeature?.UtilityFeatureClass; }
        }

        /// <summary>
        /// Returns whether the given feature is or is not a utility feature and which one
        /// </summary>
        /// <param name="feature">A feature to check to see if it is/isn't a utility feature and which one</param>
        /// <param name="utilityFeature">The utility feature if it is a utility feature, else null</param>
        /// <exception cref="ArgumentNullException">feature is null</exception>
        /// <exception cref="InvalidDataException">
        /// Thrown if a feature was not found in the database for the given attribute feature
        /// </exception>
        /// <returns>true if the given feature is a utility feature</returns>
        public static bool IsUtilityFeature([NotNull] Feature feature, [CanBeNull] out UtilityFeature utilityFeature)
        {
            if (feature == null)
                throw new ArgumentNullException(nameof(feature));

            // Features whose class has no utility feature class are not utility features.
            var utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(feature);
            if (utilityFeatureClass == null)
            {
                utilityFeature = null;
                return false;
            }
            // An attribute row can map to several utility features, so the count of matches
            // decides the result.
            if (feature.FeatureClass.IsAttributeTable)
            {

                var utilityFeatures = utilityFeatureClass.GetUtilityFeatures(feature);
                switch (utilityFeatures.Length)
                {
                    case 0:
                        // A utility attribute row with no matching utility feature is treated as
                        // inconsistent data.
                        throw new System.IO.InvalidDataException(
                            string.Format(Properties.Resources.Exception_UtilityFeatureNotFoundForFeature, feature.FID));
                    case 1:
                        utilityFeature = utilityFeatures[0];
                        return true;
                    // With more than one match the method still returns true but gives no single
                    // feature, so callers must handle a null out value.
                    default:
                        utilityFeature = null;
                        return true;
                }
            }

            // A non-attribute feature maps to at most one utility feature.
            utilityFeature = utilityFeatureClass.GetUtilityFeature(feature);

            return true;
        }


        /// <summary>
        /// Returns whether the given featureClass is or is not a utility feature and which one
        /// </summary>
        /// <param name="featureClass">A featureClass to check to see if it is/isn't a utility feature and which one</param>
        /// <param name="utilityFeatureClass">The utility featureClass if it is a utility feature, else null</param>
        /// <exception cref="ArgumentNullException">featureClass is null</exception>
        /// <returns>true if the given featureClass is a utility featureClass</returns>
        public static bool IsUtilityFeatureClass([NotNull] FeatureClass featureClass, [CanBeNull] out UtilityFeatureClass utilityFeatureClass)
        {
            if (featureClass == null)
                throw new ArgumentNullException(nameof(featureClass));

            // An attribute table returns true only when the factory finds a utility feature class for it.
            if (featureClass.IsAttributeTable)
            {
                utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(featureClass);
                return utilityFeatureClass != null;
            }

            // A geometry class may belong to several utility feature classes.
            var utilityFeatureClasses = UtilityFeatureClassFactory.GetInstances(featureClass);
            switch (utilityFeatureClasses.Length)
            {
                case 0:
                    utilityFeatureClass = null;
                    return false;
                case 1:
                    utilityFeatureClass = utilityFeatureClasses[0];
                    return true;
                // With several owners the result is true with a null out value; callers must
                // resolve the ambiguity themselves.
                default:
                    utilityFeatureClass = null;
                    return true;
            }
        }
        #endregion
    }
}
