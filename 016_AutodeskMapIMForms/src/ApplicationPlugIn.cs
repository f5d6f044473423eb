/*
 * Relays the host application's lifecycle, menu, toolbar and web-call events to subscribers of a
 * plug-in object. PlugInInit stores the host, class name and PlugIn record, and must run before
 * PlugInInitEvents, which reads the stored host and subscribes each virtual On* method to the
 * matching host event. Each On* method raises the plug-in's own event of the same name, passing
 * the host's sender and arguments through unchanged. Derived classes can override the On* methods
 * and the two availability checks, which return true here.
 */
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Interfaces;
using System;
using System.ComponentModel;

namespace Autodesk.Map.IM.Forms
{
    public class ApplicationPlugIn : IApplicationEvents, IPlugIn
    {

        // fields
        private Application mApplication;
        private string mClassName;
        private PlugIn mPlugIn;

        // Methods
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnInitMenus(object sender, MenusEventArgs e)
        {
            // The delegate is copied to a local so that a subscriber removed by another thread
            // between the null check and the call cannot cause a NullReferenceException.
            var initMenusEvent = this.InitMenus;
            if (initMenusEvent != null)
            {
                initMenusEvent(sender, e);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnInitToolBars(object sender, ToolBarsEventArgs e)
        {
            var initToolBarsEvent = this.InitToolBars;
            if (initToolBarsEvent != null)
            {
                initToolBarsEvent(sender, e);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnInitComplete(object sender, EventArgs e)
        {
            var initCompleteEvent = this.InitComplete;
            if (initCompleteEvent != null)
            {
                initCompleteEvent(sender, e);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnLoad(object sender, EventArgs e)
        {
            var loadEvent = this.Load;
            if (loadEvent != null)
            {
                loadEvent(sender, e);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnPreLoad(object sender, EventArgs e)
        {
            var preLoadEvent = this.PreLoad;
            if (preLoadEvent != null)
            {
                preLoadEvent(sender, e);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnUnload(object sender, EventArgs e)
        {
            var unloadEvent = this.Unload;
            if (unloadEvent != null)
            {
                unloadEvent(sender, e);
            }
            // Detaches itself after the first Unload, so a later Unload from the same host is not
            // relayed. A later PlugInDeregisterEvents then removes a handler that is already gone,
            // which .NET events ignore.
            Application.Unload -= this.OnUnload;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnExternalWebCall(object sender, WebPageLoadEventArgs e)
        {
            var externalWebCallEvent = this.ExternalWebCall;
            if (externalWebCallEvent != null)
            {
                externalWebCallEvent(sender, e);
            }
        }

        /// <summary>
        /// Returns true unless a derived class overrides it.
        /// </summary>
        public virtual bool LicenseAvailable()
        {
            bool flag = true;
            return flag;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PlugInInit(IPlugInHost host, string className, PlugIn plugIn)
        {
            // The host must be an Application; any other IPlugInHost throws an
            // InvalidCastException here, before any field is set.
            this.mApplication = (Application)host;
            this.mClassName = className;
            this.mPlugIn = plugIn;
            // Runs after the fields are assigned, so it is given the host that was just stored.
            Tools.SetPublicNames(this, this.mApplication);
        }

        /// <summary>
        /// Ties the plug-in's On* methods to the application's events. PlugIns calls this only for a
        /// plug-in whose licence is available.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PlugInInitEvents()
        {
            // Needs PlugInInit first; with no stored host, this line throws a
            // NullReferenceException. Calling this twice subscribes each handler twice, so each
            // event would be relayed twice.
            this.mApplication.PreLoad += this.OnPreLoad;
            this.mApplication.Load += this.OnLoad;
            this.mApplication.Unload += this.OnUnload;
            this.mApplication.InitMenus += this.OnInitMenus;
            ((IApplicationEvents)this.mApplication).InitToolBars += this.OnInitToolBars;
            this.mApplication.InitComplete += this.OnInitComplete;
            this.mApplication.ExternalWebCall += this.OnExternalWebCall;
        }

        /// <summary>
        /// Removes the handlers that PlugInInitEvents registered.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PlugInDeregisterEvents()
        {
            // The null check makes this safe to call on a plug-in that never ran PlugInInit.
            if (this.mApplication != null)
            {
                this.mApplication.PreLoad -= this.OnPreLoad;
                this.mApplication.Load -= this.OnLoad;
                this.mApplication.Unload -= this.OnUnload;
                this.mApplication.InitMenus -= this.OnInitMenus;
                ((IApplicationEvents)this.mApplication).InitToolBars -= this.OnInitToolBars;
                this.mApplication.InitComplete -= this.OnInitComplete;
                this.mApplication.ExternalWebCall -= this.OnExternalWebCall;
            }
        }

        // Properties
        public virtual bool IsPlugInAvailable
        {
            get
            {
                // Always true unless a derived class overrides it.
                bool flag = true;
                return flag;
            }
        }

        public PlugIn PlugIn
        {
            get
            {
                PlugIn mPlugIn = this.mPlugIn;
                return mPlugIn;
            }
        }

        public Application Application
        {
            get
            {
                Application mApplication = this.mApplication;
                return mApplication;
            }
        }

        public string ClassName
        {
            get
            {
                string mClassName = this.mClassName;
                return mClassName;
            }
        }

        /// <summary>
        /// Raised only from the matching On* method, and only after PlugInInitEvents has tied that
        /// method to the host.
        /// </summary>
        public event MenusEventHandler InitMenus;
        public event ToolBarsEventHandler InitToolBars;
        public event EventHandler InitComplete;
        public event EventHandler Load;
        public event EventHandler PreLoad;
        public event EventHandler Unload;
        public event WebPageLoadEventHandler ExternalWebCall;
    }
}
