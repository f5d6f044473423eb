using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections.Generic;
using System.Linq;

using log4net;

using Autodesk.Map.IM.BaseFeatureRules;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.LogicalTopology;
using Autodesk.Map.IM.LogicalTopology.Analysis;
using Autodesk.Map.IM.LogicalTopology.FeatureRules;
using Autodesk.Map.IM.LogicalTopology.OnlineMode;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Templates.Data;

namespace Autodesk.Map.IM.Templates
{
    public partial class TemplateRules : FeatureRulePlugIn
    {
        /// <summary>
        /// Protection counts per feature id. A feature stays protected until UnProtectFeatures has
        /// been called as often as it was protected.
        /// </summary>
        private HashMap<long, int> fidsToProtect = new HashMap<long, int>(EqualityComparers.Int64EqualityComparer.Instance);

        // Key's a featuregroup id, value is whether to delete the whole instance or not
        private HashMap<long, bool> fgMarkDelete = new HashMap<long, bool>(EqualityComparers.Int64EqualityComparer.Instance);

        public TemplateRules()
            : base()
        { // ctor
        } // ctor

        #region helpers

        /// <summary>
        /// Protects all given features that are not protected yet.
        /// </summary>
        /// <param name="fids">Id's of features that should be protected.</param>
        /// <returns>Id's of the features that were not protected before.</returns>
        public IList<long> ProtectUnprotectedFeatures(ICollection<long> fids)
        {// ProtectUnprotectedFeatures
            // Holds only ids that had no protection before, so the caller can later release
            // exactly what this call added.
            List<long> justProtected = new List<long>();
            lock (this.fidsToProtect)
            {
                foreach (long fid in fids)
                {// foreach
                    // Put returns true only when the id was new, so an existing count is left
                    // unchanged here.
                    if (this.fidsToProtect.Put(fid, 1))
                    {// doesn't have fid...
                        justProtected.Add(fid);
                    }// doesn't have fid...
                }// foreach
            }//lock
            return justProtected;
        }//ProtectUnprotectedFeatures

        /// <summary>
        /// Adds a specific number of features to the list that are protected.
        /// </summary>
        /// <param name="fids">Id's of features that should be protected.</param>
        public void ProtectFeatures(ICollection<long> fids)
        {// ProtectFeatures
            lock (this.fidsToProtect)
            {
                foreach (long fid in fids)
                {
                    // Put adds a new id with count 1; an id already present has its count raised
                    // instead, so nested protections add up.
                    if (!this.fidsToProtect.Put(fid, 1))
                    {// has fid...
                        this.fidsToProtect[fid]++;
                    }//has fid...
                }
            }//lock
        }//ProtectFeatures

        /// <summary>
        /// Removes one protection from each of the given features.
        /// </summary>
        /// <param name="fids">Features that should be unprotected.</param>
        public void UnProtectFeatures(ICollection<long> fids)
        {// UnProtectFeatures
            int value;
            lock (this.fidsToProtect)
            {
                foreach (long fid in fids)
                {
                    // The entry is taken out and put back one lower only when the count was above
                    // 1; a count of 1 drops it. Ids that are not protected are ignored.
                    if (this.fidsToProtect.GetAndRemove(fid, out value) && value > 1)
                    {// has fid...
                        this.fidsToProtect.Add(fid, value - 1);
                    }// has fid...
                }// foreach
            }//lock
        }//UnProtectFeatures


        /// <summary>
        /// Checks whether a feature is in the protected list.
        /// </summary>
        /// <param name="fid">Feature id to check.</param>
        /// <returns>Whether the feature is protected.</returns>
        public bool IsProtected(long fid)
        { // IsProtected
            lock (this.fidsToProtect)
            { // lock
                return this.fidsToProtect.ContainsKey(fid);
            } // lock
        } // IsProtected
        #endregion


