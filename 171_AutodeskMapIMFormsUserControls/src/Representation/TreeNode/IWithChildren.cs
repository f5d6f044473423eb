/*
 * Parent side of a tree link; DeleteChild reports success as a bool, and a typed overload is also
 * available.
 */
namespace Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode
{
    public interface IWithChildren
    {
        bool DeleteChild(object item);
    }

    public interface IWithChildren<in T> : IWithChildren
    {
        bool DeleteChild(T item);
    }
}
