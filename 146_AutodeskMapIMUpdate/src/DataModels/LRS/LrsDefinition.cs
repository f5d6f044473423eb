/*
 * Keeps an in-memory description of one linear referencing system (segment and asset feature-class
 * configurations plus name, prefix, caption and offset system) in step with the connection's
 * stored LRS metadata and database structure. Create, UpdateDataTables, Delete and Update first
 * check whether the prefix is already registered, then drive three stages: CreateStructure or
 * DeleteStructure build a data-model version graph and run it through the update plug-in handler;
 * ApplyChanges writes pending SyncOperation states to the metadata; and the feature-rule methods
 * attach or detach a fixed set of business rules. Once bound to stored metadata, the instance
 * listens to its feature-class list and reconciles Segments and Assets whenever entries are added,
 * updated, removed or reset.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.PlugInHandler;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Update.DataModels.LRS.StructureUpdate;
using Autodesk.Map.IM.Update.Properties;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.Update.Xml.DataModels.LRS;
using JetBrains.Annotations;
using Doc = Autodesk.Map.IM.Data.Doc;
using Topic = Autodesk.Map.IM.Data.Topic;
using Version = Autodesk.Map.IM.Data.Version;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Update.DataModels.LRS
{
    /// <summary>
    /// Each instance carries its own pending Operation, and each segment and asset configuration
    /// carries its own. ApplyChanges consumes them and clears the definition's Operation back to
    /// None.
    /// </summary>
    [DebuggerDisplay("{Name} ({Prefix}), Assets: {Assets.Count}, Segments: {Segments.Count}")]
    public class LrsDefinition : ILrsDescription
    {
        /// <summary>
        /// The stored LRS this definition is bound to. It is set only by ObserveMetaTables, and the
        /// reset handler and both feature-rule methods read it, so they need a definition that was
        /// loaded through Get or that has passed through an Insert in ApplyChanges.
        /// </summary>
        private Doc.Lrs.Lrs lrs;

        /// <summary>
        /// Name and prefix must be non-empty, and OffsetSystem.Undefined is rejected. Caption is
        /// left unset here, and Create and UpdateDataTables refuse to run until it is given. Both
        /// collections are created empty and owned by this definition.
        /// </summary>
        internal LrsDefinition([NotNull] TBConnection connection, [NotNull] string name, [NotNull] string prefix,
            OffsetSystem offsetSystem)
        {
            if (connection == null) throw new ArgumentNullException(nameof(connection));
            if (string.IsNullOrEmpty(name)) throw new ArgumentNullException(nameof(name));
            if (string.IsNullOrEmpty(prefix)) throw new ArgumentNullException(nameof(prefix));
            if (offsetSystem == OffsetSystem.Undefined)
                throw new ArgumentException("Undefined is not a valid offset system");

            Connection = connection;

            Name = name;
            Prefix = prefix;
            OffsetSystem = offsetSystem;

            Segments = new FeatureClassConfigurationCollection<SegmentConfiguration>(this);
            Assets = new FeatureClassConfigurationCollection<AssetConfiguration>(this);
        }

        /// <summary>
        /// The connection used for all metadata lookups, transactions and structure updates. Clone
        /// hands the same connection to the copy.
        /// </summary>
        public TBConnection Connection { get; private set; }

        /// <summary>
        /// Segment configurations keyed by feature class id. The metadata event handlers below add
        /// to and remove from this collection as well.
        /// </summary>
        public FeatureClassConfigurationCollection<SegmentConfiguration> Segments { get; private set; }

        public FeatureClassConfigurationCollection<AssetConfiguration> Assets { get; private set; }
        public string Name { get; private set; }
        public string Caption { get; set; }
        public string Prefix { get; private set; }
        public OffsetSystem OffsetSystem { get; private set; }
        /// <summary>
        /// The pending change for the LRS entry itself. ApplyChanges acts on it and then sets it to
        /// None. Get sets it to None explicitly, and Delete sets it to Delete.
        /// </summary>
        internal SyncOperation Operation { get; set; }

        /// <summary>
        /// Create new LRS definition
        /// </summary>
        public void Create()
        {
            // The prefix is the lookup key, so a second definition with the same prefix is refused
            // before any transaction is opened.
            Doc.Lrs.Lrs dummy;
            if (Connection.LrsDefinitions.TryGet(Prefix, out dummy))
                throw new LrsDefinitionAlreadyExistsException(Prefix);

            if (string.IsNullOrEmpty(Caption))
                throw new LrsInvalidOperationException(string.Format(Resources.Exception_TheCaptionIsNotDefined, Prefix));

            // Structure, metadata and feature rules share one transaction. If any step throws, the
            // using block disposes the transaction without reaching Commit. AssignFeatureRules
            // reads the lrs field, which the Insert branch of ApplyChanges sets through
            // ObserveMetaTables, so it must come after ApplyChanges.
            using (var transaction = Connection.BeginTransaction())
            {
                CreateStructure();
                ApplyChanges();
                AssignFeatureRules();
                transaction.Commit();
            }
        }

        /// <summary>
        /// update lrs metadata tables
        /// </summary>
        public void UpdateDataTables()
        {
            // The opposite precondition to Create: the LRS must already be registered under this
            // prefix.
            Doc.Lrs.Lrs dummy;
            if (!Connection.LrsDefinitions.TryGet(Prefix, out dummy))
                throw new LrsDefinitionNotFoundException(Prefix);

            if (string.IsNullOrEmpty(Caption))
                throw new LrsInvalidOperationException(string.Format(Resources.Exception_TheCaptionIsNotDefined, Prefix));

            using (var transaction = Connection.BeginTransaction())
            {
                // Only the tables are brought up to the data model here. No pending Operation is
                // applied and no feature rule is touched.
                CreateStructure();

                transaction.Commit();
            }
        }

        /// <summary>
        /// Deletes an existing LRS definition
        /// </summary>
        /// <param name="dropTables">If false, the metadata entries are deleted, but the tables and graphic features remains</param>
        public void Delete(bool dropTables = true)
        {
            // The definition must already be registered; otherwise LrsDefinitionNotFoundException
            // is thrown before anything is removed.
            Doc.Lrs.Lrs dummy;
            if (!Connection.LrsDefinitions.TryGet(Prefix, out dummy))
                throw new LrsDefinitionNotFoundException(Prefix);

            using (var transaction = Connection.BeginTransaction())
            {
                // Rules are detached first. RemoveFeatureRule also handles rule bases whose
                // feature class no longer resolves. With dropTables false, the tables stay in
                // place and only the metadata entries go.
                RemoveFeatureRules();

                if (dropTables)
                    DeleteStructure();

                // Marking the definition and every configuration Delete makes the following
                // ApplyChanges remove the LRS entry and then pass each configuration the same
                // stored LRS.
                Operation = SyncOperation.Delete;

                foreach (var segment in Segments)
                    segment.Operation = SyncOperation.Delete;

                foreach (var asset in Assets)
                    asset.Operation = SyncOperation.Delete;

                ApplyChanges();

                transaction.Commit();
            }
        }

        /// <summary>
        /// Applies the pending Operation states directly, outside any transaction opened by this
        /// method, after checking that the prefix is registered.
        /// </summary>
        public void Update()
        {
            Doc.Lrs.Lrs dummy;
            if (!Connection.LrsDefinitions.TryGet(Prefix, out dummy))
                throw new LrsDefinitionNotFoundException(Prefix);

            ApplyChanges();
        }

        /// <summary>
        /// Applies the definition's own Operation first and then the operations of changed segments
        /// and assets, in that order, handing each configuration the stored LRS. Every Operation
        /// value other than the four listed ends in ArgumentOutOfRangeException.
        /// </summary>
        private void ApplyChanges()
        {
            // This local shadows the field. Its lookup result is used by the Update and Delete
            // branches and replaced by a new object in the Insert branch. With None it is whatever
            // the lookup produced.
            Doc.Lrs.Lrs lrs;
            Connection.LrsDefinitions.TryGet(Prefix, out lrs);

            switch (Operation)
            {
                case SyncOperation.None:
                    break;
                case SyncOperation.Update:
                    // Only Caption is copied back on Update. Name, prefix and offset system are
                    // not written from this branch.
                    lrs.Caption = Caption;

                    lrs.Update();
                    break;
                case SyncOperation.Delete:
                    lrs.Remove();
                    break;
                case SyncOperation.Insert:
                    // A new stored LRS is built from this definition's values, registered under
                    // the prefix, and then observed, which also binds the lrs field to it.
                    lrs = new Doc.Lrs.Lrs(Connection, Prefix)
                    {
                        Caption = Caption,
                        Name = Name,
                        OffsetSystem = OffsetSystem
                    };

                    Connection.LrsDefinitions.Add(lrs);

                    // attach events to LRS Tables
                    ObserveMetaTables(lrs);

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // ToList takes a snapshot first, so the loop does not run over Configurations while
            // the metadata event handlers add to or remove from it.
            var changedSegments =
                Segments.Configurations.Values
                    .Where(x => x.Operation != SyncOperation.None)
                    .ToList();
            foreach (var segment in changedSegments)
                segment.ApplyChanges(lrs);

            var changedAssets =
                Assets.Configurations.Values
                    .Where(x => x.Operation != SyncOperation.None)
                    .ToList();
            foreach (var asset in changedAssets)
                asset.ApplyChanges(lrs);

            // Reset only after every configuration has been applied, so a repeated call with no
            // new changes does nothing for the LRS entry itself.
            Operation = SyncOperation.None;
        }

        /// <summary>
        /// Try to get an lrs definition
        /// </summary>
        /// <param name="connection">The connection to be used</param>
        /// <param name="prefix">The prefix of the lrs</param>
        /// <param name="lrsDefinition">The found lrs definition</param>
        /// <returns>true if found</returns>
        /// <exception cref="ArgumentNullException">
        ///   <paramref name="connection"/> is <see langword="null"/>.</exception>
        public static bool TryGet([NotNull] TBConnection connection, string prefix, out LrsDefinition lrsDefinition)
        {
            // A prefix that is not registered yields false and a null definition. A hit loads the
            // full definition, with its event subscriptions, through Get.
            if (connection == null) throw new ArgumentNullException(nameof(connection));

            Doc.Lrs.Lrs docLrs;
            if (!connection.LrsDefinitions.TryGet(prefix, out docLrs))
            {
                lrsDefinition = null;
                return false;
            }

            lrsDefinition = Get(docLrs);
            return true;
        }

        /// <summary>
        /// Builds a definition mirroring a stored LRS, with Operation None, and sorts each stored
        /// feature class into Segments or Assets by its role. A feature class whose role is
        /// Undefined throws InvalidLrsConfigurationException naming the prefix and class. The
        /// returned object stays subscribed to the stored feature-class list.
        /// </summary>
        [NotNull]
        internal static LrsDefinition Get(Doc.Lrs.Lrs lrs)
        {
            var xLrs = new LrsDefinition(lrs.Connection, lrs.Name, lrs.Prefix, lrs.OffsetSystem)
            {
                Caption = lrs.Caption,
                Operation = SyncOperation.None
            };
            foreach (var featureClass in lrs.FeatureClasses)
            {
                switch (featureClass.LrsRole)
                {
                    case Role.Segment:
                        xLrs.Segments.AddSimple(SegmentConfiguration.Get(featureClass));
                        break;
                    case Role.Asset:
                        xLrs.Assets.AddSimple(AssetConfiguration.Get(featureClass));
                        break;
                    case Role.Undefined:
                        throw new InvalidLrsConfigurationException(lrs.Prefix, featureClass.FeatureClass.Name);
                    default:
                        throw new NotImplementedException();
                }
            }

            // attach events to LRS Tables
            xLrs.ObserveMetaTables(lrs);

            return xLrs;
        }

        /// <summary>
        /// Binds the lrs field and subscribes to four list events, with add and update sharing one
        /// handler. Each call adds handlers again, so the same stored list observed twice notifies
        /// twice.
        /// </summary>
        private void ObserveMetaTables(Doc.Lrs.Lrs lrs)
        {
            this.lrs = lrs;
            lrs.FeatureClasses.AfterUpdate += LrsFeatureClassesOnAfterAddUpdate;
            lrs.FeatureClasses.AfterAdd += LrsFeatureClassesOnAfterAddUpdate;
            lrs.FeatureClasses.AfterRemove += LrsFeatureClassesOnAfterRemove;
            lrs.FeatureClasses.AfterReset += LrsFeatureClassesOnAfterReset;
        }

        /// <summary>
        /// A reset of the stored list resyncs everything against the LRS bound in the field, not
        /// against the event sender.
        /// </summary>
        private void LrsFeatureClassesOnAfterReset(object sender, EventArgs eventArgs)
        {
            Reset(lrs);
        }

        /// <summary>
        /// Reconciles Segments and Assets with the stored feature classes in three passes: match by
        /// FeatureClassId and reset, drop unmatched configurations, add unmatched stored classes.
        /// Example: with configurations for ids 1 and 2 and stored classes 2 and 3, id 2 is reset
        /// and kept, id 1 is removed unless it is a pending Insert, and a new configuration is
        /// created for 3.
        /// </summary>
        private void Reset(Doc.Lrs.Lrs theLRS)
        {
            // The working list shrinks as matches are found, so whatever is left over at the end
            // is exactly the set of stored classes that have no configuration.
            var crLRSFeatureClasses = theLRS.FeatureClasses.ToList();
            // These dictionaries begin with every known configuration and lose each matched one.
            // ToDictionary throws ArgumentException if two configurations share a FeatureClassId.
            var openAssetConfigurations = Assets.ToDictionary(x => x.FeatureClassId);
            var openSegmentConfigurations = Segments.ToDictionary(x => x.FeatureClassId);

            // first we remove found ones
            // we iterate backwards because we are removing things from the current iterated list.
            for (var i = crLRSFeatureClasses.Count - 1; i >= 0; i--)
            {
                var crLRSFeatureClass = crLRSFeatureClasses[i];
                switch (crLRSFeatureClass.LrsRole)
                {
                    case Role.Segment:
                        SegmentConfiguration xSegmentConfig;
                        // A match resets the configuration from the stored entry, removes it from
                        // both working sets and so keeps it out of the later delete and create
                        // passes.
                        if (Segments.TryGet(crLRSFeatureClass.FeatureClassId, out xSegmentConfig))
                        {
                            // update XLRS
                            xSegmentConfig.Reset(crLRSFeatureClass);

                            if (xSegmentConfig.Operation == SyncOperation.Insert)
                            {
                                // in X lrs this one is not present, yet it exist in the CR LRS.
                                // we update so we dont insert it again when applying updates
                                xSegmentConfig.Operation = SyncOperation.None;
                            }

                            crLRSFeatureClasses.RemoveAt(i);
                            openSegmentConfigurations.Remove(crLRSFeatureClass.FeatureClassId);
                        }

                        break;
                    case Role.Asset:
                        AssetConfiguration xAssetConfig;
                        // Same matching as for segments, against the asset collection. A stored
                        // class with role Undefined throws NotImplementedException in this pass.
                        if (Assets.TryGet(crLRSFeatureClass.FeatureClassId, out xAssetConfig))
                        {
                            // update XLRS
                            xAssetConfig.Reset(crLRSFeatureClass);

                            if (xAssetConfig.Operation == SyncOperation.Insert)
                            {
                                // in X lrs this one is not present, yet it exist in the CR LRS.
                                // we update so we dont insert it again when applying updates
                                xAssetConfig.Operation = SyncOperation.None;
                            }

                            crLRSFeatureClasses.RemoveAt(i);
                            openAssetConfigurations.Remove(crLRSFeatureClass.FeatureClassId);
                        }

                        break;
                    case Role.Undefined:
                        throw new NotImplementedException();
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            // then we delete remaining ones, because they no longer exist
            foreach (var remainingSegmentConfig in openSegmentConfigurations)
                if (remainingSegmentConfig.Value.Operation != SyncOperation.Insert)
                    Segments.RemoveSimple(remainingSegmentConfig.Key);

            // then we delete remaining ones, because they no longer exist
            foreach (var remainingAssetConfig in openAssetConfigurations)
                if (remainingAssetConfig.Value.Operation != SyncOperation.Insert)
                    Assets.RemoveSimple(remainingAssetConfig.Key);

            // lastly we create any remaining ones
            foreach (var crLRSFeatureClass in crLRSFeatureClasses)
            {
                // By the time this loop runs, configurations left unmatched and not pending Insert
                // have already been dropped. Pending Inserts survive, since they have not been
                // written yet. Each class still in the working list gets a fresh configuration
                // here.
                switch (crLRSFeatureClass.LrsRole)
                {
                    case Role.Segment:
                        var segmentConfiguration = SegmentConfiguration.Get(crLRSFeatureClass);
                        Segments.AddSimple(segmentConfiguration);

                        break;
                    case Role.Asset:
                        var assetConfiguration = AssetConfiguration.Get(crLRSFeatureClass);
                        Assets.AddSimple(assetConfiguration);

                        break;

                    case Role.Undefined:
                        throw new NotImplementedException();
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Drops the configuration for a removed stored feature class. A pending Insert is kept,
        /// because it describes a class not yet written. An id with no configuration is ignored.
        /// </summary>
        private void LrsFeatureClassesOnAfterRemove(
            object sender,
            MetaDataList<Doc.Lrs.LrsFeatureClass>.MetaTableEventArgs args)
        {
            switch (args.Entry.LrsRole)
            {
                case Role.Segment:
                    SegmentConfiguration segmentConfiguration;
                    if (Segments.TryGet(args.Entry.FeatureClassId, out segmentConfiguration)
                        && segmentConfiguration.Operation != SyncOperation.Insert)
                    {
                        Segments.RemoveSimple(segmentConfiguration.FeatureClassId);
                        return;
                    }

                    break;
                case Role.Asset:
                    AssetConfiguration assetConfiguration;
                    if (Assets.TryGet(args.Entry.FeatureClassId, out assetConfiguration)
                        && assetConfiguration.Operation != SyncOperation.Insert)
                    {
                        Assets.RemoveSimple(assetConfiguration.FeatureClassId);
                        return;
                    }

                    break;
                case Role.Undefined:
                    throw new NotImplementedException();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Creates a configuration for a stored class that is not known yet, or refreshes an
        /// existing one. Either way a pending Insert is cleared to None, since the class now exists
        /// in storage. Any other pending operation stays.
        /// </summary>
        private void LrsFeatureClassesOnAfterAddUpdate(
            object sender,
            MetaDataList<Doc.Lrs.LrsFeatureClass>.MetaTableEventArgs args)
        {
            switch (args.Entry.LrsRole)
            {
                case Role.Segment:
                    SegmentConfiguration segmentConfiguration;
                    if (!Segments.TryGet(args.Entry.FeatureClassId, out segmentConfiguration))
                    {
                        segmentConfiguration = SegmentConfiguration.Get(args.Entry);
                        Segments.AddSimple(segmentConfiguration);
                    }
                    else
                    {
                        segmentConfiguration.Reset(args.Entry);
                    }

                    // because its created dynamically around the existing data, we reset its operation state
                    if (segmentConfiguration.Operation == SyncOperation.Insert)
                    {
                        segmentConfiguration.Operation = SyncOperation.None;
                        return;
                    }

                    break;
                case Role.Asset:
                    AssetConfiguration assetConfiguration;
                    if (!Assets.TryGet(args.Entry.FeatureClassId, out assetConfiguration))
                    {
                        assetConfiguration = AssetConfiguration.Get(args.Entry);
                        Assets.AddSimple(assetConfiguration);
                    }
                    else
                    {
                        assetConfiguration.Reset(args.Entry);
                    }

                    // because its created dynamically around the existing data, we reset its operation state
                    if (assetConfiguration.Operation == SyncOperation.Insert)
                    {
                        assetConfiguration.Operation = SyncOperation.None;
                        return;
                    }

                    break;
                case Role.Undefined:
                    throw new NotImplementedException();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <inheritdoc />
        public event EventHandler<StructureEventArgs> BeforeCreateStructure;

        /// <summary>
        /// Raises BeforeCreateStructure with the arguments that the data model supplied.
        /// </summary>
        private void OnBeforeCreateStructure(StructureEventArgs e)
        {
            BeforeCreateStructure?.Invoke(this, e);
        }

        /// <inheritdoc />
        public event EventHandler<StructureEventArgs> AfterCreateStructure;

        private void OnAfterCreateStructure(StructureEventArgs e)
        {
            AfterCreateStructure?.Invoke(this, e);
        }

        /// <summary>
        /// Builds the LRS data model from this definition's values, runs its version graph through
        /// the update plug-in handler with placeholders filled in from this definition, and then
        /// marks the data model's feature-class attributes as system attributes.
        /// </summary>
        private void CreateStructure()
        {
            // load xml structure.
            var dataModel = new LrsDataModel(Name, Prefix, Caption, OffsetSystem);

            // This lines attaches the local methods to LrsTables
            dataModel.BeforeCreateStructure +=
                (sender, args) =>
                {
                    OnBeforeCreateStructure(args);
                };

            // update dataModel graph
            var dataModelGraph = dataModel.GetVersionGraph();

            // Group table/class attributes by parent
            var hashMapAttribute =
                new MultiHashMap<FeatureClassNode, TableAttributeNode, Autodesk.Map.IM.Collections.Generic.HashSet<TableAttributeNode>>(
                    ContainerManipulators.HashSetManipulator<TableAttributeNode>.Instance);
            // Only attributes whose parent node is a feature class are grouped. The grouping uses
            // node names, and after the updates each name is looked up on the connection.
            dataModelGraph.EnumeratePropertiesOfType<TableAttributeNode>()
                .Where(a => a.Parent is FeatureClassNode)
                .ForEach(a => { hashMapAttribute.PutValue((FeatureClassNode)a.Parent, a); });


            // The plug-in only needs the connection to report its latest version. It is not used
            // to run updates.
            var structurePlugin = new LrsDocumentStructureUpdatePlugin();

            structurePlugin.TBConnection = Connection;
            var minVersion = structurePlugin.GetLatestVersion();
            VersionNumber targetVersion;
            // A MaxUpdateVersion that VersionNumber cannot parse stops the method with
            // InvalidOperationException before anything is written.
            if (!VersionNumber.TryParse(dataModelGraph.MaxUpdateVersion, out targetVersion))
            {
                throw new InvalidOperationException();
            }

            // The higher of the two wins. If the plug-in reports 3 and the graph's maximum parses
            // to 5, 5 is used; if the graph gives 2, 3 is kept.
            VersionNumber updateVersion = minVersion;
            if (targetVersion > minVersion)
                updateVersion = targetVersion;

            Version version = null;
            try
            {
                // A version row for this fixed data model code is added only when none exists.
                // Once added it is left in place, because the variable is reassigned by the second
                // lookup before the finally block runs.
                var dmCode = new DMCodeNumber(2, 21, 0);
                if (!Connection.Versions.TryGetWithIndex("DATA_MODEL_CODE",
                        dmCode.ToString(), out version))
                {
                    version = new Version(updateVersion, DateTime.Now, dmCode)
                    {
                        ModuleName = Resources.LrsDefinition_CreateStructure_LRS_Extension_Update_Plugin
                    };
                    Connection.Versions.Add(version);
                }

                // The same code is also registered among the data model codes if no entry with an
                // equal code exists yet.
                if (!Connection.DataModelCodes.Any(d => d.Code.Equals(dmCode)))
                {
                    DMCode phyDataModelCode = new DMCode(dmCode);
                    Connection.DataModelCodes.Add(phyDataModelCode);
                }

                // The row for the graph's own data model code is created at VersionNumber.Zero, or
                // an existing row is set back to zero, so the update run sees this code at version
                // zero.
                if (!Connection.Versions.TryGetWithIndex("DATA_MODEL_CODE",
                        dataModelGraph.DataModelCode.ToString(), out version))
                {
                    version = new Version(VersionNumber.Zero, DateTime.Now, dataModelGraph.DataModelCode)
                    {
                        ModuleName = "LRS Data Tables"
                    };
                    Connection.Versions.Add(version);
                }
                else if (version.VersionNumber != VersionNumber.Zero)
                {
                    version.VersionNumber = VersionNumber.Zero;
                    version.Update();
                }

                // No second argument is passed to the handler here.
                UpdatePlugInHandler updatePlugInHandler = new UpdatePlugInHandler(Connection, null);
                var tagReplacer = LrsDataModel.GetResourceManager();
                // Placeholders that ReplacePlaceHolders can resolve from this definition are
                // replaced, and any other text is returned unchanged.
                tagReplacer.ReplacePlaceholder =
                    s => LrsDataModel.ReplacePlaceHolders(s, this, out string result) ? result : s;
                updatePlugInHandler.RunUpdates(dataModelGraph, tagReplacer);
                // A feature class missing from the connection is skipped. Within a class, missing
                // attributes and ones already flagged as system attributes are skipped, so only
                // attributes that actually change are updated.
                foreach (var pair in hashMapAttribute)
                {
                    FeatureClass fc;
                    if (!Connection.FeatureClasses.TryGet(pair.Key.Name, out fc))
                        continue;

                    Attribute fcAttribute = null;
                    
                    foreach (var dmAttribute in pair.Value)
                    {
                        if (!fc.Attributes.TryGet(dmAttribute.Name, out fcAttribute)
                            || fcAttribute.IsSystemAttribute)
                            continue;

                        fcAttribute.IsSystemAttribute = true;
                        fcAttribute.Update();
                    }
                }

                // AfterCreateStructure is raised only when the updates and attribute flagging
                // finished without throwing.
                var eventArgs = new StructureEventArgs(dataModelGraph);
                OnAfterCreateStructure(eventArgs);
            }
            finally
            {
                // Runs on success and on failure. It removes the version row that the variable
                // last held, the one for the graph's data model code.
                version?.Remove();
            }
        }

        /// <summary>
        /// Raised from inside the handler that the data model invokes as its BeforeCreateStructure.
        /// </summary>
        public event EventHandler<StructureEventArgs> BeforeDeleteStructure;

        private void OnBeforeDeleteStructure(StructureEventArgs e)
        {
            BeforeDeleteStructure?.Invoke(this, e);
        }

        /// <inheritdoc />
        public event EventHandler<StructureEventArgs> AfterDeleteStructure;

        private void OnAfterDeleteStructure(StructureEventArgs e)
        {
            AfterDeleteStructure?.Invoke(this, e);
        }

        /// <summary>
        /// Builds the same data model as CreateStructure but marks every graph operation for
        /// deletion, runs it, and removes the shared topic once it holds nothing.
        /// </summary>
        private void DeleteStructure()
        {
            // load xml structure.
            var dataModel = new LrsDataModel(Name, Prefix, Caption, OffsetSystem);

            // Keeps the arguments from the data model's event so that AfterDeleteStructure can
            // reuse them. It stays null if the data model never raises that event.
            StructureEventArgs args = null;

            // This lines attaches the local methods to LrsTables
            dataModel.BeforeCreateStructure += (sender, e) =>
            {
                args = e;
                OnBeforeDeleteStructure(e);
            };

            // update dataModel graph
            var dataModelGraph = dataModel.GetVersionGraph();
            // Each node exposing an operation is rewritten by SetOperationDelete before the graph
            // is run.
            dataModelGraph.EnumeratePropertiesOfType<IOperation>().ForEach
            (n => { n.Operation = SetOperationDelete(n); }
            );
            // Same version-row handling as for the second data model code in CreateStructure:
            // create at zero or reset to zero, then remove in the finally block.
            Version version = null;
            try
            {
                // if version is not defined, create a new one else update existing
                if (!Connection.Versions.TryGetWithIndex("DATA_MODEL_CODE",
                        dataModelGraph.DataModelCode.ToString(), out version))
                {
                    version = new Version(VersionNumber.Zero, DateTime.Now, dataModelGraph.DataModelCode)
                    {
                        ModuleName = "LRS Data Tables"
                    };
                    Connection.Versions.Add(version);
                }
                else if (version.VersionNumber != VersionNumber.Zero)
                {
                    version.VersionNumber = VersionNumber.Zero;
                    version.Update();
                }

                // No placeholder replacer is passed here, unlike in CreateStructure.
                var updatePlugInHandler = new UpdatePlugInHandler(Connection, null);
                updatePlugInHandler.RunUpdates(dataModelGraph);

                // The topic is deleted only when it exists and has neither feature classes nor
                // child topics, so content from other definitions keeps it alive.
                var topic = Connection.Topics["LINEAR REFERENCING SYSTEMS"];
                if (topic != null &&
                    !topic.FeatureClasses.Any() &&
                    !topic.ChildTopics.Any())
                {
                    Connection.Topics.Delete(topic);
                }

                // Without captured arguments, AfterDeleteStructure is not raised at all.
                if (args != null)
                    OnAfterDeleteStructure(args);
            }
            finally
            {
                version?.Remove();
            }
        }

        /// <summary>
        /// Topic nodes directly under an update version node are deleted. Every other node,
        /// including topics nested deeper, gets DropConnection.
        /// </summary>
        private StructureOperation SetOperationDelete(IOperation item)
        {
            if (item is TopicNode && ((TopicNode)item).Parent is UpdateVersionNode)
                return StructureOperation.Delete;
            return StructureOperation.DropConnection;
        }

        /// <summary>
        /// Attaches the same 30 rules, grouped by the four tables named on the bound LRS, that
        /// RemoveFeatureRules detaches. It needs the lrs field to be set, and the bool returned for
        /// each rule is discarded.
        /// </summary>
        internal void AssignFeatureRules()
        {
            var axisSegmentFClass = Connection.FeatureClasses.Get(lrs.AxisSegmentTableName);
            AssignFeatureRule("LrsAxisSegmentFeature_ValidateData_BI", axisSegmentFClass);
            AssignFeatureRule("LrsAxisSegmentFeature_UpdateAxisGeometry_AIU", axisSegmentFClass);
            AssignFeatureRule("LrsAxisSegmentFeature_UpdateMeasure_BI", axisSegmentFClass);
            AssignFeatureRule("LrsAxisSegmentFeature_UpdateMeasure_AI", axisSegmentFClass);
            AssignFeatureRule("LrsAxisSegmentFeature_UpdateMeasure_BU", axisSegmentFClass);
            AssignFeatureRule("LrsAxisSegmentFeature_UpdateMeasure_AU", axisSegmentFClass);
            AssignFeatureRule("LrsAxisSegmentFeature_PreventReferenceFidUpdates_BU", axisSegmentFClass);
            AssignFeatureRule("LrsAxisSegmentFeature_UpdateAxis_BD", axisSegmentFClass);
            AssignFeatureRule("LrsAxisSegmentFeature_UpdateAxis_AD", axisSegmentFClass);
            AssignFeatureRule("LrsAxisSegmentFeature_RoundValues_BIU", axisSegmentFClass);
            AssignFeatureRule("LrsAxisSegmentFeature_DeleteSegment_BD", axisSegmentFClass);
            AssignFeatureRule("LrsAxisSegmentFeature_DeleteSegment_AD", axisSegmentFClass);
            AssignFeatureRule("LrsAxisSegmentFeature_Constraint_BI", axisSegmentFClass);


            var axisAssetFClass = Connection.FeatureClasses.Get(lrs.AxisAssetTableName);
            AssignFeatureRule("LrsAxisAssetFeature_ValidateData_BI", axisAssetFClass);
            AssignFeatureRule("LrsAxisAssetFeature_UpdateAsset_BIU", axisAssetFClass);
            AssignFeatureRule("LrsAxisAssetFeature_UpdateAsset_AIU", axisAssetFClass);
            AssignFeatureRule("LrsAxisAssetFeature_PreventReferenceFidUpdates_BU", axisAssetFClass);
            AssignFeatureRule("LrsAxisAssetFeature_RoundValues_BIU", axisAssetFClass);
            AssignFeatureRule("LrsAxisAssetFeature_DeleteAsset_BD", axisAssetFClass);
            AssignFeatureRule("LrsAxisAssetFeature_DeleteAsset_AD", axisAssetFClass);
            AssignFeatureRule("LrsAxisAssetFeature_Constraint_BI", axisAssetFClass);


            var axisFClass = Connection.FeatureClasses.Get(lrs.AxisTableName);
            AssignFeatureRule("LrsAxisFeature_PreventGeomEdit_BIU", axisFClass);
            AssignFeatureRule("LrsAxisFeature_UpdateGeometry_AI", axisFClass);
            AssignFeatureRule("LrsAxisFeature_Delete_BD", axisFClass);
            AssignFeatureRule("LrsAxisFeature_Delete_AD", axisFClass);

            var routeFClass = Connection.FeatureClasses.Get(lrs.RouteSegmentTableName);
            AssignFeatureRule("LrsRouteSegmentFeature_UpdateGeometry_BIU", routeFClass);
            AssignFeatureRule("LrsRouteSegmentFeature_UpdateGeometry_AIU", routeFClass);
            AssignFeatureRule("LrsRouteSegmentFeature_PreventGeometryEdit_BIU", routeFClass);
            AssignFeatureRule("LrsRouteSegmentFeature_RoundValues_BIU", routeFClass);
            AssignFeatureRule("LrsRouteSegmentFeature_PreventSegmentsOutOfAxisBoundaries_BIU", routeFClass);
        }

        /// <summary>
        /// The rule definition is looked up by name, assembly and class. A missing definition
        /// throws. When RuleBases.Add returns null the method returns false and Update is skipped;
        /// otherwise the new rule base is stored and true is returned.
        /// </summary>
        internal bool AssignFeatureRule(string frName, FeatureClass featureClass)
        {
            var rd = Connection.RuleDefs[frName, "Autodesk.Map.IM.LRS.BusinessLogic.dll",
                "Autodesk.Map.IM.LRS.BusinessLogic.LrsFeatureRules"];
            if (rd == null)
                throw new LrsInvalidOperationException(string.Format(Resources.Exception_FeatureRule0InClass1NotFound,
                    frName, "Autodesk.Map.IM.LRS.BusinessLogic.LrsFeatureRules"));

            var rb = Connection.RuleBases.Add(rd, featureClass);
            if (rb == null) return false;

            Connection.RuleBases.Update(rb);
            return true;
        }

        /// <summary>
        /// The rule bases of every rule definition assigned by AssignFeatureRules are collected.
        /// A rule definition that is missing is skipped.
        /// </summary>
        private void RemoveFeatureRules()
        {
            // Table names come from the bound LRS even when the feature classes themselves are
            // already gone. The rule list matches AssignFeatureRules name for name.
            var axisSegmentTable = lrs.AxisSegmentTableName;
            RemoveFeatureRule("LrsAxisSegmentFeature_ValidateData_BI", axisSegmentTable);
            RemoveFeatureRule("LrsAxisSegmentFeature_UpdateAxisGeometry_AIU", axisSegmentTable);
            RemoveFeatureRule("LrsAxisSegmentFeature_UpdateMeasure_BI", axisSegmentTable);
            RemoveFeatureRule("LrsAxisSegmentFeature_UpdateMeasure_AI", axisSegmentTable);
            RemoveFeatureRule("LrsAxisSegmentFeature_UpdateMeasure_BU", axisSegmentTable);
            RemoveFeatureRule("LrsAxisSegmentFeature_UpdateMeasure_AU", axisSegmentTable);
            RemoveFeatureRule("LrsAxisSegmentFeature_PreventReferenceFidUpdates_BU", axisSegmentTable);
            RemoveFeatureRule("LrsAxisSegmentFeature_UpdateAxis_BD", axisSegmentTable);
            RemoveFeatureRule("LrsAxisSegmentFeature_UpdateAxis_AD", axisSegmentTable);
            RemoveFeatureRule("LrsAxisSegmentFeature_RoundValues_BIU", axisSegmentTable);
            RemoveFeatureRule("LrsAxisSegmentFeature_DeleteSegment_BD", axisSegmentTable);
            RemoveFeatureRule("LrsAxisSegmentFeature_DeleteSegment_AD", axisSegmentTable);
            RemoveFeatureRule("LrsAxisSegmentFeature_Constraint_BI", axisSegmentTable);

            var axisAssetTable = lrs.AxisAssetTableName;
            RemoveFeatureRule("LrsAxisAssetFeature_ValidateData_BI", axisAssetTable);
            RemoveFeatureRule("LrsAxisAssetFeature_UpdateAsset_BIU", axisAssetTable);
            RemoveFeatureRule("LrsAxisAssetFeature_UpdateAsset_AIU", axisAssetTable);
            RemoveFeatureRule("LrsAxisAssetFeature_PreventReferenceFidUpdates_BU", axisAssetTable);
            RemoveFeatureRule("LrsAxisAssetFeature_RoundValues_BIU", axisAssetTable);
            RemoveFeatureRule("LrsAxisAssetFeature_DeleteAsset_BD", axisAssetTable);
            RemoveFeatureRule("LrsAxisAssetFeature_DeleteAsset_AD", axisAssetTable);
            RemoveFeatureRule("LrsAxisAssetFeature_Constraint_BI", axisAssetTable);

            var axisTable = lrs.AxisTableName;
            RemoveFeatureRule("LrsAxisFeature_PreventGeomEdit_BIU", axisTable);
            RemoveFeatureRule("LrsAxisFeature_UpdateGeometry_AI", axisTable);
            RemoveFeatureRule("LrsAxisFeature_Delete_BD", axisTable);
            RemoveFeatureRule("LrsAxisFeature_Delete_AD", axisTable);

            var routeTable = lrs.RouteSegmentTableName;
            RemoveFeatureRule("LrsRouteSegmentFeature_UpdateGeometry_BIU", routeTable);
            RemoveFeatureRule("LrsRouteSegmentFeature_UpdateGeometry_AIU", routeTable);
            RemoveFeatureRule("LrsRouteSegmentFeature_PreventGeometryEdit_BIU", routeTable);
            RemoveFeatureRule("LrsRouteSegmentFeature_RoundValues_BIU", routeTable);
            RemoveFeatureRule("LrsRouteSegmentFeature_PreventSegmentsOutOfAxisBoundaries_BIU", routeTable);

            // Triggers are refreshed once, after all 30 removals, rather than after each one.
            Connection.RuleBases.UpdateTriggers();
        }

        /// <summary>
        /// A null lookup result for the table switches the filter to rule bases whose feature class
        /// id no longer resolves.
        /// </summary>
        private void RemoveFeatureRule(string frName, string tableName)
        {
            var featureClass = Connection.FeatureClasses[tableName];
            var rd = Connection.RuleDefs[frName,
                "Autodesk.Map.IM.LRS.BusinessLogic.dll", "Autodesk.Map.IM.LRS.BusinessLogic.LrsFeatureRules"];
            if (rd == null)
                return;
            // If the class is gone, the rule bases whose feature class id no longer
            // resolves are taken instead.
            var rbs = Connection.RuleBases[rd].OfType<RuleBase>().Where(
                rb => featureClass != null
                    ? rb.FeatureClassId == featureClass.ID
                    : !Connection.FeatureClasses.TryGet(rb.FeatureClassId, out FeatureClass dummyFC))
                .ToList();
            // The matches are collected with ToList before this point, so removing them does not
            // change a sequence that is still being enumerated.
            rbs.ForEach(rb => { Connection.RuleBases.Remove(rb); });
        }

        /// <summary>
        /// Returns a copy under a new name and prefix whose segment and asset collections are new,
        /// owned by the copy, and filled with clones of each configuration.
        /// </summary>
        public LrsDefinition Clone(string newName, string newPrefix)
        {
            // MemberwiseClone copies every field shallowly, so the connection, caption, offset
            // system, pending Operation, the bound lrs field and any event subscribers carry over
            // to the copy unchanged.
            var lrs = (LrsDefinition)MemberwiseClone();

            lrs.Name = newName;
            lrs.Prefix = newPrefix;

            // The copy is passed as owner, so the cloned configurations belong to the new
            // definition and not to this one.
            lrs.Segments = new FeatureClassConfigurationCollection<SegmentConfiguration>(lrs,
                Segments.Select(x => (SegmentConfiguration)x.Clone()));
            lrs.Assets = new FeatureClassConfigurationCollection<AssetConfiguration>(lrs,
                Assets.Select(x => (AssetConfiguration)x.Clone()));

            return lrs;
        }
    }
}
