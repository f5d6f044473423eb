namespace Autodesk.Pelvotor.Api.Interop
{
  // The native layouts that the diff and property-category vectors name as their nested __Internal
  // records and that no file holds: opaque records, only ever handled through pointers handed to
  // and from the native layer.
  public partial class LcOpDiffDetailVector
  {
    public struct __Internal
    {
    }
  }

  public partial class LcOpDiffInfoVector
  {
    public struct __Internal
    {
    }
  }

  public partial class LcOpPropertyCategoryInfoVector
  {
    public struct __Internal
    {
    }
  }
}
