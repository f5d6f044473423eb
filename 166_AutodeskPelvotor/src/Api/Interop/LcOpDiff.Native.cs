/*
 * Exposes the options of a native comparison as typed get and set pairs over two private calls,
 * GetOption and SetOption, which pass the option's number and an int to DiffGetOption and
 * DiffSetOption. Flags cross as 0 or 1, enums as casts and the maximum as a raw int. The two
 * results and the detail vector come back as wrappers marked eEXTERNAL with this comparison as
 * parent.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The option, result and detail members of LcOpDiff that no file holds: each option is one of
  /// the native comparison's values, read and written through its number.
  /// </summary>
  public partial class LcOpDiff
  {
    /// <summary>
    /// The members number 0 to 19 in order and the number is what the native side receives, so
    /// MatchGeometry is 0, MaxInfo 14 and DetailsSelectBehavior 19; inserting or moving a member
    /// shifts every later option.
    /// </summary>
    private enum Option
    {
      MatchGeometry, DiffGeometry, MatchName, DiffName, DiffOverriddenMaterial, DiffOverriddenTransform,
      DiffProperties, MatchTree, DiffTree, MatchType, DiffType, MatchUniqueIds, DiffUniqueIds, DiffPath,
      MaxInfo, DiffInternalProperties, SummaryResultType, SummarySelectBehavior, DetailsResultType,
      DetailsSelectBehavior
    }

    /// <summary>
    /// Every typed getter ends here, so each read is one native call with no caching.
    /// </summary>
    private unsafe int GetOption(Option option)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      int value = NativeMethods.DiffGetOption(GetNativePtr(), (int)option);
      GC.KeepAlive(this);
      return value;
    }

    /// <summary>
    /// Every typed setter ends here; the value is written without a range check.
    /// </summary>
    private unsafe void SetOption(Option option, int value)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.DiffSetOption(GetNativePtr(), (int)option, value);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// Any nonzero native value reads as true, so a stored 2 gives true; setters write only 1 or 0.
    /// </summary>
    public bool GetMatchGeometry() { return GetOption(Option.MatchGeometry) != 0; }
    public void SetMatchGeometry(bool value) { SetOption(Option.MatchGeometry, value ? 1 : 0); }
    public bool GetDiffGeometry() { return GetOption(Option.DiffGeometry) != 0; }
    public void SetDiffGeometry(bool value) { SetOption(Option.DiffGeometry, value ? 1 : 0); }
    public bool GetMatchName() { return GetOption(Option.MatchName) != 0; }
    public void SetMatchName(bool value) { SetOption(Option.MatchName, value ? 1 : 0); }
    public bool GetDiffName() { return GetOption(Option.DiffName) != 0; }
    public void SetDiffName(bool value) { SetOption(Option.DiffName, value ? 1 : 0); }
    public bool GetDiffOverriddenMaterial() { return GetOption(Option.DiffOverriddenMaterial) != 0; }
    public void SetDiffOverriddenMaterial(bool value) { SetOption(Option.DiffOverriddenMaterial, value ? 1 : 0); }
    public bool GetDiffOverriddenTransform() { return GetOption(Option.DiffOverriddenTransform) != 0; }
    public void SetDiffOverriddenTransform(bool value) { SetOption(Option.DiffOverriddenTransform, value ? 1 : 0); }
    public bool GetDiffProperties() { return GetOption(Option.DiffProperties) != 0; }
    public void SetDiffProperties(bool value) { SetOption(Option.DiffProperties, value ? 1 : 0); }
    public bool GetMatchTree() { return GetOption(Option.MatchTree) != 0; }
    public void SetMatchTree(bool value) { SetOption(Option.MatchTree, value ? 1 : 0); }
    public bool GetDiffTree() { return GetOption(Option.DiffTree) != 0; }
    public void SetDiffTree(bool value) { SetOption(Option.DiffTree, value ? 1 : 0); }
    public bool GetMatchType() { return GetOption(Option.MatchType) != 0; }
    public void SetMatchType(bool value) { SetOption(Option.MatchType, value ? 1 : 0); }
    public bool GetDiffType() { return GetOption(Option.DiffType) != 0; }
    public void SetDiffType(bool value) { SetOption(Option.DiffType, value ? 1 : 0); }
    public bool GetMatchUniqueIds() { return GetOption(Option.MatchUniqueIds) != 0; }
    public void SetMatchUniqueIds(bool value) { SetOption(Option.MatchUniqueIds, value ? 1 : 0); }
    public bool GetDiffUniqueIds() { return GetOption(Option.DiffUniqueIds) != 0; }
    public void SetDiffUniqueIds(bool value) { SetOption(Option.DiffUniqueIds, value ? 1 : 0); }
    public bool GetDiffPath() { return GetOption(Option.DiffPath) != 0; }
    public void SetDiffPath(bool value) { SetOption(Option.DiffPath, value ? 1 : 0); }
    public bool GetDiffInternalProperties() { return GetOption(Option.DiffInternalProperties) != 0; }
    public void SetDiffInternalProperties(bool value) { SetOption(Option.DiffInternalProperties, value ? 1 : 0); }
    /// <summary>
    /// MaxInfo is the one option kept as a plain int, passed both ways unchanged.
    /// </summary>
    public int GetMaxInfo() { return GetOption(Option.MaxInfo); }
    public void SetMaxInfo(int value) { SetOption(Option.MaxInfo, value); }
    /// <summary>
    /// Result types and selection behaviours are cast with no range check, both ways, so their
    /// numbers must match the native ones.
    /// </summary>
    public LcOpDiffResultType GetSummaryResultType() { return (LcOpDiffResultType)GetOption(Option.SummaryResultType); }
    public void SetSummaryResultType(LcOpDiffResultType value) { SetOption(Option.SummaryResultType, (int)value); }
    public SelectionBehavior GetSummarySelectBehavior() { return (SelectionBehavior)GetOption(Option.SummarySelectBehavior); }
    public void SetSummarySelectBehavior(SelectionBehavior value) { SetOption(Option.SummarySelectBehavior, (int)value); }
    public LcOpDiffResultType GetDetailsResultType() { return (LcOpDiffResultType)GetOption(Option.DetailsResultType); }
    public void SetDetailsResultType(LcOpDiffResultType value) { SetOption(Option.DetailsResultType, (int)value); }
    public SelectionBehavior GetDetailsSelectBehavior() { return (SelectionBehavior)GetOption(Option.DetailsSelectBehavior); }
    public void SetDetailsSelectBehavior(SelectionBehavior value) { SetOption(Option.DetailsSelectBehavior, (int)value); }

    /// <summary>
    /// GetResult1 and GetResult2 differ only in the index 1 or 2 given to DiffGetResult.
    /// </summary>
    public unsafe LcOpDiffResult GetResult1()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      global::LcOpDiffResult* result = NativeMethods.DiffGetResult(GetNativePtr(), 1);
      GC.KeepAlive(this);
      return LcOpDiffResult.InternalCreator((IntPtr)result, NativeHandleOwnership.eEXTERNAL, this);
    }

    public unsafe LcOpDiffResult GetResult2()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      global::LcOpDiffResult* result = NativeMethods.DiffGetResult(GetNativePtr(), 2);
      GC.KeepAlive(this);
      return LcOpDiffResult.InternalCreator((IntPtr)result, NativeHandleOwnership.eEXTERNAL, this);
    }

    /// <summary>
    /// The native details arrive as an untyped pointer and are wrapped as an LcOpDiffDetailVector
    /// with this comparison as parent.
    /// </summary>
    public unsafe LcOpDiffDetailVector GetDetails()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      void* details = NativeMethods.DiffGetDetails(GetNativePtr());
      GC.KeepAlive(this);
      return LcOpDiffDetailVector.InternalCreator((IntPtr)details, NativeHandleOwnership.eEXTERNAL, this);
    }
  }
}
