/*
 * Names three save phases by number: query as 0, pre as 1, post as 2.
 */
#pragma warning restore 1587

namespace Autodesk.Pelvotor.Api.Interop {
#pragma warning restore 1570, 1591

  public enum LcOpSaveCommonEventSaveCommonEventPhase {
    eSAVECOMMON_PHASE_QUERY = 0,
    eSAVECOMMON_PHASE_PRE = 1,
    eSAVECOMMON_PHASE_POST = 2
  }

}
