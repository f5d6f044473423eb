/*
 * Lists the ownership kinds a native handle can have. The first nine get implicit values counting
 * up from zero in declaration order. The names after them are aliases that reuse those same
 * values.
 */
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
  public enum NativeHandleOwnership
  {
    eINVALID,
    eEXTERNAL,
    eWRAPPER,
    eREF_COUNTED,
    eWEAK_REFERENCE,
    eQUEUE,
    eMANAGED,
    eGUARD,
    eEXTERNAL_VALID_UNTIL_NEXT_QUERY,
    /// <summary>
    /// Names other wrappers use for the values above.
    /// </summary>
    eNONE = eINVALID,
    /// <summary>
    /// Each alias has the same value as its target, so a switch can hold only one of them as a case
    /// label.
    /// </summary>
    eUNKNOWN = eINVALID,
    eOWNED = eWRAPPER,
    eOWN = eWRAPPER,
    eWRAPPED = eWRAPPER,
    eOWNED_BY_OTHER = eEXTERNAL,
    Hard = eWRAPPER,
    Weak = eWEAK_REFERENCE,
    SwOwns = eMANAGED,
    Managed = eMANAGED,
    Write = eWRAPPER,
    You = eEXTERNAL,
    Unknown = eINVALID,
    Reference = eEXTERNAL,
    Mixed = eEXTERNAL,
    Owner = eWRAPPER,
    kCollection = eEXTERNAL,
    Copy = eWRAPPER,
    Standard = eREF_COUNTED,
    ThirdParty = eEXTERNAL
  } ;
}
