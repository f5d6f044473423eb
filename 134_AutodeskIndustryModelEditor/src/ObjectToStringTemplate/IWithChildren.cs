namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate
{
    /// <summary>
    /// Child items know their parent (use <see cref="IWithParent"/>) and the
    /// parent can delete items. It's that simple. If required, you may use <see cref="IWithChildren{T}"/>.
    /// </summary>
    public interface IWithChildren
    {
        /// <summary>
        /// Removes the specified item from us.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns><c>true</c> if and only if it was our child, <c>false</c> otherwise.</returns>
        bool DeleteChild(object item);
    }

    /// <summary>
    /// Child items know their parent (use <see cref="IWithParent{T}"/>) and the
    /// parent can delete items. It's that simple.
    /// </summary>
    public interface IWithChildren<T> : IWithChildren
    {
        /// <summary>
        /// Removes the specified item from us.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns><c>true</c> if and only if it was our child, <c>false</c> otherwise.</returns>
        bool DeleteChild(T item);
    }
}
