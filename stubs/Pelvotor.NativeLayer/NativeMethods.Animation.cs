// Stands in for the host's animation functions behind part 166's animation wrappers (LcOpAnimBase,
// LcOpAnimation and the view, camera, section and saved-view animations, the animation engine).
// The host's animation engine cannot be had: releasing an animation frees nothing, a key frame
// added is not kept, no animation is found for a saved item and no tool transform is interpolated.
public static unsafe partial class Module1
{
    public static void ucw(LcOpAnimBase* a0) { }
    public static void ucf(LcOpAnimation* a0, LcOpKeyFrame* a1) { }
}

public static unsafe partial class NativeFunctions
{
    public static LcOpAnimation* uao(LcOpAnimationEngine* a0, LcOpElementItemPath* a1) { return default; }
    public static bool uam(LcOpAnimationEngine* a0, LcOpAnimation* a1, LcLTransform3f* a2) { return default; }
    public static void ubs(LcOpSavedViewAnimation* a0, LcOpAnimView* a1, LcOpState* a2) { }
}

// The delay of a saved viewpoint animation cut (part 166's SavedViewpointAnimationCut): the
// host's cut view cannot be had, so no delay is kept.
public static unsafe partial class NativeMethods
{
    public static double CutViewGetDelay(LcOpCutView* cut) { return default; }
    public static void CutViewSetDelay(LcOpCutView* cut, double delay) { }
}

// The release of an option set that a wrapper owns (part 166's LcUOptionSet): the stand-in's
// option sets own nothing, so nothing is freed.
public static unsafe partial class Module1
{
    public static void uhd(LcUOptionSet* optionSet) { }
}

// Ends the editing of a navigation (LcNvNavBase.EndEditing). The host's navigation cannot be had:
// nothing is being edited, so there is nothing to end.
public static unsafe partial class Module1
{
    public static void stn(LcNvNavBase* navigation, bool jumpCut) { }
}
