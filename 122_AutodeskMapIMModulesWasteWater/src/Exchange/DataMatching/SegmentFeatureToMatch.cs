using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Utilities;
using IData = Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching {
    /// <summary>
    /// Created to find the DataMatching result that finds the correct "section" for an object
    /// </summary>
    internal class SegmentFeatureToMatch : SimpleFeatureToMatch {
        /// <summary>
        /// Utility that this "section" belongs to
        /// </summary>
        private Utility utility;

        /// <summary>
        /// Construct a new instance of <see cref="SegmentFeatureToMatch"/>
        /// </summary>
        /// <param name="feature">The feature to match</param>
        /// <param name="matchingAttribute">Matching attribute (see <see cref="SimpleFeatureToMatch(Autodesk.Map.IM.Data.Feature,System.String,ICollection{Autodesk.Map.IM.Modules.WasteWater.API.ImportedFeature})"/> for more information)</param>
        /// <param name="imported">Collection of imported attributes (see <see cref="SimpleFeatureToMatch(Autodesk.Map.IM.Data.Feature,System.String,ICollection{Autodesk.Map.IM.Modules.WasteWater.API.ImportedFeature})"/> for more information)</param>
        /// <param name="utility">The utility containing the feature class for the section.</param>
        /// <param name="wwOptions">Options for the waste water module</param>
        /// <exception cref="ArgumentNullException">If either feature, matchingAttribute, imported or utility is null</exception>
        internal SegmentFeatureToMatch(Feature feature, string matchingAttribute, ICollection<ImportedFeature> imported, Utility utility, WasteWaterOptions wwOptions)
            : base(feature, matchingAttribute, imported, wwOptions) {
            if (utility == null) {
                throw new ArgumentNullException("utility");
            }

            this.utility = utility;
        }

        /// <summary>
        /// Construct a new instance of <see cref="SegmentFeatureToMatch"/>
        /// </summary>
        /// <param name="feature">The feature to match</param>
        /// <param name="matchingAttribute">Matching attribute (see <see cref="SimpleFeatureToMatch(Autodesk.Map.IM.Data.Feature,System.String,ICollection{Autodesk.Map.IM.Modules.WasteWater.API.ImportedFeature})"/> for more information)</param>
        /// <param name="imported">Collection of imported attributes (see <see cref="SimpleFeatureToMatch(Autodesk.Map.IM.Data.Feature,System.String,ICollection{Autodesk.Map.IM.Modules.WasteWater.API.ImportedFeature})"/> for more information)</param>
        /// <param name="mainFeature">The main feature that this feature has been constructed due to.</param>
        /// <param name="utility">The utility conatining the feature class for the section.</param>
        /// <param name="reportImportConflict">The list of conflicts in the import.</param>
        /// <param name="wwOptions">Config options for the waste water module.</param>
        /// <exception cref="ArgumentNullException">If either feature, matchingAttribute, imported or utility is null</exception>
        internal SegmentFeatureToMatch(Feature feature, string matchingAttribute, ICollection<ImportedFeature> imported, Feature mainFeature, Utility utility, List<ReportImportConflict> reportImportConflict, WasteWaterOptions wwOptions)
            : base(feature, matchingAttribute, imported, mainFeature, reportImportConflict, wwOptions) {
            if (utility == null) {
                throw new ArgumentNullException("utility");
            }

            this.utility = utility;
        }

        /// <summary>
        /// This is the actual part that tries to find the correct section that this geometry
        /// belongs to.
        /// The normal logic for sections would be to look at the attributes "From & To Name" (which is
        /// actual what is mapped and imported). But we also have the possibility to match on the manholes
        /// between the sections. That feature is implemented in this class. If we cannot succesfully find
        /// exactly one section class, it will fallback to the SimpleFeatureToMatch version of the function.
        /// An interesting limitation is ofcourse that no manholes exist between our geometries which will
        /// limit us to only work with the attributes like SimpleFeatureToMatch does.
        /// </summary>
        /// <param name="connection">The connection to search for matching features in</param>
        /// <returns>Returns an array of features that matched</returns>
        protected override Feature[] InternalFindFeaturesInMainDocument(TBConnection connection) {
            //Make sure that if these attributes are empty, we use the normal DataMatching and not this variant
            if (!IsInImport || String.IsNullOrEmpty(ImportedFeatures.GetFromManhole()) || String.IsNullOrEmpty(ImportedFeatures.GetToManhole())) {
                return base.InternalFindFeaturesInMainDocument(connection);
            }

            // The class is looked up by name in the target connection, because the feature being
            // matched may come from a different document.
            FeatureClass featureClass = connection.FeatureClasses[Feature.FeatureClass.Name];

            if (featureClass == null) {
                AddError(DataMatchingError.CanNotFindMainFeatureClass(Feature.FeatureClass));
                // A missing class is reported as an error, not treated as a new feature, so
                // nothing is created for it.
                IsNewFeature = false;
                return new Feature[0];
            }

            //Find the utility this one belongs to (hint: It is the same utility as we want to find a geometry for)

            Utility utilityOfSections = null;

            // The first utility whose dictionary contains the section class wins. Both loops stop
            // as soon as it is found.
            foreach (Utility utlLoop in connection.Utilities) {
                foreach (UtilityEntity dictLoop in utlLoop.Dictionary) {
                    if (dictLoop.AttrFeatureClassID == featureClass.ID) {
                        utilityOfSections = utlLoop;
                        break;
                    }
                }
                if (utilityOfSections != null)
                    break;
            }

            List<Feature> manholes = SearchManhole(ImportedFeatures.GetFromManhole(), utilityOfSections);

            // No manhole with that name means the section cannot exist yet, so the record is
            // marked new without falling back. Several manholes with the same name make the lookup
            // ambiguous, so it is reported and attribute matching is tried instead.
            if (manholes.Count != 1) {
                if (manholes.Count == 0) {
                    IsNewFeature = true;
                    return new Feature[] { };
                }

                AddError(DataMatchingError.MultipleManholesFoundWithMatchingName());
                return base.InternalFindFeaturesInMainDocument(connection);
            }

            // Only the geometry feature of the manhole is connected to sections, so the attribute
            // feature found by name has to be resolved to it first.
            UtilityFeature manholeFrom = GetUtilityFeature(manholes[0], utilityOfSections);

            if (manholeFrom == null) {
                AddError(DataMatchingError.UnableToFindUtilityGeometryFeature(manholes[0]));
                return base.InternalFindFeaturesInMainDocument(connection);
            }

            manholes = SearchManhole(ImportedFeatures.GetToManhole(), utilityOfSections);

            // The to-manhole follows the same rules as the from-manhole: none means new, several
            // means error plus fallback.
            if (manholes.Count != 1) {
                if (manholes.Count == 0) {
                    IsNewFeature = true;
                    return new Feature[] { };
                }

                AddError(DataMatchingError.MultipleManholesFoundWithMatchingName());
                return base.InternalFindFeaturesInMainDocument(connection);
            }

            UtilityFeature manholeTo = GetUtilityFeature(manholes[0], utilityOfSections);

            if (manholeTo == null) {
                AddError(DataMatchingError.UnableToFindUtilityGeometryFeature(manholes[0]));
                return base.InternalFindFeaturesInMainDocument(connection);
            }

            // The fallback happens only when both manholes lack geometry. If just one has
            // geometry, the network search is still attempted.
            if (manholeTo.GeomFeature.Geometry == null && manholeFrom.GeomFeature.Geometry == null) {
                return base.InternalFindFeaturesInMainDocument(connection);
            }

            Autodesk.Map.IM.Collections.Generic.HashSet<long> excludeSections = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
            List<Feature> sectionsStartingAtFrom;
            List<Feature> sectionsEndingAtTo;

            // The finder is disposed before the result is built, so every network query happens
            // inside this block.
            using(ElementFinder finder = new ElementFinder(utilityOfSections)) {
                sectionsStartingAtFrom = finder.GetLinesStartingAt(manholeFrom.GeomFeature);

                // If no section leaves the from-manhole or reaches the to-manhole, the network
                // cannot identify the section, so attribute matching decides.
                if (sectionsStartingAtFrom.Count == 0) {
                    return base.InternalFindFeaturesInMainDocument(connection);
                }

                sectionsEndingAtTo = finder.GetLinesEndingAt(manholeTo.GeomFeature);

                if (sectionsEndingAtTo.Count == 0) {
                    return base.InternalFindFeaturesInMainDocument(connection);
                }

                // When both names resolve to the same geometry feature, no sections are excluded.
                // Otherwise, a section that ends at the from-manhole or starts at the to-manhole
                // is excluded. This applies even if that section also appears in both lists.
                if (manholeFrom.GeomFeature.FID != manholeTo.GeomFeature.FID) {
                    //Not an X structure node.
                    //Exclude existing sections between the two features as the pipeline being imported can't be connected through them.
                    foreach (Feature sectionLoop in finder.GetLinesEndingAt(manholeFrom.GeomFeature)) {
                        // Sections without an FID_ATTR value cannot be compared later, so they are
                        // not added to the exclusion set.
                        if (!sectionLoop.Attributes["FID_ATTR"].IsDBNull) {
                            excludeSections.Put(sectionLoop.Attributes["FID_ATTR"].ValueLong);
                        }
                    }

                    foreach (Feature sectionLoop in finder.GetLinesStartingAt(manholeTo.GeomFeature)) {
                        if (!sectionLoop.Attributes["FID_ATTR"].IsDBNull) {
                            excludeSections.Put(sectionLoop.Attributes["FID_ATTR"].ValueLong);
                        }
                    }
                }
            }

            //Find all the sections whose FROM and TO attributes are X-structure nodes.
            //These become the sections that begin/end at the matching node.
            MultiHashMap<FeatureClass, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>> sctionsToInclude = new MultiHashMap<FeatureClass, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance, 
                                                                                                                     ContainerManipulators.HashSetManipulator<long>.Instance, 
                                                                                                                     EqualityComparers.Int64EqualityComparer.Instance);

            foreach(Feature featureLoop in sectionsStartingAtFrom) {
                IData.Attribute fcidAttribute = featureLoop.Attributes["F_CLASS_ID_ATTR"];

                // A section needs both a class id and an FID to be compared against the to-list.
                // Lines missing either are skipped.
                if (fcidAttribute.IsDBNull) {
                    continue;
                }

                FeatureClass fromFeatureClass = connection.FeatureClasses[fcidAttribute.ValueLong];
                IData.Attribute fidAttribute = featureLoop.Attributes["FID_ATTR"];

                if (fcidAttribute == null || fidAttribute.IsDBNull) {
                    continue;
                }

                long FID = fidAttribute.ValueLong;

                // Excluded FIDs are checked here, before the inner loop, so they can never reach
                // the result.
                if  (excludeSections.Contains(FID)) {
                    continue;
                }

                //Find a match of this section in the list of sections ending at the destination X-structure node
                foreach(Feature toLoop in sectionsEndingAtTo) {
                    // A section qualifies only if the same class id and the same FID appear in
                    // both lists. That means it starts at the from-manhole and ends at the
                    // to-manhole. For example, FID 12 of class 5 in both lists is kept, while FID
                    // 12 of class 6 in the to-list does not match it.
                    if (toLoop.Attributes["F_CLASS_ID_ATTR"].IsDBNull || toLoop.Attributes["FID_ATTR"].IsDBNull || toLoop.Attributes["F_CLASS_ID_ATTR"].ValueLong != fcidAttribute.ValueLong || toLoop.Attributes["FID_ATTR"].ValueLong != FID) {
                        continue;
                    }
                    sctionsToInclude.PutValue(fromFeatureClass, FID);
                }
            }

            List<Feature> result = new List<Feature>();

            //Does the feature class sections exist in the list? If it does, then we should
            //retrieve all the sections whose FIDs are in the list.
            if (sctionsToInclude.TryGetValue(featureClass, out ICollection<long> FIDs)) {
                FeatureList mainFeatures = featureClass.GetFeatures(true, FIDs);

                // The matching attribute is used only to break a tie between several network
                // candidates. A single candidate is accepted without comparing it.
                if (mainFeatures.Count > 1)
                {
                    //We have found a matching "net structure node". Time to start checking the matching attribute.
                    IData.Attribute featureMatchingAttr = Feature.Attributes[MatchingAttributeName];
                    
                    // If the imported feature has no value for the matching attribute, no
                    // filtering happens. All candidates are kept and later reported as multiple
                    // matches.
                    if(featureMatchingAttr != null && !featureMatchingAttr.IsDBNull)
                    {
                        List<Feature> filteredFeatures = new List<Feature>();

                        foreach(Feature mainFeatureLoop in mainFeatures)
                        {
                            IData.Attribute mainFeatureAttr = mainFeatureLoop.Attributes[MatchingAttributeName];
                            // Values are compared with object.Equals, so the stored types must
                            // agree as well as the values.
                            if(mainFeatureAttr != null && !mainFeatureAttr.IsDBNull && object.Equals(featureMatchingAttr.Value, mainFeatureAttr.Value))
                            {
                                //We have a matching attribute and a main feature with the same attribute, this
                                //is what we are after then.
                                filteredFeatures.Add(mainFeatureLoop);
                            }
                        }

                        result.AddRange(filteredFeatures);
                    }
                }

                // If the attribute filter removes every candidate, all network candidates are used
                // again rather than returning nothing.
                if (result.Count == 0) {
                    result.AddRange(mainFeatures);
                }
            }

            // The manholes were resolved, but no connecting section of this class was found. This
            // is reported, and attribute matching is tried as the last resort.
            if (result.Count == 0) {
                AddError(DataMatchingError.FoundManholesButNotSection());
                return base.InternalFindFeaturesInMainDocument(connection);
            }

            IsNewFeature =  false;

            // Several matches are still returned after the error is added, so the caller receives
            // every candidate.
            if (result.Count > 1) {
                AddError(DataMatchingError.MultipleMatchingFeatures());
            }

            return result.ToArray();
        }

        /// <summary>
        /// Search for a manhole (actually it will look for all point features in the utility).
        /// </summary>
        /// <param name="nameNumber">The value of the NameNumber attribute</param>
        /// <param name="utility">The utility to look within.</param>
        /// <returns>A list of matching point features, if any.</returns>
        private List<Feature> SearchManhole(String nameNumber, Utility utility) {
            // Every class in the utility that is not a section counts as a possible manhole class,
            // so any point-like class with the right name can match.
            List<FeatureClass> classes = new List<FeatureClass>();

            //This part finds all the feature classes in the utility that are not sections
            foreach(UtilityEntity utilityEntState in utility.Dictionary) {
                if (utilityEntState.GeometryType != FeatureClassType.LineString) {
                    classes.Add(utilityEntState.AttrFeatureClass);
                }
            }

            //Since we know the value that is in the Name Number field it is actually quite easy to find the manholes
            //matching this name. However, to be sure about it, we check that there is a field called NAME_NUMBER.
            List<Feature> result = new List<Feature>();

            foreach(FeatureClass classLoop in classes) {
                // Classes without a NAME_NUMBER attribute are skipped, so the query is only built
                // where the column exists.
                if (classLoop.Attributes.Contains("NAME_NUMBER")) {
                    // The name is passed as a bound parameter rather than being concatenated into
                    // the criteria.
                    DataParameter param = new DataParameter("value", DbDataType.String, nameNumber, ParameterDirection.Input);
                    // Hits from all classes are combined. The caller therefore sees duplicates
                    // across classes as several manholes.
                    result.AddRange(classLoop.GetFeatures("NAME_NUMBER=:value", new DataParameter[] { param }));
                }
            }

            return result;
        }

        /// <summary>
        /// Get the UtilityFeature (that is feature with geometry) that is used within a utility that
        /// contains the feature that we passed in as a input parameter.
        /// </summary>
        /// <param name="manholeAttribute">The feature that we want to find the utility feature for.</param>
        /// <param name="utility">The utility to search for a class that contains the input attribute.</param>
        /// <returns>The matching utility feature or null if we did not find a match. If multiple matches is found
        /// we will return null here too.</returns>
        private UtilityFeature GetUtilityFeature(Feature manholeAttribute, Utility utility) {
            foreach(UtilityEntity dictLoop in utility.Dictionary) {
                // The dictionary entry is chosen by the class of the attribute feature. Its
                // geometry class is then queried by FID_ATTR, using the attribute feature's
                // primary key.
                if (dictLoop.AttrFeatureClassID == manholeAttribute.FeatureClass.ID) {
                    //Found the correct feature class, then we need to find the correct feature within it
                    //NOTE: We purposly use the geometry feature class here as trying to find the geometry
                    //feature directly can be very slow (since we do not have an index that matches the FID for
                    //the data-feature). So using the dictLoop.GeomFeatureClass saves us a lot of criteria (although
                    //it does require us to first find the correct geometry feature class from the utility dictionary
                    //which we usually have in memory as well so it is not a big cost).
                    DataParameter param = new DataParameter("value", manholeAttribute.Attributes.PrimaryKey.DbDataType, manholeAttribute.Attributes.PrimaryKey.Value, ParameterDirection.Input);
                    FeatureList featureList = dictLoop.GeomFeatureClass.GetFeatures("FID_ATTR=:value", new DataParameter[] { param });

                    // Both zero and several geometry features give null, so the caller cannot tell
                    // a missing geometry from an ambiguous one.
                    if (featureList.Count != 1) {
                        return null;
                    }

                    // The utility class is created from the attribute class so that the geometry
                    // feature and the attribute feature are combined into one utility feature.
                    UtilityFeatureClass utilityClass = UtilityFeatureClassFactory.GetInstance(dictLoop.AttrFeatureClass);

                    return utilityClass.GetUtilityFeature(featureList[0], manholeAttribute);
                }
            }

            return null;
        }
    }
}
