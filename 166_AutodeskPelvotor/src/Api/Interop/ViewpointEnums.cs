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
    eSTATUS_LOCK_FAILED,
    eSTATUS_CANNOT_ACCESS_DELETED_ITEM,
    eSTATUS_ITEM_MODIFIED_EXTERNALLY,
    eSTATUS_UNKNOWN_ERROR,
  }

  /// <summary>
  /// The parts of a saved item, one bit each (LcOpLightItem.GetSavedItemPart gives the part of a light's part); the
  /// members that 008's clash tests name: the name and comments of any item, and the fields of a clash result.
  /// </summary>
  [System.Flags]
  public enum SavedItemParts
  {
    DisplayName = 0x1,
    Comments = 0x2,
    Status = 0x100,
    Priority = 0x200,
    Description = 0x400,
    Distance = 0x800,
    CreatedTime = 0x1000,
    ApprovedTime = 0x2000,
    ApprovedBy = 0x4000,
    AssignedTo = 0x8000,
    BoundingBox = 0x10000,
    Center = 0x20000,
    ExternalLink = 0x40000,
  }

  /// <summary>
  /// Where a saved view's hide and material attributes come from (LcOpKernelEx.SetViewSavedAttributeStatus); no file names a member.
  /// </summary>
  public enum SaveAttributeSource
  {
  }

  /// <summary>
  /// What an export plug-in's Export answers (LcOpExportPlugin casts the native value); the members the files name.
  /// </summary>
  public enum LcOpPluginExportStatus
  {
    eEXPORT_OK,
    eEXPORT_FAIL,
    eEXPORT_CANCELED,
    eEXPORT_NA,
    eEXPORT_UNIMPLEMENTED,
    eEXPORT_CANT_OPEN,
    eEXPORT_NO_ROOM,
    eEXPORT_OUTPUT_TOO_LARGE,
    eEXPORT_RESAVE_DISALLOWED,
  }
}
