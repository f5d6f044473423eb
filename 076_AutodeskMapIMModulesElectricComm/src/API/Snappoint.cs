using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Templates;
using Autodesk.Map.IM.Templates.Data;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// Provides access to a database feature Snappoint
    /// </summary>
    [FeatureItem("EL_SNAPPOINT")]
    public class Snappoint : PointFeatureItem, ICrossSectionSubitem
    {
        // ReSharper disable once InconsistentNaming
        internal const int MAX_UNASSIGNED_POSITION_NUMBER = 1000;
        /// <summary>
        /// Debug output for template lookups and class or feature validation goes to this logger.
        /// The debug messages are formatted only when debug logging is enabled.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(Snappoint));
        /// <summary>
        /// Cached lazily by the FeatureGroupFeature getter, or supplied by the two-argument
        /// constructor. Once set, it is never looked up again.
        /// </summary>
        private FeatureGroupFeature featureGroupFeature;

        /// <summary>
        /// Name of the Snappoint feature class
        /// </summary>
        public const string FEATURE_CLASS_NAME = "EL_SNAPPOINT";

        /// <summary>
        /// Returns <see cref="FeatureGroupFeature"/> of this snappoint
        /// </summary>
        public FeatureGroupFeature FeatureGroupFeature
        {
            get
            {
                // The lookup runs only while the cache is null. If no member of the group matches
                // this FID, the getter returns null and the lookup repeats on the next call.
                if (featureGroupFeature == null)
                {
                    long featureFid = FID;
                    DocumentPlugIn templatePlugIn = GetTemplatePlugIn();

                    // The group is found by the feature's FID together with its feature class ID.
                    // A FID alone would not identify the group's entry.
                    FeatureGroup featureGroup = templatePlugIn.FeatureGroupList.GetFeatureGroupOfFeature(Feature.FID, Feature.FeatureClass.ID);
                    if (featureGroup == null)
                    {
                        // A snappoint outside any template feature group is treated as an error,
                        // not as a null result.
                        throw new FeatureNotPartOfTemplateException(Feature);
                    }

                    foreach (FeatureGroupFeature item in featureGroup.Features)
                    {
                        // Only the first entry with a matching FID is kept. Any later duplicates
                        // in the same group are ignored.
                        if (item.FeatureFid == featureFid)
                        {
                            featureGroupFeature = item;
                            break;
                        }
                    }
                }

                return featureGroupFeature;
            }
        }

        /// <summary>
        /// Cached occupancy. Null means not yet known, so Empty queries the database. A value of -1
        /// or any other value of zero or less means known to be empty. A positive value is the FID
        /// of the occupying child feature. SetEmptyState fills it, and the event handlers keep it
        /// current.
        /// </summary>
        private long? fidOccupyingFeature;

        /// <summary>
        /// Determines whether snappoint is assigned to some feature (cross section, duct, conductor, snappoint).
        /// </summary>
        /// <returns>true - snappoint is empty.</returns>
        public bool IsEmpty()
        {
            // Unlike the cached path, this check walks every relation registered for this feature
            // class. It is not limited to relations whose parent column is FID.
            IList<Relation> relations = Connection.Relations[FeatureClass.Name];
            foreach (Relation relation in relations)
            {
                // A relation is skipped unless this snappoint is its parent, its child is not a
                // logging class, and this feature has a non-null value in the parent column.
                // (This version has no logging feature classes.)
                if (!relation.ParentTableName.Equals(FEATURE_CLASS_NAME, StringComparison.InvariantCultureIgnoreCase) ||
                    !Feature.Attributes.Contains(relation.ParentColumnName) ||
                    Feature.Attributes.Get(relation.ParentColumnName).IsDBNull)
                {
                    continue;
                }

                // The parent value is written into the filter text as a literal, with invariant
                // culture so that numbers format the same on every locale. For example, a parent
                // value of 42 in child column FID_SNAPPOINT gives "FID_SNAPPOINT=42".
                string condition = string.Format(CultureInfo.InvariantCulture, "{0}={1}",
                                                 relation.ChildColumnName,
                                                 Feature.Attributes.Get(relation.ParentColumnName).Value);
                long count = relation.ChildFeatureClass.GetFeatureCount(condition);
                if (count > 0)
                {
                    // The first child found decides the answer, so the remaining relations are not
                    // queried.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns one of attachement points (cross section, conductor or duct)
        /// </summary>
        /// <returns>the snappoint feature or null.</returns>
        [CanBeNull]
        public Autodesk.Map.IM.Data.Feature GetFeature()
        {
            // Ducts are checked before conductors. If both reference this snappoint, the first
            // duct wins. Cross sections and other snappoints are never returned here.
            FeatureItemCollection<CrossSectionDuct> crossSectionDucts = this.GetCrossSectionDucts();
            if (crossSectionDucts.Count > 0)
            {
                return crossSectionDucts[0].Feature;
            }

            FeatureItemCollection<CrossSectionConductor> crossSectionConductors = this.GetCrossSectionConductors();
            if (crossSectionConductors.Count > 0)
            {
                return crossSectionConductors[0].Feature;
            }

            return null;
        }

        /// <summary>
        /// Determines whether the specified object is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            Snappoint snappoint = obj as Snappoint;
            if (snappoint == null)
            {
                return false;
            }

            // Equality depends only on FID. Two wrappers around different feature objects with the
            // same FID are equal, and so are two new features that share a FID.
            return FID == snappoint.FID;
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer that is the hash code for this instance.
        /// </returns>
        public override int GetHashCode()
        {
            // Matches Equals: the hash is taken from FID alone.
            return FID.GetHashCode();
        }

        [NotNull]
        private DocumentPlugIn GetTemplatePlugIn()
        {
            Log.Debug("Get the Template PlugIn");
            DocumentPlugIn templatePlugIn = Connection.GetTemplatePlugIn();
            // A missing plug-in and a plug-in without feature groups are treated the same way.
            // Callers can rely on a non-null result.
            if (templatePlugIn == null || !templatePlugIn.FeatureGroupAvailable)
            {
                throw new TemplateMetaTablesNotFoundException(Resources.exception_TemplateMetaTablesNotFoundOrNotLoaded);
            }

            return templatePlugIn;
        }

        /// <summary>
        /// Return empty state for snappoint
        /// </summary>
        public bool Empty
        {
            get
            {
                // With no cached value, each read runs the full database check in IsEmpty and does
                // not store the result.
                if (!fidOccupyingFeature.HasValue)
                {
                    return IsEmpty();
                }
                // SetEmptyState seeds the cache with -1, which counts as empty here. Only a
                // positive occupying FID makes the snappoint non-empty.
                return fidOccupyingFeature.Value <= 0;
            }
        }

        /// <summary>
        /// Reset empty state for snappoint
        /// </summary>
        public void ResetEmptyState()
        {
            // The cache is cleared before unsubscribing, so Empty falls back to querying the
            // database.
            fidOccupyingFeature = null;
            // Removes the handlers that SetEmptyState attached. A C# event unsubscribe that finds
            // no matching handler does nothing, so calling this more than once is harmless.
            ObserveEmptyState(false);
        }

        private void ObserveEmptyState(bool observe)
        {
            // The relation list is cached per connection, so subscribe and unsubscribe walk the
            // same child classes.
            foreach (Relation relation in GetRelatedFeatureClasses(Connection))
            {
                // These filters repeat those already applied in GetRelatedFeatureClasses. They
                // keep the subscribed set identical if that list ever holds other relations.
                if (!relation.ParentColumnName.Equals("FID", StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }

                FeatureClass childFeatureClass = relation.ChildFeatureClass;
                if (childFeatureClass == null)
                {
                    continue;
                }

                // Every call with true adds another handler. Calling SetEmptyState twice on the
                // same instance without a reset in between makes each event fire that many times.
                if (observe)
                {
                    childFeatureClass.Updated += FeatureUpdated;
                    childFeatureClass.Deleted += FeatureDelete;
                    childFeatureClass.Inserted += FeatureInserted;
                }
                else
                {
                    childFeatureClass.Updated -= FeatureUpdated;
                    childFeatureClass.Deleted -= FeatureDelete;
                    childFeatureClass.Inserted -= FeatureInserted;
                }
            }
        }

        private void FeatureUpdated(object sender, Events.FeatureEventArgs e)
        {
            // Stays null when the updated class has no relation here or its foreign key is null.
            // In both cases the update is treated as pointing away from this snappoint.
            long? fk = null;
            foreach (Relation relation in GetRelatedFeatureClasses(Connection))
            {
                if (ReferenceEquals(relation.ChildFeatureClass, e.FeatureClass))
                {
                    // Only the first relation whose child class is the event's class is examined.
                    Autodesk.Map.IM.Data.Attribute parentAttribute = e.Feature.Attributes.Get(relation.ChildColumnName);
                    if (parentAttribute.IsDBNull)
                    {
                        break;
                    }

                    fk = parentAttribute.ValueLong;
                    break;
                }
            }

            // If the current occupant was updated and no longer points at this FID, the cache
            // becomes unknown rather than empty, so the next Empty read queries the database
            // again.
            if (fidOccupyingFeature.HasValue && e.FID == fidOccupyingFeature.Value)
            {
                if (!fk.HasValue || fk.Value != FID)
                {
                    fidOccupyingFeature = null;
                }
            }
            else if (fk.HasValue)
            {
                if (fk == FID)
                {
                    fidOccupyingFeature = e.FID;
                }
            }
        }

        private void FeatureDelete(object sender, Events.FidEventArgs e)
        {
            // Deleting the occupant resets the cache to unknown rather than empty, because another
            // child may still reference this snappoint.
            if (fidOccupyingFeature.HasValue && fidOccupyingFeature == e.FID)
            {
                fidOccupyingFeature = null;
            }
        }


        private void FeatureInserted(object sender, Events.FeatureEventArgs e)
        {
            foreach (Relation relation in GetRelatedFeatureClasses(Connection))
            {
                if (ReferenceEquals(relation.ChildFeatureClass, e.FeatureClass))
                {
                    Autodesk.Map.IM.Data.Attribute parentAttribute = e.Feature.Attributes.Get(relation.ChildColumnName);
                    // Only a new child whose foreign key equals this FID becomes the occupant.
                    // Other inserts leave the cache as it is.
                    if (parentAttribute.IsDBNull || parentAttribute.ValueLong != FID)
                    {
                        break;
                    }

                    fidOccupyingFeature = e.FID;
                    break;
                }
            }
        }

        /// <summary>
        /// Gets the snappoint for a given feature, or null if the feature is not a snappoint feature.
        /// </summary>
        /// <param name="feature">Database feature which is possibly a snappoint feature.</param>
        /// <returns>the snappoint or null.</returns>
        [CanBeNull]
        public static Snappoint Get([NotNull] Autodesk.Map.IM.Data.Feature feature)
        {
            if (feature == null)
            {
                throw new ArgumentNullException("feature");
            }

            // Returns null for a feature of another class instead of throwing. A null feature
            // throws.
            return IsValidFeature(feature) ? new Snappoint(feature) : null;
        }

        /// <summary>
        /// Gets the snappoints for a given <see cref="CrossSection"/>
        /// </summary>
        /// <param name="crossSection">The cross section.</param>
        /// <returns>the snappoints.</returns>
        [NotNull]
        public static FeatureItemCollection<Snappoint> Get([NotNull] CrossSection crossSection)
        {
            if (crossSection == null)
            {
                throw new ArgumentNullException("crossSection");
            }

            FeatureItemCollection<Snappoint> snappoints = crossSection.GetSnappoints();
            // Occupancy is filled in one batch for the whole collection and handlers are attached.
            // Callers get snappoints whose Empty read needs no further query.
            SetEmptyState(snappoints);
            return snappoints;
        }
        /// <summary>
        /// Gets the snappoints for a given <see cref="CrossSectionDuct"/>
        /// </summary>
        /// <param name="crossSectionDuct">The cross section duct.</param>
        /// <returns>the snappoints.</returns>
        [NotNull]
        public  static FeatureItemCollection<Snappoint> Get([NotNull] CrossSectionDuct crossSectionDuct)
        {
            if (crossSectionDuct == null)
            {
                throw new ArgumentNullException("crossSectionDuct");
            }

            FeatureItemCollection<Snappoint> snappoints = crossSectionDuct.GetSnappoints();
            SetEmptyState(snappoints);
            return snappoints;
        }

        /// <summary>
        /// Sets the empty state for snappoints.
        /// </summary>
        /// <param name="snappoints">The snappoints.</param>
        public static void SetEmptyState([NotNull] FeatureItemCollection<Snappoint> snappoints)
        {
            if (snappoints == null)
            {
                throw new ArgumentNullException("snappoints");
            }
            // An empty collection returns before any handler is attached or any query runs.
            if (snappoints.Count == 0)
            {
                return;
            }

            Snappoint snappoint0 = snappoints[0];
            // Every snappoint is assumed to share the first one's connection. All queries and the
            // relation cache use it.
            TBConnection connection = snappoint0.Connection;

            foreach (Snappoint ids in snappoints)
            {
                // Marks every snappoint as known empty before the queries. Snappoints that no
                // child references keep -1 and read as empty.
                ids.fidOccupyingFeature = -1;
                ids.ObserveEmptyState(true);
            }

            IList<Relation> relations = GetRelatedFeatureClasses(connection);

            foreach (Relation relation in relations)
            {
                // Use a where like: childfk in Parameter(1) OR childfk in Parameter(2) OR childfk in Parameter(3)
                // To avoid having too many parameters use: childfk in Parameter(1) OR childfk in (parameter(2), parameter(3))
                IEnumerable<KeyValuePair<string, IList<DataParameter>>> sqlWhereForRelation = connection.BuildMultipleInConditionsEnumerable(DbDataType.Int64,
                    snappoints.GetFIDs(), relation.ChildTableName, relation.ChildColumnName);

                // The table and column names come from the relation metadata and are formatted in.
                // Only the FID values go in as parameters.
                string sql = string.Format("select FID, {0} from {1} where ", relation.ChildColumnName, relation.ChildTableName);
                List<KeyValuePair<long, long>> fidList = new List<KeyValuePair<long, long>>();
                using (Command command = connection.CreateCommand())
                {
                    foreach (KeyValuePair<string, IList<DataParameter>> pair in sqlWhereForRelation)
                    {
                        command.CommandText = sql + pair.Key;
                        // One command is reused for every fragment. Parameters are cleared after
                        // each run so that they do not pile up across fragments.
                        command.Parameters.AddRange(pair.Value);
                        using (DataReader dataReader = command.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                // Each pair is (child FID, foreign key to a snappoint). The
                                // foreign key column is read as a non-null Int64.
                                fidList.Add(new KeyValuePair<long, long>(dataReader.GetInt64(0), dataReader.GetInt64(1)));
                            }
                        }
                        command.Parameters.Clear();
                    }
                }

                foreach (KeyValuePair<long, long> pair in fidList)
                {
                    // Rows whose foreign key is not in this collection are skipped. When several
                    // children point at one snappoint, the last row read wins.
                    if (snappoints.Contains(pair.Value))
                    {
                        snappoints[pair.Value].fidOccupyingFeature = pair.Key;
                    }
                }
            }
        }

        [NotNull]
        private static List<Relation> GetRelatedFeatureClasses([NotNull] TBConnection connection)
        {
            if(connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            // The filtered relation list is cached on the connection under this key. Later calls
            // reuse it, and changes to the relations after the first call are not seen.
            UserTagKey userTagKey = new UserTagKey(typeof(Snappoint), "RelatedKeys");
            List<Relation> relations;
            if (connection.UserTags.TryGetValue(userTagKey, out relations))
            {
                return relations;
            }

            var ecsRelations = connection.Relations[FEATURE_CLASS_NAME, true, false];
            relations = new List<Relation>(ecsRelations.Count);
            foreach (Relation relation in ecsRelations)
            {
                // Only non-logging children whose relation hangs off this class's FID column are
                // kept. These are the rows whose foreign key holds a snappoint FID.
                if (!relation.ParentColumnName.Equals("FID", StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }
                relations.Add(relation);
            }
            // The third argument is passed as true; its effect on an existing key is decided by
            // the UserTags collection.
            connection.UserTags.Add(userTagKey, relations, true);
            return relations;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="Snappoint"/> class using a given <see cref="Autodesk.Map.IM.Data.Feature"/>.
        /// </summary>
        /// <param name="feature">The user instance.</param>
        public Snappoint([NotNull] Autodesk.Map.IM.Data.Feature feature) : base(feature)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Snappoint"/> class using a given <see cref="Autodesk.Map.IM.Data.Feature"/>.
        /// </summary>
        /// <param name="feature">The user instance.</param>
        /// <param name="featureGroupFeature">The network connectivity instance of the snappoint (&gt;this may be null).</param>
        public Snappoint([NotNull] Autodesk.Map.IM.Data.Feature feature, [CanBeNull] FeatureGroupFeature featureGroupFeature)
            : this(feature)
        {
            // Preloading the group feature here means the FeatureGroupFeature getter skips the
            // template lookup.
            this.featureGroupFeature = featureGroupFeature;
        }

        private IFeatureItemFetcher featureItemFetcher;

        /// <summary>
        /// Returns the <see cref="IFeatureItemFetcher" />, that is used to load sub items.
        /// </summary>
        /// <returns>The <see cref="IFeatureItemFetcher" />.</returns>
        [NotNull]
        public IFeatureItemFetcher FeatureItemFetcher
        {
            get
            {
                // The fetcher is fetched once per instance and reused for all sub-item loads.
                if (featureItemFetcher == null)
                {
                    // Set the fetcher.
                    featureItemFetcher = Autodesk.Map.IM.Modules.Common.API.FeatureItemFetcher.GetInstance(Connection, "ElectricFeatureFetcher", true);
                }
                return featureItemFetcher;
            }
        }

        /// <summary>
        /// Name of Snappoint attribute "FID_CS_DUCT"
        /// </summary>
        public const string ATTRIBUTE_FID_CS_DUCT = "FID_CS_DUCT";
        /// <summary>
        /// The fid of the cross section duct, the snappoint belongs to.
        /// </summary>
        [AttributeValidationRule("EL_SNAPPOINT", ATTRIBUTE_FID_CS_DUCT)]
        public long? CrossSectionDuctFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CS_DUCT);
                if (attribute.IsDBNull)
                {
                    return null;
                }

                return attribute.ValueLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CS_DUCT);

                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Name of Snappoint attribute FID_CS_ORIGIN
        /// </summary>
        public const string ATTRIBUTE_FID_CS_ORIGIN = "FID_CS_ORIGIN";
        /// <summary>
        /// The fid of the cross section, the snappoint belongs to.
        /// </summary>
        [AttributeValidationRule("EL_SNAPPOINT", ATTRIBUTE_FID_CS_ORIGIN)]
        public long? CrossSectionFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CS_ORIGIN);
                if (attribute.IsDBNull)
                {
                    return null;
                }

                return attribute.ValueLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CS_ORIGIN);

                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Name of Snappoint attribute "IS_ASSIGNED"
        /// </summary>
        public const string ATTRIBUTE_IS_ASSIGNED = "IS_ASSIGNED";

        /// <summary>
        /// Airtubes: Defines if a snappoint is used or if it is availabe for tubes.
        /// </summary>
        [AttributeValidationRule("EL_SNAPPOINT", ATTRIBUTE_IS_ASSIGNED)]
        public bool? IsAssigned
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_ASSIGNED);
                if (attribute.IsDBNull)
                {
                    return null;
                }

                return attribute.ValueBool;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_ASSIGNED);

                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Name of Snappoint attribute POSITION_NUMBER
        /// </summary>
        public const string ATTRIBUTE_POSITION_NUMBER = "POSITION_NUMBER";

        /// <summary>
        /// Airtubes: Defines the Position number of the snappoint.
        /// </summary>
        [AttributeValidationRule("EL_SNAPPOINT", ATTRIBUTE_POSITION_NUMBER)]
        public long? PositionNumber
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_POSITION_NUMBER);
                if (attribute.IsDBNull)
                {
                    return null;
                }

                return attribute.ValueLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_POSITION_NUMBER);

                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Name of Snappoint attribute "POSITION_NUMBER_TEXT"
        /// </summary>
        public const string ATTRIBUTE_POSITION_NUMBER_TEXT = "POSITION_NUMBER_TEXT";

        /// <summary>
        /// Airtubes: Defines the Position number text of the snappoint.
        /// </summary>
        [AttributeValidationRule("EL_SNAPPOINT", ATTRIBUTE_POSITION_NUMBER_TEXT)]
        [CanBeNull]
        public string PositionNumberText
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_POSITION_NUMBER_TEXT);
                if (attribute.IsDBNull)
                {
                    return null;
                }

                return attribute.ValueString;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_POSITION_NUMBER_TEXT);
                // Unlike the numeric setters, null is assigned directly.
                attribute.Value = value;
            }
        }

        /// <summary>
        /// Name of Snappoint attribute POSITION_ORDER
        /// </summary>
        public const string ATTRIBUTE_POSITION_ORDER = "POSITION_ORDER";

        /// <summary>
        /// Position order
        /// </summary>
        [AttributeValidationRule("EL_SNAPPOINT", ATTRIBUTE_POSITION_ORDER)]
        public long? PositionOrder
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_POSITION_ORDER);
                if (attribute.IsDBNull)
                {
                    return null;
                }

                return attribute.ValueLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_POSITION_ORDER);

                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Name of Snappoint attribute FID_SNAPPOINT
        /// </summary>
        public const string ATTRIBUTE_FID_SNAPPOINT = "FID_SNAPPOINT";

        /// <summary>
        /// Fid of the upstream snappoint
        /// </summary>
        [AttributeValidationRule("EL_SNAPPOINT", ATTRIBUTE_FID_SNAPPOINT)]
        public long? SnappointFID
        {
            get
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_SNAPPOINT);
                if (attribute.IsDBNull)
                {
                    return null;
                }

                return attribute.ValueLong;
            }
            set
            {
                Autodesk.Map.IM.Data.Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_SNAPPOINT);

                if (value.HasValue)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Returns the <see cref="CrossSection"/> this Snappoint relates to.
        /// </summary>
        /// <returns>the cross section or <c>null</c></returns>
        [CanBeNull]
        public CrossSection GetCrossSection()
        {
            if (!CrossSectionFID.HasValue)
            {
                return null;
            }

            return CrossSection.Get(Connection, CrossSectionFID.Value);
        }

        /// <summary>
        /// Returns the <see cref="CrossSectionDuct"/> this Snappoint relates to.
        /// </summary>
        /// <returns>the cross section duct or <c>null</c></returns>
        [CanBeNull]
        public CrossSectionDuct GetCrossSectionDuct()
        {
            if (!CrossSectionDuctFID.HasValue)
            {
                return null;
            }

            return CrossSectionDuct.Get(Connection, CrossSectionDuctFID.Value);
        }


        /// <summary>
        /// Returns the upstream <see cref="Snappoint"/>.
        /// </summary>
        /// <returns>the upstream snappoint or <c>null</c></returns>
        [CanBeNull]
        public Snappoint GetSnappoint()
        {
            if (!SnappointFID.HasValue)
            {
                return null;
            }

            // The upstream snappoint is loaded without occupancy data, so Empty on the result
            // queries the database.
            return Get(Connection, SnappointFID.Value);
        }

        /// <summary>
        /// Gets a collection of <see cref="CrossSectionConductor"/> instances, which reference this instance.
        /// </summary>
        /// <returns>The collection.</returns>
        [NotNull]
        public FeatureItemCollection<CrossSectionConductor> GetCrossSectionConductors()
        {
            FeatureItemCollection<CrossSectionConductor> coll = Get<CrossSectionConductor, FeatureItemCollection<CrossSectionConductor>>(Connection, "EL_CS_CONDUCTOR",
                                                                       ATTRIBUTE_FID_SNAPPOINT, FID);
            return coll;
        }

        /// <summary>
        /// Gets the number of <see cref="CrossSectionConductor"/> instances, which reference this instance.
        /// </summary>
        /// <returns>The count.</returns>
        public long GetCrossSectionConductorsCount()
        {
            FeatureClass fc = Connection.FeatureClasses.Get("EL_CS_CONDUCTOR");
            // The column name is quoted and the FID is inserted as a literal. This must match the
            // column used by GetCrossSectionConductors.
            return fc.GetFeatureCount(string.Format("\"{0}\" = {1}", ATTRIBUTE_FID_SNAPPOINT, FID));
        }

        /// <summary>
        /// Gets a collection of <see cref="CrossSectionDuct"/> instances, which reference this instance.
        /// </summary>
        /// <returns>The collection.</returns>
        [NotNull]
        public FeatureItemCollection<CrossSectionDuct> GetCrossSectionDucts()
        {
            FeatureItemCollection<CrossSectionDuct> coll = FeatureItem.Get<CrossSectionDuct, FeatureItemCollection<CrossSectionDuct>>(Connection,
                                                                       "EL_CS_DUCT",
                                                                       ATTRIBUTE_FID_SNAPPOINT, FID);
            return coll;
        }

        /// <summary>
        /// Gets the number of <see cref="CrossSectionDuct"/> instances, which reference this instance.
        /// </summary>
        /// <returns>The count.</returns>
        public long GetCrossSectionDuctsCount()
        {
            FeatureClass fc = Connection.FeatureClasses.Get("EL_CS_DUCT");
            return fc.GetFeatureCount(string.Format("\"{0}\" = {1}", ATTRIBUTE_FID_SNAPPOINT, FID));
        }

        /// <summary>
        /// Gets a collection of <see cref="Snappoint"/> instances, which reference this instance to provide the downstream snappoints.
        /// </summary>
        /// <returns>The Snappoint collection.</returns>
        [NotNull]
        public FeatureItemCollection<Snappoint> GetSnappointList()
        {
            FeatureItemCollection<Snappoint> coll = FeatureItem.Get<Snappoint, FeatureItemCollection<Snappoint>>(Connection,
                                                                       FEATURE_CLASS_NAME,
                                                                       ATTRIBUTE_FID_SNAPPOINT, FID);
            return coll;
        }

        /// <summary>
        /// Gets the number of <see cref="Snappoint"/> instances, which reference this instance to provide the downstream snappoints.
        /// </summary>
        /// <returns>The Snappoint collection count.</returns>
        public long GetSnappointListCount()
        {
            FeatureClass fc = Connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
            return fc.GetFeatureCount(string.Format("\"{0}\" = {1}", ATTRIBUTE_FID_SNAPPOINT, FID));
        }

        /// <summary>
        /// Checks if a given <paramref name="featureClass"/>is a valid Snappoint <see cref="FeatureClass"/>.
        /// </summary>
        /// <param name="featureClass">The <see cref="FeatureClass" />.</param>
        /// <returns><c>True</c>, if the <paramref name="featureClass"/> is valid as SnappointFeatureClass, <c>false</c>, otherwise.</returns>
        protected override bool IsValidFeatureClass([CanBeNull] FeatureClass featureClass)
        {
            if (featureClass == null)
            {
                Log.Debug("argument is null");
                return false;
            }
            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat("Validate FeatureClass {0}", featureClass.Name);
            }
            // Class names are compared without regard to case.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Checks if a given <paramref name="feature"/>is a valid Snappoint <see cref="Feature"/>.
        /// </summary>
        /// <param name="feature">The <see cref="Feature" />.</param>
        /// <returns><c>True</c>, if the <paramref name="feature"/> is valid as Snappoint Feature, <c>false</c>, otherwise.</returns>
        public static bool IsValidFeature([CanBeNull] Autodesk.Map.IM.Data.Feature feature)
        {
            if (feature == null)
            {
                Log.Debug("argument is null");
                return false;
            }
            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            }
            // A feature whose class is named EL_SNAPPOINT in any letter case counts as a
            // snappoint.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Creates a new empty and transient <see cref="Snappoint"/> instance.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>The new instance.</returns>
        [NotNull]
        public static Snappoint CreateNew([NotNull] TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            FeatureClass fc = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
            // The feature is created but not stored. Its FID and attributes are only whatever the
            // feature class gives a new feature.
            Autodesk.Map.IM.Data.Feature feature = fc.CreateFeature();
            return new Snappoint(feature);
        }

        /// <summary>
        /// Gets an instance for a given FID from the database.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="fid">The fid.</param>
        /// <returns>The feature or <c>null</c>.</returns>
        [CanBeNull]
        public static Snappoint Get([NotNull] TBConnection connection, long fid)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            FeatureClass fc = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
            Autodesk.Map.IM.Data.Feature feature = fc.GetFeature(fid);
            // A FID with no feature in the class gives null rather than an exception.
            if (feature == null)
            {
                return null;
            }
            return new Snappoint(feature);
        }

        /// <summary>
        /// Gets a collection of instances for the provided FIDs from the database.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="fids">The fid array.</param>
        [NotNull]
        public static FeatureItemCollection<Snappoint> Get([NotNull] TBConnection connection, [NotNull] long[] fids)
        {
            return Get<Snappoint, FeatureItemCollection<Snappoint>>(connection, FEATURE_CLASS_NAME, fids);
        }
    }
}
