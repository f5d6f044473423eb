/*
 * Contracts for a tree of composite nodes: each node exposes its children, a settable parent link
 * and an iterator offering MoveNext, Current and Reset.
 */
namespace Autodesk.Map.Metadata.Common
{
    #region Using Directives


    #endregion

    #region Composite Interface

    public interface IComposite
    {
        // Items
        Autodesk.Map.Metadata.Common.Collections.GenericCollection<IComposite> Items { get; }

        // Parent
        IComposite Parent { get; set; }

        // Iterator
        ICompositeIterator Iterator { get; }
    }

    #endregion

    #region CompositeIterator Interface

    public interface ICompositeIterator
    {
        IComposite Current { get; }
        bool MoveNext();
        void Reset();
    }

    #endregion

}
