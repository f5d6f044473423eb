/*
 * Wraps a WW_COMPUTED_NET feature as a typed item that links, through stored FID keys, to a
 * hydraulic collection and a master-data collection, and that exposes eight child collections of
 * hydraulic elements. The key properties read and write the attributes directly. The parent
 * properties resolve those keys on every access, while each child collection is fetched once on
 * first read and then kept in its own field. In memory mode the child collections start empty
 * instead of being queried. The class-name checks confirm that a Feature belongs to
 * WW_COMPUTED_NET before it is wrapped.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Represents computed net
    /// </summary>
    [FeatureItem("WW_COMPUTED_NET")]
    public class ComputedNet : FeatureItem
    {
        /// <summary>
        /// Feature class name
        /// </summary>
        [PublicAPI] public new const string FEATURE_CLASS_NAME = "WW_COMPUTED_NET";

        /// <summary>
        /// Attribute. Field name: FID_HYDRAULIC_COLLECTION. DataType: LONG
        /// </summary>
        [PublicAPI] public const string ATTRIBUTE_FID_HYDRAULIC_COLLECTION = "FID_HYDRAULIC_COLLECTION";
        /// <summary>
        /// Attribute. Field name: FID_MASTERDATA_COLLECTION. DataType: LONG
        /// </summary>
        [PublicAPI] public const string ATTRIBUTE_FID_MASTERDATA_COLLECTION = "FID_MASTERDATA_COLLECTION";


        /// <summary>
        /// The logger is used only by IsValidFeature, at debug level.
        /// </summary>
        private static readonly ILog logger =
            LogManager.GetLogger(typeof(ComputedNet));

        /// <summary>
        /// Create instance.
        /// </summary>
        /// <param name="feature">Feature.</param>
        public ComputedNet([NotNull] Feature feature)
            : base(feature)
        {
        }
        /// <summary>
        /// Attribute. Field name: FID_HYDRAULIC_COLLECTION. DataType: LONG
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_HYDRAULIC_COLLECTION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_HYDRAULIC_COLLECTION)]
        public long? HydraulicCollectionFID
        {
            get
            {
                // Each read fetches the attribute again; this key is what HydraulicCollection
                // resolves.
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_HYDRAULIC_COLLECTION);
                return attr.ValueNullableLong;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_HYDRAULIC_COLLECTION);
                // For example, 12 stores the long 12; null clears the field, after which
                // HydraulicCollection returns null.
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                    return;
                }

                attr.Value = null;
            }
        }
        /// <summary>
        /// Attribute. Field name: FID_MASTERDATA_COLLECTION. DataType: LONG
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_MASTERDATA_COLLECTION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_MASTERDATA_COLLECTION)]
        public long? MasterdataCollectionFID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_MASTERDATA_COLLECTION);
                // This key is what MasterdataCollection resolves, and it is read and cleared the
                // same way as HydraulicCollectionFID.
                return attr.ValueNullableLong;
            }

            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_MASTERDATA_COLLECTION);
                if (value.HasValue)
                {
                    attr.Value = value.Value;
                    return;
                }

                attr.Value = null;
            }
        }
        /// <summary>
        /// Related item
        /// </summary>
        [ParentRelation("WW_HYDRAULIC_COLLECTION", "FID", "FID_HYDRAULIC_COLLECTION")]
        [CanBeNull]
        public HydraulicData HydraulicCollection
        {
            get
            {
                // Without a key, null comes back with no query; otherwise every access runs Get
                // against WW_HYDRAULIC_COLLECTION, typed as HydraulicData, and nothing is cached.
                if (!HydraulicCollectionFID.HasValue)
                {
                    return null;
                }

                // Get here is the static method inherited from FeatureItem, which this class
                // derives from directly.
                var result = Get<HydraulicData>(Connection, "WW_HYDRAULIC_COLLECTION", HydraulicCollectionFID.Value);
                return result;
            }
        }
        /// <summary>
        /// Related item
        /// </summary>
        [ParentRelation("WW_MASTERDATA_COLLECTION", "FID", "FID_MASTERDATA_COLLECTION")]
        [CanBeNull]
        public MasterData MasterdataCollection
        {
            get
            {
                // Same rule for WW_MASTERDATA_COLLECTION, with the result typed as MasterData.
                if (!MasterdataCollectionFID.HasValue)
                {
                    return null;
                }

                var result = Get<MasterData>(Connection, "WW_MASTERDATA_COLLECTION", MasterdataCollectionFID.Value);
                return result;
            }
        }
        /// <summary>
        /// Related collection.
        /// </summary>
        [ClearFeatureCacheField]
        FeatureItemCollection<HydDischarge> collectionHydDischarges;

        /// <summary>
        /// Related collection.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_DISCHARGE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydDischarge> HydDischarges
        {
            get
            {
                // On the first read the collection is built and stored in collectionHydDischarges;
                // every later read returns that same instance.
                if (collectionHydDischarges == null)
                {
                    // In memory mode no database query runs, and the collection starts empty; the
                    // mode is checked only on this first read.
                    if (IsMemoryMode)
                    {
                        collectionHydDischarges = new FeatureItemCollection<HydDischarge>(Connection);
                    }
                    else
                    {
                        // Loads the WW_HYD_DISCHARGE items whose FID_COMPUTED_NET equals this
                        // net's FID.
                        collectionHydDischarges =
                            Get<HydDischarge, FeatureItemCollection<HydDischarge>>(Connection,
                                "WW_HYD_DISCHARGE",
                                "FID_COMPUTED_NET", FID);
                    }
                }

                // Both branches assign the field, so the returned collection is never null.
                return collectionHydDischarges;
            }
        }
        /// <summary>
        /// Related collection.
        /// </summary>
        [ClearFeatureCacheField]
        FeatureItemCollection<HydFreeOutfall> collectionHydFreeOutfalls;

        /// <summary>
        /// Related collection.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_FREE_OUTFALL", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydFreeOutfall> HydFreeOutfalls
        {
            get
            {
                // Same lazy pattern as HydDischarges; the eight collections are loaded
                // independently, so reading one never loads another.
                if (collectionHydFreeOutfalls == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionHydFreeOutfalls = new FeatureItemCollection<HydFreeOutfall>(Connection);
                    }
                    else
                    {
                        // Queries WW_HYD_FREE_OUTFALL by FID_COMPUTED_NET equal to this FID.
                        collectionHydFreeOutfalls =
                            Get<HydFreeOutfall, FeatureItemCollection<HydFreeOutfall>>(Connection,
                                "WW_HYD_FREE_OUTFALL",
                                "FID_COMPUTED_NET", FID);
                    }
                }

                return collectionHydFreeOutfalls;
            }
        }
        /// <summary>
        /// Related collection.
        /// </summary>
        [ClearFeatureCacheField]
        FeatureItemCollection<HydManhole> collectionHydManholes;

        /// <summary>
        /// Related collection.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_MANHOLE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydManhole> HydManholes
        {
            get
            {
                // Built on the first read and reused afterwards, like the other child collections.
                if (collectionHydManholes == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionHydManholes = new FeatureItemCollection<HydManhole>(Connection);
                    }
                    else
                    {
                        // Queries WW_HYD_MANHOLE by FID_COMPUTED_NET equal to this FID.
                        collectionHydManholes =
                            Get<HydManhole, FeatureItemCollection<HydManhole>>(Connection,
                                "WW_HYD_MANHOLE",
                                "FID_COMPUTED_NET", FID);
                    }
                }

                return collectionHydManholes;
            }
        }
        /// <summary>
        /// Related collection.
        /// </summary>
        [ClearFeatureCacheField]
        FeatureItemCollection<HydOutfall> collectionHydOutfalls;

        /// <summary>
        /// Related collection.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_OUTFALL", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydOutfall> HydOutfalls
        {
            get
            {
                // Same caching and memory-mode rules as HydDischarges.
                if (collectionHydOutfalls == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionHydOutfalls = new FeatureItemCollection<HydOutfall>(Connection);
                    }
                    else
                    {
                        // Queries WW_HYD_OUTFALL by FID_COMPUTED_NET equal to this FID.
                        collectionHydOutfalls =
                            Get<HydOutfall, FeatureItemCollection<HydOutfall>>(Connection,
                                "WW_HYD_OUTFALL",
                                "FID_COMPUTED_NET", FID);
                    }
                }

                return collectionHydOutfalls;
            }
        }
        /// <summary>
        /// Related collection.
        /// </summary>
        [ClearFeatureCacheField]
        FeatureItemCollection<HydPump> collectionHydPumps;

        /// <summary>
        /// Related collection.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_PUMP", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydPump> HydPumps
        {
            get
            {
                // Built on the first read and reused afterwards; memory mode leaves it empty.
                if (collectionHydPumps == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionHydPumps = new FeatureItemCollection<HydPump>(Connection);
                    }
                    else
                    {
                        // Queries WW_HYD_PUMP by FID_COMPUTED_NET equal to this FID.
                        collectionHydPumps =
                            Get<HydPump, FeatureItemCollection<HydPump>>(Connection,
                                "WW_HYD_PUMP",
                                "FID_COMPUTED_NET", FID);
                    }
                }

                return collectionHydPumps;
            }
        }
        /// <summary>
        /// Related collection.
        /// </summary>
        [ClearFeatureCacheField]
        FeatureItemCollection<HydSection> collectionHydSections;

        /// <summary>
        /// Related collection.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_SECTION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydSection> HydSections
        {
            get
            {
                // Same lazy, one-time construction as the other collections.
                if (collectionHydSections == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionHydSections = new FeatureItemCollection<HydSection>(Connection);
                    }
                    else
                    {
                        // Queries WW_HYD_SECTION by FID_COMPUTED_NET equal to this FID.
                        collectionHydSections =
                            Get<HydSection, FeatureItemCollection<HydSection>>(Connection,
                                "WW_HYD_SECTION",
                                "FID_COMPUTED_NET", FID);
                    }
                }

                return collectionHydSections;
            }
        }
        /// <summary>
        /// Related collection.
        /// </summary>
        [ClearFeatureCacheField]
        FeatureItemCollection<HydStorageSite> collectionHydStorageSites;

        /// <summary>
        /// Related collection.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_STORAGE_SITE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydStorageSite> HydStorageSites
        {
            get
            {
                // Built on the first read and then kept in collectionHydStorageSites.
                if (collectionHydStorageSites == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionHydStorageSites = new FeatureItemCollection<HydStorageSite>(Connection);
                    }
                    else
                    {
                        // Queries WW_HYD_STORAGE_SITE by FID_COMPUTED_NET equal to this FID.
                        collectionHydStorageSites =
                            Get<HydStorageSite, FeatureItemCollection<HydStorageSite>>(Connection,
                                "WW_HYD_STORAGE_SITE",
                                "FID_COMPUTED_NET", FID);
                    }
                }

                return collectionHydStorageSites;
            }
        }
        /// <summary>
        /// Related collection.
        /// </summary>
        [ClearFeatureCacheField]
        FeatureItemCollection<HydValve> collectionHydValves;

        /// <summary>
        /// Related collection.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_VALVE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydValve> HydValves
        {
            get
            {
                // The last of the eight child collections, with the same caching and memory-mode
                // rules.
                if (collectionHydValves == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionHydValves = new FeatureItemCollection<HydValve>(Connection);
                    }
                    else
                    {
                        // Queries WW_HYD_VALVE by FID_COMPUTED_NET equal to this FID.
                        collectionHydValves =
                            Get<HydValve, FeatureItemCollection<HydValve>>(Connection,
                                "WW_HYD_VALVE",
                                "FID_COMPUTED_NET", FID);
                    }
                }

                return collectionHydValves;
            }
        }

        /// <summary>
        /// Protected method. See <see cref="FeatureItem.IsValidFeatureClass"/>
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
            => string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);

        /// <summary>
        /// Determines if a feature is a valid object of the class.
        /// </summary>
        /// <returns>true if it is a valid object of the class, false otherwise</returns>
        public new static bool IsValidFeature([NotNull] Feature feature)
        {
            // A null argument is logged and gives false instead of an exception.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // The FID and feature class are logged before the name test, which helps trace which
            // features were checked.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

            // The ordinal, case-sensitive comparison means only the exact name WW_COMPUTED_NET
            // passes; IsValidFeatureClass applies the same test.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