        /// <summary>
        /// Markes a featuregroup with a result for delete or
        /// keep.
        /// </summary>
        /// <remarks>
        /// This is used in the context of the logical topology
        /// feaure rule. When a delete operation is done, this
        /// feature rule checks this flag, and marks the decision
        /// to delete or keep a featuregroup.
        /// </remarks>
        public void MarkForDeleteOrKeep(long featureGrupId, bool delete)
        {
            // A later call for the same group overwrites the earlier decision.
            lock (this.fgMarkDelete)
            {
                this.fgMarkDelete[featureGrupId] = delete;
            }
        }

        /// <summary>
        /// Gets a mark for a featuregroup to delete or keep.
        /// </summary>
        public bool? GetMark(long featureGroupId)
        {
            lock (this.fgMarkDelete)
            {
                bool delete;
                // Null means no decision has been stored, which is different from a stored false
                // (keep).
                if (this.fgMarkDelete.TryGetValue(featureGroupId, out delete))
                {
                    return delete;
                }
                return null;
            }
        }

        /// <summary>
        /// Removes a feature from the markdelete hashmap
        /// </summary>
        /// <param name="featureGroupId"></param>
        public void RemoveMark(long featureGroupId)
        {
            lock (this.fgMarkDelete)
            {
                this.fgMarkDelete.Remove(featureGroupId);
            }
        }

        /// <summary>
        /// Clears the delete-or-keep decision when its feature group is removed, so a new group
        /// that gets the same id does not inherit it.
        /// </summary>
        private void fgl_AfterRemove(object sender, Autodesk.Map.IM.Data.MetaData.MetaDataList<FeatureGroup>.MetaTableEventArgs e)
        {
            if (e.Entry.ID.HasValue)
            {
                this.RemoveMark(e.Entry.ID.Value);
            }
        }

