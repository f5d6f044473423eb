using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
  public enum NativeHandleOwnership
  {
    /// <summary>
    /// eINVALID is zero, so a default-initialized value reads as invalid.
    /// </summary>
    eINVALID,
    eEXTERNAL,
    eWRAPPER,
    eREF_COUNTED,
    eWEAK_REFERENCE
  } ;
}
