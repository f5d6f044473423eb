using System;

namespace Autodesk.MisaLor.Studio.UI.LoadProcedureEditors.Proxy
{
    /// <summary>
    /// Event arguments for notifications on collection changes
    /// </summary>
    public class CollectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Holds whatever object raised the change, so handlers can walk up the chain of sources to
        /// the object they care about.
        /// </summary>
        private object source;
        private string content;
        /// <summary>
        /// Stays -1 when the change has no position, so a handler should check for -1 before using
        /// it as an index.
        /// </summary>
        private int index;
        private CollectionChange change;

        /// <summary>
        /// Intializes a new instance of this class
        /// </summary>
        /// <param name="source">The object that changed (bubbles up from child objects)</param>
        /// <param name="change">The type of change</param>
        /// <param name="affectedContent">The string content affected</param>
        /// <param name="index">The index of the change, if not applicable use -1</param>
        public CollectionChangedEventArgs(object source, CollectionChange change, string affectedContent, int index)
        {
            // The arguments are stored as given and are never validated or copied, so a null
            // source or content reaches handlers unchanged.
            this.source = source;
            this.change = change;
            this.content = affectedContent;
            this.index = index;            
        }

        /// <summary>
        /// Gets the source of the change. This value is the closest child object
        /// where the event was raised. Typically one would want to iterate up the
        /// chain of source proxies until the object of interest is obtained
        /// </summary>
        public object Source
        {
            get { return this.source; }
        }

        /// <summary>
        /// The affected string content
        /// </summary>
        public string AffectedContent
        {
            get { return this.content; }
        }

        /// <summary>
        /// The type of change to the collection
        /// </summary>
        public CollectionChange Change
        {
            get { return this.change; }
        }

        /// <summary>
        /// The index of the change
        /// </summary>
        public int Index
        {
            get { return this.index; }
        }
    }
}
