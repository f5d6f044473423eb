/*
 * Abstract base for a forms-layer document: it owns thirteen lifecycle and UI events and declares,
 * as abstract members, everything a concrete document must supply, such as its connection, menus,
 * toolbars, plug-ins, dialogs and settings, plus the operations to initialise, open feature
 * dialogs and close. Subscribers attach through the public event accessors, which update private
 * delegate fields with a lock-free compare-and-swap loop. Implementations read those fields
 * through the protected Get...Event methods to raise the events. The abstract On... hooks are
 * separate from the events and nothing here connects them, so each implementation decides when a
 * hook fires its event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Forms.Report;
using ofs = System.Collections.Specialized.OrderedDictionary;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Interfaces;

namespace Autodesk.Map.IM.Forms
{
	/// <summary>
	/// Summary description for Document.
	/// </summary>
	public abstract class Document : GuidBase, IDocumentEvents, IPlugInHost, IDisposable
	{
		#region Events

		// some "private" objects
		private EventHandler			LoadEvent;
		/// <summary>
		/// Each backing field, like LoadEvent above, holds the combined delegate of all current
		/// subscribers for one event and is null while none are attached; only the matching
		/// accessors below replace it.
		/// </summary>
		private EventHandler			PreLoadEvent;
		private EventHandler			UnloadEvent;
		private MenusEventHandler		InitMenusEvent;
		private ToolBarsEventHandler	InitToolBarsEvent;
		private EventHandler			InitCompleteEvent;
		private InfoEventHandler		InfoEvent;
		private EventHandler			FlyInInitEvent;
		private EventHandler			ActivatedEvent;
		private EventHandler			DeActivatedEvent;
		private EventHandler			TreeItemClickEvent;
		private EventHandler			TreeItemDoubleClickEvent;
		private EventHandler			MetatableCleanUpEvent;

		/// <summary>
		/// A plain writable field, false by default; nothing in this class reads or sets it.
		/// </summary>
		public bool IsAdminPreview;

		/// <summary>
		/// These accessors keep concurrent add and remove calls from losing each other's handlers:
		/// each call retries until its change is stored against the exact value it started from.
		/// </summary>
		public event EventHandler Load
		{
			add
			{
				EventHandler oldEvent;
				EventHandler newEvent;
				do
				{
					// Take a snapshot of the current list; delegates are immutable, so Combine
					// builds a new instance and leaves oldEvent untouched.
					oldEvent = LoadEvent;
					// CompareExchange stores newEvent only if LoadEvent still equals the snapshot
					// and returns what it found. For example, if threads A and B both read null, A
					// stores its handler first, B's exchange then returns A's delegate instead of
					// null, and B loops to combine onto A's list, so both handlers survive.
					newEvent = (EventHandler) System.Delegate.Combine(oldEvent, value);
				} while (System.Threading.Interlocked.CompareExchange(ref LoadEvent, newEvent, oldEvent) != oldEvent);
			}

			remove
			{
				EventHandler oldEvent;
				EventHandler newEvent;
				do
				{
					oldEvent = LoadEvent;
					// Remove drops the last occurrence of value from the invocation list; removing
					// a handler that is not subscribed returns the list unchanged, and removing
					// the only one yields null, which the loop stores like any other result.
					newEvent = (EventHandler) System.Delegate.Remove(oldEvent, value);
				} while(System.Threading.Interlocked.CompareExchange(ref LoadEvent, newEvent, oldEvent) != oldEvent);
			}
		}

		/// <summary>
		/// The backing field is private, so this getter is how an implementation raises Load. It
		/// returns one snapshot, which stays valid to invoke even if handlers are removed
		/// afterwards, and it is null when nobody subscribed, so callers must check before
		/// invoking.
		/// </summary>
		protected EventHandler GetLoadEvent()
		{
			return LoadEvent;
		}

		/// <summary>
		/// PreLoad and every event below repeat the Load pattern exactly, each on its own backing
		/// field with its own protected getter.
		/// </summary>
		public event EventHandler PreLoad
		{
			add
			{
				EventHandler oldEvent;
				EventHandler newEvent;
				do
				{
					oldEvent = PreLoadEvent;
					newEvent = (EventHandler) System.Delegate.Combine(oldEvent, value);
				} while (System.Threading.Interlocked.CompareExchange(ref PreLoadEvent, newEvent, oldEvent) != oldEvent);
			}

			remove
			{
				EventHandler oldEvent;
				EventHandler newEvent;
				do
				{
					oldEvent = PreLoadEvent;
					newEvent = (EventHandler) System.Delegate.Remove(oldEvent, value);
				} while(System.Threading.Interlocked.CompareExchange(ref PreLoadEvent, newEvent, oldEvent) != oldEvent);
			}
		}

		protected EventHandler GetPreLoadEvent()
		{
			return PreLoadEvent;
		}

		public event EventHandler Unload
		{
			add
			{
				EventHandler oldEvent;
				EventHandler newEvent;
				do
				{
					oldEvent = UnloadEvent;
					newEvent = (EventHandler) System.Delegate.Combine(oldEvent, value);
				} while (System.Threading.Interlocked.CompareExchange(ref UnloadEvent, newEvent, oldEvent) != oldEvent);
			}

			remove
			{
				EventHandler oldEvent;
				EventHandler newEvent;
				do
				{
					oldEvent = UnloadEvent;
					newEvent = (EventHandler) System.Delegate.Remove(oldEvent, value);
				} while(System.Threading.Interlocked.CompareExchange(ref UnloadEvent, newEvent, oldEvent) != oldEvent);
			}
		}

		protected EventHandler GetUnloadEvent()
		{
			return UnloadEvent;
		}

		/// <summary>
		/// Same scheme with MenusEventHandler; the cast after Combine or Remove must name the
		/// field's own delegate type, or it throws an InvalidCastException at run time.
		/// </summary>
		public event MenusEventHandler InitMenus
		{
			add
			{
				MenusEventHandler oldEvent;
				MenusEventHandler newEvent;
				do
				{
					oldEvent = InitMenusEvent;
					newEvent = (MenusEventHandler) System.Delegate.Combine(oldEvent, value);
				} while (System.Threading.Interlocked.CompareExchange(ref InitMenusEvent, newEvent, oldEvent) != oldEvent);
			}

			remove
			{
				MenusEventHandler oldEvent;
				MenusEventHandler newEvent;
				do
				{
					oldEvent = InitMenusEvent;
					newEvent = (MenusEventHandler) System.Delegate.Remove(oldEvent, value);
				} while(System.Threading.Interlocked.CompareExchange(ref InitMenusEvent, newEvent, oldEvent) != oldEvent);
			}
		}

		protected MenusEventHandler GetInitMenusEvent()
		{
			return InitMenusEvent;
		}

		/// <summary>
		/// ToolBarsEventHandler is the second non-EventHandler type; as with InitMenus, its
		/// arguments are defined by that delegate type, not by this class.
		/// </summary>
		public event ToolBarsEventHandler InitToolBars
		{
			add
			{
				ToolBarsEventHandler oldEvent;
				ToolBarsEventHandler newEvent;
				do
				{
					oldEvent = InitToolBarsEvent;
					newEvent = (ToolBarsEventHandler) System.Delegate.Combine(oldEvent, value);
				} while (System.Threading.Interlocked.CompareExchange(ref InitToolBarsEvent, newEvent, oldEvent) != oldEvent);
			}

			remove
			{
				ToolBarsEventHandler oldEvent;
				ToolBarsEventHandler newEvent;
				do
				{
					oldEvent = InitToolBarsEvent;
					newEvent = (ToolBarsEventHandler) System.Delegate.Remove(oldEvent, value);
				} while(System.Threading.Interlocked.CompareExchange(ref InitToolBarsEvent, newEvent, oldEvent) != oldEvent);
			}
		}

		protected ToolBarsEventHandler GetInitToolBarsEvent()
		{
			return InitToolBarsEvent;
		}

		public event EventHandler InitComplete
		{
			add
			{
				EventHandler oldEvent;
				EventHandler newEvent;
				do
				{
					oldEvent = InitCompleteEvent;
					newEvent = (EventHandler) System.Delegate.Combine(oldEvent, value);
				} while (System.Threading.Interlocked.CompareExchange(ref InitCompleteEvent, newEvent, oldEvent) != oldEvent);
			}

			remove
			{
				EventHandler oldEvent;
				EventHandler newEvent;
				do
				{
					oldEvent = InitCompleteEvent;
					newEvent = (EventHandler) System.Delegate.Remove(oldEvent, value);
				} while(System.Threading.Interlocked.CompareExchange(ref InitCompleteEvent, newEvent, oldEvent) != oldEvent);
			}
		}

		protected EventHandler GetInitCompleteEvent()
		{
			return InitCompleteEvent;
		}

		public event InfoEventHandler Info
		{
			add
			{
				InfoEventHandler oldEvent;
				InfoEventHandler newEvent;
				do
				{
					oldEvent = InfoEvent;
					newEvent = (InfoEventHandler) System.Delegate.Combine(oldEvent, value);
				} while (System.Threading.Interlocked.CompareExchange(ref InfoEvent, newEvent, oldEvent) != oldEvent);
			}

			remove
			{
				InfoEventHandler oldEvent;
				InfoEventHandler newEvent;
				do
				{
					oldEvent = InfoEvent;
					newEvent = (InfoEventHandler) System.Delegate.Remove(oldEvent, value);
				} while(System.Threading.Interlocked.CompareExchange(ref InfoEvent, newEvent, oldEvent) != oldEvent);
			}
		}

		protected InfoEventHandler GetInfoEvent()
		{
			return InfoEvent;
		}

		public event EventHandler FlyInInit
		{
			add
			{
				EventHandler oldEvent;
				EventHandler newEvent;
				do
				{
					oldEvent = FlyInInitEvent;
					newEvent = (EventHandler) System.Delegate.Combine(oldEvent, value);
				} while (System.Threading.Interlocked.CompareExchange(ref FlyInInitEvent, newEvent, oldEvent) != oldEvent);
			}

			remove
			{
				EventHandler oldEvent;
				EventHandler newEvent;
				do
				{
					oldEvent = FlyInInitEvent;
					newEvent = (EventHandler) System.Delegate.Remove(oldEvent, value);
				} while(System.Threading.Interlocked.CompareExchange(ref FlyInInitEvent, newEvent, oldEvent) != oldEvent);
			}
		}

		protected EventHandler GetFlyInInitEvent()
		{
			return FlyInInitEvent;
		}

		public event EventHandler Activated
		{
			add
			{
				EventHandler oldEvent;
				EventHandler newEvent;
				do
				{
					oldEvent = ActivatedEvent;
					newEvent = (EventHandler) System.Delegate.Combine(oldEvent, value);
				} while (System.Threading.Interlocked.CompareExchange(ref ActivatedEvent, newEvent, oldEvent) != oldEvent);
			}

			remove
			{
				EventHandler oldEvent;
				EventHandler newEvent;
				do
				{
					oldEvent = ActivatedEvent;
					newEvent = (EventHandler) System.Delegate.Remove(oldEvent, value);
				} while(System.Threading.Interlocked.CompareExchange(ref ActivatedEvent, newEvent, oldEvent) != oldEvent);
			}
		}

		protected EventHandler GetActivatedEvent()
		{
			return ActivatedEvent;
		}

		public event EventHandler DeActivated
		{
			add
			{
				EventHandler oldEvent;
				EventHandler newEvent;
				do
				{
					oldEvent = DeActivatedEvent;
					newEvent = (EventHandler) System.Delegate.Combine(oldEvent, value);
				} while (System.Threading.Interlocked.CompareExchange(ref DeActivatedEvent, newEvent, oldEvent) != oldEvent);
			}

			remove
			{
				EventHandler oldEvent;
				EventHandler newEvent;
				do
				{
					oldEvent = DeActivatedEvent;
					newEvent = (EventHandler) System.Delegate.Remove(oldEvent, value);
				} while(System.Threading.Interlocked.CompareExchange(ref DeActivatedEvent, newEvent, oldEvent) != oldEvent);
			}
		}

		protected EventHandler GetDeActivatedEvent()
		{
			return DeActivatedEvent;
		}

		/// <summary>
		/// The two tree click events have public Invoke... methods declared below instead of
		/// protected On... hooks, so code outside the class hierarchy can start the click handling.
		/// </summary>
		public event EventHandler TreeItemClick
		{
			add
			{
				EventHandler oldEvent;
				EventHandler newEvent;
				do
				{
					oldEvent = TreeItemClickEvent;
					newEvent = (EventHandler) System.Delegate.Combine(oldEvent, value);
				} while (System.Threading.Interlocked.CompareExchange(ref TreeItemClickEvent, newEvent, oldEvent) != oldEvent);
			}

			remove
			{
				EventHandler oldEvent;
				EventHandler newEvent;
				do
				{
					oldEvent = TreeItemClickEvent;
					newEvent = (EventHandler) System.Delegate.Remove(oldEvent, value);
				} while(System.Threading.Interlocked.CompareExchange(ref TreeItemClickEvent, newEvent, oldEvent) != oldEvent);
			}
		}

		protected EventHandler GetTreeItemClickEvent()
		{
			return TreeItemClickEvent;
		}

		public event EventHandler TreeItemDoubleClick
		{
			add
			{
				EventHandler oldEvent;
				EventHandler newEvent;
				do
				{
					oldEvent = TreeItemDoubleClickEvent;
					newEvent = (EventHandler) System.Delegate.Combine(oldEvent, value);
				} while (System.Threading.Interlocked.CompareExchange(ref TreeItemDoubleClickEvent, newEvent, oldEvent) != oldEvent);
			}

			remove
			{
				EventHandler oldEvent;
				EventHandler newEvent;
				do
				{
					oldEvent = TreeItemDoubleClickEvent;
					newEvent = (EventHandler) System.Delegate.Remove(oldEvent, value);
				} while(System.Threading.Interlocked.CompareExchange(ref TreeItemDoubleClickEvent, newEvent, oldEvent) != oldEvent);
			}
		}

		protected EventHandler GetTreeItemDoubleClickEvent()
		{
			return TreeItemDoubleClickEvent;
		}

		/// <summary>
		/// Pairs with the hook OnMetatableCleanUp, which unlike the other hooks receives a sender
		/// and event arguments.
		/// </summary>
		public event EventHandler MetatableCleanUp
		{
			add
			{
				EventHandler oldEvent;
				EventHandler newEvent;
				do
				{
					oldEvent = MetatableCleanUpEvent;
					newEvent = (EventHandler) System.Delegate.Combine(oldEvent, value);
				} while (System.Threading.Interlocked.CompareExchange(ref MetatableCleanUpEvent, newEvent, oldEvent) != oldEvent);
			}

			remove
			{
				EventHandler oldEvent;
				EventHandler newEvent;
				do
				{
					oldEvent = MetatableCleanUpEvent;
					newEvent = (EventHandler) System.Delegate.Remove(oldEvent, value);
				} while(System.Threading.Interlocked.CompareExchange(ref MetatableCleanUpEvent, newEvent, oldEvent) != oldEvent);
			}
		}

		protected EventHandler GetMetatableCleanUpEvent()
		{
			return MetatableCleanUpEvent;
		}

		#endregion Events

		#region Abstract Methods
		/// <summary>
		/// Untyped Hashtable properties: key and value types are fixed only by implementations, so
		/// readers must cast entries, and a wrong assumption fails at run time rather than at
		/// compile time.
		/// </summary>
		protected internal abstract Hashtable Forms {get;}

		protected internal abstract Hashtable DialogToolBarItem {get; set;}

		protected internal abstract Hashtable DocumentBarFilters { get; set; }

		protected internal abstract Hashtable DocumentBarItems { get; set; }

		/// <summary>
		/// These hooks carry no link to the events above; an implementation that wants subscribers
		/// notified must fetch the delegate through the matching Get...Event method and invoke it
		/// itself.
		/// </summary>
		protected internal abstract void OnLoad();

		protected internal abstract void OnPreLoad();

		protected internal abstract void OnUnload();

		protected internal abstract void OnInitMenus(Menus m);

		protected internal abstract void OnInitToolBars(ToolBars t);

		protected internal abstract void OnInitComplete();

		/// <summary>
		/// Both parameters are passed by ref, so an implementation may replace the name and filter,
		/// and the caller then sees the new values.
		/// </summary>
		protected internal abstract void OnInfo(ref string name, ref string filter);

		protected internal abstract void OnFlyInInit();

		protected internal abstract void OnActivated();

		protected internal abstract void OnDeActivated();

		public abstract void InvokeTreeItemClick(Object sender, EventArgs e);

		public abstract void InvokeTreeItemDoubleClick(Object sender, EventArgs e);
		
		protected internal abstract void OnMetatableCleanUp(Object sender, EventArgs e);

		protected internal abstract Hashtable LicenseKeys{ get; }

		public abstract Hashtable DirectoryAliases{ get; }

		public abstract ArrayList Keys{get;}

		public abstract DocumentManager DocumentManager{get;}

		public abstract ArrayList DMCodes{get;}

		protected internal abstract bool DataModeCodeExists(string code);

		/// <summary>
		/// Obsolete members still compile but produce a warning at each use; the message names the
		/// replacement to call.
		/// </summary>
		[Obsolete("Document views are not supported in Map3D 2013 anymore. Use SysConnection.WorkspaceDocumentList instead")]
		public abstract WorkspaceDocumentViews DocumentViews{get;}

		protected internal abstract void Show();

		public abstract PlugIns PlugIns{get;}

		public abstract PlugIns OptionPlugIns{get;}

		protected internal abstract PlugIns AdminPagePlugIns{get;}

		public abstract bool IsInitialized{get;}

		public abstract Dialogs Dialogs{get;}

		public abstract Documents Documents{get;}

		/// <summary>
		/// The application that holds this document.
		/// </summary>
		public abstract Application ApplicationObject{get;}

		public abstract DocumentDesktop Desktop{get;}

		/// <summary>
		/// Gets access to the web based functions through <see cref="DocumentWeb"/>
		/// </summary>
		public abstract DocumentWeb Web { get; }

		/// <summary>
		/// Write-only setter paired with the public read-only Desktop, so only subclasses or code
		/// in the same assembly can replace the desktop.
		/// </summary>
		protected internal abstract DocumentDesktop SetDesktop{set;}

		public abstract Hashtable DialogToolBarFilters{get;set;}

		public abstract Hashtable MenuFilter{get;set;}

		/// <summary>
		/// Typed as object, so any tree node representation can be stored; consumers must check its
		/// runtime type before using it.
		/// </summary>
		public abstract object SelectedTreeItem{get;set;}

		public abstract Menus ContextMenus{get;}

		protected internal abstract ToolBars ToolBars{get;}

		public abstract string Name{get;}

		public abstract string Id{get;}

		public abstract Autodesk.Map.IM.Map.MapLogic Map{get;}

		public abstract ConnectionTools ConnectionTools{get;}

		/// <summary>
		/// During a user session, your application talks to the database through the
		/// connection. Almost all other IM objects are in one way or another tied to the
		/// underlying connection to the database.
		/// <br><br>
		/// An ODBC data source and database owner name needs to be specified to get an
		/// active connection to an LDBMS database. An Oracle database requires a database
		/// and group name in order for the connection to be successful. After a successful
		/// connection the version of the database (as stored in _SVERSION) can be checked
		/// by changing the DDSN of the connection to the database.
		/// <br><br>
		/// By design, all the objects at any given time interact with the active
		/// connection, and the connection represents only a single data source in a
		/// document. For instance, executing a query against a feature class object
		/// returns results of the query for the current active connection.
		/// <br><br>
		/// If another data source is active and a query is executed against the same
		/// feature class object, it will return results of the new executed query against
		/// the newly active (previously not active) connection.
		/// <br><br>
		/// If the query involves a transaction (as in the ExecuteTransaction method),
		/// only commands in the Update, Insert, and Delete are considered. The execution
		/// of all non-updating commands is ignore. Other ODBC providers may not return
		/// correct row counts. To ensure a correct affected row count, avoid whenever
		/// possible the "SET NOCOUNT ON" nor "SET NOCOUNT OFF" switch found in Transact-SQL.
		/// <br><br>
		/// For Oracle, this data source is represented as a database name and username,
		/// whereas LDBMS describes a data source as ODBC data source and username.
		/// </summary>
		public abstract TBConnection Connection{get;}

		public abstract Database Settings{get;}

		protected internal abstract Hashtable MenuFilterNodes{get;}
		#endregion Abstract Methods

		#region Public Methods
		/// <summary>
		/// The public Close takes no flag; the protected internal overload adds an ignoreErrors
		/// flag whose handling is left to implementations.
		/// </summary>
		public abstract void Close();

		protected internal abstract void Close(bool ignoreErrors);

		protected internal abstract void CloseForms(bool ignoreErrors);

		protected internal abstract void LoadDialogToolbars();

		protected internal abstract void LoadDocumentToolbars();

		[Obsolete("Document views are not supported in Map3D 2013 anymore. Use overloaded method without documentViews parameter.")]
		protected internal abstract bool Init(string name, WorkspaceDocumentViews documentViews, IStatusDisplay display);

		/// <summary>
		/// Both Init overloads take a status display and return a bool the caller can test for
		/// success; the InitSimple overloads take no display and return nothing.
		/// </summary>
		protected internal abstract bool Init(string name, IStatusDisplay display);

		[Obsolete("Document views are not supported in Map3D 2013 anymore. Use overloaded method without documentViews parameter.")]
		protected internal abstract void InitSimple(string name, WorkspaceDocumentViews documentViews);

		protected internal abstract void InitSimple(string name);

		protected internal abstract void Done(bool ignoreErrors);	// to be done after all aplications were loaded

		/// <summary>
		/// The OpenDialog overloads identify features by dialog name and filter, a single fid, an
		/// array of fids, a Feature, a FeatureList, a list of FcFidPair values, or a FeatureClass
		/// and filter; only two of them expose the useBypassHandler flag.
		/// </summary>
		public abstract void OpenDialog(string name, string filter);

		public abstract void OpenDialog(long fid);

		public abstract void OpenDialog(string name, string filter, bool useBypassHandler);

		public abstract void OpenDialog(string name, long[] fids, bool useBypassHandler);

		public abstract void OpenDialog(Feature feature);

		public abstract void OpenDialog(FeatureList features);

		public abstract void OpenDialog(System.Collections.Generic.IList<FcFidPair> features);

		public abstract void OpenDialog(FeatureClass featureClass, string filter);

		#region Methodes for aligning Windows Forms
		public abstract void Refresh();

		public abstract void LocateForm(System.Windows.Forms.Form form);

		/// <summary>
		/// The first LocateForm overload leaves the size-saving choice to the implementation; this
		/// one makes it explicit.
		/// </summary>
		public abstract void LocateForm(System.Windows.Forms.Form form, bool saveSize);
		#endregion Methodes for aligning Windows Forms.

		/// <summary>
		/// params lets callers pass any number of menu definition strings; when none are given,
		/// MenuDefinitions is an empty array rather than null.
		/// </summary>
		public abstract Menu GetMenu(string itemName, params string [] MenuDefinitions);

		public abstract Menu GetNodeMenu(string nodeName, Menu menuItem);

		public abstract void ShowOptionDialog();

		#endregion Public Methods

		#region IDisposable members
		/// <summary>
		/// Once Dispose(bool) in this class has run, the flag stays true, so the guarded block
		/// below runs at most once per instance.
		/// </summary>
		bool disposedValue = false;

		/// <summary>
		/// The flag is private to this class, so an override that does not call this base version
		/// leaves disposedValue false.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if( !disposedValue )
			{
			}
			// Set after the check whether or not this is the first call; a repeated call simply
			// sets it to true again.
			disposedValue = true;
		}

		public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose( bool disposing ) above.
			Dispose(true);

			// Tells the runtime not to run a finalizer for this object because disposal has
			// already happened; this only has an effect if a derived type declares a finalizer.
			GC.SuppressFinalize(this);
		}
		#endregion
		#region Abstract Properties
		public abstract SecurityLog SecurityLog { get; }

		public abstract Commands Commands { get; }
		#endregion

        #region Abstract Methods      
		public abstract ReportEngineTB ReportEngine { get; }
        #endregion Abstract Methods

        /// <summary>
        /// Empty virtual method; derived types may override it, and a call that reaches this base
        /// version has no effect.
        /// </summary>
        internal virtual void RaiseFlyInInitComplete(object sender)
		{
		}

		/// <summary>
		/// Gets the name of the <see cref="Document"/>
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Delegates to the abstract Name, so the text shown, for example in list controls or
			// the debugger, depends on the implementation and is null whenever Name is null.
			return Name;
		}
	}
}
