/*
 * Wraps a WW_FILM feature as a typed item: each attribute property reads or writes one attribute
 * of the underlying Feature. The relation properties query the connection for the parent
 * inspection collection and for the frame, offset and film-feature rows whose FID_FILM equals this
 * film's FID. The child collections and the sorted offset list are loaded on first access and kept
 * in fields, so later reads reuse that result instead of querying again. String attributes read a
 * database null as an empty string and write null as an empty string, while the nullable number
 * and flag attributes pass null through both ways. IsValidFeature and IsValidFeatureClass accept
 * only features whose class name is exactly WW_FILM.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using log4net;

using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;

using JetBrains.Annotations;
// ReSharper disable CheckNamespace
namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    [FeatureItem("WW_FILM")]
    public class Film : FeatureItem
    {
        /// <summary>
        /// The validity checks compare against this name, so it must match the name given in the
        /// FeatureItem attribute above.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_FILM";
        public const string ATTRIBUTE_FID_INSPECTION_COLLECTION = "FID_INSPECTION_COLLECTION";
        public const string ATTRIBUTE_FILMPATH = "FILMPATH";
        public const string ATTRIBUTE_FILMPATHACTUALABSOLUTE = "FILMPATHACTUALABSOLUTE";
        public const string ATTRIBUTE_IDCONTRACT = "IDCONTRACT";
        public const string ATTRIBUTE_VIDEOARCHIVEREFERENCE = "VIDEOARCHIVEREFERENCE";

        /// <summary>
        /// Shared by all instances and used only by IsValidFeature for debug output.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(Film));

        /// <summary>
        /// Cache for SortedFilmOffsets: null until that property is first read, then holds the
        /// loaded list.
        /// </summary>
        [ClearFeatureCacheField]
        private List<FilmOffset> sortedFilmOffsets;
        public Film([NotNull] Feature feature) : base(feature)
        {
        }
        /// <summary>
        /// Queries frame rows whose FID_FILM equals this film's FID and wraps only the first one
        /// the query yields. With several matches, which one comes first depends on the query's
        /// unspecified order; with none the result is null. For FID 42 the filter is " FID_FILM =
        /// 42". Each read runs the query again, because nothing is cached here.
        /// </summary>
        [CanBeNull]
        public FilmFrame FilmFrame
        {
            get
            {
                string condition = string.Format(" {0} = {1}", "FID_FILM", FID);
                var f = Connection.FeatureClasses.Get("WW_FILM_FRAME");
                var features = f.GetFeatures(condition);
                foreach( var feature in features )
                {
                    // Returning inside the loop stops after the first feature, so the other
                    // matches are never wrapped.
                    return new FilmFrame(feature);
                }
                return null;
            }
        }
        
        /// <summary>
        /// Loads this film's offset rows once, ordered by MPEGFRAMENO, and after that serves the
        /// cached list, so offsets added or removed later are not seen through this property on the
        /// same object. Callers get a read-only wrapper and cannot change the cache through it. For
        /// example, offsets with MPEGFRAMENO 300, 0 and 150 come back as 0, 150, 300. With no rows
        /// the result is an empty list, not null.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<FilmOffset> SortedFilmOffsets
        {
            get
            {
                if (sortedFilmOffsets == null)
                {

                    var f = Connection.FeatureClasses.Get("WW_FILM_OFFSET");
                    string condition = string.Format("{0} = {1}", "FID_FILM", this.Feature.FID);
                    string orderBy =string.Format("{0}", "MPEGFRAMENO");
                    FeatureList features = f.GetFeatures( condition,orderBy);
                    // Presizing to features.Count means the list does not need to grow while the
                    // features are copied.
                    sortedFilmOffsets = new List<FilmOffset>(features.Count);
                    foreach (var feature in features)
                    {
                        sortedFilmOffsets.Add(new FilmOffset(feature));
                    }
                }
            return sortedFilmOffsets.AsReadOnly();
            }
        }

        /// <summary>
        /// Nullable key of the parent inspection collection. Setting null clears the attribute, and
        /// InspectionCollection then returns null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_INSPECTION_COLLECTION)]
        [AttributeValidationRule("WW_FILM", "FID_INSPECTION_COLLECTION")]
        public Int64? InspectionCollectionFID {
            get
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_FID_INSPECTION_COLLECTION);
                return a.ValueNullableLong;
            }
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_FID_INSPECTION_COLLECTION);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
            }
        }
        /// <summary>
        /// Never returns null despite the annotation, because a database null is read as an empty
        /// string. Writing null or an empty string stores an empty string, so this setter never
        /// writes a database null.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_FILMPATH)]
        [AttributeValidationRule("WW_FILM", "FILMPATH")]
        public String FilmPath {
            get
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_FILMPATH);
                if( a.IsDBNull )
                    return string.Empty;
                return a.ValueString;
            }
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_FILMPATH);
                if (!string.IsNullOrEmpty(value))
                {
                    a.Value = value;
                }
                else
                {
                    a.Value = String.Empty;
                }
            }
        }
        /// <summary>
        /// Nullable flag: null is written through as null, not turned into false.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FILMPATHACTUALABSOLUTE)]
        [AttributeValidationRule("WW_FILM", "FILMPATHACTUALABSOLUTE")]
        public Boolean? FilmPathActualAbsolute {
            get
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_FILMPATHACTUALABSOLUTE);
                return a.ValueNullableBool;
            }
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_FILMPATHACTUALABSOLUTE);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
            }
        }
        /// <summary>
        /// Nullable identifier stored as given; null clears it.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_IDCONTRACT)]
        [AttributeValidationRule("WW_FILM", "IDCONTRACT")]
        public Int64? IDContract {
            get
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_IDCONTRACT);
                return a.ValueNullableLong;
            }
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_IDCONTRACT);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
            }
        }
        /// <summary>
        /// Same null handling as FilmPath: a database null reads as empty, and a null or empty
        /// write stores an empty string.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_VIDEOARCHIVEREFERENCE)]
        [AttributeValidationRule("WW_FILM", "VIDEOARCHIVEREFERENCE")]
        public String VideoArchiveReference {
            get
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_VIDEOARCHIVEREFERENCE);
                if( a.IsDBNull )
                    return string.Empty;
                return a.ValueString;
            }
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_VIDEOARCHIVEREFERENCE);
                if (!string.IsNullOrEmpty(value))
                {
                    a.Value = value;
                }
                else
                {
                    a.Value = String.Empty;
                }
            }
        }
        #region Parent Relations
        /// <summary>
        /// Resolves the parent WW_INSPECTION_COLLECTION row by InspectionCollectionFID. When that
        /// key is null it returns null without a lookup. The attribute is read twice, once for the
        /// check and once for the value.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_INSPECTION_COLLECTION", "FID", "FID_INSPECTION_COLLECTION")]
        public InspectionData InspectionCollection {
        get
            {
                if (InspectionCollectionFID == null)
                {
                    return null;
                }
                return Get<InspectionData>(Connection, "WW_INSPECTION_COLLECTION", InspectionCollectionFID.Value);
            }
        }
        #endregion
        #region Child Relations
        /// <summary>
        /// Cache for FilmFeatures, null until the first read.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<FilmFeature> collectionFilmFeatures;
        /// <summary>
        /// Loaded once, on the first read. In memory mode a new collection is created on the
        /// connection with no query; otherwise the WW_FILM_FEATURE rows whose FID_FILM equals this
        /// FID are fetched. Every later read returns the cached collection, so a change of mode
        /// after the first read does not affect it.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_FILM_FEATURE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<FilmFeature> FilmFeatures
        {
        get
            {
                if (collectionFilmFeatures == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionFilmFeatures = new FeatureItemCollection<FilmFeature>(Connection);
                    }
                    else
                    {
                        collectionFilmFeatures = FeatureItem.Get<FilmFeature, FeatureItemCollection<FilmFeature>>(Connection, "WW_FILM_FEATURE","FID_FILM", FID);
                    }
                }
                return collectionFilmFeatures;
            }
        }

        /// <summary>
        /// Cache for FilmFrames, null until the first read.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<FilmFrame> collectionFilmFrames;
        /// <summary>
        /// Same lazy load as FilmFeatures, but for WW_FILM_FRAME rows. Unlike the FilmFrame
        /// property, it keeps every matching frame and caches them.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_FILM_FRAME", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<FilmFrame> FilmFrames
        {
        get
            {
                if (collectionFilmFrames == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionFilmFrames = new FeatureItemCollection<FilmFrame>(Connection);
                    }
                    else
                    {
                        collectionFilmFrames = FeatureItem.Get<FilmFrame, FeatureItemCollection<FilmFrame>>(Connection, "WW_FILM_FRAME","FID_FILM", FID);
                    }
                }
                return collectionFilmFrames;
            }
        }

        /// <summary>
        /// Cache for FilmOffsets. It is separate from sortedFilmOffsets, so the two can hold
        /// different lists of the same rows.
        /// </summary>
        [ClearFeatureCacheField]
        private FeatureItemCollection<FilmOffset> collectionFilmOffsets;
        /// <summary>
        /// Same lazy load for WW_FILM_OFFSET rows, in whatever order the helper returns them;
        /// SortedFilmOffsets gives MPEGFRAMENO order.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_FILM_OFFSET", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<FilmOffset> FilmOffsets
        {
        get
            {
                if (collectionFilmOffsets == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionFilmOffsets = new FeatureItemCollection<FilmOffset>(Connection);
                    }
                    else
                    {
                        collectionFilmOffsets = FeatureItem.Get<FilmOffset, FeatureItemCollection<FilmOffset>>(Connection, "WW_FILM_OFFSET","FID_FILM", FID);
                    }
                }
                return collectionFilmOffsets;
            }
        }
        #endregion
        /// <summary>
        /// The comparison is ordinal, so it is case-sensitive and a class named "ww_film" is
        /// rejected.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            return FEATURE_CLASS_NAME.Equals(featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// A static check that can run before a Film is built. A null argument is logged and
        /// rejected; any other feature passes only if its class name equals WW_FILM exactly, case
        /// included.
        /// </summary>
        public static bool IsValidFeature(Feature feature)
        {
            if (feature == null)
            {
               logger.Debug("argument is null");
                return false;
            }
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID,feature.FeatureClass );
            return FEATURE_CLASS_NAME.Equals(feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
