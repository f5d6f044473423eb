/*
 * Declares COM interop interfaces with no members of their own, arranged as an inheritance tree.
 * Most extend InwBase directly, the collection interfaces extend InwCollBase, and a few chain one
 * level further. InwControl5 and _InwControlEvents_Event stand apart and meet only in nwControl.
 */
namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    // Interfaces of the type library that the interfaces of this assembly derive from or hand out.
    // Each derived interface repeats the members it inherits, so these carry none of their own.
    public interface InwBase
    {
    }

    /// <summary>
    /// Every "Coll" interface below derives from this one, so any of them can be held as
    /// InwCollBase or as InwBase.
    /// </summary>
    public interface InwCollBase : InwBase
    {
    }

    public interface InwCommentsColl : InwCollBase
    {
    }

    /// <summary>
    /// InwControl5 has no base, so it is not an InwBase.
    /// </summary>
    public interface InwControl5
    {
    }

    public interface InwGUIAttribute : InwBase
    {
    }

    public interface InwLBox3f : InwBase
    {
    }

    public interface InwLPlane3f : InwBase
    {
    }

    public interface InwLPos3f : InwBase
    {
    }

    public interface InwNodeNodesColl : InwCollBase
    {
    }

    public interface InwNvCamera : InwBase
    {
    }

    public interface InwNvViewPoint : InwBase
    {
    }

    public interface InwOaPartition : InwBase
    {
    }

    /// <summary>
    /// Through InwOaPartition, this interface is also an InwBase.
    /// </summary>
    public interface InwOaPartition2 : InwOaPartition
    {
    }

    public interface InwOaPropertyColl : InwCollBase
    {
    }

    public interface InwOaPropertyVec : InwBase
    {
    }

    public interface InwOaSceneBase : InwBase
    {
    }

    public interface InwOpAnonView : InwBase
    {
    }

    public interface InwOpComment : InwBase
    {
    }

    public interface InwOpFindConditionsColl : InwCollBase
    {
    }

    public interface InwOpSelectionTreeInterface : InwBase
    {
    }

    public interface InwOpState : InwBase
    {
    }

    public interface InwOpUserFindSpecsColl : InwCollBase
    {
    }

    /// <summary>
    /// InwOwShader is declared below this interface; C# resolves it regardless of declaration
    /// order.
    /// </summary>
    public interface InwOwReflectanceShader : InwOwShader
    {
    }

    public interface InwOwShader : InwBase
    {
    }

    public interface InwPathNodesColl : InwCollBase
    {
    }

    public interface InwPlugin_Site : InwBase
    {
    }

    public interface InwSavedViewsColl : InwCollBase
    {
    }

    public interface InwSelectionPathsColl : InwCollBase
    {
    }

    public interface InwSimpleVertex : InwBase
    {
    }

    public interface InwSmartTagsOpts : InwBase
    {
    }

    public interface _InwControlEvents_Event
    {
    }

    /// <summary>
    /// nwControl is usable as either base interface, but neither base extends InwBase, so nwControl
    /// is not an InwBase.
    /// </summary>
    public interface nwControl : InwControl5, _InwControlEvents_Event
    {
    }
}
