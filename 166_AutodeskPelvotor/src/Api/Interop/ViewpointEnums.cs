namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The parts a native viewpoint holds, one bit each in the mask that is its first int
  /// (LcNvViewPoint.HasPart tests it; CopyFrom copies bits 0 to 11).
  /// </summary>
  [System.Flags]
  public enum LcNvViewPointParts
  {
    eCAMERA = 1,
    eLINEAR_SPEED = 2,
    eANGULAR_SPEED = 4,
    eFOCAL_DISTANCE = 8,
    eRENDER_STYLE = 16,
    eLIGHTING = 32,
    eWORLD_UP_VECTOR = 64,
    eTOOL = 128,
    eVIEWER = 256,
  }

  /// <summary>
  /// What a saved-items element answers to an edit (SavedItemsElementImpl turns each into its exception).
  /// </summary>
  public enum LcOpSavedItemsElementStatus
  {
    eSTATUS_OK,
    eSTATUS_DUPLICATE_GUID,
    eSTATUS_INVALID_PARENT,
    eSTATUS_INVALID_INDEX,
    eSTATUS_ITEM_HAS_PARENT,
    eSTATUS_MOVE_PARENT_TO_CHILD,
  }
}
