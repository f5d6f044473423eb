/*
 * Matches features of an import document against the main document and carries the result through
 * saving, reloading and the final import. FindFeaturesToMatch reads the import's ImportedFeature
 * rows and loads the features they name. It wraps each feature in an IFeatureToMatch chosen by its
 * feature class and matches it. LoadStateOfFeatures rebuilds the same list from rows written
 * earlier by SaveStateOfFeatures, without matching again. Both store the list in featuresToMatch,
 * which SaveStateOfFeatures, FindAdditionalFeaturesToImport and ImportFeaturesIntoMainDocument
 * read, and which ImportFeaturesIntoMainDocument resets to null when it reaches its end. FID-keyed
 * caches passed between the private helpers let a feature reached again as a parent or sibling
 * reuse its earlier load and wrapper.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Exchange.Wizard;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Profile.API;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Tracing.Graph;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching
{
	/// <summary>
	/// Holds the matching state of one ImportController. The list of features to match is null
	/// until a find or a load completes.
	/// </summary>
	public class DataMatching
	{
		/// <summary>
		/// A comparer that sorts <see cref="IFeatureToMatch"/> by feature class caption,
		/// then by feature class name and ID, and within a feature class by FID.
		/// </summary>
		private class FeatureToMatchComparer : IComparer<IFeatureToMatch>
		{
			/// <inheritdoc />
			public int Compare(IFeatureToMatch x, IFeatureToMatch y)
			{
				// Get features
				Feature fx = x.Feature;
				Feature fy = y.Feature;
				// Check feature class ID
				FeatureClass fcx = fx.FeatureClass;
				FeatureClass fcy = fy.FeatureClass;
				// Features of one class are ordered by FID. Features of different classes are
				// ordered by caption, then by name, then by class ID. Two classes with the same
				// caption therefore fall back to their names, and then to their IDs if the names
				// match as well.
				if (fcx.ID == fcy.ID)
				{
					// Compare on FID
					return Comparers.Int64Comparer.Instance.Compare(fx.FID, fy.FID);
				}
				else
				{
					// Compare on caption
					int retVal = string.Compare(fcx.Caption, fcy.Caption, StringComparison.Ordinal);
					if (retVal == 0)
					{
						// Compare on name
						retVal = string.Compare(fcx.Name, fcy.Name, StringComparison.Ordinal);
						if (retVal == 0)
						{
							// Compare on ID
							retVal = Comparers.Int64Comparer.Instance.Compare(fcx.ID, fcy.ID);
						}
					}
					return retVal;
				}
			}
		}

		/// <summary>
		/// The <see cref="ImportController"/> that contains this object.
		/// </summary>
		private readonly ImportController controller;

		/// <summary>
		/// The result of <see cref="FindFeaturesToMatch"/>.
		/// </summary>
		private List<IFeatureToMatch> featuresToMatch;

		/// <summary>
		/// Errors that occured while finding the features to match.
		/// </summary>
		private readonly List<DataMatchingError> errors;

		/// <summary>
		/// <see cref="WasteWaterOptions"/> that define the behavior of this object.
		/// </summary>
		private readonly WasteWaterOptions options;

		/// <summary>
		/// Helper for matching parent features.
		/// </summary>
		private readonly ParentFeatureMatchHelper parentFeatureMatchHelper;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="controller">The <see cref="ImportController"/> that contains this object.</param>
		[UsedImplicitly]
		internal DataMatching([NotNull] ImportController controller)
		{
			this.controller = controller;
			errors = new List<DataMatchingError>();
			// Options are read from the main document's connection, the one that features are
			// matched against and imported into.
			options = new WasteWaterOptions(controller.DataObject.MainDocument.Connection);
			// The parent helper is tied to the FID of the current Import row. It is fed again in
			// each later stage: find, save, load, additional features and import.
			parentFeatureMatchHelper = new ParentFeatureMatchHelper(controller.DataObject.Import.FID);
		}

		/// <summary>
		/// Gets a read only collection with the result of <see cref="FindFeaturesToMatch"/>.
		/// </summary>
		/// <exception cref="System.InvalidOperationException">If <see cref="FindFeaturesToMatch"/> has not been called yet.</exception>
		[NotNull, UsedImplicitly]
		public IList<IFeatureToMatch> FeaturesToMatch
		{
			get
			{
				// Null until FindFeaturesToMatch or LoadStateOfFeatures finishes without being
				// cancelled. It is null again after ImportFeaturesIntoMainDocument reaches its
				// end.
				if (featuresToMatch == null)
				{
					throw new System.InvalidOperationException();
				}
				// Returns a new array on each call, so callers cannot add or remove entries of the
				// internal list. The IFeatureToMatch objects inside are the same instances.
				return featuresToMatch.ToArray();
			}
		}

		/// <summary>
		/// Gets a read only collection with errors that occured while finding the features to match.
		/// </summary>
		[NotNull, UsedImplicitly]
		public IList<DataMatchingError> GlobalErrors
		{
			// Returns the internal list itself, not a copy. It therefore shows errors added later
			// and becomes empty when a save or an import clears it.
			get => errors;
		}

		/// <summary>
		/// Finds the <see cref="FeaturesToMatch"/>.
		/// </summary>
		/// <param name="statusDisplay">Passed to <see cref="StatusDisplaySequence"/>.</param>
		internal void FindFeaturesToMatch([NotNull] IStatusDisplay statusDisplay)
		{
			// Get dependecies
			Import import = controller.DataObject.Import;
			// Create status display sequence
			StatusDisplaySequence displaySequence = new StatusDisplaySequence(statusDisplay, 1.0, 4.0, 25.0, 1000.0, 2000.0);
			// First task: read every ImportedFeature row of the import, one progress step per row.
			displaySequence.NextTask();
			displaySequence.Maximum = import.ImportedFeatures.Count;
			displaySequence.Status = Resources.LoadingImportedFeatures;
			// HashMap that maps the FID of an ImportedFeature to the ImportedFeature
			MultiHashMap<long, ImportedFeature, List<ImportedFeature>> importedFeatures = new MultiHashMap<long, ImportedFeature, List<ImportedFeature>>(Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance, ContainerManipulators.CollectingListManipulator<ImportedFeature>.Instance);
			// HashMap that maps a FeatureClass of the import to a list of feature FIDs
			MultiHashMap<FeatureClass, long, Collections.Generic.HashSet<long>> featureFids = new MultiHashMap<FeatureClass, long, Collections.Generic.HashSet<long>>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance, ContainerManipulators.HashSetManipulator<long>.Instance, Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance);
			// Class IDs stored on the rows are resolved against the import document's connection,
			// not the main one.
			TBConnection importConnection = controller.DataObject.ImportDocument.Connection;
			// Fill HashMaps
			foreach (ImportedFeature importedFeature in import.ImportedFeatures)
			{
				displaySequence.PerformStep();
				// Get FClassID and FID_Feature
				if (!importedFeature.FClassId.HasValue || !importedFeature.FeatureFID.HasValue)
				{
					// Add error
					if (!importedFeature.FClassId.HasValue)
					{
						AddError(DataMatchingError.ValueIsNull(importedFeature.Feature.Attributes["F_CLASS_ID"], importedFeature.Feature));
					}
					if (!importedFeature.FeatureFID.HasValue)
					{
						AddError(DataMatchingError.ValueIsNull(importedFeature.Feature.Attributes["FID_FEATURE"], importedFeature.Feature));
					}
				}
				else
				{
					long fcId = importedFeature.FClassId.Value;
					// A class ID unknown to the import connection gives null, which is reported as
					// an invalid value.
					FeatureClass fc = importConnection.FeatureClasses[fcId];
					if (fc == null)
					{
						// Add error
						AddError(DataMatchingError.ValueIsInvalid(importedFeature.Feature.Attributes["F_CLASS_ID"], importedFeature.Feature));
					}
					else
					{
						// Get FID_Feature
						long fid = importedFeature.FeatureFID.Value;
						// Add the ImportedFeature to the HashMap
						importedFeatures.PutValue(fid, importedFeature);
						// Add FID to the HashMap
						featureFids.PutValue(fc, fid);
					}
				}
			}
			// Returning here leaves featuresToMatch as it was, because the field is assigned only
			// at the end of the method.
			if (displaySequence.IsCancelRequested())
			{
				return;
			}
			displaySequence.NextTask();
			// For example, four classes give a maximum of 8: each of the two loops below performs
			// one step per class.
			displaySequence.Maximum = featureFids.KeysCount * 2;
			// Update the maximum of the display sequence with the numbers of keys of featureFids
			// We'll perform a step for each key in the next loop; we'll perform another step after doing some work for each key
			// HashMap that maps the FID of a feature to the Feature
			HashMap<long, Feature> features = new HashMap<long, Feature>(Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance);
			// List of FeatureClasses.
			List<FeatureClass> fcList = new List<FeatureClass>(featureFids.Keys);
			// Traverse the FeatureClasses in fcList
			foreach (FeatureClass fc in fcList)
			{
				displaySequence.PerformStep();
				// Attribute tables go first, because loading their utility geometries can add
				// geometry classes and FIDs to featureFids. fcList is a copy of the keys taken
				// before this loop, so those additions affect neither loop over it.
				if (fc.IsAttributeTable)
				{
					ICollection<long> fids = featureFids[fc];
					// Loads the attribute rows into the shared FID cache. The returned array is
					// not needed, because later steps read the cache.
					GetFeatures(fc, fids, features);
					// Traverse the utilities that are defined for the TBConnection that belongs to the imported document
					foreach (Utility utility in importConnection.Utilities)
					{
						// Traverse the entities that are defined for this utility
						foreach (UtilityEntity utilityEntity in utility.Dictionary)
						{
							// The class is the attribute class of a utility entity. Its geometry
							// rows refer back to it through FID_ATTR, so the geometries of the
							// imported attribute rows are pulled in even when the import did not
							// list them.
							if (utilityEntity.AttrFeatureClassID == fc.ID)
							{
								// Imported feature is utility entity
								FeatureClass fcGeom = utilityEntity.GeomFeatureClass;
								// Store the newly found geometries here
								List<long> newFids = new List<long>();
								// The FID list is split into several parameterised IN conditions,
								// and each condition is queried separately.
								foreach (KeyValuePair<string, IList<DataParameter>> inCondition in fcGeom.Connection.BuildMultipleInConditionsEnumerable("FID_ATTR", fids, "fid", fcGeom.Attributes["FID_ATTR"]))
								{
									foreach (long geomFID in fcGeom.GetFeatureIDs(inCondition.Key, inCondition.Value))
									{
										if (featureFids.PutValue(fcGeom, geomFID))
										{
											// geomFID wasn't already in the collection
											newFids.Add(geomFID);
										}
									}
								}
								// Add new found geometries to map, so that they are imported into destination
								if (newFids.Count > 0)
								{
									// Get geometries
									foreach (Feature geometryWithoutSeg in GetFeatures(fcGeom, newFids.ToArray(), features))
									{
										// Each geometry found this way gets a new, unsaved
										// ImportedFeature with FID -1. Step three recognises such
										// rows by that FID, and SaveStateOfFeatures later inserts
										// them because their FID is negative.
										Feature impFeat = importConnection.FeatureClasses["WW_IMPORTED_FEATURE"].CreateFeature(-1);
										ImportedFeature impFeatureItem = new ImportedFeature(impFeat);
										impFeatureItem.FClassId = fcGeom.ID;
										impFeatureItem.FeatureFID = geometryWithoutSeg.FID;
										impFeatureItem.ImportFID = import.FID;
										// A geometry row without a shape is flagged Dummy. Step
										// four later excludes it if it matches an existing main
										// feature, or drops the flag if it turns out to be new.
										if (geometryWithoutSeg.Geometry == null)
										{
											impFeatureItem.DataMatchingState = DataMatchingState.Dummy;
										}
										// Keyed by the geometry's FID, so GetFeatureToMatch and
										// the loop below find this row like any other imported
										// row.
										importedFeatures.Add(geometryWithoutSeg.FID, impFeatureItem);
									}

								}
							}
						}
					}
					if (displaySequence.IsCancelRequested())
					{
						return;
					}
				}
			}

			// Get features non-attribute tables
			foreach (FeatureClass fc in fcList)
			{
				displaySequence.PerformStep();
				// Remaining classes are loaded here. FIDs already cached, such as geometries found
				// in the first loop, are served from the cache by GetFeatures and not queried
				// again.
				if (!fc.IsAttributeTable)
				{
					ICollection<long> fids = featureFids[fc];
					if (displaySequence.IsCancelRequested())
					{
						return;
					}
					GetFeatures(fc, fids, features);
				}
			}
			// Create FeaturesToMatch
			displaySequence.NextTask();
			// Third task: one step per class and FID pair, each turned into an IFeatureToMatch.
			displaySequence.Maximum = featureFids.ValuesCount;
			displaySequence.Status = Resources.AnalyzingImportedFeatures;
			// Create HashMap for caching
			List<IFeatureToMatch> featuresToMatch = new List<IFeatureToMatch>();
			HashMap<long, IFeatureToMatch> featuresToMatchCache = new HashMap<long, IFeatureToMatch>();
			foreach (KeyValuePair<FeatureClass, ICollection<long>> entry in featureFids)
			{
				FeatureClass fc = entry.Key;
				foreach (long fid in entry.Value)
				{
					// GetFeatureToMatch caches by FID, so a feature already built as the parent of
					// an earlier one is returned from the cache rather than built twice.
					IFeatureToMatch featureToMatch = GetFeatureToMatch(fc, fid, features, featuresToMatchCache, importedFeatures);
					if (importedFeatures.TryGetValue(fid, out ICollection<ImportedFeature> importedFeature))
					{
						foreach (ImportedFeature feature in importedFeature)
						{
							// Only rows created in the first loop carry FID -1. Their wrapper gets
							// GlobalConflictResolution None, and a Dummy row also marks the
							// wrapper as a dummy. The first such row ends the search in either
							// case.
							if (feature.FID == -1L)
							{
								featureToMatch.GlobalConflictResolution = AttributeComparison.None;
								if ((feature.DataMatchingState & DataMatchingState.Dummy) != DataMatchingState.Dummy)
								{
									break;
								}
								featureToMatch.IsDummyFeature = true;
								break;
							}
						}
					}
					featuresToMatch.Add(featureToMatch);
					displaySequence.PerformStep();
					if (displaySequence.IsCancelRequested())
					{
						return;
					}
				}

			}
			// Sorting groups features by class and orders them by FID, before matching and before
			// they are stored.
			featuresToMatch.Sort(new FeatureToMatchComparer());
			//match features
			displaySequence.NextTask();
			displaySequence.Maximum = featuresToMatch.Count;
			displaySequence.Status = Resources.MatchingFeatures;
			foreach (IFeatureToMatch featureToMatch in featuresToMatch)
			{
				// Each wrapper looks for its counterpart in the main document. A dummy that
				// matches an existing feature is excluded. A dummy found to be new loses its dummy
				// mark and is imported like any other new feature.
				featureToMatch.FindFeaturesInMainDocument(controller.DataObject.MainDocument.Connection);
				if (featureToMatch.IsDummyFeature)
				{
					if (!featureToMatch.IsNewFeature)
					{
						featureToMatch.IsExcluded = true;
					}
					else
					{
						featureToMatch.IsDummyFeature = false;
					}
				}

				displaySequence.PerformStep();
			}
			//match parent features
			displaySequence.NextTask();
			// This status text is set on the underlying display directly, not through the
			// sequence.
			statusDisplay.Status = Resources.MatchParentFeature;
			// Parent matching runs after every feature has been matched on its own, so the helper
			// sees the final match of each item.
			parentFeatureMatchHelper.FindParentFeatures(featuresToMatch, controller.DataObject.MainDocument.Connection);
			//finalize status display
			displaySequence.Status = Resources.Done;
			// Progress is shown as complete before the list is published to the field.
			displaySequence.Value = displaySequence.Maximum;

			//Store Features to match
			this.featuresToMatch = featuresToMatch;

		}

		/// <summary>
		/// Returns an <see cref="IFeatureToMatch"/> object for the specified feature class and FID.
		/// </summary>
		/// <param name="fc">The feature class of the feature.</param>
		/// <param name="fid">FID of the feature</param>
		/// <param name="featureCache">Can be used for caching.</param>
		/// <param name="featuresToMatchCache">Can be used for caching.</param>
		/// <param name="importedFeatures">The features that have been imported.</param>
		/// <returns>Never returns null.</returns>
		[NotNull]
		private IFeatureToMatch GetFeatureToMatch([NotNull] FeatureClass fc, long fid, [NotNull] HashMap<long, Feature> featureCache, [NotNull] HashMap<long, IFeatureToMatch> featuresToMatchCache, [NotNull] IDictionary<long, ICollection<ImportedFeature>> importedFeatures)
		{
			#region Cache

			// The cache is keyed by FID only, across all classes, so a feature reached again as a
			// parent, site or sibling reuses the object built first.
			if (featuresToMatchCache.TryGetValue(fid, out IFeatureToMatch retVal))
			{
				return retVal;
			}

			#endregion Cache

			//Get feature
			Feature feature = GetFeature(fc, fid, featureCache);
			// importedFeature stays null when no ImportedFeature row refers to this FID, as for a
			// feature reached only through a reference.
			importedFeatures.TryGetValue(fid, out ICollection<ImportedFeature> importedFeature);

			// A FID that cannot be loaded still gets an unmatchable entry. It is built on a new
			// in-memory feature that carries that FID, so references to it can still be resolved
			// to an object.
			if (feature == null)
			{
				retVal = new UnmatchableFeatureToMatch(fc.CreateFeature(fid), importedFeature, DataMatchingError.CanNotFindImportFeature(fc, fid));
				featuresToMatchCache.Add(fid, retVal);
				return retVal;
			}

			Utility wasteWaterUtilityForManholeMatching;
			Attribute directMatchingAttribute = GetKnownDirectMatchingAttribute(feature, out wasteWaterUtilityForManholeMatching);
			// A known attribute means the class is matched directly on it. A returned utility, set
			// only for line entities of the wastewater utility, selects segment matching instead
			// of simple matching.
			if (directMatchingAttribute != null)
			{
				if (wasteWaterUtilityForManholeMatching != null)
				{
					retVal = new SegmentFeatureToMatch(feature, directMatchingAttribute.Name, importedFeature, wasteWaterUtilityForManholeMatching, options);
				}
				else
				{
					retVal = new SimpleFeatureToMatch(feature, directMatchingAttribute.Name, importedFeature, options);
				}
				featuresToMatchCache.Put(fid, retVal);
				return retVal;
			}

			//Check if utility geometry feature
			foreach (Utility utility in fc.Connection.Utilities)
			{
				// Point and line classes of any utility on the connection are matched through
				// their attribute row. This branch is reached for wastewater geometry classes
				// because GetKnownDirectMatchingAttribute returns null for them.
				if (utility.LineFeatureClassID == fc.ID || utility.PointFeatureClassID == fc.ID)
				{
					//Match utility geometry feature
					retVal = GetUtilityGeometryFeatureToMatch(feature, featureCache, featuresToMatchCache, importedFeatures);
					featuresToMatchCache.Add(fid, retVal);
					return retVal;
				}
			}

			//Check if stord site...
			if ("WW_SITE_POINT".Equals(feature.FeatureClass.Name, StringComparison.InvariantCultureIgnoreCase) ||
				"WW_SITE_LINE".Equals(feature.FeatureClass.Name, StringComparison.InvariantCultureIgnoreCase) ||
				"WW_SITE_POLYGON".Equals(feature.FeatureClass.Name, StringComparison.InvariantCultureIgnoreCase))
			{
				// Site geometry rows are children of the WW_SITE row named by FID_SITE. The site's
				// wrapper is fetched or built first, recursively, and is passed to the child,
				// which is matched by that reference.
				FeatureClass wwSite = controller.DataObject.ImportDocument.Connection.FeatureClasses["WW_SITE"];
				long fid_site = feature.Attributes["FID_SITE"].ValueLong;
				IFeatureToMatch mainFeature = GetFeatureToMatch(wwSite, fid_site, featureCache, featuresToMatchCache, importedFeatures);
				retVal = new ChildFeatureToMatch(feature, "FID_SITE", importedFeature, mainFeature, options);
				featuresToMatchCache.Add(fid, retVal);
				return retVal;
			}

			//Check for NameNumber
			if (feature.Attributes.Contains("NAME_NUMBER"))
			{
				// Any other class that has a NAME_NUMBER attribute is still matched on it, but the
				// wrapper carries an error saying that the class was matched heuristically.
				retVal = new SimpleFeatureToMatch(feature, "NAME_NUMBER", importedFeature, options, DataMatchingError.MatchingUnknownFeatureClassHeuristically(fc));
				featuresToMatchCache.Add(fid, retVal);
				return retVal;
			}

			//Give up
			retVal = new UnmatchableFeatureToMatch(feature, importedFeature, DataMatchingError.CanNotMatchThisFeatureClass(fc));
			// Classes matching none of the rules above become unmatchable, with an error naming
			// the class.
			featuresToMatchCache.Add(fid, retVal);
			return retVal;
		}

		/// <summary>
		/// Returns the feature for the specified FID. Nulll if the feature doesn't exist in fc.
		/// </summary>
		/// <param name="fc"><see cref="FeatureClass"/> of the feature.</param>
		/// <param name="fid">FID of the feature.</param>
		/// <param name="featureCache">Can be used for caching.</param>
		/// <returns>May return null.</returns>
		private Feature GetFeature(FeatureClass fc, long fid, HashMap<long, Feature> featureCache)
		{
			// A missing feature is cached as null too, so later lookups of that FID return null
			// without querying again.
			if (!featureCache.TryGetValue(fid, out Feature retVal))
			{
				retVal = fc.GetFeature(fid);
				featureCache.Add(fid, retVal);
			}
			return retVal;
		}

		/// <summary>
		/// Returns an array with the features for the specified FIDs.
		/// </summary>
		/// <param name="fc"><see cref="FeatureClass"/> of the feature.</param>
		/// <param name="fids">FIDs of the feature, order of the result in not guaranteed to match order of fids..</param>
		/// <param name="featureCache">Can be used for caching.</param>
		/// <returns>Never returns null or an array with null items.</returns>
		private Feature[] GetFeatures(FeatureClass fc, ICollection<long> fids, HashMap<long, Feature> featureCache)
		{
			List<Feature> features = new List<Feature>();
			List<long> missingFids = new List<long>();
			//Check cache and collect missing Fids
			foreach (long fid in fids)
			{
				// Cache hits are used as they are, and all misses are fetched in a single
				// GetFeatures call. The cache is keyed by FID alone, so a hit may come from any
				// class.
				if (featureCache.TryGetValue(fid, out Feature cachedFeature))
				{
					features.Add(cachedFeature);
				}
				else
				{
					missingFids.Add(fid);
				}
			}
			//Get missing features
			if (missingFids.Count > 0)
			{
				// FIDs the query does not return are simply absent, so the result can be shorter
				// than fids. For example, fids {1, 2, 3} with 1 cached and 3 missing from the
				// database give two features.
				foreach (Feature queryedFeature in fc.GetFeatures(true, missingFids))
				{
					features.Add(queryedFeature);
					// Each queried feature is stored under its own FID, so later GetFeature or
					// GetFeatures calls find it without a query.
					featureCache.Add(queryedFeature.FID, queryedFeature);
				}
			}
			return features.ToArray();
		}

		/// <summary>
		/// Returns the known direct matching attribute for the specified Feature or null if unknown.
		/// </summary>
		/// <param name="feature">Feature to match.</param>
		/// <param name="utilityForManholeMatching">Waste water utility or null.</param>
		private Attribute GetKnownDirectMatchingAttribute(Feature feature, out Utility utilityForManholeMatching)
		{
			//Get some dependencies
			FeatureClass fc = feature.FeatureClass;
			string featureClassName = fc.Name;

			//Matching on NameNumber1
			//Der Schacht ist in jeder Verwaltung eindeutig. Ein Schacht ist eindeutig über seinen Nachbarhaltungen.
			if (featureClassName.Equals("WW_COALESCENCE_SEP") || featureClassName.Equals("WW_ACC_BASIN") || featureClassName.Equals("WW_EMULSION_SPLIT") || featureClassName.Equals("WW_GREASE_TRAP") || featureClassName.Equals("WW_GRIT_CHAMBER") || featureClassName.Equals("WW_MISC_PLANT") || featureClassName.Equals("WW_NEUTRALIZER") || featureClassName.Equals("WW_OIL_WATER_SEP") || featureClassName.Equals("WW_STARCH"))
			{
				// These nine plant classes match on NAME_NUMBER_1 rather than NAME_NUMBER. Class
				// names in this method are compared case-sensitively.
				utilityForManholeMatching = null;
				return feature.Attributes["NAME_NUMBER_1"];
			}

			//Matching on NameNumber
			Utility wasteWaterUtility = GetWasteWaterUtilityModel(fc.Connection);
			if (wasteWaterUtility != null)
			{
				// The loop returns at the first entity that uses fc as its geometry class or its
				// attribute class. Classes unrelated to the utility fall through to the default
				// list.
				foreach (UtilityEntity entity in wasteWaterUtility.Dictionary)
				{
					// Geometry classes have no direct attribute. Returning null makes
					// GetFeatureToMatch go on to utility geometry matching.
					if (entity.GeomFeatureClassID == fc.ID)
					{
						//Manhole
						utilityForManholeMatching = null;
						return null;
					}
					else if (entity.AttrFeatureClassID == fc.ID)
					{
						//Pipe
						utilityForManholeMatching = entity.GeometryType == FeatureClassType.LineString ? wasteWaterUtility : null;
						// Attribute rows match on NAME_NUMBER. Line-string entities also return
						// the utility, so the caller builds a segment match for them.
						return feature.Attributes["NAME_NUMBER"];
					}
				}
			}

			//Default case
			utilityForManholeMatching = null;
			if (featureClassName.Equals("WW_SITE"))
			{
				return feature.Attributes["NAME_NUMBER"];
			}
			if (featureClassName.Equals("WW_DRAIN_AREA"))
			{
				return feature.Attributes["NAME_NUMBER"];
			}
			if (featureClassName.Equals("WW_OUTERFIELD"))
			{
				return feature.Attributes["NAME_NUMBER"];
			}
			if (featureClassName.Equals("WW_HYD_SECTION"))
			{
				return feature.Attributes["NAME_NUMBER"];
			}
			if (featureClassName.Equals("WW_HYD_PUMP"))
			{
				return feature.Attributes["NAME_NUMBER"];
			}
			if (featureClassName.Equals("WW_HYD_DISCHARGE"))
			{
				return feature.Attributes["NAME_NUMBER"];
			}
			if (featureClassName.Equals("WW_HYD_VALVE"))
			{
				return feature.Attributes["NAME_NUMBER"];
			}
			if (featureClassName.Equals("WW_HYD_MANHOLE"))
			{
				return feature.Attributes["NAME_NUMBER"];
			}
			if (featureClassName.Equals("WW_HYD_STORAGE_SITE"))
			{
				return feature.Attributes["NAME_NUMBER"];
			}
			if (featureClassName.Equals("WW_HYD_OUTFALL"))
			{
				return feature.Attributes["NAME_NUMBER"];
			}
			if (featureClassName.Equals("WW_HYD_FREE_OUTFALL"))
			{
				return feature.Attributes["NAME_NUMBER"];
			}
			if (featureClassName.Equals("WW_SUB_DRAIN_AREA"))
			{
				return feature.Attributes["NAME_NUMBER"];
			}
			if (featureClassName.Equals("WW_DRY_WEATHER"))
			{
				return feature.Attributes["NAME_NUMBER"];
			}
			if (featureClassName.Equals("WW_MEASURING_STATION"))
			{
				return feature.Attributes["NAME_NUMBER"];
			}
			if (featureClassName.Equals("WW_SOIL_CHARACTERISTIC"))
			{
				return feature.Attributes["NAME_NUMBER"];
			}
			//No known direct matching attribute
			return null;
		}

		/// <summary>
		/// Checks whether the <see cref="TBConnection"/> contains a WasteWater utility and returns it.
		/// </summary>
		/// <param name="connection">The connection that contains the new features.</param>
		/// <returns>May return null.</returns>
		private Utility GetWasteWaterUtilityModel(TBConnection connection)
		{

			// The topology named WW marks the wastewater utility. The first utility on that
			// topology is returned, and null is returned if the topology or such a utility is
			// missing.
			Topology wasteWaterTopology = connection.Topologies["WW"];
			if (wasteWaterTopology != null)
			{
				foreach (Utility utility in connection.Utilities)
				{
					if (utility.TopologyID == wasteWaterTopology.ID)
					{
						return utility;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Builds the wrapper for a utility geometry row. F_CLASS_ID_ATTR and FID_ATTR name its
		/// attribute row, whose wrapper becomes the parent. Line geometries also receive their
		/// soft-split siblings, meaning other rows of the same line class that point at the same
		/// attribute row.
		/// </summary>
		private IFeatureToMatch GetUtilityGeometryFeatureToMatch(Feature feature, HashMap<long, Feature> featureCache, HashMap<long, IFeatureToMatch> featuresToMatchCache, IDictionary<long, ICollection<ImportedFeature>> importedFeatures)
		{
			// Null when the geometry has no ImportedFeature row of its own, for example when it
			// was pulled in only as a sibling.
			importedFeatures.TryGetValue(feature.FID, out ICollection<ImportedFeature> importedFeature);

			//Check attributes
			Attribute f_class_id_attr = feature.Attributes["F_CLASS_ID_ATTR"];
			Attribute fid_attr = feature.Attributes["FID_ATTR"];
			// Both null references are reported together in one unmatchable entry. Nothing is
			// cached here, because the caller does that.
			if (f_class_id_attr.IsDBNull || fid_attr.IsDBNull)
			{
				List<DataMatchingError> errors = new List<DataMatchingError>();
				if (f_class_id_attr.IsDBNull)
				{
					errors.Add(DataMatchingError.ValueIsNull(f_class_id_attr, feature));
				}
				if (fid_attr.IsDBNull)
				{
					errors.Add(DataMatchingError.ValueIsNull(fid_attr, feature));
				}
				return new UnmatchableFeatureToMatch(feature, importedFeature, errors.ToArray());
			}

			//Get FeatureClass of the parent feature
			FeatureClass parentFeatureClass = feature.FeatureClass.Connection.FeatureClasses[f_class_id_attr.ValueLong];
			// A class ID that the connection does not know makes the geometry unmatchable, with an
			// invalid-value error on F_CLASS_ID_ATTR.
			if (parentFeatureClass == null)
			{
				return new UnmatchableFeatureToMatch(feature, importedFeature, DataMatchingError.ValueIsInvalid(f_class_id_attr, feature));
			}

			//Get parent feature
			IFeatureToMatch parentFeature = GetFeatureToMatch(parentFeatureClass, fid_attr.ValueLong, featureCache, featuresToMatchCache, importedFeatures);

			//Check if geometry isn't soft splitted
			if (feature.FeatureClass.Type != FeatureClassType.LineString)
			{
				// Only line geometries can be split into several rows. Points and other types get
				// a plain utility geometry wrapper.
				return new UtilityGeomFeatureToMatch(feature, importedFeature, parentFeature, options);
			}

			//Check if geometry is soft split...
			Feature parent = parentFeature.Feature;
			// The query returns every row of this line class whose FID_ATTR equals the parent's
			// FID, including this row itself.
			string whereClause = "FID_ATTR = :value";
			long[] fids = feature.FeatureClass.GetFeatureIDs(whereClause, new[] { new DataParameter("value", DbDataType.Int64, parent.FID, System.Data.ParameterDirection.Input) });
			Feature[] siblingFeatures = GetFeatures(feature.FeatureClass, fids, featureCache);
			// Finds this feature's position among the loaded siblings, so that it can be left out
			// of the list handed to the wrapper.
			int myIndex = -1;
			for (int i = 0; i < siblingFeatures.Length; i++)
			{
				if (siblingFeatures[i].FID == feature.FID)
				{
					myIndex = i;
					break;
				}
			}
			// The loaded siblings do not contain this feature, which gives an unmatchable entry
			// with an internal error.
			if (myIndex == -1)
			{
				// Shouldn't ever happen!
				return new UnmatchableFeatureToMatch(feature, importedFeature, DataMatchingError.InternalError());
			}
			// A single row means the feature is the only segment of its attribute row, so null is
			// passed as the sibling list.
			if (siblingFeatures.Length == 1)
			{
				//Not split soft splitted
				return new UtilityGeomFeatureWithSoftSplitToMatch(
				    feature,
				    null,
				    importedFeature,
				    parentFeature,
				    options
				);
			}
			else
			{
				//Soft splitted
				Feature[] siblings = new Feature[siblingFeatures.Length - 1];
				// The two loops copy every sibling except this one. For rows [5, 7, 9] with this
				// feature at index 1, they give [5] and then [9], that is [5, 9]. The order
				// follows GetFeatures, not FID.
				for (int i = 0; i < myIndex; i++)
				{
					siblings[i] = siblingFeatures[i];
				}
				for (int i = myIndex; i < siblings.Length; i++)
				{
					siblings[i] = siblingFeatures[i + 1];
				}
				return new UtilityGeomFeatureWithSoftSplitToMatch(
				    feature,
				    siblings,
				    importedFeature,
				    parentFeature,
				    options
				);
			}
		}

		#region Save state of features

		/// <summary>
		/// True only if every item reports that it is ready. An empty list yields true.
		/// </summary>
		public bool IsReadyToSaveState
		{
			get
			{
				foreach (IFeatureToMatch featureToMatch in featuresToMatch)
				{
					if (!featureToMatch.IsReadyToSaveState)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Writes each feature's matching result back to its ImportedFeature rows in the import
		/// database. The first time, it also saves parent matches and advances the import to
		/// MatchedFeatures. Returns false when cancelled and true when done.
		/// </summary>
		public bool SaveStateOfFeatures([CanBeNull] IStatusDisplay statusDisplay)
		{
			// Requires a list from a find or a load, and every item must be ready. Otherwise it
			// throws.
			if (featuresToMatch == null)
			{
				throw new InvalidOperationException();
			}
			if (statusDisplay == null)
			{
				statusDisplay = new DummyStatusDisplay();
			}
			if (!IsReadyToSaveState)
			{
				throw new InvalidOperationException();
			}

			// One step per feature. The extra step is covered when Value is set to Maximum at the
			// end.
			statusDisplay.Maximum = featuresToMatch.Count + 1;
			statusDisplay.Status = Resources.SavingStateOfImportFeatures;
			// The import document's map is held in a draw burst while the rows are written, and
			// the burst is released on every exit from the block.
			using (controller.DataObject.ImportDocument.Map.InitiateDrawBurst(false))
			{
				// Save state in import database
				// Traverse features to save state of

				foreach (IFeatureToMatch featureToMatch in featuresToMatch)
				{
					// Only items reporting IsInImport have their ImportedFeature rows rewritten.
					// Other items are only counted for progress.
					if (featureToMatch.IsInImport)
					{
						foreach (ImportedFeature importedFeature in featureToMatch.ImportedFeatures)
						{
							// The match details are cleared first and then filled in from the
							// current result, so FIDs left over from an earlier save do not
							// remain.
							importedFeature.FeatureFID = featureToMatch.Feature.FID;
							importedFeature.MatchingAttribute = featureToMatch.MatchingAttributeName;
							importedFeature.MatchedFID = null;
							importedFeature.ParentFID = null;
							importedFeature.MatchedParentFID = null;
							// Excluded: Excluding is set and New and Existing are cleared. New:
							// New is set and Excluding and Existing are cleared. Flags outside
							// these masks, such as Dummy or Done, keep their bits.
							if (featureToMatch.IsExcluded)
							{
								importedFeature.DataMatchingState = (importedFeature.DataMatchingState | DataMatchingState.Excluding) & (~(DataMatchingState.New | DataMatchingState.Existing));
							}
							else if (featureToMatch.IsNewFeature)
							{
								importedFeature.DataMatchingState = (importedFeature.DataMatchingState | DataMatchingState.New) & (~(DataMatchingState.Excluding | DataMatchingState.Existing));
							}
							else
							{
								// Matched to a main feature: Excluding and New are cleared first,
								// which makes the next test hold. Existing is then set, and
								// MatchedFID records the FID of the main feature.
								importedFeature.DataMatchingState &= (~(DataMatchingState.Excluding | DataMatchingState.New));
								if ((importedFeature.DataMatchingState & (DataMatchingState.New | DataMatchingState.Existing)) != (DataMatchingState.New | DataMatchingState.Existing))
								{
									//Prevent that a feature that was manually matched to an existing feature is marked as an existin feature by the automatic matching!
									importedFeature.DataMatchingState |= DataMatchingState.Existing;
								}
								importedFeature.MatchedFID = featureToMatch.MatchingFeature.FID;
							}
							// The Dummy bit is made to match IsDummyFeature in both directions.
							if (featureToMatch.IsDummyFeature)
							{
								importedFeature.DataMatchingState |= DataMatchingState.Dummy;
							}
							else
							{
								importedFeature.DataMatchingState &= ~DataMatchingState.Dummy;
							}
							if (featureToMatch.Parent != null)
							{
								importedFeature.ParentFID = featureToMatch.Parent.Feature.FID;
								// MatchedParentFID is stored only for a parent that is outside the
								// import and is neither excluded nor new. Such a parent has a
								// main-document match whose FID can be read.
								if (!featureToMatch.Parent.IsInImport && !featureToMatch.Parent.IsExcluded && !featureToMatch.Parent.IsNewFeature)
								{
									importedFeature.MatchedParentFID = featureToMatch.Parent.MatchingFeature.FID;

								}
							}
							// Resolved conflicts are written on every row of the group, whatever
							// state the feature ended in.
							importedFeature.ResolvedConflicts = featureToMatch.SaveResolvedConflicts();
							//Save changes
							if (importedFeature.FID < 0)
							{
								//Create
								importedFeature.Insert();
								// Rows created in FindFeaturesToMatch with FID -1 are inserted
								// here and added to the import's collection, so that
								// LoadStateOfFeatures reads them later.
								controller.DataObject.Import.ImportedFeatures.Add(importedFeature);
							}
							else
							{
								//Update
								importedFeature.Update();
							}
						}
					}
					// On cancel the method returns false. Rows already written keep their new
					// values, and StepsCompleted is not advanced.
					if (statusDisplay.IsCancelRequested())
					{
						return false;
					}
					//Update status
					statusDisplay.PerformStep();
					// Processes pending Windows Forms messages between features, so that the UI
					// can repaint and the cancel request can reach the status display.
					Application.DoEvents();
				}
				//Save changes
				if (controller.DataObject.Import.StepsCompleted < ImportSteps.MatchedFeatures)
				{
					// Parent matches are saved and the step advanced only while the import is
					// before MatchedFeatures. Saves made after that skip this block.
					parentFeatureMatchHelper.SaveParentFeatures(controller.DataObject.ImportDocument.Connection, statusDisplay);
					controller.DataObject.Import.StepsCompleted = ImportSteps.MatchedFeatures;
					controller.DataObject.Import.Update();
				}
			}
			// Assigns Import to itself, which runs the property's setter again with the updated
			// row.
			controller.DataObject.Import = controller.DataObject.Import;
			// The errors gathered during finding are dropped once the state has been stored.
			errors.Clear();
			statusDisplay.Value = statusDisplay.Maximum;
			return true;
		}

		/// <summary>
		/// Rebuilds featuresToMatch from rows written by SaveStateOfFeatures, without matching
		/// again. It needs StepsCompleted to be at least MatchedFeatures and throws otherwise.
		/// </summary>
		internal void LoadStateOfFeatures(IStatusDisplay statusDisplay)
		{
			Import import = controller.DataObject.Import;
			if (import.StepsCompleted < ImportSteps.MatchedFeatures)
			{
				throw new InvalidOperationException();
			}

			StatusDisplaySequence displaySequence = new StatusDisplaySequence(statusDisplay, 1, 3, 4, 5);
			//Load imported database
			displaySequence.NextTask();
			displaySequence.Status = Resources.LoadingImportedFeatures;
			TBConnection importConnection = controller.DataObject.ImportDocument.Connection;
			MultiHashMap<long, ImportedFeature, List<ImportedFeature>> importedFeatures = new MultiHashMap<long, ImportedFeature, List<ImportedFeature>>(EqualityComparers.Int64EqualityComparer.Instance, ContainerManipulators.CollectingListManipulator<ImportedFeature>.Instance);
			// Parent FIDs of the imported features
			Collections.Generic.HashSet<long> parentFids = new Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
			// Conflict reports for all imported rows are read in one call and grouped by the FID
			// of their ImportedFeature row. Two reports on row 12, for example, become {12:
			// [first, second]}.
			FeatureItemCollection<ReportImportConflict> reportImportConflicts = FeatureItem.Get<ReportImportConflict, FeatureItemCollection<ReportImportConflict>>(importConnection, "WW_REPORT_IMPORT_CONFLICT", "FID_IMPORTED_FEATURE", import.ImportedFeatures.GetFIDs());
			IEnumerable<IGrouping<long, ReportImportConflict>> parentedConflict = from ReportImportConflict f in reportImportConflicts group f by f.ImportedFeatureFID;
			Dictionary<long, List<ReportImportConflict>> importedConflicts = parentedConflict.ToDictionary(g => g.Key, g => new List<ReportImportConflict>(g));
			// Convert to HashMap for faster lookup
			foreach (ImportedFeature importedFeature in import.ImportedFeatures)
			{
				// Get FClassID and FID_Feature
				if (importedFeature.FClassId.HasValue && importedFeature.FeatureFID.HasValue)
				{
					long fcId = importedFeature.FClassId.Value;
					FeatureClass fc = importConnection.FeatureClasses[fcId];
					// Rows without a class or FID, or with an unknown class, are skipped here
					// without an error, unlike in FindFeaturesToMatch.
					if (fc != null)
					{
						// Add the ImportedFeature to the HashMap
						importedFeatures.PutValue(importedFeature.FeatureFID.Value, importedFeature);
						// Every parent FID is noted for now. Those that belong to imported
						// features are removed again in the next loop.
						if (importedFeature.ParentFID.HasValue)
						{
							parentFids.Put(importedFeature.ParentFID.Value);
						}
					}
				}
			}

			//Get FeatureClasses and FIDs
			MultiHashMap<FeatureClass, long, Collections.Generic.HashSet<long>> feature_Classes_and_Fids = new MultiHashMap<FeatureClass, long, Collections.Generic.HashSet<long>>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance, ContainerManipulators.HashSetManipulator<long>.Instance, EqualityComparers.Int64EqualityComparer.Instance);
			// Every group of rows shares one feature FID, the key of the map. That FID is filed
			// under the group's class, and removing it from parentFids leaves only parents that
			// have no rows of their own.
			foreach (ICollection<ImportedFeature> importedGroup in importedFeatures.Values)
			{
				long fclass_id = importedGroup.GetFClassId();
				FeatureClass fc = importConnection.FeatureClasses[fclass_id];
				long fid = importedGroup.GetFeatureFID();
				feature_Classes_and_Fids.PutValue(fc, fid);
				parentFids.Remove(fid);
			}
			if (displaySequence.IsCancelRequested())
			{
				return;
			}
			if (parentFids.Count > 0)
			{
				// Parents outside the import have only a FID, so their class is looked up in
				// TB_UFID in chunks of IN conditions. FIDs whose class is unknown are dropped.
				foreach (KeyValuePair<string, IList<DataParameter>> inCondition in importConnection.BuildMultipleInConditionsEnumerable(DbDataType.Int64, parentFids, "TB_UFID", "FID"))
				{
					using (Command command = new Command(string.Format(CultureInfo.InvariantCulture, "SELECT fid, f_class_id FROM tb_ufid WHERE {0}", inCondition.Key), importConnection))
					{
						command.Parameters.AddRange(inCondition.Value);
						//Execute query and process result
						using (DataReader reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								if (displaySequence.IsCancelRequested())
								{
									return;
								}
								long fid = reader.GetInt64(0);
								long fclass_id = reader.GetInt64(1);
								FeatureClass fc = importConnection.FeatureClasses[fclass_id];
								if (fc != null)
								{
									feature_Classes_and_Fids.PutValue(fc, fid);
								}
							}
						}
					}
				}
			}
			if (displaySequence.IsCancelRequested())
			{
				return;
			}
			//Load features
			displaySequence.NextTask();
			// Second task: one step per class, each class loaded with a single GetFeatures call.
			displaySequence.Maximum = feature_Classes_and_Fids.KeysCount;
			HashMap<long, Feature> features = new HashMap<long, Feature>(EqualityComparers.Int64EqualityComparer.Instance);
			foreach (KeyValuePair<FeatureClass, ICollection<long>> entry in feature_Classes_and_Fids)
			{
				FeatureClass fc = entry.Key;
				ICollection<long> fids = entry.Value;
				// Features are stored under their FID in one map shared by all classes, the same
				// keying that CreateFeatureToMatch and GetFeatures use.
				foreach (Feature feature in fc.GetFeatures(true, fids))
				{
					long fid = feature.FID;
					features.Add(fid, feature);
				}
				if (displaySequence.IsCancelRequested())
				{
					return;
				}
				displaySequence.PerformStep();
			}
			// The map is emptied here and reused below for the matched features of the main
			// document.
			feature_Classes_and_Fids.Clear();

			//load matched features
			displaySequence.NextTask();
			displaySequence.Status = Resources.LoadingImportedFeatures;
			Collections.Generic.HashSet<long> matchedFids = new Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
			// Both the matched FID and the matched parent FID of every group are collected, so
			// parents matched to existing main features are loaded too.
			foreach (ICollection<ImportedFeature> importedGroup in importedFeatures.Values)
			{
				if (importedGroup.GetMatchedFID().HasValue)
				{
					matchedFids.Put(importedGroup.GetMatchedFID().Value);
				}
				if (importedGroup.GetMatchedParentFID().HasValue)
				{
					matchedFids.Put(importedGroup.GetMatchedParentFID().Value);
				}
			}

			TBConnection mainConnection = controller.DataObject.MainDocument.Connection;
			if (matchedFids.Count > 0)
			{
				// The class of each matched FID is looked up in the main document's TB_UFID, since
				// the matched features live there. The IN conditions themselves are built by the
				// import connection.
				foreach (KeyValuePair<string, IList<DataParameter>> inCondition in importConnection.BuildMultipleInConditionsEnumerable(DbDataType.Int64, matchedFids, "TB_UFID", "FID"))
				{
					using (Command command = new Command(string.Format(CultureInfo.InvariantCulture, "SELECT fid, f_class_id FROM tb_ufid WHERE {0}", inCondition.Key), mainConnection))
					{
						command.Parameters.AddRange(inCondition.Value);
						//Execute query and process result
						using (DataReader reader = command.ExecuteReader())
						{
							while (reader.Read())
							{
								if (displaySequence.IsCancelRequested())
								{
									return;
								}
								long fid = reader.GetInt64(0);
								long fclass_id = reader.GetInt64(1);
								FeatureClass fc = mainConnection.FeatureClasses[fclass_id];
								if (fc != null)
								{
									feature_Classes_and_Fids.PutValue(fc, fid);
								}
							}
						}
					}
				}
			}

			if (displaySequence.IsCancelRequested())
			{
				return;
			}
			//Load matched features
			displaySequence.Maximum = feature_Classes_and_Fids.KeysCount;
			// Matched main features are cached by FID, separately from the import features,
			// because both documents may use the same FID numbers.
			HashMap<long, Feature> matchedFeatures = new HashMap<long, Feature>(EqualityComparers.Int64EqualityComparer.Instance);
			foreach (KeyValuePair<FeatureClass, ICollection<long>> entry in feature_Classes_and_Fids)
			{
				FeatureClass fc = entry.Key;
				ICollection<long> fids = entry.Value;
				foreach (Feature feature in fc.GetFeatures(true, fids))
				{
					long fid = feature.FID;
					matchedFeatures.Add(fid, feature);
				}
				if (displaySequence.IsCancelRequested())
				{
					return;
				}
				displaySequence.PerformStep();
			}

			//Load FeatureToMatch objects
			if (displaySequence.IsCancelRequested())
			{
				return;
			}
			// The capacity is the number of row groups; one wrapper is added for each group.
			List<IFeatureToMatch> loadedFeaturesToMatch = new List<IFeatureToMatch>(importedFeatures.Count);
			HashMap<long, IFeatureToMatch> loadedFeaturesToMatchCache = new HashMap<long, IFeatureToMatch>(EqualityComparers.Int64EqualityComparer.Instance);
			foreach (ICollection<ImportedFeature> imported in importedFeatures.Values)
			{
				// Groups are converted in map order. CreateFeatureToMatch recurses into parents
				// and caches by FID, so a parent built early is returned from the cache when its
				// own group is reached. Parents without rows are cached but never added to this
				// list.
				loadedFeaturesToMatch.Add(CreateFeatureToMatch(imported, importedFeatures, features, matchedFeatures, loadedFeaturesToMatchCache, controller.DataObject.ImportDocument.Connection, importedConflicts));
			}
			// Sort FeaturesToMatch by Feature class name
			loadedFeaturesToMatch.Sort(new FeatureToMatchComparer());

			//Load parent nodes
			displaySequence.NextTask();
			displaySequence.Status = Resources.LoadParentFeatures;
			// Parent matches are restored from the import document after all wrappers exist and
			// the list has been sorted.
			parentFeatureMatchHelper.LoadParentFeatures(loadedFeaturesToMatch, controller.DataObject.ImportDocument.Connection);

			//Store loaded features
			displaySequence.Value = displaySequence.Maximum;
			// The list is assigned only here, so a cancelled load keeps the previous list.
			featuresToMatch = loadedFeaturesToMatch;
		}

		/// <summary>
		/// Turns one group of saved rows into a wrapper and restores its match target, its
		/// Excluding and Dummy flags and its resolved conflicts. If the feature or its matched
		/// feature cannot be loaded, the group becomes an excluded, unmatchable entry.
		/// </summary>
		[NotNull]
		private IFeatureToMatch CreateFeatureToMatch([NotNull] ICollection<ImportedFeature> imported, [NotNull] IDictionary<long, ICollection<ImportedFeature>> importedFeatures, [NotNull] HashMap<long, Feature> features, [NotNull] HashMap<long, Feature> matchedFeatures, [NotNull] HashMap<long, IFeatureToMatch> featuresToMatch, [NotNull] TBConnection importConnection, [NotNull] Dictionary<long, List<ReportImportConflict>> reportImportedConflicts)
		{
			#region Cache

			long featureFid = imported.GetFeatureFID();
			List<long> fids = imported.GetFIDs();
			// The cache is keyed by feature FID and shared across the whole load, including
			// recursive calls for parents.
			if (featuresToMatch.TryGetValue(featureFid, out IFeatureToMatch retVal))
			{
				return retVal;
			}
			#endregion Cache

			//Get feature
			if (!features.TryGetValue(featureFid, out Feature feature))
			{
				// The feature is missing from the import document. A placeholder carrying the
				// saved FID is built and excluded, and it keeps its Dummy flag and resolved
				// conflicts.
				FeatureClass fc = importConnection.FeatureClasses[imported.GetFClassId()];
				feature = fc.CreateFeature(featureFid);
				UnmatchableFeatureToMatch unmatchable = new UnmatchableFeatureToMatch(feature, imported, (Feature)null, DataMatchingError.CanNotFindImportFeature(fc, featureFid));
				unmatchable.IsExcluded = true;
				if ((imported.GetDataMatchingState() & DataMatchingState.Dummy) == DataMatchingState.Dummy)
				{
					unmatchable.IsDummyFeature = true;
				}
				unmatchable.TryLoadResolvedConflicts(imported.GetResolvedConflicts());
				featuresToMatch.Add(featureFid, unmatchable);
				return unmatchable;
			}

			//Get main feature
			//and check if we need to match...
			Feature matchedFeature;
			// A saved Existing state needs a stored MatchedFID; reading Value of an empty one
			// throws. If that main feature did not load, the group is excluded as unmatchable.
			if ((imported.GetDataMatchingState() & DataMatchingState.Existing) == DataMatchingState.Existing ||
				(imported.GetDataMatchingState() & DataMatchingState.Existing) == DataMatchingState.Existing)
			{
				if (!matchedFeatures.TryGetValue(imported.GetMatchedFID().Value, out matchedFeature))
				{
					UnmatchableFeatureToMatch unmatchable = new UnmatchableFeatureToMatch(feature, imported, (Feature)null, DataMatchingError.CanNotLoadMainFeature(imported.GetMatchedFID().Value));
					unmatchable.IsExcluded = true;
					if ((imported.GetDataMatchingState() & DataMatchingState.Dummy) == DataMatchingState.Dummy)
					{
						unmatchable.IsDummyFeature = true;
					}
					unmatchable.TryLoadResolvedConflicts(imported.GetResolvedConflicts());
					featuresToMatch.Add(featureFid, unmatchable);
					return unmatchable;
				}
			}
			else
			{
				matchedFeature = null;
			}

			// Conflict reports are collected from every row of the group, not from one row only.
			List<ReportImportConflict> resolvedConflicts = new List<ReportImportConflict>();
			foreach (long fid in fids)
			{
				if (reportImportedConflicts.TryGetValue(fid, out List<ReportImportConflict> confilcts))
				{
					resolvedConflicts.AddRange(confilcts);
				}
			}

			//Check if we can parent this to a feature that's in the import
			if (!imported.GetParentFID().HasValue)
			{
				//No we can't...
				Utility wasteWaterUtilityForManholeMatching;
				// Without a parent, the wrapper type depends on the class's known direct attribute
				// and on the utility returned with it.
				Attribute knownDirectMatchingAttribute = GetKnownDirectMatchingAttribute(feature, out wasteWaterUtilityForManholeMatching);
				SimpleFeatureToMatch featureToMatch;
				// Segment matching is used only when a utility came back and the saved attribute
				// equals the known one; otherwise simple matching is used. A non-null utility
				// comes only with a non-null attribute, so Name is read only when it exists.
				if (wasteWaterUtilityForManholeMatching == null || !EqualityComparers.StringEqualityComparer.Instance.Equals(imported.GetMatchingAttribute(), knownDirectMatchingAttribute.Name))
				{
					featureToMatch = new SimpleFeatureToMatch(feature, imported.GetMatchingAttribute(), imported, matchedFeature, resolvedConflicts, options);
				}
				else
				{
					featureToMatch = new SegmentFeatureToMatch(feature, imported.GetMatchingAttribute(), imported, matchedFeature, wasteWaterUtilityForManholeMatching, resolvedConflicts, options);
				}
				// Excluding is restored from the saved flags. A Dummy flag only ever sets the mark
				// and never clears it.
				featureToMatch.IsExcluded = (imported.GetDataMatchingState() & DataMatchingState.Excluding) == DataMatchingState.Excluding;
				if ((imported.GetDataMatchingState() & DataMatchingState.Dummy) == DataMatchingState.Dummy)
				{
					featureToMatch.IsDummyFeature = true;
				}
				featureToMatch.TryLoadResolvedConflicts(imported.GetResolvedConflicts());
				featuresToMatch.Add(featureFid, featureToMatch);
				return featureToMatch;
			}

			//Check if FeatureToMatch for the parent exists yet
			if (!featuresToMatch.TryGetValue(imported.GetParentFID().Value, out IFeatureToMatch parent))
			{
				// A parent with rows of its own is built recursively, and that call caches it. Any
				// other parent is built from the loaded features and cached here under the parent
				// FID.
				if (importedFeatures.TryGetValue(imported.GetParentFID().Value, out ICollection<ImportedFeature> parentImport))
				{
					parent = CreateFeatureToMatch(parentImport, importedFeatures, features, matchedFeatures, featuresToMatch, importConnection, reportImportedConflicts);
				}
				else
				{
					parent = CreateParentFeatureNotInImport(imported, features, matchedFeatures, importConnection);
					featuresToMatch.Add(imported.GetParentFID().Value, parent);
				}
			}

			// These flags decide between point geometry, line geometry and child matching for a
			// feature that has a parent.
			bool isUtilityGeometry = false;
			bool isLine = false;
			// A line-class match stops the search. A point-class match only sets the flag and
			// continues, so a later line-class match still sets isLine.
			foreach (Utility utility in importConnection.Utilities)
			{
				if (utility.PointFeatureClassID == feature.FeatureClass.ID)
				{
					isUtilityGeometry = true;
				}
				else if (utility.LineFeatureClassID == feature.FeatureClass.ID)
				{
					isUtilityGeometry = true;
					isLine = true;
					break;
				}
			}

			ChildFeatureToMatch result;
			if (isUtilityGeometry)
			{
				if (!isLine)
				{
					//Point geometry
					result = new UtilityGeomFeatureToMatch(
					    feature,
					    imported,
					    matchedFeature,
					    parent,
					    resolvedConflicts,
					    options
					);
				}
				else
				{
					//Check if the line feature really is soft split
					Feature parentFeature = parent.Feature;
					// Same sibling query as in GetUtilityGeometryFeatureToMatch: every row of this
					// line class whose FID_ATTR equals the parent's FID.
					long[] geoms = feature.FeatureClass.GetFeatureIDs("FID_ATTR = :value", new[] { new DataParameter("value", DbDataType.Int64, parentFeature.FID, System.Data.ParameterDirection.Input) });
					Feature[] splitGeomFeatures = GetFeatures(feature.FeatureClass, geoms, features);
					int myIndex = -1;
					for (int i = 0; i < splitGeomFeatures.Length; i++)
					{
						if (splitGeomFeatures[i].FID == feature.FID)
						{
							myIndex = i;
							break;
						}
					}
					// This feature is not among the loaded siblings, which gives an unmatchable
					// entry with an internal error. It keeps the saved Excluding flag and is not
					// forced into exclusion.
					if (myIndex == -1)
					{
						// Shouldn't ever happen!
						UnmatchableFeatureToMatch unmatchable = new UnmatchableFeatureToMatch(feature, imported, matchedFeature, DataMatchingError.InternalError());
						unmatchable.IsExcluded = (imported.GetDataMatchingState() & DataMatchingState.Excluding) == DataMatchingState.Excluding;
						if ((imported.GetDataMatchingState() & DataMatchingState.Dummy) == DataMatchingState.Dummy)
						{
							unmatchable.IsDummyFeature = true;
						}
						unmatchable.TryLoadResolvedConflicts(imported.GetResolvedConflicts());
						featuresToMatch.Add(featureFid, unmatchable);
						return unmatchable;
					}
					// A single row means no split, so null is passed as the sibling list.
					if (splitGeomFeatures.Length == 1)
					{
						//Not soft split
						result = new UtilityGeomFeatureWithSoftSplitToMatch(
						    feature,
						    null,
						    imported,
						    matchedFeature,
						    parent,
						    resolvedConflicts,
						    options
						);
					}
					else
					{
						//Soft split
						Feature[] splitGeomFeaturesFIDs = new Feature[splitGeomFeatures.Length - 1];
						// Leaves this feature out of its siblings, the same way as the copy in
						// GetUtilityGeometryFeatureToMatch.
						for (int i = 0; i < myIndex; i++)
						{
							splitGeomFeaturesFIDs[i] = splitGeomFeatures[i];
						}
						for (int i = myIndex; i < splitGeomFeaturesFIDs.Length; i++)
						{
							splitGeomFeaturesFIDs[i] = splitGeomFeatures[i + 1];
						}
						result = new UtilityGeomFeatureWithSoftSplitToMatch(
						    feature,
						    splitGeomFeaturesFIDs,
						    imported,
						    matchedFeature,
						    parent,
						    resolvedConflicts,
						    options
						);
					}
				}
			}
			else
			{
				//Name number
				result = new ChildFeatureToMatch(
				    feature,
				    imported.GetMatchingAttribute(),
				    imported,
				    matchedFeature,
				    parent,
				    resolvedConflicts,
				    options
				);
			}
			// Excluding, Dummy and resolved conflicts are restored from the saved state for every
			// kind of child wrapper.
			result.IsExcluded = (imported.GetDataMatchingState() & DataMatchingState.Excluding) == DataMatchingState.Excluding;
			if ((imported.GetDataMatchingState() & DataMatchingState.Dummy) == DataMatchingState.Dummy)
			{
				result.IsDummyFeature = true;
			}
			result.TryLoadResolvedConflicts(imported.GetResolvedConflicts());
			// A parent that has errors gives its child an error as well, so the problem also shows
			// on the child.
			if (parent.HasErrors)
			{
				result.AddError(DataMatchingError.ErrorWhileMatchingParentFeature());
			}
			featuresToMatch.Add(featureFid, result);
			return result;
		}

		/// <summary>
		/// Builds the wrapper for a parent that has no ImportedFeature rows, using the ParentFID
		/// and MatchedParentFID stored on the child's rows.
		/// </summary>
		[NotNull]
		private IFeatureToMatch CreateParentFeatureNotInImport([NotNull] ICollection<ImportedFeature> imported, [NotNull] HashMap<long, Feature> features, [NotNull] HashMap<long, Feature> matchedFeatures, [NotNull] TBConnection importConnection)
		{
			long parentFID = imported.GetParentFID().Value;
			if (!features.TryGetValue(parentFID, out Feature feature))
			{
				// The placeholder takes the child's class ID, because the parent's own class is
				// not stored on the child's rows.
				FeatureClass fc = importConnection.FeatureClasses[imported.GetFClassId()];
				feature = fc.CreateFeature(parentFID);
				UnmatchableFeatureToMatch noParent = new UnmatchableFeatureToMatch(feature, null, (Feature)null, DataMatchingError.CanNotFindImportFeature(fc, parentFID));
				noParent.IsExcluded = true;
				return noParent;
			}
			else
			{
				Feature matchedFeature;
				//Check if it was matched
				if (imported.GetMatchedParentFID().HasValue)
				{
					// A stored matched parent FID whose main feature did not load makes the parent
					// an excluded, unmatchable entry without rows.
					if (!matchedFeatures.TryGetValue(imported.GetMatchedParentFID().Value, out matchedFeature))
					{
						UnmatchableFeatureToMatch unmatchable = new UnmatchableFeatureToMatch(feature, null, (Feature)null, DataMatchingError.CanNotLoadMainFeature(imported.GetMatchedParentFID().Value));
						unmatchable.IsExcluded = true;
						return unmatchable;
					}
				}
				else
				{
					//Not matched
					matchedFeature = null;
				}
				// The parent was found and is either unmatched or matched to a loaded main
				// feature. It gets a simple wrapper keyed on its primary key attribute, with no
				// ImportedFeature rows and no conflicts.
				return new SimpleFeatureToMatch(feature, feature.Attributes.PrimaryKey.Name, null, matchedFeature, null, options);
			}
		}
		#endregion Save state of features

		#region Import features into main document

		/// <summary>
		/// Copies features into the main document in dependency order, assigns FIDs, updates the
		/// ImportedFeature rows and copies feature document rows, all inside one transaction per
		/// connection. additionalFeatures lists extra FIDs per class, such as the result of
		/// FindAdditionalFeaturesToImport.
		/// </summary>
		public void ImportFeaturesIntoMainDocument([CanBeNull] IStatusDisplay status, [NotNull] IDictionary<FeatureClass, ICollection<long>> additionalFeatures)
		{
			if (featuresToMatch == null)
			{
				throw new InvalidOperationException();
			}
			if (status == null)
			{
				status = new DummyStatusDisplay();
			}
			// Counts new, non-excluded features, so that exactly that many FIDs are reserved
			// below.
			int numberOfNewFeatures = 0;
			// Create an order in which the features need to be imported.
			// There needs to be an order in which the features can be imported
			// so that the next feature's has references to features that were
			// created by the prior import of a feature.
			Graph<IFeatureToMatch> dependencyGraph = new Graph<IFeatureToMatch>();
			HashMap<long, Node<IFeatureToMatch>> fid2node = new HashMap<long, Node<IFeatureToMatch>>(EqualityComparers.Int64EqualityComparer.Instance);
			foreach (IFeatureToMatch featureToMatch in featuresToMatch)
			{
				// Every item must be ready before anything is ordered or written; otherwise the
				// method throws.
				if (!featureToMatch.IsReadyToImport)
				{
					throw new InvalidOperationException();
				}
				// Every item gets a node, but only non-excluded items are indexed by FID. Excluded
				// nodes therefore never get edges and are released in the first ordering round.
				Node<IFeatureToMatch> node = dependencyGraph.AddNode(featureToMatch);
				if (!featureToMatch.IsExcluded)
				{
					fid2node.Add(featureToMatch.Feature.FID, node);
					if (featureToMatch.IsNewFeature)
					{
						numberOfNewFeatures++;
					}
				}
			}
			foreach (IFeatureToMatch featureToMatch in featuresToMatch)
			{
				if (status.IsCancelRequested())
				{
					return;
				}
				// Each dependency pairs a child with a parent. An edge is added only when both are
				// non-excluded items of this list.
				foreach (KeyValuePair<IFeatureToMatch, IFeatureToMatch> dependency in featureToMatch.CalculateDependencies())
				{
					IFeatureToMatch child = dependency.Key;
					IFeatureToMatch parent = dependency.Value;
					if (fid2node.TryGetValue(child.Feature.FID, out Node<IFeatureToMatch> childNode) && fid2node.TryGetValue(parent.Feature.FID, out Node<IFeatureToMatch> parentNode))
					{
						dependencyGraph.AddEdge(childNode, parentNode);
					}
				}
			}
			foreach (Utility utility in controller.DataObject.ImportDocument.Connection.Utilities)
			{
				if (status.IsCancelRequested())
				{
					return;
				}
				// One node with a null payload is added per utility. Edges run from each
				// point-geometry node to it and from it to each line-geometry node, so one node
				// links the two groups instead of one edge per pair.
				Node<IFeatureToMatch> dummyDepNode = dependencyGraph.AddNode(null);
				// This forces a utility geometry to be always imported into the
				// destination after the connected utility geommetry;
				foreach (IFeatureToMatch featureToMatch in featuresToMatch)
				{
					if (fid2node.TryGetValue(featureToMatch.Feature.FID, out Node<IFeatureToMatch> featureNode))
					{
						FeatureClass featureWithTopologyFC = featureToMatch.Feature.FeatureClass;
						if (featureWithTopologyFC.Equals(utility.PointFeatureClass))
						{
							dependencyGraph.AddEdge(featureNode, dummyDepNode);
						}
						else if (featureWithTopologyFC.Equals(utility.LineFeatureClass))
						{
							dependencyGraph.AddEdge(dummyDepNode, featureNode);
						}
					}
				}
			}

			// Reorder import so that dependencies are met
			Func<Node<IFeatureToMatch>, long> getFcId =
			    node =>
				{
					// Nodes with a null payload, the utility nodes, get -1 and sort before every
					// real class ID.
					return node.Payload == null || node.Payload.Feature == null ? -1 : node.Payload.Feature.FeatureClass.ID;
				};
			List<Node<IFeatureToMatch>> nodesInOrder = new List<Node<IFeatureToMatch>>(dependencyGraph.Nodes);
			nodesInOrder.Sort((x, y) => getFcId(x).CompareTo(getFcId(y)));
			// Nodes are keyed by their position in the class-sorted list. Within each round they
			// are visited in key order.
			AVLTree<long, Node<IFeatureToMatch>> cmpAllEdges = new AVLTree<long, Node<IFeatureToMatch>>(Comparers.Int64Comparer.Instance);
			for (int i = 0; i < nodesInOrder.Count; i++)
			{
				cmpAllEdges.Add(i, nodesInOrder[i]);
			}
			List<IFeatureToMatch> orderedFeaturesToImport = new List<IFeatureToMatch>(featuresToMatch.Count);
			// Each round takes every node that no remaining edge ends at, appends its payload and
			// removes the node with its edges. That removal can free nodes later in the same round
			// or in the next round.
			while (cmpAllEdges.Count != 0)
			{
				// Get nodes with no outgoing edges
				List<long> nodesToBeRemoved = new List<long>();
				foreach (KeyValuePair<long, Node<IFeatureToMatch>> pair in cmpAllEdges)
				{
					Node<IFeatureToMatch> node = pair.Value;
					bool isNodeProcessable = false;
					foreach (Edge<IFeatureToMatch> edge in node.Edges)
					{
						if (ReferenceEquals(node, edge.EndNode))
						{
							// node has outgoing edge so it can't be processed yet, all dependencies aren't met yet!
							isNodeProcessable = true;
							break;
						}
					}
					if (!isNodeProcessable)
					{
						if (node.Payload != null)
						{
							orderedFeaturesToImport.Add(node.Payload);
						}

						// Schedule for removal
						nodesToBeRemoved.Add(pair.Key);
						// Remove node from graph
						dependencyGraph.RemoveNodeWithEdges(node);
					}
				}

				// Check if there were any orderable nodes, otherwise fail
				if (nodesToBeRemoved.Count == 0)
				{
					// A round that takes nothing means every remaining node is the end of some
					// edge, that is, the remaining edges form a cycle, so the method throws.
					throw new InvalidOperationException();
				}

				// Finalize this round of ordering nodes by removing processed nodes
				foreach (long key in nodesToBeRemoved)
				{
					// Keys are removed only after the loop, because the tree is being enumerated
					// during the round.
					cmpAllEdges.Remove(key);
				}
			}
			HashMap<long, long> oldFid2newFid = new HashMap<long, long>(EqualityComparers.Int64EqualityComparer.Instance);
			// The helper seeds the old-to-new FID map first. New features and additional features
			// are then given FIDs reserved from the main connection.
			parentFeatureMatchHelper.MapFeaturesForImportOfParentFeature(oldFid2newFid);
			using (FidGetter fidGetter = FidGetter.Create(controller.DataObject.MainDocument.Connection))
			{
				if (numberOfNewFeatures != 0)
				{
					// For example, three new features reserve three FIDs, handed out by NextFid in
					// import order.
					fidGetter.ReserveFids(numberOfNewFeatures);
					foreach (IFeatureToMatch featureToMatch in orderedFeaturesToImport)
					{
						if (!featureToMatch.IsExcluded && featureToMatch.IsNewFeature)
						{
							// Only new, non-excluded features get a new FID. Matched and excluded
							// features are not added to the map.
							oldFid2newFid.Put(featureToMatch.Feature.FID, fidGetter.NextFid);
						}
					}
				}
				foreach (ICollection<long> fids in additionalFeatures.Values)
				{
					if (fids.Count != 0)
					{
						fidGetter.ReserveFids(fids.Count);
						foreach (long fid in fids)
						{
							oldFid2newFid.Put(fid, fidGetter.NextFid);
						}
					}
				}
			}

			//Import features
			status.Minimum = 0;
			// Every feature gets imported it's state is saved as well
			status.Maximum = orderedFeaturesToImport.Count * 2 + 2;
			// For example, 10 ordered features and additional lists of 3 and 2 FIDs give 10*2+2+5
			// = 27 steps. That is two per feature, one per additional feature, one after the
			// document copy and one after the commit.
			foreach (ICollection<long> featureFids in additionalFeatures.Values)
			{
				status.Maximum += featureFids.Count;
			}

			status.Status = Resources.ImportingFeaturesIntoMainDocument;

			// Shared by every ImportIntoMainDocument call in this run, the ordered features and
			// the additional features alike.
			Dictionary<FeatureClass, Collections.Generic.HashSet<string>> dataObjectCache = new Dictionary<FeatureClass, Collections.Generic.HashSet<string>>();
			using (controller.DataObject.MainDocument.Map.InitiateDrawBurst(false))
			{
				using (controller.DataObject.ImportDocument.Map.InitiateDrawBurst(false))
				{
					// Both connections get a transaction. Every early return on cancel leaves
					// these using blocks without Commit having been called.
					using (Transaction transactionMain = controller.DataObject.MainDocument.Connection.BeginTransaction())
					{
						using (Transaction transactionImport = controller.DataObject.ImportDocument.Connection.BeginTransaction())
						{
							// Import features
							using (BulkInserter inserter = BulkInserter.Create(controller.DataObject.MainDocument.Connection, BulkInserter.InsertMethod.API).KeepOrder(true))
							{
								// Stops one FID from being imported twice, including between the
								// ordered features and the additional features below.
								Collections.Generic.HashSet<long> importedFeatureFids = new Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
								foreach (IFeatureToMatch featureToMatch in orderedFeaturesToImport)
								{
									if (status.IsCancelRequested())
									{
										return;
									}

									// Put returns true only for a FID that is not yet in the set.
									// Status and row updates still run for a duplicate.
									if (importedFeatureFids.Put(featureToMatch.Feature.FID))
									{
										//Perform actual import
										featureToMatch.ImportIntoMainDocument(inserter, oldFid2newFid, dataObjectCache);
									}

									// Update feature status in import database
									//Update status
									status.Value++;
									if (status.IsCancelRequested())
									{
										return;
									}

									// After the import, the rows of the feature are updated in the
									// import database inside the same transaction.
									if (featureToMatch.IsInImport)
									{
										foreach (ImportedFeature importedFeature in featureToMatch.ImportedFeatures)
										{
											importedFeature.FeatureFID = featureToMatch.Feature.FID;
											importedFeature.MatchingAttribute = featureToMatch.MatchingAttributeName;
											importedFeature.MatchedFID = null;
											importedFeature.ParentFID = null;
											importedFeature.MatchedParentFID = null;
											if (featureToMatch.IsExcluded)
											{
												// Unlike SaveStateOfFeatures, these branches add
												// Done, and for an excluded feature New and Existing
												// are left as they are.
												importedFeature.DataMatchingState |= DataMatchingState.Excluding | DataMatchingState.Done;
											}
											else if (featureToMatch.IsNewFeature)
											{
												importedFeature.DataMatchingState &= ~DataMatchingState.Excluding;
												importedFeature.DataMatchingState |= DataMatchingState.New | DataMatchingState.Done;
												importedFeature.MatchedFID = featureToMatch.MatchingFeature.FID;
											}
											else
											{
												importedFeature.DataMatchingState &= ~DataMatchingState.Excluding;
												// If New and Existing are both already set, only
												// Excluding is cleared. Otherwise Existing and Done
												// are added.
												if ((importedFeature.DataMatchingState & (DataMatchingState.New | DataMatchingState.Existing)) != (DataMatchingState.New | DataMatchingState.Existing))
												{
													//Prevent that a feature that was manually matched to an existing feature is marked as an existin feature by the automatic matching!
													importedFeature.DataMatchingState |= DataMatchingState.Existing | DataMatchingState.Done;
												}
												importedFeature.MatchedFID = featureToMatch.MatchingFeature.FID;
											}
											if (featureToMatch.Parent != null)
											{
												importedFeature.ParentFID = featureToMatch.Parent.Feature.FID;
												if (!featureToMatch.Parent.IsInImport && !featureToMatch.Parent.IsExcluded && !featureToMatch.Parent.IsNewFeature)
												{
													importedFeature.MatchedParentFID = featureToMatch.Parent.MatchingFeature.FID;
												}
											}
											//Save changes
											importedFeature.Update();
										}
									}
									//Update status
									status.Value++;
								}
								// The import step is advanced inside the transactions, before the
								// additional features and the documents are handled.
								if (controller.DataObject.Import.StepsCompleted < ImportSteps.ImportedInMainDocument)
								{
									controller.DataObject.Import.StepsCompleted = ImportSteps.ImportedInMainDocument;
									controller.DataObject.Import.Update();
								}

								//Import additional features
								HashMap<string, object> customObjectCache = new HashMap<string, object>(StringComparer.Ordinal);
								// Lets every inspection in this run share one old-to-new
								// inspection map, which CreateAdditionalFeatureToMatch keeps under
								// a fixed key.
								foreach (KeyValuePair<FeatureClass, ICollection<long>> entry in additionalFeatures)
								{
									FeatureClass fc = entry.Key;
									//Split query to prevent errors
									foreach (Condition split in new QField(fc.Attributes.PrimaryKey).In(entry.Value).Split(fc.Connection))
									{
										if (status.IsCancelRequested())
										{
											return;
										}
										//Get features
										foreach (Feature f in fc.GetFeatures(split))
										{
											//Add to batch update/insert
											if (importedFeatureFids.Put(f.FID))
											{
												IFeatureToMatch featureToMatch = CreateAdditionalFeatureToMatch(f, customObjectCache);
												featureToMatch.MatchingFeature = null;
												featureToMatch.ImportIntoMainDocument(inserter, oldFid2newFid, dataObjectCache);
											}
											//Update status
											status.Value++;
										}
									}
								}
								// Queued inserts are completed before the feature document rows
								// are copied.
								inserter.WaitForCompletion();

								// Import feature documents
								// Create DBTables for iterating
								DBTable importDocs = new DBTable(controller.DataObject.ImportDocument.Connection, "TB_FEATURE_DOCUMENT");
								DBTable mainDocs = new DBTable(controller.DataObject.MainDocument.Connection, "TB_FEATURE_DOCUMENT");
								// Copies document rows whose FID_PARENT is any key of
								// oldFid2newFid, whether from a new, parent-helper or additional
								// feature. For example, FID_PARENT 120 mapped to 5003 is written
								// as 5003. Primary key attributes are not copied.
								foreach (KeyValuePair<string, IList<DataParameter>> entry in controller.DataObject.ImportDocument.Connection.BuildMultipleInConditionsEnumerable(oldFid2newFid.Keys, importDocs.Attributes["FID_PARENT"]))
								{
									if (status.IsCancelRequested())
									{
										return;
									}
									foreach (Row importDocument in importDocs.GetRows(entry.Key, entry.Value))
									{
										if (status.IsCancelRequested())
										{
											return;
										}
										Row mainDocument = mainDocs.CreateRow();
										foreach (Attribute importAttribute in importDocument.Attributes)
										{
											if (!importAttribute.IsPrimaryKey)
											{
												if (string.Equals("FID_PARENT", importAttribute.Name, StringComparison.InvariantCultureIgnoreCase))
												{
													mainDocument.Attributes[importAttribute.Name].Value = oldFid2newFid[importAttribute.ValueLong];
												}
												else
												{
													mainDocument.Attributes[importAttribute.Name].Value = importAttribute.Value;
												}
											}
										}
										mainDocs.InsertRow(ref mainDocument, false, false);
									}
								}
								status.Value++;
							}
							// A cancel after the loops skips both commits but still reaches the
							// cleanup below.
							if (!status.IsCancelRequested())
							{
								//Commit transaction
								transactionMain.Commit();
								// The main transaction is committed before the import transaction.
								transactionImport.Commit();
								//Update status
								status.Value++;
							}
						}
					}
					//Finalize
					errors.Clear();
					// From here on, FeaturesToMatch throws until the state is found or loaded
					// again.
					featuresToMatch = null;
				}
			}
		}
		#endregion Import features into main document

		#region Additional features to import

		/// <summary>
		/// WW_INSPECTION features share one BTree from customObjectCache, created on first use and
		/// passed to each InspectionFeatureToMatch. Features of any other class get a plain
		/// unmatchable wrapper.
		/// </summary>
		[NotNull]
		private static IFeatureToMatch CreateAdditionalFeatureToMatch([NotNull] Feature f, [NotNull] HashMap<string, object> customObjectCache)
		{
			if (f.FeatureClass.Name.Equals("WW_INSPECTION", StringComparison.OrdinalIgnoreCase))
			{
				//Inspections need a mapping for the FID_INSPECTION_COLLECTION reference
				BTree<long, long> oldinsp2newinsp;
				object cached;
				if (customObjectCache.TryGetValue("WW_INSPECTION", out cached))
				{
					oldinsp2newinsp = (BTree<long, long>)cached;
				}
				else
				{
					oldinsp2newinsp = new BTree<long, long>(Comparers.Int64Comparer.Instance);
					customObjectCache.Add("WW_INSPECTION", oldinsp2newinsp);
				}
				return new InspectionFeatureToMatch(f, oldinsp2newinsp);
			}
			else
			{
				return new UnmatchableFeatureToMatch(f, null);
			}
		}

		/// <summary>
		/// Spiders relations in the import document, starting from the Import row and from the rows
		/// of excluded features, to collect extra features to carry over, and returns their FIDs
		/// per class. It reads FeaturesToMatch, so a find or a load must have run first.
		/// </summary>
		public IDictionary<FeatureClass, ICollection<long>> FindAdditionalFeaturesToImport()
		{
			TBConnection connectionImport = controller.DataObject.ImportDocument.Connection;

			// These FCs should not spider
			Collections.Generic.HashSet<FeatureClass> additionalBlockedFCs = new Collections.Generic.HashSet<FeatureClass>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance);
			Utility wasteWaterUtilityModel = GetWasteWaterUtilityModel(connectionImport);
			if (wasteWaterUtilityModel != null)
			{
				foreach (UtilityEntity entity in wasteWaterUtilityModel.Dictionary)
				{
					// Geometry classes of the wastewater utility's entities are blocked from
					// spidering.
					additionalBlockedFCs.Put(entity.GeomFeatureClass);
				}
			}
			// These shouldn't be spidered.
			additionalBlockedFCs.Put(connectionImport.FeatureClasses["WW_IMP_FEAT_PARENT"]);
			// This one contains the matching info for parents
			additionalBlockedFCs.Put(connectionImport.FeatureClasses["WW_IMP_FEAT_PARENT_MATCH"]);
			// Important or we may import an extra location...
			additionalBlockedFCs.Put(connectionImport.FeatureClasses["WW_SITE_POINT"]);
			additionalBlockedFCs.Put(connectionImport.FeatureClasses["WW_SITE_LINE"]);
			additionalBlockedFCs.Put(connectionImport.FeatureClasses["WW_SITE_POLYGON"]);
			additionalBlockedFCs.Put(connectionImport.FeatureClasses["WW_DRAIN_AREA"]);
			additionalBlockedFCs.Put(connectionImport.FeatureClasses["WW_SUB_DRAIN_AREA"]);
			// Attribute tables without geometry shouldn't leak into the destination
			foreach (Topology topology in connectionImport.Topologies)
			{
				// Support feature classes of every topology are blocked.
				foreach (FeatureClass fc in topology.SupportFeatureClasses)
				{
					additionalBlockedFCs.Put(fc);
				}
			}
			// the intersections checker should be run on the destination not on the source
			foreach (Intersection intersection in connectionImport.Intersections)
			{
				// Intersection and intersection error classes are blocked for each intersection.
				additionalBlockedFCs.Put(intersection.IntersectionFeatureClass);
				additionalBlockedFCs.Put(intersection.IntersectionErrorFeatureClass);
			}
			// Every polygon class of the import connection is blocked.
			foreach (FeatureClass blockedFC in connectionImport.FeatureClasses)
			{
				if (blockedFC.Type == FeatureClassType.Polygon)
				{
					additionalBlockedFCs.Put(blockedFC);
				}
			}
			// Exclude profile definitions
			DefinitionDao<Definition> validationDefinitionDao = new DefinitionDao<Definition>(connectionImport);
			if (validationDefinitionDao.DataStructureAvailable)
			{
				foreach (Definition definition in validationDefinitionDao.LoadAll(true))
				{
					foreach (DefinitionDetail detail in definition.Details)
					{
						// Each profile definition detail can name up to four classes; empty names
						// are skipped.
						string[] names = { detail.ProfileFeatureClassName, detail.PolygonFeatureClassName, detail.VerticalLineFeatureClassName, detail.ConnectionLineFeatureClassName };
						foreach (string name in names)
						{
							if (!string.IsNullOrEmpty(name))
							{
								additionalBlockedFCs.Put(connectionImport.FeatureClasses[name]);
							}
						}
					}
				}
			}
			// Setup spider
			FeatureSpider spider = new FeatureSpider(connectionImport);
			// The spider is given every class that is not blocked.
			foreach (FeatureClass fc in connectionImport.FeatureClasses)
			{
				if (!additionalBlockedFCs.Contains(fc))
				{
					spider.AddFeatureClass(fc);
				}
			}
			// Returns whether to follow a relation in the given direction. The relations listed
			// here are followed only from child to parent. Every other relation is followed only
			// from parent to child.
			FeatureSpider.FollowRelation followRelationDelegate = (relation, parentToChild) =>
				{
					if (string.Equals("WW_INSPECTION", relation.ParentTableName, StringComparison.InvariantCultureIgnoreCase) &&
						string.Equals("WW_IMPORTED_FEATURE", relation.ChildTableName, StringComparison.InvariantCultureIgnoreCase) &&
						string.Equals("FID_INSPECTION", relation.ChildColumnName, StringComparison.InvariantCultureIgnoreCase))
					{
						return !parentToChild;
					}
					else if (string.Equals("WW_INSPECTION_COLLECTION", relation.ParentTableName, StringComparison.InvariantCultureIgnoreCase) &&
						string.Equals("WW_INSPECTION", relation.ChildTableName, StringComparison.InvariantCultureIgnoreCase) &&
						string.Equals("FID_INSPECTION_COLLECTION", relation.ChildColumnName, StringComparison.InvariantCultureIgnoreCase))
					{
						return !parentToChild;
					}
					else if (string.Equals("WW_IMPORTED_FEATURE", relation.ChildTableName, StringComparison.InvariantCultureIgnoreCase) &&
						string.Equals("FID_FEATURE", relation.ChildColumnName, StringComparison.InvariantCultureIgnoreCase))
					{
						return !parentToChild;
					}
					else if (string.Equals("WW_LOCATION", relation.ParentTableName, StringComparison.InvariantCultureIgnoreCase) ||
						     string.Equals("WW_ENV_PARAMETERS", relation.ParentTableName, StringComparison.InvariantCultureIgnoreCase) ||
						     string.Equals("WW_TREATMENT_PLANT", relation.ParentTableName, StringComparison.InvariantCultureIgnoreCase))
					{
						return !parentToChild;
					}
					return parentToChild; // Always follow parent to child
				};
			// FIDs per class, stored in sorted sets and seeded with the Import row itself.
			MultiHashMap<FeatureClass, long, BTreeSet<long>> additionalFeatureTree = new MultiHashMap<FeatureClass, long, BTreeSet<long>>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance, new ContainerManipulators.BTreeSetManipulator<long>(Comparers.Int64Comparer.Instance));
			// Add ImportedFeature to spider
			additionalFeatureTree.AddValue(controller.DataObject.Import.Feature.FeatureClass, controller.DataObject.Import.Feature.FID);
			// Add parent matches to spider #7934
			FeatureClass impFC = controller.DataObject.ImportDocument.Connection.FeatureClasses["WW_IMPORTED_FEATURE"];
			QTable table = new QTable("WW_IMPORTED_FEATURE");
			QField fidfeature = new QField(table, "FID_FEATURE");
			List<long> fids = new List<long>();
			// Second seed: the FIDs of excluded features without errors. Their WW_IMPORTED_FEATURE
			// rows are found through FID_FEATURE.
			foreach (IFeatureToMatch feature in FeaturesToMatch)
			{
				if (!feature.HasErrors && feature.IsExcluded && feature.Feature != null)
				{
					Feature f = feature.Feature;
					fids.Add(f.FID);
				}
			}
			Condition cond = fidfeature.In(fids);
			IEnumerable<long> importedFeatureFids = impFC.GetFeatureIDsFromCondition(cond);
			MultiHashMap<FeatureClass, long, BTreeSet<long>> additionalFeatureTreeParentMatch = new MultiHashMap<FeatureClass, long, BTreeSet<long>>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance, new ContainerManipulators.BTreeSetManipulator<long>(Comparers.Int64Comparer.Instance));
			// All WW_IMPORTED_FEATURE FIDs found are filed under that one class.
			additionalFeatureTreeParentMatch.Add(impFC, importedFeatureFids.ToList());
			// Both trees are spidered separately with the same relation rule.
			spider.FindFidsAndAddThem(additionalFeatureTree, followRelationDelegate);
			spider.FindFidsAndAddThem(additionalFeatureTreeParentMatch, followRelationDelegate);
			// For classes present in both results, every FID reached from the excluded-feature
			// seed is removed from the main result, even when the Import row reaches it too.
			foreach (FeatureClass fc in additionalFeatureTreeParentMatch.Keys)
			{
				if (additionalFeatureTree.ContainsKey(fc))
				{
					ICollection<long> fidsNotRelevant = additionalFeatureTreeParentMatch[fc];
					additionalFeatureTree.RemoveValues(fc, fidsNotRelevant);
				}
			}
			// The helper may remove further FIDs from the result before it is returned.
			parentFeatureMatchHelper.ExcludeParentMatchedFeatures(additionalFeatureTree);
			// Marks the helper for the commit step.
			parentFeatureMatchHelper.IsCommitToMainStep = true;
			return additionalFeatureTree;
		}
		#endregion Additional features to import

		#region Error handling

		private void AddError(DataMatchingError error)
		{
			// Errors already in the list, judged by the error type's equality, are not added
			// again.
			if (!errors.Contains(error))
			{
				errors.Add(error);
			}
		}
		#endregion Error handling
	}
}
