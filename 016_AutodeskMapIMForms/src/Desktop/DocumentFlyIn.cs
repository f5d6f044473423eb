using System;
using System.Security.Permissions;
using Microsoft.VisualBasic;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Interfaces;

namespace Autodesk.Map.IM.Forms.Desktop
{
	/// <summary>
	/// This is the base for side panels bound to a Document. It passes document lifecycle events on
	/// as its own events, takes its availability from the user-group filter table, can hide rival
	/// exclusive flyins when activated, and follows theme switches between load and unload.
	/// </summary>
	public class DocumentFlyIn : FlyIn, IDocumentEvents, IPlugIn, IDocumentFlyIn, AcMapThemeUtilMgd.IThemeChange
    {
		private string mClassName;
		private Autodesk.Map.IM.Forms.PlugIn mPlugIn;
		private Autodesk.Map.IM.Forms.Document mDocument;
		private bool mIsAvailable;

		// This is how the default 'exclusive mode' status of a flyin is determined.
		virtual protected bool InExclusiveMode
        {
			get
			{
				// Base flyins are never exclusive, so the FlyInMode setter hides nothing until a
				// subclass overrides this to return true.
				return false;
			}
		}
        /// <summary>
        /// Get/Set the value that specifies the mode in which the DocumentFlyIn can exist in AutoCAD.
        /// </summary>
        /// <value>The current mode of the flyin.</value>
        /// <returns>The current mode of the flyin.</returns>
        /// <remarks>
        /// You can use this property to determine whether a flyin is in view or hidden.
        /// </remarks>
        public override FlyInMode FlyInMode
        {
            get
            {
                return base.FlyInMode;
            }
			set
			{
				// The base value is set first because the check below reads FlyInMode back. Doing
				// it the other way round would test the old mode.
				base.FlyInMode = value;

				// Ensure that changing a flyin to active mode causes all active exclusive flyins to switch to hidden mode.
				if (FlyInMode == FlyInMode.FlyIn && InExclusiveMode && Document != null)
					foreach (PlugIn plug in Document.PlugIns)
						if (plug.PlugInObject != null && plug.PlugInObject is DocumentFlyIn)
						{
							DocumentFlyIn flyin = (DocumentFlyIn)plug.PlugInObject;
							// Only other flyins that are available and exclusive are hidden.
							// Setting them to Hidden reruns this setter, but Hidden is not Active,
							// so the hiding does not cascade further.
							if (flyin.IsAvailable && flyin.InExclusiveMode && !flyin.Equals(this))
								flyin.FlyInMode = FlyInMode.Hidden;
						}
			}
        }

		public virtual Autodesk.Map.IM.Forms.DocumentFlyInCategory Category()
		{
			// AddOn is the default category unless a subclass overrides it.
			return Autodesk.Map.IM.Forms.DocumentFlyInCategory.AddOn;
		}

		public virtual string PictureFile()
		{
			// An empty string is returned when no picture is supplied.
			return "";
		}

