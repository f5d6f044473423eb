/*
 * Extends a document with three things: an options entry in its document context menu, a command
 * registered as "TBDOCOPTIONS" under the document's name, and a handler that redirects info
 * requests to other dialogs. The constructor subscribes to the host's lifecycle events and creates
 * the menu items. Load registers the command and Unload unregisters it. InitComplete subscribes to
 * the connection's AttributeRemoved event, and Unload detaches it. Both Load and Unload throw if
 * the command registry service cannot be found.
 */
using System;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.CommandRegistry.API;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Basis
{
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214")]
	public class BasisDocument : Autodesk.Map.IM.Forms.DocumentPlugIn
	{
		public BasisDocument() : base()
		{
			base.InitMenus += new Autodesk.Map.IM.Forms.Events.MenusEventHandler(this.BasisDocument_InitMenus);
			base.InitComplete += new System.EventHandler(this.BasisDocument_InitComplete);
			base.InitToolBars += new Autodesk.Map.IM.Forms.Events.ToolBarsEventHandler(this.BasisDocument_InitToolBars);
			base.Info += new Autodesk.Map.IM.Forms.Events.InfoEventHandler(this.BasisDocument_Info);
			base.Load += new System.EventHandler(this.BasisDocument_Load);
			base.Unload += new System.EventHandler(this.BasisDocument_Unload);
			// Going through the properties rather than the fields is what attaches
			// mnu_MyMenu3_Click and mnuProperies_Click; the other items and ButtonTest1 get no
			// click handler here.
			this.mnu_MyMenu = new Autodesk.Map.IM.Forms.MenuItem();
			this.mnu_MyMenu3 = new Autodesk.Map.IM.Forms.MenuItem();
			this.mnu_MyMenu4 = new Autodesk.Map.IM.Forms.MenuItem();
			this.mnu_MyMenu6 = new Autodesk.Map.IM.Forms.MenuItem();
			this.ButtonTest1 = new Autodesk.Map.IM.Forms.ToolBarButton();
			this.mnuProperies = new Autodesk.Map.IM.Forms.MenuItem();
		}

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnu_MyMenu")]
		private Autodesk.Map.IM.Forms.MenuItem _mnu_MyMenu;

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnu_MyMenu3")]
		private Autodesk.Map.IM.Forms.MenuItem _mnu_MyMenu3;

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnu_MyMenu4")]
		private Autodesk.Map.IM.Forms.MenuItem _mnu_MyMenu4;

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnu_MyMenu6")]
		private Autodesk.Map.IM.Forms.MenuItem _mnu_MyMenu6;

		[System.Runtime.CompilerServices.AccessedThroughProperty("ButtonTest1")]
		private Autodesk.Map.IM.Forms.ToolBarButton _ButtonTest1;

		[System.Runtime.CompilerServices.AccessedThroughProperty("mnuProperies")]
		private Autodesk.Map.IM.Forms.MenuItem _mnuProperies;

		public virtual Autodesk.Map.IM.Forms.MenuItem mnu_MyMenu
		{
			get
			{
				return this._mnu_MyMenu;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._mnu_MyMenu = value;
			}
		}

		public virtual Autodesk.Map.IM.Forms.MenuItem mnu_MyMenu3
		{
			get
			{
				return this._mnu_MyMenu3;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				// The handler is detached from the previous item and attached to the new one, so
				// swapping items never leaves two subscriptions; nulls on either side are skipped.
				Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler handler = this.mnu_MyMenu3_Click;
				Autodesk.Map.IM.Forms.MenuItem tempTemp_mnu_MyMenu3 = this._mnu_MyMenu3;
				if (tempTemp_mnu_MyMenu3 != null)
				{
					tempTemp_mnu_MyMenu3.Click -= handler;
				}
				this._mnu_MyMenu3 = value;
				tempTemp_mnu_MyMenu3 = this._mnu_MyMenu3;
				if (tempTemp_mnu_MyMenu3 != null)
				{
					tempTemp_mnu_MyMenu3.Click += handler;
				}
			}
		}

		public virtual Autodesk.Map.IM.Forms.MenuItem mnu_MyMenu4
		{
			get
			{
				return this._mnu_MyMenu4;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._mnu_MyMenu4 = value;
			}
		}

		public virtual Autodesk.Map.IM.Forms.MenuItem mnu_MyMenu6
		{
			get
			{
				return this._mnu_MyMenu6;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._mnu_MyMenu6 = value;
			}
		}

		public virtual Autodesk.Map.IM.Forms.ToolBarButton ButtonTest1
		{
			get
			{
				return this._ButtonTest1;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				this._ButtonTest1 = value;
			}
		}

		public virtual Autodesk.Map.IM.Forms.MenuItem mnuProperies
		{
			get
			{
				return this._mnuProperies;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				// This uses the same detach-then-attach swap as mnu_MyMenu3, so mnuProperies_Click
				// follows whichever item is currently assigned.
				Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler handler = this.mnuProperies_Click;
				Autodesk.Map.IM.Forms.MenuItem tempTemp_mnuProperies = this._mnuProperies;
				if (tempTemp_mnuProperies != null)
				{
					tempTemp_mnuProperies.Click -= handler;
				}
				this._mnuProperies = value;
				tempTemp_mnuProperies = this._mnuProperies;
				if (tempTemp_mnuProperies != null)
				{
					tempTemp_mnuProperies.Click += handler;
				}
			}
		}

		private void BasisDocument_InitMenus(object sender, Autodesk.Map.IM.Forms.Events.MenusEventArgs e)
		{
			// The options entry goes into the document-level context menu; its click reaches
			// ShowDocumentOptionDialog through mnuProperies_Click.
			e.Menus.Item(Autodesk.Map.IM.Forms.DocumentContextMenuType.Document).MenuItems.Add(this.mnuProperies, Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.DocumentOptions);
		}

		private void BasisDocument_InitComplete(object sender, System.EventArgs e)
		{
			// Unload detaches this subscription; the handler itself performs no work.
			base.Document.Connection.AttributeRemoved += new Autodesk.Map.IM.Events.AttributeEventHandler(this.AttributeRemoved);
		}

		private void AttributeRemoved(object sender, Autodesk.Map.IM.Events.AttributeEventArgs e)
		{
			// do nothing
		}

		private void mnu_MyMenu3_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
		{
			// The selected tree item's "name" member is read by late binding, so its type is
			// resolved only at run time and a missing member fails then, not at compile time.
			base.Application.MessageBox(string.Format(Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.msgSelectedFeatureIs1, RuntimeHelpers.GetObjectValue(NewLateBinding.LateGet(base.Document.SelectedTreeItem, null, "name", new object[0], null, null, null))));
		}

		private void BasisDocument_InitToolBars(object sender, Autodesk.Map.IM.Forms.Events.ToolBarsEventArgs e)
		{
			e.ToolBars.Item(Autodesk.Map.IM.Forms.DocumentToolbarType.Main);
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822")]
		public void ShowDocumentOptionDialog(params object[] args)
		{
			// In admin preview only a message is shown instead of the dialog. The args are
			// ignored, so the method serves both as the registry's CommandExecute delegate and as
			// a parameterless call from the menu.
			if (base.Document.IsAdminPreview)
			{
				base.Document.ApplicationObject.MessageBox(Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.NoRealFunctionForAdminPreview);
			}
			else
			{
				base.Document.ShowOptionDialog();
			}
		}

		private void mnuProperies_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
		{
			this.ShowDocumentOptionDialog();
		}

		private void BasisDocument_Info(object sender, Autodesk.Map.IM.Forms.Events.InfoEventArgs e)
		{
			// Runs only when the event names a dialog. In practice only the first redirect entry
			// is processed, because every path through the loop body ends in break.
			if (e.DialogName.Length > 0)
			{
				Autodesk.Map.IM.Data.Doc.Forms.InfoRedirectList list = new Autodesk.Map.IM.Data.Doc.Forms.InfoRedirectList(base.Document.Connection, e.DialogName);
				foreach (Autodesk.Map.IM.Data.Doc.Forms.InfoRedirect o in list)
				{
					string filter;
					string originalFilter = e.Filter;
					string originalDialogName = e.DialogName;
					// Example: for dialog "DLG", filter "FID=5", DialogColumnName "A_FID" and
					// FeatureClassColumnName "FID", this yields "A_FID in (select FID  from DLG
					// where FID=5)".
					string FidsFilter = o.DialogColumnName + " in (select " + o.FeatureClassColumnName + "  from " + e.DialogName + " where " + e.Filter + ")";
					string infoFilter = o.InfoFilter;
					string columnName = o.DialogColumnName;
					e.DialogName = o.DialogTableName;
					// The VB comparison treats null as empty, so this branch runs only for
					// non-empty text. For example, "ID in ({Fids})" with filter "FID=5" becomes
					// "ID in (FID=5)".
					if (Operators.CompareString(infoFilter, "", false) > 0)
					{
						infoFilter = infoFilter.Replace("{Fids}", e.Filter);
						e.Filter = infoFilter;
					}
					else
					{
						e.Filter = FidsFilter;
					}
					// Direct lookup happens only when a dialog column is named and no InfoFilter
					// exists. Any other combination breaks out with e already rewritten to the
					// redirect table and filter.
					if (Operators.CompareString(columnName, "", false) > 0 && Operators.CompareString(infoFilter, "", false) == 0)
					{
						string str = "";
						// The original dialog name and filter were saved before e was rewritten,
						// so this query still targets the source dialog.
						filter = "select " + o.FeatureClassColumnName + " from " + originalDialogName + " where " + originalFilter;
						Autodesk.Map.IM.Data.Tools.RecordReader reader = new Autodesk.Map.IM.Data.Tools.RecordReader((Autodesk.Map.IM.Data.Provider.Connection)base.Document.Connection);
						reader.Open(filter);
						while (reader.Read())
						{
							Autodesk.Map.IM.Data.DataType fieldType = reader.DataType(0);
							// Non-Char values are appended bare. Char values are quoted, with
							// inner quotes doubled: ab'c becomes 'ab''c'.
							if (fieldType != Autodesk.Map.IM.Data.DataType.Char)
							{
								str = str + "," + reader.StrValue(0);
							}
							else
							{
								string value = reader.StrValue(0);
								str = str + ",'" + (value == null ? null : value.Replace("'", "''")) + "'";
							}
						}
						reader.Close();
						// Mid drops the leading comma, so ",3,7" becomes "3,7". With no rows, "0"
						// keeps the IN list well formed: "A_FID in (0)".
						if (Operators.CompareString(str, "", false) > 0)
						{
							str = Strings.Mid(str, 2);
						}
						else
						{
							str = "0";
						}
						e.Filter = o.DialogColumnName + " in (" + str + ")";
						// The dialog is looked up by redirect table name and column name and shown
						// only if found. In both branches DialogName and Filter are then cleared,
						// and the loop ends.
						Autodesk.Map.IM.Forms.Dialog dlgInfo = base.Application.Dialogs.Item(e.DialogName, columnName);
						if (dlgInfo != null)
						{
							dlgInfo.Show(e.Filter);
							e.DialogName = "";
							e.Filter = "";
							break;
						}
						else
						{
							e.DialogName = "";
							e.Filter = "";
							break;
						}
					}
					else
					{
						break;
					}
				}
			}
		}

		private void BasisDocument_Load(object sender, EventArgs e)
		{
			Autodesk.Map.IM.Services.IService service;
			// The command is keyed by "TBDOCOPTIONS" plus the document's name; Unload removes it
			// with the same pair.
			service = base.Document.ApplicationObject.Services.GetService(typeof(Autodesk.Map.IM.CommandRegistry.API.ICommandRegistry));
			if (service == null)
			{
				throw new System.InvalidOperationException("No CommandRegistry service found");
			}
			((Autodesk.Map.IM.CommandRegistry.API.ICommandRegistry)service).Register("TBDOCOPTIONS", base.Document.Name, new Autodesk.Map.IM.CommandRegistry.API.CommandExecute(this.ShowDocumentOptionDialog));
		}

		private void BasisDocument_Unload(object sender, EventArgs e)
		{
			Autodesk.Map.IM.Services.IService service;
			// If the service is missing, the exception is thrown before the AttributeRemoved
			// handler below is removed.
			service = base.Document.ApplicationObject.Services.GetService(typeof(Autodesk.Map.IM.CommandRegistry.API.ICommandRegistry));
			if (service == null)
			{
				throw new System.InvalidOperationException("No CommandRegistry service found");
			}
			((Autodesk.Map.IM.CommandRegistry.API.ICommandRegistry)service).Unregister("TBDOCOPTIONS", base.Document.Name);

			//DO NOT forget to remove handler
			if (base.Document != null && base.Document.Connection != null)
			{
				// A newly built delegate still detaches the one added in InitComplete, because
				// delegate equality compares the target object and the method.
				base.Document.Connection.AttributeRemoved -= new Autodesk.Map.IM.Events.AttributeEventHandler(this.AttributeRemoved);
			}
		}
	}
}
