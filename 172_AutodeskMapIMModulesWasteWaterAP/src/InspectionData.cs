using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;
// ReSharper disable StringLiteralTypo

namespace Autodesk.Map.IM.Modules.WasteWater.API;
/// <summary>
/// Represents an inspection data.
/// </summary>
[FeatureItem("WW_INSPECTION_COLLECTION")]
public class InspectionData : FeatureItem
{
    /// <summary>Maintenance contract covering the inspections tasks</summary>
    public const int INSPECTION_CONTRACT_TYPE_ID = 2;
    /// <summary>Feature class name.</summary>
    public const string FEATURE_CLASS_NAME = "WW_INSPECTION_COLLECTION";
    /// <summary>description - An editable field for the user to provide information about the outcome.  Free text substantive contents.  Does not include MSM information.</summary>
    public const string ATTRIBUTE_DESCRIPTION = "DESCRIPTION";
    /// <summary>fid_import - Unique id of data import which created that networkpiece</summary>
    public const string ATTRIBUTE_FID_IMPORT = "FID_IMPORT";
    /// <summary>id_regulations - Links to legal regulations, respectively like inspection instructions and leak tightness instructions</summary>
    public const string ATTRIBUTE_ID_REGULATIONS = "ID_REGULATIONS";
    /// <summary>is_film - Indicates that a wastewater network has been filmed</summary>
    public const string ATTRIBUTE_IS_FILM = "IS_FILM";
    /// <summary>is_inspection - Specifies that the wastewater network has been inspected visually</summary>
    public const string ATTRIBUTE_IS_INSPECTION = "IS_INSPECTION";
    /// <summary>is_leak_tightness - Indicates that there is a leak tightness test conducted on a wastewater network.</summary>
    public const string ATTRIBUTE_IS_LEAK_TIGHTNESS = "IS_LEAK_TIGHTNESS";
    /// <summary>name_number - An editable field for the user to provide names or numbers indicating location of the inspected pipeline.</summary>
    public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
    /// <summary>narrative - An editable field for the user to provide free text info about the inspection.</summary>
    public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
    /// <summary>
    /// Retrieves the contract with type id 2
    /// </summary>
    [ClearFeatureCacheField]
    private FeatureItemCollection<Contract>? collectionContracts;
    /// <summary>
    /// Retrieves films assigned to this inspection collection
    /// </summary>
    [ClearFeatureCacheField]
    private FeatureItemCollection<Film>? collectionFilms;
    /// <summary>Retrieves a list of inspection for the collection</summary>
    [ClearFeatureCacheField]
    private FeatureItemCollection<Inspection>? collectionInspections;
    #region internal

    /// <summary>
    /// Initializes a new instance of the <see cref="InspectionData"/> class.
    /// </summary>
    /// <param name="feature">The feature.</param>
    public InspectionData([NotNull] Feature feature)
        : base(feature)
    {
    }

    #endregion

    #region Methods
    /// <summary>
    /// Gets the inspection contract with the type id.
    /// </summary>
    /// <param name="inspection">The inspection whose contract we want to have</param>
    /// <returns>
    /// Inspection contract or null.
    /// </returns>
    [CanBeNull]
    public Contract? GetInspectionContract([NotNull] Inspection? inspection)
    {
        // The null check runs before any contract lookup, so a null inspection throws even when
        // the collection has no contracts at all.
        if (inspection == null)
            throw new ArgumentNullException(nameof(inspection));
        // Reading Contracts loads and caches the child collection on first use; later calls reuse
        // the same instance until the cached field is cleared.
        FeatureItemCollection<Contract> cts = Contracts;
        // no contract 
        if (cts.Count == 0)
            return null;
        // one contract rule consistency checked on edit time - shoud be valid contract type
        if (cts.Count == 1)
            return cts[0];
        // two and more contracts - first identify the contracts of type 2 - inspection contract
        List<Contract> candidates = new List<Contract>();
        // Only reached with two or more contracts, so only this case filters by type; a single
        // contract is returned above whatever its type.
        foreach (IFeatureItem item in cts)
        {
            // The cast assumes every item in the Contracts collection is a Contract, which holds
            // because the collection is typed FeatureItemCollection<Contract>.
            Contract cTest = (Contract)item;
            // Only contracts of type 2 count as inspection contracts here. For example, three
            // contracts of types 1, 2 and 3 leave one candidate, the type 2 contract, and it is
            // returned.
            if (cTest.ContractTypeID == INSPECTION_CONTRACT_TYPE_ID)
                candidates.Add(cTest);
        }
        // no inspection contracts - return null
        if (candidates.Count == 0)
            return null;
        // one inspection contract - return it
        if (candidates.Count == 1)
            return candidates[0];
        // more than one try match type and contract
        if (inspection.IDContract.HasValue)
        {
            // With several inspection contracts, the inspection's own contract id decides. If the
            // inspection has no contract id, the result is null instead of an arbitrary candidate.
            foreach (Contract test in candidates)
            {
                // When several candidates share the same id, the first one in collection order
                // wins.
                if (test.IDContract == inspection.IDContract.Value)
                    return test;
            }
        }
        // Null covers several inspection contracts where none matches the inspection's contract
        // id.
        return null;
    }
    #endregion Methods