		/// <summary>
		/// This returns the instance itself, so callers holding the interface can reach it as a
		/// FlyIn.
		/// </summary>
		public FlyIn DesktopFlyIn
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// This hides base.Name but only forwards to it, so reading or writing through either type
		/// gives the same value.
		/// </summary>
		public new string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
				base.Name = value;
			}
		}
	
		#region "Constructor and Destructor"
		/// <summary>
		/// Initializes a new instance of the DocumentFlyIn class.
		/// </summary>
		public DocumentFlyIn() : base()
		{
			// A flyin starts out available. This holds for flyins whose class name is "UnKnown"
			// and for flyins whose availability was never checked.
			mIsAvailable = true;
		}
		#endregion

		#region "Events"
		/// <summary>
		/// Raises the <see cref="DocumentFlyIn.Load">Load</see> event. Event is fired when the flyin is loaded.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="e">A EventArgs that contains the event data.</param>
		/// <seealso cref="DocumentFlyIn.Load">MapFlyIn.Load</seealso>
		public event System.EventHandler Load;

		/// <summary>
		/// Runs the event handler for the <see cref="DocumentFlyIn.Load">Load</see> event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">A EventArgs that contains the event data.</param>
		/// <remarks>When this event fires, trigger actions based on the PlugIn property of the DocumentFlyIn that fired the event.</remarks>
		/// <seealso cref="DocumentFlyIn.Load">MapFlyIn.Load</seealso>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public void OnLoad(object sender, System.EventArgs e)
		{
			// Load handlers run before the flyin subscribes to theme changes and before theme
			// colours are applied. Colours they set may be replaced by RefreshForTheme.
			Autodesk.Map.IM.Forms.Server.RaiseEv( Load, sender, e);
			Register(); // for AcDb Theme Handling
			// The current theme is applied once at load, because theme-change notifications only
			// cover later switches.
			RefreshForTheme(); // for AcDb Theme Handling
		}
		/// <summary>
		/// Raises the <see cref="DocumentFlyIn.PreLoad">PreLoad</see> event. Event is fired before the flyin is loaded.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="e">A EventArgs that contains the event data.</param>
		/// <seealso cref="DocumentFlyIn.PreLoad">MapFlyIn.PreLoad</seealso>
		public event System.EventHandler PreLoad;

		/// <summary>
		/// Runs the event handler for the <see cref="DocumentFlyIn.PreLoad">PreLoad</see> event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">A EventArgs that contains the event data.</param>
		/// <remarks>When this event fires, trigger actions based on the PlugIn property of the DocumentFlyIn that fired the event.</remarks>
		/// <seealso cref="DocumentFlyIn.PreLoad">MapFlyIn.PreLoad</seealso>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public void OnPreLoad(object sender, System.EventArgs e)
		{
			Autodesk.Map.IM.Forms.Server.RaiseEv( PreLoad, sender, e);
		}

		/// <summary>
		///Raises the <see cref="DocumentFlyIn.Unload">Unload</see> event. Event is fired when the flyin is unloaded.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="e">A EventArgs that contains the event data.</param>
		/// <seealso cref="DocumentFlyIn.Unload">MapFlyIn.Unload</seealso>
		public event System.EventHandler Unload;

		/// <summary>
		/// Runs the event handler for the <see cref="DocumentFlyIn.Unload">Unload</see> event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">A EventArgs that contains the event data.</param>
		/// <remarks>When this event fires, trigger actions based on the PlugIn property of the DocumentFlyIn that fired the event.</remarks>
		/// <seealso cref="DocumentFlyIn.Unload">MapFlyIn.Unload</seealso>
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OnUnload(object sender, System.EventArgs e)
		{
			// A docked flyin is hidden before Unload handlers run. Hidden is not Active, so this
			// does not hide any rival flyins.
			if (this.FlyInMode == FlyInMode.FlyIn)
            {
                this.FlyInMode = FlyInMode.Hidden;
            }
			Autodesk.Map.IM.Forms.Server.RaiseEv( Unload, sender, e);
			// The unsubscribe comes after the Unload handlers, so a theme switch during those
			// handlers still reaches this flyin.
			Unregister(); // for AcDb Theme Handling
		}

		/// <summary>
		/// Raises the <see cref="DocumentFlyIn.InitMenus">InitMenus</see> event. Event is fired when the flyin is loaded and needs to initialize Menus.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">A Autodesk.Map.IM.Forms.Events.MenusEventArgs that contains the event data.</param>
		/// <seealso cref="DocumentFlyIn.InitMenus">MapFlyIn.InitMenus</seealso>
		public event Autodesk.Map.IM.Forms.Events.MenusEventHandler InitMenus;

		/// <summary>
		/// Runs the event handler for the <see cref="DocumentFlyIn.InitMenus">InitMenus</see> event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">A Autodesk.Map.IM.Forms.Events.MenusEventArgs that contains the event data.</param>
		/// <remarks>When this event fires, trigger actions based on the PlugIn property of the DocumentFlyIn that fired the event.</remarks>
		/// <seealso cref="DocumentFlyIn.InitMenus">MapFlyIn.InitMenus</seealso>		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OnInitMenus(object sender, Autodesk.Map.IM.Forms.Events.MenusEventArgs e)
		{
			Autodesk.Map.IM.Forms.Server.RaiseEv( InitMenus, sender, e);
		}

		/// <summary>
		/// Raises the <see cref="DocumentFlyIn.InitToolBars">InitToolBars</see> event. Event is fired when the flyin is loaded and needs to initialize ToolBars.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">A Autodesk.Map.IM.Forms.Events.ToolBarsEventArgs that contains the event data.</param>
		/// <seealso cref="DocumentFlyIn.InitToolBars">MapFlyIn.InitToolBars</seealso>
		public event Autodesk.Map.IM.Forms.Events.ToolBarsEventHandler InitToolBars;

		/// <summary>
		/// Runs the event handler for the <see cref="DocumentFlyIn.InitToolBars">InitToolBars</see> event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">A Autodesk.Map.IM.Forms.Events.ToolBarsEventArgs that contains the event data.</param>
		/// <remarks>When this event fires, trigger actions based on the PlugIn property of the DocumentFlyIn that fired the event.</remarks>
		/// <seealso cref="DocumentFlyIn.InitToolBars">MapFlyIn.InitToolBars</seealso>		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OnInitToolBars(object sender, Autodesk.Map.IM.Forms.Events.ToolBarsEventArgs e)
		{
			Autodesk.Map.IM.Forms.Server.RaiseEv( InitToolBars, sender, e);
		}

		/// <summary>
		/// Raises the <see cref="DocumentFlyIn.InitComplete">InitComplete</see> event. Event is fired when the flyin is loaded and initialization is complete.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="e">A EventArgs that contains the event data.</param>
		/// <seealso cref="DocumentFlyIn.InitComplete">MapFlyIn.InitComplete</seealso>
		public event System.EventHandler InitComplete;

		/// <summary>
		/// Runs the event handler for the <see cref="DocumentFlyIn.InitComplete">InitComplete</see> event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">A EventArgs that contains the event data.</param>
		/// <remarks>When this event fires, trigger actions based on the PlugIn property of the DocumentFlyIn that fired the event.</remarks>
		/// <seealso cref="DocumentFlyIn.InitComplete">MapFlyIn.InitComplete</seealso>	
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OnInitComplete(object sender, System.EventArgs e)
		{
			Autodesk.Map.IM.Forms.Server.RaiseEv( InitComplete, sender, e);
		}

		/// <summary>
		///Raises the <see cref="DocumentFlyIn.Info">Info</see> event. Event is fired to return status information about the PlugIn being loaded.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="e">A Autodesk.Map.IM.Forms.Events.InfoEventArgs that contains the event data.</param>
		/// <seealso cref="DocumentFlyIn.Info">MapFlyIn.Info</seealso>
		public event Autodesk.Map.IM.Forms.Events.InfoEventHandler Info;

		/// <summary>
		/// Runs the event handler for the <see cref="DocumentFlyIn.Info">Info</see> event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">A Autodesk.Map.IM.Forms.Events.InfoEventArgs that contains the event data.</param>
		/// <remarks>When this event fires, trigger actions based on the PlugIn property of the DocumentFlyIn that fired the event.</remarks>
		/// <seealso cref="DocumentFlyIn.Info">MapFlyIn.Info</seealso>						
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OnInfo(object sender, Autodesk.Map.IM.Forms.Events.InfoEventArgs e)
		{
			Autodesk.Map.IM.Forms.Server.RaiseEv( Info, sender, e);
		}

		/// <summary>
		///Raises the <see cref="DocumentFlyIn.Activated">Activated</see> event. Event is fired when the flyin is activated.
		/// </summary>
		public event System.EventHandler Activated;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OnActivated(object sender, System.EventArgs e)
		{
			Autodesk.Map.IM.Forms.Server.RaiseEv( Activated, sender, e);
		}

		/// <summary>
		///Raises the <see cref="DocumentFlyIn.DeActivated">DeActivated</see> event.  Event is fired when the flyin is deactivated.
		/// </summary>
		public event System.EventHandler DeActivated;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OnDeActivated(object sender, System.EventArgs e)
		{
			Autodesk.Map.IM.Forms.Server.RaiseEv( DeActivated, sender, e);
		}


        /// <summary>
		///Raises the <see cref="DocumentFlyIn.MetatableCleanUp">MetatableCleanUp</see> event.  Event is fired when the document cleans up its metatables.
		/// </summary>
		public event System.EventHandler MetatableCleanUp;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		internal void OnMetatableCleanUp(object sender, System.EventArgs e)
		{
			Autodesk.Map.IM.Forms.Server.RaiseEv( MetatableCleanUp, sender, e);
		}
        
        /// <summary>
        /// Raises the OnOpened event, indicating that
        /// a map file has been opened.
        /// </summary>
        public event System.EventHandler Opened;

		/// <summary>
		/// This method runs the event handler for the Opened event. You can use this method to run map file open logic that
		/// can't occur in your DocumentFlyIn's constructor.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OnOpened(object sender, System.EventArgs e)
        {
			Autodesk.Map.IM.Forms.Server.RaiseEv( Opened, sender, e);
        }
        
        /// <summary>
        /// Raises the OnClosing event, indicating that
        /// a map file is about to be closed.
        /// </summary>
        public event System.EventHandler Closing;

		/// <summary>
		/// This method runs the event handler for the Closing event. You can use this method to run map file closing
		/// logic that can't occur in your DocumentFlyIn's constructor.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OnClosing(object sender, System.EventArgs e)
        {
			Autodesk.Map.IM.Forms.Server.RaiseEv( Closing, sender, e);
        }
        
		public virtual bool LicenseAvailable()
        {
			// The base class always reports a licence. Subclasses override this to restrict it.
			return true;
		}

		public virtual bool IsPlugInAvailable
		{
			get
			{
				// The base class always reports available. Subclasses override this to add their
				// own condition.
				System.Boolean IsPlugInAvailable = true;
				return IsPlugInAvailable;
			}
		}

		/// <summary>
		/// Raises the <see cref="DocumentFlyIn.FlyInInitComplete">FlyInInitComplete</see> event. Event is fired when the flyin is loaded and initialization is complete.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">A EventArgs that contains the event data.</param>
		/// <seealso cref="DocumentFlyIn.InitComplete">MapFlyIn.InitComplete</seealso>
		public event System.EventHandler FlyInInitComplete;

		/// <summary>
		/// Runs the event handler for the <see cref="DocumentFlyIn.FlyInInitComplete">FlyInInitComplete</see> event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e">A EventArgs that contains the event data.</param>
		/// <remarks>When this event fires, trigger actions based on the PlugIn property of the DocumentFlyIn that fired the event.</remarks>
		/// <seealso cref="DocumentFlyIn.InitComplete">MapFlyIn.FlyInInitComplete</seealso>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OnFlyInInitComplete(object sender, System.EventArgs e)
		{
			Autodesk.Map.IM.Forms.Server.RaiseEv( FlyInInitComplete, sender, e);
		}

		#endregion

		#region "Methods"
		/// <summary>
		/// Use this method to initialize and run a plugin for a given document
		/// </summary>
		/// <param name="host">Typically the MapDocument that this PlugIn will be associated with (However can be any class that implments IPlugInHost).</param>
		/// <param name="className">The nammespace.ClassName of the plugin (typically the class that is implementing this interface, it is used to check the TB_GN_FLYIN_FILTER table to only show plugins based on UserGroups)</param>
		/// <param name="plugIn">Typically the PlugIn object that contains this object as a PlugInObject</param>
		/// <remarks>This method will fire DocumentFlyIn events and can be overridden in classes that inherit from DocumentFlyIn.</remarks>
		/// <seealso cref="DocumentFlyIn.PlugInInitEvents">MapFlyIn.PlugInInitEvents</seealso>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public void PlugInInit(Autodesk.Map.IM.Forms.Interfaces.IPlugInHost host, string className, Autodesk.Map.IM.Forms.PlugIn plugIn)
		{
			// The explicit cast throws InvalidCastException when the host is not a Document.
			// Document and PlugIn must both be assigned before the query below, because that query
			// reads them through properties.
			mDocument = (Autodesk.Map.IM.Forms.Document)host;
            mClassName = className;
            mPlugIn = plugIn;
			// Document is the field assigned just above. ApplicationObject on it is passed to
			// SetPublicNames.
			Autodesk.Map.IM.Forms.Tools.SetPublicNames (this, this.Document.ApplicationObject);

			// The compare is case-sensitive, so only the exact spelling "UnKnown" skips the filter
			// check. When it is skipped, mIsAvailable keeps its earlier value, which is true from
			// the constructor.
			if (string.Compare(className, "UnKnown", false) != 0)
			{
				// A flyin is available only when the count is zero, so a single TB_GN_FLYIN_FILTER
				// row for any of the user's groups hides it. The name matched is the PlugIn's
				// ClassNamespace and ClassName upper-cased and joined by a dot, not the className
				// argument. For example, namespace "My.Tools" and class "Panel" give
				// 'MY.TOOLS.PANEL'. Single quotes are doubled so the name stays inside the SQL
				// literal.
				mIsAvailable = Document.ConnectionTools.LngValue("select count(*) from TB_GN_FLYIN_FILTER where name='" + (PlugIn.ClassNamespace.ToUpper() + "." + PlugIn.ClassName.ToUpper()).Replace("'", "''") + "' and USERGROUP_ID  in (" + Application.User.UserGroups.GetIds() + ")") == 0;
			}
            
		}
		/// <summary>
		/// This method registers handlers for the document events that are passed on by this DocumentFlyIn.
		/// </summary>
		public void PlugInInitEvents()
		{
			// An unavailable flyin subscribes to no document events. It therefore never receives
			// Load and never registers for theme changes.
			if (this.mIsAvailable)
			{
				this.Document.Info += this.OnInfo;
				this.Document.InitComplete += this.OnInitComplete;
				this.Document.InitMenus += this.OnInitMenus;
				this.Document.InitToolBars += this.OnInitToolBars;
				this.Document.PreLoad += this.OnPreLoad;
				this.Document.Load += this.OnLoad;
				this.Document.Unload += this.OnUnload;
				this.Document.Activated += this.OnActivated;
				this.Document.DeActivated += this.OnDeActivated;
				// MetatableCleanUp is passed on through an internal handler, so subclasses cannot
				// override it the way they can the other On methods.
				this.Document.MetatableCleanUp += this.OnMetatableCleanUp;

			}
		}
		/// <summary>
		/// This method deregisters the handlers for the DocumentFlyIn events.
		/// </summary>
		/// <remarks>
		/// The DocumentFlyIn events correspond to the System.EventHandlers  <see cref="DocumentFlyIn.Info">Info</see>, 
		/// <see cref="DocumentFlyIn.Load">Load</see>, <see cref="DocumentFlyIn.PreLoad">PreLoad</see>
		/// <see cref="DocumentFlyIn.Unload">Unload</see>, <see cref="DocumentFlyIn.InitMenus">InitMenus</see>, <see cref="DocumentFlyIn.InitToolBars">InitToolBars</see>,
		/// <see cref="DocumentFlyIn.InitComplete">InitComplete</see>, <see cref="DocumentFlyIn.Activated">Activated</see>, <see cref="DocumentFlyIn.DeActivated">DeActivated</see>
		/// and <see cref="DocumentFlyIn.MetatableCleanUp">MetatableCleanUp</see>. The methods generally begin with On and repeat the name of the event: To override an event use
		/// OnEventName where EventName is the name of the event you wish to override.</remarks>
		public void PlugInDeregisterEvents()
		{
			// Without a document nothing was subscribed, so there is nothing to remove. The
			// removals below mirror the subscriptions in PlugInInitEvents one for one.
			if (Document != null)
			{
				Document.Info -= this.OnInfo;
				Document.InitComplete -= this.OnInitComplete;
				Document.InitMenus -= this.OnInitMenus;
				Document.InitToolBars -= this.OnInitToolBars;
				Document.PreLoad -= this.OnPreLoad;
				Document.Load -= this.OnLoad;
				Document.Unload -= this.OnUnload;
				Document.Activated -= this.OnActivated;
				Document.DeActivated -= this.OnDeActivated;
				Document.MetatableCleanUp -= this.OnMetatableCleanUp;
			}
		}	
		#endregion
		
		#region "Properties"
		public Autodesk.Map.IM.Forms.PlugIn PlugIn
		{
            get { return mPlugIn; }
		}

		public string ClassName
		{
            get { return mClassName; }
		}

		public Autodesk.Map.IM.Forms.Document Document
		{
            get { return mDocument; }
		}

		public Autodesk.Map.IM.Forms.Application Application
		{
			// This reads through mDocument, so it throws NullReferenceException until PlugInInit
			// has set the document.
			get { return mDocument.ApplicationObject; }
		}

		/// <summary>
		/// Specifies whether or not the flyin is available for the current user
		/// </summary>
		public override bool IsAvailable
		{
            get { return mIsAvailable; }
		}
            
		/// <summary>
		/// Refreshes the availability of the flyin based on the flyin filter table settings for the current user.
		/// </summary>
		public override void UpdateData()
		{
			if (string.Compare(ClassName, "UnKnown", false) != 0)
			{
				// This uses the same rule as PlugInInit: a zero count means available. A null
				// ClassName does not equal "UnKnown", so the query still runs. It needs Document
				// and PlugIn to be set, so calling this before PlugInInit throws
				// NullReferenceException.
				mIsAvailable = Document.ConnectionTools.LngValue("select count(*) from TB_GN_FLYIN_FILTER where name='" + (PlugIn.ClassNamespace.ToUpper() + "." + PlugIn.ClassName.ToUpper()).Replace("'", "''") + "' and USERGROUP_ID  in (" + Application.User.UserGroups.GetIds() + ")") == 0;
			}
		}
		#endregion

        #region " Windows Form Designer generated code "

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.SuspendLayout();
			// 
			// DocumentFlyIn
			// 
			this.Name = "DocumentFlyIn";
			this.ResumeLayout(false);
        }

        #endregion

