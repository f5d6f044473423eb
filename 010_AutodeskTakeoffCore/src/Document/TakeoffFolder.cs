/*
 * Implements a folder node of the document tree that holds child elements in insertion order.
 * Title, description and dates live in a DocumentElementImpl, and their setters raise
 * PropertiesChanged with the old and new value on the notifier given at construction, but only
 * when the value really changes. Add and Delete keep a child's Parent pointing at the folder that
 * lists it and raise SectionsAdded or SectionsDeleted for a single element. As a result, listeners
 * see a move between folders as a delete followed by an add. Thumbnail is always null for folders.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using System.Drawing;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities.Common;
namespace Autodesk.Takeoff.Core.Document
{
    namespace Sections
    {
        #region TakeoffFolder implementation

        internal class TakeoffFolder : IFolder
        {
            /// <summary>
            /// Parent is kept in this field, not in mElementImpl as TakeoffSection does, and
            /// setting it raises no event.
            /// </summary>
            private IDocumentElement mParent = null;
            private DocumentElementImpl mElementImpl;
            /// <summary>
            /// Live list behind IFolder.Children; only Add and Delete change it.
            /// </summary>
            private List<IDocumentElement> mChildren = new List<IDocumentElement>();
            private IEventNotifier mEventNotifier;
            /// <summary>
            /// Stored for other code through InnerNode; the folder itself never reads it.
            /// </summary>
            private HierarchicalContentBrowserNode mInnerNode;

            public TakeoffFolder(IEventNotifier notifier)
            {
                mEventNotifier = notifier;
                mElementImpl = new DocumentElementImpl(notifier);
            }


            internal IEventNotifier EventNotifier
            {
                get { return mEventNotifier; }
            }

            internal HierarchicalContentBrowserNode InnerNode
            {
                get { return mInnerNode; }
                set { mInnerNode = value; }
            }	

            #region IDocumentElement Properties
            public string Title
            {
                get { return mElementImpl.Title; }
                set
                {
                    // Only a real change notifies; assigning the same title again raises no event,
                    // and strings compare by value.
                    if (Title != value)
                    {
                        string old = mElementImpl.Title;
                        mElementImpl.Title = value;
                        EventNotifier.Notify("PropertiesChanged", new SectionPropertyChangedEventArgs(this, TakeoffDocumentProperties.Title, old, value));
                    }
                }
            }

            public string Description
            {
                get { return mElementImpl.Description; }
                set
                {
                    if (Description != value)
                    {
                        string old = mElementImpl.Description;
                        mElementImpl.Description = value;
                        EventNotifier.Notify("PropertiesChanged", new SectionPropertyChangedEventArgs(this, TakeoffDocumentProperties.Description, old, value));
                    }
                }
            }

            public DateTime DateCreated
            {
                get { return mElementImpl.DateCreated; }
                set
                {
                    if (DateCreated != value)
                    {
                        DateTime old = mElementImpl.DateCreated;
                        mElementImpl.DateCreated = value;
                        EventNotifier.Notify("PropertiesChanged", new SectionPropertyChangedEventArgs(this, TakeoffDocumentProperties.DateCreated, old, value));
                    }
                }
            }
            public DateTime DateModified
            {
                get { return mElementImpl.DateModified; }
                set
                {
                    if (DateModified != value)
                    {
                        DateTime old = mElementImpl.DateModified;
                        mElementImpl.DateModified = value;
                        EventNotifier.Notify("PropertiesChanged", new SectionPropertyChangedEventArgs(this, TakeoffDocumentProperties.DateModified, old, value));
                    }
                }
            }
            public string Path { get { return mElementImpl.Path; } }

            public Image Thumbnail { get { return null; } }
            #endregion

            #region IFolder Members
            #region Common Members
            public SectionType SectionType
            {
                get { return SectionType.Folder; }
            }

            public IDocumentElement Parent
            {
                get { return mParent; }
                set { mParent = value; }
            }

            public void UpdateDateModified()
            {
                mElementImpl.UpdateDateModified();
            }
            #endregion

            /// <summary>
            /// Visible only through an IFolder reference; the ReadOnlyCollection wraps the live
            /// list, so callers cannot modify it but do see later adds and deletes.
            /// </summary>
            IEnumerable<IDocumentElement> IFolder.Children
            {
                get { return new ReadOnlyCollection<IDocumentElement>(mChildren); }
            }

            public void Add(IDocumentElement element)
            {
                if(element != null)
                {
                    //remove it from original parent first
                    if (element.Parent != null)
                    {
                        // A parent that is not an IFolder is left untouched and the element is
                        // simply reassigned below. Re-adding an element already in this folder
                        // deletes it here and appends it at the end, raising SectionsDeleted then
                        // SectionsAdded.
                        IFolder parent = element.Parent as IFolder;
                        if (parent != null)
                        {
                            parent.Delete(element);
                        }
                    }

                    mChildren.Add(element);
                    // Set after the old parent's Delete, which clears Parent, so the element ends
                    // with this folder as its parent.
                    element.Parent = this;

                    List<IDocumentElement> added = new List<IDocumentElement>();
                    added.Add(element);
                    // Listeners get a one-element list; a null element returns before this point
                    // and raises nothing.
                    EventNotifier.Notify("SectionsAdded", new SectionsEventArgs(added, null));
                }
            }

            public void Delete(IDocumentElement element)
            {
                // Elements not listed here are ignored, so no event fires and their Parent is not
                // cleared; Remove takes out the first matching entry.
                if(element != null && mChildren.Contains(element))
                {
                    mChildren.Remove(element);
                    element.Parent = null;

                    List<IDocumentElement> removed = new List<IDocumentElement>();
                    removed.Add(element);
                    EventNotifier.Notify("SectionsDeleted", new SectionsEventArgs(removed, null));
                }
            }	
            #endregion
        }
        #endregion
    }
}
