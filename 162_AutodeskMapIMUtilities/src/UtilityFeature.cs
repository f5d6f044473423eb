using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Utilities
{
    /// <summary>
    /// Base class for UtilityLine and UtilityPoint points
    /// </summary>
    public abstract class UtilityFeature
    {
        #region :: Fields ::

        /// <summary>
        /// The geometry feature that is the geometry representation of the utility feature
        /// </summary>
        [CanBeNull]
        private Feature geomFeature;

        /// <summary>
        /// The attribute feature which has the attributes of the utility feature
        /// </summary>
        [CanBeNull]
        private Feature attrFeature;

        /// <summary>
        /// The parent <see cref="UtilityFeatureClass"/> of this feature.
        /// </summary>
        [NotNull]
        private readonly UtilityFeatureClass utilityFeatureClass;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="utilityFeatureClass">the parent UtilityFeatureclass</param>
        /// <param name="geometryFeature">GeometryFeature the geometry representation of the utility feature</param>
        /// <param name="attributeFeature">AttributeFeature the attribute feature which has the attributes of the utility feature</param>
        protected UtilityFeature([NotNull] UtilityFeatureClass utilityFeatureClass,
            [CanBeNull] Feature geometryFeature, [CanBeNull] Feature attributeFeature)
        {
            // Either record may be null. Equals and GetHashCode treat a null record as a distinct
            // state.
            this.utilityFeatureClass = utilityFeatureClass;
            this.geomFeature = geometryFeature;
            this.attrFeature = attributeFeature;
        }

        #region :: Properties ::

        /// <summary>
        /// The geometry feature that is the geometry representation of the utility feature
        /// </summary>
        [CanBeNull]
        public Feature GeomFeature
        {
            get { return this.geomFeature; }
            // This setter changes the FID that Equals and GetHashCode use. Reassigning it while
            // the object is a hash key breaks lookups.
            internal set { this.geomFeature = value; }
        }

        /// <summary>
        /// The attribute feature which has the attributes of the utility feature
        /// </summary>
        [CanBeNull]
        public Feature AttrFeature
        {
            get { return this.attrFeature; }
            // Same rule as GeomFeature: changing it alters equality and the hash.
            internal set { this.attrFeature = value; }
        }

        /// <summary>
        /// Accessor to the parent <see cref="UtilityFeatureClass"/> of this object.
        /// </summary>
        [NotNull]
        public UtilityFeatureClass UtilityFeatureClass
        {
            get
            {
                return this.utilityFeatureClass;
            }
        }

        /// <summary>
        /// The connection of this object.
        /// </summary>
        [NotNull]
        protected TBConnection Connection
        {
            get { return this.UtilityFeatureClass.Connection; }
        }

        /// <summary>
        /// The map logic of the connection, contained in this object.
        /// </summary>
        [NotNull]
        protected MapLogic Map
        {
            // The map logic is fetched from the connection on every access.
            get { return this.Connection.GetMapLogic(); }
        }

        #endregion

        #region :: Public methods ::

        /// <summary>
        /// Ask the map to redraw only the <see cref="GeomFeature"/>.
        /// </summary>
        public void Regenerate()
        {
            // Does nothing when the map cannot regenerate features or when there is no geometry feature.
            if (!Map.IsValid(MapLogic.Members.RegenerateFeatures))
            {
                return;
            }

            if (geomFeature != null)
            {
                // The redraw call takes a list of FIDs, so the single FID is wrapped in a
                // one-element array.
                Int64[] fids = new Int64[1];
                fids[0] = geomFeature.FID;
                Map.RegenerateFeaturesByFID(true, fids);
            }
        }

        /// <summary>
        /// Highlight the feature, and zoom to the feature if zoomTo is true.
        /// </summary>
        /// <param name="zoomTo">
        /// True to zoom to the feature.
        /// </param>
        public void Highlight(Boolean zoomTo)
        {
            if (!Map.IsValid(MapLogic.Members.HighlightFeatures))
            {
                return;
            }

            FeatureList features = new FeatureList(geomFeature);

            // The feature is highlighted in Highlight mode.
            Map.HighlightFeatures(features, MapLogic.HighlightModes.Highlight, zoomTo);
        }

        /// <summary>
        /// Unhighlight the feature.
        /// </summary>
        public void UnHighlight()
        {
            if (!Map.IsValid(MapLogic.Members.UnhighlightFeatures))
            {
                return;
            }

            FeatureList features = new FeatureList(geomFeature);

            Map.HighlightFeatures(features, MapLogic.HighlightModes.Unhighlight, false);
        }

        /// <summary>
        /// Zoom to the geometry of this utility feature.
        /// </summary>
        /// <param name="aDocument">
        /// This value is ignored.
        /// </param>
        public void ZoomTo(Object aDocument)
        {
            // The argument is ignored. This overload behaves exactly like ZoomTo().
            ZoomTo();
        }

        /// <summary>
        /// Zoom to the geometry of this utility feature.
        /// </summary>
        public void ZoomTo()
        {
            if (!Map.IsValid(MapLogic.Members.ZoomGoTo))
            {
                return;
            }

            if (GeomFeature != null && GeomFeature.Geometry != null)
            {
                // Only the X/Y extent is used and Z is ignored. For example, bounds from (10,20)
                // to (30,40) zoom to a window with those corners.
                BoundingCube boundingCube = GeomFeature.Geometry.Bounds;

                Map.ZoomGoTo(new Point(boundingCube.MinX, boundingCube.MinY),
                    new Point(boundingCube.MaxX, boundingCube.MaxY));
            }
        }

        #endregion

        #region Overrides for Object

        public override Boolean Equals([CanBeNull] Object obj)
        {
            UtilityFeature utilityFeature = obj as UtilityFeature;

            if (utilityFeature == null)
            {
                // Don't try to compare features that aren't utility features.
                return false;
            }

            // The FID check runs first. The full feature comparison is reached only when both
            // pairs have matching FIDs or are both null.
            if (!FidsEqual(GeomFeature, utilityFeature.GeomFeature) ||
                !FidsEqual(AttrFeature, utilityFeature.AttrFeature))
            {
                return false;
            }

            IEqualityComparer<Feature> equalityComparer = EqualityComparers.EquatableEqualityComparer<Feature>.Instance;

            return equalityComparer.Equals(GeomFeature, utilityFeature.GeomFeature) &&
                   equalityComparer.Equals(AttrFeature, utilityFeature.AttrFeature);
        }

        /// <summary>
        /// Helper function for comparing equality between two features
        /// </summary>
        private static Boolean FidsEqual([CanBeNull] Feature first, [CanBeNull] Feature second)
        {
            if (first == null)
            {
                // Two missing records count as equal.
                return second == null;
            }

            return second != null && first.FID == second.FID;
        }


        public override Int32 GetHashCode()
        {
            // Only FIDs are hashed, so objects that are equal under Equals get the same hash. XOR
            // makes geom 3/attr 5 and geom 5/attr 3 both hash to 6, and equal FIDs such as 7/7
            // hash to 0.
            Int32 geomFeatureCode = geomFeature == null ? 0 : geomFeature.FID.GetHashCode();
            Int32 attrFeatureCode = attrFeature == null ? 0 : attrFeature.FID.GetHashCode();

            return geomFeatureCode ^ attrFeatureCode;
        }

        #endregion

        #region :: Distance functions ::

        /// <summary>
        /// Return the interacting utility features of this object.
        /// </summary>
        [NotNull]
        public virtual UtilityFeature[] GetInteractingFeatures()
        {
            List<UtilityFeature> result = new List<UtilityFeature>();
            // Points come first in the result, then lines.
            result.AddRange(GetInteractingFeatures(FeatureClassType.Point));
            result.AddRange(GetInteractingFeatures(FeatureClassType.LineString));

            return result.ToArray();
        }

        /// <summary>
        /// Return the interacting utility features of this object.
        /// </summary>
        /// <param name="returnFCType">
        /// The type of feature class, that the interacting features should be retrieved from.
        /// </param>
        /// <param name="attrFCNames">
        /// The attribute feature class names of interacting features to retrieve.
        /// </param>
        [NotNull]
        public virtual UtilityFeature[] GetInteractingFeatures(FeatureClassType returnFCType,
            [NotNull] String[] attrFCNames)
        {
            if (attrFCNames == null)
            {
                throw new ArgumentNullException(nameof(attrFCNames));
            }

            ArrayList classIds = new ArrayList();

            foreach (String name in attrFCNames)
            {
                // Names with no matching feature class are skipped. If none match, the id array is
                // empty, which means no filter, so all interacting features are returned.
                FeatureClass featureClass = this.UtilityFeatureClass.Connection.FeatureClasses[name];

                if (featureClass != null)
                {
                    classIds.Add(featureClass.ID);
                }
            }

            return GetInteractingFeatures(returnFCType, classIds.ToArray(typeof(Int64)) as Int64[]);
        }

        /// <summary>
        /// Return the interacting utility features of this object.
        /// </summary>
        /// <param name="returnFCType">
        /// The type of feature class, that the interacting features should be retrieved from.
        /// </param>
        /// <param name="attrFCs">
        /// The attribute feature classes of interacting features to retrieve.
        /// </param>
        [NotNull]
        public virtual UtilityFeature[] GetInteractingFeatures(FeatureClassType returnFCType,
            [NotNull] FeatureClasses attrFCs)
        {
            if (attrFCs == null)
            {
                throw new ArgumentNullException(nameof(attrFCs));
            }

            // An empty collection likewise means no class filter.
            Int64[] classIds = new Int64[attrFCs.Count];

            for (Int32 i = 0, len = attrFCs.Count; i < len; i++)
            {
                classIds[i] = attrFCs[i].ID;
            }

            return GetInteractingFeatures(returnFCType, classIds);
        }

        /// <summary>
        /// Return the interacting utility features of this object.
        /// </summary>
        /// <param name="returnFCType">
        /// The type of feature class, that the interacting features should be retrieved from.
        /// </param>
        /// <param name="attrFCIds">
        /// The attribute feature class ids of interacting features to retrieve.
        /// </param>
        [NotNull]
        public virtual UtilityFeature[] GetInteractingFeatures(FeatureClassType returnFCType,
            [CanBeNull] params Int64[] attrFCIds)
        {
            // With no geometry to test against, the result is an empty array, not an exception.
            if (GeomFeature == null || GeomFeature.Geometry == null)
            {
                return new UtilityFeature[0];
            }

            FeatureClass fc;

            if (returnFCType == FeatureClassType.Point)
            {
                fc = UtilityFeatureClass.Utility.PointFeatureClass;
            }
            else if (FeatureClassType.LineString == returnFCType)
            {
                fc = UtilityFeatureClass.Utility.LineFeatureClass;
            }
            else
            {
                // Only Point and Line are accepted. Any other type throws.
                throw new ArgumentException("Not supported feature class type.", nameof(returnFCType));
            }

            Spatial_Mask.Struct interactMask = new Spatial_Mask.Struct();
            interactMask.AnyInteract = true;
            FeatureList features = fc.GetFeatures(true, interactMask, GeomFeature.Geometry);

            if (attrFCIds != null && attrFCIds.Length > 0)
            {
                Collections.Generic.HashSet<Int64> classIds = Collections.Generic.HashSet<Int64>.Items(EqualityComparers.Int64EqualityComparer.Instance,
                    attrFCIds);

                FeatureList filteredList = new FeatureList();

                foreach (Feature feature in features)
                {
                    // Test F_CLASS_ID_ATTR with class ids
                    Data.Attribute attr = feature.Attributes.Get("F_CLASS_ID_ATTR");
                    if (classIds.Contains(attr.ValueLong))
                    {
                        filteredList.Add(feature);
                    }
                }

                features = filteredList;
            }

            ICollection<UtilityFeature> futilityList = UtilityFeatureClass.CreateUtilityFeaturesFromMixedGeomFeatures(
                features);

            UtilityFeature[] fupArray;
            if (returnFCType == FeatureClassType.Point)
            {
                // The array is typed UtilityPoint[], so storing any other UtilityFeature throws
                // ArrayTypeMismatchException. The line branch works the same way with
                // UtilityLine[].
                fupArray = new UtilityPoint[futilityList.Count];
                Int32 i = 0;

                foreach (UtilityFeature f in futilityList)
                {
                    fupArray[i++] = f;
                }
            }
            else
            {
                fupArray = new UtilityLine[futilityList.Count];
                Int32 i = 0;

                foreach (UtilityFeature f in futilityList)
                {
                    fupArray[i++] = f;
                }
            }

            return fupArray;
        }

        #endregion
    }
}
