/*
 * Holds one shared context menu for each kind of dialog control and hands it to each control:
 * database-bound combo boxes, other database-bound controls, and SQL text boxes. Any other control
 * gets null. The constructor creates the three menus, builds the HTML cache, attaches the menus,
 * then refreshes. Item, GetHtmlType and HtmlItem classify in the same order and check
 * SupportsDatabase first, so a database-bound control never reaches the SqlTextBox branch. Refresh
 * updates all three menus and rebuilds the HTML that GetHtml returns.
 */
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.DialogControls.ContextMenus;
using System;
using System.Collections;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DialogControls
{
	internal class ControlContextMenus
	{
		private const Autodesk.Map.IM.Config.Product ServerProduct = (Autodesk.Map.IM.Config.Product)7;

		private Controls mControls;
		private ContextMenus.ControlBaseDb mMenuControlBaseDb;

		private ContextMenus.SqlTextBox mMenuSqlTextBox;

		private ContextMenus.ComboBox mMenuComboBox;

		private string mHtmlCode;

		internal ControlContextMenus(Controls controls)
		{
			mHtmlCode = "";

			mControls = controls;
			mMenuControlBaseDb = new ContextMenus.ControlBaseDb(controls);
			mMenuSqlTextBox = new ContextMenus.SqlTextBox(controls);
			mMenuComboBox = new ContextMenus.ComboBox(controls);

			ReadWebHtml();

			foreach (Control c in mControls)
			{
				c.ContextMenu = Item(c);
			}
			Refresh();
		}

		private void ReadWebHtml()
		{
			// HTML is built only when the running product equals ServerProduct. Otherwise
			// mHtmlCode keeps its current value, which is empty from the constructor.
			if (ServerProduct == Autodesk.Map.IM.Config.ProductInfo.CurrentlyRunning)
			{
				ArrayList types = new ArrayList();
				mHtmlCode = "";
				foreach (Control item in mControls)
				{
					Control c = item;
					string type = GetHtmlType(ref c);
					// Each kind's menu HTML is added once. For example, two database-bound combo
					// boxes and one SQL text box give two fragments, and ordinary controls add an
					// empty string.
					if (!types.Contains(type))
					{
						types.Add(type);
						mHtmlCode += HtmlItem(c);
					}

				}
			}
		}

		public string GetHtml()
		{
			string htmlCode = mHtmlCode;
			return htmlCode;
		}

		private string GetHtmlType(ref Control control)
		{
			string type = default;
			if (control.SupportsDatabase)
			{
				if (control is ComboBox)
				{
					type = "ComboBoxSupportDatabase";
				}
				else
				{
					type = "OrdinarySupportDatabase";
				}

			}
			else if (control is SqlTextBox)
			{
				type = "SqlTextBox";
			}
			else
			{
				type = "Ordinary";
			}

			return type;
		}

		private string HtmlItem(Control control)
		{
			string htmlItem = default;
			if (control.SupportsDatabase)
			{
				if (control is ComboBox)
				{
					htmlItem = mMenuComboBox.ContextMenu.GetHtmlContextMenu();
				}
				else
				{
					htmlItem = mMenuControlBaseDb.ContextMenu.GetHtmlContextMenu();
				}
			}
			else if (control is SqlTextBox)
			{
				htmlItem = mMenuSqlTextBox.ContextMenu.GetHtmlContextMenu();
			}
			else
			{
				htmlItem = "";
			}

			return htmlItem;
		}

		public ContextMenus.IContextMenu Item(Control control)
		{
			ContextMenus.IContextMenu menu = default;
			if (control.SupportsDatabase)
			{

				if (control is ComboBox)
				{
					menu = mMenuComboBox;
				}
				else
				{
					menu = mMenuControlBaseDb;
				}
			}
			else if (control is SqlTextBox)
			{
				menu = mMenuSqlTextBox;
			}
			else
			{
				menu = null;
			}

			return menu;
		}

		public void Refresh()
		{
			mMenuControlBaseDb.Refresh();
			mMenuSqlTextBox.Refresh();
			mMenuComboBox.Refresh();
			ReadWebHtml();
		}
	}
}
