/*
 * Abstract base for document sections such as models, holding the shared section properties and
 * reporting their changes. Title, description, dates and parent are kept in a DocumentElementImpl
 * built with the same notifier, while size, author, thumbnail and takeoff count are kept as
 * fields. Each of these setters except Parent compares with the current value and, on a change,
 * raises PropertiesChanged with the property key and the old and new values. Href and Visited are
 * plain stores that raise no event, and subclasses supply only SectionType.
 */
using System;
using Autodesk.Takeoff.Common.Events.Documents;
using Autodesk.Takeoff.Common.Interfaces.Documents;
using Autodesk.Takeoff.Common.Events;
using System.Drawing;
using Autodesk.Takeoff.Utilities.Parsers;
using Autodesk.Takeoff.Utilities.Common;
using Autodesk.Takeoff.Interop;
namespace Autodesk.Takeoff.Core.Document
{
    namespace Sections
    {
        #region TakeoffSection Implentation

        internal abstract class TakeoffSection : ISection
        {
            private DocumentElementImpl mElementImpl;
            private string mAuthor = string.Empty;
            /// <summary>
            /// Starts empty; its setter raises no event, so listeners are not told when a section's
            /// href changes.
            /// </summary>
            private string mHref = string.Empty;
            private Image mThumbnail;
            /// <summary>
            /// Starts as NANSize, so a new section reports that size until one is assigned.
            /// </summary>
            private SectionSizeProperties mSize = SectionSizeProperties.NANSize;
            private int mTakeoffCount;
            private bool mVisited;
            private IEventNotifier mEventNotifier;
            
            /// <summary>
            /// Source of the fallback thumbnail; other code sets it through InnerNode.
            /// </summary>
            private HierarchicalContentBrowserNode mInnerNode;

            protected TakeoffSection(IEventNotifier notifier)
            {
                mEventNotifier = notifier;
                mElementImpl = new DocumentElementImpl(notifier);

            }

            internal IEventNotifier EventNotifier
            {
                get { return mEventNotifier; }
            }

            #region ISection Members
            public SectionSizeProperties Size
            {
                get
                {
                    return mSize;
                }
                set
                {
                    if (mSize != value)
                    {
                        SectionSizeProperties old = mSize;
                        mSize = value;
                        EventNotifier.Notify("PropertiesChanged", new SectionPropertyChangedEventArgs(this, TakeoffDocumentProperties.Size, old, value));
                    }
                }
            }

            public string Author
            {
                get
                {
                    return mAuthor;
                }
                set
                {
                    if (mAuthor != value)
                    {
                        string old = mAuthor;
                        mAuthor = value;
                        EventNotifier.Notify("PropertiesChanged", new SectionPropertyChangedEventArgs(this, TakeoffDocumentProperties.Author, old, value));
                    }
                }
            }

            public string Href
            {
                get { return mHref; }
                set { mHref = value; }
            }

            public Image Thumbnail
            {
                get
                {
                    // A section without its own image borrows the inner node's thumbnail; an image
                    // set on the section takes precedence.
                    if (mThumbnail == null && mInnerNode != null)
                        return mInnerNode.Thumbnail;

                    return mThumbnail;
                }
                set
                {
                    // The check is against the stored field, not the getter, so the first
                    // assignment after a borrowed thumbnail reports null as the old value even
                    // though the getter returned the node's image; images compare by reference.
                    if (mThumbnail != value)
                    {
                        Image old = mThumbnail;
                        mThumbnail = value;
                        EventNotifier.Notify("PropertiesChanged", new SectionPropertyChangedEventArgs(this, TakeoffDocumentProperties.Thumbnail, old, value));
                    }
                }
            }

            /// <summary>
            /// Get the inner HierarchicalContentBrowserNode
            /// </summary>
            internal HierarchicalContentBrowserNode InnerNode
            {
                get
                {
                    return mInnerNode;
                }
                set
                {
                    mInnerNode = value;
                }
            }

            public int TakeoffCount
            {
                get
                {
                    return mTakeoffCount;
                }
                set
                {
                    if (mTakeoffCount != value)
                    {
                        int oldValue = mTakeoffCount;
                        mTakeoffCount = value;
                        // Reported under the Takeoff property key, e.g. going from 2 to 3 takeoffs
                        // raises one event with old 2 and new 3, while assigning 3 again raises
                        // none.
                        EventNotifier.Notify("PropertiesChanged", new SectionPropertyChangedEventArgs(this, TakeoffDocumentProperties.Takeoff, oldValue, value));
                    }
                }
            }

            /// <summary>
            /// A plain flag: reading or writing it never raises PropertiesChanged.
            /// </summary>
            public bool Visited
            {
                get
                {
                    return mVisited;
                }
                set
                {
                    //must update the visit flag even though they are the same 
                    mVisited = value;
                }
            }

            #endregion

            #region IDocumentElement Members

            public string Title
            {
                get { return mElementImpl.Title; }
                set
                {
                    // The check goes through the getter, which reads mElementImpl, so it compares
                    // against the stored title.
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

            /// <summary>
            /// Read-only here; the value comes from mElementImpl.
            /// </summary>
            public string Path { get { return mElementImpl.Path; } }

            #endregion

            #region ISection Interface Implementation


            /// <summary>
            /// Each subclass returns its fixed kind, e.g. TakeoffModel returns Model.
            /// </summary>
            public abstract SectionType SectionType { get; }

            #endregion

            #region IDocumentElement Interface Implementation

            /// <summary>
            /// Passed to mElementImpl with no change check and no PropertiesChanged event;
            /// TakeoffFolder.Add and Delete set it and raise their own section events.
            /// </summary>
            public IDocumentElement Parent
            {
                get
                {
                    return mElementImpl.Parent;
                }
                set
                {
                    mElementImpl.Parent = value;
                }
            }

            public void UpdateDateModified()
            {
                mElementImpl.UpdateDateModified();
            }

            #endregion
        }
        #endregion
    }
}
