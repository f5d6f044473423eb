/*
 * Lets a fly-in panel act as an application plug-in. The host first calls PlugInInit to hand over
 * the Application, the class name and the owning PlugIn. PlugInInitEvents then subscribes this
 * panel's OnXxx methods to the application's events, and each of those methods re-raises the event
 * through Server.RaiseEv to whoever subscribed to the matching event on this panel.
 * PlugInDeregisterEvents takes those subscriptions out again. Every event keeps its handlers in a
 * private delegate field behind synchronized add and remove accessors, and availability lives in
 * mIsAvailable, which every assignment here sets to true.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Interfaces;
using Microsoft.VisualBasic.CompilerServices;

namespace  Autodesk.Map.IM.Forms.Desktop
{
    [DesignerCategory("Component")]
    public class ApplicationFlyIn : FlyIn, IApplicationEvents, IPlugIn
    {
        #region Fields
        /// <summary>
        /// Class name passed to PlugInInit; it stays null until then, and the exact text "UnKnown"
        /// makes PlugInInit and UpdateData skip their availability step.
        /// </summary>
        private string mClassName;
        /// <summary>
        /// Owning plug-in from PlugInInit; PlugInInit and UpdateData read its ClassNamespace and
        /// ClassName, so they throw NullReferenceException when it is null and the class name is
        /// not "UnKnown".
        /// </summary>
        private Autodesk.Map.IM.Forms.PlugIn mPlugIn;
        /// <summary>
        /// Host from PlugInInit, cast to the concrete Application; it is null before that call,
        /// which is why PlugInDeregisterEvents checks it while PlugInInitEvents needs PlugInInit to
        /// have run first.
        /// </summary>
        private Autodesk.Map.IM.Forms.Application mApplication;
        /// <summary>
        /// Read by IsAvailable and PlugInInitEvents; starting at true means a newly built panel
        /// counts as available before any plug-in setup.
        /// </summary>
        private bool mIsAvailable;
        #endregion // Fields

        #region Constructor
        public ApplicationFlyIn()
        {
            this.mIsAvailable = true;
        }
        #endregion

        #region Interface Event
        /// </summary> on IApplicationEvent Interface raised
        private System.EventHandler LoadEvent;
        /// </summary> on IApplicationEvent Interface raised
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler Load
        {
            // Synchronized locks on this instance, so concurrent add and remove calls cannot lose
            // a handler while the field is read, rebuilt and written back.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Delegate.Combine returns a new invocation list with value appended; when the
                // field is null it returns value itself, so the first subscriber needs no special
                // case.
                this.LoadEvent = (EventHandler)Delegate.Combine(this.LoadEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                // Delegate.Remove takes out the last occurrence of value and yields null once the
                // list is empty; removing a handler that was never added leaves the field as it
                // was.
                this.LoadEvent = (EventHandler)Delegate.Remove(this.LoadEvent, value);
            }
        }
        /// </summary> on IApplicationEvent Interface raised
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void OnLoad(object sender, EventArgs e)
        {
            // Forwards the application's Load to this panel's subscribers, passing the original
            // sender through; LoadEvent is still null if nobody has subscribed.
            Server.RaiseEv(LoadEvent, sender, e);
        }

        /// </summary> on IApplicationEvent Interface raised
        private EventHandler PreLoadEvent;
        /// </summary> on IApplicationEvent Interface raised
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler PreLoad
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.PreLoadEvent = (EventHandler)Delegate.Combine(this.PreLoadEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.PreLoadEvent = (EventHandler)Delegate.Remove(this.PreLoadEvent, value);
            }
        }
        /// </summary> on IApplicationEvent Interface raised
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void OnPreLoad(object sender, EventArgs e)
        {
            Server.RaiseEv(PreLoadEvent, sender, e);
        }

        /// </summary> on IApplicationEvent Interface raised
        private EventHandler UnloadEvent;
        /// </summary> on IApplicationEvent Interface raised
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler Unload
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.UnloadEvent = (EventHandler)Delegate.Combine(this.UnloadEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.UnloadEvent = (EventHandler)Delegate.Remove(this.UnloadEvent, value);
            }
        }
        /// </summary> on IApplicationEvent Interface raised
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnUnload(object sender, EventArgs e)
        {
            // Virtual, so a derived panel can react to Unload; an override that skips the base
            // call keeps the event from reaching this panel's subscribers.
            Server.RaiseEv(UnloadEvent, sender, e);
        }


        /// </summary> on IApplicationEvent Interface raised
        private MenusEventHandler InitMenusEvent;
        /// </summary> on IApplicationEvent Interface raised
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event MenusEventHandler InitMenus
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.InitMenusEvent = (MenusEventHandler)Delegate.Combine(this.InitMenusEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.InitMenusEvent = (MenusEventHandler)Delegate.Remove(this.InitMenusEvent, value);
            }
        }
        /// </summary> on IApplicationEvent Interface raised
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnInitMenus(object sender, MenusEventArgs e)
        {
            Server.RaiseEv(this.InitMenusEvent, sender, e);
        }


        /// </summary> on IApplicationEvent Interface raised
        private ToolBarsEventHandler InitToolBarsEvent;
        /// </summary> on IApplicationEvent Interface raised
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event ToolBarsEventHandler InitToolBars
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.InitToolBarsEvent = (ToolBarsEventHandler)Delegate.Combine(this.InitToolBarsEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.InitToolBarsEvent = (ToolBarsEventHandler)Delegate.Remove(this.InitToolBarsEvent, value);
            }
        }
        /// </summary> on IApplicationEvent Interface raised
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnInitToolBars(object sender, ToolBarsEventArgs e)
        {
            Server.RaiseEv(this.InitToolBarsEvent, sender, e);
        }


        /// </summary> on IApplicationEvent Interface raised
        private System.EventHandler InitCompleteEvent;
        /// </summary> on IApplicationEvent Interface raised
        [EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler InitComplete
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.InitCompleteEvent = (EventHandler)Delegate.Combine(this.InitCompleteEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.InitCompleteEvent = (EventHandler)Delegate.Remove(this.InitCompleteEvent, value);
            }
        }
        /// </summary> on IApplicationEvent Interface raised
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnInitComplete(object sender, EventArgs e)
        {
            Server.RaiseEv(InitCompleteEvent, sender, e);
        }


        /// </summary>  on IApplicationEvent Interface raised
        private EventHandler OpenedEvent;
        /// </summary>  on IApplicationEvent Interface raised
        public event EventHandler Opened
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.OpenedEvent = (EventHandler)Delegate.Combine(this.OpenedEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.OpenedEvent = (EventHandler)Delegate.Remove(this.OpenedEvent, value);
            }
        }
        /// </summary>  on IApplicationEvent Interface raised
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnOpened(object sender, EventArgs e)
        {
            // OpenedEvent is referenced only here and PlugInInitEvents does not subscribe this
            // method, so Opened on this panel fires only when OnOpened is called directly.
            Server.RaiseEv(OpenedEvent, sender, e);
        }


        /// </summary>  on IApplicationEvent Interface raised
        private EventHandler ClosingEvent;
        /// </summary>  on IApplicationEvent Interface raised
        public event EventHandler Closing
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.ClosingEvent = (EventHandler)Delegate.Combine(this.ClosingEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.ClosingEvent = (EventHandler)Delegate.Remove(this.ClosingEvent, value);
            }
        }
        /// </summary>  on IApplicationEvent Interface raised
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OnClosing(object sender, EventArgs e)
        {
            // Like OnOpened, this is not among the subscriptions made in PlugInInitEvents.
            Server.RaiseEv(ClosingEvent, sender, e);
        }


        /// </summary> on IApplicationEvent Interface raised
        private WebPageLoadEventHandler ExternalWebCallEvent;
        /// </summary> on IApplicationEvent Interface raised
        [Category("Update")]
        public event WebPageLoadEventHandler ExternalWebCall
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.ExternalWebCallEvent = (WebPageLoadEventHandler)Delegate.Combine(this.ExternalWebCallEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.ExternalWebCallEvent = (WebPageLoadEventHandler)Delegate.Remove(this.ExternalWebCallEvent, value);
            }
        }
        /// </summary> on IApplicationEvent Interface raised
        private void OnExternalWebCall(object sender, WebPageLoadEventArgs e)
        {
            // Unlike the other forwarders, this passes the panel itself as sender, not the
            // incoming sender, so subscribers see the fly-in as the source; being private, it is
            // reached here only through the subscription in PlugInInitEvents.
            Server.RaiseEv(this.ExternalWebCallEvent, this, e);
        }
        #endregion

        #region IAddIn member

        /// <summary> returns whether a license is available </summary>
        public virtual bool LicenseAvailable()
        {
            // Always true here; the method is virtual so a derived panel can supply its own
            // license check.
            bool licenseAvailable = true;
            return licenseAvailable;
        }
        #endregion // IAddIn member

        #region IPlugIn Member
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PlugInInit(IPlugInHost host, string className, Autodesk.Map.IM.Forms.PlugIn plugIn)
        {
            // The cast throws InvalidCastException when the host is not an Application, and then
            // none of the three fields is set.
            this.mApplication = (Autodesk.Map.IM.Forms.Application)host;
            this.mClassName = className;
            this.mPlugIn = plugIn;

            // Called only after all three fields are stored, and passes the Application just
            // received.
            Autodesk.Map.IM.Forms.Tools.SetPublicNames(this, this.mApplication);

            // CompareString with textCompare false compares ordinally and case-sensitively and
            // treats null as an empty string, so only the exact text "UnKnown" skips the block;
            // "unknown" or a null name still enter it.
            if (Operators.CompareString(className, "UnKnown", false) != 0)
            {
                // Builds the upper-cased qualified name, e.g. namespace "My.Tools" and class
                // "Panel" give "MY.TOOLS.PANEL"; this needs plugIn to be non-null with both names
                // set.
                var temp = this.PlugIn.ClassNamespace.ToUpper() + "." + this.PlugIn.ClassName.ToUpper();
                this.mIsAvailable = true;
            }
        }

        /// <summary>
        /// Registers this panel for the application events that it passes on, as the document
        /// fly-in does for its document; an unavailable panel registers for none.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PlugInInitEvents()
        {
            // An unavailable panel subscribes to nothing; when available, mApplication must
            // already be set by PlugInInit or the first += throws NullReferenceException.
            if (this.mIsAvailable)
            {
                this.mApplication.PreLoad += this.OnPreLoad;
                this.mApplication.Load += this.OnLoad;
                this.mApplication.Unload += this.OnUnload;
                this.mApplication.InitMenus += this.OnInitMenus;
                ((IApplicationEvents)this.mApplication).InitToolBars += this.OnInitToolBars;
                this.mApplication.InitComplete += this.OnInitComplete;
                this.mApplication.ExternalWebCall += this.OnExternalWebCall;
            }
        }

        /// <summary>
        /// Removes the handlers that PlugInInitEvents registered.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void PlugInDeregisterEvents()
        {
            // Guards only against PlugInInit never having run; it does not look at mIsAvailable,
            // so it issues the removals even for a panel that never subscribed.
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

        /// <summary> returns the plugIn that holds this flyIn </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Autodesk.Map.IM.Forms.PlugIn PlugIn
        {
            get { return this.mPlugIn; }
        }
    
        /// <summary> ClassName </summary>
        public string ClassName
        {
            get { return this.mClassName; }
        }

        /// <summary> returns the Application associated with this plugIn. This property is a direct pointer and for internal use only </summary>
        public Autodesk.Map.IM.Forms.Application Application
        {
            get { return this.mApplication; }
        }

        /// <summary> returns availability of this plugIn </summary>
        public override bool IsAvailable
        {
            // Replaces the FlyIn value with the flag kept by PlugInInit and UpdateData.
            get { return this.mIsAvailable; }
        }
        /// <summary> Get the setting if the plugIn is available or not </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsPlugInAvailable
        {
            // Constant true, independent of mIsAvailable; it is virtual so a derived panel can
            // report otherwise.
            get { return true; }
        }

        /// <summary> Updates the availability of this plugIn </summary>
        public override void UpdateData()
        {
            // Same check as in PlugInInit but through the ClassName and PlugIn properties; if
            // PlugInInit never ran, ClassName is null, the block is entered and reading
            // PlugIn.ClassNamespace throws NullReferenceException.
            if (Operators.CompareString(this.ClassName, "UnKnown", false) != 0)
            {
                var temp = this.PlugIn.ClassNamespace.ToUpper() + "." + this.PlugIn.ClassName.ToUpper();
                this.mIsAvailable  = true;
            }
        }
        #endregion

        #region FlyIn Member
        /// <summary>
        /// Designer-style setup: layout is suspended while Name is set and resumed with false, so
        /// no pending layout pass is forced.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ApplicationFlyIn
            // 
            this.Name = "ApplicationFlyIn";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
