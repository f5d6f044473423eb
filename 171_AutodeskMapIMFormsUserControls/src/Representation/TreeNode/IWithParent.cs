/*
 * Child side of a tree link: a node with a parent, a topmost ancestor, self-deletion, and Deleting
 * and Deleted events; the generic form narrows Parent to a concrete type.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode
{
    public interface IWithParent : INotifyPropertyChanged
    {
        event EventHandler Deleted;

		/// <summary>
		/// Subscribers can veto the deletion through the Cancel flag on the event arguments.
		/// </summary>
		event CancelEventHandler Deleting;

        [XmlIgnore]
        [Browsable(false)]
        new IWithChildren Parent { get; set; }

        [XmlIgnore]
        [Browsable(false)]
		object TopMost { get; }

        U GetTopMost<U>() where U : class;

        bool Delete();

        void OnDeleted(EventArgs e);

        void OnDeleting(CancelEventArgs e);		
    }

    public interface IWithParent<T> : IWithParent where T : IWithChildren
    {
        [XmlIgnore]
        [Browsable(false)]
        new T Parent { get; set; }
    }
}