        /// <summary>
        /// Feature rule that prepares the transformation of template instances
        /// when the geometry or the orientation of one of their features is modified.
        /// </summary>
        /// <param name="eventArgs">An array of FeatureCancelEventArgs, representing the features before commit.</param>
        /// <param name="parameters">String parameters of the rule.</param>
        [BeforeInsertUpdateFeatureRuleDef(75, "UpdateTemplateInstances_BU", "UpdateTemplateInstances_BU",
            RuleTriggerEvent.BeforeInsert | RuleTriggerEvent.BeforeUpdate, RuleVersionNumber, IsDefaultRule = true, Group = GroupName)]
        public void UpdateTemplateInstances_BU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        { // UpdateTemplateInstances_BU
            // Built only when first needed, then reused for all features in this batch.
            Collections.Generic.HashSet<FeatureClass> ignoredFcs = null;
            foreach (FeatureCancelEventArgs args in eventArgs)
            { // foreach				
                Feature after = args.Feature;
                FeatureClass featureClass = after.FeatureClass;
                
                // ignore attribute tables
                if (featureClass.IsAttributeTable) continue;
                // check for geometry or azimuth modifications
                if (!after.Attributes.Geometry.Modified)
                {
                    Autodesk.Map.IM.Data.Attribute afterAzimuth = after.Attributes["ORIENTATION"];
                    if (afterAzimuth == null || !afterAzimuth.Modified)
                        continue;
                }

                // Protected features are moved by the instance transformation itself; handling
                // them again here would repeat the transformation.
                if (this.IsProtected(after.FID))
                    continue;

                // do not transform features of ignored topologies
                ignoredFcs = ignoredFcs ?? GetIgnoredFeatureClasses();
                if (ignoredFcs.Contains(featureClass))
                    continue;

                // get feature groups
                FeatureGroupList fgs = after.FeatureClass.Connection.GetFeatureGroupList();
                // fgs is null if templates tables were not imported
                if (fgs == null)
                    continue;
                // get source feature group if feature is part of any
                FeatureGroup fg = fgs.GetFeatureGroupOfFeature(after.FID, after.FeatureClass.ID);
                // not a template instance feature
                if (fg == null)
                    continue;

                // A group that may not be changed cancels the edit instead of leaving its members
                // out of step.
                if (!this.CheckFeatureGroupModifiable(fg))
                {
                    args.Cancel = true;
                    continue;
                }

                // whether fg was modifiable in last transformation
                String reason;
                if (!DocumentPlugIn.GetFeatureGroupModifiableInSelectedJob(after.FeatureClass.Connection, out reason))
                {
                    args.Cancel = true;
                    continue;
                }
                                
                // Reads the stored state before the commit, so it can be compared with the edited
                // feature.
                Feature before = featureClass.GetFeature(after.FID);
                if (before != null)
                {// edit changes
                    // calculate geometry trafo according geometry changes
                    Geometry beforeGeometry = before.Geometry;
                    Geometry afterGeometry = after.Geometry;
                    // maybe ApplyRoundings rules was processed. We use the original geometry to determine correct transformation
                    if (!RoundGeometry.TryGetOriginalGeometry(args, out afterGeometry))
                    {
                        afterGeometry = after.Geometry;
                    }
                    Autodesk.Map.IM.Data.Attribute beforeOrientation = before.Attributes[AttributeNames.ATTR_ORIENTATION];
                    Autodesk.Map.IM.Data.Attribute afterOrientation = after.Attributes[AttributeNames.ATTR_ORIENTATION];
                    Double? fromAzimuth = null;
                    Double? toAzimuth = null;
                    // check azimuth
                    if (beforeOrientation != null && afterOrientation != null)
                    {// has az...
                        MeasuringUnit azimuthUnit = before.FeatureClass.Connection.GetUnit(MeasuringUnitType.Angle);
                        // A null orientation counts as 0, so setting or clearing an orientation
                        // still counts as a rotation.
                        fromAzimuth = Conversion.FromAzimuth(beforeOrientation.IsDBNull ? 0 : beforeOrientation.ValueDouble, azimuthUnit, Math.PI / 2);
                        toAzimuth = Conversion.FromAzimuth(afterOrientation.IsDBNull ? 0 : afterOrientation.ValueDouble, azimuthUnit, Math.PI / 2);
                    }//has az...

                    // there should have been a geometry modification, but check anyway
                    if ((beforeGeometry == null) == (afterGeometry == null))
                    {
                        if (beforeGeometry == null || beforeGeometry.Tolerance2DEquals(afterGeometry, featureClass.Tolerance * 2))
                        {
                            bool unchanged = !fromAzimuth.HasValue;
                            if (!unchanged)
                            {
                                // Takes the shorter way round the circle: 350° to 10° gives 20°,
                                // not 340°.
                                Double difference = Math.Abs(toAzimuth.Value - fromAzimuth.Value);
                                if (difference > Math.PI)
                                    difference = 2 * Math.PI - difference;
                                // one arc second
                                unchanged = difference < 4.84813681109536e-06;
                            }
                            if (unchanged)
                            {
                                // no changes required
                                continue;
                            }
                        }
                    }

                    // Transformation of feature group is required
                    GeometryTransformation t = GeometryTransformation.FeatureToFeature(
                        beforeGeometry, fromAzimuth, afterGeometry, toAzimuth, Math.Sqrt(2) * 2 * featureClass.Tolerance);

                    if (t == null)
                    {// no valid transformation...
                        // When no transformation matches the change, the edit is cancelled, so the
                        // group is not left in an inconsistent state.
                        args.Cancel = true;
                        continue;
                    }// no valid transform...
                    
                    LogicalTopologyRules topologyRules = DocumentPlugIn.GetTopologyRules(after.FeatureClass.Connection);
                    // Keeps the topology links between the group's features fixed while the group
                    // is moved.
                    if (topologyRules != null)
                        topologyRules.FreezeConnectionsBetween(
                            new FeatureCancelEventArgs[] { args },
                            fg.Features.Select(f => f.FeatureFid).ToList());

                    // The BU and AU rules run as separate steps, so the group and transformation
                    // are stored on the event and read again after the commit.
                    TemplateData data = new TemplateData(fg, t);
                    // assign template instance guid as user value to transform in commited event
                    this.SetValue(args, data);
                } // edit changes
            } // foreach				
        } // UpdateTemplateInstances_BU

