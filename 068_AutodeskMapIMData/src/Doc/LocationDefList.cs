using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.Doc.Schematics;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using System;
using System.Collections.Generic;
using HashSet = Autodesk.Map.IM.Collections.Generic.HashSet<long>;

namespace Autodesk.Map.IM.Data.Doc
{
    /// <summary>
    /// This class is a collection class which contains a list of <see cref="LocationDef"/>.
    /// </summary>
    public class LocationDefList : MetaDataList<LocationDef>
    {
        #region Constants
        /// <summary>
        /// Specifies the logical name of the database table containing the location definitions.
        /// </summary>
        public const string TABLE_NAME = "TB_LOCATION_DEF";

        /// <summary>
        /// Specifies the real name of the attribute indicating the identifier of the
        /// geometry feature class at the table containing the location definitions.
        /// </summary>
        public const string FID_GEOM = "FID_GEOM";

        /// <summary>
        /// Specifies the real name of the attribute indicating the identifier of the
        /// attribute feature class at the table containing the location definitions.
        /// </summary>
        public const string FID_ATTR = "FID_ATTR";

        /// <summary>
        /// Specifies the real name of the attribute indicating the identifier of the
        /// geometry feature class at the table containing the location definitions.
        /// </summary>
        public const string F_CLASS_ID_GEOM = "F_CLASS_ID_GEOM";

        /// <summary>
        /// Specifies the real name of the attribute indicating the identifier of the
        /// attribute feature class at the table containing the location definitions. 
        /// </summary>
        public const string F_CLASS_ID_ATTR = "F_CLASS_ID_ATTR";

        /// <summary>
        /// Relations are created from the location class's FID_ATTR column to this FID column of
        /// the thematic class, so both names must stay in step with InsertTBRelation and
        /// RemoveTBRelation.
        /// </summary>
        private const string FID = "FID";
        #endregion

        #region Fields
        private readonly TBConnection connection;
        private readonly DBTable table;

        /// <summary>
        /// Never null: it starts as the default view and SetSelectedLocationDef rejects null, so
        /// readers of Selected need no null check.
        /// </summary>
        private LocationDef locationDef;
        /// <summary>
        /// Holds only a display name, so its IDs stay unset and it matches no stored row and no
        /// feature class.
        /// </summary>
        private readonly LocationDef defaultLocationDef;

        // In that hash set are all feature class IDs that are not allowed
        // to add to tb_relation table, because this operation is not wanted.
        private HashSet featureClassIDs = new HashSet();

        // In this hashSet are all topicNames which feature classes are not allowed
        // to add to tb_relation table.
        private readonly Autodesk.Map.IM.Collections.Generic.HashSet<string> topicNames = new Autodesk.Map.IM.Collections.Generic.HashSet<string>();

        // For performance reasons should be parentTopicNames to remember in that hash set, 
        // for parent topic of the just inserted or removed featureClasses.
        // So that we don't need to load it every time.
        private readonly Autodesk.Map.IM.Collections.Generic.HashSet<string> blockedTopicNames = new Autodesk.Map.IM.Collections.Generic.HashSet<string>();

        // In that hash set are the names of the table that are not allowed to add to tb_relation.
        private readonly Autodesk.Map.IM.Collections.Generic.HashSet<string> featureClassNames = new Autodesk.Map.IM.Collections.Generic.HashSet<string>();

        // In that hash set are the names of the feature classes whose exclusion by name was
        // already resolved to an ID.
        private readonly Autodesk.Map.IM.Collections.Generic.HashSet<string> resolvedFeatureClassNames = new Autodesk.Map.IM.Collections.Generic.HashSet<string>();
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a <see cref="LocationDefList"/>.
        /// </summary>
        /// <param name="connection">
        /// The connection the <see cref="LocationDefList"/> belongs to.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// The condition <c>connection == null</c> holds.
        /// </exception>
        public LocationDefList(TBConnection connection)
            : base(() => new LocationDef())
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            this.connection = connection;
            table = new DBTable(connection, TABLE_NAME);

            // The list handlers are wired up before anything is loaded, so every entry that is
            // added or removed later updates the relation entries in the database.
            AfterAdd += OnAfterAdd;
            AfterRemove += OnAfterRemove;
            // These subscriptions are never detached, so the connection's feature class list and
            // utility dictionary keep this list alive as long as they live.
            this.connection.FeatureClasses.Added += OnFeatureClassAdded;
            this.connection.FeatureClasses.Removed += OnFeatureClassRemoved;
            this.connection.UtilityDictionary.AfterAdd += OnUtilityEntityInserted;
            this.connection.UtilityDictionary.AfterRemove += OnUtilityEntityRemoved;
            // Selection starts on this in-memory view without raising the selecting events; events
            // fire only on later changes through SetSelectedLocationDef.
            defaultLocationDef = new LocationDef {Name = Resources.RibbonLocationRealWorldView};
            locationDef = defaultLocationDef;
        }
        #endregion
        #region Properties

