/*
 * Forwards the application's lifecycle events and external web calls to this fly-in's own
 * subscribers. PlugInInit stores the host, class name and plug-in record, and it must run before
 * PlugInInitEvents or PlugInDeregisterEvents, which use the stored application. Each On* method is
 * virtual, so a subclass can react to an event and call the base method to keep raising it to
 * subscribers. The licence and availability checks always answer true here.
 */
using System;
using System.ComponentModel;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Interfaces;

namespace Autodesk.Map.IM.Forms.FlyIns
{
    /// <summary>
    /// A fly-in of the application, on the desktop and in the web client: a plug-in of type
    /// FlyIn, or the panel ApplicationDesktop makes for each toolbar. PlugInInit hands it the
    /// application; PlugInInitEvents ties it to the application's events, which the panel raises
    /// again to its own handlers.
    /// </summary>
    [ToolboxItem(false)]
    public class ApplicationFlyIn : Autodesk.Map.IM.Forms.Base.FlyInBase, IApplicationEvents, IPlugIn
    {
        /// <summary>
        /// Null until PlugInInit runs, so Application also returns null before then.
        /// </summary>
        private Application mApplication;
        private string mClassName;
        private PlugIn mPlugIn;

        public event EventHandler PreLoad;
        public event EventHandler Load;
        public event EventHandler Unload;
        public event MenusEventHandler InitMenus;
        public event ToolBarsEventHandler InitToolBars;
        public event EventHandler InitComplete;
        public event WebPageLoadEventHandler ExternalWebCall;

        public override Application Application
        {
            get { return mApplication; }
        }

        public string ClassName
        {
            get { return mClassName; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PlugIn PlugIn
        {
            get { return mPlugIn; }
        }

        /// <summary>
        /// Always true here; subclasses override this to restrict use.
        /// </summary>
        public virtual bool LicenseAvailable()
        {
            return true;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsPlugInAvailable
        {
            get { return true; }
        }

        /// <summary>
        /// The host must be an Application, or the cast throws.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PlugInInit(IPlugInHost host, string className, PlugIn plugIn)
        {
            // The cast comes first, so if the host is not an Application it throws before
            // className or plugIn are stored.
            mApplication = (Application)host;
            mClassName = className;
            mPlugIn = plugIn;
            Tools.SetPublicNames(this, mApplication);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PlugInInitEvents()
        {
            // Uses mApplication without a null test, so PlugInInit must have run. Calling this
            // twice adds each handler twice, and each event would then raise the fly-in's event
            // twice.
            mApplication.PreLoad += OnPreLoad;
            mApplication.Load += OnLoad;
            mApplication.Unload += OnUnload;
            mApplication.InitMenus += OnInitMenus;
            ((IApplicationEvents)mApplication).InitToolBars += OnInitToolBars;
            mApplication.InitComplete += OnInitComplete;
            mApplication.ExternalWebCall += OnExternalWebCall;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PlugInDeregisterEvents()
        {
            // Like PlugInInitEvents, this needs PlugInInit to have set mApplication first.
            mApplication.PreLoad -= OnPreLoad;
            mApplication.Load -= OnLoad;
            mApplication.Unload -= OnUnload;
            mApplication.InitMenus -= OnInitMenus;
            ((IApplicationEvents)mApplication).InitToolBars -= OnInitToolBars;
            mApplication.InitComplete -= OnInitComplete;
            mApplication.ExternalWebCall -= OnExternalWebCall;
        }

        public virtual void OnPreLoad(object sender, EventArgs e)
        {
            // The sender the application gave is passed on unchanged.
            Server.RaiseEv(PreLoad, sender, e);
        }

        public virtual void OnLoad(object sender, EventArgs e)
        {
            Server.RaiseEv(Load, sender, e);
        }

        public virtual void OnUnload(object sender, EventArgs e)
        {
            Server.RaiseEv(Unload, sender, e);
        }

        public virtual void OnInitMenus(object sender, MenusEventArgs e)
        {
            Server.RaiseEv(InitMenus, sender, e);
        }

        public virtual void OnInitToolBars(object sender, ToolBarsEventArgs e)
        {
            Server.RaiseEv(InitToolBars, sender, e);
        }

        public virtual void OnInitComplete(object sender, EventArgs e)
        {
            Server.RaiseEv(InitComplete, sender, e);
        }

        public virtual void OnExternalWebCall(object sender, WebPageLoadEventArgs e)
        {
            // Unlike the other On* methods, this passes the fly-in itself as sender, so
            // ExternalWebCall handlers see the fly-in rather than the application.
            Server.RaiseEv(ExternalWebCall, this, e);
        }
    }
}