        /// <summary>
        /// Feature rule that transforms template instances
        /// after one of their features was modified.
        /// </summary>
        /// <param name="eventArgs">An array of FeatureEventArgs, representing the features after commit.</param>
        /// <param name="parameters">String parameters of the rule.</param>
        [AfterInsertUpdateFeatureRuleDef(150, "UpdateTemplateInstances_AU", "UpdateTemplateInstances_AU",
            RuleTriggerEvent.AfterInsert | RuleTriggerEvent.AfterUpdate, RuleVersionNumber, IsDefaultRule = true, Group = GroupName)]
        public void UpdateTemplateInstances_AU(FeatureEventArgs[] eventArgs, params string[] parameters)
        { // UpdateTemplateInstances_AU
            foreach (FeatureEventArgs args in eventArgs)
            {// foreach
                long fid = args.FID;
                // Only features that the before-rule marked for transformation have data here.
                TemplateData transform = this.GetValue(args) as TemplateData;
                if (transform == null)
                    continue;
                GeometryTransformation t = transform.Transformation;
                if (t == null)
                    // trafo was invalid => nothing to do
                    continue;
                TemplateInstance instance = TemplateInstance.GetTemplateInstance(
                    this.Connection, this.MapLogic, transform.FeatureGroup);

                // protect features that are part of the template instance
                Collections.Generic.HashSet<long> protect = new Collections.Generic.HashSet<long>();
                // The edited feature already has its new geometry and must not be moved a second
                // time.
                protect.Add(fid);
                foreach (FeatureGroupFeature fgFeature in instance.FeatureGroup.Features)
                {
                    // Features that some other operation is already moving or deleting are also
                    // left out of this transformation.
                    if (this.IsProtected(fgFeature.FeatureFid))
                    {
                        protect.Put(fgFeature.FeatureFid);
                    }
                }

                // transform instance
                instance.Transform(t, protect);
            }
        } // UpdateTemplateInstances_AU

        /// <summary>
        /// Feature rule that decides whether the whole template instance
        /// is removed when one of its features is deleted.
        /// </summary>
        /// <param name="eventArgs">An array of FidCancelEventArgs.</param>
        /// <param name="parameters">String parameters of the rule.</param>
        [BeforeDeleteFeatureRuleDef(75, "UpdateTemplateInstances_BD", "UpdateTemplateInstances_BD", RuleVersionNumber, IsDefaultRule = true, Group = GroupName)]
        public void UpdateTemplateInstances_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
        { // UpdateTemplateInstances_BD
            Collections.Generic.HashSet<FeatureClass> ignoredFcs = null;
            // Keeps answers per feature group within this batch, so deleting several members of
            // one instance asks the user only once.
            HashMap<long, Boolean> fgRemoveOrDelete = null;
            foreach (FidCancelEventArgs args in eventArgs)
            { // foreach
                long fid = args.FID;
                FeatureClass featureClass = args.FeatureClass;

                // do not delete protected features
                if (this.IsProtected(fid))
                    continue;

                // do not delete features of ignored topologies
                ignoredFcs = ignoredFcs ?? GetIgnoredFeatureClasses();
                if (ignoredFcs.Contains(featureClass))
                    continue;

                // get feature groups
                FeatureGroupList fgs = args.FeatureClass.Connection.GetFeatureGroupList();
                // fgs is null if templates tables were not imported
                if (fgs == null)
                    continue;
                // get source feature group if feature is part of any
                FeatureGroup fg = fgs.GetFeatureGroupOfFeature(fid, featureClass.ID);
                // not a template instance feature
                if (fg == null)
                    continue;

                if (!this.CheckFeatureGroupModifiable(fg))
                {
                    args.Cancel = true;
                    continue;
                }

                // whether fg was modifiable in last transformation
                String reason;
                if (!DocumentPlugIn.GetFeatureGroupModifiableInSelectedJob(args.FeatureClass.Connection, out reason))
                {
                    args.Cancel = true;
                    continue;
                }

                // If instance already marked to delete (most likely other feature being deleted) 
                // don't ask again, remove all without questioning
                Boolean? remove = null;
                if (fgRemoveOrDelete == null)
                    fgRemoveOrDelete = new HashMap<long, Boolean>(EqualityComparers.Int64EqualityComparer.Instance);
                Boolean removeTmp;
                // A group without an id uses Int64.MinValue as a shared key, so all groups without
                // ids share one answer.
                if (fgRemoveOrDelete.TryGetValue(fg.ID ?? System.Int64.MinValue, out removeTmp))
                    remove = removeTmp;


                // This if has no braces, so the next if runs only when no answer is known from
                // this batch.
                if (!remove.HasValue)
                // don't ask if already has marked to delete (when deleting multi selection)
                if(fg.ID.HasValue)
                    remove = this.GetMark(fg.ID.Value);

                if (!remove.HasValue)
                {
                    // With no document, or when running under Vaultdotnet, the whole instance is
                    // deleted without asking.
                    remove = true;

                    var document = args.FeatureClass.Connection.GetDocument();
                    if (document != null && Product.Vaultdotnet != ProductInfo.CurrentlyRunning)
                        remove = document.ApplicationObject.ConfirmBox(Properties.Resources.QuestionRemoveWholeTemplateInstance, ProductInfo.CurrentProductName);
                    fgRemoveOrDelete[fg.ID ?? System.Int64.MinValue] = remove.Value;
                }
                if (!remove.Value)
                {
                    // Answering no cancels the member's own deletion too, so the instance always
                    // stays complete.
                    args.Cancel = true;
                    continue;
                }

                // save FeatureGroup as getting it afterwards is not possible
                this.SetValue(args, remove.Value ? fg : null);

                // remove any mark first
                if(fg.ID.HasValue)
                this.MarkForDeleteOrKeep(fg.ID.Value, remove.Value);
            }
        } // UpdateTemplateInstances_BD

