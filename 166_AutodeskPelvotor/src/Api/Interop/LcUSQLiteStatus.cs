namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The status of a call on the document database (SQLite's result codes). The host's status is
  /// cast straight into this enum, so its members keep SQLite's values.
  /// </summary>
  public enum LcUSQLiteStatus
  {
    eOK = 0,
    eROW = 100,
    eDONE = 101,
  }

  /// <summary>
  /// The type of a column value in the document database. The host's data type is cast straight
  /// into this enum, so it keeps the host's values (SQLite's fundamental types).
  /// </summary>
  public enum LcUSQLiteDataType
  {
    eINTEGER = 1,
    eFLOAT = 2,
    eTEXT = 3,
    eBLOB = 4,
    eNULL = 5,
  }
}
