/*
 * Exposes an edit accessor on schema data objects that implement this interface.
 */
using Autodesk.Pelvotor.Api.Schema;

namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{
  public interface IDataEditAccess
  {
    EditAccessor Accessor { get; }
  }
}