        /// <summary>
        /// Gets the connection this <see cref="LocationDefList"/> object 
        /// belongs to.
        /// </summary>
        /// <value>
        /// The <see cref="IM.Data.Doc.Connection"/> associated
        /// with this feature class list.
        /// </value>
        public TBConnection Connection
        {
            get
            {
                return connection;
            }
        }

        /// <summary>
        /// Gets the location definition located at the specified
        /// <paramref name="index"/> position in this document.
        /// </summary>
        /// <param name="index">
        /// The index of the item to return.
        /// </param>
        /// <value>
        /// The <see cref="LocationDef"/> at the specified index.
        /// </value>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <para>The condition <c><paramref name="index"/> &lt; 0</c> holds.</para>
        /// <para>- or -</para>
        /// <para>The condition <c><paramref name="index"/> &gt;= Count</c> holds.</para>
        /// </exception>
        public new LocationDef this[int index]
        {
            [DelegationMethod]
            get
            {
                return GetItemByIndex(index);
            }
        }

        /// <summary>
        /// Gets the location definition with the specified <paramref name="ID"/>.
        /// </summary>
        /// <param name="ID">
        /// The ID of the location definition to return.
        /// </param>
        /// <value>
        /// The <see cref="LocationDef"/> with the specified identifier.
        /// </value>
        public LocationDef this[long ID]
        {
            get
            {
                // An unknown ID returns null instead of throwing, unlike the index-based indexer.
                return TryGetWithIndex("ID", ID, out LocationDef foundItem) ? foundItem : null;
            }
        }

        /// <summary>
        /// Gets or sets the currently selected <see cref="LocationDef"/>.
        /// </summary>
        /// <value>
        /// The currently selected <see cref="LocationDef"/>.
        /// </value>
        public LocationDef Selected
        {
            get
            {
                return locationDef;
            }
            set
            {
                SetSelectedLocationDef(value);
            }
        }

