/*
 * Hooks an electric network module into a document's connection: on load it subscribes to
 * connection and topology events, and on unload it removes the same subscriptions. Two veto
 * handlers turn off cloning for feature classes under fixed topics, and turn off backward
 * extraction for classes under a fixed topic and for a fixed list of named classes. When a feature
 * definition is added to or removed from the Electric or Structural topology, the matching feature
 * class gets a fixed set of feature rules attached or detached, chosen by the topology and by
 * whether the class holds points. Meta table load and clear events attach and detach the topology
 * handlers again, and template deletion is extended to report pole and tower classes whose
 * features still use the template. The class declares no fields of its own, so every handler reads
 * its state from the document's connection.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.ElectricNA.API;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Modules.ElectricNA.Tracing;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    /// <summary>
    /// Document plug-in for the electric module; all of its work is done from event handlers that
    /// are wired in the Load handler and unwired in the Unload handler.
    /// </summary>
    public class DocumentPlugIn : CommonDocumentPlugIn
    {
        public DocumentPlugIn()
        {
            // Only the plug-in's own Load and Unload events are subscribed here; connection and
            // topology events are subscribed in DocumentPlugIn_Load, once the document and its
            // connection can be reached.
            Load += new EventHandler(DocumentPlugIn_Load);
            Unload += new EventHandler(DocumentPlugIn_Unload);
        }

        /// <summary>
        /// Prevent extract backward of feature classes as needed by the implementation.
        /// </summary>
        /// <param name="sender">The source of the event.</param> 
        /// <param name="e">A FeatureClassModelEnablerAllowedEventArgs that contains the event data.</param> 
        private void Connection_ExtractBackwardAllowed(object sender, FeatureClassModelEnablerAllowedEventArgs e)
        {
            // Once another handler has vetoed the operation there is nothing left to decide, so
            // the veto is kept and no topic lookup is done.
            if (!e.Allowed)
                return;

            // Collects each topic whose feature classes must not be extracted backward, so that a
            // single loop can then test the class's parent topic against all of them.
            List<Autodesk.Map.IM.Data.Topic> topics = new List<Autodesk.Map.IM.Data.Topic>();

            List<string> complexTopicNames = new List<string>
            {
                "Administration"
            };
            foreach (string topicName in complexTopicNames)
            {
                // The null check below skips a topic that the connection does not have, so a data
                // model without this topic still reaches the name checks.
                Autodesk.Map.IM.Data.Topic topic = Document.Connection.Topics[topicName];
                if (topic != null)
                {
                    topics.Add(topic);
                    // Only the topic and the entries of its ChildTopics are collected; the loop
                    // does not go down into the children's own children, so a class two levels
                    // below the named topic is not matched here.
                    topics.AddRange(topic.ChildTopics);
                }
            }

            foreach (Autodesk.Map.IM.Data.Topic topic in topics)
            {
                // Matching is done on the class's direct parent topic. For example, a class whose
                // ParentTopic is a child of Administration matches, because that child was added
                // to the list at the previous step.
                if (e.FeatureClass.ParentTopic.Equals(topic))
                {
                    e.Allowed = false;
                    // Returning at once skips the long name test below, since the operation is
                    // already refused.
                    return;
                }
            }

            // Classes outside the listed topics can still be blocked by name. The comparison
            // ignores letter case under the invariant culture, so a name stored in upper, lower or
            // mixed case matches the same constant. To block another class, add one more clause
            // for its name constant.
            if (e.FeatureClass.Name.Equals(DMConst.EL_CONTACT._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_CONTRACT._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_ADMIN_AREA._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_CUSTOMER_INFO._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_LOCATION._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_MANUFACTURER._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_OBSERVATION._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_ACCESS_POINT_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_BREAKER_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_BUS_BAR_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_CAPACITOR_BANK_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_CAPACITOR_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_CONDUCTOR_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_CONNECTION_BOX_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_CONNECTOR_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_CRT_REGULATOR_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_ELBOW_BANK_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_ELBOW_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_ENCLOSURE_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_FAULT_THROWER_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_FEEDER_PILLAR_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_FUSE_BANK_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_FUSE_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_GENERATOR_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_HANDHOLE_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_HD_BOLT_OUTLET_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_ISOLATOR_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_JUNCTION_CAB_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_LIGHT_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_LIGHTNING_ARRE_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_LINK_BOX_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_LOAD_TAP_CHAN_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_LV_BOARD_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_MANHOLE_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_MARKER_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_METER_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_MOTOR_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_PAD_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_PEDESTAL_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_POLE_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_RECLOSER_BANK_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_REGULATOR_BANK_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_REGULATOR_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_RISER_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_SECT_BANK_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_SECTIONALIZER_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_SEGMENT_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_SLEEVE_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_SUBSTATION_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_SWITCH_BANK_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_SWITCH_BOARD_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_SWITCH_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_SWITCHGEAR_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_TERMINATION_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_TOWER_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_TRANSFORMER_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_TS_BANK_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(DMConst.EL_VAULT_MODEL._Name, StringComparison.InvariantCultureIgnoreCase)
                )
            {
                // Setting Allowed to false is the whole effect of this handler; it never sets the
                // flag back to true, so a veto from another handler is never undone.
                e.Allowed = false;
            }
        }

        /// <summary>
        /// Prevent duplication of feature classes as needed by the implementation.
        /// </summary>
        /// <param name="sender">The source of the event.</param> 
        /// <param name="e">A FeatureClassModelEnablerAllowedEventArgs that contains the event data.</param> 
        private void Connection_CloningAllowed(object sender, FeatureClassModelEnablerAllowedEventArgs e)
        {
            // As in the backward extraction handler, an earlier veto is kept and the topic checks
            // are skipped.
            if (!e.Allowed)
                return;

            List<Autodesk.Map.IM.Data.Topic> topics = new List<Autodesk.Map.IM.Data.Topic>();

            // Cloning is refused for a wider set of topics than backward extraction; each name
            // listed here covers the topic itself and its direct child topics.
            List<string> complexTopicNames = new List<string>
            {
                //Common topics
                "Complex",
                "Administration",
                "Event",
            };
            foreach (string topicName in complexTopicNames)
            {
                // A topic name the connection does not know yields no entry, so the list may end
                // up with fewer topics than names, or be empty, in which case every class is
                // allowed to be cloned.
                Autodesk.Map.IM.Data.Topic topic = Document.Connection.Topics[topicName];
                if (topic != null)
                {
                    topics.Add(topic);
                    topics.AddRange(topic.ChildTopics);
                }
            }

            foreach (Autodesk.Map.IM.Data.Topic topic in topics)
            {
                // Only the direct parent topic of the class is compared; unlike backward
                // extraction, there is no list of class names here, so classes outside these
                // topics are never blocked by this handler.
                if (e.FeatureClass.ParentTopic.Equals(topic))
                {
                    e.Allowed = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Occurs when the plug-in is loaded.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param> 
        private void DocumentPlugIn_Load(object sender, EventArgs e)
        {
            // These four connection subscriptions are removed again in DocumentPlugIn_Unload; any
            // handler added here must also be removed there, or it keeps firing after the plug-in
            // is unloaded.
            Document.Connection.MetaTablesLoaded += new EventHandler(Connection_MetaTablesLoaded);
            Document.Connection.MetaTablesCleared += new EventHandler(Connection_MetaTablesCleared);
            Document.Connection.ExtractBackwardAllowed += new EventHandler<FeatureClassModelEnablerAllowedEventArgs>(Connection_ExtractBackwardAllowed);
            Document.Connection.CloningAllowed += new EventHandler<FeatureClassModelEnablerAllowedEventArgs>(Connection_CloningAllowed);

            // The key is built from the IElectricHelper interface type, so the lookup below finds
            // whichever helper is stored for that type in the connection's user tags.
            Autodesk.Map.IM.Data.Doc.UserTagKey key = new Autodesk.Map.IM.Data.Doc.UserTagKey(typeof(IElectricHelper));
            IElectricHelper electricHelper;
            // The helper setup runs only when no IElectricHelper is stored under the key yet.
            if (!Document.Connection.UserTags.TryGetValue<IElectricHelper>(key, out electricHelper))
            {
                // The helper is built from the application, connection and map of this document,
                // and is given the module name from the module's resources.
                ElectricHelper helper = new ElectricHelper(Document.ApplicationObject, Document.Connection, Document.Map);
                helper.ModuleName = Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.ModuleName;
                var fetcher = NAFeatureItemFetcher.GetInstance(Document.Connection);
                // The returned factory is not kept; the call is made here only for its effect on
                // the connection.
                TopologySearchTemplatesFactory.GetInstance(Document.Connection);
                // This subscription is made only when no helper was found, so a new helper is
                // built on each later meta table load only in that case.
                Document.Connection.MetaTablesLoaded += new EventHandler(Connection_MetaTablesLoadedElectricHelper);
            }

            // Subscribing here covers the topologies that already exist at load time;
            // Connection_MetaTablesLoaded does the same when meta tables are loaded later. A
            // topology the connection lacks is skipped by the null check.
            Autodesk.Map.IM.Data.Doc.Topologies.Topology topology = Document.Connection.Topologies["Electric"];
            if (topology != null)
            {
                topology.TopologyDefs.AfterAdd += new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterAdd);
                topology.TopologyDefs.AfterRemove += new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterRemove);
            }

            // The same handlers serve both topologies; they pick the rule set from the topology
            // name of each changed definition.
            topology = Document.Connection.Topologies["Structural"];
            if (topology != null)
            {
                topology.TopologyDefs.AfterAdd += new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterAdd);
                topology.TopologyDefs.AfterRemove += new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterRemove);
            }
        }

        private void Topology_AfterRemove(object sender, MetaDataList<TopologyDef>.MetaTableEventArgs e)
        {
            // The feature class is looked up before the definition type is checked, so it is read
            // for every added or removed definition, including ones that are not feature
            // definitions.
            FeatureClass fc = Document.Connection.FeatureClasses[e.Entry.FeatureClassID];
            // Only feature definitions are handled, and the topology is matched by name while
            // ignoring letter case. A definition in any other topology, or one that is not of type
            // Feature, leaves the class's rules untouched.
            if (e.Entry.DefType == TopologyDef.DefTypeEnum.Feature && Document.Connection.Topologies[e.Entry.TopologyID].Name.Equals("Electric", StringComparison.InvariantCultureIgnoreCase))
            {
                RemoveDefaultRulesFromFcInElectricTopology(fc, fc.Type);
            }
            else if (e.Entry.DefType == TopologyDef.DefTypeEnum.Feature && Document.Connection.Topologies[e.Entry.TopologyID].Name.Equals("Structural", StringComparison.InvariantCultureIgnoreCase))
            {
                RemoveDefaultRulesFromFcInStructuralTopology(fc, fc.Type);
            }
        }

        private void Topology_AfterAdd(object sender, MetaDataList<TopologyDef>.MetaTableEventArgs e)
        {
            // Mirrors Topology_AfterRemove: the same lookup and the same tests pick the rule set
            // that is added here and removed there.
            FeatureClass fc = Document.Connection.FeatureClasses[e.Entry.FeatureClassID];
            // For example, a feature definition added to the Electric topology for a point class
            // attaches five rules (the two propagation rules, the two structure rules and the
            // duplicate device rule), while a line class gets the first four.
            if (e.Entry.DefType == TopologyDef.DefTypeEnum.Feature && Document.Connection.Topologies[e.Entry.TopologyID].Name.Equals("Electric", StringComparison.InvariantCultureIgnoreCase))
            {
                AddDefaultRulesToFcInElectricTopology(fc, fc.Type);
            }
            else if (e.Entry.DefType == TopologyDef.DefTypeEnum.Feature && Document.Connection.Topologies[e.Entry.TopologyID].Name.Equals("Structural", StringComparison.InvariantCultureIgnoreCase))
            {
                // In the Structural topology only point classes gain rules; any other class type
                // passes through this call with no change.
                AddDefaultRulesToFcInStructuralTopology(fc, fc.Type);
            }
        }

        /// <summary>
        /// Occurs when the MetaTables are loaded, subscribes to the topology definition changes.
        /// </summary>
        private void Connection_MetaTablesLoaded(object sender, EventArgs e)
        {
            // Runs on every meta table load, so the topology handlers are attached to the topology
            // objects that exist after that load.
            Autodesk.Map.IM.Data.Doc.Topologies.Topology topology = Document.Connection.Topologies["Electric"];
            if (topology != null)
            {
                topology.TopologyDefs.AfterAdd += new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterAdd);
                topology.TopologyDefs.AfterRemove += new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterRemove);
            }
            // The variable is reused for the second topology, so the null check must be repeated
            // for it.
            topology = Document.Connection.Topologies["Structural"];
            if (topology != null)
            {
                topology.TopologyDefs.AfterAdd += new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterAdd);
                topology.TopologyDefs.AfterRemove += new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterRemove);
            }
        }

        /// <summary>
        /// Occurs when the MetaTables are loaded, creates the electric helper.
        /// </summary>
        private void Connection_MetaTablesLoadedElectricHelper(object sender, EventArgs e)
        {
            // The new helper is not stored in a variable that outlives this method; its module
            // name is set just as in the Load handler.
            ElectricHelper helper = new ElectricHelper(Document.ApplicationObject, Document.Connection, Document.Map);
            helper.ModuleName = Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.ModuleName;
        }

        /// <summary>
        /// Occurs when the MetaTables are cleared, unsubscribes from the topology definition changes.
        /// </summary>
        private void Connection_MetaTablesCleared(object sender, EventArgs e)
        {
            // Removes the subscriptions made on meta table load, so that topology objects being
            // cleared no longer call into this plug-in.
            Autodesk.Map.IM.Data.Doc.Topologies.Topology topology = Document.Connection.Topologies["Electric"];
            if (topology != null)
            {
                // A new delegate made from the same method on the same instance compares equal to
                // the one added earlier, so this removal finds the earlier subscription.
                topology.TopologyDefs.AfterAdd -= new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterAdd);
                topology.TopologyDefs.AfterRemove -= new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterRemove);
            }
            topology = Document.Connection.Topologies["Structural"];
            if (topology != null)
            {
                topology.TopologyDefs.AfterAdd -= new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterAdd);
                topology.TopologyDefs.AfterRemove -= new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterRemove);
            }
        }

        /// <summary>
        /// Get features in feature classes not allowed to delete.
        /// </summary>
        /// <param name="template">The template to delete.</param>
        /// <returns>A list of feature class in which features are defined.</returns>
        protected override List<FeatureClass> OnTemplateDelete(Autodesk.Map.IM.Data.Doc.Templates.Template template)
        {
            // Reads the template's ID first; Value on an empty nullable ID throws, so the template
            // must already have an ID.
            long templateOid = template.ID.Value;
            // Starts from the classes the base class already reports, and only adds to that list,
            // so its entries are never removed here.
            List<FeatureClass> fcs = base.OnTemplateDelete(template);

            FeatureClasses allFcs = Document.Connection.FeatureClasses;

            //NON-GENERIC Check for specific features

            FeatureClass specialFc = allFcs[DMConst.EL_POLE_MODEL._Name];
            if (specialFc != null)
            {
                // The filter counts features whose template column equals the template ID; with a
                // template ID of 42 it reads "<template column>=42", with the column name taken
                // from the EL_POLE constants.
                long fcount = specialFc.GetFeatureCount(String.Format("{0}={1}", DMConst.EL_POLE.FID_TEMPLATE, templateOid));
                // The Contains check keeps each class in the list at most once, even if the base
                // class already reported it.
                if (fcount > 0 && !fcs.Contains(specialFc))
                {
                    fcs.Add(specialFc);
                }
            }
            specialFc = allFcs[DMConst.EL_POLE._Name];
            if (specialFc != null)
            {
                // The format reuses index 2 for the ID, so with ID 42 the filter reads "<template
                // column>=42 or <extended template column>=42" and counts features that use the
                // template in either column.
                long fcount = specialFc.GetFeatureCount(String.Format("{0}={2} or {1}={2}", DMConst.EL_POLE.FID_TEMPLATE, DMConst.EL_POLE.FID_EXTENDED_TEMPLATE, templateOid));
                if (fcount > 0 && !fcs.Contains(specialFc))
                {
                    fcs.Add(specialFc);
                }
            }
            specialFc = allFcs[DMConst.EL_TOWER_MODEL._Name];
            if (specialFc != null)
            {
                // The tower model class is counted with the same single-column filter as the pole
                // model, built from the EL_POLE column constants.
                long fcount = specialFc.GetFeatureCount(String.Format("{0}={1}", DMConst.EL_POLE.FID_TEMPLATE, templateOid));
                if (fcount > 0 && !fcs.Contains(specialFc))
                {
                    fcs.Add(specialFc);
                }
            }
            specialFc = allFcs[DMConst.EL_TOWER._Name];
            if (specialFc != null)
            {
                // The tower class is counted with the same two-column filter as the pole class.
                long fcount = specialFc.GetFeatureCount(String.Format("{0}={2} or {1}={2}", DMConst.EL_POLE.FID_TEMPLATE, DMConst.EL_POLE.FID_EXTENDED_TEMPLATE, templateOid));
                if (fcount > 0 && !fcs.Contains(specialFc))
                {
                    fcs.Add(specialFc);
                }
            }

            // Any class in the returned list has at least one feature that still uses the
            // template, which is what the summary above calls classes where deleting is not
            // allowed.
            return fcs;
        }

        /// <summary>
        /// Occurs when the plug-in is unloaded.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void DocumentPlugIn_Unload(object sender, EventArgs e)
        {
            // Undoes every connection subscription made in DocumentPlugIn_Load, including the
            // helper handler, which was only added when no helper existed at load time.
            Document.Connection.MetaTablesLoaded -= new EventHandler(Connection_MetaTablesLoadedElectricHelper);
            Document.Connection.MetaTablesLoaded -= new EventHandler(Connection_MetaTablesLoaded);
            Document.Connection.MetaTablesCleared -= new EventHandler(Connection_MetaTablesCleared);
            Document.Connection.ExtractBackwardAllowed -= new EventHandler<FeatureClassModelEnablerAllowedEventArgs>(Connection_ExtractBackwardAllowed);
            Document.Connection.CloningAllowed -= new EventHandler<FeatureClassModelEnablerAllowedEventArgs>(Connection_CloningAllowed);

            Autodesk.Map.IM.Data.Doc.Topologies.Topology topology = Document.Connection.Topologies["Electric"];
            if (topology != null)
            {
                // Only this handler checks TopologyDefs for null before unsubscribing, so
                // unloading goes on even when a topology has no definition list left.
                if (topology.TopologyDefs != null)
                {
                    topology.TopologyDefs.AfterAdd -= new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterAdd);
                    topology.TopologyDefs.AfterRemove -= new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterRemove);
                }
            }
            // The same removal is repeated for the Structural topology, matching the two
            // subscriptions made for it on load.
            topology = Document.Connection.Topologies["Structural"];
            if (topology != null)
            {
                if (topology.TopologyDefs != null)
                {
                    topology.TopologyDefs.AfterAdd -= new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterAdd);
                    topology.TopologyDefs.AfterRemove -= new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterRemove);
                }
            }
        }

        /// <summary>
        /// Default rules in Structural topology are added to all its fcs previously defined, except rules already there.
        /// </summary>
        /// <param name="fc">The feature class to query</param>
        /// <param name="fcType">The type of feature class</param>
        private void AddDefaultRulesToFcInStructuralTopology(FeatureClass fc, FeatureClassType fcType)
        {
            // Rules are named by string and looked up on this container type; a name that does not
            // match a rule in the container only fails inside AddFeatureRuleToFeatureClass.
            System.Type ruleContainer = typeof(FeatureRules);

            //Structure specific rules
            //Simple containment relationships
            if (fcType == FeatureClassType.Point)
            {
                // Check that points are not outside the structure
                AddFeatureRuleToFeatureClass(ruleContainer, "EL_StructurePoint_BD", fc);
                // Both structure point rules are added as a pair, and
                // RemoveDefaultRulesFromFcInStructuralTopology removes the same pair, so the two
                // lists must be kept in step.
                AddFeatureRuleToFeatureClass(ruleContainer, "EL_StructurePoint_AD", fc);
            }
        }

        /// <summary>
        /// Default rules in Electric topology are added to all its fcs previously defined, except rules already there.
        /// </summary>
        /// <param name="fc">The feature class to query</param>
        /// <param name="fcType">The type of feature class</param>
        private void AddDefaultRulesToFcInElectricTopology(FeatureClass fc, FeatureClassType fcType)
        {
            // Electric feature classes draw rules from two containers: the two propagation rules
            // come from the common electric module, and the rest come from this module.
            System.Type ruleContainer = typeof(Autodesk.Map.IM.Modules.Electric.Common.Topology.FeatureRules);
            AddFeatureRuleToFeatureClass(ruleContainer, "PropagateElectricValues_AI", fc);
            AddFeatureRuleToFeatureClass(ruleContainer, "PropagateElectricValues_AU", fc);

            // The container is switched before the structure rules are added, so the rule names
            // that follow are looked up in this module's rule type.
            ruleContainer = typeof(Autodesk.Map.IM.Modules.ElectricNA.FeatureRules);
            AddFeatureRuleToFeatureClass(ruleContainer, "EL_CreateStructureInternal_BIU", fc);
            AddFeatureRuleToFeatureClass(ruleContainer, "EL_CreateStructureInternal_AIU", fc);

            if (fcType == FeatureClassType.Point)
            {
                // The duplicate device rule is added only to point classes; other class types get
                // just the four rules above.
                AddFeatureRuleToFeatureClass(ruleContainer, "EL_ForbidDuplicateDevice_BIU", fc);
            }
        }

        /// <summary>
        /// Default rules in Structural topology are removed from all its fcs previously defined.
        /// </summary>
        /// <param name="fc">The feature class to query</param>
        /// <param name="fcType">The type of feature class</param>
        private void RemoveDefaultRulesFromFcInStructuralTopology(FeatureClass fc, FeatureClassType fcType)
        {
            // Removes exactly the rules that AddDefaultRulesToFcInStructuralTopology adds, so a
            // point class that leaves the Structural topology loses what it gained on joining.
            System.Type ruleContainer = typeof(FeatureRules);

            //Structure specific rules
            //Simple containment relationships
            if (fcType == FeatureClassType.Point)
            {
                // Check that points are not outside the structure
                RemoveFeatureRuleFromFeatureClass(ruleContainer, "EL_StructurePoint_BD", fc);
                // For classes that are not points nothing was added, so nothing is removed.
                RemoveFeatureRuleFromFeatureClass(ruleContainer, "EL_StructurePoint_AD", fc);
            }
        }

        /// <summary>
        /// Default rules in Electric topology are removed from all its fcs previously defined.
        /// </summary>
        /// <param name="fc">The feature class to query</param>
        /// <param name="fcType">The type of feature class</param>
        private void RemoveDefaultRulesFromFcInElectricTopology(FeatureClass fc, FeatureClassType fcType)
        {
            // Removes the same rules, from the same containers and under the same class type test,
            // as AddDefaultRulesToFcInElectricTopology; a rule added there must also be listed
            // here, or it stays on a class after the class leaves the Electric topology.
            System.Type ruleContainer = typeof(Autodesk.Map.IM.Modules.Electric.Common.Topology.FeatureRules);
            RemoveFeatureRuleFromFeatureClass(ruleContainer, "PropagateElectricValues_AI", fc);
            RemoveFeatureRuleFromFeatureClass(ruleContainer, "PropagateElectricValues_AU", fc);

            ruleContainer = typeof(Autodesk.Map.IM.Modules.ElectricNA.FeatureRules);
            RemoveFeatureRuleFromFeatureClass(ruleContainer, "EL_CreateStructureInternal_BIU", fc);
            RemoveFeatureRuleFromFeatureClass(ruleContainer, "EL_CreateStructureInternal_AIU", fc);

            if (fcType == FeatureClassType.Point)
            {
                // Matches the point-only addition of the duplicate device rule, so line and other
                // classes are not asked to drop a rule they never received.
                RemoveFeatureRuleFromFeatureClass(ruleContainer, "EL_ForbidDuplicateDevice_BIU", fc);
            }
        }
    }
}
