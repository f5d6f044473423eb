/*
 * Bit-flag set of reactions stored in a long; members combine with |, for example AbortAction |
 * CloseWorkspace is 3, and None is 0.
 */
using System;

namespace Autodesk.Map.IM.Exception
{
  [Flags]
  public enum Response : long
  {
    /// <summary>
    /// None is 0, so HasFlag(Response.None) is true for every value; test it with == instead.
    /// </summary>
    None           = 0,
    AbortAction    = (1 << 0),
    CloseWorkspace = (1 << 1),
    LogoutUser     = (1 << 2),
    ASK_USER_ABOUT_CER = (1 << 3),
    Recalculate    = (1 << 4),
    Unsupported    = (1 << 5),
    Fatal          = (1 << 6),
    Ignore         = (1 << 7),
    RetryAllow     = (1 << 8),
    ShowMessageBox = (1 << 9)
  }
}
