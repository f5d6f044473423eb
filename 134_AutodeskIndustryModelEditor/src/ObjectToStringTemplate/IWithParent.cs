using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate
{
    /// <summary>
    /// Signals a scaryness if used in collections. If a class implements this
    /// interface, it is probably (not always!) good to have a parent item so it
    /// can delete itself.
    /// </summary>

    public interface IWithParent : INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when this instance has been deleted.
        /// </summary>
        event EventHandler Deleted;

        /// <summary>
        /// Occurs when this instance is deleting. See notes in documentation of <see cref="Delete"/>.
        /// </summary>
        event CancelEventHandler Deleting;

        /// <summary>
        /// Gets or sets the parent collection if we have one. The parent MAY be
        /// <c>null</c> and MAY change while the object is alive.
        /// You might get a null value if you set an unsupported type, e.g. try to set
        /// <c>IAnchor</c> from a <c>CellAnchor</c>.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        IWithChildren Parent { get; set; }

        /// <summary>
        /// Gets the top most parent - the object without a parent. From this object you
        /// can get everything else in hierarchy. Stay tuned...
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        object TopMost { get; }

        /// <summary>
        /// Gets the top item of a specific type.
        /// </summary>
        /// <typeparam name="U">The wanted type.</typeparam>
        U GetTopMost<U>() where U : class;

        /// <summary>
        /// Delete this instance. A deleted instance can't be used anymore (no specification
        /// about what exactly results from using a deleted object).
        /// </summary>
        /// <returns><c>true</c> if and only if the item could be deleted (not deleted if parent is <c>null</c>)</returns>
        bool Delete();

        /// <summary>
        /// Called when we have been deleted, raises the <see cref="Deleted"/> event.
        /// </summary>
        /// <param name="e"></param>
        void OnDeleted(EventArgs e);

        /// <summary>
        /// Called when we are deleted, raises the <see cref="Deleting"/> event.
        /// </summary>
        /// <param name="e">The event arguments.</param>
        void OnDeleting(CancelEventArgs e);
    }
}
