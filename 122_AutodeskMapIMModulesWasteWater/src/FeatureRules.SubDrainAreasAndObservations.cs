/*
 * Keeps wastewater sections and sub drain areas linked when either is inserted or updated, and
 * removes rehabilitation records when their observations are deleted. Spatial lookups
 * (FindUtilityFeaturesInArea, FindAreasForFeature) find candidates, and a candidate counts only
 * when the section's ID_UTILISATION equals the area's ID_SUB_DRAIN_UTILISATION, with DBNull read
 * as 0 on both sides. Links are written as FID_DRAIN_AREA on sections and as FID_SECTION or
 * FID_END_POINT_ATTR on areas, and a single-valued link on an area is set only when exactly one
 * candidate matches. Each observation type has a before-delete handler that reads the
 * rehabilitation FID while the observation still exists and stores it with SetValue. A matching
 * after-delete handler reads it back with GetValue and deletes that rehabilitation feature, so the
 * two must run as a pair in that order.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
#endregion
namespace Autodesk.Map.IM.Modules.WasteWater
{
    public partial class FeatureRules : FeatureRulePlugIn
    {
        /// <summary>
        /// Before-insert rule for sub drain areas: relinks the sections that the new area crosses
        /// and clears the link on sections that no longer cross it. Features of any other class in
        /// eventArgs are skipped, and the class name match ignores case.
        /// </summary>
        public void ConnSubDrainAreaSection_BI(FeatureCancelEventArgs[] eventArgs, params String[] parameters)
        {
            foreach (FeatureCancelEventArgs args in eventArgs)
            {
                Feature feature = args.Feature;
                FeatureClass featureClass = feature.FeatureClass;
                if (String.Compare(featureClass.Name, "WW_SUB_DRAIN_AREA", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    FeatureClass sectionFeatureClass = Connection.FeatureClasses["WW_SECTION"];
                    // The utility wrapper over WW_SECTION lets the spatial search return sections
                    // as utility features, each carrying both an attribute feature and a geometry
                    // feature.
                    UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(sectionFeatureClass);

                    // get sections crossed by feature
                    List<UtilityFeature> sectionFeatures = FindUtilityFeaturesInArea(feature, utilityFeatureClass);

                    // Keyed by the section's attribute FID, so a section whose several geometry
                    // pieces cross the area gets one entry; the later loops iterate
                    // container.Values, not the raw search result.
                    var container = new HashMap<long, UtilityFeature>();
                    // put sections into a hashmap, so duplicated sections will be eliminate
                    foreach (UtilityFeature section in sectionFeatures)
                    {
                        container.Put(section.AttrFeature.FID, section);
                    }
                    // update area of no longer crossed sections to dbnull
                    FeatureList noLongerIntersectFeatures = sectionFeatureClass.GetFeatures("FID_DRAIN_AREA=" + feature.FID.ToString());
                    // Sections whose FID_DRAIN_AREA equals this area's FID but that are absent
                    // from the spatial result get the link cleared and are saved immediately, with
                    // one UpdateFeature call each.
                    foreach (Feature f in noLongerIntersectFeatures)
                    {
                        if (!container.ContainsKey(f.FID))
                        {
                            Feature section = f;
                            Autodesk.Map.IM.Data.Attribute attribute = section.Attributes["FID_DRAIN_AREA"];
                            attribute.Value = System.DBNull.Value;
                            // UpdateFeature takes the feature by ref, and C# does not allow a
                            // foreach iteration variable to be passed by ref, hence the local
                            // copy.
                            sectionFeatureClass.UpdateFeature(ref section);
                        }
                    }

                    // get the utilisation of this subdrain area
                    Autodesk.Map.IM.Data.Attribute subDrainUtilisationAttribute = feature.Attributes["ID_SUB_DRAIN_UTILISATION"];
                    // A missing or DBNull utilisation is read as 0, so an area without one matches
                    // only sections whose utilisation is also missing, DBNull or 0.
                    long subDrainUtilisationId = 0;
                    if (subDrainUtilisationAttribute != null && (!subDrainUtilisationAttribute.IsDBNull))
                    {
                        subDrainUtilisationId = subDrainUtilisationAttribute.ValueLong;
                    }
                    long utilisationId = 0;
                    List<Feature> sectionFeaturesToUpdate = new List<Feature>();
                    foreach (UtilityFeature uf in container.Values)
                    {
                        Feature sectionFeature = uf.AttrFeature;
                        Autodesk.Map.IM.Data.Attribute utilisationAttribute = sectionFeature.Attributes["ID_UTILISATION"];
                        utilisationId = 0;
                        if (utilisationAttribute != null && (!utilisationAttribute.IsDBNull))
                        {
                            utilisationId = utilisationAttribute.ValueLong;
                        }

                        // Example: area utilisation 3 and crossing sections with utilisation 3, 3
                        // and 5 give two matches; both get FID_DRAIN_AREA below, and FID_SECTION
                        // is left alone because the count is not 1.
                        if (utilisationId == subDrainUtilisationId)
                        {
                            sectionFeaturesToUpdate.Add(sectionFeature);
                        }
                    }

                    // get the fid of the intersect feature that is going to be inserted
                    Autodesk.Map.IM.Data.Attribute fidAttribute = feature.Attributes["FID_DRAIN_AREA"];
                    // The value copied is the area's own FID_DRAIN_AREA attribute, not its FID; a
                    // missing or DBNull value clears the section's link instead. Sections without
                    // an FID_DRAIN_AREA attribute are skipped and not saved.
                    foreach (Feature f in sectionFeaturesToUpdate)
                    {
                        Feature f1 = f;
                        Autodesk.Map.IM.Data.Attribute attribute = f1.Attributes["FID_DRAIN_AREA"];
                        if (attribute != null)
                        {
                            if (fidAttribute != null && (!fidAttribute.IsDBNull))
                            {
                                attribute.Value = fidAttribute.Value;
                            }
                            else
                            {
                                attribute.Value = System.DBNull.Value;
                            }
                            sectionFeatureClass.UpdateFeature(ref f1);
                        }
                    }

                    // if there's only one item in sectionFeaturesToUpdate
                    // update the fid_section of the feature
                    if (sectionFeaturesToUpdate.Count == 1)
                    {
                        // Only an unambiguous match sets FID_SECTION on the area; with zero or
                        // several matches the existing value is kept. The change is made on the
                        // event's feature, with no UpdateFeature call.
                        Autodesk.Map.IM.Data.Attribute fidSectionAttribute = feature.Attributes["FID_SECTION"];
                        if (fidSectionAttribute != null)
                        {
                            fidSectionAttribute.Value = sectionFeaturesToUpdate[0].FID;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Before-insert rule for sections: for each inserted section finds the sub drain areas its
        /// geometry crosses and, when exactly one has a matching utilisation, links the two both
        /// ways. Events are grouped by feature class, and only WW_SECTION with an exact-case name
        /// match is processed.
        /// </summary>
        public void ConnSectionSubDrainArea_BI(FeatureCancelEventArgs[] eventArgs, params String[] parameters)
        {
            //bulk insert would mean multiple feature classes and fids - and by association multiple section features
            //break down the eventArgs in a feature of form, where key is feature class, value is feature list
            //do for each feature class key
            foreach (KeyValuePair<FeatureClass, FeatureList> pair in eventArgs.Select(e => e.Feature).GroupByFeatureClass())
            {
                FeatureClass featureClass = pair.Key;
                // if the featureclass isn't section, skip
                if (!String.Equals(featureClass.Name, "WW_SECTION", StringComparison.Ordinal))
                {
                    continue;
                }

                // Collects the area features changed below, so they can be written in one
                // UpdateFeatures call per class after all sections of this group are processed.
                List<Feature> modifiedSectionFeatures = new List<Feature>();

                UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(featureClass);
                // A class with no utility wrapper is skipped entirely, leaving its sections
                // unlinked.
                if (utilityFeatureClass == null)
                {
                    continue;
                }

                // for each section feature in the feature list do as follows
                foreach (var g in utilityFeatureClass.GetUtilityFeaturesFromAttrFeatures(pair.Value).Cast<UtilityLine>().GroupBy(uf => uf.AttrFeature.FID))
                {
                    // Utility lines are grouped by attribute FID, so each section is handled once;
                    // only the first element's attribute and geometry features are used.
                    var utilityFeatures = g.ToArray();
                    if (utilityFeatures.Length == 0)
                    {
                        continue;
                    }
                    Feature sectionFeature = utilityFeatures[0].AttrFeature;
                    Feature sectionGeomFeature = utilityFeatures[0].GeomFeature;
                    // A section with no geometry feature cannot be searched spatially and is left
                    // unchanged.
                    if (sectionGeomFeature == null)
                    {
                        continue;
                    }
                    //  get the fid of the subdrain area objects that intersect section[i]'s section geom feature
                    List<long> intersectedAreaFids = FindAreasForFeature(sectionGeomFeature, "WW_SUB_DRAIN_AREA");
                    Autodesk.Map.IM.Data.Attribute fidDrainAreaAttribute = sectionFeature.Attributes["FID_DRAIN_AREA"];
                    Autodesk.Map.IM.Data.Attribute idUtilisationAttribute = sectionFeature.Attributes["ID_UTILISATION"];
                    long sectionUtilisationId = 0;
                    // DBNull utilisation reads as 0; here the attribute is used without a null
                    // check, unlike in the area insert rule.
                    if(!idUtilisationAttribute.IsDBNull)
                    {
                        sectionUtilisationId = idUtilisationAttribute.ValueLong;
                    }
                    Autodesk.Map.IM.Data.Attribute idSubDrainUtilisationAttribute;
                    Feature intersectedAreaFeature;
                    long intersectedAreaUtilisationId = 0;
                    var applicableIntersectedAreaFeature = new List<Feature>();
                    // relate the resulting feature(s) to section[i]
                    // for each subdrain area feature that has been intersected check if it is the correct utilisation
                    // if so, add it to a list of potential feature sections to update
                    foreach (Feature f in Connection.FeatureClasses.Get("WW_SUB_DRAIN_AREA").GetFeatures(false, intersectedAreaFids))
                    {
                        idSubDrainUtilisationAttribute = f.Attributes["ID_SUB_DRAIN_UTILISATION"];
                        intersectedAreaUtilisationId = 0;
                        if(!idSubDrainUtilisationAttribute.IsDBNull)
                        {
                            intersectedAreaUtilisationId = idSubDrainUtilisationAttribute.ValueLong;
                        }
                        // Areas whose utilisation differs, such as 4 against a section's 2, are
                        // dropped; two areas both with utilisation 2 leave the section unlinked,
                        // because the count below must be exactly 1.
                        if (sectionUtilisationId == intersectedAreaUtilisationId)
                        {
                            applicableIntersectedAreaFeature.Add(f);
                        }
                    }
                    // in the case there's only one applicableIntersectedAreaFeature item, update
                    // fid_drain_area of section[i] with that of applicableIntersectedAreaFeature[1]
                    if (applicableIntersectedAreaFeature.Count == 1)
                    {
                        // The section takes over the area's FID_DRAIN_AREA, or DBNull if the area
                        // has none, and the area's FID_SECTION points back at the section. The
                        // section's change is not saved here; only the area is queued for the bulk
                        // update.
                        intersectedAreaFeature = applicableIntersectedAreaFeature[0];
                        Autodesk.Map.IM.Data.Attribute fidDrainAreaFromIntersectedSubDrainAreaAttribute = intersectedAreaFeature.Attributes["FID_DRAIN_AREA"];
                        if (!fidDrainAreaFromIntersectedSubDrainAreaAttribute.IsDBNull)
                        {
                            fidDrainAreaAttribute.Value = fidDrainAreaFromIntersectedSubDrainAreaAttribute.ValueLong;
                        }
                        else
                        {
                            fidDrainAreaAttribute.Value = System.DBNull.Value;
                        }
                        Autodesk.Map.IM.Data.Attribute fidSectionAttribute = intersectedAreaFeature.Attributes["FID_SECTION"];
                        fidSectionAttribute.Value = sectionFeature.FID;
                        modifiedSectionFeatures.Add(intersectedAreaFeature);
                    }
                }
                //bulk this up to featureclass.updatefeatures instead of doing an update for each item
                foreach (KeyValuePair<FeatureClass, FeatureList> p in modifiedSectionFeatures.GroupByFeatureClass())
                {
                    // One UpdateFeatures call per feature class of the queued areas; when nothing
                    // was queued, no call is made.
                    p.Key.UpdateFeatures(p.Value, false);
                }
            }
        }

        /// <summary>
        /// Before-update rule with two cases. When a WW_LINE geometry changes, the owning section
        /// is relinked to the single matching sub drain area. When a WW_SUB_DRAIN_AREA changes, the
        /// crossing sections are relinked as on insert. Both name checks ignore case, and other
        /// classes are skipped.
        /// </summary>
        public void ConnSubDrainAreaSection_BU(FeatureCancelEventArgs[] eventArgs, params String[] parameters)
        {
            foreach (FeatureCancelEventArgs args in eventArgs)
            {
                Feature feature = args.Feature;
                FeatureClass featureClass = feature.FeatureClass;
                // if the object is a section
                if (String.Compare(featureClass.Name, "WW_LINE", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // find the area features intersect with sectionl.l1
                    List<long> intersectedAreaFids = FindAreasForFeature(feature, "WW_SUB_DRAIN_AREA");
                    FeatureClass sectionFeatureClass = Connection.FeatureClasses["WW_SECTION"];
                    // find the section in WW_SECTION by (fidattr)
                    Autodesk.Map.IM.Data.Attribute fidAttrAttribute = feature.Attributes["FID_ATTR"];
                    // FID_ATTR on the line is used as the WW_SECTION feature FID; a DBNull value
                    // or no section with that FID ends the work for this event.
                    if (!fidAttrAttribute.IsDBNull)
                    {
                        Feature sectionFeature = sectionFeatureClass.GetFeature(fidAttrAttribute.ValueLong);
                        if (sectionFeature != null)
                        {
                            Autodesk.Map.IM.Data.Attribute fidDrainAreaAttribute = sectionFeature.Attributes["FID_DRAIN_AREA"];
                            Autodesk.Map.IM.Data.Attribute idUtilisationAttribute = sectionFeature.Attributes["ID_UTILISATION"];
                            long sectionUtilisationId = 0;

                            // DBNull utilisation reads as 0 on both the section and the areas, so
                            // an unset section matches unset areas.
                            if(!idUtilisationAttribute.IsDBNull)
                            {
                                sectionUtilisationId = idUtilisationAttribute.ValueLong;
                            }
                            long intersectedAreaUtilisationId = 0;
                            Autodesk.Map.IM.Data.Attribute idSubDrainUtilisationAttribute;
                            Feature intersectedAreaFeature;
                            List<Feature> applicableIntersectedAreaFeature = new List<Feature>();
                            // for each subdrain area feature that has been intersected check if it is the correct utilisation
                            // if so, add it to a list of potential feature sections to update
                            foreach (Feature f in Connection.FeatureClasses.Get("WW_SUB_DRAIN_AREA").GetFeatures(false, intersectedAreaFids))
                            {
                                idSubDrainUtilisationAttribute = f.Attributes["ID_SUB_DRAIN_UTILISATION"];
                                intersectedAreaUtilisationId = 0;
                                if (!idSubDrainUtilisationAttribute.IsDBNull)
                                {
                                    intersectedAreaUtilisationId = idSubDrainUtilisationAttribute.ValueLong;
                                }
                                if (sectionUtilisationId == intersectedAreaUtilisationId)
                                {
                                    applicableIntersectedAreaFeature.Add(f);
                                }
                            }
                            // in the case there's only one applicableIntersectedAreaFeature item, update
                            // fid_drain_area of section[i] with that of applicableIntersectedAreaFeature[1]
                            if (applicableIntersectedAreaFeature.Count == 1)
                            {
                                // Same link as on section insert: the section takes the area's
                                // FID_DRAIN_AREA or DBNull, and the area's FID_SECTION gets the
                                // section FID. With zero or several matching areas nothing is
                                // changed or saved.
                                intersectedAreaFeature = applicableIntersectedAreaFeature[0];
                                Autodesk.Map.IM.Data.Attribute drainAreaFid = intersectedAreaFeature.Attributes["FID_DRAIN_AREA"];
                                if (!drainAreaFid.IsDBNull)
                                {
                                    fidDrainAreaAttribute.Value = drainAreaFid.ValueLong;
                                }
                                else
                                {
                                    fidDrainAreaAttribute.Value = System.DBNull.Value;
                                }
                                Autodesk.Map.IM.Data.Attribute fidSectionAttribute = intersectedAreaFeature.Attributes["FID_SECTION"];
                                fidSectionAttribute.Value = sectionFeature.FID;
                                // The area and the section are saved here because neither is the
                                // feature being updated.
                                intersectedAreaFeature.FeatureClass.UpdateFeature(ref intersectedAreaFeature);
                                // The area is saved first and then the section, each with its own
                                // immediate UpdateFeature call.
                                sectionFeatureClass.UpdateFeature(ref sectionFeature);
                            }
                        }
                    }
                }
                else if (String.Compare(featureClass.Name, "WW_SUB_DRAIN_AREA", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // if the object is an area
                    // find the section features that intersect with area.a1 then loop through each and update FID_DRAIN_AREA
                    FeatureClass sectionFeatureClass = Connection.FeatureClasses["WW_SECTION"];
                    // From here the area branch follows the same steps as
                    // ConnSubDrainAreaSection_BI, except that the attributes read are used without
                    // null checks.
                    UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(sectionFeatureClass);
                    // get sections crossed by feature
                    List<UtilityFeature> sectionFeatures = FindUtilityFeaturesInArea(feature, utilityFeatureClass);
                    HashMap<long, UtilityFeature> container = new HashMap<long, UtilityFeature>();
                    // put sections into a hashmap, so duplicated sections will be eliminate
                    foreach (UtilityFeature section in sectionFeatures)
                    {
                        container.Put(section.AttrFeature.FID, section);
                    }
                    // update area of no longer crossed sections to dbnull
                    FeatureList noLongerIntersectFeatures = sectionFeatureClass.GetFeatures("FID_DRAIN_AREA=" + feature.FID.ToString());

                    // Sections still pointing at this area's FID but missing from the spatial
                    // result are cleared and saved one by one.
                    foreach (Feature f in noLongerIntersectFeatures)
                    {
                        if (!container.ContainsKey(f.FID))
                        {
                            Feature section = f;
                            Autodesk.Map.IM.Data.Attribute attribute = section.Attributes["FID_DRAIN_AREA"];
                            attribute.Value = System.DBNull.Value;
                            sectionFeatureClass.UpdateFeature(ref section);
                        }
                    }

                    // get the utilisation of this subdrain area
                    Autodesk.Map.IM.Data.Attribute subDrainUtilisationAttribute = feature.Attributes["ID_SUB_DRAIN_UTILISATION"];
                    long subDrainUtilisationId = 0;
                    if (!subDrainUtilisationAttribute.IsDBNull)
                    {
                        subDrainUtilisationId = subDrainUtilisationAttribute.ValueLong;
                    }
                    long utilisationId = 0;
                    List<Feature> sectionFeaturesToUpdate = new List<Feature>();
                    foreach (UtilityFeature uf in container.Values)
                    {
                        Feature sectionFeature = uf.AttrFeature;
                        Autodesk.Map.IM.Data.Attribute utilisationAttribute = sectionFeature.Attributes["ID_UTILISATION"];
                        utilisationId = 0;
                        if (!utilisationAttribute.IsDBNull)
                        {
                            utilisationId = utilisationAttribute.ValueLong;
                        }

                        // Example: an area with DBNull utilisation and sections with DBNull or 0
                        // utilisation all read as 0, so those sections match and are linked.
                        if (utilisationId == subDrainUtilisationId)
                        {
                            sectionFeaturesToUpdate.Add(sectionFeature);
                        }
                    }

                    // get the fid of the intersect feature that is going to be inserted
                    Autodesk.Map.IM.Data.Attribute fidAttribute = feature.Attributes["FID_DRAIN_AREA"];
                    // Every matching section is overwritten and saved, even when its
                    // FID_DRAIN_AREA already holds the same value.
                    foreach (Feature f in sectionFeaturesToUpdate)
                    {
                        Feature f1 = f;
                        Autodesk.Map.IM.Data.Attribute attribute = f1.Attributes["FID_DRAIN_AREA"];
                        if (!fidAttribute.IsDBNull)
                        {
                            attribute.Value = fidAttribute.Value;
                        }
                        else
                        {
                            attribute.Value = System.DBNull.Value;
                        }
                        sectionFeatureClass.UpdateFeature(ref f1);
                    }

                    // if there's only one item in sectionFeaturesToUpdate
                    // update the fid_section of the feature
                    if (sectionFeaturesToUpdate.Count == 1)
                    {
                        // Set on the area under update without an UpdateFeature call; zero or
                        // several matches keep its current FID_SECTION.
                        Autodesk.Map.IM.Data.Attribute fidSectionAttribute = feature.Attributes["FID_SECTION"];
                        fidSectionAttribute.Value = sectionFeaturesToUpdate[0].FID;
                    }
                }
            }
        }

        /// <remarks>
        /// it takes the end manhole of the one matching section and applies it to the subdrain area
        /// </remarks>
        public void ConnSubDrainAreaManhole_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // For each sub drain area in the events, finds the crossing sections with the area's
            // utilisation. When exactly one remains, it writes that section's end manhole FID into
            // FID_END_POINT_ATTR. Other classes are skipped. With zero or several matches, or no
            // end manhole, the attribute keeps its value.
            foreach (FeatureCancelEventArgs args in eventArgs)
            {
                Feature feature = args.Feature;
                FeatureClass featureClass = feature.FeatureClass;

                // if the object is a subdrain area
                if (String.Compare(featureClass.Name, "WW_SUB_DRAIN_AREA", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // find sections crossing the area
                    FeatureClass sectionFeatureClass = Connection.FeatureClasses["WW_SECTION"];
                    UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(sectionFeatureClass);
                    // get sections crossed by feature
                    List<UtilityFeature> sectionFeatures = FindUtilityFeaturesInArea(feature, utilityFeatureClass);
                    // One entry per section FID, as in the other area rules; no stale-link cleanup
                    // is done in this rule.
                    HashMap<long, UtilityFeature> container = new HashMap<long, UtilityFeature>();
                    // put sections into a hashmap, so duplicated sections will be eliminate
                    foreach (UtilityFeature section in sectionFeatures)
                    {
                        container.Put(section.AttrFeature.FID, section);
                    }
                    // get the utilisation of this subdrain area
                    Autodesk.Map.IM.Data.Attribute subDrainUtilisationAttribute = feature.Attributes["ID_SUB_DRAIN_UTILISATION"];
                    long subDrainUtilisationId = 0;
                    // The area's utilisation attribute is used without a null check; DBNull reads
                    // as 0.
                    if (!subDrainUtilisationAttribute.IsDBNull)
                    {
                        subDrainUtilisationId = subDrainUtilisationAttribute.ValueLong;
                    }
                    // filter to find the one section that connects to manhole within the area
                    long utilisationId = 0;
                    Autodesk.Map.IM.Data.Attribute utilisationAttribute;
                    List<Feature> sectionFeaturesToUpdate = new List<Feature>();
                    foreach (UtilityFeature uf in container.Values)
                    {
                        Feature sectionFeature = uf.AttrFeature;
                        utilisationAttribute = sectionFeature.Attributes["ID_UTILISATION"];
                        utilisationId = 0;
                        if (utilisationAttribute != null && (!utilisationAttribute.IsDBNull))
                        {
                            utilisationId = utilisationAttribute.ValueLong;
                        }

                        if (utilisationId == subDrainUtilisationId)
                        {
                            sectionFeaturesToUpdate.Add(sectionFeature);
                        }
                    }

                    // from this set of filtering section only one item will be left
                    // select manhole connected to the section and update the field FID_END_POINT_ATTR on subdrain area feature
                    if (sectionFeaturesToUpdate.Count == 1)
                    {
                        // get the id of the manhole connected to section.
                        Section section = new Section(sectionFeaturesToUpdate[0]);
                        // The end manhole is taken from a Section wrapper built on the single
                        // matching section; null leaves the area's value as it was.
                        NodeFeature endManhole = section.EndManhole;
                        if (endManhole != null)
                        {
                            Autodesk.Map.IM.Data.Attribute fidEndPointAttrAttribute = feature.Attributes["FID_END_POINT_ATTR"];
                            // Written on the event's area feature without an UpdateFeature call,
                            // and written even when the value is unchanged.
                            fidEndPointAttrAttribute.Value = endManhole.AttrFeature.FID;
                        }

                    }

                }
            }
        }

        /// <summary>
        /// For each inserted or updated section with an end manhole, finds the sub drain areas
        /// crossed by its first line piece. When exactly one matches its utilisation, that area's
        /// FID_END_POINT_ATTR is pointed at the manhole. Only WW_SECTION with an exact-case name
        /// match is processed.
        /// </summary>
        public void ConnManholeSubDrainArea_BIU(FeatureCancelEventArgs[] eventArgs, params String[] parameters)
        {
            //bulk insert would mean multiple feature classes and fids - and by association multiple section features
            //break down the eventArgs in a feature of form, where key is feature class, value is feature list
            //do for each feature class key
            foreach (KeyValuePair<FeatureClass, FeatureList> pair in eventArgs.Select(e => e.Feature).GroupByFeatureClass())
            {
                FeatureClass featureClass = pair.Key;
                // if the featureclass isn't section, skip
                if (!String.Equals(featureClass.Name, "WW_SECTION", StringComparison.Ordinal))
                {
                    continue;
                }

                // Holds the area features whose FID_END_POINT_ATTR changed, written in bulk after
                // every section of this class group is handled.
                List<Feature> modifiedSectionFeatures = new List<Feature>();

                UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(featureClass);
                if (utilityFeatureClass == null)
                {
                    continue;
                }
                // for each section feature in the feature list do as follows
                foreach (var g in utilityFeatureClass.GetUtilityFeaturesFromAttrFeatures(pair.Value).Cast<UtilityLine>().GroupBy(uf => uf.AttrFeature.FID))
                {
                    // All utility lines sharing one attribute FID are wrapped together in a
                    // Section, from which the attribute feature, end manhole and line list are
                    // read.
                    Section section = new Section(g.ToList(), false);
                    //  get the fid of the subdrain area objects that intersect section's geom feature
                    Feature sectionFeature = section.AttrFeature;
                    NodeFeature endManhole = section.EndManhole;
                    // Sections without an end manhole are skipped, so an area already pointing at
                    // some manhole keeps that value.
                    if (endManhole != null)
                    {
                        ReadOnlyCollection<UtilityLine> ufs = section.UtilityLines;
                        // Only the first line's geometry feature is searched; areas crossed only
                        // by later lines of the section are not found.
                        List<long> intersectedAreaFids = FindAreasForFeature(ufs[0].GeomFeature, "WW_SUB_DRAIN_AREA");
                        Autodesk.Map.IM.Data.Attribute idUtilisationAttribute = sectionFeature.Attributes["ID_UTILISATION"];
                        long sectionUtilisationId = 0;
                        if (idUtilisationAttribute != null && (!idUtilisationAttribute.IsDBNull))
                        {
                            sectionUtilisationId = idUtilisationAttribute.ValueLong;
                        }
                        List<Feature> applicableIntersectedAreaFeature = new List<Feature>();
                        long intersectedAreaUtilisationId = 0;
                        // relate the resulting feature(s) to section[i]
                        // for each subdrain area feature that has been intersected check if it is the correct utilisation
                        // if so, add it to a list of potential feature sections to update
                        foreach (Feature f in Connection.FeatureClasses.Get("WW_SUB_DRAIN_AREA").GetFeatures(false, intersectedAreaFids))
                        {
                            Autodesk.Map.IM.Data.Attribute idSubDrainUtilisationAttribute = f.Attributes["ID_SUB_DRAIN_UTILISATION"];
                            intersectedAreaUtilisationId = 0;
                            // Missing or DBNull utilisation reads as 0 on both the section and the
                            // area side.
                            if (idSubDrainUtilisationAttribute != null && (!idSubDrainUtilisationAttribute.IsDBNull))
                            {
                                intersectedAreaUtilisationId = idSubDrainUtilisationAttribute.ValueLong;
                            }
                            if (sectionUtilisationId == intersectedAreaUtilisationId)
                            {
                                applicableIntersectedAreaFeature.Add(f);
                            }
                        }
                        // in the case there's only one applicableIntersectedAreaFeature item, update
                        // fid_end_point_attr of that area with the fid of the manhole
                        if (applicableIntersectedAreaFeature.Count == 1)
                        {
                            Feature intersectedAreaFeature = applicableIntersectedAreaFeature[0];
                            Autodesk.Map.IM.Data.Attribute fidEndPointAttrAttribute = intersectedAreaFeature.Attributes["FID_END_POINT_ATTR"];
                            if (fidEndPointAttrAttribute != null)
                            {
                                // Example: the area holds 17 and the manhole FID is 17, so nothing
                                // is queued and no write happens; a DBNull or a 12 is overwritten
                                // with 17 and the area is queued.
                                if (fidEndPointAttrAttribute.IsDBNull || fidEndPointAttrAttribute.ValueLong != endManhole.AttrFeature.FID)
                                {
                                    fidEndPointAttrAttribute.Value = endManhole.AttrFeature.FID;
                                    modifiedSectionFeatures.Add(intersectedAreaFeature);
                                }
                            }
                        }
                    }
                }

                //bulk this up to featureclass.updatefeatures instead of doing an update for each item
                foreach (KeyValuePair<FeatureClass, FeatureList> p in modifiedSectionFeatures.GroupByFeatureClass())
                {
                    // One UpdateFeatures call per feature class of the queued areas; unchanged
                    // areas are never written.
                    p.Key.UpdateFeatures(p.Value, false);
                }
            }
        }

        /// <summary>
        /// Before-delete step for section observations. It reads FID_SECTION_REHABILITATION with a
        /// parameterised SQL query while the observation row still exists. It stores the value with
        /// SetValue for the after-delete handler. A null class, another class name (exact case), or
        /// a missing or DBNull value stores nothing.
        /// </summary>
        public void WW_DeleteSectionObservation_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (FidCancelEventArgs args in eventArgs)
            {
                long key = args.FID;
                FeatureClass fc = args.FeatureClass;

                if (fc != null && fc.Name.Equals("WW_SECTION_OBSERVE"))
                {
                    using (Command command = Connection.CreateCommand())
                    {
                        // Column and table names are fixed literals formatted into the text with
                        // the invariant culture; the FID itself goes in as the Int64 parameter
                        // fidSection.
                        command.CommandText = String.Format(CultureInfo.InvariantCulture,
                            "SELECT {0} FROM {1} WHERE {2} = :fidSection",
                            "FID_SECTION_REHABILITATION",
                            "WW_SECTION_OBSERVE",
                            "FID");
                        command.Parameters.Add(new DataParameter("fidSection", DbDataType.Int64, key, System.Data.ParameterDirection.Input));
                        // ExecuteScalar yields null when no row matches and DBNull when the column
                        // is empty; both are treated as having no rehabilitation.
                        object fidValue = command.ExecuteScalar();
                        if (fidValue != null && fidValue != DBNull.Value)
                        {
                            // Convert.ToInt64 accepts whichever numeric type the provider returns
                            // for the column, so the stored value is always a long.
                            long fidSectionRehabilitation = Convert.ToInt64(fidValue);
                            SetValue(args, fidSectionRehabilitation);
                        }
                    }
                }


            }

        }

        /// <summary>
        /// After-delete step: takes the value stored by WW_DeleteSectionObservation_BD for the same
        /// event and deletes that WW_SECTION_REHABILITATION feature. Nothing stored means nothing
        /// deleted; here the class is used without a null check.
        /// </summary>
        public void WW_DeleteSectionObservation_AD(FidEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (FidEventArgs args in eventArgs)
            {
                long fid = args.FID;
                FeatureClass featureClass = args.FeatureClass;

                if (featureClass.Name.Equals("WW_SECTION_OBSERVE"))
                {
                    object stored = GetValue(args);
                    if (stored != null)
                    {
                        FeatureClass refFeatureClass = Connection.FeatureClasses["WW_SECTION_REHABILITATION"];
                        if (refFeatureClass != null)
                        {
                            // The unboxing cast needs the stored object to be a boxed long, which
                            // is the type the before-delete handler passes to SetValue.
                            refFeatureClass.DeleteFeature((long)stored);
                        }
                    }
                }
            }
        }

        //delete from WW_MANHOLE_REHABILITATION
        public void WW_DeleteManholeObservation_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // Before-delete step for manhole observations: loads the observation feature while it
            // still exists and stores its FID_MANHOLE_REHABILITATION for the after-delete handler.
            // No feature or a DBNull link stores nothing.
            foreach (FidCancelEventArgs args in eventArgs)
            {
                long fid = args.FID;
                FeatureClass featureClass = args.FeatureClass;

                if (featureClass != null && featureClass.Name.Equals("WW_MANHOLE_OBSERVE"))
                {
                    Feature manholeObserved = featureClass.GetFeature(fid);
                    if (manholeObserved != null)
                    {
                        Autodesk.Map.IM.Data.Attribute fidManholeRehabAttr = manholeObserved.Attributes["FID_MANHOLE_REHABILITATION"];
                        if (!fidManholeRehabAttr.IsDBNull)
                        {
                            long stored = fidManholeRehabAttr.ValueLong;
                            SetValue(args, stored);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Pairs with WW_DeleteManholeObservation_BD: deletes the WW_MANHOLE_REHABILITATION feature
        /// whose FID was stored before the observation was removed, and skips the delete when
        /// nothing was stored or that class is absent.
        /// </summary>
        public void WW_DeleteManholeObservation_AD(FidEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (FidEventArgs args in eventArgs)
            {
                long fid = args.FID;
                FeatureClass featureClass = args.FeatureClass;

                if (featureClass.Name.Equals("WW_MANHOLE_OBSERVE"))
                {
                    object stored = GetValue(args);
                    if (stored != null)
                    {
                        FeatureClass refFeatureClass = Connection.FeatureClasses["WW_MANHOLE_REHABILITATION"];
                        if (refFeatureClass != null)
                        {
                            refFeatureClass.DeleteFeature((long)stored);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Before-delete step for site observations, following the manhole pattern: reads
        /// FID_SITE_REHABILITATION from the WW_SITE_OBSERVE feature and stores it with SetValue
        /// when it is not DBNull.
        /// </summary>
        public void WW_DeleteSiteObservation_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (FidCancelEventArgs args in eventArgs)
            {
                long fid = args.FID;
                FeatureClass featureClass = args.FeatureClass;


                if (featureClass != null && featureClass.Name.Equals("WW_SITE_OBSERVE"))
                {
                    Feature siteObserved = featureClass.GetFeature(fid);
                    if (siteObserved != null)
                    {
                        Autodesk.Map.IM.Data.Attribute fidSiteRehabAttr = siteObserved.Attributes["FID_SITE_REHABILITATION"];
                        if (!fidSiteRehabAttr.IsDBNull)
                        {
                            long stored = fidSiteRehabAttr.ValueLong;
                            SetValue(args, stored);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Deletes the WW_SITE_REHABILITATION feature stored by WW_DeleteSiteObservation_BD; no
        /// stored value or a missing rehabilitation class skips the delete.
        /// </summary>
        public void WW_DeleteSiteObservation_AD(FidEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (FidEventArgs args in eventArgs)
            {
                long fid = args.FID;
                FeatureClass featureClass = args.FeatureClass;

                if (featureClass.Name.Equals("WW_SITE_OBSERVE"))
                {
                    object stored = GetValue(args);
                    if (stored != null)
                    {
                        FeatureClass refFeatureClass = Connection.FeatureClasses["WW_SITE_REHABILITATION"];
                        if (refFeatureClass != null)
                        {
                            refFeatureClass.DeleteFeature((long)stored);
                        }


                    }

                }
            }
        }
    }

}
