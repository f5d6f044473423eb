/*
 * Adds a spatial selection entry to a document's legend group and layer context menu, and opens a
 * SpatialSelection window when the entry is clicked. The constructor hooks InitMenus and creates
 * the menu items. Assigning mnuSpatialSelection attaches the click handler. Each click looks up
 * the window for the selected feature class by its name in mFormList. It reuses that window until
 * the window is disposed.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Utils.My.Resources;

namespace Autodesk.Map.IM.Forms.Utils
{
	public class SpatialSelectionDocument : DocumentPlugIn
	{
		[AccessedThroughProperty("mnuSpatialSelection")]
		private MenuItem _mnuSpatialSelection;

		[AccessedThroughProperty("mnuSeparator")]
		private MenuItem _mnuSeparator;

		/// <summary>
		/// Maps a feature class name to its SpatialSelection window; a null or disposed entry is
		/// replaced on the next click.
		/// </summary>
		private Hashtable mFormList;

		public SpatialSelectionDocument()
		{
			base.InitMenus += MyDocumentFlyIn_InitMenus;
			// Assigning through the property rather than the field is what attaches
			// mnuSpatialSelection_Click.
			mnuSpatialSelection = new MenuItem();
			mnuSeparator = new MenuItem();
			mFormList = new Hashtable();
		}

		public virtual MenuItem mnuSpatialSelection
		{
			get
			{
				return _mnuSpatialSelection;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				Autodesk.Map.IM.Forms.Events.MenuItemClickEventHandler handler = mnuSpatialSelection_Click;
				// Detaching from the old item first keeps a replaced item from still firing the
				// handler.
				if (_mnuSpatialSelection != null)
				{
					_mnuSpatialSelection.Click -= handler;
				}
				_mnuSpatialSelection = value;
				if (_mnuSpatialSelection != null)
				{
					_mnuSpatialSelection.Click += handler;
				}
			}
		}

		public virtual MenuItem mnuSeparator
		{
			get
			{
				return _mnuSeparator;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_mnuSeparator = value;
			}
		}

		private void MyDocumentFlyIn_InitMenus(object sender, MenusEventArgs e)
		{
			// The menu entry is offered only when the map reports its Selection member as valid.
			if (Document.Map.IsValid(Autodesk.Map.IM.Map.MapLogic.Members.Selection))
			{
				var legendGroupAndLayerMenu = e.Menus.Item(DocumentContextMenuType.LegendGroupAndLayer);
				legendGroupAndLayerMenu.MenuItems.Add(mnuSpatialSelection, Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.spatialSelection);
			}
		}

		private void mnuSpatialSelection_Click(object sender, Autodesk.Map.IM.Forms.Events.MenuItemClickEventArgs e)
		{
			if (Document.IsAdminPreview)
			{
				Application.MessageBox(Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.NoRealFunctionForAdminPreview);
				return;
			}
			// The selected tree item may be a group rather than a feature class, so it is
			// checked before use.
			Autodesk.Map.IM.Data.FeatureClass featureClass = Document.SelectedTreeItem as Autodesk.Map.IM.Data.FeatureClass;
			if (featureClass != null && featureClass.IsValidOnDb())
			{
				// A null placeholder for a name seen the first time makes the check below create
				// its window.
				if (!mFormList.ContainsKey(featureClass.Name))
				{
					mFormList.Add(featureClass.Name, null);
				}
				SpatialSelection spatialSelection = (SpatialSelection)mFormList[featureClass.Name];
				if (spatialSelection == null || spatialSelection.IsDisposed)
				{
					spatialSelection = new SpatialSelection(Document);
					mFormList[featureClass.Name] = spatialSelection;
				}
				// With IsDesktop set, the Desktop form is shown topmost instead of the window, and
				// a run still in progress blocks reopening it.
				if (spatialSelection.IsDesktop)
				{
					if (spatialSelection.IsRunning)
					{
						Application.MsgBox(Autodesk.Map.IM.Forms.Utils.My.Resources.Resources.PleaseFinishOldFirst);
						return;
					}
					spatialSelection.Desktop.TopMost = true;
					spatialSelection.Desktop.Show();
				}
				else
				{
					spatialSelection.Show();
				}
			}
		}
	}
}