    #region Properties

    /// <summary>Gets or sets the description.</summary>
    /// <value>The description.</value>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_DESCRIPTION)]
    [AttributeValidationRule("WW_INSPECTION_COLLECTION", ATTRIBUTE_DESCRIPTION)]
    public string Description
    {
        get
        {
            // A DB null is read back as an empty string, so callers never receive null despite the
            // CanBeNull mark.
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DESCRIPTION);
            if (attr.IsDBNull)
                return string.Empty;
            return attr.ValueString!;
        }
        set
        {
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_DESCRIPTION);
            // Null and empty are both stored as an empty string rather than DB null. A value that
            // is set and then read back therefore always comes out as empty, never null.
            if (!string.IsNullOrEmpty(value))
                attr.Value = value;
            else
                attr.Value = string.Empty;
        }
    }
    /// <summary>Gets or sets the fid import.</summary>
    /// <value>The fid import.</value>
    [FeatureAttribute(ATTRIBUTE_FID_IMPORT)]
    [AttributeValidationRule("WW_INSPECTION_COLLECTION", ATTRIBUTE_FID_IMPORT)]
    public long? ImportFID
    {
        get
        {
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_IMPORT);
            return attr.ValueNullableLong;
        }
        set
        {
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_FID_IMPORT);
            // A missing value is written as null so the column becomes DB null instead of 0.
            if (value.HasValue)
                attr.Value = value.Value;
            else
                attr.Value = null;
        }
    }
    /// <summary>
    /// Reference to regulations - use attachment construct to download instructions/leaks doc
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_ID_REGULATIONS)]
    [AttributeValidationRule("WW_INSPECTION_COLLECTION", ATTRIBUTE_ID_REGULATIONS)]
    public long? RegulationsID
    {
        get
        {
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_REGULATIONS);
            return attr.ValueNullableLong;
        }
        set
        {
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_ID_REGULATIONS);
            if (value.HasValue)
                attr.Value = value.Value;
            else
                attr.Value = null;
        }
    }

    /// <summary>
    /// Is pipe filmed (indicator)
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_IS_FILM)]
    [AttributeValidationRule("WW_INSPECTION_COLLECTION", ATTRIBUTE_IS_FILM)]
    public bool? IsFilm
    {
        get
        {
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_IS_FILM);
            return attr.ValueNullableBool;
        }
        set
        {
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_IS_FILM);
            // Null keeps the tri-state meaning: "not recorded" stays distinct from false.
            if (value.HasValue)
                attr.Value = value.Value;
            else
                attr.Value = null;
        }
    }
    /// <summary>Is pipe inspected (indicator)</summary>
    [FeatureAttribute(ATTRIBUTE_IS_INSPECTION)]
    [AttributeValidationRule("WW_INSPECTION_COLLECTION", ATTRIBUTE_IS_INSPECTION)]
    public bool? IsInspection
    {
        get
        {
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_IS_INSPECTION);
            return attr.ValueNullableBool;
        }
        set
        {
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_IS_INSPECTION);
            if (value.HasValue)
                attr.Value = value.Value;
            else
                attr.Value = null;
        }
    }
    /// <summary>
    /// Is leak tightness test done (indicator)
    /// </summary>
    [FeatureAttribute(ATTRIBUTE_IS_LEAK_TIGHTNESS)]
    [AttributeValidationRule("WW_INSPECTION_COLLECTION", ATTRIBUTE_IS_LEAK_TIGHTNESS)]
    public bool? IsLeakTightness
    {
        get
        {
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_IS_LEAK_TIGHTNESS);
            return attr.ValueNullableBool;
        }
        set
        {
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_IS_LEAK_TIGHTNESS);
            if (value.HasValue)
                attr.Value = value.Value;
            else
                attr.Value = null;
        }
    }
    /// <summary>Gets or sets the name number.</summary>
    /// <value>The name number.</value>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
    [AttributeValidationRule("WW_INSPECTION_COLLECTION", ATTRIBUTE_NAME_NUMBER)]
    public string NameNumber
    {
        get
        {
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
            if (attr.IsDBNull)
                return string.Empty;
            return attr.ValueString!;
        }
        set
        {
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
            if (!string.IsNullOrEmpty(value))
                attr.Value = value;
            else
                attr.Value = string.Empty;
        }
    }
    /// <summary>Gets or sets the narrative.</summary>
    /// <value>The narrative.</value>
    [CanBeNull]
    [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
    [AttributeValidationRule("WW_INSPECTION_COLLECTION", ATTRIBUTE_NARRATIVE)]
    public string Narrative
    {
        get
        {
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
            if (attr.IsDBNull)
                return string.Empty;
            return attr.ValueString!;
        }
        set
        {
            Attribute attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
            if (!string.IsNullOrEmpty(value))
                attr.Value = value;
            else
                attr.Value = string.Empty;
        }
    }
    /// <summary>
    /// Gets the contracts which are related to this inspection collection
    /// </summary>
    /// <value>
    /// The contracts.
    /// </value>
    [NotNull]
    [ChildRelation("WW_CONTRACT", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<Contract> Contracts
    {
        get
        {
            if (collectionContracts == null)
            {
                // In memory mode there is no stored child table to query, so an empty collection
                // bound to the connection is used instead.
                if (IsMemoryMode)
                {
                    collectionContracts = new FeatureItemCollection<Contract>(Connection);
                }
                else
                {
                    // Children are selected where FID_INSPECTION_COLLECTION equals this record's
                    // FID.
                    collectionContracts = Get<Contract, FeatureItemCollection<Contract>>(Connection, "WW_CONTRACT",
                        "FID_INSPECTION_COLLECTION", FID);
                }
            }
            return collectionContracts;
        }
    }
    /// <summary>
    /// Returns the film assigned to inspection collection.
    /// </summary>
    /// <value>
    /// The films.
    /// </value>
    [NotNull]
    [ChildRelation("WW_FILM", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<Film> Films
    {
        get
        {
            if (collectionFilms == null)
            {
                if (IsMemoryMode)
                {
                    collectionFilms = new FeatureItemCollection<Film>(Connection);
                }
                else
                {
                    collectionFilms = Get<Film, FeatureItemCollection<Film>>(Connection, "WW_FILM",
                        "FID_INSPECTION_COLLECTION", FID);
                }
            }
            return collectionFilms;
        }
    }

    /// <summary>
    /// The inspection records
    /// </summary>
    [NotNull]
    [ChildRelation("WW_INSPECTION", "FID", "FID", RelationType.OneToMany)]
    public FeatureItemCollection<Inspection> Inspections
    {
        get
        {
            if (collectionInspections == null)
            {
                if (IsMemoryMode)
                {
                    collectionInspections = new FeatureItemCollection<Inspection>(Connection);
                }
                else
                {
                    collectionInspections = Get<Inspection, FeatureItemCollection<Inspection>>(Connection, "WW_INSPECTION",
                        "FID_INSPECTION_COLLECTION", FID);
                }
            }
            return collectionInspections;
        }
    }

    /// <summary>
    /// Gets the related import. This is the import which created the parent asset or record for the inspection collection
    /// This could be the async data import (shape file) or the data import which creates the assets and maintenace data during migration
    /// </summary>
    /// <value>
    /// The import.
    /// </value>
    /// <seealso cref="Import"/>
    [CanBeNull]
    [ParentRelation("WW_IMPORT", "FID", "FID_IMPORT")]
    public Import? Import
    {
        get
        {
            // With no import FID there is nothing to look up, so null is returned without touching
            // the database.
            if (!ImportFID.HasValue)
                return null;
            // Nothing is cached here, so every read fetches the import again through Get.
            return Get<Import>(Connection, "WW_IMPORT", ImportFID.Value);
        }
    }


    #endregion Properties

    #region implementation

    /// <summary>Validates the type of the feature.</summary>
    /// <param name="featureClass">The feature class.</param>
    /// <returns></returns>
    protected override bool IsValidFeatureClass(FeatureClass featureClass)
    {
        // The comparison is ordinal and case-sensitive, so the class name must match
        // "WW_INSPECTION_COLLECTION" exactly.
        return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
    }
    /// <summary>
    /// Validates if the specified feature is valid feature for this class
    /// </summary>
    /// <param name="feature">Feature to validate</param>
    /// <returns></returns>
    public static bool IsValidFeature(Feature? feature)
    {
        // A null feature is reported as invalid rather than throwing, which lets callers test an
        // untyped feature with this method before wrapping it.
        if (feature == null)
        {
            logger.Debug("argument is null");
            return false;
        }

        logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
        // This applies the same exact ordinal name rule as IsValidFeatureClass, so both checks
        // agree on which features belong to this class.
        return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
    }
    // ReSharper disable once InconsistentNaming
    private static readonly ILog logger = LogManager.GetLogger(typeof(InspectionData));
    #endregion
}
