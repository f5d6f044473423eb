using System;
using Autodesk.Pelvotor.Internal.ApiImplementation.Schema;

namespace Autodesk.Pelvotor.Api.Schema
{
/// <summary>
/// The members of Field that the simple, complex, group and vector fields override. A plain Field
/// has no access classes and no value type of its own.
/// </summary>
public partial class Field
{
  internal virtual object GetDynamicValue(ReadAccessor reader)
  {
    return null;
  }

  internal virtual void SetDynamicValue(EditAccessor editor, object value)
  {
    throw new NotSupportedException("Not feasible to set values onto this schema field");
  }

  internal virtual object GetDynamicDefaultValue()
  {
    return null;
  }

  internal virtual Type SimpleType
  {
    get { return null; }
  }

  internal virtual IDataReadAccess GetReadAccess(ReadAccessor accessor)
  {
    return null;
  }

  internal virtual IDataEditAccess GetEditAccess(EditAccessor accessor)
  {
    return null;
  }

  /// <summary>
  /// The read access class for this field, or null where there is none.
  /// </summary>
  protected virtual Type InternalGetReadAccessType()
  {
    return null;
  }

  /// <summary>
  /// The edit access class for this field, or null where there is none.
  /// </summary>
  protected virtual Type InternalGetEditAccessType()
  {
    return null;
  }
}
}
