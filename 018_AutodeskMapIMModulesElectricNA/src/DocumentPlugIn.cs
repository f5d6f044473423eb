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
    public class DocumentPlugIn : CommonDocumentPlugIn
    {
        public DocumentPlugIn()
        {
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
            // Another handler may already have refused. Leave that decision alone and only turn
            // Allowed from true to false.
            if (!e.Allowed)
                return;

            // Collect the administration topic and its direct child topics. A feature class whose
            // parent topic is one of them cannot be extracted backward.
            List<Autodesk.Map.IM.Data.Topic> topics = new List<Autodesk.Map.IM.Data.Topic>();

            List<string> complexTopicNames = new List<string>
            {
                ConstDbTableTopic.Administration.ToString()
            };
            foreach (string topicName in complexTopicNames)
            {
                Autodesk.Map.IM.Data.Topic topic = Document.Connection.Topics[topicName];
                // The topic may not exist in this data model. In that case only the name list
                // below applies.
                if (topic != null)
                {
                    topics.Add(topic);
                    // Only one level of child topics is added. Grandchild topics are not matched.
                    topics.AddRange(topic.ChildTopics);
                }
            }

            foreach (Autodesk.Map.IM.Data.Topic topic in topics)
            {
                // Refuse on the first match. There is no need to test the rest or the name list.
                if (e.FeatureClass.ParentTopic.Equals(topic))
                {
                    e.Allowed = false;
                    return;
                }
            }

            // Named administrative and catalogue tables are refused whatever topic they sit in.
            // Names are compared case-insensitively, so a stored name such as "el_pole_model"
            // still matches.
            if (e.FeatureClass.Name.Equals(ConstDbTable.EL_CONTACT.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_CONTRACT.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_ADMIN_AREA.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_CUSTOMER_INFO.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_LOCATION.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_MANUFACTURER.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_OBSERVATION.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_ACCESS_POINT_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_BREAKER_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_BUS_BAR_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_CAPACITOR_BANK_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_CAPACITOR_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_CONDUCTOR_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_CONNECTION_BOX_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_CONNECTOR_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_CRT_REGULATOR_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_ELBOW_BANK_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_ELBOW_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_ENCLOSURE_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_FAULT_THROWER_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_FEEDER_PILLAR_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_FUSE_BANK_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_FUSE_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_GENERATOR_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_HANDHOLE_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_HD_BOLT_OUTLET_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_ISOLATOR_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_JUNCTION_CAB_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_LIGHT_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_LIGHTNING_ARRE_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_LINK_BOX_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_LOAD_TAP_CHAN_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_LV_BOARD_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_MANHOLE_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_MARKER_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_METER_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_MOTOR_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_PAD_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_PEDESTAL_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_POLE_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_RECLOSER_BANK_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_REGULATOR_BANK_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_REGULATOR_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_RISER_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_SECT_BANK_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_SECTIONALIZER_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_SEGMENT_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_SLEEVE_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_SUBSTATION_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_SWITCH_BANK_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_SWITCH_BOARD_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_SWITCH_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_SWITCHGEAR_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_TERMINATION_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_TOWER_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_TRANSFORMER_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_TS_BANK_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                || e.FeatureClass.Name.Equals(ConstDbTable.EL_VAULT_MODEL.ToString(), StringComparison.InvariantCultureIgnoreCase)
                )
            {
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
            // Keep a refusal made by another handler. This handler never sets Allowed back to
            // true.
            if (!e.Allowed)
                return;

            List<Autodesk.Map.IM.Data.Topic> topics = new List<Autodesk.Map.IM.Data.Topic>();

            // Cloning is refused for tables under the complex, administration and event topics and
            // their direct children. Unlike backward extraction, no per-table list applies here.
            List<string> complexTopicNames = new List<string>
            {
                //Common topics
                ConstDbTableTopic.Complex.ToString(),
                ConstDbTableTopic.Administration.ToString(),
                ConstDbTableTopic.Event.ToString(),
            };
            foreach (string topicName in complexTopicNames)
            {
                Autodesk.Map.IM.Data.Topic topic = Document.Connection.Topics[topicName];
                if (topic != null)
                {
                    topics.Add(topic);
                    topics.AddRange(topic.ChildTopics);
                }
            }

            foreach (Autodesk.Map.IM.Data.Topic topic in topics)
            {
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
            // Topology subscriptions are tied to the metadata lifetime. When metadata is cleared
            // they are dropped, and when it is loaded they are made again, so they follow the
            // TopologyDefs lists that are current at the time.
            Document.Connection.MetaTablesLoaded += new EventHandler(Connection_MetaTablesLoaded);
            Document.Connection.MetaTablesCleared += new EventHandler(Connection_MetaTablesCleared);
            Document.Connection.ExtractBackwardAllowed += new EventHandler<FeatureClassModelEnablerAllowedEventArgs>(Connection_ExtractBackwardAllowed);
            Document.Connection.CloningAllowed += new EventHandler<FeatureClassModelEnablerAllowedEventArgs>(Connection_CloningAllowed);

            // The helper is keyed by its interface type in the connection's user tags. If an entry
            // already exists, this document reuses it and does not create another.
            Autodesk.Map.IM.Data.Doc.UserTagKey key = new Autodesk.Map.IM.Data.Doc.UserTagKey(typeof(IElectricHelper));
            IElectricHelper electricHelper;
            if (!Document.Connection.UserTags.TryGetValue<IElectricHelper>(key, out electricHelper))
            {
                ElectricHelper helper = new ElectricHelper(Document.ApplicationObject, Document.Connection, Document.Map);
                helper.ModuleName = Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.ModuleName;
                // These calls use GetInstance to create or fetch the per-connection instances
                // alongside the helper.
                NAFeatureItemFetcher fetcher = NAFeatureItemFetcher.GetInstance(Document.Connection);
                TopologySearchTemplatesFactory.GetInstance(Document.Connection);
                // Build the helper again each time metadata loads, since it depends on the
                // connection's meta tables.
                Document.Connection.MetaTablesLoaded += new EventHandler(Connection_MetaTablesLoadedElectricHelper);
            }

            // Subscribe now to cover metadata that was already loaded when the plug-in started. A
            // topology that is missing is skipped.
            Autodesk.Map.IM.Data.Doc.Topologies.Topology topology = Document.Connection.Topologies[ConstTopology.Electric.ToString()];
            if (topology != null)
            {
                topology.TopologyDefs.AfterAdd += new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterAdd);
                topology.TopologyDefs.AfterRemove += new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterRemove);
            }

            topology = Document.Connection.Topologies[ConstTopology.Structural.ToString()];
            if (topology != null)
            {
                topology.TopologyDefs.AfterAdd += new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterAdd);
                topology.TopologyDefs.AfterRemove += new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterRemove);
            }
        }

        private void Topology_AfterRemove(object sender, MetaDataList<TopologyDef>.MetaTableEventArgs e)
        {
            // The feature class is looked up before the definition type is checked. Only
            // FeatureClass entries reach the rule calls.
            FeatureClass fc = Document.Connection.FeatureClasses[e.Entry.FeatureClassID];
            // The topology is identified by its name, compared case-insensitively, not by which
            // list raised the event. Both lists share this handler.
            if (e.Entry.DefType == TopologyDef.DefTypeEnum.FeatureClass && Document.Connection.Topologies[e.Entry.TopologyID].Name.Equals(ConstTopology.Electric.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                RemoveDefaultRulesFromFcInElectricTopology(fc, fc.Type);
            }
            else if (e.Entry.DefType == TopologyDef.DefTypeEnum.FeatureClass && Document.Connection.Topologies[e.Entry.TopologyID].Name.Equals(ConstTopology.Structural.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                RemoveDefaultRulesFromFcInStructuralTopology(fc, fc.Type);
            }
        }

        private void Topology_AfterAdd(object sender, MetaDataList<TopologyDef>.MetaTableEventArgs e)
        {
            // The feature class is looked up by the ID stored in the new definition. Only
            // FeatureClass entries in the electric or structural topology get default rules.
            FeatureClass fc = Document.Connection.FeatureClasses[e.Entry.FeatureClassID];
            if (e.Entry.DefType == TopologyDef.DefTypeEnum.FeatureClass && Document.Connection.Topologies[e.Entry.TopologyID].Name.Equals(ConstTopology.Electric.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                AddDefaultRulesToFcInElectricTopology(fc, fc.Type);
            }
            else if (e.Entry.DefType == TopologyDef.DefTypeEnum.FeatureClass && Document.Connection.Topologies[e.Entry.TopologyID].Name.Equals(ConstTopology.Structural.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                AddDefaultRulesToFcInStructuralTopology(fc, fc.Type);
            }
        }

        /// <summary>
        /// Occurs when the MetaTables are loaded, subscribes to the topology definition changes.
        /// </summary>
        private void Connection_MetaTablesLoaded(object sender, EventArgs e)
        {
            Autodesk.Map.IM.Data.Doc.Topologies.Topology topology = Document.Connection.Topologies[ConstTopology.Electric.ToString()];
            if (topology != null)
            {
                topology.TopologyDefs.AfterAdd += new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterAdd);
                topology.TopologyDefs.AfterRemove += new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterRemove);
            }
            topology = Document.Connection.Topologies[ConstTopology.Structural.ToString()];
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
            ElectricHelper helper = new ElectricHelper(Document.ApplicationObject, Document.Connection, Document.Map);
            helper.ModuleName = Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.ModuleName;
        }

        /// <summary>
        /// Occurs when the MetaTables are cleared, unsubscribes from the topology definition changes.
        /// </summary>
        private void Connection_MetaTablesCleared(object sender, EventArgs e)
        {
            Autodesk.Map.IM.Data.Doc.Topologies.Topology topology = Document.Connection.Topologies[ConstTopology.Electric.ToString()];
            if (topology != null)
            {
                // Removing a newly created delegate works because delegates compare equal by
                // target and method. This removes the handler that was added when metadata loaded.
                topology.TopologyDefs.AfterAdd -= new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterAdd);
                topology.TopologyDefs.AfterRemove -= new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterRemove);
            }
            topology = Document.Connection.Topologies[ConstTopology.Structural.ToString()];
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
            // Read the template ID first; the checks below build their filters from it. ID.Value
            // throws if the template has no ID.
            long templateOid = template.ID.Value;
            // Start from the feature classes the base class already reports. The pole and tower
            // checks only add to that list, and the Contains test keeps each class in it once.
            List<FeatureClass> fcs = base.OnTemplateDelete(template);

            FeatureClasses allFcs = Document.Connection.FeatureClasses;

            //NON-GENERIC Check for specific features

            FeatureClass specialFc = allFcs[ConstDbTableEl.EL_POLE_MODEL.ToString()];
            // A missing table is skipped, so a data model without poles or towers still lets the
            // template be deleted.
            if (specialFc != null)
            {
                // Model tables are matched only on FID_TEMPLATE. For example, with templateOid 42
                // the filter becomes "FID_TEMPLATE=42", and any count above zero reports the
                // class.
                long fcount = specialFc.GetFeatureCount(String.Format("{0}={1}", ConstFieldElectric.FID_TEMPLATE, templateOid));
                if (fcount > 0 && !fcs.Contains(specialFc))
                {
                    fcs.Add(specialFc);
                }
            }
            specialFc = allFcs[ConstDbTableEl.EL_POLE.ToString()];
            if (specialFc != null)
            {
                // Pole and tower tables also count rows that use the template as their extended
                // template. The filter repeats argument {2} for both fields, so templateOid 42
                // gives "FID_TEMPLATE=42 or FID_EXTENDED_TEMPLATE=42".
                long fcount = specialFc.GetFeatureCount(String.Format("{0}={2} or {1}={2}", ConstFieldElectric.FID_TEMPLATE, ConstFieldElectric.FID_EXTENDED_TEMPLATE, templateOid));
                if (fcount > 0 && !fcs.Contains(specialFc))
                {
                    fcs.Add(specialFc);
                }
            }
            specialFc = allFcs[ConstDbTableEl.EL_TOWER_MODEL.ToString()];
            if (specialFc != null)
            {
                long fcount = specialFc.GetFeatureCount(String.Format("{0}={1}", ConstFieldElectric.FID_TEMPLATE, templateOid));
                if (fcount > 0 && !fcs.Contains(specialFc))
                {
                    fcs.Add(specialFc);
                }
            }
            specialFc = allFcs[ConstDbTableEl.EL_TOWER.ToString()];
            if (specialFc != null)
            {
                long fcount = specialFc.GetFeatureCount(String.Format("{0}={2} or {1}={2}", ConstFieldElectric.FID_TEMPLATE, ConstFieldElectric.FID_EXTENDED_TEMPLATE, templateOid));
                if (fcount > 0 && !fcs.Contains(specialFc))
                {
                    fcs.Add(specialFc);
                }
            }

            // The returned list names the feature classes that still use the template. An empty
            // list means nothing here blocks the delete.
            return fcs;
        }

        /// <summary>
        /// Occurs when the plug-in is unloaded.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void DocumentPlugIn_Unload(object sender, EventArgs e)
        {
            // Unsubscribe from every connection event added in Load, so a later document lifetime
            // receives no callbacks on this instance.
            Document.Connection.MetaTablesLoaded -= new EventHandler(Connection_MetaTablesLoadedElectricHelper);
            Document.Connection.MetaTablesLoaded -= new EventHandler(Connection_MetaTablesLoaded);
            Document.Connection.MetaTablesCleared -= new EventHandler(Connection_MetaTablesCleared);
            Document.Connection.ExtractBackwardAllowed -= new EventHandler<FeatureClassModelEnablerAllowedEventArgs>(Connection_ExtractBackwardAllowed);
            Document.Connection.CloningAllowed -= new EventHandler<FeatureClassModelEnablerAllowedEventArgs>(Connection_CloningAllowed);

            Autodesk.Map.IM.Data.Doc.Topologies.Topology topology = Document.Connection.Topologies[ConstTopology.Electric.ToString()];
            if (topology != null)
            {
                // Check TopologyDefs before detaching, because at unload the metadata may already
                // have been cleared.
                if (topology.TopologyDefs != null)
                {
                    topology.TopologyDefs.AfterAdd -= new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterAdd);
                    topology.TopologyDefs.AfterRemove -= new EventHandler<MetaDataList<TopologyDef>.MetaTableEventArgs>(Topology_AfterRemove);
                }
            }
            topology = Document.Connection.Topologies[ConstTopology.Structural.ToString()];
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
            // FeatureRules here resolves through this namespace to the ElectricNA rule container.
            System.Type ruleContainer = typeof(FeatureRules);

            //Structure specific rules
            //Simple containment relationships
            if (fcType == FeatureClassType.BaseClass)
            {
                // Check that points are not outside the structure
                AddFeatureRuleToFeatureClass(ruleContainer, ConstFeatureRuleElectric.EL_StructurePoint_BD, fc);
                AddFeatureRuleToFeatureClass(ruleContainer, ConstFeatureRuleElectric.EL_StructurePoint_AD, fc);
            }
        }

        /// <summary>
        /// Default rules in Electric topology are added to all its fcs previously defined, except rules already there.
        /// </summary>
        /// <param name="fc">The feature class to query</param>
        /// <param name="fcType">The type of feature class</param>
        private void AddDefaultRulesToFcInElectricTopology(FeatureClass fc, FeatureClassType fcType)
        {
            // The propagate rules come from the common electric container, and the structure and
            // duplicate rules come from the ElectricNA container. Each rule name must be paired
            // with the container that defines it.
            System.Type ruleContainer = typeof(Autodesk.Map.IM.Modules.Electric.Common.Topology.FeatureRules);
            AddFeatureRuleToFeatureClass(ruleContainer, ConstFeatureRuleElectric.PropagateElectricValues_AI.ToString(), fc);
            AddFeatureRuleToFeatureClass(ruleContainer, ConstFeatureRuleElectric.PropagateElectricValues_AU.ToString(), fc);

            ruleContainer = typeof(Autodesk.Map.IM.Modules.ElectricNA.FeatureRules);
            AddFeatureRuleToFeatureClass(ruleContainer, ConstFeatureRuleElectric.EL_CreateStructureInternal_BIU, fc);
            AddFeatureRuleToFeatureClass(ruleContainer, ConstFeatureRuleElectric.EL_CreateStructureInternal_AIU, fc);

            // The duplicate-device check is attached only to base classes. Other feature class
            // types get just the propagate and structure rules.
            if (fcType == FeatureClassType.BaseClass)
            {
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
            // This mirrors the structural add. Only base classes ever received these rules.
            System.Type ruleContainer = typeof(FeatureRules);

            //Structure specific rules
            //Simple containment relationships
            if (fcType == FeatureClassType.BaseClass)
            {
                // Check that points are not outside the structure
                RemoveFeatureRuleFromFeatureClass(ruleContainer, ConstFeatureRuleElectric.EL_StructurePoint_BD, fc);
                RemoveFeatureRuleFromFeatureClass(ruleContainer, ConstFeatureRuleElectric.EL_StructurePoint_AD, fc);
            }
        }

        /// <summary>
        /// Default rules in Electric topology are removed from all its fcs previously defined.
        /// </summary>
        /// <param name="fc">The feature class to query</param>
        /// <param name="fcType">The type of feature class</param>
        private void RemoveDefaultRulesFromFcInElectricTopology(FeatureClass fc, FeatureClassType fcType)
        {
            // Remove exactly the set that AddDefaultRulesToFcInElectricTopology adds, with the
            // same container for each rule, so that adding and then removing a class leaves no
            // rules behind.
            System.Type ruleContainer = typeof(Autodesk.Map.IM.Modules.Electric.Common.Topology.FeatureRules);
            RemoveFeatureRuleFromFeatureClass(ruleContainer, ConstFeatureRuleElectric.PropagateElectricValues_AI.ToString(), fc);
            RemoveFeatureRuleFromFeatureClass(ruleContainer, ConstFeatureRuleElectric.PropagateElectricValues_AU.ToString(), fc);

            ruleContainer = typeof(Autodesk.Map.IM.Modules.ElectricNA.FeatureRules);
            RemoveFeatureRuleFromFeatureClass(ruleContainer, ConstFeatureRuleElectric.EL_CreateStructureInternal_BIU, fc);
            RemoveFeatureRuleFromFeatureClass(ruleContainer, ConstFeatureRuleElectric.EL_CreateStructureInternal_AIU, fc);

            // This condition must match the one on the add side, or the duplicate-device rule
            // would be left on the class or removed from a class that never had it.
            if (fcType == FeatureClassType.BaseClass)
            {
                RemoveFeatureRuleFromFeatureClass(ruleContainer, "EL_ForbidDuplicateDevice_BIU", fc);
            }
        }
    }
}
