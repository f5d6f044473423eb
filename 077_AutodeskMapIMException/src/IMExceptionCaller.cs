using System;

namespace Autodesk.Map.IM.Exception
{
  #pragma warning disable 618 // suppress warning: obsolete
  public enum IMExceptionCaller
  {
    /// <summary>
    /// With two names on the value 0, which name ToString returns for it is not fixed.
    /// </summary>
    [Obsolete("Oracle has been renamed to Database", false)] Oracle      = Database,
                                                             Database    = 0,
    [Obsolete("TB3Server has been renamed to Server", false)] TB3Server  = Server,
                                                             Server      = 1,
    [Obsolete("TB3Client has been renamed to Client", false)] TB3Client  = Client,
                                                             Client      = 2,
                                                             COMPONENT_OSM = 3,
                                                             COMPONENT_TA  = 4,
  }
  #pragma warning restore 618
}
