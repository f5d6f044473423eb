/*
 * Declares what one imported feature must offer so it can be matched with features of the main
 * document, compared attribute by attribute, have its conflicts resolved and be written into the
 * main document. The JetBrains annotations state which members may return or take null. Resolved
 * conflicts can be saved as a string and loaded back, and dependencies between features come back
 * as pairs of IFeatureToMatch. Import receives a bulk inserter together with an FID mapping and a
 * foreign-key field cache per feature class, and the caller passes in both.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Modules.WasteWater.API;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching
{
	public interface IFeatureToMatch
	{
		[JetBrains.Annotations.NotNull()]
		Feature Feature { get; }

		[JetBrains.Annotations.CanBeNull()]
		string Representation { get; }

		bool HasErrors { get; }
		bool HasConflicts { get; }
		[JetBrains.Annotations.NotNull()]
		IList<DataMatchingError> Errors { get; }

		[JetBrains.Annotations.NotNull()]
		IList<Feature> FindFeaturesInMainDocument([JetBrains.Annotations.NotNull()] TBConnection connection);

		bool IsNewFeature { get; }
		bool IsInImport { get; }
		[JetBrains.Annotations.NotNull()]
		ImportedFeature[] ImportedFeatures { get; }

		bool IsDummyFeature { get; set; }
		bool IsExcluded { get; set; }

		[JetBrains.Annotations.NotNull()]
		string MatchingAttributeName { get; }
		[JetBrains.Annotations.CanBeNull()]
		Feature MatchingFeature { get; set; }

		bool IsReadyToSaveState { get; }

		[JetBrains.Annotations.CanBeNull()]
		IFeatureToMatch Parent { get; }

		// General attribute Matching
		[JetBrains.Annotations.NotNull()]
		List<string> GetAttributesToCompare();

		[JetBrains.Annotations.NotNull()]
		string GetAttributeValueForUi([JetBrains.Annotations.NotNull()] Feature feature, [JetBrains.Annotations.NotNull()] string attributeName);

		AttributeComparison CompareAttribute( [JetBrains.Annotations.NotNull()] Feature oldFeature, [JetBrains.Annotations.NotNull()] Feature newFeature, [JetBrains.Annotations.NotNull()] string attributeName);
		void TestForAttributeConflicts();
		void TestForAttributeConflicts( [JetBrains.Annotations.CanBeNull()] FeatureClass reportImportConflictFC );

		AttributeComparison GlobalConflictResolution { get; set; }
		/// <summary>
		/// Because solution is an out parameter, it must be assigned on every return path,
		/// including when the method returns false.
		/// </summary>
		bool IsConflictResolved( [JetBrains.Annotations.NotNull()] string attributeName, [JetBrains.Annotations.CanBeNull()] out AttributeComparison solution );
		void ResolveConflict([JetBrains.Annotations.NotNull()] string attributeName, AttributeComparison solution);
		[JetBrains.Annotations.CanBeNull()]
		string SaveResolvedConflicts();
		/// <summary>
		/// Accepts null, in line with SaveResolvedConflicts, which is annotated as possibly
		/// returning null.
		/// </summary>
		bool TryLoadResolvedConflicts( [JetBrains.Annotations.CanBeNull()] string saved );

		bool IsReadyToImport { get; }
		[JetBrains.Annotations.NotNull()]
		ICollection<KeyValuePair<IFeatureToMatch, IFeatureToMatch>> CalculateDependencies();

		/// <summary>
		/// The caller supplies fidMapping, which maps long to long, and the cache, which maps each
		/// FeatureClass to a set of field names. Because both come from outside, several features
		/// can be imported against the same mapping and cache.
		/// </summary>
		void ImportIntoMainDocument([JetBrains.Annotations.NotNull()] BulkInserter inserter, [JetBrains.Annotations.NotNull()] IDictionary<long, long> fidMapping, [JetBrains.Annotations.NotNull()] IDictionary<FeatureClass, Autodesk.Map.IM.Collections.Generic.HashSet<string>> foreignKeysFieldsCache);

		void ResetMatchingState();

		void AddImportConflictFeature([JetBrains.Annotations.NotNull()] string attributeName, [JetBrains.Annotations.NotNull()] FeatureClass reportImportConflictFC);

		void SetAttributeValues([JetBrains.Annotations.NotNull()] string attributeName, [JetBrains.Annotations.NotNull()] string oldValue, [JetBrains.Annotations.NotNull()] string newValue);

		void RemoveImportConflictFeature([JetBrains.Annotations.NotNull()] string attributeName);

		[JetBrains.Annotations.NotNull()]
		FeatureList GetIgnoredConflictsNotInDatabase();
		[JetBrains.Annotations.NotNull()]
		List<long> GetSolvedConflictsToRemoveFromDB();

		void SetParentFeatureMatchHelper([JetBrains.Annotations.NotNull()] ParentFeatureMatchHelper parentFeatureMatchHelper);
	}
}
