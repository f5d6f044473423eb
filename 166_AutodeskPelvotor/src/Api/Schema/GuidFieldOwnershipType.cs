using System;

namespace Autodesk.Pelvotor.Api.Schema
{
  /// <summary>
  /// Defines the owner of a schema GUID contained within a Field instance.
  /// </summary>
  /// <seealso cref="Field"/>
  public enum GuidFieldOwnershipType {
  
    /// <summary>
    /// No special significance for the GUID.
    /// </summary>
    Generic = 0,

    /// <summary>
    /// The GUID is the unique identifier (id) of the schema object that the Field
    /// represents.
    /// </summary>
    Identifier,

    /// <summary>
    /// Any GUID with a unique owner and which allows the owner to find the GUID
    /// by searching all the GUIDs an object contains.
    /// </summary>
    UniqueReference,

    /// <summary>
    /// Any GUID with multiple owners and which allows the owner to find the GUID
    /// by searching all the GUIDs an object contains.
    /// </summary>
    SharedReference,

    /// <summary>
    /// Any GUID which does not allow the owner to find the GUID by searching all
    /// the GUIDs an object contains.
    /// </summary>
    WeakReference,

    /// <summary>
    /// The GUID is the unique identifier (id) of the schema object that owns the
    /// structure of which this field is a part.
    /// </summary>
    OwnerReference,

    /// <summary>
    /// The GUID refers to a key in a schema owned by a different object.
    /// </summary>
    ExternalReference
  };
}