        /// <summary>
        /// Feature rule that deletes template instances
        /// after their features were deleted.
        /// </summary>
        /// <param name="eventArgs">An array of FidEventArgs.</param>
        /// <param name="parameters">String parameters of the rule.</param>
        [AfterDeleteFeatureRuleDef(130, "UpdateTemplateInstances_AD", "UpdateTemplateInstances_AD", RuleVersionNumber, IsDefaultRule = true, Group = GroupName)]
        public void UpdateTemplateInstances_AD(FidEventArgs[] eventArgs, params string[] parameters)
        { // UpdateTemplateInstances_AD
            // Groups the deleted features by feature group, so each instance is deleted once
            // whatever the number of its members removed.
            HashMap<long, FeatureGroup> fgMap = new HashMap<long, FeatureGroup>(EqualityComparers.Int64EqualityComparer.Instance);
            HashMap<long, Collections.Generic.HashSet<long>> fgfids = new HashMap<long, Collections.Generic.HashSet<long>>(EqualityComparers.Int64EqualityComparer.Instance);
            foreach (FidEventArgs args in eventArgs)
            {// foreach
                long fid = args.FID;

                object c = this.GetValue(args);
                if (c != null)
                {
                    FeatureGroup fg = (FeatureGroup)c;
                    if (fg.ID.HasValue)
                    {
                        fgMap.Put(fg.ID.Value, fg);
                        Collections.Generic.HashSet<long> fids;
                        if (!fgfids.TryGetValue(fg.ID.Value, out fids))
                        {
                            fids = new Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
                            fgfids.Add(fg.ID.Value, fids);
                        }
                        fids.Put(fid);
                    }
                }
            }
            
            foreach (FeatureGroup fg in fgMap.Values)
            {
                TemplateInstance instance = TemplateInstance.GetTemplateInstance(
                    this.Connection, this.MapLogic, fg);
                // allow deleting of complete template instances
                Collections.Generic.HashSet<long> fids;
                if (!fgfids.TryGetValue(fg.ID.Value, out fids))
                {
                    fids = new Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
                }
                // Protected members are added to the list as well, so instance.Delete passes over
                // them.
                foreach (FeatureGroupFeature fgFeature in instance.FeatureGroup.Features)
                {
                    if (this.IsProtected(fgFeature.FeatureFid))
                    {
                        fids.Put(fgFeature.FeatureFid);
                    }
                }
                instance.Delete(fids);
            }
        } // UpdateTemplateInstances_AD

