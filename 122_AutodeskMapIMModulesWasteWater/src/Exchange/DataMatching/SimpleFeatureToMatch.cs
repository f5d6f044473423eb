/*
 * Wraps one import feature during data matching and carries it from lookup through conflict
 * detection to import into the main document. The main-document match is either given to a
 * constructor, set through MatchingFeature, or found lazily by an equality query on one matching
 * attribute. That query fills featuresInMainDocument and isNewFeature, which IsNewFeature,
 * MatchingFeature, TestForAttributeConflicts and ImportIntoMainDocument all depend on.
 * CompareAttribute decides per attribute whether values are equal, one side should win, or they
 * conflict. Per-attribute and global resolutions live in one map that can be saved to and parsed
 * from a string. Conflict report records are kept per attribute, split into those still to be
 * stored and those to be deleted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;

using Attribute = Autodesk.Map.IM.Data.Attribute;
using FeatureItem = Autodesk.Map.IM.Modules.Common.API.FeatureItem;
using API = Autodesk.Map.IM.Modules.WasteWater.API;
using Properties = Autodesk.Map.IM.Modules.WasteWater.Properties.Resources;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching
{
    using Math = System.Math;
    using Autodesk.Map.IM.Collections.Generic;

    /// <summary>
    /// <see cref="IFeatureToMatch"/> implementation for feature to match that does not depend on any other feature to match
    /// (<em>simple</em> feature).
    /// </summary>
    internal class SimpleFeatureToMatch : IFeatureToMatch
    {
        /// <summary>
        /// Creates simple feature to match.
        /// </summary>
        /// <param name="feature">Import feature, not <c>null</c>.</param>
        /// <param name="matchingAttribute">Matching attribute, which is a name of attribute of <paramref name="feature"/> that is used to match import and main features, not <c>null</c>.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="feature"/> or <paramref name="matchingAttribute"/> is <c>null</c>.</exception>
        /// <exception cref="ArgumentOutOfRangeException">If <paramref name="feature"/> does not have an attribute called <paramref name="matchingAttribute"/>.</exception>
        internal SimpleFeatureToMatch([NotNull] Feature feature, [NotNull] string matchingAttribute, [CanBeNull] ICollection<API.ImportedFeature> imported, [CanBeNull] WasteWaterOptions wwOptions)
        {
            // Every argument check runs before any field is assigned, so a rejected call never
            // leaves a half-built object.
            if (feature == null)
            {
                throw new ArgumentNullException("feature");
            }
            if (matchingAttribute == null)
            {
                throw new ArgumentNullException("matchingAttribute");
            }
            // The matching attribute must exist on the import feature because
            // InternalFindFeaturesInMainDocument reads it without a further check when it builds
            // its query.
            if (!feature.Attributes.Contains(matchingAttribute))
            {
                throw new ArgumentOutOfRangeException("matchingAttribute", matchingAttribute, "Could not find the matching attribute in feature class " + feature.FeatureClass.Name);
            }

            this.feature = feature;
            this.matchingAttribute = matchingAttribute;
            // Null and empty input share one static empty array, so IsInImport is false and
            // ImportedFeatures is never null.
            if (imported == null || imported.Count == 0)
            {
                this.imported = NoImportedFeatures;
            }
            else
            {
                // The caller's collection is copied into a new array, so later changes to that
                // collection do not alter ImportedFeatures.
                this.imported = new API.ImportedFeature[imported.Count];
                imported.CopyTo(this.imported, 0);
            }
            // Options may be null; CompareAttribute then skips the percentage tolerance check
            // entirely.
            this.options = wwOptions;
        }

        /// <param name="errors">Any existing errors that should be attached to the newly created object, not <c>null</c>.</param>
        /// <inheritdoc cref="SimpleFeatureToMatch(Feature, String, ICollection{API.ImportedFeature}, WasteWaterOptions)"/>
        [BlameCallerForException(typeof(ArgumentException))]
        internal SimpleFeatureToMatch([NotNull] Feature feature, [NotNull] string matchingAttribute, [CanBeNull] ICollection<API.ImportedFeature> imported, [CanBeNull] WasteWaterOptions wwOptions, [NotNull, ItemNotNull] params DataMatchingError[] errors)
            : this(feature, matchingAttribute, imported, wwOptions)
        {
            // Each error goes through AddError, so repeated errors in the params array are stored
            // only once.
            for (int i = 0; i < errors.Length; i++)
            {
                AddError(errors[i]);
            }
        }

        /// <summary>
        /// Used when the main-document match is already known: it presets featuresInMainDocument
        /// and isNewFeature so no lookup query runs later, and it seeds the conflict report
        /// records.
        /// </summary>
        internal SimpleFeatureToMatch([NotNull] Feature feature, [NotNull] string matchingAttribute, [CanBeNull] ICollection<API.ImportedFeature> imported, [CanBeNull] Feature mainFeature, [CanBeNull] List<API.ReportImportConflict> reportImportConflict, [CanBeNull] WasteWaterOptions wwOptions)
        {
            if (feature == null)
            {
                throw new ArgumentNullException("feature");
            }
            if (matchingAttribute == null)
            {
                throw new ArgumentNullException("matchingAttribute");
            }
            if (!feature.Attributes.Contains(matchingAttribute))
            {
                throw new ArgumentOutOfRangeException("matchingAttribute", matchingAttribute, "Could not find the matching attribute in feature class " + feature.FeatureClass.Name);
            }

            this.feature = feature;
            this.matchingAttribute = matchingAttribute;
            if (imported == null || imported.Count == 0)
            {
                this.imported = NoImportedFeatures;
            }
            else
            {
                this.imported = new API.ImportedFeature[imported.Count];
                imported.CopyTo(this.imported, 0);
            }
            // A null main feature marks the import as new, while a given one becomes the single
            // match, which is the shape MatchingFeature and IsReadyToSaveState expect.
            if (mainFeature == null)
            {
                this.featuresInMainDocument = new Feature[0];
                this.isNewFeature = true;
            }
            else
            {
                this.featuresInMainDocument = new Feature[] { mainFeature };
                this.isNewFeature = false;
            }
            // Existing report records are keyed by attribute name, so AddImportConflictFeature
            // finds them and builds no second record for the same attribute.
            if (reportImportConflict != null && reportImportConflict.Count > 0)
            {
                foreach (API.ReportImportConflict conflict in reportImportConflict)
                {
                    importConflicts.Add(conflict.AttributeName, conflict);
                }
            }
            this.options = wwOptions;
        }

        /// <summary>
        /// Gets feature to import.
        /// </summary>
        /// <value>Import feature.</value>
        public virtual Feature Feature
        {
            get { return feature; }
        }

        /// <summary>
        /// Gets string representation of this feature to match.
        /// </summary>
        /// <value>String representation.</value>
        public virtual string Representation
        {
            get { return Feature.GetStringForUser(); }
        }

        /// <summary>
        /// Gets a value indicating whether some errors are found.
        /// </summary>
        /// <value>
        /// <c>true</c> if errors are found during matching procedure;
        /// <c>false</c> otherwise.
        /// </value>
        public bool HasErrors
        {
            // errors stays null until the first AddError and is reset to null by
            // ResetMatchingState, so a null list and an empty list both mean no errors.
            get { return errors != null && errors.Count > 0; }
        }

        public bool IsInImport {
            get
            {
                // True when at least one imported feature record was supplied to a constructor.
                return imported.Length != 0;
            }
        }

        public API.ImportedFeature[] ImportedFeatures {
            get
            {
                return imported;
            }
        }
        public bool IsDummyFeature
        {
            get
            {
                return isDummyFeature;
            }
            set
            {
                isDummyFeature = value;
            }
        }
        /// <summary>
        /// When set, IsReadyToSaveState returns true, TestForAttributeConflicts does nothing and
        /// ImportIntoMainDocument returns without writing.
        /// </summary>
        public bool IsExcluded {
            get { return isExcluded; }
            set { isExcluded = value; }
        }

        /// <summary>
        /// Throws rather than returning an empty list while no error has been added, so callers
        /// should test HasErrors first.
        /// </summary>
        public IList<DataMatchingError> Errors
        {
            get
            {
                if (errors == null)
                {
                    throw new InvalidOperationException();
                }
                return errors;
            }
        }

        /// <summary>
        /// The lookup runs once per matching state and is cached; ResetMatchingState clears the
        /// cache so the next call queries again. A new list is returned each time, so callers
        /// cannot change the cached array.
        /// </summary>
        public IList<Feature> FindFeaturesInMainDocument(TBConnection connection) {
            if (featuresInMainDocument == null) {
                featuresInMainDocument = InternalFindFeaturesInMainDocument(connection);
            }
            return new List<Feature>(featuresInMainDocument);
        }
            
        /// <summary>
        /// isNewFeature is null until a constructor, the MatchingFeature setter or the
        /// main-document lookup sets it, and reading it before then throws.
        /// </summary>
        public bool IsNewFeature {
            get {
                if (isNewFeature == null) {
                    throw new InvalidOperationException();
                }
                return isNewFeature.Value;
            }
            protected set {
                isNewFeature = value;
            }
        }
        public string MatchingAttributeName {
            get {
                return matchingAttribute;
            }
        }

        /// <summary>
        /// Returns null for a new feature and the only candidate for a matched one. When the lookup
        /// found several candidates it throws, so that ambiguity has to be settled through the
        /// setter first.
        /// </summary>
        public Feature MatchingFeature {
            get {
                if (isNewFeature == null) {
                    throw new InvalidOperationException();
                }
                if (featuresInMainDocument.Length == 0) {
                    return null;
                }
                if (featuresInMainDocument.Length == 1) {
                    return featuresInMainDocument[0];
                }
                throw new InvalidOperationException();
            }
            // Setting null turns the import into a new feature; setting a feature makes it the
            // single match and drops any other candidates the lookup found.
            set {
                if (value == null) {
                    featuresInMainDocument = new Feature[0];
                    isNewFeature = true;
                } else {
                    featuresInMainDocument = new Feature[]{value};
                    isNewFeature = false;
                }
            }
        }

        /// <summary>
        /// Excluded features are always ready. Otherwise every error must be an attribute conflict,
        /// the new or matched state must be known, and a matched feature needs exactly one
        /// candidate. For example, a MultipleMatchingFeatures error gives false, while only
        /// AttributeValuesConflicting errors can still give true.
        /// </summary>
        public virtual bool IsReadyToSaveState
        {
            get
            {
                if (isExcluded) return true;
                if (HasErrors)
                {
                    foreach (var error in Errors)
                    {
                        if (error.ErrorCode != DataMatchingErrorCode.AttributeValuesConflicting)
                            return false;
                    }
                }
                if (isNewFeature == null)
                {
                    return false;
                }
                if (!isNewFeature.Value && (featuresInMainDocument.Length != 1))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// A simple feature has no parent, so null tells callers there is no feature it depends on.
        /// </summary>
        public virtual IFeatureToMatch Parent
        {
            get { return null; }
        }

        /// <summary>
        /// Takes each attribute of the import feature class in class order and drops the ignored
        /// ones (primary key, job version, derived length and area, manhole section counts) and any
        /// special attributes a derived class fills itself.
        /// </summary>
        [BlameCallerForException(typeof(InvalidOperationException))]
        public List<string> GetAttributesToCompare() {
            HashSet<string> attributesToIgnoreInMatching = GetAttributesToIgnoreInMatching();
            HashSet<string> specialAttributesForMatching = GetSpecialAttributesForMatching();
            var compareAttributes = new List<string>();
            foreach (Attribute attribute in Feature.FeatureClass.Attributes)
            {
                var attributeName = attribute.Name;
                if (!attributesToIgnoreInMatching.Contains(attributeName) && !specialAttributesForMatching.Contains(attributeName))
                {
                    compareAttributes.Add(attributeName);
                }
            }
            return compareAttributes;
        }


        /// <summary>
        /// Turns a stored value into text for display. A null becomes the null marker and a
        /// geometry becomes a label for its type rather than its coordinates. A domain-coded value
        /// becomes the text of its domain entry, and anything else uses the raw string.
        /// </summary>
        public string GetAttributeValueForUi(Feature feature, string attributeName)
        {
            Attribute attribute = feature.Attributes[attributeName];
            if (attribute.IsDBNull)
            {
                return Properties.Resources.AttributeValueNull;
            }
            object value = attribute.Value;
            // Simple geometries are checked first. Anything that is not a SimpleGeometry is
            // checked against the multi-part types before Collection, and a geometry matching none
            // of them gets the unknown-geometry label.
            if (value is Geometry)
            {
                SimpleGeometry simpleGeom = value as SimpleGeometry;
                if (simpleGeom != null)
                {
                    if (simpleGeom is Point)
                    {
                        return Properties.Resources.AttributeValuePoint;
                    }
                    if (simpleGeom is Polygon)
                    {
                        return Properties.Resources.AttributeValuePolygon;
                    }
                    if (simpleGeom is LineString)
                    {
                        return Properties.Resources.AttributeValueLineString;
                    }
                }
                else
                {
                    if (value is MultiPoint)
                    {
                        return Properties.Resources.AttributeValueMultiPoint;
                    }
                    if (value is MultiLineString)
                    {
                        return Properties.Resources.AttributeValueMultiLine;
                    }
                    if (value is MultiPolygon)
                    {
                        return Properties.Resources.AttributeValueMultiPolygon;
                    }
                    if (value is Collection)
                    {
                        return Properties.Resources.AttributeValueCompoundGeometry;
                    }
                }
                return Properties.Resources.AttributeValueUnknownGeometry;
            }
            var fc = feature.FeatureClass;
            var db = fc.Connection;
            // Relations are looked up by class name and attribute name. The first relation with a
            // parent domain that has an entry for the value's integer code supplies the text; if
            // none does, the raw string is used.
            foreach (Relation rel in db.Relations[fc.Name, attribute.Name])
            {
                var parentDomain = rel.ParentDomain;
                if (parentDomain != null)
                {
                    var domainEntry = parentDomain.Entries[attribute.ValueLong];
                    if (domainEntry != null)
                        return domainEntry.Value;
                }
            }
            return attribute.ValueString;
        }

        /// <summary>
        /// Checks run in a fixed order: missing or null values, plain equality, geometry within
        /// tolerance, percentage tolerance for listed attributes, then the parent helper. Whatever
        /// survives all of them is a Conflict.
        /// </summary>
        public AttributeComparison CompareAttribute(Feature oldFeature, Feature newFeature, string attributeName) {
            Attribute oldAttribute = oldFeature.Attributes[attributeName];
            Attribute newAttribute = newFeature.Attributes[attributeName];
            // Both sides null gives Equal. If only the stored value is null the result is KeepNew,
            // so the import fills the gap. If only the import value is null the result is KeepOld,
            // so an import never blanks a stored value.
            if (oldAttribute == null || oldAttribute.IsDBNull)
            {
                return newAttribute == null || newAttribute.IsDBNull ? AttributeComparison.Equal : AttributeComparison.KeepNew;
            }
            if (newAttribute == null || newAttribute.IsDBNull)
            {
                return AttributeComparison.KeepOld;
            }
            if (oldAttribute.Value.Equals(newAttribute.Value))
            {
                return AttributeComparison.Equal;
            }
            // Geometries are compared with twice the old feature class's tolerance; for example, a
            // class tolerance of 0.005 passes 0.01 to GeometryComparer.
            if (
                oldAttribute.Type == DataType.Geometry && newAttribute.Type == DataType.Geometry &&
                GeometryComparer.Equals(
                    oldAttribute.Value as Geometry,
                    newAttribute.Value as Geometry,
                    oldFeature.FeatureClass.Tolerance * 2.0))
                {
                    return AttributeComparison.Equal;
                }
            //Check value is within Tolerance
            if ((options != null) && (attributesCheckTolerance.ContainsKey(newFeature.FeatureClass.Name))
                                && attributesCheckTolerance[newFeature.FeatureClass.Name].Contains(attributeName))
            {
                //Tolerance in Percentage
                double tolerancePercent = (options.InspectionLengthCheckErrorTolerance / 100);

                // Applies only when options exist and the attribute is listed for the new
                // feature's class. The option is a percentage, and the relative difference is |1 -
                // old/new|. With a tolerance of 5 (0.05), old 98 and new 100 give 0.02, which is
                // Equal; old 90 gives 0.1, which is a Conflict. A new value of zero cannot form
                // the ratio and is a Conflict.
                if (newAttribute.ValueDouble == 0)
                {
                    return AttributeComparison.Conflict;
                }
                else
                {
                    double percent = Math.Abs(1 - (oldAttribute.ValueDouble / newAttribute.ValueDouble));

                    if (!(percent <= tolerancePercent))
                    {
                        return AttributeComparison.Conflict;
                    }
                    else
                    {
                        return AttributeComparison.Equal;
                    }
                }
            }

            // Without a helper set through SetParentFeatureMatchHelper, any remaining difference
            // is a conflict. With a helper, its false answer means a Conflict and true means
            // Equal.
            if (parentFeatureMatchHelper == null)
                return AttributeComparison.Conflict;

            if(!parentFeatureMatchHelper.CompareAttributes(oldAttribute, newAttribute, newFeature)) {
                return AttributeComparison.Conflict;
            }
            return AttributeComparison.Equal;
        }

        [BlameCallerForException(typeof(InvalidOperationException))]
        public void TestForAttributeConflicts()
        {
            // With no report class, the loop stops at the first unresolved conflict after adding
            // the error, and no report records are created.
            TestForAttributeConflicts(null);
        }

        [BlameCallerForException(typeof(InvalidOperationException))]
        public void TestForAttributeConflicts([CanBeNull] FeatureClass reportImportConflictFC)
        {
            // Excluded and new features have nothing to compare against. IsNewFeature throws if
            // the matching state was never established, so the lookup or a setter must run first.
            if (IsExcluded || IsNewFeature)
            {
                return;
            }
            IList<string> compareAttributes = GetAttributesToCompare();
            Feature oldFeature = MatchingFeature;
            Feature newFeature = Feature;
            // A matched state with no candidate, left by a lookup that failed on the class or on a
            // null matching value, gives null here, and there is nothing to compare.
            if (oldFeature == null)
            {
                return;
            }
            foreach (string attributeName in compareAttributes)
            {
                
                if (CompareAttribute(oldFeature, newFeature, attributeName) == AttributeComparison.Conflict)
                {
                    AttributeComparison tmpResolvedConflict;

                    // Attributes already resolved as KeepOld or KeepNew, either per attribute or
                    // globally, are skipped. An attribute stored as Conflict still counts as
                    // unresolved.
                    if (!IsConflictResolved(attributeName, out tmpResolvedConflict))
                    {
                        AddError(DataMatchingError.AttributeValuesConflicting());
                        // Without a report class the method stops after the first unresolved
                        // conflict, because the error entry alone already marks the feature.
                        if (reportImportConflictFC == null)
                        {
                            return;
                        }

                        string existingAttributeValue = GetAttributeValueForUi(oldFeature, attributeName);
                        string importAttributeValue = GetAttributeValueForUi(newFeature, attributeName);

                        // The order matters. Display values are stored first because
                        // AddImportConflictFeature reads them. Marking the attribute as Conflict
                        // makes HasConflicts true and is written out by SaveResolvedConflicts.
                        SetAttributeValues(attributeName, existingAttributeValue, importAttributeValue);
                        ResolveConflict(attributeName, AttributeComparison.Conflict);
                        AddImportConflictFeature(attributeName, reportImportConflictFC);                        
                    }
                }
            }
        }

        /// <summary>
        /// The global resolution is stored under the empty-string key of resolvedConflicts, so it
        /// is saved and loaded together with the per-attribute entries. Only KeepOld, KeepNew or
        /// None are accepted, and None clears it.
        /// </summary>
        public AttributeComparison GlobalConflictResolution {
            get
            {
                AttributeComparison resolution;
                if (resolvedConflicts != null && resolvedConflicts.TryGetValue(string.Empty, out resolution))
                {
                    return resolution;
                }
                return AttributeComparison.None;
            }
            set
            {
                switch (value) {
                case AttributeComparison.KeepOld:
                case AttributeComparison.KeepNew:
                    if (resolvedConflicts == null)
                    {
                        resolvedConflicts = new HashMap<string, AttributeComparison>(EqualityComparers.StringEqualityComparer.Instance);
                    }
                    resolvedConflicts[string.Empty] = value;
                    break;
                case AttributeComparison.None:
                    if (resolvedConflicts != null) {
                        resolvedConflicts.Remove(string.Empty);
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("value");
                }
            }
        }

        /// <summary>
        /// The per-attribute entry is checked first: Conflict means unresolved, and any other
        /// stored value counts as resolved. Only when there is no such entry is the global entry
        /// used. For example, attribute A set to Conflict with a global KeepNew returns false with
        /// Conflict, while an unlisted attribute returns true with KeepNew.
        /// </summary>
        public bool IsConflictResolved(string attributeName, out AttributeComparison solution)
        {
            if (resolvedConflicts == null)
            {
                solution = AttributeComparison.None;
                return false;
            }
            if (resolvedConflicts.TryGetValue(attributeName, out solution))
            {
                return solution != AttributeComparison.Conflict;
            }
            return resolvedConflicts.TryGetValue(string.Empty, out solution);
        }
        /// <summary>
        /// The attribute must exist on the import feature. Unlike the global setting, Conflict may
        /// be stored here to mark an open conflict. None removes the entry, so the global
        /// resolution applies to that attribute again.
        /// </summary>
        public void ResolveConflict(string attributeName, AttributeComparison solution) {
            if (!feature.Attributes.Contains(attributeName)) {
                throw new ArgumentOutOfRangeException("attributeName", attributeName, "Could not find the attribute in feature class " + feature.FeatureClass.Name);
            }
            switch (solution) {
            case AttributeComparison.KeepOld:
            case AttributeComparison.KeepNew:
            case AttributeComparison.Conflict:
                if (resolvedConflicts == null)
                {
                    resolvedConflicts = new HashMap<string, AttributeComparison>(EqualityComparers.StringEqualityComparer.Instance);
                }
                resolvedConflicts[attributeName] = solution;
                    break;
                case AttributeComparison.None:
                    if (resolvedConflicts != null) {
                    resolvedConflicts.Remove(attributeName);
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("solution");
                }
        }

        /// <summary>
        /// Returns null when nothing is resolved; otherwise the map is written in the escaped
        /// key=number format that TryLoadResolvedConflicts reads back.
        /// </summary>
        public string SaveResolvedConflicts()
        {
            return StoreResolvedConflicts(resolvedConflicts);
        }

        /// <summary>
        /// Parsed entries are merged into the existing map, which is created on demand. Malformed
        /// text returns false, possibly after some entries were already added.
        /// </summary>
        public bool TryLoadResolvedConflicts(string saved)
        {
            return ParseResolvedConflicts(saved, ref resolvedConflicts);
        }

        public bool HasConflicts
        {
            // True while any attribute is marked Conflict, including those marked by
            // TestForAttributeConflicts when a report class is given.
            get { return resolvedConflicts != null && resolvedConflicts.Values.Contains(AttributeComparison.Conflict); }
        }

        /// <summary>
        /// If a record for this attribute was moved to the removal list earlier, it is restored and
        /// the method returns without adding an error. Otherwise a new record is built only when
        /// none exists for the attribute and SetAttributeValues stored its display values, and the
        /// conflict error is then added in every case.
        /// </summary>
        public void AddImportConflictFeature([NotNull] string attributeName, [NotNull] FeatureClass reportImportConflictFC)
        {
            if (MatchingFeature == null) {
                return;
            }

            API.ReportImportConflict reportImportConflict;
            if(solvedConflictsRemoveFromDB.GetAndRemove(attributeName, out reportImportConflict) && reportImportConflict != null) {
                importConflicts.Add(attributeName, reportImportConflict);
                return;
            }

            KeyValuePair<string, string> existingAndNewValue;
            if (!importConflicts.ContainsKey(attributeName) && attributeValues.TryGetValue(attributeName, out existingAndNewValue)) {
                // The record's feature is created with FID -1, the value
                // GetIgnoredConflictsNotInDatabase uses to pick records not yet stored.
                reportImportConflict = new API.ReportImportConflict(new Feature(reportImportConflictFC, -1));

                reportImportConflict.AttributeName = attributeName;
                reportImportConflict.ExistingValue = existingAndNewValue.Key;
                reportImportConflict.ImportValue = existingAndNewValue.Value;
                reportImportConflict.FeatureClassName = MatchingFeature.FeatureClass.Name;
                reportImportConflict.FeatureFID = MatchingFeature.FID;
                // Reads the first imported feature record, so this path expects at least one to
                // have been supplied.
                reportImportConflict.ImportedFeatureFID = imported[0].FID;

                importConflicts.Add(attributeName, reportImportConflict);
            }
            AddError(DataMatchingError.AttributeValuesConflicting());
        }
        public void SetAttributeValues(string attributeName, string oldValue, string newValue) {
            // Put replaces any earlier pair for the attribute; Key holds the existing value's text
            // and Value holds the import value's text.
            attributeValues.Put(attributeName, new KeyValuePair<string, string>(oldValue, newValue));
        }

        public void RemoveImportConflictFeature(string attributeName) {
            API.ReportImportConflict reportImportConflict;
            // Moves the attribute's record to the removal list, so a stored record can be deleted
            // from the database or brought back by AddImportConflictFeature.
            if(importConflicts.GetAndRemove(attributeName, out reportImportConflict) && reportImportConflict != null) {
                solvedConflictsRemoveFromDB.Add(attributeName, reportImportConflict);
            }
        }

        public FeatureList GetIgnoredConflictsNotInDatabase() {
            var ignoredConflicts = new FeatureList();

            foreach (API.ReportImportConflict reportImportConflict in importConflicts.Values) {
                // Records with FID -1 have not been stored yet, so their features are collected
                // for insertion.
                if (reportImportConflict.FID == -1) {
                    ignoredConflicts.Add(reportImportConflict.Feature);
                }
            }
            return ignoredConflicts;
        }

        public List<long> GetSolvedConflictsToRemoveFromDB() {
            var solvedConflicts = new List<long>();

            foreach (API.ReportImportConflict solvedConflict in solvedConflictsRemoveFromDB.Values) {
                // Only records with a real FID are returned, because unsaved ones have no row to
                // delete.
                if (solvedConflict.FID != -1) {
                    solvedConflicts.Add(solvedConflict.FID);
                }
            }

            return solvedConflicts;
        }

        public void SetParentFeatureMatchHelper(ParentFeatureMatchHelper parentHelper) {
            // The helper is the last check CompareAttribute uses before it reports a conflict.
            this.parentFeatureMatchHelper = parentHelper;
        }
                
        public virtual bool IsReadyToImport
        {
            // Import readiness follows exactly the same rules as save readiness.
            get { return IsReadyToSaveState; }
        }

        public virtual ICollection<KeyValuePair<IFeatureToMatch, IFeatureToMatch>> CalculateDependencies()
        {
            // A simple feature depends on no other feature, so a new empty list is returned on
            // each call.
            return new List<KeyValuePair<IFeatureToMatch, IFeatureToMatch>>();
        }

        /// <summary>
        /// Excluded features are skipped, and any error, including an attribute conflict, makes the
        /// call throw. New features are built in the main class and passed to the bulk inserter.
        /// Matched features have only their KeepNew attributes overwritten and are written only if
        /// modified. In both cases fidMapping maps the import FID to the main FID, which later
        /// conversions use to remap foreign keys.
        /// </summary>
        public virtual void ImportIntoMainDocument(BulkInserter inserter, IDictionary<long, long> fidMapping, IDictionary<FeatureClass, HashSet<string>> foreignKeysFieldsCache) {
            if (isExcluded) {
                return;
            }

            if (HasErrors) {
                throw new InvalidOperationException();
            }

            if (IsNewFeature)
            {
                FeatureClass mainFeatureClass = inserter.Connection.FeatureClasses[Feature.FeatureClass.Name];
                long fidMapped;
                // A FID already in fidMapping for this import feature is reused, so references
                // converted earlier stay valid; otherwise the connection supplies the next FID.
                if (!fidMapping.TryGetValue(Feature.FID, out fidMapped)) {
                    fidMapped = inserter.Connection.NextFID;
                }
                Feature featureForInsert = mainFeatureClass.CreateFeature(fidMapped);
                var compareAttributes = GetAttributesToCompare();
                foreach (string attributeName in compareAttributes)
                {
                    Attribute attribute = featureForInsert.Attributes[attributeName];
                    if (attribute != null)
                    {
                        // Each value is converted against fidMapping, so foreign keys point at
                        // main-document FIDs instead of import FIDs.
                        attribute.Value = ConvertAttributeValue(attributeName, fidMapping, featureForInsert, foreignKeysFieldsCache);
                    }
                }
                // Attributes left out as special are filled here by derived classes; the base
                // implementation does nothing.
                SetValuesOfSpecialAttributes(featureForInsert, fidMapping);
                try
                {
                    inserter.HandleFeature(featureForInsert);
                } catch (IndustryModelException ex) {
                    // Database failures are wrapped together with this feature for reporting, and
                    // other exceptions propagate unchanged.
                    if (IndustryModelException.IsDatabaseOperationException(ex)) {
                        throw new UnableToImportFeatureException(this, ex);
                    }
                    throw;
                }
                
                // The mapping is written only after the insert succeeds.
                fidMapping[Feature.FID] = fidMapped;

                // The inserted feature becomes the match, so MatchingFeature returns it after the
                // import.
                featuresInMainDocument = new Feature[] { featureForInsert };
            }
            else
            {
                // An update needs exactly one target, so several candidates must first be narrowed
                // through the MatchingFeature setter.
                if (featuresInMainDocument == null || featuresInMainDocument.Length != 1)
                {
                    throw new InvalidOperationException();
                }
                Feature featureForUpdate = featuresInMainDocument[0];
                var compareAttributes = GetAttributesToCompare();
                foreach (string attributeName in compareAttributes)
                {
                    Attribute attribute = featureForUpdate.Attributes[attributeName];
                    if (attribute != null)
                    {
                        AttributeComparison tmpResolvedConflict;
                        if (!IsConflictResolved(attributeName, out tmpResolvedConflict))
                        {
                            // With no stored resolution, the comparison decides. For example,
                            // stored null and import 5 give KeepNew and the value is copied, while
                            // stored 4 and import 5 leave the stored value.
                            tmpResolvedConflict = CompareAttribute(featureForUpdate, feature, attributeName);
                        }
                        // Only attributes resolved or compared as KeepNew are overwritten. KeepOld,
                        // Conflict and Equal leave the stored value.
                        if (tmpResolvedConflict == AttributeComparison.KeepNew)
                        {
                            featureForUpdate.Attributes[attributeName].Value = ConvertAttributeValue(attributeName, fidMapping, featureForUpdate, foreignKeysFieldsCache);
                        }
                    }
                }
                SetValuesOfSpecialAttributes(featureForUpdate, fidMapping);
                // Only a feature whose attributes actually changed is written back.
                if (featureForUpdate.Modified)
                {
                    try {
                        featureForUpdate.FeatureClass.UpdateFeature(ref featureForUpdate, true, true, true);
                    } catch (IndustryModelException ex) {
                        if (IndustryModelException.IsDatabaseOperationException(ex)) {
                            throw new UnableToImportFeatureException(this, ex);
                        }
                        throw;
                    }
                }
                // UpdateFeature takes the feature by ref, so the instance it leaves is the one
                // recorded in fidMapping and featuresInMainDocument.
                fidMapping[Feature.FID] = featureForUpdate.FID;
                featuresInMainDocument[0] = featureForUpdate;
            }
        }
        
        public virtual void ResetMatchingState()
        {
            // Clears exclusion, errors and lookup results so the next FindFeaturesInMainDocument
            // queries again. Resolved conflicts, report records, the dummy flag and the imported
            // records are kept.
            isExcluded = false;
            errors = null;
            featuresInMainDocument = null;
            isNewFeature = null;
        }

        internal void AddError(DataMatchingError error) {
            if (errors == null) {
                errors = new List<DataMatchingError>();
            }
            // Duplicates are judged by List.Contains, that is by DataMatchingError equality.
            if (!errors.Contains(error)) {
                errors.Add(error);
            }
        }

        /// <summary>
        /// Queries the main class of the same name for features whose matching attribute equals the
        /// import value. A missing class or a null value records an error and leaves a matched
        /// state with no candidate, so the feature is neither treated as new nor ready. Zero hits
        /// mark it new, one hit marks it matched, and more hits also add MultipleMatchingFeatures.
        /// </summary>
        [NotNull]
        protected virtual Feature[] InternalFindFeaturesInMainDocument([NotNull] TBConnection connection)
        {
            FeatureClass mainFC = connection.FeatureClasses[feature.FeatureClass.Name];
            if (mainFC == null)
            {
                AddError(DataMatchingError.CanNotFindMainFeatureClass(feature.FeatureClass));
                isNewFeature = false;
                return new Feature[0];
            }
            Attribute attr = feature.Attributes[matchingAttribute];
            if (attr.IsDBNull)
            {
                AddError(DataMatchingError.MatchingAttributeIsNull(attr, feature));
                isNewFeature = false;
                return new Feature[0];
            }
            // Only the column name is formatted into the SQL, while the value goes through the
            // :value parameter; a matching attribute ID, for example, gives "ID = :value".
            string sql = string.Format(CultureInfo.InvariantCulture, "{0} = :value", attr.Name);
            ICollection<DataParameter> param = new[]
                    {
                        new DataParameter("value", attr.DbDataType, attr.Value, ParameterDirection.Input),
                    };

            IList<Feature> features = mainFC.GetFeatures(sql, param);
            if (features.Count > 1)
            {
                AddError(DataMatchingError.MultipleMatchingFeatures());
            }
            Feature[] featureArray = new Feature[features.Count];
            for (int i = 0; i < features.Count; i++) {
                featureArray[i] = features[i];
            }
            isNewFeature = featureArray.Length == 0;
            return featureArray;
        }

        protected HashSet<string> GetAttributesToIgnoreInMatching()
        {
            var attributesToIgnoreInMatching = new HashSet<string>(EqualityComparers.StringEqualityComparer.Instance);
            FeatureClass fc = Feature.FeatureClass;
            // The primary key is always left out, because ImportIntoMainDocument assigns the main
            // FID itself.
            attributesToIgnoreInMatching.Add(fc.Attributes.PrimaryKey.Name);
            if (fc.IsJobEnabled)
            {
                attributesToIgnoreInMatching.Add("JOB_VERSION");
            }
            // Line and collection classes leave out LENGTH when two-dimensional and LENGTH2D and
            // LENGTH3D otherwise. Polygon and collection classes leave out AREA, so collection
            // classes leave out both.
            if (fc.Type == FeatureClassType.LineString || fc.Type == FeatureClassType.CompoundLineString || fc.Type == FeatureClassType.CompoundLineString || fc.Type == FeatureClassType.Collection)
            {
                if (fc.Dimensions == 2)
                {
                    attributesToIgnoreInMatching.Add("LENGTH");
                }
                else
                {
                    attributesToIgnoreInMatching.Add("LENGTH2D");
                    attributesToIgnoreInMatching.Add("LENGTH3D");
                }
            }
            if (fc.Type == FeatureClassType.Polygon || fc.Type == FeatureClassType.CompoundPolygon || fc.Type == FeatureClassType.Collection)
            {
                attributesToIgnoreInMatching.Add("AREA");
            }
            // The class name is compared ignoring case, so any spelling of WW_MANHOLE also drops
            // its section counts.
            if (string.Equals(fc.Name, "WW_MANHOLE", StringComparison.InvariantCultureIgnoreCase))
            {
                attributesToIgnoreInMatching.Add("NR_INPUT_SECTION");
                attributesToIgnoreInMatching.Add("NR_OUTPUT_SECTION");
            }
            return attributesToIgnoreInMatching;
        }

        protected virtual HashSet<string> GetSpecialAttributesForMatching()
        {
            // The base class has no special attributes; derived classes return names here and fill
            // them in SetValuesOfSpecialAttributes.
            var specialAttributesForMatching = new HashSet<string>(EqualityComparers.StringEqualityComparer.Instance);
            return specialAttributesForMatching;
        }

        protected virtual void SetValuesOfSpecialAttributes(Feature f, IDictionary<long, long> fidMapping)
        {
        }

        /// <summary>
        /// Always reads the value from the import feature; targetFeature is used only to reach the
        /// main connection for class ID lookups. A null value stays null. Imported-feature records
        /// follow their own rules. Elsewhere, foreign key columns are remapped through fidMapping
        /// and other values are returned unchanged.
        /// </summary>
        protected object ConvertAttributeValue(string attributeName, IDictionary<long, long> fidMapping, Feature targetFeature, IDictionary<FeatureClass, HashSet<string>> foreignKeysFieldsCache)
        {
            FeatureClass fc = Feature.FeatureClass;
            Attribute a = Feature.Attributes[attributeName];
            if (a == null)
            {
                throw new ArgumentOutOfRangeException("attributeName");
            }
            if (a.IsDBNull)
            {
                return null;
            }
            // On the imported-feature class, FID_MATCHED fields are kept as they are, class ID
            // fields are translated between connections, and FID_PARENT is remapped when the
            // referenced feature was already imported.
            if ("WW_IMPORTED_FEATURE".Equals(fc.Name, StringComparison.InvariantCultureIgnoreCase))
            {
                if ("FID_MATCHED".Equals(attributeName, StringComparison.InvariantCultureIgnoreCase)
                    || "FID_MATCHED_PARENT".Equals(attributeName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return a.Value;
                }
                if ("F_CLASS_ID".Equals(attributeName, StringComparison.InvariantCultureIgnoreCase)
                    || "F_CLASS_ID_PARENT".Equals(attributeName, StringComparison.InvariantCultureIgnoreCase))
                {
                    // The ID is translated through the class name: the class with that ID on the
                    // import side, then the class with the same name on the main side, whose ID is
                    // returned. If either class is missing, the result is null.
                    FeatureClass fcImported = fc.Connection.FeatureClasses[a.ValueLong];
                    if (fcImported == null)
                    {
                        return null;
                    }
                    FeatureClass targetFC = targetFeature.FeatureClass.Connection.FeatureClasses[fcImported.Name];
                    if (targetFC == null)
                    {
                        return null;
                    }
                    return targetFC.ID;
                }
                if ("FID_PARENT".Equals(attributeName, StringComparison.InvariantCultureIgnoreCase))
                {
                    long mappedValue;
                    if (fidMapping.TryGetValue(a.ValueLong, out mappedValue))
                    {
                        return mappedValue;
                    }
                    return a.Value;
                }
            }
            bool isForeignKey;
            if (a.IsPrimaryKey)
            {
                isForeignKey = false;
            }
            else
            {
                HashSet<string> foreignKeysFieldsNames;
                // Foreign key column names for each class are built once and cached in the
                // caller's dictionary. For each relation between feature classes, the column on
                // this class's side is added unless it is the primary key. Lookups ignore case.
                if (!foreignKeysFieldsCache.TryGetValue(fc, out foreignKeysFieldsNames))
                {
                    foreignKeysFieldsNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    foreach (Relation rel in fc.Connection.Relations[fc.Name])
                    {
                        if (rel.RelationBetweenFeatureClasses)
                        {
                            if (fc.Equals(rel.ParentFeatureClass) && !string.Equals(fc.Attributes.PrimaryKey.Name, rel.ParentColumnName, StringComparison.Ordinal))
                            {
                                foreignKeysFieldsNames.Put(rel.ParentColumnName);
                            }
                            if (fc.Equals(rel.ChildFeatureClass) && !string.Equals(fc.Attributes.PrimaryKey.Name, rel.ChildColumnName, StringComparison.Ordinal))
                            {
                                foreignKeysFieldsNames.Put(rel.ChildColumnName);
                            }
                        }
                    }
                    foreignKeysFieldsCache.Add(fc, foreignKeysFieldsNames);
                }
                isForeignKey = foreignKeysFieldsNames.Contains(attributeName);
            }
            if (isForeignKey)
            {
                long mappedValue;
                // For example, a foreign key holding 17 that fidMapping maps to 1042 becomes 1042.
                // Values not imported in this run keep their original number.
                if (fidMapping.TryGetValue(a.ValueLong, out mappedValue))
                {
                    return mappedValue;
                }
                return a.Value;
            }
            return a.Value;
        }

        /// <summary>
        /// Each entry is written as key=number, with entries separated by commas and numbers being
        /// the enum's integer values. Backslashes and equals signs in keys are prefixed with a
        /// backslash, so the key A=B is written A\=B. The global entry has an empty key and so
        /// starts directly with its equals sign.
        /// </summary>
        [CanBeNull]
        protected internal static string StoreResolvedConflicts([CanBeNull] HashMap<string, AttributeComparison> resolved) {
            if (resolved == null || resolved.Count == 0) {
                return null;
            }
            var builder = new System.Text.StringBuilder();
            foreach (var keyValue in resolved) {
                string key = keyValue.Key;
                for (int i = 0; i < key.Length; i++) {
                    var c = key[i];
                    switch (c) {
                    case '=':
                        builder.Append(@"\=");
                        break;
                    case '\\':
                        builder.Append(@"\\");
                        break;
                    default:
                        builder.Append(c);
                        break;
                    }
                }
                builder.Append('=');
                builder.Append(((int)keyValue.Value).ToString(CultureInfo.InvariantCulture));
                builder.Append(',');
            }
            // Drops the trailing comma; the map is known not to be empty here, so at least one
            // entry was written.
            --builder.Length;

            return builder.ToString();

        }
        /// <summary>
        /// The inverse of StoreResolvedConflicts. A null or empty string returns true and changes
        /// nothing. A key runs to the first unescaped equals sign, and a backslash takes the next
        /// character literally. It fails when the text ends before the equals sign or right after
        /// it, or when the number is not an integer.
        /// </summary>
        protected internal static bool ParseResolvedConflicts([CanBeNull] string saved, [CanBeNull] ref HashMap<string, AttributeComparison> resolved) {
            if (!string.IsNullOrEmpty(saved)) {
                for (int first = 0;;) {
                    var keyBuilder = new System.Text.StringBuilder();
                    bool escaped = false;
                    for (;;) {
                        if (first == saved.Length) {
                            return false;
                        }
                        char c = saved[first++];
                        if (escaped) {
                            escaped = false;
                            keyBuilder.Append(c);
                            continue;
                        }
                        if (c == '\\') {
                            escaped = true;
                            continue;
                        }
                        if (c == '=') {
                            break;
                        }
                        keyBuilder.Append(c);
                    }
                    if (first == saved.Length) {
                        return false;
                    }
                    var numberBuilder = new System.Text.StringBuilder();
                    // At least one character is read, and reading continues up to the next comma
                    // or the end of the text.
                    do {
                        numberBuilder.Append(saved[first++]);
                    } while (first < saved.Length && saved[first] != ',');
                    int number;
                    if (!int.TryParse(numberBuilder.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out number)) {
                        return false;
                    }
                    if (resolved == null) {
                        resolved = new HashMap<string, AttributeComparison>(EqualityComparers.StringEqualityComparer.Instance);
                    }
                    resolved[keyBuilder.ToString()] = (AttributeComparison)number;
                    if (first == saved.Length) {
                        break;
                    }
                    // Steps past the comma. A trailing comma therefore makes the next key loop
                    // reach the end and return false.
                    ++first;
                }
            }
            return true;
        }

        /// <summary>
        /// Shared empty array for features with no imported records, so imported is never null.
        /// </summary>
        private static readonly API.ImportedFeature[] NoImportedFeatures = new API.ImportedFeature[0];

        private readonly Feature feature;

        private readonly string matchingAttribute;

        /// <summary>
        /// Private copy of the supplied imported records; ImportedFeatures returns it directly.
        /// </summary>
        private readonly API.ImportedFeature[] imported;

        private bool isExcluded = false;

        private bool isDummyFeature = false;

        /// <summary>
        /// Null until the first AddError and again after ResetMatchingState.
        /// </summary>
        private List<DataMatchingError> errors;

        /// <summary>
        /// Null means the lookup has not run, an empty array means no match, one element means
        /// matched, and several mean the match is ambiguous.
        /// </summary>
        private Feature[] featuresInMainDocument;

        /// <summary>
        /// Null means the new or matched state is unknown, and readers of IsNewFeature and
        /// MatchingFeature throw.
        /// </summary>
        private bool? isNewFeature;

        /// <summary>
        /// Keyed by attribute name, with the empty string holding the global resolution; created on
        /// first use.
        /// </summary>
        private HashMap<string, AttributeComparison> resolvedConflicts;

        private ParentFeatureMatchHelper parentFeatureMatchHelper;

        [CanBeNull]
        private readonly WasteWaterOptions options;

        /// <summary>
        /// Per feature class name, the attributes that CompareAttribute compares by relative
        /// percentage tolerance instead of exact equality.
        /// </summary>
        private readonly HashMap<string, List<string>> attributesCheckTolerance
            = new HashMap<string, List<string>>()
            {
                {"WW_SECTION",
                new List<string> {
                    "TOTAL_LENGTH",
                    "PIPE_LENGTH",
                    "INPUT_Z",
                    "OUTPUT_Z",
                    "START_Z",
                    "END_Z"
                    }
                },
                {"WW_MANHOLE",
                new List<string> {
                    "BOTTOM_ELEVATION"
                    }
                }
            };

        /// <summary>
        /// Conflict report records per attribute; those with FID -1 are not yet in the database.
        /// </summary>
        private readonly HashMap<string, API.ReportImportConflict> importConflicts = new HashMap<string, Modules.WasteWater.API.ReportImportConflict>();

        /// <summary>
        /// Records whose conflict was resolved, kept so GetSolvedConflictsToRemoveFromDB can return
        /// their stored FIDs.
        /// </summary>
        private readonly HashMap<string, API.ReportImportConflict> solvedConflictsRemoveFromDB = new HashMap<string, Modules.WasteWater.API.ReportImportConflict>();
        /// <summary>
        /// Existing and import display texts per attribute, read when a new report record is built.
        /// </summary>
        private readonly HashMap<string, KeyValuePair<string, string>> attributeValues = new HashMap<string, KeyValuePair<string, string>>();
    }
}
