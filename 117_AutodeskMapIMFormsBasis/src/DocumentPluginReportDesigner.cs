/*
 * Adds report designer entries to a document's context menu and main toolbar. For Oracle or SQLite
 * connections it also adds a menu entry that starts an external SQL sheet program. The constructor
 * subscribes to the base plug-in's menu, toolbar and unload events and creates the three items.
 * Each item's property setter moves the click handler from the old item to the new one. The menu
 * entry and the toolbar button both lead to ShowReportDesigner. The SQL sheet handler passes the
 * connection identifier to the external program as key=value; pairs on its command line.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Events;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Forms.Basis.My.Resources;


namespace Autodesk.Map.IM.Forms.Basis
{
	public class DocumentPluginReportdesigner : DocumentPlugIn
	{
		public DocumentPluginReportdesigner()
		{
			base.InitMenus += Document_InitMenus;
			base.InitToolBars += Document_InitToolBars;
			base.Unload += Document_Unload; 
			// The items are assigned through their properties rather than the backing fields,
			// because the setters are what attach the click handlers.
			this.mnuReportDesigner = new MenuItem();
		    this.mnuSqlSheet = new MenuItem();
			this.tbbReportDesigner = new ToolBarButton();
		}

		
		public virtual MenuItem mnuReportDesigner
		{
			get
			{
				return _mnuReportDesigner;
			}
		
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// The handler is detached from the previous item before being attached to the new
				// one, so replacing an item never leaves both items wired to this handler. The
				// Synchronized attribute locks on this instance while the swap runs.
				MenuItemClickEventHandler menuItemClickEventHandler = mnuReportDesigner_Click;
				if (_mnuReportDesigner != null)
				{
					_mnuReportDesigner.Click -= menuItemClickEventHandler;
				}
				_mnuReportDesigner = value;
				if (_mnuReportDesigner != null)
				{
					_mnuReportDesigner.Click += menuItemClickEventHandler;
				}
			}
		}
		private MenuItem _mnuReportDesigner;
		
		public virtual MenuItem mnuSqlSheet
		{
			get
			{
				return _mnuSqlSheet;
			}
		
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				MenuItemClickEventHandler menuItemClickEventHandler = mnuSqlSheet_Click;
				if (_mnuSqlSheet != null)
				{
					_mnuSqlSheet.Click -= menuItemClickEventHandler;
				}
				_mnuSqlSheet = value;
				if (_mnuSqlSheet != null)
				{
					_mnuSqlSheet.Click += menuItemClickEventHandler;
				}
			}
		}
		private MenuItem _mnuSqlSheet;
		
		public virtual ToolBarButton tbbReportDesigner
		{
			get
			{
				return _tbbReportDesigner;
			}
		
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler eventHandler = tbbReportDesigner_Click;
				if (_tbbReportDesigner != null)
				{
					_tbbReportDesigner.Click -= eventHandler;
				}
				_tbbReportDesigner = value;
				if (_tbbReportDesigner != null)
				{
					_tbbReportDesigner.Click += eventHandler;
				}
			}
		}
		private ToolBarButton _tbbReportDesigner;

		private void Document_InitMenus(object sender, MenusEventArgs e)
		{
			// Guest users get no menu entries at all, but the toolbar button is still added for
			// them in Document_InitToolBars.
			if (!base.Document.Connection.IsGuestUser)
			{
				Menu menu = e.Menus.Item(DocumentContextMenuType.Document);
				menu.MenuItems.Add(this.mnuReportDesigner, Resources.MenuEntryReportDesigner);
				// The database type is read from Application.Connection and compared without
				// regard to case, so "oracle" and "SQLITE" both match. Any other type gets no SQL
				// sheet entry.
				if (string.Equals(((Autodesk.Map.IM.Data.Provider.Connection)base.Application.Connection).Identifier.DatabaseType, "Oracle", StringComparison.OrdinalIgnoreCase) || string.Equals(((Autodesk.Map.IM.Data.Provider.Connection)base.Application.Connection).Identifier.DatabaseType, "SQLite", StringComparison.OrdinalIgnoreCase))
				    menu.MenuItems.Add(this.mnuSqlSheet, Resources.MenuSqlSheet);
			}
		}

		private void Document_InitToolBars(object sender, ToolBarsEventArgs e)
		{
			// Added without any guest-user check, unlike the menu entries.
			e.ToolBars.Item(DocumentToolbarType.Main).Buttons.Add(this.tbbReportDesigner, "ReportDesigner", Resources.ReportDesigner);
		}

		private void tbbReportDesigner_Click(object sender, EventArgs e)
		{
			this.ShowReportDesigner();
		}

		private void mnuReportDesigner_Click(object sender, MenuItemClickEventArgs e)
		{
			this.ShowReportDesigner();
		}

		/// <summary>
		/// The explicit cast throws InvalidCastException if the document's report engine does not
		/// derive from ReportEngineBase.
		/// </summary>
		private void ShowReportDesigner()
		{
			((Autodesk.Map.IM.Forms.Report.ReportEngineBase)(this.Document.ReportEngine)).ShowDesigner();
		}

		private void Document_Unload(object sender, EventArgs e)
		{
		}
		
		private void mnuSqlSheet_Click(object sender, MenuItemClickEventArgs e)
		{
			StringBuilder builder = new StringBuilder();

			var keyValues = ((Autodesk.Map.IM.Data.Provider.Connection)Document.Connection).Identifier.ConvertToKeysValues();
			// Example: identifier pairs (A,1) and (B,2) produce "A=1;B=2;". An empty array leaves
			// the builder empty, and the program is started with no arguments after the trailing
			// space.
			int lastIndex = keyValues.Length - 1;
			for (int k = 0; k <= lastIndex; k++)
			{
                var pair = keyValues[k];
                builder.Append(pair.Key);
                builder.Append("=");
                builder.Append(pair.Value);
                builder.Append(";");
			}
			// BinDirectory is concatenated directly, so it must end with a path separator. With
			// Wait set to false, Shell returns at once and does not wait for the program to exit.
			Microsoft.VisualBasic.Interaction.Shell(base.Application.BinDirectory + "SqlSheet.exe " + builder.ToString(), AppWinStyle.NormalFocus, false, -1);
		}
	}
}
