/*
 * Exposes a read accessor on schema data objects that implement this interface.
 */
using Autodesk.Pelvotor.Api.Schema;

namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{
  public interface IDataReadAccess
  {
    ReadAccessor Accessor { get; }
  }
}
