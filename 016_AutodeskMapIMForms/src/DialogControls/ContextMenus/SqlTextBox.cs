/*
 * Drives the context menu for SQL text boxes in a dialog. At initialization it fixes which menu
 * items are enabled, then toggles the filter item by the dialog's mode, and turns filter clicks
 * into a value for Dialog.Filter. Init must run before Refresh does anything, since Refresh checks
 * IsInitialized. Both filter paths read a value from the active control, drop its first four
 * characters and assign the rest to the dialog's filter.
 */
using Autodesk.Map.IM.Forms.Desktop;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DialogControls.ContextMenus
{
	internal class SqlTextBox : ControlContextMenuBase
	{
		internal SqlTextBox(Controls controls) : base(controls)
		{
		}
		public override void Init()
		{
			// Repeated calls do nothing once IsInitialized is set, so menu state is configured
			// only on the first call.
			if (!IsInitialized)
			{
				base.Init();
				MenuItemSort.Enabled = false;
				MenuItemSortAsc.Enabled = false;
				MenuItemSortDesc.Enabled = false;
				MenuItemAddSort.Enabled = false;
				MenuItemAddSortDesc.Enabled = false;
				MenuItemClearSort.Enabled = false;
				MenuItemFilter.Enabled = true;
				MenuItemFilterSelectionBased.Enabled = true;
				MenuItemFilterIsNull.Enabled = false;
				MenuItemFilterIsNotNull.Enabled = false;
				MenuItemFilterRemove.Enabled = false;
				MenuItemGetRelatedValue.Enabled = false;
				MenuItemCopy.Enabled = true;
				MenuItemPaste.Enabled = true;
				MenuSeparatorFilterSort.Enabled = true;
				MenuSeparatorGetRelatedValueCopy.Enabled = true;
				MenuSeparatorSortGetRelatedValue.Enabled = true;
				// Set before Refresh is called, because Refresh returns at once while
				// IsInitialized is still false.
				IsInitialized = true;
				Refresh();
			}
		}

		public override void Refresh()
		{
			if (IsInitialized)
			{
				// Filter stays enabled only in View mode, and Copy is enabled in every listed
				// mode. A mode not listed here leaves both items as they were.
				switch (Dialog.Mode)
				{
					case DialogMode.View:
						{
							MenuItemFilter.Enabled = true;
							MenuItemCopy.Enabled = true;

							break;
						}

					case DialogMode.Edit:
					case DialogMode.AddNew:
						{
							MenuItemFilter.Enabled = false;
							MenuItemCopy.Enabled = true;
							break;
						}

					case DialogMode.Filter:
					case DialogMode.GlobalUpdate:
					case DialogMode.NoRecord:
						{
							MenuItemFilter.Enabled = false;
							MenuItemCopy.Enabled = true;

							break;
						}
				}
				PostRefresh();
			}
		}

		public override void FilterSelectionBasedClick()
		{
			string sqlFilterValue = "";
			sqlFilterValue = ActiveControl.FilterValue.Trim();
			// Any non-empty string compares greater than the empty string, so this only skips a
			// value that is empty after trimming.
			if (Operators.CompareString(sqlFilterValue, "", false) > 0)
			{
				sqlFilterValue = sqlFilterValue.Substring(4);
				Dialog.Filter = sqlFilterValue;
			}
		}

		public override void FilterIsNullClick()
		{
			NullFilterHandler("is null");
		}

		public override void FilterIsNotNullClick()
		{
			NullFilterHandler("is not null");
		}

		private void NullFilterHandler(string condition)
		{
			Autodesk.Map.IM.Forms.DialogControls.SqlTextBox TbD;
			string sqlFilterValue = "";
			TbD = (Autodesk.Map.IM.Forms.DialogControls.SqlTextBox)(object)ActiveControl;
			if (TbD != null)
			{
				sqlFilterValue = TbD.GetFilterValue(condition);
				// CompareString treats null as empty, so a null or empty result leaves
				// Dialog.Filter unchanged.
				if (Operators.CompareString(sqlFilterValue, "", false) > 0)
				{
					sqlFilterValue = sqlFilterValue.Substring(4);
					Dialog.Filter = sqlFilterValue;
				}
			}
		}
	}
}
