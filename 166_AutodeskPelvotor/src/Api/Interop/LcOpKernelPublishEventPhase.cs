/*
 * Names two publish event phases: pre-publish as 0, post-publish as 1.
 */
#pragma warning restore 1587

namespace Autodesk.Pelvotor.Api.Interop {
#pragma warning restore 1570, 1591

  public enum LcOpKernelPublishEventPhase {
    ePRE_PUBLISH = 0,
    ePOST_PUBLISH = 1
  }
}