        /// <summary>
        /// Support feature classes of every topology are skipped by the template rules.
        /// </summary>
        private Collections.Generic.HashSet<FeatureClass> GetIgnoredFeatureClasses()
        { // GetIgnoredFeatureClasses
            Collections.Generic.HashSet<FeatureClass> ignoredFcs = new Collections.Generic.HashSet<FeatureClass>();
            foreach (Topology t in this.Connection.Topologies)
            { // foreach topology
                foreach (FeatureClass fc in t.SupportFeatureClasses)
                { // foreach featureclass
                    ignoredFcs.Put(fc);
                } // foreach featureclass
            } // foreach topology

            return ignoredFcs;
        } // GetIgnoredFeatureClasses

        /// <summary>
        /// Restores the links a feature had to other features of its template instance, and removes
        /// links to instance members that were not in the old connections. Feature class and
        /// feature id are kept as a pair because ids alone are looked up per class.
        /// </summary>
        private void RestoreConnecivityOfFeatureInTopology(FcFidPair feature, List<Connection> oldConnections, Collections.Generic.HashSet<long> fgFids, Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology logicalTopology)
        {
            try
            {

                ITopologyTransactionContainer wrappedTransaction = null;
                TopologyTransaction logicalTransaction = null;
                bool newTransaction = false;
                try
                {
                    LogicalTopologyRules rule =
                        this.Connection.GetFeatureRulePlugIn<LogicalTopologyRules>();
                    if (rule != null)
                    {
                        wrappedTransaction = rule.GetCurrentTransactionFor(logicalTopology);
                        logicalTransaction = wrappedTransaction.Transaction;
                    }

                    // Uses the topology transaction the logical topology rules already have open;
                    // a new one is created only when there is none, and only that one is saved
                    // here.
                    if (logicalTransaction == null)
                    {
                        newTransaction = true;
                        logicalTransaction = new TopologyTransaction(this.Connection, logicalTopology);
                    }

                    TopologyFeature feat = logicalTransaction.GetTopologyFeature(feature.Fid, feature.FeatureClass.ID);
                    // feature not online => we cannot connect to it
                    if (feat == null)
                        return;

                    HashMap<long, Link> otherFidToLink = new HashMap<long, Link>();
                    foreach (var l in logicalTransaction.GetLinks(feature.Fid, false))
                        otherFidToLink.Add(l.GetOtherFid(feature.Fid), l);

                    foreach (var c in oldConnections)
                    {
                        // only need to check template instance fids with connection to feature 
                        if (!fgFids.Contains(c.Fid))
                            continue;
                        Link l;
                        if (otherFidToLink.TryGetValue(c.Fid, out l))
                        {
                            Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology.Flow flow = c.Flow;
                            // A link stored from the other side runs the opposite way, so the old
                            // flow is reversed before it is compared.
                            if (l.FidTo == feature.Fid)
                                flow = Link.Reversed(c.Flow);
                            if (flow != l.Flow)
                                l.Flow = flow;
                            // remove link - either because it has same flow or because
                            // flow was adapted
                            // this makes otherFidToLinks contain links that are not included
                            // in oldConnections, which are removed as they are part of topology
                            // but are no longer in template instance 
                            otherFidToLink.Remove(c.Fid);
                        }
                        else
                        {
                            TopologyFeature oldFeature = logicalTransaction.GetTopologyFeature(c.Fid, c.FeatureClass.ID);
                            // partner feature may be in logical topology mode => we cannot restore connection
                            if (oldFeature != null)
                                logicalTransaction.AddLink(feat, oldFeature, c.Flow);
                        }
                    }
                    // Links left in the map were not in the old connections; those to other
                    // instance members are removed.
                    foreach (long fid in otherFidToLink.Keys)
                    {
                        // fgFids contains all fids of template instance => all connections to template instance but not within
                        // template instance are removed
                        if (fgFids.Contains(fid))
                        {
                            Link l;
                            if (otherFidToLink.TryGetValue(fid, out l))
                                l.Remove();
                        }
                    }
                }
                finally
                { // finally
                    // Only a transaction created here is saved and disposed; a borrowed one
                    // belongs to the topology rules.
                    if (logicalTransaction != null && newTransaction)
                    {// new transaction...
                        logicalTransaction.SaveToDb();
                        logicalTransaction.Dispose();
                    }// new transaction...
                    if (wrappedTransaction != null)
                    {
                        wrappedTransaction.Dispose();
                    }
                } // finally
            }
            catch (System.Exception e)
            {
                // Index, lock and database errors are logged and shown to the user without
                // stopping the edit; any other error is thrown again.
                if (e is MissingSpatialIndexException ||
                    e is Autodesk.Map.IM.LogicalTopology.LinksLockedException ||
                    IndustryModelException.IsDatabaseOperationException(e))
                { // exc
                    ILog logger = LogManager.GetLogger(typeof(TemplateRules));
                    logger.Error(
                        e.Message, e);
                    this.ShowMessage(
                        e.Message, LogLevel.Error);
                } // exc
                else { throw; }
            } // catch
        }

