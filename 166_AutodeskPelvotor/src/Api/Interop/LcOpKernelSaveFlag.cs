/*
 * Defines a single save flag, save-as-copy, with value 1.
 */
namespace Autodesk.Pelvotor.Api.Interop {
public enum LcOpKernelSaveFlag {
  eSAVE_AS_COPY = 1
}
}
