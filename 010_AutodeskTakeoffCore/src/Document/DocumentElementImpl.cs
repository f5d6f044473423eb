using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces.Documents;

namespace Autodesk.Takeoff.Core.Document
{
    /// <summary>
    /// The values every document element keeps (title, description, dates, parent), shared by the
    /// sections and folders; the elements raise the change events themselves.
    /// </summary>
    internal class DocumentElementImpl
    {
        private readonly IEventNotifier mEventNotifier;

        public DocumentElementImpl(IEventNotifier notifier)
        {
            mEventNotifier = notifier;
            DateCreated = DateTime.Now;
            DateModified = DateCreated;
        }

        public string Title { get; set; } = string.Empty;

        public string Description { get; set; } = string.Empty;

        public DateTime DateCreated { get; set; }

        public DateTime DateModified { get; set; }

        public IDocumentElement Parent { get; set; }

        /// <summary>
        /// The titles of the folders above the element, from the top, joined by "/" (the compare
        /// dialog shows it before the element's own title); empty at the top level.
        /// </summary>
        public string Path
        {
            get
            {
                List<string> titles = new List<string>();
                for (IDocumentElement folder = Parent; folder != null; folder = folder.Parent)
                {
                    titles.Insert(0, folder.Title);
                }
                return string.Join("/", titles);
            }
        }

        public void UpdateDateModified()
        {
            DateModified = DateTime.Now;
        }
    }
}