        /// <summary>
        /// Carries what the before-update rule worked out through to the after-update rule. Both
        /// parts must not be null.
        /// </summary>
        private class TemplateData
        {
            private readonly FeatureGroup featureGroup;
            private readonly GeometryTransformation transformation;

            internal TemplateData(FeatureGroup featureGroup, GeometryTransformation transformation)
            { // ctor
                if (featureGroup == null)
                { // no featuregroup
                    throw new ArgumentNullException("featureGroup");
                } // no featuregroup

                if (transformation == null)
                { // no transformation
                    throw new ArgumentNullException("transformation");
                } // no transformatin

                this.featureGroup = featureGroup;
                this.transformation = transformation;
            } // ctor

            internal FeatureGroup FeatureGroup
            { // FeatureGroup
                get
                { // get
                    return this.featureGroup;
                } // get
            } // FeatureGroup

            internal GeometryTransformation Transformation
            { // Transformation
                get
                { // get
                    return this.transformation;
                } // get
            } // Transformation
        }

        #region Overrides

        public override bool LicenseAvailable()
        {
            return true;
        }

        /// <summary>
        /// Called when the corresponding document plugin is loaded.
        /// Use to initialize instance data.
        /// </summary>
        /// <param name="sender">
        /// The sender of this command.
        /// </param>
        /// <param name="e">
        /// Event arguments identifying the context.
        /// </param>
        public override void OnLoad(object sender, EventArgs e)
        {
            base.OnLoad(sender, e);

            // hook up feature group list to clear mark on delete
            FeatureGroupList fgl = this.Connection.GetFeatureGroupList();
            if (fgl != null)
                fgl.AfterRemove += this.fgl_AfterRemove;
        }

        /// <summary>
        /// Called before the corresponding document plugin is unloaded.
        /// Use to release instance data.
        /// </summary>
        /// <param name="sender">
        ///  The sender of this command.
        /// </param>
        /// <param name="e">
        /// Event arguments identifying the context.
        /// </param>	
        public override void OnUnload(object sender, EventArgs e)
        {
            base.OnUnload(sender, e);
            if (this.Connection != null)
            { // con != null...
                FeatureGroupList fgl = this.Connection.GetFeatureGroupList();
                if (fgl != null)
                    fgl.AfterRemove -= this.fgl_AfterRemove;
                // Unregisters the connection's feature group list after the handler has been
                // removed from it.
                this.Connection.UnregisterFeatureGroupList();
            } // con != null...
        }
        
        /// <summary>
        /// Given in each rule attribute as the rule version.
        /// </summary>
        private const string RuleVersionNumber = "6.00.45";

        private const string GroupName = "Templates";
        #endregion // Overrides
    }    // class TemplateRules
} // Autodesk.Map.IM.Templates
