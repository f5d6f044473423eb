namespace Autodesk.Pelvotor.Api.Schema {
  /// <summary>
  /// Defines the options for the ordering of the data of a vector-style field in a schema.
  /// </summary>
  public enum VectorFieldCollectionType {

    /// <summary>
    /// The data of the field is ordered as given.
    /// </summary>
    Unordered,

    /// <summary>
    /// The data of the field is put in the ordering of least-to-greatest.
    /// </summary>
    Ordered,

    /// <summary>
    /// The data of the field must be unique, and the the order of the data is irrelevant.
    /// </summary>
    UnorderedUnique,

    /// <summary>
    /// The data of the field must be unique, and the ordering of the data is put into the
    /// ordering of least-to-greatest.
    /// </summary>
    OrderedUnique
  };
}
