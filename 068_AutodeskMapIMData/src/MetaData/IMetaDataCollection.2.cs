namespace Autodesk.Map.IM.Data.MetaData;

/// <summary>
/// Interface for implementing a metadata collection for a given type of object.
/// </summary>
public interface IMetaDataCollection
{
    /// <summary>
    /// Load all the lazy attributes.
    /// </summary>
    /// <param name="entry">The entry to load.</param>
    void LoadLazyValues(MetaDataEntry entry);

    /// <summary>
    /// Update the metadata in the TB_METADATA tables of the database.
    /// </summary>
    /// <param name="entry">The object to be updated.</param>
    void Update(MetaDataEntry entry);

    /// <summary>
    /// Delete the metadata in the TB_METASTATUS table of the database.
    /// </summary>
    /// <param name="entry">The object to be deleted.</param>
    void Delete(MetaDataEntry entry);

    /// <summary>
    /// Reset the status of the metadata collection.
    /// </summary>
    void Reset();

    /// <summary>
    /// Called before attribute is changed.
    /// </summary>
    /// <param name="entry">Affected instance.</param>
    /// <param name="name">Name of the attribute to be changed.</param>
    /// <param name="index">Index of the attribute to be changed.</param>
    /// <param name="oldValue">Old value of the attribute.</param>
    /// <param name="newValue">New value that will the atribute get after change is made.</param>
    void AttributeModifying(MetaDataEntry entry, string name, int index, object oldValue, object newValue);

    /// <summary>
    /// Query to determine the information about the metadata for the feature class..
    /// </summary>
    /// <returns>The information of the metadata of the featureclass</returns>
    MetaDataInformation GetMetaDataInfo();
}
