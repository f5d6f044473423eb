/*
 * Relays a document's lifecycle events to a plug-in through events of its own. The host first
 * calls PlugInInit to store the document, class name and plug-in record. It then calls
 * PlugInInitEvents to subscribe the virtual On* methods to the document, and
 * PlugInDeregisterEvents to remove them again. A subclass can react either by handling the public
 * events or by overriding an On* method; an override that does not call the base method stops that
 * event from reaching its subscribers.
 */
using System;
using System.ComponentModel;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Interfaces;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Base of the plug-ins that a document starts (tbp type DocumentPlugIn). Document, Application,
    /// ClassName and PlugIn stay null until PlugInInit has run; PlugInInitEvents ties the On*
    /// methods to the document's events, and each On* method raises the plug-in's own event, as in
    /// ApplicationPlugIn.
    /// </summary>
    public class DocumentPlugIn : IDocumentEvents, IPlugIn
    {
        /// <summary>
        /// Set only by PlugInInit. PlugInInitEvents uses it without a null check, so calling that
        /// method before PlugInInit throws NullReferenceException.
        /// </summary>
        private Document mDocument;
        private string mClassName;
        private PlugIn mPlugIn;

        /// <summary>
        /// Each of these events is raised only from the On* method of the same name, and only while
        /// that method is subscribed to the document.
        /// </summary>
        public event EventHandler PreLoad;
        public event EventHandler Load;
        public event EventHandler Unload;
        public event MenusEventHandler InitMenus;
        public event ToolBarsEventHandler InitToolBars;
        public event EventHandler InitComplete;
        public event InfoEventHandler Info;
        public event EventHandler Activated;
        public event EventHandler DeActivated;
        public event EventHandler MetatableCleanUp;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnPreLoad(object sender, EventArgs e)
        {
            // With no subscribers the null-conditional call does nothing, so a document event can
            // arrive before anyone listens without failing.
            PreLoad?.Invoke(sender, e);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnLoad(object sender, EventArgs e)
        {
            Load?.Invoke(sender, e);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnUnload(object sender, EventArgs e)
        {
            Unload?.Invoke(sender, e);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnInitMenus(object sender, MenusEventArgs e)
        {
            InitMenus?.Invoke(sender, e);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnInitToolBars(object sender, ToolBarsEventArgs e)
        {
            InitToolBars?.Invoke(sender, e);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnInitComplete(object sender, EventArgs e)
        {
            InitComplete?.Invoke(sender, e);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnInfo(object sender, InfoEventArgs e)
        {
            Info?.Invoke(sender, e);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnActivated(object sender, EventArgs e)
        {
            Activated?.Invoke(sender, e);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnDeActivated(object sender, EventArgs e)
        {
            DeActivated?.Invoke(sender, e);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnMetatableCleanUp(object sender, EventArgs e)
        {
            MetatableCleanUp?.Invoke(sender, e);
        }

        /// <summary>
        /// Returns true unconditionally; a subclass overrides this to make the plug-in depend on a
        /// licence check of its own.
        /// </summary>
        public virtual bool LicenseAvailable()
        {
            return true;
        }

        /// <summary>
        /// Also true by default; unlike LicenseAvailable it is a property, so an override must
        /// supply a getter.
        /// </summary>
        public virtual bool IsPlugInAvailable
        {
            get { return true; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PlugInInit(IPlugInHost host, string className, PlugIn plugIn)
        {
            // The host must be a Document, or this cast throws InvalidCastException.
            mDocument = (Document)host;
            // Stored as given; no check is made on the class name or the plug-in record, so either
            // may be null.
            mClassName = className;
            mPlugIn = plugIn;
        }

        /// <summary>
        /// Ties the On* methods to the document's events. PlugIns calls this only for a plug-in
        /// whose licence is available.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PlugInInitEvents()
        {
            // Each += adds one more delegate. Calling this twice without PlugInDeregisterEvents in
            // between subscribes every handler twice, so each plug-in event would then be raised
            // twice per document event.
            mDocument.PreLoad += OnPreLoad;
            mDocument.Load += OnLoad;
            mDocument.Unload += OnUnload;
            mDocument.InitMenus += OnInitMenus;
            mDocument.InitToolBars += OnInitToolBars;
            mDocument.InitComplete += OnInitComplete;
            mDocument.Info += OnInfo;
            mDocument.Activated += OnActivated;
            mDocument.DeActivated += OnDeActivated;
            mDocument.MetatableCleanUp += OnMetatableCleanUp;
        }

        /// <summary>
        /// Removes the handlers that PlugInInitEvents registered.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PlugInDeregisterEvents()
        {
            // Lets deregistration run safely on a plug-in whose PlugInInit never ran, as when it
            // was never started.
            if (mDocument != null)
            {
                // Removes the same method groups added in PlugInInitEvents; keep both lists in
                // step, or a handler stays attached to the document after unload.
                mDocument.PreLoad -= OnPreLoad;
                mDocument.Load -= OnLoad;
                mDocument.Unload -= OnUnload;
                mDocument.InitMenus -= OnInitMenus;
                mDocument.InitToolBars -= OnInitToolBars;
                mDocument.InitComplete -= OnInitComplete;
                mDocument.Info -= OnInfo;
                mDocument.Activated -= OnActivated;
                mDocument.DeActivated -= OnDeActivated;
                mDocument.MetatableCleanUp -= OnMetatableCleanUp;
            }
        }

        public PlugIn PlugIn
        {
            get { return mPlugIn; }
        }

        public Document Document
        {
            get { return mDocument; }
        }

        /// <summary>
        /// The application that holds the document.
        /// </summary>
        public Application Application
        {
            // Unlike Document, which simply returns the field, this uses a null-conditional so
            // that reading it before PlugInInit gives null instead of throwing.
            get { return mDocument?.ApplicationObject; }
        }

        public string ClassName
        {
            get { return mClassName; }
        }
    }
}