#region AcDbThemeReactor Handling
        /// <summary>
        /// Called when the drawing theme switches to dark or light.
        /// Can override to add your own theme switching code.
        /// </summary>
        protected virtual void RefreshForTheme()
        {
			// Overrides that add their own theme handling should call the base method to keep the
			// themed colours.
			SetThemedColor();
		}

        /// <summary>
        /// Register as an AcDbThemeReactor.
        /// This is done when the flyin is loaded; while registered, RefreshForTheme gets called
        /// whenever the theme is switched.
        /// </summary>
        public void Register()
        {
			// This is called from OnLoad. While subscribed, theme switches arrive through
			// OnThemeChanged.
			AcMapThemeUtilMgd.AcMapThemeSingleton<AcMapThemeUtilMgd.AcMapThemeReactor>.Instance.AddSubscriber((AcMapThemeUtilMgd.IThemeChange)this);
		}

        /// <summary>
        /// Unregister as an AcDbThemeReactor.  This is done when the flyin is unloaded.
        /// </summary>
        public void Unregister()
        {
			// This is called from OnUnload, after the Unload event has been raised.
			AcMapThemeUtilMgd.AcMapThemeSingleton<AcMapThemeUtilMgd.AcMapThemeReactor>.Instance.RemoveSubscriber((AcMapThemeUtilMgd.IThemeChange)this);
		}

        /// <summary>
        /// When the theme is switched this will get triggered and refreshes the flyin for the new theme.
        /// </summary>
        public void OnThemeChanged()
        {
			// Notifications arrive only while subscribed, which is between Load and Unload.
			RefreshForTheme();
		}

#endregion
	}
}
