/*
 * Sets up electric CE behaviour for a document. On load it makes sure an electric helper is
 * registered under the connection's user tags, subscribes to connection and utility-dictionary
 * events, and attaches fallback feature-assign logic to the feature-rules engine. Unload removes
 * those subscriptions and detaches that logic. When a utility entity is added to or removed from
 * the utility dictionary, named feature rules are added to or removed from its attribute feature
 * class, chosen by whether the utility is "EL" or "EL_STR". Two enabler handlers veto
 * extract-backward and cloning for feature classes under certain topics, and menu setup disables
 * line splitting on two line classes.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Modules.ElectricCE.API;
using Autodesk.Map.IM.Modules.ElectricCE.Properties;

namespace Autodesk.Map.IM.Modules.ElectricCE
{
    /// <summary>
    /// Document plugin to provide electric specific CE functionality
    /// </summary>
    public class DocumentPlugIn : CommonDocumentPlugIn
    {
        /// <summary>
        /// Set only when Load finds both a helper and a feature-rule plug-in handler; otherwise it
        /// stays null, which is why Unload checks it before calling DetachLogic.
        /// </summary>
        private CEFallbackFeatureAssignLogic ceFallbackFeatureAssignLogic;

        /// <summary>
        /// The constructor only hooks the plug-in's own lifecycle events; all work on
        /// Document.Connection is deferred to DocumentPlugIn_Load and undone in
        /// DocumentPlugIn_Unload.
        /// </summary>
        public DocumentPlugIn()
        {
            //register for the document event of plugin
            this.Load += DocumentPlugIn_Load;
            this.Unload += DocumentPlugIn_Unload;

            this.InitMenus += DocumentPlugIn_InitMenus;
        }

        /// <summary>
        /// enable/disable the extract backward command
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Connection_ExtractBackwardAllowed(object sender, Autodesk.Map.IM.Events.FeatureClassModelEnablerAllowedEventArgs e)
        {
            // Another handler may already have vetoed the operation; this handler only ever
            // changes Allowed from true to false and never re-enables it.
            if (e.Allowed == false)
            {
                return;
            }

            // topics ends up holding each named topic found on the connection plus the entries of
            // its ChildTopics, so a class under a child of a named topic is also blocked.
            List<Topic> topics = new List<Topic>();
            List<string> topicsNames = new List<string>();

            // topics that will disable the extraction
            topicsNames.Add("Administration");

            foreach (string topicName in topicsNames)
            {
                // The null check covers a topic name that this connection does not have; such a
                // name simply contributes nothing to the list.
                Topic topic = this.Document.Connection.Topics[topicName];

                if (topic != null)
                {
                    topics.Add(topic);
                    topics.AddRange(topic.ChildTopics);
                }
            }

            foreach (Topic topic in topics)
            {
                // Only the feature class's own ParentTopic is compared; for example a class whose
                // ParentTopic is "Administration", or one of that topic's ChildTopics, gets
                // Allowed = false and the name list below is not checked.
                if (e.FeatureClass.ParentTopic.Equals(topic))
                {
                    e.Allowed = false;
                    return;
                }
            }


            // Independently of topics, a fixed set of class names also blocks extract-backward;
            // the comparison is case-insensitive under the invariant culture, so "el_pole_model"
            // matches "EL_POLE_MODEL" as well.
            if (e.FeatureClass.Name.Equals("EL_CONTACT", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_CONTRACT", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_ADMIN_AREA", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_CUSTOMER_INFO", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_LOCATION", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_MANUFACTURER", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_OBSERVATION", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_ACCESS_POINT_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_ATTACHMENT_DEV_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_BREAKER_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_BUS_BAR_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_CAPACITOR_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_CONDUCTOR_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_CURRENT_CONV_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_CRT_REGULATOR_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_DISCHARGER_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_DUCT_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_FAULT_THROWER_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_FEEDER_PILLAR_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_FUSE_BANK_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_FUSE_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_GROUND_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_GENERATOR_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_HANDHOLE_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_ISOLATOR_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_JUNCTION_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_LAMP_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_LIGHT_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_LIGHTNING_ARRE_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_LINK_BOX_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_LUMINAIRE_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_LV_BOARD_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_MANHOLE_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_MARKER_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_METER_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_MINOR_CONSUMER_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_MOTOR_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_PAD_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_PEDESTAL_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_POLE_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_REGULATOR_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_RISER_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_SECTIONALIZER_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_SEC_RELAY_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_SEGMENT_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_SERVICE_PT_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_SLEEVE_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_SUBSTATION_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_SWITCH_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_TERMINATION_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_TOWER_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_TRAFO_STATION_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_TRANSFORMER_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_TS_BANK_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_VAULT_MODEL", StringComparison.InvariantCultureIgnoreCase) ||
                e.FeatureClass.Name.Equals("EL_VOLTAGE_CONV_MODEL", StringComparison.InvariantCultureIgnoreCase))
            {
                // Reached only when the topic checks did not match; any class name not in the list
                // leaves Allowed as it was.
                e.Allowed = false;
            }
        }

        /// <summary>
        /// enable/disable the cloning
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Connection_CloningAllowed(object sender, Autodesk.Map.IM.Events.FeatureClassModelEnablerAllowedEventArgs e)
        {
            // Same early exit as for extract-backward: a veto already set by another handler is
            // kept.
            if (e.Allowed == false)
            {
                return;
            }

            // Cloning is blocked by three topics and their child topics, and, unlike
            // extract-backward, there is no additional list of class names.
            List<Topic> topics = new List<Topic>();
            List<string> topicsNames = new List<string>();

            // topics that will disable the cloning
            topicsNames.Add("Cross Section");
            topicsNames.Add("Administration");
            topicsNames.Add("Event");

            foreach (string topicName in topicsNames)
            {
                Topic topic = this.Document.Connection.Topics[topicName];

                if (topic != null)
                {
                    topics.Add(topic);
                    topics.AddRange(topic.ChildTopics);
                }
            }

            foreach (Topic topic in topics)
            {
                if (e.FeatureClass.ParentTopic.Equals(topic))
                {
                    e.Allowed = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Looks up the LineString menu of EL_SEGMENT and then of EL_CONDUCTOR and disables only
        /// the items whose Key is exactly "UTILITIES.LINE_SOFT_SPLIT" or
        /// "UTILITIES.LINE_HARD_SPLIT"; string.Equals without a comparison type is ordinal and
        /// case-sensitive, and all other items keep their state.
        /// </summary>
        private void DocumentPlugIn_InitMenus(object sender, Autodesk.Map.IM.Forms.Events.MenusEventArgs e)//Disabling Split and Soft Split for CE
        {
            Autodesk.Map.IM.Forms.MenuItems menuItemsLine = e.Menus.Item("EL_SEGMENT", Data.FeatureClassType.LineString).MenuItems;
            foreach (Autodesk.Map.IM.Forms.MenuItem menuItem in menuItemsLine)
            {
                if (string.Equals(menuItem.Key, "UTILITIES.LINE_SOFT_SPLIT") || string.Equals(menuItem.Key, "UTILITIES.LINE_HARD_SPLIT"))
                {
                    menuItem.Enabled = false;
                }
            }

            // Reuses the same variable for the second feature class; the loop is identical to the
            // EL_SEGMENT one.
            menuItemsLine = e.Menus.Item("EL_CONDUCTOR", Data.FeatureClassType.LineString).MenuItems;
            foreach (Autodesk.Map.IM.Forms.MenuItem menuItem in menuItemsLine)
            {
                if (string.Equals(menuItem.Key, "UTILITIES.LINE_SOFT_SPLIT") || string.Equals(menuItem.Key, "UTILITIES.LINE_HARD_SPLIT"))
                {
                    menuItem.Enabled = false;
                }
            }
        }
        /// <summary>
        /// tasks to do during document load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DocumentPlugIn_Load(object sender, EventArgs e)
        {
            //check if the electric helper instance has been created by the
            //traditional electric module...if it has been created, we don't need
            //to get initialize the instance for the CE too
            UserTagKey electricHelperUserTagKey = new UserTagKey(typeof(IElectricHelper));
            // Left null by a failed TryGetValue, which is what the later null check relies on to
            // decide whether to look the helper up again.
            IElectricHelper electricHelperInstance;
            // When no helper is registered yet, this plug-in constructs one, starts the feature
            // fetcher and tracing templates, and subscribes the handler that rebuilds the helper
            // on every metatable load; when a helper already exists, none of this happens here.
            if (this.Document.Connection.UserTags.TryGetValue(electricHelperUserTagKey, out electricHelperInstance) == false)
            {
                //create the instance of electric helper assembly and store it as user tag
                //so that it can be accessed anywhere. Also initialize it
                var helper = new ElectricHelper(this.Document.ApplicationObject, this.Document.Connection, this.Document.Map);
                helper.ModuleName = Resources.ModuleName;

                //instantiate the class so that asynchronous fetch starts.
                CEFeatureFetcher.GetInstance(this.Document.Connection);

                //instantiate tracing templates so that asynchronous fetch starts.
                Tracing.TopologySearchTemplatesFactory.GetInstance(this.Document.Connection);

                // This subscription exists only in the branch above, while DocumentPlugIn_Unload
                // removes it without checking which branch ran.
                this.Document.Connection.MetaTablesLoaded += new EventHandler(Connection_MetaTablesLoadedElectricHelper);
            }

            // These two handlers are attached whichever branch ran; together they detach the
            // utility-dictionary handlers when metatables are cleared and attach them again when
            // metatables load.
            this.Document.Connection.MetaTablesLoaded += Connection_MetaTablesLoaded;
            // check for the cleared the metatables
            this.Document.Connection.MetaTablesCleared += Connection_MetaTablesCleared;

            //plugin to add certain rules to utilities within CE electric network

            this.Document.Connection.UtilityDictionary.AfterAdd += Connection_UtilityEntityInserted;
            // The dictionary handlers are attached here at load; Connection_MetaTablesCleared and
            // Connection_MetaTablesLoaded then detach and reattach them around each metatable
            // reload.
            this.Document.Connection.UtilityDictionary.AfterRemove += Connection_UtilityEntityRemoved;

            // Both enabler events pass a FeatureClassModelEnablerAllowedEventArgs whose Allowed
            // flag the handlers may only clear.
            this.Document.Connection.ExtractBackwardAllowed += Connection_ExtractBackwardAllowed;
            this.Document.Connection.CloningAllowed += Connection_CloningAllowed;

            // Get a reference to ElectricHelper Implementation
            if (electricHelperInstance == null)
            {
                // A second lookup picks up a helper registered during construction above; if none
                // is found, the method returns before the fallback logic is attached, so
                // ceFallbackFeatureAssignLogic stays null.
                if (this.Document.Connection.UserTags.TryGetValue(electricHelperUserTagKey, out electricHelperInstance) == false)
                {
                    return;
                }
            }

            // Without a feature-rules plug-in handler there is no engine to attach to, and the
            // fallback logic is skipped.
            FeatureRulePlugInHandler plugInHandler = this.Document.Connection.GetFeatureRulesPlugInHandler();
            if (plugInHandler != null)
            {
                // The returned object is kept so that DocumentPlugIn_Unload can detach the same
                // logic instance from the engine.
                this.ceFallbackFeatureAssignLogic = CEFallbackFeatureAssignLogic.AttachLogic(plugInHandler.Engine, electricHelperInstance);
            }
        }

        /// <summary>
        /// task to do during the document unload
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DocumentPlugIn_Unload(object sender, EventArgs e)
        {
            // A new EventHandler built from the same method and target compares equal to the
            // subscribed delegate, so this removes the handler added in DocumentPlugIn_Load.
            this.Document.Connection.MetaTablesLoaded -= new EventHandler(Connection_MetaTablesLoadedElectricHelper);
            this.Document.Connection.MetaTablesLoaded -= Connection_MetaTablesLoaded;
            this.Document.Connection.MetaTablesCleared -= Connection_MetaTablesCleared;

            this.Document.Connection.UtilityDictionary.AfterAdd -= Connection_UtilityEntityInserted;
            this.Document.Connection.UtilityDictionary.AfterRemove -= Connection_UtilityEntityRemoved;

            this.Document.Connection.ExtractBackwardAllowed -= Connection_ExtractBackwardAllowed;
            this.Document.Connection.CloningAllowed -= Connection_CloningAllowed;

            // Null when Load returned early for lack of a helper or found no plug-in handler, in
            // which case there is nothing to detach.
            if (this.ceFallbackFeatureAssignLogic != null)
            {
                this.ceFallbackFeatureAssignLogic.DetachLogic();
            }
        }

        /// <summary>
        /// Counterpart of Connection_MetaTablesLoaded; after this, entities added to or removed
        /// from the dictionary get no rule changes until metatables load again.
        /// </summary>
        private void Connection_MetaTablesCleared(object sender, EventArgs e)
        {
            //Dettach events
            this.Document.Connection.UtilityDictionary.AfterAdd -= Connection_UtilityEntityInserted;
            this.Document.Connection.UtilityDictionary.AfterRemove -= Connection_UtilityEntityRemoved;
        }

        /// <summary>
        /// Reattaches the two dictionary handlers that Connection_MetaTablesCleared removed.
        /// </summary>
        private void Connection_MetaTablesLoaded(object sender, EventArgs e)
        {
            //attach the events to get notification when utility model is created
            this.Document.Connection.UtilityDictionary.AfterAdd += Connection_UtilityEntityInserted;
            this.Document.Connection.UtilityDictionary.AfterRemove += Connection_UtilityEntityRemoved;
        }

        /// <summary>
        /// Runs on each MetaTablesLoaded once subscribed in Load; it constructs a fresh
        /// ElectricHelper and requests the feature fetcher again, but, unlike Load, does not
        /// request the tracing templates factory.
        /// </summary>
        private void Connection_MetaTablesLoadedElectricHelper(object sender, EventArgs e)
        {
            //create the instance of electric helper assembly and store it as user tag
            //so that it can be accessed anywhere. Also initialize it
            var helper = new ElectricHelper(this.Document.ApplicationObject, this.Document.Connection, this.Document.Map);
            helper.ModuleName = Resources.ModuleName;

            //instantiate the class so that asynchronous fetch starts.
            CEFeatureFetcher.GetInstance(this.Document.Connection);
        }

        /// <summary>
        /// Called after an entity is added to the utility dictionary; the entity's utility name
        /// selects which rule set is applied to its attribute feature class.
        /// </summary>
        private void Connection_UtilityEntityInserted(object sender, Autodesk.Map.IM.Data.MetaData.MetaDataList<UtilityEntity>.MetaTableEventArgs e)
        {
            // The attribute feature class receives the rules, and the geometry type decides
            // whether structural rules apply at all.
            FeatureClass fc = e.Entry.AttrFeatureClass;
            FeatureClassType fcType = e.Entry.GeometryType;

            //Attaching rules to the EL Topology - these are structure model specific
            if (e.Entry.Utility.Name.Equals("EL", StringComparison.InvariantCultureIgnoreCase))
            {
                // Utility "EL" gets the electric-topology rules and "EL_STR" gets the structural
                // ones, both matched case-insensitively; an entity of any other utility is left
                // unchanged.
                AddDefaultRulesToFcInElectricTopology(fc, fcType);
            }
            else if (e.Entry.Utility.Name.Equals("EL_STR", StringComparison.InvariantCultureIgnoreCase))
            {
                AddDefaultRulesToFcInStructuralTopology(fc, fcType);
            }

        }

        /// <summary>
        /// Mirror of Connection_UtilityEntityInserted: the same utility-name test selects which
        /// rule set is removed from the entity's attribute feature class.
        /// </summary>
        private void Connection_UtilityEntityRemoved(object sender, Autodesk.Map.IM.Data.MetaData.MetaDataList<UtilityEntity>.MetaTableEventArgs e)
        {
            FeatureClass fc = e.Entry.AttrFeatureClass;
            FeatureClassType fcType = e.Entry.GeometryType;

            //Removing rules from the EL Topology - these are structure model specific
            if (e.Entry.Utility.Name.Equals("EL", StringComparison.InvariantCultureIgnoreCase))
            {
                // Removes exactly the five rules that AddDefaultRulesToFcInElectricTopology adds,
                // so removing an EL entity undoes what its insertion added.
                RemoveDefaultRulesFromFcInElectricTopology(fc, fcType);
            }
            else if (e.Entry.Utility.Name.Equals("EL_STR", StringComparison.InvariantCultureIgnoreCase))
            {
                RemoveDefaultRulesFromFcInStructuralTopology(fc, fcType);
            }
        }

        /// <summary>
        /// Structural rules are only handled for Point geometry; for example an EL_STR entity with
        /// LineString geometry has nothing removed, just as nothing was added for it.
        /// </summary>
        private void RemoveDefaultRulesFromFcInStructuralTopology(FeatureClass fc, FeatureClassType fcType)
        {
            Type typRule = typeof(FeatureRules);

            if (fcType == Autodesk.Map.IM.Data.FeatureClassType.Point)
            {
                RemoveFeatureRuleFromFeatureClass(typRule, "EL_AutoSplitSegment_AIU", fc);
                RemoveFeatureRuleFromFeatureClass(typRule, "EL_StructurePoint_BD", fc);
                RemoveFeatureRuleFromFeatureClass(typRule, "EL_StructurePoint_AD", fc);
            }
        }

        private void RemoveDefaultRulesFromFcInElectricTopology(FeatureClass fc, FeatureClassType fcType)
        {
            // Rule names are resolved against two different types: the propagation rules against
            // Topology.FeatureRules and the structure rules against FeatureRules.
            Type typRule = typeof(Topology.FeatureRules);

            RemoveFeatureRuleFromFeatureClass(typRule, "PropagateElectricValues_BU", fc);
            RemoveFeatureRuleFromFeatureClass(typRule, "PropagateElectricValues_AI", fc);
            RemoveFeatureRuleFromFeatureClass(typRule, "PropagateElectricValues_AU", fc);

            // Switches the rule-holding type before the structure rules, in the same order used
            // when adding them.
            typRule = typeof(FeatureRules);
            RemoveFeatureRuleFromFeatureClass(typRule, "EL_CreateStructureInternal_BIU", fc);
            RemoveFeatureRuleFromFeatureClass(typRule, "EL_CreateStructureInternal_AIU", fc);
        }

        /// <summary>
        /// Only Point entities of the structural utility receive the auto-split and structure-point
        /// rules; other geometry types get none.
        /// </summary>
        private void AddDefaultRulesToFcInStructuralTopology(FeatureClass fc, FeatureClassType fcType)
        {
            Type typRule = typeof(FeatureRules);

            if (fcType == Autodesk.Map.IM.Data.FeatureClassType.Point)
            {
                AddFeatureRuleToFeatureClass(typRule, "EL_AutoSplitSegment_AIU", fc);
                AddFeatureRuleToFeatureClass(typRule, "EL_StructurePoint_BD", fc);
                AddFeatureRuleToFeatureClass(typRule, "EL_StructurePoint_AD", fc);
            }
        }

        /// <summary>
        /// Unlike the structural case, these rules are added for every geometry type of an EL
        /// entity.
        /// </summary>
        private void AddDefaultRulesToFcInElectricTopology(FeatureClass fc, FeatureClassType fcType)
        {
            Type typRule = typeof(Topology.FeatureRules);

            // The three propagation rules come from Topology.FeatureRules;
            // RemoveDefaultRulesFromFcInElectricTopology removes the same three by the same names.
            AddFeatureRuleToFeatureClass(typRule, "PropagateElectricValues_BU", fc);
            AddFeatureRuleToFeatureClass(typRule, "PropagateElectricValues_AI", fc);
            AddFeatureRuleToFeatureClass(typRule, "PropagateElectricValues_AU", fc);

            //fallbacks
            typRule = typeof(FeatureRules);
            AddFeatureRuleToFeatureClass(typRule, "EL_CreateStructureInternal_BIU", fc);
            AddFeatureRuleToFeatureClass(typRule, "EL_CreateStructureInternal_AIU", fc);
        }
    }
}
