/*
 * Nested types supporting VaultBrowserControl's grids: column configuration, behaviour options
 * bound to the detail, list and thumbnail views, customisation and drag-and-drop hooks, a grid
 * view with custom clipboard paste, and small carrier classes for property loading and
 * find-and-replace. BehaviorOptions and DragDropOptions hold the owning control and write straight
 * through to its views or methods. Their setters therefore take effect at once, and a getter that
 * covers several views reads only the detail view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Connectivity.WebServices;
using Autodesk.DataManagement.Client.Framework.Forms.Controls;
using Autodesk.DataManagement.Client.Framework.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
	public partial class VaultBrowserControl : XtraUserControl, IGridCustomizationProvider, ICopyDesignMainViewHandler
	{
		/// <summary>
		/// Column configuration that adds columns the user cannot hide and an initial grouping
		/// order. It sorts by "Name" by default when that property definition is available.
		/// </summary>
		public class Configuration : DynamicColumnConfiguration
		{
			private List<string> m_fixedColumns = new List<string>();

			internal List<ColumnSort> InitialGrouping
			{
				get;
				private set;
			}

			/// <summary>
			/// The setter copies the given sequence into a new list. Setting null leaves an empty
			/// list, so the getter never returns null.
			/// </summary>
			[Description("Gets and set the list of FieldName of columns that can't hidden in the VaultBrowserControl")]
			public IEnumerable<string> UnhiddenColumns
			{
				get
				{
					return m_fixedColumns;
				}
				set
				{
					m_fixedColumns = new List<string>();
					if (value != null)
					{
						m_fixedColumns.AddRange(value);
					}
				}
			}

			public Configuration(Connection conn, string persistenceKey, PropertyDefinitionDictionary availablePropDefs)
				: base(conn, persistenceKey, availablePropDefs)
			{
				InitialGrouping = new List<ColumnSort>();
				DefaultSortPropertyId = (PropertyDefinitions.ContainsKey("Name") ? "Name" : null);
			}

			/// <summary>
			/// Ranks an entity class: null or empty gives 0, "FLDR" gives 1, and any other class
			/// gives 2.
			/// </summary>
			internal int GetEntityClassSortPriority(string eclassId)
			{
				if (string.IsNullOrEmpty(eclassId))
				{
					return 0;
				}
				if (!eclassId.Equals("FLDR"))
				{
					return 2;
				}
				return 1;
			}

			/// <summary>
			/// System names that are not among the configured property definitions are ignored
			/// without error.
			/// </summary>
			public void AddInitialGrouping(string propdefSystemName, bool sortAscending)
			{
				if (PropertyDefinitions.ContainsKey(propdefSystemName))
				{
					DynamicColumnConfiguration.ColumnSort item = new DynamicColumnConfiguration.ColumnSort();
					item.PropertyDefinitionSystemName = propdefSystemName;
					item.Ascending = sortAscending;
					InitialGrouping.Add(item);
				}
			}
		}

		[TypeConverter(typeof(BehaviorOptionsTypeConverter))]
		public class BehaviorOptions
		{
			public enum ViewStyle
			{
				DetailView,
				ListView,
				SmallThumbnailView,
				MediumThumbnailView,
				LargeThumbnailView
			}

			private VaultBrowserControl m_control;

			private ViewStyle m_viewStyle;

			[Description("Configures the visible view (ie. Detail View, List View, Icon View)")]
			[DefaultValue(ViewStyle.DetailView)]
			public ViewStyle View
			{
				get
				{
					return m_viewStyle;
				}
				// Each assignment calls switchView, even when the value has not changed.
				set
				{
					m_viewStyle = value;
					m_control.switchView(m_viewStyle);
				}
			}

			/// <summary>
			/// Defaults to all five styles, in the order set by the constructor.
			/// </summary>
			public ViewStyle[] AvailableViews
			{
				get;
				set;
			}

			[Description("True if the runtime customization of columns is allowed")]
			[DefaultValue(true)]
			public bool AllowColumnChooser
			{
				// Reads only AllowColumnMoving, while the setter also sets AllowQuickHideColumns
				// to the same value.
				get
				{
					return m_control.detailGridView.OptionsCustomization.AllowColumnMoving;
				}
				set
				{
					m_control.detailGridView.OptionsCustomization.AllowColumnMoving = value;
					m_control.detailGridView.OptionsCustomization.AllowQuickHideColumns = value;
				}
			}

			[Description("True is a horizontal scroll bar is present. False if all of the columns are best fit into the visible area")]
			[DefaultValue(false)]
			public bool AllowColumnScrolling
			{
				get
				{
					// Inverse of ColumnAutoWidth: scrolling is allowed when columns are not
					// auto-fitted to the visible width.
					return !m_control.detailGridView.OptionsView.ColumnAutoWidth;
				}
				set
				{
					m_control.detailGridView.OptionsView.ColumnAutoWidth = !value;
				}
			}

			[Description("Gets the current sort data being used for the VaultBrowserControl")]
			public List<ColumnSortData> SortData => m_control.CurrentServerSortCriteria(((ColumnView)m_control.detailGridView).SortInfo);

			[Description("True is the grid supports multiple selections")]
			[DefaultValue(false)]
			public bool MultiSelect
			{
				get
				{
					// Reads the detail view only; the setter applies the value to the detail, list
					// and thumbnail views.
					return ((ColumnViewOptionsSelection)m_control.detailGridView.OptionsSelection).MultiSelect;
				}
				set
				{
					((ColumnViewOptionsSelection)m_control.detailGridView.OptionsSelection).MultiSelect = value;
					((ColumnView)m_control.listView).OptionsSelection.MultiSelect = value;
					((ColumnView)m_control.thumbnailView).OptionsSelection.MultiSelect = value;
				}
			}

			[Description("A message that displays if the grid has no data in it")]
			public string EmptyGridMessage { get; set; }

			[Description("A message that displays while the grid contents are loading")]
			public string LoadingMessage { get; set; }

			[Description("True if right clicking temporarily overrides the existing selections.  False if right clicking completely changes the existing selection")]
			[DefaultValue(true)]
			public bool AllowOverrideSelections { get; set; }

			internal BehaviorOptions(VaultBrowserControl ctl)
			{
				m_control = ctl;
				AvailableViews = new ViewStyle[5]
				{
					ViewStyle.DetailView,
					ViewStyle.ListView,
					ViewStyle.LargeThumbnailView,
					ViewStyle.MediumThumbnailView,
					ViewStyle.SmallThumbnailView
				};
			}

			/// <summary>
			/// Enabling only sets the preview field and line count; the preview shows once
			/// DisplayAutoPreview is set to true. Disabling clears the field and hides the preview.
			/// </summary>
			public void EnableAutoPreview(bool bEnable, string propdefSystemName, int previewLineCount)
			{
				if (bEnable)
				{
					m_control.detailGridView.PreviewFieldName = propdefSystemName;
					m_control.detailGridView.PreviewLineCount = previewLineCount;
				}
				else
				{
					m_control.detailGridView.PreviewFieldName = string.Empty;
					m_control.detailGridView.OptionsView.ShowPreview = false;
				}
			}

			[Description("True is the grid displays the auto preview rows.")]
			[DefaultValue(false)]
			public bool DisplayAutoPreview
			{
				get
				{
					return m_control.detailGridView.OptionsView.ShowPreview;
				}
				// ShowPreview changes only when a preview field is set, but setting true always
				// refreshes the control.
				set
				{
					if (!string.IsNullOrEmpty(m_control.detailGridView.PreviewFieldName))
					{
						m_control.detailGridView.OptionsView.ShowPreview = value;
					}
					if (value)
					{
						m_control.Refresh();
					}
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public class BehaviorOptionsTypeConverter : TypeConverter
		{
			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			/// <summary>
			/// Returns BehaviorOptions' own property descriptors, so a property grid can expand the
			/// options object into its members.
			/// </summary>
			public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
			{
				return TypeDescriptor.GetProperties(typeof(BehaviorOptions));
			}
		}

		public class ClipboardGridView : GridView
		{
			[SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.String.Split(System.String[],System.StringSplitOptions)")]
			public override void PasteFromClipboard()
			{
				if (!Clipboard.ContainsText())
				{
					base.PasteFromClipboard();
					return;
				}
				string text = Clipboard.GetText();
				int startRow = FocusedRowHandle;
				int startColumn = FocusedColumn.VisibleIndex;
				string[] lines = text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
				for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
				{
					if (startRow + lineIndex >= RowCount)
					{
						break;
					}
					if (string.IsNullOrEmpty(lines[lineIndex]))
					{
						// A skipped blank line still uses up its lineIndex, so the grid row it
						// would have filled stays unchanged.
						continue;
					}
					string[] cells = lines[lineIndex].Split('\t');
					if (cells.All(cell => string.IsNullOrWhiteSpace(cell)))
					{
						continue;
					}
					// A line counts as a header only when every trimmed cell matches the caption
					// of the visible column at the same offset.
					bool isHeaderLine = true;
					for (int cellIndex = 0; cellIndex < cells.Length; cellIndex++)
					{
						if (startColumn + cellIndex >= VisibleColumns.Count || VisibleColumns[startColumn + cellIndex].Caption != cells[cellIndex].Trim())
						{
							isHeaderLine = false;
							break;
						}
					}
					if (isHeaderLine)
					{
						startRow--;
						continue;
					}
					for (int cellIndex = 0; cellIndex < cells.Length; cellIndex++)
					{
						if (startColumn + cellIndex >= VisibleColumns.Count)
						{
							break;
						}
						SetRowCellValue(startRow + lineIndex, VisibleColumns[startColumn + cellIndex], cells[cellIndex]);
					}
				}
			}
		}

		public class CustomizationOptions
		{
			private Dictionary<string, IHotCellHandler> m_hotCellHandlers = new Dictionary<string, IHotCellHandler>();

			public Func<IEntity, bool> CanDisplayEntityHandler { get; set; }

			public Func<IEntity, PropertyDefinition, object, string, string> GetCustomTooltipHandler { get; set; }


			/// <summary>
			/// A null system name throws ArgumentException. Registering the same name again
			/// replaces the previous handler, and a null handler may be stored.
			/// </summary>
			public void RegisterHotCellHandler(string propDefSysName, IHotCellHandler hotCellHandler)
			{
				if (propDefSysName == null)
				{
					throw new ArgumentException();
				}
				m_hotCellHandlers[propDefSysName] = hotCellHandler;
			}

			/// <summary>
			/// Returns null when no handler is registered for the name.
			/// </summary>
			internal IHotCellHandler GetHotCellHandler(string propDefSysName)
			{
				IHotCellHandler value;
				if (m_hotCellHandlers.TryGetValue(propDefSysName, out value))
				{
					return value;
				}
				return null;
			}

			public Action<Style, IEntity> GetRowStyleHandler { get; set; }

			public Action<Style, IEntity, PropertyDefinition, object> GetCellStyleHandler { get; set; }
		}

		public class DragDropOptions
		{
			private VaultBrowserControl m_control;

			private bool m_bIsDropTarget;

			public bool IsDropTarget
			{
				get
				{
					return m_bIsDropTarget;
				}
				// Each assignment calls EnableDropTarget or DisableDropTarget on the control, even
				// when the value has not changed.
				set
				{
					m_bIsDropTarget = value;
					if (m_bIsDropTarget)
					{
						m_control.EnableDropTarget();
					}
					else
					{
						m_control.DisableDropTarget();
					}
				}
			}

			public Func<IEntity, PropertyDefinition, object, DragDropSourceArgs> DragSource
			{
				get;
				set;
			}

			public Action<IEntity, PropertyDefinition, object, DragEventArgs> DragOverEvent
			{
				get;
				set;
			}

			public Action<IEntity, PropertyDefinition, object, DragEventArgs> DragEnterEvent
			{
				get;
				set;
			}

			public Action<EventArgs> DragLeaveEvent
			{
				get;
				set;
			}

			public Action<IEntity, PropertyDefinition, object, DragEventArgs> DragDropEvent
			{
				get;
				set;
			}

			internal DragDropOptions(VaultBrowserControl ctl)
			{
				m_control = ctl;
			}
		}

		/// <summary>
		/// Data attached to a grid column: its property definition and its saved column settings.
		/// </summary>
		private class ColumnTagData
		{
			public PropertyDefinition PropDef;

			public ColumnSettings ColumnSetting;
		}

		/// <summary>
		/// Holds the parent, entities and property definitions for one property load, so
		/// LoadPropertiesThreadResults can carry them back alongside the values that were loaded.
		/// </summary>
		private class LoadPropertiesThreadRequestArgs
		{
			public IEntity Parent { get; private set; }

			public IEnumerable<IEntity> Entities { get; private set; }

			public IEnumerable<PropertyDefinition> PropDefs { get; private set; }

			public LoadPropertiesThreadRequestArgs(IEntity parent, IEnumerable<IEntity> entities, IEnumerable<PropertyDefinition> properties)
			{
				Parent = parent;
				Entities = entities;
				PropDefs = properties;
			}
		}

		private class LoadPropertiesThreadResults
		{
			public LoadPropertiesThreadRequestArgs RequestArgs { get; private set; }

			public PropertyValues Values { get; private set; }

			public LoadPropertiesThreadResults(PropertyValues values, LoadPropertiesThreadRequestArgs requestArgs)
			{
				Values = values;
				RequestArgs = requestArgs;
			}
		}

		/// <summary>
		/// Find-and-replace over a grid that passes validation, editability checks and commits to
		/// the GridCellEditorManager, so replacements follow the same rules as edits made in a
		/// cell.
		/// </summary>
		private class FindAndReplaceProvider : DevExpressGridFindAndReplaceProvider
		{
			private GridCellEditorManager m_cellEditManager;

			public FindAndReplaceProvider(GridView gridView, GridCellEditorManager cellEditManager)
				: base(gridView)
			{
				m_cellEditManager = cellEditManager;
			}

			public override bool ValidateEdit(int rowHandle, GridColumn col, string value, out object valueToPutInCell, out string errorMessage)
			{
				return m_cellEditManager.ValidateEdit(rowHandle, col, value, out valueToPutInCell, out errorMessage);
			}

			public override bool IsPropertyInstanceEditable(int rowHandle, GridColumn col)
			{
				return m_cellEditManager.IsPropertyInstanceEditable(rowHandle, col);
			}

			public override void CommitEdit(int rowHandle, GridColumn col, object valueToPutInCell)
			{
				m_cellEditManager.CommitEdit(rowHandle, col, valueToPutInCell);
			}
		}

		/// <summary>
		/// Delegate type that takes the ColumnView to finish a sort on.
		/// </summary>
		private delegate void delayedEndSortDelegate(ColumnView columnView);
	}
}