        /// <summary>
        /// A location definition for the real world view is generated. For this "dummy" LocationDef neither
        /// a LocationDefID nor age feature class is available. 
        /// </summary>
        public LocationDef DefaultLocationDef
        {
            get
            {
                return defaultLocationDef;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        ///   Sets <see cref="LocationDef"/> instance that should be stored in the <see cref="LocationDefList"/>.
        /// </summary>
        /// <param name="locationDef">The <see cref="LocationDef"/> that should be set as <see cref="Selected"/> value that should be set.</param>
        /// <returns>Returns <see langword="true"/> if the operation was successful; <see langword="false"/> otherwise.</returns>
        public bool SetSelectedLocationDef(LocationDef locationDef)
        {
            if (locationDef == null)
            {
                throw new ArgumentNullException("locationDef");
            }
            // Subscribers of the selecting event can veto the change by setting Cancel; in that
            // case the selection stays as it was and only the cancel event is raised.
            var eventArgs = new LocationCancelEventArgs(locationDef);
            Connection.OnLocationSelecting(eventArgs);
            if (eventArgs.Cancel)
            {
                Connection.OnLocationSelectingCanceled(new LocationEventArgs(locationDef));
                return false;
            }
            // The field is assigned before OnLocationSelected fires, so handlers of that event
            // already see the new value through Selected.
            this.locationDef = locationDef;
            Connection.OnLocationSelected(new LocationEventArgs(locationDef));
            return true;
        }

        /// <summary>
        /// Excludes the Feature Classes of the specified topic from the operation of
        /// adding to tb_relation in the database.
        /// The tb_relation entries will be added at TB BASE Connect method if the 
        /// connection is open. If a new FeatureClass will be added to connection after 
        /// TB BASE Connect method, there are written
        /// a tb_relation entry for the FeatureClass to the database. 
        /// The specified topic name will be appended to the internal list of excluded
        /// topic names.
        /// The Feature Classes of the added topic will be added to a list of excluded 
        /// Feature Classes after TB BASE Connect.
        /// </summary>
        /// <param name="topicName">
        /// The topic name which Feature Classes should be excluded.
        /// </param>
        public void ExcludeFeatureClassesFromAddingToTBRelation(string topicName)
        {
            if (topicName == null)
            {
                throw new ArgumentNullException("topicName");
            }
            if (topicName == string.Empty)
            {
                throw new ArgumentException("The Topic name cannot be empty.");
            }

            // The name goes into two sets. topicNames is emptied once the topic resolves to IDs,
            // while blockedTopicNames stays and also catches feature classes added to that topic
            // or its sub-topics later.
            topicNames.Put(topicName);
            blockedTopicNames.Put(topicName);
        }
        /// <summary>
        /// Excludes the specified Feature Classes from operation of
        /// adding to tb_relation in the database.
        /// The tb_relation entries will be added at TB BASE Connect method if the 
        /// connection is open. If a new FeatureClass will be added to connection after 
        /// TB BASE Connect method, there are written
        /// a tb_relation entry for the FeatureClass to the database. 
        /// </summary>
        public void ExcludeFeatureClassesFromAddingToTBRelation(IEnumerable<string> featureClassNames)
        {
            if (featureClassNames == null)
            {
                throw new ArgumentNullException("featureClassNames");
            }
            foreach (string name in featureClassNames)
            {
                // Names are only queued here. They become IDs lazily in
                // InitializeExcludedFeatureClasses, once the connection can resolve them.
                this.featureClassNames.Put(name);
            }
        }

        /// <summary>
        /// Removes all TBRelations between Representations and Topic, except the TBRelations
        /// of the specified <paramref name="topic"/>.
        /// </summary>
        /// <param name="topic">
        /// The topic of Representations, which TBRelations should be left.
        /// </param>
        public void RemoveTBRelationsBetweenRepresentationsAndTopic(Topic topic)
        {
            if (topic == null)
            {
                throw new ArgumentNullException("topic");
            }
            // A local set is used so that the IDs of the kept topic do not enter the persistent
            // exclusion set.
            var featureClassIDs = new HashSet();

            AddFeatureClassIDsOfTopic(topic, ref featureClassIDs);
            foreach (LocationDef locationDef in Connection.LocationDefs)
            {
                // Each of the four view classes loses the relation to every class of the kept
                // topic that has the same geometry type. Missing classes come back as null and are
                // skipped further down.
                FeatureClass pointsThematicAndRealWorld = Connection.FeatureClasses[locationDef.PointFeatureClassID];
                FeatureClass linesThematicAndRealWorld = Connection.FeatureClasses[locationDef.LineFeatureClassID];
                FeatureClass areasThematicAndRealWordl = Connection.FeatureClasses[locationDef.PolygonFeatureClassID];
                FeatureClass collectionsThematicAndRealWorld = Connection.FeatureClasses[locationDef.CollectionFeatureClassID];

                RemoveTBRelationForExcludedFeatureClass(pointsThematicAndRealWorld, featureClassIDs);
                RemoveTBRelationForExcludedFeatureClass(linesThematicAndRealWorld, featureClassIDs);
                RemoveTBRelationForExcludedFeatureClass(areasThematicAndRealWordl, featureClassIDs);
                RemoveTBRelationForExcludedFeatureClass(collectionsThematicAndRealWorld, featureClassIDs);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Checks if the featureclass is not to be added to tb_relation table
        /// and returns true if it's included.
        /// </summary>
        private bool IsFeatureClassIDContained(FeatureClass featureClass)
        {
            if (featureClass == null)
            {
                throw new ArgumentNullException("featureClass");
            }
            // Pending topic and class names are resolved on every check, so exclusions added after
            // connecting take effect at the next check.
            InitializeExcludedFeatureClasses();
            // Classes whose topic sits under a blocked topic are added to the ID set on first
            // sight, so later checks and removals treat them like explicitly excluded classes.
            if (IsTopicBelongingToBlockedTopic(featureClass.ParentTopic))
            {
                featureClassIDs.Put(featureClass.ID);
            }
            return featureClassIDs.Contains(featureClass.ID);
        }
        /// <summary>
        /// Checks if the specified topic is not a blocked topic and 
        /// is not a sub topic of a blocked topic.
        /// </summary>
        private bool IsTopicBelongingToBlockedTopic(Topic topic)
        {
            if (topic == null)
            {
                throw new ArgumentNullException("topic");
            }
            // Topic names are compared by exact set membership here; how equal names are matched
            // depends on the HashSet implementation.
            if (blockedTopicNames.Contains(topic.Name))
            {
                return true;
            }
            var parent = topic.ParentTopic;
            // The walk goes up the parent chain until a blocked name or the root is reached. This
            // assumes the topic tree has no cycles.
            return parent != null && IsTopicBelongingToBlockedTopic(parent);
        }
        /// <summary>
        /// Initializes the excluded featureclasses,
        /// controls only if the featureclasses are added to tb_relation table.
        /// Should only be used if the topic has its own TB_RELATION entry or featureclass belongs
        /// to location definitions.
        /// </summary>
        private void InitializeExcludedFeatureClasses()
        {
            if (topicNames.Count > 0)
            {
                // The loop works on a copy because matched names are removed from the live set
                // while it runs.
                var names = topicNames.Clone();

                foreach (string name in names)
                {
                    Topic topic = Connection.Topics[name];
                    // A topic that cannot be found yet stays pending and is retried on the next
                    // check.
                    if (topic != null)
                    {
                        AddFeatureClassIDsOfTopic(topic, ref featureClassIDs);
                        topicNames.Remove(name);
                    }
                }
            }

            if (featureClassNames.Count > 0)
            {
                // This local copy hides the field of the same name, so the Remove call below must
                // go through this. to reach the live set.
                var featureClassNames = this.featureClassNames.Clone();

                foreach (string name in featureClassNames)
                {
                    FeatureClass featureClass = Connection.FeatureClasses[name];
                    if (featureClass != null)
                    {
                        featureClassIDs.Put(featureClass.ID);
                        resolvedFeatureClassNames.Put(featureClass.Name);
                        this.featureClassNames.Remove(name);
                    }
                    else
                    {
                        // A name that is not a feature class but exists as a plain table is
                        // dropped, because it can never resolve. Names that exist nowhere stay
                        // pending.
                        var table = new DBTable(Connection, name);
                        try
                        {
                            if (table.Exists())
                            {
                                this.featureClassNames.Remove(name);
                            }
                        }
                        catch (UnspecificDbException) {}
                    }
                }
            }
        }
        /// <summary>
        /// Fills the specified list with the IDs of all the Featureclasses
        /// which are located at the specified topic and all child topics.
        /// </summary>
        private void AddFeatureClassIDsOfTopic(Topic topic, ref HashSet featureClassIDs)
        {
            if (topic == null)
            {
                throw new ArgumentNullException("topic");
            }
            foreach (FeatureClass featureClass in topic.FeatureClasses)
            {
                // Put adds nothing if the ID is already present, so overlapping topics are
                // harmless.
                featureClassIDs.Put(featureClass.ID);
            }
            // The recursion covers the whole subtree, so excluding a parent topic also excludes
            // all of its descendants.
            foreach (Topic childTopic in topic.ChildTopics)
            {
                AddFeatureClassIDsOfTopic(childTopic, ref featureClassIDs);
            }
        }
        /// <summary>
        /// Adds the attributes to the specified Featureclass,
        /// which are needed for the relations between thematic and real world data.
        /// </summary>
        private void AddAttributes(FeatureClass featureClass)
        {
            if (featureClass != null)
            {
                // The four link columns are added only when missing, so adding the same view again
                // or sharing one class between views leaves existing columns alone.
                if (!featureClass.Attributes.Contains(FID_GEOM))
                {
                    featureClass.Attributes.Add(FID_GEOM, DataType.Number, 10);
                }
                if (!featureClass.Attributes.Contains(FID_ATTR))
                {
                    featureClass.Attributes.Add(FID_ATTR, DataType.Number, 10);
                }
                if (!featureClass.Attributes.Contains(F_CLASS_ID_GEOM))
                {
                    featureClass.Attributes.Add(F_CLASS_ID_GEOM, DataType.Number, 10);
                }
                if (!featureClass.Attributes.Contains(F_CLASS_ID_ATTR))
                {
                    featureClass.Attributes.Add(F_CLASS_ID_ATTR, DataType.Number, 10);
                }
            }
        }
        /// <summary>
        /// Adds all necessary entries to the table TB_RELATION, that are necessary for the thematic
        /// and real world data relations based on the Schematics location definitions.
        /// In the first step it add all entries to the tb_relation table only for the feature
        /// classes of the selected topic.
        /// In the second step it adds entries for the FeatureClasses of the utilities and
        /// in the last step there are entries for the classifications
        /// and all other FeatureClasses added.
        /// </summary>
        private void AddTBRelationEntriesForLocation(SchemaPlanLocationDef locationDef)
        {
            if (locationDef != null && locationDef.SchemaPlan != null)
            {
                // Only the defining classes of the plan's topology are linked, not every class of
                // the connection as in the plain overload. This assumes the topology exists.
                Topology topology = Connection.Topologies[locationDef.SchemaPlan.TopologyID];
                foreach (FeatureClass featureClass in topology.DefiningFeatureClasses)
                {
                    if (!IsFeatureClassIDContained(featureClass))
                    {
                        FeatureClass locationFeatureClass = GetLocationFeatureClass(featureClass.Type,
                                                                                    locationDef);
                        // A view class is never linked to itself.
                        if (locationFeatureClass != null && locationFeatureClass.ID != featureClass.ID)
                        {
                            InsertTBRelation(featureClass, locationFeatureClass);
                        }
                    }
                }

                // add TB_RELATION entries from all defining feature classes of the utility to the theme and real world location feature class
                if (Connection.Utilities.Contains(topology.Name))
                {
                    Utility utility = Connection.Utilities[topology.Name];
                    // Point defining feature classes
                    FeatureClass locationFeatureClass = GetLocationFeatureClass(FeatureClassType.Point, locationDef);
                    foreach (FeatureClass fc in utility.Dictionary.GetFeatureClasses(FeatureClassType.Point))
                    {
                        InsertTBRelation(fc, locationFeatureClass);
                    }
                    // LineString defining feature classes
                    locationFeatureClass = GetLocationFeatureClass(FeatureClassType.LineString, locationDef);
                    foreach (FeatureClass fc in utility.Dictionary.GetFeatureClasses(FeatureClassType.LineString))
                    {
                        InsertTBRelation(fc, locationFeatureClass);
                    }
                }
            }
        }

        /// <summary>
        /// A plain view links every feature class of the connection, then every utility attribute
        /// class, to the view class of the matching geometry type.
        /// </summary>
        private void AddTBRelationEntriesForLocation(LocationDef locationDef)
        {
            if (locationDef != null)
            {
                foreach (FeatureClass featureClass in Connection.FeatureClasses)
                {
                    if (!IsFeatureClassIDContained(featureClass))
                    {
                        FeatureClass locationFeatureClass = GetLocationFeatureClass(featureClass.Type,
                                                                                    locationDef);
                        if (locationFeatureClass != null && locationFeatureClass.ID != featureClass.ID)
                        {
                            InsertTBRelation(featureClass, locationFeatureClass);
                        }
                    }
                }
                // Reset reloads the dictionary so the loop sees the current entities and not a
                // stale cache.
                Connection.UtilityDictionary.Reset();
                foreach (UtilityEntity utilityEntity in Connection.UtilityDictionary)
                {
                    if (utilityEntity.AttrFeatureClass != null && utilityEntity.GeomFeatureClass != null &&
                        !IsFeatureClassIDContained(utilityEntity.AttrFeatureClass))
                    {
                        // The view class is chosen from the geometry class's type, but the
                        // relation is made for the attribute class.
                        FeatureClass locationFeatureClass = GetLocationFeatureClass(
                            utilityEntity.GeomFeatureClass.Type, locationDef);
                        if (locationFeatureClass != null)
                        {
                            InsertTBRelation(utilityEntity.AttrFeatureClass, locationFeatureClass);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes all TBRelation entries which are only used for the specified
        /// <see cref="LocationDef"/>.
        /// </summary>
        private void RemoveTBRelationEntriesForLocation(LocationDef locationDef)
        {
            // Despite their names, these flags are true when another view still uses the same
            // class. That shared class then keeps its relations, and only classes used by no other
            // view are cleared.
            var deleteThematicPointFeatureClass = false;
            var deleteThematicLineFeatureClass = false;
            var deleteThematicPolygonFeatureClass = false;
            var deleteThematicCollectionFeatureClass = false;

            FeatureClass thematicPointFeatureClass = Connection.FeatureClasses[locationDef.PointFeatureClassID];
            FeatureClass thematicLineFeatureClass = Connection.FeatureClasses[locationDef.LineFeatureClassID];
            FeatureClass thematicPolygonFeatureClass = Connection.FeatureClasses[locationDef.PolygonFeatureClassID];
            FeatureClass thematicCollectionFeatureClass = Connection.FeatureClasses[locationDef.CollectionFeatureClassID];

            foreach (LocationDef item in Connection.LocationDefs)
            {
                // The view being removed is skipped by ID. It may still appear in LocationDefs
                // while the after-remove event runs.
                if (item.ID != locationDef.ID)
                {
                    FeatureClass pointThematicAndRealWorld = Connection.FeatureClasses[item.PointFeatureClassID];
                    FeatureClass lineThematicAndRealWorld = Connection.FeatureClasses[item.LineFeatureClassID];
                    FeatureClass polygonThematicAndRealWorld = Connection.FeatureClasses[item.PolygonFeatureClassID];
                    FeatureClass collectionThematicAndRealWorld = Connection.FeatureClasses[item.CollectionFeatureClassID];
                    if (thematicPointFeatureClass != null && pointThematicAndRealWorld != null &&
                        thematicPointFeatureClass.ID == pointThematicAndRealWorld.ID)
                    {
                        deleteThematicPointFeatureClass = true;
                    }
                    if (thematicLineFeatureClass != null && lineThematicAndRealWorld != null &&
                        thematicLineFeatureClass.ID == lineThematicAndRealWorld.ID)
                    {
                        deleteThematicLineFeatureClass = true;
                    }
                    if (thematicPolygonFeatureClass != null && polygonThematicAndRealWorld != null &&
                        thematicPolygonFeatureClass.ID == polygonThematicAndRealWorld.ID)
                    {
                        deleteThematicPolygonFeatureClass = true;
                    }
                    if (thematicCollectionFeatureClass != null && collectionThematicAndRealWorld != null &&
                        thematicCollectionFeatureClass.ID == collectionThematicAndRealWorld.ID)
                    {
                        deleteThematicCollectionFeatureClass = true;
                    }
                }
            }
            // RemoveTBRelations drops every FID_ATTR relation of the class, and not just those
            // added for this view.
            if (!deleteThematicPointFeatureClass && thematicPointFeatureClass != null)
            {
                RemoveTBRelations(thematicPointFeatureClass);
            }
            if (!deleteThematicLineFeatureClass && thematicLineFeatureClass != null)
            {
                RemoveTBRelations(thematicLineFeatureClass);
            }
            if (!deleteThematicPolygonFeatureClass && thematicPolygonFeatureClass != null)
            {
                RemoveTBRelations(thematicPolygonFeatureClass);
            }
            if (!deleteThematicCollectionFeatureClass && thematicCollectionFeatureClass != null)
            {
                RemoveTBRelations(thematicCollectionFeatureClass);
            }
        }
        /// <summary>
        /// Checks if the specified utility Entity has FeatureClasses
        /// and then adds TB_RELATION entries to the specified utility entity
        /// for each existing location definition
        /// </summary>
        private void AddTBRelationEntriesForUtilityEntity(UtilityEntity utilityEntity)
        {
            if (utilityEntity != null && utilityEntity.AttrFeatureClass != null &&
                utilityEntity.GeomFeatureClass != null && !IsFeatureClassIDContained(utilityEntity.AttrFeatureClass))
            {
                foreach (LocationDef locationDef in this)
                {
                    FeatureClass locationFeatureClass = GetLocationFeatureClass(utilityEntity.GeomFeatureClass.Type,
                                                                                locationDef);
                    // Unlike in the other paths, the view class is compared with the geometry
                    // class here, not with the attribute class that gets the relation.
                    if (locationFeatureClass != null && locationFeatureClass.ID != utilityEntity.GeomFeatureClassID)
                    {
                        InsertTBRelation(utilityEntity.AttrFeatureClass, locationFeatureClass);
                    }
                }
            }
        }
        /// <summary>
        /// Removes all TBRelation entries which are only used for the specified
        /// <see cref="UtilityEntity"/>.
        /// </summary>
        private void RemoveTBRelationEntriesForUtilityEntity(UtilityEntity utilityEntity)
        {
            if (utilityEntity != null && utilityEntity.AttrFeatureClass != null &&
                utilityEntity.GeomFeatureClass != null)
            {
                foreach (LocationDef locationDef in this)
                {
                    FeatureClass locationFeatureClass = GetLocationFeatureClass(utilityEntity.GeomFeatureClass.Type,
                                                                                locationDef);
                    if (locationFeatureClass != null)
                    {
                        RemoveTBRelation(utilityEntity.AttrFeatureClass, locationFeatureClass);
                    }
                }
                // Clearing the ID lets a later entity that reuses this attribute class get
                // relations again. An exclusion set by topic is re-applied on the next check, and
                // one set by class name keeps the ID.
                if (utilityEntity.AttrFeatureClass != null &&
                    !resolvedFeatureClassNames.Contains(utilityEntity.AttrFeatureClass.Name))
                {
                    featureClassIDs.Remove(utilityEntity.AttrFeatureClass.ID);
                }
            }
        }
        private void AddTBRelationEntriesForFeatureClass(FeatureClass featureClass)
        {
            if (featureClass != null && !IsFeatureClassIDContained(featureClass))
            {
                // Only classes of the four geometry types reach this point, so each view adds at
                // most one relation per class. A view without a class of that type is skipped.
                foreach (LocationDef locationDef in this)
                {
                    FeatureClass locationFeatureClass = GetLocationFeatureClass(featureClass.Type, locationDef);
                    if (locationFeatureClass != null)
                    {
                        InsertTBRelation(featureClass, locationFeatureClass);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the definition with the specified <paramref name="featureClassType"/> from 
        /// the specified <paramref name="locationDef"/>.
        /// </summary>
        /// <param name="featureClassType">
        /// The type of defininition that should be returned.
        ///  Valid FeatureClassType values are:
        /// <para><see cref="FeatureClassType.Point"/></para>
        /// <para><see cref="FeatureClassType.LineString"/></para>
        /// <para><see cref="FeatureClassType.Polygon"/></para>
        /// <para><see cref="FeatureClassType.Collection"/></para>
        /// </param>
        /// <param name="locationDef">
        /// The location definition which should be searched for the specified type.
        /// </param>
        /// <returns>
        /// The definition with the specified defintion type,
        /// or <c>null</c> if the definition could not be found.
        /// </returns>
        private FeatureClass GetLocationFeatureClass(FeatureClassType featureClassType, LocationDef locationDef)
        {
            FeatureClass locationFeatureClass = null;

            if (locationDef != null)
            {
                // Any other type leaves the result null, so callers skip classes of unsupported
                // types.
                switch (featureClassType)
                {
                    case FeatureClassType.Point:
                        locationFeatureClass = Connection.FeatureClasses[locationDef.PointFeatureClassID];
                        break;
                    case FeatureClassType.LineString:
                        locationFeatureClass = Connection.FeatureClasses[locationDef.LineFeatureClassID];
                        break;
                    case FeatureClassType.Polygon:
                        locationFeatureClass = Connection.FeatureClasses[locationDef.PolygonFeatureClassID];
                        break;
                    case FeatureClassType.Collection:
                        locationFeatureClass = Connection.FeatureClasses[locationDef.CollectionFeatureClassID];
                        break;
                }
            }
            return locationFeatureClass;
        }

        /// <summary>
        /// Inserts a TB_RELATION entry into the database.
        /// </summary>
        private void InsertTBRelation(FeatureClass parentFeatureClass, FeatureClass childFeatureClass)
        {
            // A class that is itself a view class in any definition never becomes the parent of a
            // relation, so view classes do not get linked to each other.
            if (parentFeatureClass != null && childFeatureClass != null &&
                !FeatureClassIsLocationFeatureClass(parentFeatureClass))
            {
                // Looking the relation up first prevents a duplicate when the same pair is reached
                // by several paths, such as a view add followed by an entity add.
                var connectionRelation = Connection.Relations[childFeatureClass.Name, FID_ATTR,
                                                    parentFeatureClass.Name, FID];

                if (connectionRelation == null)
                {
                    Connection.Relations.Add(childFeatureClass.Name, FID_ATTR, parentFeatureClass.Name, FID, "D");
                }
            }
        }

        /// <summary>
        /// Checks if the specified location featureclass is used at any location definition
        /// </summary>
        /// <param name="featureClass"></param>
        /// <returns></returns>
        private bool FeatureClassIsLocationFeatureClass(FeatureClass featureClass)
        {
            var containsLocationFeatureClass = false;

            if (featureClass != null)
            {
                // The check runs over all views and stops at the first one whose view class for
                // this type has the same ID.
                foreach (LocationDef item in this)
                {
                    FeatureClass locationFeatureClass = GetLocationFeatureClass(featureClass.Type, item);
                    if (locationFeatureClass != null && locationFeatureClass.ID == featureClass.ID)
                    {
                        containsLocationFeatureClass = true;
                        break;
                    }
                }
            }
            return containsLocationFeatureClass;
        }
        /// <summary>
        /// Removes all TB_Relation of the specified locationFeatureClass
        /// </summary>
        private void RemoveTBRelations(FeatureClass childFeatureClass)
        {
            if (childFeatureClass != null)
            {
                var relations = Connection.Relations[childFeatureClass.Name, FID_ATTR];
                if (relations.Count > 0)
                {
                    // This assumes the returned collection is separate from the live relation
                    // list, since entries are removed from that list inside the loop.
                    foreach (Relation connectionRelation in relations)
                    {
                        Connection.Relations.Remove(connectionRelation);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the specified TB_Relation entry from the database.
        /// </summary>
        private void RemoveTBRelation(FeatureClass parentFeatureClass, FeatureClass childFeatureClass)
        {
            if (parentFeatureClass != null && childFeatureClass != null)
            {
                var connectionRelation = Connection.Relations[childFeatureClass.Name, FID_ATTR,
                                                              parentFeatureClass.Name, FID];

                if (connectionRelation != null)
                {
                    Connection.Relations.Remove(connectionRelation);
                }
            }
        }

        /// <summary>
        /// Removes the TB_RELATION entry for the specified locationFeatureClass if the locationFeatureClass
        /// is excluded. The featureClass IDs with the same featureClassType as locationFeatureClass 
        /// are checked, so that only TB_RELATION entries will be deleted of the same featureClassType.
        /// </summary>
        private void RemoveTBRelationForExcludedFeatureClass(FeatureClass locationFeatureClass,
                                                             IEnumerable<long> featureClassIDs)
        {
            if (featureClassIDs == null)
            {
                throw new ArgumentNullException("featureClassIDs");
            }
            if (locationFeatureClass != null)
            {
                foreach (long featureClassID in featureClassIDs)
                {
                    FeatureClass featureClass = Connection.FeatureClasses[featureClassID];
                    if (featureClass != null)
                    {
                        // Only classes of the same geometry type can have a relation to this view
                        // class, so the others are skipped without a lookup.
                        if (featureClass.Type.Equals(locationFeatureClass.Type))
                        {
                            RemoveTBRelation(featureClass, locationFeatureClass);
                        }
                    }
                }
            }
        }

        #endregion

        #region Events Methods

        private void OnAfterAdd(object sender, MetaTableEventArgs e)
        {
            LocationDef locationDef = e.Entry;
            // When the connection is closed no columns or relations are created, and nothing later
            // catches up for this view.
            if (locationDef != null && Connection != null && Connection.IsOpen)
            {
                FeatureClass pointThematicAndRealWorld = Connection.FeatureClasses[locationDef.PointFeatureClassID];
                FeatureClass lineThematicAndRealWorld = Connection.FeatureClasses[locationDef.LineFeatureClassID];
                FeatureClass polygonThematicAndRealWorld = Connection.FeatureClasses[locationDef.PolygonFeatureClassID];
                FeatureClass collectionThematicAndRealWorld = Connection.FeatureClasses[locationDef.CollectionFeatureClassID];

                // add the needed Attributes to all four feature classes, if they don't exist
                AddAttributes(pointThematicAndRealWorld);
                AddAttributes(lineThematicAndRealWorld);
                AddAttributes(polygonThematicAndRealWorld);
                AddAttributes(collectionThematicAndRealWorld);

                // add the needed entries to the tb_relation table....
                if (locationDef is SchemaPlanLocationDef theme)
                {
                    AddTBRelationEntriesForLocation(theme);
                }
                else
                {
                    AddTBRelationEntriesForLocation(locationDef);
                }
            }
        }

        private void OnAfterRemove(object sender, MetaTableEventArgs e)
        {
            LocationDef locationDef = e.Entry;

            // Schema plans that point at the removed view are deleted before its relations are
            // cleared.
            IList<SchemaPlan> schemaPlans = Connection.SchemaPlans;

            // To make the method safe at removing multiple entries use an IList instead of 
            // using the Connection's RemoveTopic() method which uses the iterator and therefore
            // involves ConcurrencyDetectedErrors!
            for (int i = schemaPlans.Count - 1; i >= 0; i--)
            {
                if (schemaPlans[i] != null && schemaPlans[i].LocationDefID == locationDef.ID)
                {
                    schemaPlans[i].Remove();
                }
            }

            RemoveTBRelationEntriesForLocation(locationDef);
        }
        private void OnFeatureClassAdded(object sender, FeatureClassEventArgs e)
        {
            FeatureClass featureClass = e.FeatureClass;
            if (featureClass != null)
            {
                // Only the four geometry types can map to a view class. Other types are ignored.
                switch (featureClass.Type)
                {
                    case FeatureClassType.Point:
                    case FeatureClassType.LineString:
                    case FeatureClassType.Polygon:
                    case FeatureClassType.Collection:
                        AddTBRelationEntriesForFeatureClass(featureClass);
                        break;
                }
            }
            
        }
        private void OnFeatureClassRemoved(object sender, FeatureClassEventArgs e)
        {
            FeatureClass featureClass = e.FeatureClass;
            if (featureClass != null)
            {
                // Dropping the ID keeps the exclusion set from growing with deleted classes. A
                // later class that reuses the ID starts out unexcluded.
                featureClassIDs.Remove(featureClass.ID);
            }
        }
        private void OnUtilityEntityInserted(object sender, MetaDataList<UtilityEntity>.MetaTableEventArgs e)
        {
            AddTBRelationEntriesForUtilityEntity(e.Entry);
        }
        private void OnUtilityEntityRemoved(object sender,MetaDataList<UtilityEntity>.MetaTableEventArgs e)
        {
            RemoveTBRelationEntriesForUtilityEntity(e.Entry);
        }

        #endregion

        #region RadEditDb methods
        /// <summary>
        /// Gets the exact table associated to this <see cref="LocationDefList"/>.
        /// </summary>
        /// <value>
        /// The associated <see cref="Table"/>.
        /// </value>
        protected override Table Table
        {
            get
            {
                return table;
            }
        }
        #endregion
    }
}
