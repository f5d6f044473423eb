/*
 * Registers and implements the gas-network feature rules: rejecting a point placed within a radius
 * of another point of listed utility classes, filling pressure-zone and supply-zone foreign keys
 * from the zone polygon a feature lies in, and recomputing the next maintenance date. GetRules
 * binds each handler to trigger events, feature class types and ordered string parameters that the
 * handlers read by index. The geometry zone rules run in pairs: a before-insert/update handler
 * looks up the feature's utility feature and caches it in a dictionary attached to the event's
 * data container, and the after-insert/update handler reads only that cache, finds the zone by
 * spatial join and writes the attribute record. Zone and utility-feature lookups are memoised in
 * that same per-container dictionary, with a DictEntries value stored as the marker for a lookup
 * that found nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Logging;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Services;
using System.Windows.Forms;

using RuleDef = Autodesk.Map.IM.Data.RuleDef;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Record = Autodesk.Map.IM.Data.DAL.Queries.Record;

namespace Autodesk.Map.IM.Modules.Gas
{
    /// <summary>
    /// Plug-in whose handlers receive a batch of event args plus their rule's parameter values as
    /// strings, in the order the parameters were added to the definition in GetRules.
    /// </summary>
    public class FeatureRules : FeatureRulePlugIn
    {
        /// <summary>
        /// Written as the default for every yes/no parameter, and also accepted as the English yes
        /// by ConvertYesNoToBool whatever the localized resource text is.
        /// </summary>
        private const string DEFAULT_YES_NO_ANSWER = "YES";

        /// <summary>
        /// Keys of the per-container cache dictionary; each value is also stored as the marker
        /// meaning that lookup was done and found nothing, so a cached empty result is told apart
        /// from a missing entry.
        /// </summary>
        private enum DictEntries { GeomFeature, AttrFeature, PressureZone, SupplyZone };

        /// <summary>
        /// Names of the before-insert zone rules on attribute classes; SetZone_AIU looks them up to
        /// check that the attribute class has the matching rule attached before it writes a zone.
        /// </summary>
        private const string NAME_OF_SET_PRESSURE_ZONE_BI = "GA_SetPressureZone_BI";
        private const string NAME_OF_SET_SUPPLY_ZONE_BI = "GA_SetSupplyZone_BI";

        /// <summary>
        /// Fallback search radius for RejectDuplicatePoints_BIU; as a field it holds zero until
        /// GetRules assigns it.
        /// </summary>
        double defaultRadius;

        public FeatureRules() : base() { }

        #region Interface Implementation
        public override Data.FeatureRules.FeatureRuleDef[] GetRules()
        {
            // Assigned on each GetRules call, so the duplicate-point handler has its fallback only
            // after the rules were built here.
            defaultRadius = 0.0005;
            // Eight definitions; handlers read parameters by position, so the AddParameter order
            // below fixes what parameters[0], [1] and [2] mean in each handler.
            Data.FeatureRules.FeatureRuleDef[] rules = new Autodesk.Map.IM.Data.FeatureRules.FeatureRuleDef[8];

            //GA_RejectDuplicatePoints_BIU
            rules[0] = new Autodesk.Map.IM.Data.FeatureRules.FeatureRuleDef(15, "GA_RejectDuplicatePoints_BIU", Autodesk.Map.IM.Modules.Gas.Properties.Resources.FeatureRuleDescription_RejectDuplicatePoints_BIU, RuleTriggerEvent.BeforeInsert | RuleTriggerEvent.BeforeUpdate,
                "GEOM", new BeforeInsertUpdateFeatureRuleDelegate(this.RejectDuplicatePoints_BIU), new Autodesk.Map.IM.Data.VersionNumber("1.00.00"));
            // parameters[0]: search radius, formatted with the current culture so that it parses
            // back with the same culture in RejectDuplicatePoints_BIU.
            rules[0].AddParameter(new Autodesk.Map.IM.Data.FeatureRules.ParameterDef(Autodesk.Map.IM.Modules.Gas.Properties.Resources.FeatureRuleParameterRadius, defaultRadius.ToString(System.Globalization.CultureInfo.CurrentCulture)));
            // parameters[1]: comma-separated utility class names; left empty, the rule checks
            // nothing.
            rules[0].AddParameter(new Autodesk.Map.IM.Data.FeatureRules.ParameterDef(Autodesk.Map.IM.Modules.Gas.Properties.Resources.FeatureRuleParameterOtherUtilityFeatureClasses, ""));
            // parameters[2]: whether a warning is shown when an insert or update is cancelled.
            rules[0].AddParameter(new Autodesk.Map.IM.Data.FeatureRules.ParameterDef(Autodesk.Map.IM.Modules.Gas.Properties.Resources.FeatureRuleParameterShowError, DEFAULT_YES_NO_ANSWER));
            rules[0].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.Point));

            //GA_SetPressureZone_BI
            rules[1] = new Autodesk.Map.IM.Data.FeatureRules.FeatureRuleDef(75, NAME_OF_SET_PRESSURE_ZONE_BI, Modules.Gas.Properties.Resources.FeatureRuleDescription_SetPressureZone_BI,
                RuleTriggerEvent.BeforeInsert, new BeforeInsertUpdateFeatureRuleDelegate(this.SetPressureZone_BI), new Autodesk.Map.IM.Data.VersionNumber("1.00.00"));
            // Attribute-class variant: fires before the attribute record is inserted and fills its
            // zone key from the geometry of the linked utility features.
            rules[1].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.Attribute));
            // parameters[0]: whether a selector dialog is offered when several zones match.
            rules[1].AddParameter(new Autodesk.Map.IM.Data.FeatureRules.ParameterDef(Autodesk.Map.IM.Modules.Gas.Properties.Resources.FeatureRuleParameterShowZoneSelector, DEFAULT_YES_NO_ANSWER));

            //GA_SetPressureZone_BIU
            rules[2] = new Autodesk.Map.IM.Data.FeatureRules.FeatureRuleDef(75, "GA_SetPressureZone_BIU", Modules.Gas.Properties.Resources.FeatureRuleDescription_SetPressureZone_BIU,
                RuleTriggerEvent.BeforeInsert | RuleTriggerEvent.BeforeUpdate, "GEOM", new BeforeInsertUpdateFeatureRuleDelegate(this.SetPressureZone_BIU), "SetPressureZone", new Autodesk.Map.IM.Data.VersionNumber("1.00.00"));
            // No parameters are registered here; SetPressureZone_BIU reads none and only primes
            // the container cache for the paired after-event rule.
            rules[2].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.Point));
            rules[2].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.LineString));

            //GA_SetPressureZone_AIU
            rules[3] = new Autodesk.Map.IM.Data.FeatureRules.FeatureRuleDef(155, "GA_SetPressureZone_AIU", Modules.Gas.Properties.Resources.FeatureRuleDescription_SetPressureZone_AIU,
                RuleTriggerEvent.AfterInsert | RuleTriggerEvent.AfterUpdate, new AfterInsertUpdateFeatureRuleDelegate(this.SetPressureZone_AIU), "SetPressureZone", new Autodesk.Map.IM.Data.VersionNumber("1.00.00"));
            // After-event half of the pair; it only acts on features whose utility feature was
            // cached by the before-event rule on the same data container.
            rules[3].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.Point));
            rules[3].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.LineString));
            rules[3].AddParameter(new Autodesk.Map.IM.Data.FeatureRules.ParameterDef(Autodesk.Map.IM.Modules.Gas.Properties.Resources.FeatureRuleParameterShowZoneSelector, DEFAULT_YES_NO_ANSWER));

            //GA_SetSupplyZone_BI
            rules[4] = new Autodesk.Map.IM.Data.FeatureRules.FeatureRuleDef(76, NAME_OF_SET_SUPPLY_ZONE_BI, Modules.Gas.Properties.Resources.FeatureRuleDescription_SetSupplyZone_BI,
                RuleTriggerEvent.BeforeInsert, new BeforeInsertUpdateFeatureRuleDelegate(this.SetSupplyZone_BI), new Autodesk.Map.IM.Data.VersionNumber("1.00.00"));
            rules[4].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.Attribute));
            rules[4].AddParameter(new Autodesk.Map.IM.Data.FeatureRules.ParameterDef(Autodesk.Map.IM.Modules.Gas.Properties.Resources.FeatureRuleParameterShowZoneSelector, DEFAULT_YES_NO_ANSWER));

            //GA_SetSupplyZone_BIU
            rules[5] = new Autodesk.Map.IM.Data.FeatureRules.FeatureRuleDef(76, "GA_SetSupplyZone_BIU", Modules.Gas.Properties.Resources.FeatureRuleDescription_SetSupplyZone_BIU,
                RuleTriggerEvent.BeforeInsert | RuleTriggerEvent.BeforeUpdate, "GEOM", new BeforeInsertUpdateFeatureRuleDelegate(this.SetSupplyZone_BIU), "SetSupplyZone", new Autodesk.Map.IM.Data.VersionNumber("1.00.00"));
            // The supply-zone geometry pair is registered for line strings only, while the
            // pressure-zone pair also covers points.
            rules[5].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.LineString));

            //GA_SetSupplyZone_AIU
            rules[6] = new Autodesk.Map.IM.Data.FeatureRules.FeatureRuleDef(156, "GA_SetSupplyZone_AIU", Modules.Gas.Properties.Resources.FeatureRuleDescription_SetSupplyZone_AIU,
                RuleTriggerEvent.AfterInsert | RuleTriggerEvent.AfterUpdate, new AfterInsertUpdateFeatureRuleDelegate(this.SetSupplyZone_AIU), "SetSupplyZone", new Autodesk.Map.IM.Data.VersionNumber("1.00.00"));
            rules[6].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.LineString));
            rules[6].AddParameter(new Autodesk.Map.IM.Data.FeatureRules.ParameterDef(Autodesk.Map.IM.Modules.Gas.Properties.Resources.FeatureRuleParameterShowZoneSelector, DEFAULT_YES_NO_ANSWER));

            //GA_ComputeNextMaintDate_BIU
            rules[7] = new Autodesk.Map.IM.Data.FeatureRules.FeatureRuleDef(35, "GA_ComputeNextMaintDate_BIU",
                Modules.Gas.Properties.Resources.FeatureRuleDescrComputeNextMaintenanceDate, RuleTriggerEvent.BeforeInsert | RuleTriggerEvent.BeforeUpdate,
                new BeforeInsertUpdateFeatureRuleDelegate(this.ComputeNextMaintenanceDate_BIU), new Autodesk.Map.IM.Data.VersionNumber("1.00.00"));
            // No parameters; the handler reads the MAINTENANCE_* attributes by name and skips
            // records that lack them.
            rules[7].AddFeatureClassType(new FeatureClassTypeDef(FeatureClassType.Attribute));

            return rules;
        }

        /// <summary>
        /// Cancels an insert or update of a point when a point of the listed utility classes lies
        /// within the radius. Listed classes are grouped by their geometry class so each geometry
        /// class is searched once, and the search stops at the first duplicate for a given event.
        /// </summary>
        public void RejectDuplicatePoints_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (FeatureCancelEventArgs args in eventArgs)
            {
                Feature geomFeature = args.Feature;
                if (geomFeature == null)
                {
                    // A null feature aborts the whole batch with an exception instead of skipping
                    // the entry.
                    throw new ArgumentException("Parameter contains a null reference instead of a feature.", nameof(eventArgs));
                }

                // A feature without geometry, or a rule with no class list, passes unchecked.
                if (geomFeature.Geometry != null && parameters[1].Length != 0)
                {
                    double radius = double.NaN;
                    try
                    {
                        // A blank, malformed or out-of-range value leaves radius at NaN; e.g.
                        // "abc" and "-1" both end up as defaultRadius, while "0" is kept and
                        // searches with zero radius.
                        radius = Convert.ToDouble(parameters[0], System.Globalization.CultureInfo.CurrentCulture);
                    }
                    catch (FormatException)
                    {
                        //ignore
                    }
                    catch (OverflowException)
                    {
                        //ignore
                    }

                    if (double.IsNaN(radius) || (radius < 0))
                    {
                        radius = defaultRadius;
                    }

                    // Key: geometry class of each listed utility class; values: every listed
                    // utility class sharing it. Names that are not found, or that the factory maps
                    // to no utility class, are dropped.
                    MultiHash geomFCsToUtilityFCs = new MultiHash();
                    foreach (string utilityFCName in parameters[1].Split(','))
                    {
                        FeatureClass utilityFC = Connection.FeatureClasses[utilityFCName];
                        if (utilityFC != null)
                        {
                            UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(utilityFC);
                            if (utilityFeatureClass != null)
                            {
                                geomFCsToUtilityFCs.Add(utilityFeatureClass.GeomFeatureClass, utilityFeatureClass);
                            }
                        }
                    }

                    foreach (FeatureClass geomFC in geomFCsToUtilityFCs.Keys)
                    {
                        // The first class of the group drives the spatial search; the membership
                        // test below then accepts hits from any class in the group.
                        UtilityFeatureClass utilityFeatureClass = null;
                        foreach (UtilityFeatureClass utilFC in geomFCsToUtilityFCs[geomFC])
                        {
                            //there is only one, since all of geomFC must be equal the GeomFeatureClass of the utility featureclass
                            //because we kept them in the Hashtable
                            utilityFeatureClass = utilFC;
                            break;
                        }

                        // The rule is registered for Point classes, so the geometry is cast to a
                        // point for the radius search.
                        UtilityFeature[] utilityFeatures = utilityFeatureClass.GetInteractingFeatures(geomFeature.Geometry as Autodesk.Map.IM.Graphic.Point, radius);
                        bool duplicateFound = false;
                        foreach (UtilityFeature utilFeature in utilityFeatures)
                        {
                            // Comparing FIDs keeps the edited feature from matching its own stored
                            // geometry on update; hits from utility classes outside this group are
                            // ignored.
                            if (utilFeature.GeomFeature.FID != geomFeature.FID && new ArrayList(geomFCsToUtilityFCs[geomFC]).Contains(utilFeature.UtilityFeatureClass))
                            {
                                if (ConvertYesNoToBool(parameters[2], true))
                                {
                                    this.ShowMessage(Autodesk.Map.IM.Modules.Gas.Properties.Resources.msgFeatureRuleRejectsInsertingOrRemoving, LogLevel.Warning);
                                }

                                // Cancelling stops only this event's insert or update; the other
                                // events in the batch are still checked.
                                args.Cancel = true;
                                duplicateFound = true;
                                break;
                            }
                        }

                        // One duplicate is enough, so the remaining geometry classes are not
                        // searched for this event.
                        if (duplicateFound)
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills a zone foreign key on an attribute record before insert from the zone its linked
        /// utility features lie in. A value the user already set is kept, no linked features clears
        /// the key, and a cancelled zone selector leaves the attribute untouched.
        /// </summary>
        private void SetZoneAttr_BI(IDataContainer container, Autodesk.Map.IM.Data.Feature attrFeature, string attrName, DictEntries zoneDictEntry, string zoneFCName, bool showZoneSelector)
        {
            Attribute zoneAttr = attrFeature.Attributes[attrName];
            if (zoneAttr == null || zoneAttr.Modified)
            {
                return;
            }

            // Cached per container; a cached not-found marker comes back as null here and clears
            // the key.
            UtilityFeature[] utilityFeature = GetUtilityFeatures(container, attrFeature);
            if ((utilityFeature == null) || (utilityFeature.Length == 0))
            {
                zoneAttr.Value = DBNull.Value;
                return;
            }

            long zoneFID;
            Autodesk.Map.IM.Data.Feature zoneFeature;
            // readFeature is false because only the FID is needed for the key.
            if (this.GetZoneWithGeometryJoin(container, zoneDictEntry, zoneFCName, out zoneFID, utilityFeature, false, out zoneFeature, showZoneSelector))
            {
                if (zoneFID != -1)
                {
                    zoneAttr.Value = zoneFID;
                }
                else
                {
                    zoneAttr.Value = DBNull.Value;
                }
            }
        }

        /// <summary>
        /// Before-event half of the zone pair: it only looks up the geometry feature's utility
        /// feature and stores it in the container cache, where SetZone_AIU reads it without
        /// querying.
        /// </summary>
        private void SetZone_BIU(IDataContainer container, Autodesk.Map.IM.Data.Feature geomFeature)
        {
            UtilityFeature utilityFeature = GetUtilityFeature(container, geomFeature, false);
        }

        /// <summary>
        /// After-event half: writes the zone key onto the attribute record of the cached utility
        /// feature and saves that record itself, since the triggering feature is the geometry
        /// feature. It acts only when the attribute class has the matching before-insert zone rule
        /// attached and the user has not set the key.
        /// </summary>
        private void SetZone_AIU(IDataContainer container, Autodesk.Map.IM.Data.Feature geomFeature, string attrName, DictEntries zoneDictEntry, string zoneFCName, string necessaryRuleDef, bool showZoneSelector)
        {
            // Cache only: if the before-event handler did not store a utility feature on this
            // container, nothing happens.
            UtilityFeature utilityFeature = GetUtilityFeature(container, geomFeature, true);
            if (utilityFeature == null)
            {
                return;
            }

            Autodesk.Map.IM.Data.Feature attrFeature = utilityFeature.AttrFeature;
            if (attrFeature == null)
            {
                return;
            }

            // Looked up by rule name together with this plug-in's assembly and class; an attribute
            // class without that _BI rule is left alone.
            RuleDef p = this.Connection.RuleDefs[necessaryRuleDef, this.Assembly, this.ClassName];
            if (p == null || !attrFeature.FeatureClass.RuleBases.Contains(p))
            {
                return;
            }

            Attribute attr = attrFeature.Attributes[attrName];
            if (attr == null || attr.Modified)
            {
                return;
            }

            long zoneFID;
            Autodesk.Map.IM.Data.Feature zoneFeature;
            if (this.GetZoneWithGeometryJoin(container, zoneDictEntry, zoneFCName, out zoneFID, new UtilityFeature[] { utilityFeature }, false, out zoneFeature, showZoneSelector))
            {
                if (zoneFID != -1)
                {
                    attr.Value = zoneFID;
                }
                else
                {
                    attr.Value = DBNull.Value;
                }

                // Runs only after a successful lookup, so a cancelled selector neither changes nor
                // saves the record.
                utilityFeature.UtilityFeatureClass.AttrFeatureClass.UpdateFeature(ref attrFeature);
            }
        }

        /// <summary>
        /// Each event arg is passed as the data container, so the cache lives as long as that
        /// event's container.
        /// </summary>
        public void SetPressureZone_BI(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (FeatureCancelEventArgs args in eventArgs)
            {
                Autodesk.Map.IM.Data.Feature attrFeature = args.Feature;
                SetZoneAttr_BI(args, attrFeature, "FID_PRESSUREZONE", DictEntries.PressureZone, "GA_PRESSUREZONE", ConvertYesNoToBool(parameters[0], true));
            }
        }

        public void SetPressureZone_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (FeatureCancelEventArgs args in eventArgs)
            {
                Autodesk.Map.IM.Data.Feature geomFeature = args.Feature;
                SetZone_BIU(args, geomFeature);
            }
        }

        /// <summary>
        /// NAME_OF_SET_PRESSURE_ZONE_BI names the rule that must be attached to the attribute class
        /// for the write to happen.
        /// </summary>
        public void SetPressureZone_AIU(FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (FeatureEventArgs args in eventArgs)
            {
                Autodesk.Map.IM.Data.Feature geomFeature = args.Feature;
                SetZone_AIU(args, geomFeature, "FID_PRESSUREZONE", DictEntries.PressureZone, "GA_PRESSUREZONE", NAME_OF_SET_PRESSURE_ZONE_BI, ConvertYesNoToBool(parameters[0], true));
            }
        }

        /// <summary>
        /// Same flow as the pressure-zone wrappers, but with FID_SUPPLYZONE, GA_SUPPLYZONE and a
        /// separate cache key.
        /// </summary>
        public void SetSupplyZone_BI(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (FeatureCancelEventArgs args in eventArgs)
            {
                Autodesk.Map.IM.Data.Feature attrFeature = args.Feature;
                SetZoneAttr_BI(args, attrFeature, "FID_SUPPLYZONE", DictEntries.SupplyZone, "GA_SUPPLYZONE", ConvertYesNoToBool(parameters[0], true));
            }
        }

        public void SetSupplyZone_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (FeatureCancelEventArgs args in eventArgs)
            {
                Autodesk.Map.IM.Data.Feature geomFeature = args.Feature;
                SetZone_BIU(args, geomFeature);
            }
        }

        public void SetSupplyZone_AIU(FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (FeatureEventArgs args in eventArgs)
            {
                Autodesk.Map.IM.Data.Feature geomFeature = args.Feature;
                SetZone_AIU(args, geomFeature, "FID_SUPPLYZONE", DictEntries.SupplyZone, "GA_SUPPLYZONE", NAME_OF_SET_SUPPLY_ZONE_BI, ConvertYesNoToBool(parameters[0], true));
            }
        }

        /// <summary>
        /// Sets MAINTENANCE_NEXT_DATE to MAINTENANCE_DATE plus MAINTENANCE_PERIOD days, only when
        /// date or period changed in this edit and the next date was not edited directly. E.g. a
        /// period of 30 gives a next date 30 days after the maintenance date; 1.5 adds one day and
        /// twelve hours.
        /// </summary>
        public void ComputeNextMaintenanceDate_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (FeatureCancelEventArgs args in eventArgs)
            {
                Autodesk.Map.IM.Data.Feature attrFeature = args.Feature;
                if (attrFeature == null)
                {
                    continue;
                }

                FeatureClass attrFC = attrFeature.FeatureClass;
                if (attrFC == null)
                {
                    continue;
                }

                Attribute maintNextDateAttr = attrFeature.Attributes["MAINTENANCE_NEXT_DATE"];
                Attribute maintDateAttr = attrFeature.Attributes["MAINTENANCE_DATE"];
                Attribute maintPeriodAttr = attrFeature.Attributes["MAINTENANCE_PERIOD"];

                // Either input missing or null means nothing to compute, and the next date keeps
                // its value.
                if (maintDateAttr == null || maintDateAttr.IsDBNull || maintPeriodAttr == null || maintPeriodAttr.IsDBNull)
                {
                    continue;
                }

                // A next date set directly in this edit wins over the computed one.
                if (maintNextDateAttr == null || maintNextDateAttr.Modified)
                {
                    continue;
                }

                // An update that touches neither input leaves the stored next date as it is.
                if (maintDateAttr.Modified || maintPeriodAttr.Modified)
                {
                    DateTime maintDate = maintDateAttr.ValueDateTime;
                    DateTime newMaintNextDate = maintDate.AddDays(maintPeriodAttr.ValueDouble);
                    maintNextDateAttr.Value = newMaintNextDate;
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the cache dictionary attached to a container through the plug-in's
        /// GetValue/SetValue, creating an empty Hashtable on first use so later calls on that
        /// container share the same instance.
        /// </summary>
        private IDictionary GetDict(Autodesk.Map.IM.Events.IDataContainer container)
        {
            IDictionary dict = this.GetValue(container) as IDictionary;
            if (dict == null)
            {
                dict = new Hashtable();
                this.SetValue(container, dict);
            }
            return dict;
        }

        /// <summary>
        /// Memoised utility-feature lookup for a geometry feature. A cached marker returns null
        /// without a new query; with readOnlyFromCache an empty cache also returns null, so only
        /// callers passing false fill it.
        /// </summary>
        private UtilityFeature GetUtilityFeature(IDataContainer container, Autodesk.Map.IM.Data.Feature geomFeature, bool readOnlyFromCache)
        {
            IDictionary dict = GetDict(container);
            object value = dict[DictEntries.GeomFeature];
            if (value != null)
            {
                return value as UtilityFeature;
            }

            if (readOnlyFromCache)
                return null;

            UtilityFeature utilityFeature = GetUtilityFeatureFromGeometryFeature(geomFeature);
            if (utilityFeature == null)
            {
                // Stores the marker instead of null, since the Hashtable indexer also returns null
                // for a missing key.
                dict[DictEntries.GeomFeature] = DictEntries.GeomFeature;
            }
            else
            {
                dict[DictEntries.GeomFeature] = utilityFeature;
            }
            return utilityFeature;
        }

        /// <summary>
        /// Same memoisation as GetUtilityFeature for the utility features linked to an attribute
        /// record, always querying on a cache miss.
        /// </summary>
        private UtilityFeature[] GetUtilityFeatures(IDataContainer container, Autodesk.Map.IM.Data.Feature attrFeature)
        {
            IDictionary dict = GetDict(container);
            object value = dict[DictEntries.AttrFeature];
            if (value != null)
            {
                return value as UtilityFeature[];
            }
            UtilityFeature[] utilityFeatures = GetUtilityFeatureFromAttributeFeature(attrFeature);
            if (utilityFeatures == null)
            {
                dict[DictEntries.AttrFeature] = DictEntries.AttrFeature;
            }
            else
            {
                dict[DictEntries.AttrFeature] = utilityFeatures;
            }
            return utilityFeatures;
        }

        /// <summary>
        /// Only attribute classes qualify; the factory resolves the utility class, which returns
        /// the utility features linked to the record, or null comes back when no utility class
        /// matches.
        /// </summary>
        private static UtilityFeature[] GetUtilityFeatureFromAttributeFeature(Autodesk.Map.IM.Data.Feature attrFeature)
        {
            if (attrFeature.FeatureClass.Type != FeatureClassType.Attribute)
            {
                return null;
            }
            UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(attrFeature);
            if (utilityFeatureClass == null)
            {
                return null;
            }
            return utilityFeatureClass.GetUtilityFeatures(attrFeature);
        }

        /// <summary>
        /// Only point and line-string classes qualify; other types and unmapped classes give null.
        /// </summary>
        private static UtilityFeature GetUtilityFeatureFromGeometryFeature(Autodesk.Map.IM.Data.Feature geomFeature)
        {
            if (geomFeature.FeatureClass.Type != FeatureClassType.Point && geomFeature.FeatureClass.Type != FeatureClassType.LineString)
            {
                return null;
            }
            UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(geomFeature);
            if (utilityFeatureClass == null)
            {
                return null;
            }
            return utilityFeatureClass.GetUtilityFeature(geomFeature);
        }

        /// <summary>
        /// Finds the single zone polygon for the utility features and memoises it per zone type.
        /// Returns false only for empty input or a cancelled selector; true with polygonFid -1
        /// means no zone was determined.
        /// </summary>
        private bool GetZoneWithGeometryJoin(IDataContainer container, DictEntries zoneDictEntry, string zoneFCName, out long polygonFid, UtilityFeature[] uFeatures, bool readFeature, out Autodesk.Map.IM.Data.Feature polygonFeature, bool showZoneSelector)
        {
            polygonFid = -1;
            polygonFeature = null;

            if (uFeatures.Length == 0)
            {
                return false;
            }

            IDictionary dict = GetDict(container);
            object value = dict[zoneDictEntry];
            // Cache hit: a feature yields its FID, the marker keeps -1, and a stored number is
            // converted to the FID.
            if (value != null)
            {
                polygonFeature = value as Autodesk.Map.IM.Data.Feature;
                if (polygonFeature != null)
                {
                    polygonFid = polygonFeature.FID;
                }
                else if (!(value is DictEntries))
                {
                    polygonFid = Convert.ToInt64(value, System.Globalization.CultureInfo.InvariantCulture);
                }
                return true;
            }

            // Features without geometry cannot be joined; if none has any, polygonFid stays -1 and
            // the marker is cached.
            FeatureList geomFeatures = new FeatureList();
            foreach (UtilityFeature u in uFeatures)
            {
                if (u.GeomFeature != null && u.GeomFeature.Geometry != null)
                    geomFeatures.Add(u.GeomFeature);
            }
            if (geomFeatures.Count != 0)
            {
                // All FIDs are passed with the first feature's class name, so they are looked up
                // in that one geometry class.
                if (!this.GetPolygonWithGeometryJoin(zoneFCName, out polygonFid, geomFeatures[0].FeatureClass.Name, geomFeatures.FIDs, readFeature, out polygonFeature, showZoneSelector))
                {
                    // Nothing is cached on cancel, so the next call on this container asks again.
                    return false;
                }
            }

            // Caches the result in the richest form at hand: the marker for none, the feature if
            // the selector returned one, otherwise the bare FID.
            if (polygonFid == -1)
            {
                dict[zoneDictEntry] = zoneDictEntry;
            }
            else if (polygonFeature != null)
            {
                dict[zoneDictEntry] = polygonFeature;
            }
            else
            {
                dict[zoneDictEntry] = polygonFid;
            }

            return true;
        }

        /// <summary>
        /// Collects the distinct polygons of polygonFCName that interact with the given geometry
        /// features and resolves them to one FID. One hit is taken directly; several hits open a
        /// selector when allowed and otherwise leave -1. Returns false only when the selector is
        /// closed without OK.
        /// </summary>
        private bool GetPolygonWithGeometryJoin(string polygonFCName, out long polygonFid, string geomFCName, long[] geomFids, bool readFeature, out Autodesk.Map.IM.Data.Feature polygonFeature, bool showZoneSelector)
        {
            polygonFid = -1;
            polygonFeature = null;

            FeatureClass polygonFC = this.Connection.FeatureClasses[polygonFCName];
            FeatureClass geomFC = this.Connection.FeatureClasses[geomFCName];

            // Duplicates from several geometry features or chunks collapse here, so a polygon
            // touched by every feature counts once.
            Autodesk.Map.IM.Collections.Generic.HashSet<long> foundPolyFIDs = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance);
            //the spatial query below works very well, but only for GEODTB installations - SXF installations don't have geometry columns in geomFC and thus
            //cannot be queried like this. Therefore we need to do it the "old" way - loop through all features and do feature level querying.
            if (this.Connection.DefaultDimension == 2)
            {
                // The connection splits the FID list into IN conditions; each is queried
                // separately with the same interaction test and the results are merged into the
                // set.
                SplittableCondition geomFidCondition = Condition.In(new QField(geomFC.Attributes.PrimaryKey), geomFids);
                foreach (Condition geomFidCondition2 in geomFidCondition.Split(this.Connection))
                {
                    // Joins the polygon and geometry tables on any spatial interaction and returns
                    // only the polygon keys.
                    Condition condition = Condition.AnyInteract(new QField(polygonFC.Attributes.Geometry), new QField(geomFC.Attributes.Geometry));
                    foreach (Record row in new Query().Select(new AbstractExpression[]
                    {
                        new QField(polygonFC.Attributes.PrimaryKey)
                    }).From(new AbstractQueryTable[]
                    {
                         new QTable(polygonFC),
                         new QTable(geomFC)
                    }).Where(geomFidCondition2 & condition).Execute(this.Connection))
                    {
                        foundPolyFIDs.Put(row.GetInt64(0).Value);
                    }
                }
            }
            else
            {
                // Feature-level path: loads the geometry features and asks the spatial query
                // service for polygons interacting with each geometry.
                FeatureList geomFFEnumerator = geomFC.GetFeatures(true, geomFids);
                ISpatialQueryService iSpatialQueryService = ServiceRegistry.GlobalServices.GetService(typeof(ISpatialQueryService)) as ISpatialQueryService;
                Spatial_Mask.Struct queryMask = new Spatial_Mask.Struct();
                queryMask.AnyInteract = true;
                SdoRelateParameter parameters = new SdoRelateParameter(queryMask, double.NaN, double.NaN, "window");

                foreach (Autodesk.Map.IM.Data.Feature geomFeature in geomFFEnumerator)
                {
                    foreach (Autodesk.Map.IM.Data.Feature polyFeature in iSpatialQueryService.GetFeatures(polygonFC, geomFeature.Geometry, parameters))
                    {
                        foundPolyFIDs.Put(polyFeature.FID);
                    }
                }
            }

            // E.g. a pipe inside one zone yields one FID and is taken directly; a point on the
            // border of two zones yields two and goes to the selector.
            if (foundPolyFIDs.Count == 1)
            {
                // Takes the only element of the set.
                foreach (long fid in foundPolyFIDs)
                {
                    polygonFid = fid;
                }
                // Both callers in this class pass readFeature false, so this branch fills only the
                // FID for them.
                if (readFeature && polygonFid != -1)
                {
                    polygonFeature = polygonFC.GetFeature(polygonFid);
                }
            }
            else if (showZoneSelector && foundPolyFIDs.Count > 1 && this.Connection.GetDocument() != null && Product.Web != ProductInfo.CurrentlyRunning)
            {
                // The dialog needs an open document and a non-web product; with several hits and
                // no dialog, polygonFid stays -1 and the call still returns true.
                long[] fids = new long[foundPolyFIDs.Count];
                foundPolyFIDs.CopyTo(fids, 0);

                // OK without a selected feature also leaves polygonFid at -1 and returns true.
                Autodesk.Map.IM.Modules.Gas.Forms.FeatureSelector selFrm = new Autodesk.Map.IM.Modules.Gas.Forms.FeatureSelector(this.Connection.GetDocument(), polygonFCName, fids, "NAME", true);
                selFrm.Title = String.Format(Properties.Resources.msgMoreThanOneFound, polygonFC.Caption);

                if (selFrm.ShowDialog() == DialogResult.OK)
                {
                    if (selFrm.SelectedFeature != null)
                    {
                        polygonFeature = selFrm.SelectedFeature;
                        polygonFid = polygonFeature.FID;
                    }
                }
                else
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Parses a yes/no parameter: after trimming, the localized No and Yes are checked first,
        /// then the English NO and YES, all case-insensitively. Null, blank or anything else gives
        /// defaultValue; e.g. " no " gives false and "maybe" gives the default.
        /// </summary>
        private static bool ConvertYesNoToBool(string parameter, bool defaultValue)
        {
            if (parameter == null)
            {
                return defaultValue;
            }

            parameter = parameter.Trim();
            if (parameter.Length == 0)
            {
                return defaultValue;
            }

            if (String.Compare(Modules.Gas.Properties.Resources.FeatureRuleParameterValueNo, parameter, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
            {
                return false;
            }

            if (String.Compare(Modules.Gas.Properties.Resources.FeatureRuleParameterValueYes, parameter, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
            {
                return true;
            }

            //also parse English equivalents of Yes and No
            if (String.Compare("NO", parameter, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
            {
                return false;
            }

            if (String.Compare(DEFAULT_YES_NO_ANSWER, parameter, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
            {
                return true;
            }

            return defaultValue;
        }
        #endregion
    }
}
