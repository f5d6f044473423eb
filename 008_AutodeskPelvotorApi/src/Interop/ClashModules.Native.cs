using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api.Clash;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The per-state start and end of the clash modules that ClashImpl calls for the document it
  /// attaches to, and the per-state instances the clash API reaches through them; no file holds them.
  /// </summary>
  internal static class ClashStateHandle
  {
    internal static unsafe global::LcOpState* Of(LcOpState state)
    {
      if (state == null)
      {
        throw new ArgumentNullException("state");
      }
      global::LcOpState* native_state = (global::LcOpState*)NativeHandleImpl.GetHandle(state);
      GC.KeepAlive(state);
      return native_state;
    }
  }

  public partial class LcClClashElementHelper
  {
    /// <summary>
    /// Gives the state its clash element.
    /// </summary>
    public static unsafe void InitialiseForState(LcOpState state)
    {
      NativeMethods.ClashElementHelperInitialiseForState(ClashStateHandle.Of(state));
    }

    public static unsafe void TerminateForState(LcOpState state)
    {
      NativeMethods.ClashElementHelperTerminateForState(ClashStateHandle.Of(state));
    }
  }

  public partial class LcClCurrentIssue
  {
    public static unsafe void InitialiseForState(LcOpState state)
    {
      NativeMethods.ClashCurrentIssueInitialiseForState(ClashStateHandle.Of(state));
    }

    public static unsafe void TerminateForState(LcOpState state)
    {
      NativeMethods.ClashCurrentIssueTerminateForState(ClashStateHandle.Of(state));
    }
  }

  public partial class LcClClashTestRunner
  {
    public static unsafe void InitialiseForState(LcOpState state)
    {
      NativeMethods.ClashTestRunnerInitialiseForState(ClashStateHandle.Of(state));
    }

    public static unsafe void TerminateForState(LcOpState state)
    {
      NativeMethods.ClashTestRunnerTerminateForState(ClashStateHandle.Of(state));
    }

    /// <summary>
    /// The test runner of a document state, or null where the clash API has not started for it.
    /// </summary>
    public static unsafe LcClClashTestRunner GetInstance(LcOpState state)
    {
      LcClClashTestRunner result = InternalCreator((IntPtr)NativeMethods.ClashTestRunnerOfState(ClashStateHandle.Of(state)), NativeHandleOwnership.eEXTERNAL, state);
      GC.KeepAlive(state);
      return result;
    }
  }

  public partial class LcClClashResultHighlighter
  {
    public static unsafe void InitialiseForState(LcOpState state)
    {
      NativeMethods.ClashResultHighlighterInitialiseForState(ClashStateHandle.Of(state));
    }

    public static unsafe void TerminateForState(LcOpState state)
    {
      NativeMethods.ClashResultHighlighterTerminateForState(ClashStateHandle.Of(state));
    }
  }

  public partial class LcClClashUtils
  {
    /// <summary>
    /// Adds the custom (external) clash tests that plug-ins registered to the state's clash element.
    /// </summary>
    public static unsafe void InitializeCustomTests(LcOpState state)
    {
      NativeMethods.ClashUtilsInitializeCustomTests(ClashStateHandle.Of(state));
    }
  }

  public partial class LcOclClashUtils
  {
    /// <summary>
    /// Works out the minimum clearance between two selections of the state's model, writing the
    /// closest points into the two points handed in.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool CalculateMinimumClearance(LcOpState state, ModelItemCollection selection1, ModelItemCollection selection2, [MarshalAs(UnmanagedType.U1)] bool useCenterlines, Point3D closestPoint1, Point3D closestPoint2, ref bool point1OnCenterline, ref bool point2OnCenterline)
    {
      bool onCenterline1 = point1OnCenterline;
      bool onCenterline2 = point2OnCenterline;
      bool result = NativeMethods.ClashUtilsCalculateMinimumClearance(
        ClashStateHandle.Of(state),
        (global::LcOpSelection*)NativeHandleImpl.GetHandle(selection1),
        (global::LcOpSelection*)NativeHandleImpl.GetHandle(selection2),
        useCenterlines,
        (global::LcLPos3f*)NativeHandleImpl.GetHandle(closestPoint1),
        (global::LcLPos3f*)NativeHandleImpl.GetHandle(closestPoint2),
        &onCenterline1,
        &onCenterline2);
      point1OnCenterline = onCenterline1;
      point2OnCenterline = onCenterline2;
      GC.KeepAlive(selection1);
      GC.KeepAlive(selection2);
      GC.KeepAlive(closestPoint1);
      GC.KeepAlive(closestPoint2);
      return result;
    }
  }

  public partial class LcOpClashElement
  {
    /// <summary>
    /// The clash element of a document state, or null where the state has none.
    /// </summary>
    public static unsafe LcOpClashElement Get(LcOpState state)
    {
      global::LcOpClashElement* element = NativeMethods.ClashElementOfState(ClashStateHandle.Of(state));
      if (null == element)
      {
        return null;
      }
      NativeHandleInit init = new NativeHandleInit((void*)element, NativeHandleOwnership.eEXTERNAL, state);
      LcOpClashElement result = (LcOpClashElement)InternalFactory(ref init);
      GC.KeepAlive(state);
      return result;
    }
  }

  public partial class LcOpClashElement
  {
    private static unsafe global::LcOpSavedItem* ItemOf(SavedItem item)
    {
      return null == (object)item ? null : (global::LcOpSavedItem*)NativeHandleImpl.GetHandle(item);
    }

    private static unsafe global::LcOpGroupItem* GroupOf(GroupItem group)
    {
      return null == (object)group ? null : (global::LcOpGroupItem*)NativeHandleImpl.GetHandle(group);
    }

    /// <summary>
    /// The state's clash element, to edit under the lock handed in.
    /// </summary>
    public static unsafe LcOpClashElement Edit(LcOpState state, LcOpLock @lock)
    {
      if (null == @lock)
      {
        throw new ArgumentNullException("lock");
      }
      return Get(state);
    }

    /// <summary>
    /// The item of the state's clash element with the guid, or null.
    /// </summary>
    public static unsafe SavedItem GetItem(LcOpState state, Guid value)
    {
      global::LcOpClashElement* element = NativeMethods.ClashElementOfState(ClashStateHandle.Of(state));
      if (null == element)
      {
        return null;
      }
      SavedItem result = SavedItem.InternalCreator((IntPtr)global::NativeFunctions.LcOpClashElement_GetItemByGuid(element, &value), NativeHandleOwnership.eEXTERNAL, state);
      GC.KeepAlive(state);
      return result;
    }

    /// <summary>
    /// Inserts a copy of the item at the index of the parent (null: the top-level tests).
    /// </summary>
    public static unsafe LcOpSavedItemsElementStatus InsertTestCopy(LcOpState state, GroupItem parent, int index, SavedItem item)
    {
      LcOpSavedItemsElementStatus status = (LcOpSavedItemsElementStatus)global::NativeFunctions.LcOpClashElement_InsertTestCopy(NativeMethods.ClashElementOfState(ClashStateHandle.Of(state)), GroupOf(parent), index, ItemOf(item));
      GC.KeepAlive(parent);
      GC.KeepAlive(item);
      return status;
    }

    /// <summary>
    /// Puts a copy of the item in place of the one at the index of the parent (null: the top-level tests).
    /// </summary>
    public static unsafe LcOpSavedItemsElementStatus ReplaceTestWithCopy(LcOpState state, GroupItem parent, int index, SavedItem item)
    {
      LcOpSavedItemsElementStatus status = (LcOpSavedItemsElementStatus)global::NativeFunctions.LcOpClashElement_ReplaceTestWithCopy(NativeMethods.ClashElementOfState(ClashStateHandle.Of(state)), GroupOf(parent), index, ItemOf(item));
      GC.KeepAlive(parent);
      GC.KeepAlive(item);
      return status;
    }

    /// <summary>
    /// Writes the parts named of copyFrom on the item.
    /// </summary>
    public static unsafe LcOpSavedItemsElementStatus EditItemWithCopy(LcOpState state, SavedItem item, SavedItem copyFrom, SavedItemParts parts)
    {
      LcOpSavedItemsElementStatus status = (LcOpSavedItemsElementStatus)global::NativeFunctions.LcOpClashElement_EditItemWithCopy(NativeMethods.ClashElementOfState(ClashStateHandle.Of(state)), ItemOf(item), ItemOf(copyFrom), (int)parts);
      GC.KeepAlive(item);
      GC.KeepAlive(copyFrom);
      return status;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool MoveTest(LcOpState state, SavedItem item, GroupItem newParent, int newIndex)
    {
      bool result = global::NativeFunctions.LcOpClashElement_MoveTest(NativeMethods.ClashElementOfState(ClashStateHandle.Of(state)), ItemOf(item), GroupOf(newParent), newIndex);
      GC.KeepAlive(item);
      GC.KeepAlive(newParent);
      return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool DeleteTest(LcOpState state, GroupItem parent, int index)
    {
      bool result = global::NativeFunctions.LcOpClashElement_DeleteTest(NativeMethods.ClashElementOfState(ClashStateHandle.Of(state)), GroupOf(parent), index);
      GC.KeepAlive(parent);
      return result;
    }

    public static unsafe void SortResults(LcOpState state, ClashTest test, ClashResultSortMode sortBy, ClashSortDirection direction, Point3D proximityTo)
    {
      global::NativeFunctions.LcOpClashElement_SortResults(NativeMethods.ClashElementOfState(ClashStateHandle.Of(state)), test.GetNativePtr(), (int)sortBy, (int)direction, null == (object)proximityTo ? null : (global::LcLPos3f*)NativeHandleImpl.GetHandle(proximityTo));
      GC.KeepAlive(test);
      GC.KeepAlive(proximityTo);
    }

    /// <summary>
    /// Switches the test's merging of composite objects on.
    /// </summary>
    public static unsafe void SetFlagAndMergeComposites(LcOpState state, ClashTest test)
    {
      global::NativeFunctions.LcOpClashElement_SetFlagAndMergeComposites(NativeMethods.ClashElementOfState(ClashStateHandle.Of(state)), test.GetNativePtr());
      GC.KeepAlive(test);
    }
  }

  public partial class LcClClashResultHighlighter
  {
    /// <summary>
    /// A viewpoint that shows the result, or null where none can be made.
    /// </summary>
    public static unsafe Viewpoint MakeClashResultView(LcOpState state, ClashResult result)
    {
      return MakeView(state, result);
    }

    public static unsafe Viewpoint MakeClashResultView(LcOpState state, ClashResultGroup group)
    {
      return MakeView(state, group);
    }

    private static unsafe Viewpoint MakeView(LcOpState state, SavedItem issue)
    {
      Viewpoint result = Viewpoint.InternalCreator((IntPtr)NativeMethods.ClashResultHighlighterMakeView(ClashStateHandle.Of(state), null == (object)issue ? null : (global::LcOpSavedItem*)NativeHandleImpl.GetHandle(issue)), NativeHandleOwnership.eWRAPPER, null);
      GC.KeepAlive(issue);
      return result;
    }

    /// <summary>
    /// An image of the result of the size asked, or null where none can be rendered.
    /// </summary>
    public static unsafe LcOwDIB MakeClashResultImage(LcOpState state, ClashResult result, int width, int height, ThumbnailGeneratorPurpose purpose)
    {
      return MakeImage(state, result, width, height, purpose);
    }

    public static unsafe LcOwDIB MakeClashResultImage(LcOpState state, ClashResultGroup group, int width, int height, ThumbnailGeneratorPurpose purpose)
    {
      return MakeImage(state, group, width, height, purpose);
    }

    private static unsafe LcOwDIB MakeImage(LcOpState state, SavedItem issue, int width, int height, ThumbnailGeneratorPurpose purpose)
    {
      LcOwDIB result = LcOwDIB.InternalCreator((IntPtr)NativeMethods.ClashResultHighlighterMakeImage(ClashStateHandle.Of(state), null == (object)issue ? null : (global::LcOpSavedItem*)NativeHandleImpl.GetHandle(issue), width, height, (int)purpose), NativeHandleOwnership.eWRAPPER, null);
      GC.KeepAlive(issue);
      return result;
    }
  }
}
