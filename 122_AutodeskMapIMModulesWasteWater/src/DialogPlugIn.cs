/*
 * Adds waste-water commands to a feature dialog as buttons and menu entries. Which commands appear
 * depends on the dialog's feature class and on how that class relates to cover, maintenance,
 * marker, site and detail tables. Setup runs in a fixed order: PreLoad builds the options and
 * helper objects, and only then subscribes Load and InitMenu, which read those helpers to decide
 * what to add. Every button and menu entry routes through FunctionOnFeatureHelper to a private
 * function that takes the dialog, the module name and an all-features-in-filter flag. Longer work
 * runs behind a progress display or a background form, and results are refreshed or reported when
 * it finishes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.UserControls.FunctionOnFeature;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map;
using static Autodesk.Map.IM.Map.MapLogic;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Classification;
using Autodesk.Map.IM.Modules.WasteWater.Exchange;
using Autodesk.Map.IM.Modules.WasteWater.Forms;
using Autodesk.Map.IM.Modules.WasteWater.Forms.Events;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using ModuleResources = Autodesk.Map.IM.Modules.WasteWater.Properties.Resources;
using Point = Autodesk.Map.IM.Graphic.Point;

namespace Autodesk.Map.IM.Modules.WasteWater
{
	using MenuItem = Autodesk.Map.IM.Forms.MenuItem;

	/// <summary>
	/// Plug-in attached to one dialog; all cached state below belongs to that dialog's feature
	/// class.
	/// </summary>
	public class DialogPlugIn : Autodesk.Map.IM.Forms.DialogPlugIn
	{
		/// <summary>
		/// Used only by the connection-point worker, to log a missing classifier or a failed
		/// inspection.
		/// </summary>
		private static readonly ILog logger = LogManager.GetLogger(typeof (DialogPlugIn));

		/// <summary>
		/// Three-state caches: null until first read, then the result of the relation check for
		/// this dialog, so each relation is queried at most once per plug-in instance.
		/// </summary>
		private bool? isRelatedToCover;
		private bool? isRelatedToPointDetail;
		private bool? isRelatedToLineDetail;
		private bool? isRelatedToPolygonDetail;

		/// <summary>
		/// Parent entry that collects the function items; InitMenu attaches it to the dialog menu
		/// only if it ends up with at least one child.
		/// </summary>
		public MenuItem menuItemFunctionMain = new MenuItem();

		public MenuItem menuItemFunctionCreateMaintenance = new MenuItem();

		public MenuItem menuItemFunctionCreateMarker = new MenuItem();

		public MenuItem menuItemFunctionConnectPointToCover = new MenuItem();

		public MenuItem menuItemFunctionCreateCover = new MenuItem();

		public MenuItem menuItemFunctionShowInputSections = new MenuItem();

		public MenuItem menuItemFunctionShowOutputSections = new MenuItem();

		public MenuItem menuItemFunctionShowConnectedSections = new MenuItem();

		public MenuItem menuItemFunctionInterpolateSectionHeight = new MenuItem();

		public MenuItem menuItemFunctionConnectPointToSite = new MenuItem();

		public MenuItem menuItemFunctionRemoveSite = new MenuItem();

		public MenuItem menuItemFunctionCreatePointDetail = new MenuItem();

		public MenuItem menuItemFunctionCreateLineDetail = new MenuItem();

		public MenuItem menuItemFunctionCreatePolygonDetail = new MenuItem();

		/// <summary>
		/// Parent entry for classification; like the function entry, it is attached only when it
		/// has children.
		/// </summary>
		public MenuItem menuItemClassificationMain = new MenuItem();

		public MenuItem menuItemClassificationClassify = new MenuItem();

		public MenuItem menuItemCreateOrUpdateObservationGeometries = new MenuItem();

		public MenuItem menuItemCreateConnectionPoint = new MenuItem();

		/// <summary>
		/// Created in PreLoad and read for the cover search distance; stays null when the dialog
		/// has no feature class.
		/// </summary>
		private WasteWaterOptions options;

		/// <summary>
		/// Utility entry for the dialog's feature class; the detail relation getters treat null as
		/// not related.
		/// </summary>
		private UtilityEntity utilityEntity;

		private GeneralFunctionsOnFeature generalFunctionsOnFeature;

		private SiteFunctionsOnFeature siteFunctionsOnFeature;

		private UtilityFunctionsOnFeature utilityFunctionsOnFeature;

		/// <summary>
		/// Set when an interpolation run starts and cleared in its Finished handler; both
		/// interpolation click handlers start nothing while it is true.
		/// </summary>
		private bool interpolateSectionHeightRunning;

		/// <summary>
		/// Only PreLoad is hooked here; Load and InitMenu are hooked from PreLoad, so they never
		/// run before the helpers exist.
		/// </summary>
		public DialogPlugIn()
		{
			PreLoad += DialogPlugIn_PreLoad;
		}

		/// <summary>
		/// Returns early when the dialog has no feature class. That leaves every helper null and
		/// Load and InitMenu unsubscribed, so none of the command logic runs for such dialogs.
		/// </summary>
		private void DialogPlugIn_PreLoad(object sender, EventArgs e)
		{
			if (Dialog.FeatureClass == null)
			{
				return;
			}

			options = new WasteWaterOptions(Document.Connection);

			// The detail relation getters check this entry for null before using it.
			utilityEntity = Document.Connection.Utilities[Dialog.FeatureClass];

			siteFunctionsOnFeature = new SiteFunctionsOnFeature(WWSite.GetSiteConstants());
			generalFunctionsOnFeature = new GeneralFunctionsOnFeature(
				new GeneralConstants(
					"WW_MAINTENANCE",
					"FID_FEATURE",
					"WW_MARKER",
					"FID_FEATURE",
					"WW_POINT"));
			utilityFunctionsOnFeature = new UtilityFunctionsOnFeature(new UtilityConstants(utilityEntity));

			// Keeps the cached utility entry in step when metadata tables are reloaded.
			Document.Connection.MetaTablesLoaded += Connection_MetaTablesLoaded;
			Load += DialogPlugIn_Load;
			InitMenu += DialogPlugIn_InitMenu;
		}

		/// <summary>
		/// Refreshes the utility entry only when one was found at PreLoad; an entry that was null
		/// stays null.
		/// </summary>
		private void Connection_MetaTablesLoaded([NotNull] object sender, [NotNull] EventArgs e)
		{
			if (utilityEntity != null) utilityEntity = Document.Connection.Utilities[Dialog.FeatureClass];
		}

		/// <summary>
		/// Adds a dialog button for each command whose condition holds, using the same conditions
		/// as InitMenu. Observation geometries, connection points and classification exist only as
		/// menu entries, not as buttons.
		/// </summary>
		private void DialogPlugIn_Load([NotNull] object sender, [NotNull] EventArgs e)
		{
			//Maintenance
			if (generalFunctionsOnFeature.IsRelatedToMaintenance(Dialog))
			{
				FunctionOnFeatureHelper.AddButtonControl(Dialog, "$CreateMaintenance", ModuleResources.DialogButtonCreateMaintenance, DialogButtonCreateMaintenance_Click, true);
			}

			//Marker
			if (generalFunctionsOnFeature.IsRelatedToMarker(Dialog))
			{
				FunctionOnFeatureHelper.AddButtonControl(Dialog, "$CreateMarker", ModuleResources.DialogButtonCreateMarker, DialogButtonCreateMarker_Click, true);
			}

			//Manhole
			if (IsRelatedToCover)
			{
				FunctionOnFeatureHelper.AddButtonControl(Dialog, "$ConnectPointToCover", ModuleResources.DialogButtonConnectPointToCover, DialogButtonConnectPointToCover_Click, true);
				FunctionOnFeatureHelper.AddButtonControl(Dialog, "$CreateCover", ModuleResources.DialogButtonCreateCover, DialogButtonCreateCover_Click, true);
			}

			//Section
			if (utilityFunctionsOnFeature.IsUtilityPointAttribute(Dialog))
			{
				FunctionOnFeatureHelper.AddButtonControl(Dialog, "$ShowInputSections", ModuleResources.DialogButtonShowInputSections, DialogButtonShowInputSections_Click, true);
				FunctionOnFeatureHelper.AddButtonControl(Dialog, "$ShowOutputSections", ModuleResources.DialogButtonShowOutputSections, DialogButtonShowOutputSections_Click, true);
				FunctionOnFeatureHelper.AddButtonControl(Dialog, "$ShowConnectedSections", ModuleResources.DialogButtonShowConnectedSections, DialogButtonShowConnectedSections_Click, true);
			}

			// Sections also get the inspection editor wired to its wrapper and, when a
			// WW_SECTION_OBSERVE detail dialog exists, a jump button on that detail dialog.
			if (IsSection)
			{
				FunctionOnFeatureHelper.AddButtonControl(Dialog, "$InterpolateSectionHeight", ModuleResources.DialogButtonInterpolateSectionHeight, DialogButtonInterpolateSectionHeight_Click, true);

				InitInspectionEditor(Dialog);
				// The jump button goes on the detail dialog, not on the section dialog itself.
				Dialog firstSectionObservationDialog = Dialog.DetailDialogs.Item("WW_SECTION_OBSERVE");
				if (firstSectionObservationDialog != null)
				{
					FunctionOnFeatureHelper.AddButtonControl(firstSectionObservationDialog, "$MoveToSectionObservation", ModuleResources.DialogButtonJumpToSectionObservation, DialogButtonJumpToSectionObservation_Click, true);
				}
			}

			//Site
			if (siteFunctionsOnFeature.IsSite(Dialog))
			{
				FunctionOnFeatureHelper.AddButtonControl(Dialog, "$ConnectPointToSite", ModuleResources.DialogButtonConnectPointToSite, DialogButtonConnectPointToSite_Click, true);
				FunctionOnFeatureHelper.AddButtonControl(Dialog, "$RemoveSite", ModuleResources.DialogButtonRemoveSite, DialogButtonRemoveSite_Click, true);
			}

			//GeometryDetail
			if (IsRelatedToPointDetail && Document.Map.IsConnected(false))
			{
				FunctionOnFeatureHelper.AddButtonControl(Dialog, "$CreatePointDetail", ModuleResources.DialogButtonCreatePointDetail, DialogButtonCreatePointDetail_Click, true);
			}
			if (IsRelatedToLineDetail && Document.Map.IsConnected(false))
			{
				FunctionOnFeatureHelper.AddButtonControl(Dialog, "$CreateLineDetail", ModuleResources.DialogButtonCreateLineDetail, DialogButtonCreateLineDetail_Click, true);
			}
			if (IsRelatedToPolygonDetail && Document.Map.IsConnected(false))
			{
				FunctionOnFeatureHelper.AddButtonControl(Dialog, "$CreatePolygonDetail", ModuleResources.DialogButtonCreatePolygonDetail, DialogButtonCreatePolygonDetail_Click, true);
			}
		}

		/// <summary>
		/// Builds the menu in the same order as the buttons: when a condition is true, its item is
		/// added to a parent entry and its Click handler is subscribed.
		/// </summary>
		private void DialogPlugIn_InitMenu([NotNull] object sender, [NotNull] MenuEventArgs e)
		{
			//Maintenance
			if (generalFunctionsOnFeature.IsRelatedToMaintenance(Dialog))
			{
				menuItemFunctionMain.MenuItems.Add(menuItemFunctionCreateMaintenance, ModuleResources.MenuItemFunctionCreateMaintenance);
				menuItemFunctionCreateMaintenance.Click += MenuItemFunctionCreateMaintenance_Click;
			}

			//Marker
			if (generalFunctionsOnFeature.IsRelatedToMarker(Dialog))
			{
				menuItemFunctionMain.MenuItems.Add(menuItemFunctionCreateMarker, ModuleResources.MenuItemFunctionCreateMarker);
				menuItemFunctionCreateMarker.Click += MenuItemFunctionCreateMarker_Click;
			}

			//Manhole
			if (IsRelatedToCover)
			{
				menuItemFunctionMain.MenuItems.Add(menuItemFunctionConnectPointToCover, ModuleResources.MenuItemFunctionConnectPointToCover);
				menuItemFunctionConnectPointToCover.Click += MenuItemFunctionConnectPointToCover_Click;
				menuItemFunctionMain.MenuItems.Add(menuItemFunctionCreateCover, ModuleResources.MenuItemFunctionCreateCover);
				menuItemFunctionCreateCover.Click += MenuItemFunctionCreateCover_Click;
			}

			//Section
			if (utilityFunctionsOnFeature.IsUtilityPointAttribute(Dialog))
			{
				menuItemFunctionMain.MenuItems.Add(menuItemFunctionShowInputSections, ModuleResources.MenuItemFunctionShowInputSections);
				menuItemFunctionShowInputSections.Click += MenuItemFunctionShowInputSections_Click;
				menuItemFunctionMain.MenuItems.Add(menuItemFunctionShowOutputSections, ModuleResources.MenuItemFunctionShowOutputSections);
				menuItemFunctionShowOutputSections.Click += MenuItemFunctionShowOutputSections_Click;
				menuItemFunctionMain.MenuItems.Add(menuItemFunctionShowConnectedSections, ModuleResources.MenuItemFunctionShowConnectedSections);
				menuItemFunctionShowConnectedSections.Click += MenuItemFunctionShowConnectedSections_Click;
			}

			if (IsSection)
			{
				menuItemFunctionInterpolateSectionHeight.Click += MenuItemFunctionInterpolateSectionHeight_Click;
				menuItemFunctionMain.MenuItems.Add(menuItemFunctionInterpolateSectionHeight, ModuleResources.MenuItemFunctionInterpolateSectionHeight);
			}

			// Both manholes and sections can recompute observation geometries, but only sections
			// get the connection-point command, which is listed before it.
			if (IsManhole || IsSection)
			{
				if (IsSection)
				{
					menuItemFunctionMain.MenuItems.Add(menuItemCreateConnectionPoint, ModuleResources.CreateConnectionPoints);
					menuItemCreateConnectionPoint.Click += MenuItemCreateConnectionPoint_Click;
				}
				menuItemFunctionMain.MenuItems.Add(menuItemCreateOrUpdateObservationGeometries, ModuleResources.RecalculateObservations);
				menuItemCreateOrUpdateObservationGeometries.Click += MenuItemCreateOrUpdateObservationGeometries_Click;
			}

			//Site
			if (siteFunctionsOnFeature.IsSite(Dialog))
			{
				menuItemFunctionConnectPointToSite.Click += MenuItemFunctionConnectPointToSite_Click;
				menuItemFunctionMain.MenuItems.Add(menuItemFunctionConnectPointToSite, ModuleResources.MenuItemFunctionConnectPointToSite);
				menuItemFunctionRemoveSite.Click += MenuItemFunctionRemoveSite_Click;
				menuItemFunctionMain.MenuItems.Add(menuItemFunctionRemoveSite, ModuleResources.MenuItemFunctionRemoveSite);
			}

			//GeometryDetail
			if (IsRelatedToPointDetail && Document.Map.IsConnected(false))
			{
				menuItemFunctionMain.MenuItems.Add(menuItemFunctionCreatePointDetail, ModuleResources.MenuItemFunctionCreatePointDetail);
				menuItemFunctionCreatePointDetail.Click += MenuItemFunctionCreatePointDetail_Click;
			}
			if (IsRelatedToLineDetail && Document.Map.IsConnected(false))
			{
				menuItemFunctionMain.MenuItems.Add(menuItemFunctionCreateLineDetail, ModuleResources.MenuItemFunctionCreateLineDetail);
				menuItemFunctionCreateLineDetail.Click += MenuItemFunctionCreateLineDetail_Click;
			}
			if (IsRelatedToPolygonDetail && Document.Map.IsConnected(false))
			{
				menuItemFunctionMain.MenuItems.Add(menuItemFunctionCreatePolygonDetail, ModuleResources.MenuItemFunctionCreatePolygonDetail);
				menuItemFunctionCreatePolygonDetail.Click += MenuItemFunctionCreatePolygonDetail_Click;
			}

			//Classification
			if (IsClassifiable && ProductInfo.CurrentlyRunning != Product.Web)
			{
				menuItemClassificationClassify.Click += menuItemClassificationClassify_Click;
				menuItemClassificationMain.MenuItems.Add(menuItemClassificationClassify, ModuleResources.MenuItemClassificationClassify);
			}

			// Empty parents are not attached, so a dialog with no matching commands shows no extra
			// menu.
			if (menuItemFunctionMain.MenuItems.Count > 0)
			{
				e.Menu.MenuItems.Add(menuItemFunctionMain, ModuleResources.MenuItemFunctionMain);
			}
			if (menuItemClassificationMain.MenuItems.Count > 0)
			{
				e.Menu.MenuItems.Add(menuItemClassificationMain, ModuleResources.MenuItemClassificationMain);
			}
		}

		/// <summary>
		/// Computed once: true when the dialog's class is related to WW_COVER through
		/// FID_FEATURE_1.
		/// </summary>
		private bool IsRelatedToCover
		{
			get
			{
				if (!isRelatedToCover.HasValue)
				{
					FeatureClass wwCover = Document.Connection.FeatureClasses["WW_COVER"];
					isRelatedToCover = GeneralFunctionsOnFeature.CheckRelationToFeatureClass(Dialog.FeatureClass, wwCover, "FID_FEATURE_1");
				}

				return isRelatedToCover.Value;
			}
		}

		/// <summary>
		/// False when there is no utility entry. Otherwise it checks whether WW_POINT_DETAIL_POINT
		/// refers to the entry's geometry class through FID_POINT. The line and polygon getters
		/// below follow the same pattern with their own tables.
		/// </summary>
		private bool IsRelatedToPointDetail
		{
			get
			{
				if (!isRelatedToPointDetail.HasValue)
				{
					// Set before the lookup, so a missing utility entry still caches false and is
					// not retried.
					isRelatedToPointDetail = false;
					if (utilityEntity != null)
					{
						FeatureClass wwPointDetailPoint = Document.Connection.FeatureClasses["WW_POINT_DETAIL_POINT"];
						isRelatedToPointDetail = GeneralFunctionsOnFeature.CheckRelationToFeatureClass(utilityEntity.GeomFeatureClass, wwPointDetailPoint, "FID_POINT");
					}
				}

				return isRelatedToPointDetail.Value;
			}
		}

		private bool IsRelatedToLineDetail
		{
			get
			{
				if (!isRelatedToLineDetail.HasValue)
				{
					isRelatedToLineDetail = false;
					if (utilityEntity != null)
					{
						FeatureClass wwPointDetailLine = Document.Connection.FeatureClasses["WW_POINT_DETAIL_LINE"];
						isRelatedToLineDetail = GeneralFunctionsOnFeature.CheckRelationToFeatureClass(utilityEntity.GeomFeatureClass, wwPointDetailLine, "FID_POINT");
					}
				}

				return isRelatedToLineDetail.Value;
			}
		}

		private bool IsRelatedToPolygonDetail
		{
			get
			{
				if (!isRelatedToPolygonDetail.HasValue)
				{
					isRelatedToPolygonDetail = false;
					if (utilityEntity != null)
					{
						FeatureClass wwPointDetailPolygon = Document.Connection.FeatureClasses["WW_POINT_DETAIL_POLYGON"];
						isRelatedToPolygonDetail = GeneralFunctionsOnFeature.CheckRelationToFeatureClass(utilityEntity.GeomFeatureClass, wwPointDetailPolygon, "FID_POINT");
					}
				}

				return isRelatedToPolygonDetail.Value;
			}
		}

		/// <summary>
		/// Class-name tests are case-insensitive, so a lower-case name also matches.
		/// </summary>
		private bool IsSection { get { return string.Compare("WW_SECTION", Dialog.FeatureClass.Name, StringComparison.OrdinalIgnoreCase) == 0; } }

		private bool IsManhole { get { return string.Compare("WW_MANHOLE", Dialog.FeatureClass.Name, StringComparison.OrdinalIgnoreCase) == 0; } }

		private bool IsSectionObservation { get { return string.Compare("WW_SECTION_OBSERVE", Dialog.FeatureClass.Name, StringComparison.OrdinalIgnoreCase) == 0; } }

		private bool IsManholeObservation { get { return string.Compare("WW_SECTION_OBSERVE", Dialog.FeatureClass.Name, StringComparison.OrdinalIgnoreCase) == 0; } }

		private bool IsClassifiable
		{
			get
			{
				return (string.Compare("WW_SECTION", Dialog.FeatureClass.Name, StringComparison.OrdinalIgnoreCase) == 0
				        || string.Compare("WW_MANHOLE", Dialog.FeatureClass.Name, StringComparison.OrdinalIgnoreCase) == 0
				        || string.Compare("WW_INSPECTION", Dialog.FeatureClass.Name, StringComparison.OrdinalIgnoreCase) == 0);
			}
		}

		/// <summary>
		/// Menu and button handlers share one pattern. Menu entries always go through the
		/// affected-features chooser, while most buttons call the function directly through
		/// InvokeFunctionOnFeatureMethodOnButtonClick. Either path ends in the named function with
		/// the dialog, the module name and an allFeaturesInFilter flag.
		/// </summary>
		private void MenuItemFunctionCreateMaintenance_Click(object sender, MenuItemClickEventArgs e)
		{
			FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, ModuleResources.ModuleName, ModuleResources.help_FormAffectedFeaturesChooser, generalFunctionsOnFeature.CreateMaintenanceFunction);
		}

		private void DialogButtonCreateMaintenance_Click(object sender, EventArgs e)
		{
			FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, ModuleResources.ModuleName, ModuleResources.help_FormAffectedFeaturesChooser, generalFunctionsOnFeature.CreateMaintenanceFunction);
		}

		private void MenuItemFunctionCreateMarker_Click(object sender, MenuItemClickEventArgs e)
		{
			FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, ModuleResources.ModuleName, ModuleResources.help_FormAffectedFeaturesChooser, generalFunctionsOnFeature.CreateMarkerFunction);
		}

		private void DialogButtonCreateMarker_Click(object sender, EventArgs e)
		{
			FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, ModuleResources.ModuleName, ModuleResources.help_FormAffectedFeaturesChooser, generalFunctionsOnFeature.CreateMarkerFunction);
		}

		private void MenuItemFunctionConnectPointToCover_Click(object sender, MenuItemClickEventArgs e)
		{
			FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, ModuleResources.ModuleName, ModuleResources.help_FormAffectedFeaturesChooser, ConnectPointToCoverFunction);
		}

		private void DialogButtonConnectPointToCover_Click(object sender, EventArgs e)
		{
			FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, ModuleResources.ModuleName, ModuleResources.help_FormAffectedFeaturesChooser, ConnectPointToCoverFunction);
		}

		private void MenuItemFunctionCreateCover_Click(object sender, MenuItemClickEventArgs e)
		{
			FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, ModuleResources.ModuleName, ModuleResources.help_FormAffectedFeaturesChooser, CreateCoverFunction);
		}

		private void DialogButtonCreateCover_Click(object sender, EventArgs e)
		{
			FunctionOnFeatureHelper.InvokeFunctionOnFeatureMethodOnButtonClick(Dialog, ModuleResources.ModuleName, CreateCoverFunction);
		}

		private void MenuItemFunctionShowInputSections_Click(object sender, MenuItemClickEventArgs e)
		{
			FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, ModuleResources.ModuleName, ModuleResources.help_FormAffectedFeaturesChooser, utilityFunctionsOnFeature.ShowInputSectionsFunction);
		}

		private void DialogButtonShowInputSections_Click(object sender, EventArgs e)
		{
			FunctionOnFeatureHelper.InvokeFunctionOnFeatureMethodOnButtonClick(Dialog, ModuleResources.ModuleName, utilityFunctionsOnFeature.ShowInputSectionsFunction);
		}

		private void MenuItemFunctionShowOutputSections_Click(object sender, MenuItemClickEventArgs e)
		{
			FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, ModuleResources.ModuleName, ModuleResources.help_FormAffectedFeaturesChooser, utilityFunctionsOnFeature.ShowOutputSectionsFunction);
		}

		private void DialogButtonShowOutputSections_Click(object sender, EventArgs e)
		{
			FunctionOnFeatureHelper.InvokeFunctionOnFeatureMethodOnButtonClick(Dialog, ModuleResources.ModuleName, utilityFunctionsOnFeature.ShowOutputSectionsFunction);
		}

		private void MenuItemFunctionShowConnectedSections_Click(object sender, MenuItemClickEventArgs e)
		{
			FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, ModuleResources.ModuleName, ModuleResources.help_FormAffectedFeaturesChooser, utilityFunctionsOnFeature.ShowConnectedSectionsFunction);
		}

		private void DialogButtonShowConnectedSections_Click(object sender, EventArgs e)
		{
			FunctionOnFeatureHelper.InvokeFunctionOnFeatureMethodOnButtonClick(Dialog, ModuleResources.ModuleName, utilityFunctionsOnFeature.ShowConnectedSectionsFunction);
		}

		/// <summary>
		/// Unlike the button handler, this checks privileges first. It needs Select and Insert on
		/// the dialog's class, and for every utility containing that class, Select on each entity's
		/// geometry class and on its attribute class. Update on the attribute class is also needed
		/// when the geometry class is of attribute type. The first failure shows its message and
		/// aborts.
		/// </summary>
		private void MenuItemFunctionInterpolateSectionHeight_Click(object sender, MenuItemClickEventArgs e)
		{
			string messageError;
			if (!Dialog.FeatureClass.IsDatabaseOperationAllowed(new[] {PrivilegeType.Select, PrivilegeType.Insert}, out messageError))
			{
				Dialog.ApplicationObject.MessageBox(messageError, ProductInfo.CurrentProductName);
				return;
			}

			foreach (Utility utility in Dialog.Connection.Utilities)
			{
				// Utilities that do not contain this class are skipped, so only the class's own
				// network is checked.
				if (!utility.Dictionary.Contains(Dialog.FeatureClass))
				{
					continue;
				}

				// The loop variable hides the utilityEntity field inside this loop.
				foreach (UtilityEntity utilityEntity in utility.Dictionary)
				{
					if (!utilityEntity.GeomFeatureClass.IsDatabaseOperationAllowed(PrivilegeType.Select, out messageError))
					{
						Dialog.ApplicationObject.MessageBox(messageError, ProductInfo.CurrentProductName);
						return;
					}

					if (utilityEntity.GeomFeatureClass.Type == FeatureClassType.Attribute
						? !utilityEntity.AttrFeatureClass.IsDatabaseOperationAllowed(new[] {PrivilegeType.Select, PrivilegeType.Update}, out messageError)
						: !utilityEntity.AttrFeatureClass.IsDatabaseOperationAllowed(PrivilegeType.Select, out messageError))
					{
						Dialog.ApplicationObject.MessageBox(messageError, ProductInfo.CurrentProductName);
						return;
					}
				}
			}

			// Does nothing while an earlier run is still in progress.
			if (!interpolateSectionHeightRunning)
			{
				FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, ModuleResources.ModuleName, ModuleResources.help_FormAffectedFeaturesChooser, InterpolateSectionHeightFunction);
			}
		}

		/// <summary>
		/// Starts interpolation without the privilege checks done on the menu path.
		/// </summary>
		private void DialogButtonInterpolateSectionHeight_Click(object sender, EventArgs e)
		{
			if (!interpolateSectionHeightRunning)
			{
				FunctionOnFeatureHelper.InvokeFunctionOnFeatureMethodOnButtonClick(Dialog, ModuleResources.ModuleName, InterpolateSectionHeightFunction);
			}
		}

		private void MenuItemFunctionConnectPointToSite_Click(object sender, MenuItemClickEventArgs e)
		{
			FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, ModuleResources.ModuleName, ModuleResources.help_FormAffectedFeaturesChooser, siteFunctionsOnFeature.ConnectPointToSiteFunction);
		}

		private void DialogButtonConnectPointToSite_Click(object sender, EventArgs e)
		{
			FunctionOnFeatureHelper.InvokeFunctionOnFeatureMethodOnButtonClick(Dialog, ModuleResources.ModuleName, siteFunctionsOnFeature.ConnectPointToSiteFunction);
		}

		private void MenuItemFunctionRemoveSite_Click(object sender, MenuItemClickEventArgs e)
		{
			FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, ModuleResources.ModuleName, ModuleResources.help_FormAffectedFeaturesChooser, siteFunctionsOnFeature.RemoveSiteFunction);
		}

		private void DialogButtonRemoveSite_Click(object sender, EventArgs e)
		{
			FunctionOnFeatureHelper.InvokeFunctionOnFeatureMethodOnButtonClick(Dialog, ModuleResources.ModuleName, siteFunctionsOnFeature.RemoveSiteFunction);
		}

		private void MenuItemFunctionCreatePointDetail_Click(object sender, MenuItemClickEventArgs e)
		{
			FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, ModuleResources.ModuleName, ModuleResources.help_FormAffectedFeaturesChooser, CreatePointDetailFunction);
		}

		private void DialogButtonCreatePointDetail_Click(object sender, EventArgs e)
		{
			FunctionOnFeatureHelper.InvokeFunctionOnFeatureMethodOnButtonClick(Dialog, ModuleResources.ModuleName, CreatePointDetailFunction);
		}

		private void MenuItemFunctionCreateLineDetail_Click(object sender, MenuItemClickEventArgs e)
		{
			FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, ModuleResources.ModuleName, ModuleResources.help_FormAffectedFeaturesChooser, CreateLineDetailFunction);
		}

		private void DialogButtonCreateLineDetail_Click(object sender, EventArgs e)
		{
			FunctionOnFeatureHelper.InvokeFunctionOnFeatureMethodOnButtonClick(Dialog, ModuleResources.ModuleName, CreateLineDetailFunction);
		}

		private void MenuItemFunctionCreatePolygonDetail_Click(object sender, MenuItemClickEventArgs e)
		{
			FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, ModuleResources.ModuleName, ModuleResources.help_FormAffectedFeaturesChooser, CreatePolygonDetailFunction);
		}

		private void DialogButtonCreatePolygonDetail_Click(object sender, EventArgs e)
		{
			FunctionOnFeatureHelper.InvokeFunctionOnFeatureMethodOnButtonClick(Dialog, ModuleResources.ModuleName, CreatePolygonDetailFunction);
		}

		private void menuItemClassificationClassify_Click(object sender, MenuItemClickEventArgs e)
		{
			FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, ModuleResources.ModuleName, ModuleResources.help_FormAffectedFeaturesChooser, ShowClassifyLogForm);
		}

		/// <summary>
		/// Classifies the current record, or every record in the filter. It refuses when jobs are
		/// enabled and the selected job is not editable. The form starts classifying on a
		/// background thread right after it is shown, so this method returns before classification
		/// ends.
		/// </summary>
		private void ShowClassifyLogForm(Dialog dialog, string moduleName, bool allFeaturesInFilter)
		{
			string message;
			if (Document.Connection.IsJobEnabled && !Document.Connection.Jobs.Selected.IsInEditableState(out message))
			{
				Application.MessageBox(message, ModuleResources.ModuleName);
				return;
			}

			// Drawing is batched while the form is set up; a dialog without a record leaves after
			// the warning.
			using (Dialog.Document.Map.InitiateDrawBurst())
			{
				if (!Dialog.Record.Available)
				{
					FunctionOnFeatureHelper.ShowNoRecordWarning(dialog.ApplicationObject, ModuleResources.ModuleName);
					return;
				}

				List<long> selectedFids = new List<long>();
				if (allFeaturesInFilter)
				{
					selectedFids.AddRange(Dialog.Record.Fids);
				}
				else
				{
					selectedFids.Add(Dialog.Record.Fid());
				}

				FormClassify formClassify = new FormClassify(selectedFids, Dialog);
				formClassify.Show();
				formClassify.StartClassifyingInBackgroundThread();
				// Records are refreshed only when the form closes, not when the background work
				// ends.
				formClassify.FormClosed += formClassify_FormClosed;
			}
		}

		/// <summary>
		/// Reloads the master record and the active detail record, if there is one, so values
		/// written by classification appear.
		/// </summary>
		private void formClassify_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (Dialog.Record != null)
			{
				Dialog.Record.Refresh();
			}

			if (Dialog.DetailDialogs.Active != null && Dialog.DetailDialogs.Active.Record != null)
			{
				Dialog.DetailDialogs.Active.Record.Refresh();
			}
		}

		/// <summary>
		/// Moves the inspection editor to the observation selected in the WW_SECTION_OBSERVE detail
		/// dialog. A missing editor control, detail dialog, wrapped control or loaded feature ends
		/// the handler without a message. The observation must belong to the shown section. It is
		/// then sent to the editor as part of either the current inspection or its group
		/// inspection, and isGroupInspection says which.
		/// </summary>
		private void DialogButtonJumpToSectionObservation_Click(object sender, EventArgs e)
		{
			if (Dialog == null || !Dialog.Controls.Contains("$INSPECTIONEDITORCONTROL"))
			{
				return;
			}

			Dialog observationDialog = Dialog.DetailDialogs.Item("WW_SECTION_OBSERVE");
			if (observationDialog == null)
			{
				return;
			}

			ApiControl inspectionEditorControl = Dialog.Controls.Item("$INSPECTIONEDITORCONTROL") as ApiControl;
			if (inspectionEditorControl == null)
			{
				return;
			}

			InspectionEditorControl inspectionEditor = inspectionEditorControl.Control as InspectionEditorControl;
			if (inspectionEditor == null)
			{
				return;
			}

			SectionInspection currentInspection = inspectionEditor.CurrentInspection;
			if (currentInspection != null)
			{
				// Reads the current row of the detail dialog, not of the master record.
				long fid = observationDialog.Record.Fid(observationDialog.Record.Index);
				Feature observation = Dialog.Connection.FeatureClasses.Get("WW_SECTION_OBSERVE").GetFeature(fid);
				if (observation == null)
				{
					return;
				}
				SectionObservation wwObservation = new SectionObservation(observation);

				SectionObservationMovedEventArgs args = new SectionObservationMovedEventArgs();
				args.observation = wwObservation;

				// An observation of another section is rejected before any inspection is compared.
				if (wwObservation.SectionFID != Dialog.Record.Fid(Dialog.Record.Index))
				{
					Application.MessageBox(ModuleResources.MismatchSectionObservation);
					return;
				}

				// A direct match to the current inspection is tried before a match to its group
				// inspection.
				if (wwObservation.InspectionFID == currentInspection.FID)
				{
					args.isGroupInspection = false;
					inspectionEditor.FireSectionObservationMoved(this, args);
					return;
				}

				if (currentInspection.GroupInspection != null && currentInspection.GroupInspection.FID == wwObservation.InspectionFID)
				{
					args.isGroupInspection = true;
					inspectionEditor.FireSectionObservationMoved(this, args);
					return;
				}
				Application.MessageBox(ModuleResources.MismatchInspectionObservation);
			}
			else
			{
				// Without a current inspection in the editor, the user is told to select one.
				Application.MessageBox(ModuleResources.SelectCurrentInspection);
			}
		}

		/// <summary>
		/// Gives the hosted InspectionEditorControl a reference to its ApiControl wrapper; does
		/// nothing when the control is absent or of another type.
		/// </summary>
		private static void InitInspectionEditor([NotNull] Dialog dialog)
		{
			if (dialog.Controls.Contains("$INSPECTIONEDITORCONTROL"))
			{
				ApiControl inspectionEditor = dialog.Controls.Item("$INSPECTIONEDITORCONTROL") as ApiControl;
				{
					if (inspectionEditor != null)
					{
						InspectionEditorControl inspectionEditorControl = inspectionEditor.Control as InspectionEditorControl;
						if (inspectionEditorControl != null) inspectionEditorControl.ApiControl = inspectionEditor;
					}
				}
			}
		}

		#region Details

		/// <summary>
		/// Pairs a WW_POINT row's own fid with its fid_attr, as read by CreateDetailFunction. The
		/// interaction loads the point by FidPoint and writes FidPoint into the new detail's
		/// FID_POINT.
		/// </summary>
		private class PointDetailData
		{
			internal readonly long FidPoint;
			internal readonly long FidAttr;

			internal PointDetailData(long fidPoint, long fidAttr)
			{
				FidPoint = fidPoint;
				FidAttr = fidAttr;
			}
		}

		#endregion

		#region Creation Points

		/// <summary>
		/// These two handlers pass their own help topics to the chooser instead of the shared one.
		/// </summary>
		private void MenuItemCreateConnectionPoint_Click(object sender, MenuItemClickEventArgs e)
		{
			FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, ModuleResources.ModuleName, ModuleResources.help_createconnectionpoint, CreateOrUpdateConnectionPointsFunction);
		}

		private void MenuItemCreateOrUpdateObservationGeometries_Click([NotNull] object sender, [NotNull] MenuItemClickEventArgs e)
		{
			FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, ModuleResources.ModuleName, ModuleResources.help_recalculateobservations, CreateOrUpdateObservationGeometriesFunction);
		}

		#endregion Creation Points

		#region FunctionOnFeature functions

		/// <summary>
		/// Links each selected point to up to two nearby covers. The selected fids are attribute
		/// fids, so WW_POINT rows are matched through FID_ATTR, and rows without geometry are
		/// skipped. For each point, covers within the search distance are ranked by distance and
		/// the nearest two are tried. A tried cover gets the point's fid_attr in its first empty
		/// FID_FEATURE slot. Changed covers are saved and highlighted, then every cover that refers
		/// to a selected fid opens in a generic dialog.
		/// </summary>
		private void ConnectPointToCoverFunction(Dialog dialog, string moduleName, bool allFeaturesInFilter)
		{
			if (!Dialog.Record.Available)
			{
				FunctionOnFeatureHelper.ShowNoRecordWarning(dialog.ApplicationObject, ModuleResources.ModuleName);
				return;
			}
			List<long> selectedFids = new List<long>();

			if (allFeaturesInFilter)
			{
				selectedFids.AddRange(Dialog.Record.Fids);
			}
			else
			{
				selectedFids.Add(Dialog.Record.Fid());
			}

			FeatureClass wwCover = Document.Connection.FeatureClasses["WW_COVER"];
			FeatureClass wwPoint = Document.Connection.FeatureClasses["WW_POINT"];
			List<Feature> selectedPointFeatures = new List<Feature>();
			
			Condition whereClause = Condition.IsNotNull(new QField(wwPoint.Attributes.Geometry));

			// Split yields one or more conditions that together cover the fid list; each is
			// queried, and the results are added together.
			foreach (Condition fidsCondition in Condition.In(new QField(wwPoint.Attributes["FID_ATTR"]), selectedFids).Split(wwPoint.Connection))
			{
				selectedPointFeatures.AddRange(wwPoint.GetFeatures(true, whereClause & fidsCondition));
			}
			

			Dictionary<long, Feature> changedFeatures = new Dictionary<long, Feature>();

			foreach (Feature pointFeature in selectedPointFeatures)
			{
				long pointFeatureFidAttr = pointFeature.Attributes["FID_ATTR"].ValueLong;

				Point pointGeometry = (Point) pointFeature.Geometry;
				// The same distance bounds both the candidate query and the exact check below.
				double searchDist = options.ConnectToCoverFunctionSearchDistance;

				Condition coverWhere;
				// A 2D cover class uses a distance query. Otherwise a cube of side 2 × searchDist
				// around the point is used, which can return corner hits that are too far. For
				// example, with searchDist 1, a cover offset by (1, 1, 0) lies in the cube but is
				// 1.414 away, so the exact check below drops it.
				if (wwCover.Dimensions == 2)
				{
					coverWhere = Condition.WithinDistance(new QField(wwCover.Attributes.Geometry), pointFeature.Geometry, searchDist);
				}
				else
				{
					BoundingCube coverBox = new BoundingCube(
						pointGeometry.X - searchDist, pointGeometry.Y - searchDist, pointGeometry.Z - searchDist,
						pointGeometry.X + searchDist, pointGeometry.Y + searchDist, pointGeometry.Z + searchDist);
					coverWhere = Condition.SpatialFilter(new QField(wwCover.Attributes.Geometry), coverBox);
				}
				
				List<Feature> coverFeatures = new List<Feature>(wwCover.GetFeatures(true, coverWhere));
				if (coverFeatures.Count != 0)
				{
					List<KeyValuePair<double, Feature>> distanceToCoverFeatures = new List<KeyValuePair<double, Feature>>();
					foreach (Feature coverFeature in coverFeatures)
					{
						Point coverGeom = (Point) coverFeature.Geometry;
						double distanceSpherical = wwCover.Dimensions == 2 ? pointGeometry.Distance2D(coverGeom) : pointGeometry.Distance3D(coverGeom);
						if (distanceSpherical <= searchDist)
						{
							distanceToCoverFeatures.Add(new KeyValuePair<double, Feature>(distanceSpherical, coverFeature));
						}
					}
					// Ascending distance, so GetRange takes the nearest covers: two when there are
					// several, one or none otherwise.
					distanceToCoverFeatures.Sort((a, b) => a.Key.CompareTo(b.Key));

					foreach (KeyValuePair<double, Feature> distanceAndcoverFeature in distanceToCoverFeatures.GetRange(0, distanceToCoverFeatures.Count >= 2 ? 2 : distanceToCoverFeatures.Count))
					{
						Feature coverFeature = distanceAndcoverFeature.Value;
						Attribute fid1 = coverFeature.Attributes.Get("FID_FEATURE_1");
						Attribute fid2 = coverFeature.Attributes.Get("FID_FEATURE_2");

						// Covers with both slots filled are left untouched. A slot already holding
						// this point's fid_attr skips the cover, so a repeated run does not link
						// the same point twice. For example, slot 1 = 7, slot 2 empty and point
						// fid_attr 9 gives slot 2 = 9.
						if (fid1.IsDBNull || fid2.IsDBNull)
						{
							if (!fid1.IsDBNull)
							{
								if (fid1.ValueLong == pointFeatureFidAttr)
								{
									continue;
								}
								
								fid2.Value = pointFeatureFidAttr;
							}
							else if (!fid2.IsDBNull)
							{
								if (fid2.ValueLong == pointFeatureFidAttr)
								{
									continue;
								}
								fid1.Value = pointFeatureFidAttr;
							}
							else
							{
								fid1.Value = pointFeatureFidAttr;
							}

							// Keyed by cover FID, so a cover reached from several points is stored
							// once, as the first object added.
							if (!changedFeatures.ContainsKey(coverFeature.FID))
							{
								changedFeatures.Add(coverFeature.FID, coverFeature);
							}
						}
					}
				}
			}

			// save only the Cover features that have been modified
			foreach (Feature changedCoverFeature in changedFeatures.Values)
			{
				Feature coverFeatureCopy = changedCoverFeature;
				if (coverFeatureCopy.Attributes.Modified)
				{
					coverFeatureCopy.Attributes["Z"].Modified = true;
					wwCover.UpdateFeature(ref coverFeatureCopy, false, false);
				}
			}

			// Highlighting needs a connected map; in standalone use the covers are still saved.
			if (Document.Map.IsConnected(false))
			{
				FeatureList selectedFeatureList = new FeatureList(changedFeatures.Values);
				Document.Map.HighlightFeatures(selectedFeatureList, HighlightModes.Highlight, true);
			}

			// A set, so a cover that refers to two selected points is listed once.
			Autodesk.Map.IM.Collections.Generic.HashSet<long> resultFids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance);
			// Each key is a condition template with {0} standing for the column. Formatting it for
			// FID_FEATURE_1 and for FID_FEATURE_2 and joining the two with or finds covers that
			// refer to a selected fid in either slot. The parameter list is passed along with the
			// text.
			foreach (global::System.Collections.Generic.KeyValuePair<string, IList<DataParameter>> fidsCondition in Document.Connection.BuildMultipleInConditionsEnumerable("{0}", DbDataType.Int64, selectedFids, "fid", "TB_UFID", "FID"))
			{
				StringBuilder whereBuilder = new StringBuilder();
				whereBuilder.AppendFormat(CultureInfo.InvariantCulture, fidsCondition.Key, "FID_FEATURE_1");
				whereBuilder.Append(" or ");
				whereBuilder.AppendFormat(CultureInfo.InvariantCulture, fidsCondition.Key, "FID_FEATURE_2");
				
				foreach (long fid in wwCover.GetFeatureIDs(whereBuilder.ToString(), fidsCondition.Value))
				{
					resultFids.Put(fid);
				}
			}
			
			long[] resultFidArr = new long[resultFids.Count];
			resultFids.CopyTo(resultFidArr, 0);

			// Covers linked in earlier runs are shown too, not only those changed now.
			FunctionOnFeatureHelper.OpenGenericDialog(Document, wwCover, resultFidArr);
		}

		/// <summary>
		/// Creates a cover at the geometry of each selected feature that no cover refers to yet. A
		/// feature with zero or several geometry rows for its fid_attr gets no cover. New covers
		/// link through FID_FEATURE_1. Afterwards, every cover that refers to the selection, new or
		/// old, opens in a generic dialog.
		/// </summary>
		private void CreateCoverFunction(Dialog dialog, string moduleName, bool allFeaturesInFilter)
		{
			if (!Dialog.Record.Available)
			{
				FunctionOnFeatureHelper.ShowNoRecordWarning(dialog.ApplicationObject, ModuleResources.ModuleName);
				return;
			}

			List<long> selectedFids = new List<long>();
			if (allFeaturesInFilter)
			{
				selectedFids.AddRange(Dialog.Record.Fids);
			}
			else
			{
				selectedFids.Add(Dialog.Record.Fid());
			}

			// Filtering twice removes fids found in slot 1 and then fids found in slot 2.
			IList<long> fidsToCreateCoverFor = FunctionOnFeatureHelper.SortOutFidsWithRelatedFeature(
				Document, "WW_COVER", "FID_FEATURE_1", selectedFids);

			fidsToCreateCoverFor = FunctionOnFeatureHelper.SortOutFidsWithRelatedFeature(
				Document, "WW_COVER", "FID_FEATURE_2", fidsToCreateCoverFor);

			UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(Dialog.FeatureClass);
			FeatureClass wwCover = Document.Connection.FeatureClasses["WW_COVER"];
			
			foreach (long featureFidAttr in fidsToCreateCoverFor)
			{
				// Geometry rows are found by the attribute fid of the selected feature.
				FeatureList fl = utilityFeatureClass.GeomFeatureClass.GetFeatures(true, "fid_attr = " + featureFidAttr.ToString());

				// Exactly one geometry row is required; otherwise the feature is skipped without a
				// message.
				if (fl.Count == 1)
				{
					Feature newCoverFeature = wwCover.CreateFeature();
					newCoverFeature.Geometry = fl[0].Geometry;
					newCoverFeature.Attributes["FID_FEATURE_1"].Value = featureFidAttr;
					wwCover.InsertFeature(ref newCoverFeature);
				}
			}

			Autodesk.Map.IM.Collections.Generic.HashSet<long> resultFids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance);
			foreach (global::System.Collections.Generic.KeyValuePair<string, IList<DataParameter>> fidsCondition in Document.Connection.BuildMultipleInConditionsEnumerable("{0}", DbDataType.Int64, selectedFids, "fid", "TB_UFID", "FID"))
			{
				StringBuilder whereBuilder = new StringBuilder();
				whereBuilder.AppendFormat(CultureInfo.InvariantCulture, fidsCondition.Key, "FID_FEATURE_1");
				whereBuilder.Append(" or ");
				whereBuilder.AppendFormat(CultureInfo.InvariantCulture, fidsCondition.Key, "FID_FEATURE_2");

				foreach (long fid in wwCover.GetFeatureIDs(whereBuilder.ToString(), fidsCondition.Value))
				{
					resultFids.Put(fid);
				}
			}
			long[] resultFidArr = new long[resultFids.Count];
			resultFids.CopyTo(resultFidArr, 0);

			FunctionOnFeatureHelper.OpenGenericDialog(Document, wwCover, resultFidArr);
		}

		/// <summary>
		/// Starts background interpolation of bottom elevations for the chosen sections. The
		/// progress bar runs InterpolateSectionHeight_Worker on the fid list and then raises
		/// Finished. The running flag is set just before the bar is shown, so repeated clicks are
		/// ignored until Finished clears it.
		/// </summary>
		private void InterpolateSectionHeightFunction(Dialog dialog, string moduleName, bool allFeaturesInFilter)
		{
			if (!Dialog.Record.Available)
			{
				FunctionOnFeatureHelper.ShowNoRecordWarning(dialog.ApplicationObject, ModuleResources.ModuleName);
				return;
			}

			List<long> selectedFids = new List<long>();
			if (allFeaturesInFilter)
			{
				selectedFids.AddRange(Dialog.Record.Fids);
			}
			else
			{
				selectedFids.Add(Dialog.Record.Fid());
			}

			ProgressBar<List<long>> progress = new ProgressBar<List<long>>(ProductInfo.CurrentlyRunning != Product.Web, InterpolateSectionHeight_Worker);
			progress.Finished += InterpolateSectionHeight_Finished;

			progress.Data = selectedFids;

			interpolateSectionHeightRunning = true;

			progress.ShowProgressBar(ModuleResources.ProgressTextInterpolateSectionHeights, true);
		}

		/// <summary>
		/// Interpolates one section per step. Cancellation is checked before each section, so a
		/// cancel stops after the current section and leaves the sections already done updated.
		/// </summary>
		private void InterpolateSectionHeight_Worker(IStatusDisplay statusDisplay, List<long> selectedFids)
		{
			using (Document.Map.InitiateDrawBurst(true))
			{
				statusDisplay.Maximum = selectedFids.Count;

				foreach (long fidAttr in selectedFids)
				{
					if (statusDisplay.IsCancelRequested())
					{
						return;
					}

					InterpolateSection(Document.Connection, fidAttr);

					statusDisplay.PerformStep();
				}
			}
		}

		/// <summary>
		/// Clears the running flag first, so a failed run does not block later runs. A
		/// job-modification error is shown as a message; any other exception is rethrown wrapped in
		/// BackgroundThreadException.
		/// </summary>
		private void InterpolateSectionHeight_Finished(object sender, ProgressBarEventArgs e)
		{
			interpolateSectionHeightRunning = false;

			if (e.Exception != null)
			{
				if (e.Exception is FeatureClassNotModifiableInJobException)
				{
					Application.MessageBox(e.Exception.Message, ModuleResources.ModuleName);
				}
				else
				{
					throw new BackgroundThreadException(e.Exception);
				}
			}
		}

		/// <summary>
		/// Point and line details allow several shapes per point and use no extra filter or
		/// empty-result warning.
		/// </summary>
		private void CreatePointDetailFunction(Dialog dialog, string moduleName, bool allFeaturesInFilter)
		{
			CreateDetailFunction(allFeaturesInFilter, "WW_POINT_DETAIL_POINT", true, null, null);
		}

		private void CreateLineDetailFunction(Dialog dialog, string moduleName, bool allFeaturesInFilter)
		{
			CreateDetailFunction(allFeaturesInFilter, "WW_POINT_DETAIL_LINE", true, null, null);
		}

		/// <summary>
		/// Polygon details allow one shape per point. A NOT EXISTS on FID_POINT, joined through the
		/// alias up, leaves out points that already have a polygon detail, and a warning appears if
		/// no point is left.
		/// </summary>
		private void CreatePolygonDetailFunction(Dialog dialog, string moduleName, bool allFeaturesInFilter)
		{
			string additionalWhereClause = string.Format(CultureInfo.CurrentCulture,
				" AND NOT EXISTS " +
				"  (SELECT 1" +
				"   FROM {0} d" +
				"   WHERE up.fid = d.{1})",
				"WW_POINT_DETAIL_POLYGON", "FID_POINT");

			CreateDetailFunction(allFeaturesInFilter, "WW_POINT_DETAIL_POLYGON", false, additionalWhereClause, ModuleResources.FunctionPointDetailPolygonExists);
		}

		/// <summary>
		/// Reads fid and fid_attr of the WW_POINT rows whose fid_attr is among the selected fids,
		/// plus any extra where text, then starts a map interaction to digitize details for them.
		/// It stops with a message when the map is not connected, and with the no-record warning
		/// when the dialog has no record.
		/// </summary>
		private void CreateDetailFunction(bool allFeaturesInFilter, string detailFClassName, bool digitizeMultiple, string additionalWhereClause, string warningTextWhenNoFeautresFound)
		{
			if (!Document.Map.IsConnected(false))
			{
				Application.MessageBox(ModuleResources.MsgBoxTextFunctionDoesntWorkInStandalone, ModuleResources.ModuleName);
				return;
			}

			if (!Dialog.Record.Available)
			{
				FunctionOnFeatureHelper.ShowNoRecordWarning(Dialog.ApplicationObject, ModuleResources.ModuleName);
				return;
			}

			List<long> selectedFids = new List<long>();
			if (allFeaturesInFilter)
			{
				selectedFids.AddRange(Dialog.Record.Fids);
			}
			else
			{
				selectedFids.Add(Dialog.Record.Fid());
			}

			// Null becomes empty so it can be appended to the SQL text as is.
			if (additionalWhereClause == null)
			{
				additionalWhereClause = "";
			}

			List<PointDetailData> pointDetailsData = new List<PointDetailData>();

			// The IN condition is built on up.fid_attr, in one or more parameterised parts. The
			// alias up must match the one in the select, and the polygon filter depends on it as
			// well.
			foreach (KeyValuePair<string, IList<DataParameter>> fidsCondition in Document.Connection.BuildMultipleInConditionsEnumerable("up.fid_attr", selectedFids, "fid", Document.Connection.FeatureClasses["WW_POINT"].Attributes["FID_ATTR"]))
			{
				string sqlSelectStatement = string.Format(CultureInfo.CurrentCulture,
					"SELECT fid, fid_attr FROM {0} up WHERE {1}{2}",
					"WW_POINT", fidsCondition.Key, additionalWhereClause);

				using (Command cmd = new Command(sqlSelectStatement, Document.Connection))
				{
					cmd.Parameters.AddRange(fidsCondition.Value);
					using (DataReader dataReader = cmd.ExecuteReader())
					{
						int posFidPoint = dataReader.GetOrdinal("fid");
						int posFidAttr = dataReader.GetOrdinal("fid_attr");

						while (dataReader.Read())
						{
							long fidPoint = dataReader.GetInt64(posFidPoint);
							long fidAttr = dataReader.GetInt64(posFidAttr);
							pointDetailsData.Add(new PointDetailData(fidPoint, fidAttr));
						}
					}
				}
			}

			// When nothing is found, a warning appears only if text was given: through a Windows
			// message box on the desktop, and through the application on the web.
			if (pointDetailsData.Count == 0)
			{
				if (!string.IsNullOrEmpty(warningTextWhenNoFeautresFound))
				{
					if (ProductInfo.CurrentlyRunning != Product.Web)
					{
						MessageBox.Show(warningTextWhenNoFeautresFound, ModuleResources.ModuleName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					else
					{
						Application.MessageBox(warningTextWhenNoFeautresFound, ModuleResources.ModuleName);
					}
				}
				return;
			}

			FeatureClass wwDetail = Document.Connection.FeatureClasses[detailFClassName];
			// Order matters: DigitizePointDetailsInteraction reads the class, the list and the
			// flag back by index 0, 1 and 2.
			object[] data = new object[] { wwDetail, pointDetailsData, digitizeMultiple };

			Application.Interaction(DigitizePointDetailsInteraction, data);
		}

		/// <summary>
		/// Walks the points one by one: it highlights each, asks the user to digitize a detail, and
		/// links the first new feature to the point through FID_POINT when the digitizer left that
		/// field empty. The last DigitizeFeatures argument is the negation of digitizeMultiple, so
		/// it is true only for polygons.
		/// </summary>
		private void DigitizePointDetailsInteraction(object sender, InteractionEventArgs e)
		{
			object[] data = (object[]) e.Data;
			FeatureClass wwDetailDigitize = (FeatureClass) data[0];
			List<PointDetailData> pointDetailsData = (List<PointDetailData>) data[1];
			bool digitizeMultiple = (bool) data[2];
			FeatureClass wwPoint = Document.Connection.FeatureClasses["WW_POINT"];

			foreach (PointDetailData pointDetailData in pointDetailsData)
			{
				Feature pointFeature = wwPoint.GetFeature(pointDetailData.FidPoint);
				Document.Map.HighlightFeatures(new FeatureList(pointFeature), HighlightModes.Highlight, true);

				FeatureList newDetailFeatures = Document.Map.DigitizeFeatures(
					wwDetailDigitize,
					wwDetailDigitize.Type,
					ModuleResources.DigitizePointDetailESC,
					null,
					!digitizeMultiple);

				// No new feature, for example when the user cancels, ends the whole sequence; the
				// remaining points get no detail.
				if (newDetailFeatures.Count == 0)
				{
					return;
				}

				// Only the first feature is linked, even when several were digitized.
				Feature newDetailCreated = newDetailFeatures[0];
				Attribute fidPointAttr = newDetailCreated.Attributes["FID_POINT"];
				if (fidPointAttr.IsDBNull)
				{
					fidPointAttr.Value = pointDetailData.FidPoint;
					wwDetailDigitize.UpdateFeature(ref newDetailCreated);
				}
			}
		}

		#endregion

		#region UI Functions

		/// <summary>
		/// Fills missing BOTTOM_ELEVATION values along a section by linear interpolation over
		/// length. The section's end heights come from INPUT_Z and OUTPUT_Z when both are set,
		/// otherwise from START_Z and END_Z. The segments are walked in order, and at each segment
		/// end point that already has an elevation, the points since the last known one are
		/// interpolated.
		/// </summary>
		internal static void InterpolateSection([NotNull]TBConnection connection, long sectionAttrFid)
		{
			if (connection == null) throw new ArgumentNullException("connection");

			FeatureClass wwSection = connection.FeatureClasses["WW_SECTION"];
			Feature sectionAttrFeature = wwSection.GetFeature(sectionAttrFid);

			Attribute inputBottomHeightAttr = sectionAttrFeature.Attributes["INPUT_Z"];
			Attribute outputBottomHeightAttr = sectionAttrFeature.Attributes["OUTPUT_Z"];
			Attribute startBottomHeightAttr = sectionAttrFeature.Attributes["START_Z"];
			Attribute endBottomHeightAttr = sectionAttrFeature.Attributes["END_Z"];
			// Returns only when neither pair of heights is complete.
			if (inputBottomHeightAttr.IsDBNull || outputBottomHeightAttr.IsDBNull)
			{
				if (startBottomHeightAttr.IsDBNull || endBottomHeightAttr.IsDBNull)
				{
					return;
				}
			}

			Section wwSectionAttr = new Section(sectionAttrFeature);
			ReadOnlyCollection<UtilityLine> sectionSegments = wwSectionAttr.UtilityLines;

			// The segments from startIndex to endIndex-1 are interpolated; each intermediate end
			// point found below narrows this range by one.
			int startIndex = 0;
			int endIndex = sectionSegments.Count;

			double? inputBottomElevation = null;
			double? outputBottomElevation = null;
			if (!startBottomHeightAttr.IsDBNull && !endBottomHeightAttr.IsDBNull)
			{
				inputBottomElevation = startBottomHeightAttr.ValueDouble;
				outputBottomElevation = endBottomHeightAttr.ValueDouble;
			}

			// INPUT_Z and OUTPUT_Z override START_Z and END_Z when both are set. They are also
			// written onto the start and end intermediate points, if these exist.
			if (!inputBottomHeightAttr.IsDBNull && !outputBottomHeightAttr.IsDBNull)
			{
				inputBottomElevation = inputBottomHeightAttr.ValueDouble;
				outputBottomElevation = outputBottomHeightAttr.ValueDouble;

				UtilityPoint startIntermediatePoint = wwSectionAttr.StartIntermediatePoint;
				if (startIntermediatePoint != null)
				{
					Feature startIntermediatePointAttr = startIntermediatePoint.AttrFeature;
					Attribute bottomHeightAttr = startIntermediatePointAttr.Attributes["BOTTOM_ELEVATION"];
					bottomHeightAttr.Value = inputBottomElevation;
					startIndex++;
					startIntermediatePointAttr.FeatureClass.UpdateFeature(ref startIntermediatePointAttr, false);
				}

				UtilityPoint endIntermediatePoint = wwSectionAttr.EndIntermediatePoint;
				if (endIntermediatePoint != null)
				{
					Feature endIntermediatePointAttr = endIntermediatePoint.AttrFeature;
					Attribute bottomHeightAttr = endIntermediatePointAttr.Attributes["BOTTOM_ELEVATION"];
					bottomHeightAttr.Value = outputBottomElevation;
					endIndex--;
					endIntermediatePointAttr.FeatureClass.UpdateFeature(ref endIntermediatePointAttr, false);
				}
			}

			if (inputBottomElevation == null || outputBottomElevation == null)
			{
				return;
			}

			// Example with three segments of length 10, 10 and 20, heights 100 and 96, and only
			// the last end point holding an elevation. At i=1 and i=2 only length is added. At i=3
			// the length reaches 40 and, since i is endIndex, 96 is used, so
			// InterpolateSegments(0, 3, 100, 96, 40) writes 99 and 98 to the first two end points.
			int startPos = startIndex;
			double startBottomElevation = inputBottomElevation.Value;
			double length = 0;
			for (int i = startIndex + 1; i <= endIndex; i++)
			{
				UtilityLine currentSegment = sectionSegments[i - 1];
				// A segment without geometry stops the walk; points after it keep their values.
				if (currentSegment.GeomFeature.Geometry == null) break;

				length += currentSegment.Line.Length;

				UtilityPoint endPoint = currentSegment.GetEndPoint();
				Feature endPointFeature = endPoint == null ? null : endPoint.AttrFeature;
				if (endPointFeature == null)
				{
					continue;
				}

				Attribute endPointBottomHeightAttr = endPointFeature.Attributes["BOTTOM_ELEVATION"];

				// Unknown elevations only add length. At the last index the section's end height
				// replaces the stored value, but that point must still hold a value for the final
				// stretch to be interpolated.
				if (!endPointBottomHeightAttr.IsDBNull)
				{
					double endBottomElevation;
					if (i < endIndex)
					{
						endBottomElevation = endPointBottomHeightAttr.ValueDouble;
					}
					else
					{
						endBottomElevation = outputBottomElevation.Value;
					}
					InterpolateSegments(sectionSegments, startPos, i, startBottomElevation, endBottomElevation, length);
					length = 0;
					// The known point becomes the start of the next stretch, and its length count
					// restarts at zero.
					startPos = i;
					startBottomElevation = endBottomElevation;
				}
			}
		}

		/// <summary>
		/// Writes elevations to the end points of segments startVertexNo to endVertexNo-1 whose
		/// BOTTOM_ELEVATION is empty. Elevation falls linearly from startBottomElevation by (start
		/// - end) / totalLength per unit of length. Points that already have a value are left alone
		/// but still count toward the running length.
		/// </summary>
		internal static void InterpolateSegments(ReadOnlyCollection<UtilityLine> sectionSegments, int startVertexNo, int endVertexNo, double startBottomElevation, double endBottomElevation, double totalLength)
		{
			double heightDiff = (startBottomElevation - endBottomElevation) / totalLength;
			double length = 0;

			for (int i = startVertexNo; i < endVertexNo; i++)
			{
				UtilityLine currentSegment = sectionSegments[i];
				length += currentSegment.Line.Length;

				UtilityPoint endPoint = currentSegment.GetEndPoint();
				Feature endPointFeature = endPoint == null ? null : endPoint.AttrFeature;
				if (endPointFeature == null)
				{
					continue;
				}

				Attribute endPointBottomHeightAttr = endPointFeature.Attributes["BOTTOM_ELEVATION"];

				if (endPointBottomHeightAttr.IsDBNull)
				{
					// Example: start 100, end 96 and total 40 give 0.1 per unit, so an end point
					// 10 units along gets 99.
					double bottomElevation = startBottomElevation - heightDiff*length;
					endPointBottomHeightAttr.Value = bottomElevation;
					endPointFeature.FeatureClass.UpdateFeature(ref endPointFeature, false, false);
				}
			}
		}

		#endregion

		#region Modulefunctions
		/// <summary>
		/// Builds a table-to-privileges map: Select and Update on WW_SECTION_OBSERVE, Insert and
		/// Select on WW_FITTING and WW_POINT. It passes the map with the current or filtered fids
		/// to InvokeFunctionOnFeature, which runs the connection-point worker; per-inspection
		/// errors are collected in a map keyed by fid.
		/// </summary>
		private static void CreateOrUpdateConnectionPointsFunction([NotNull] Autodesk.Map.IM.Forms.Dialog dialog, [NotNull] String moduleName, bool allFeaturesInFilter)
		{
			Dictionary<string, PrivilegeType[]> privilegeTypesPerTable = new Dictionary<string, PrivilegeType[]>();
			privilegeTypesPerTable.Add("WW_SECTION_OBSERVE", new[] {PrivilegeType.Select, PrivilegeType.Update});
			privilegeTypesPerTable.Add("WW_FITTING", new[] {PrivilegeType.Insert, PrivilegeType.Select});
			privilegeTypesPerTable.Add("WW_POINT", new[] {PrivilegeType.Insert, PrivilegeType.Select});

			if (!dialog.Record.Available)
			{
				FunctionOnFeatureHelper.ShowNoRecordWarning(dialog.ApplicationObject, moduleName);
				return;
			}

			List<long> selectedFids = new List<long>();

			if (allFeaturesInFilter)
			{
				selectedFids.AddRange(dialog.Record.Fids);
			}
			else
			{
				selectedFids.Add(dialog.Record.Fid());
			}

			FunctionOnFeatureData data = new FunctionOnFeatureData(dialog.FeatureClass, moduleName, selectedFids, new Dictionary<long, StringBuilder>(), dialog.Document, null);

			UtilityFunctionsOnFeature.InvokeFunctionOnFeature(data, ModuleResources.CreateCreationPointsProgress, privilegeTypesPerTable, CreateOrUpdateConnectionPointsWorkerMethod,
				UtilityFunctionsOnFeature.CreateProgress_Finished);
		}

		/// <summary>
		/// Recomputes observation geometries for the chosen sections or manholes. The map passed to
		/// InvokeFunctionOnFeature asks for Select and Update on the dialog's own class.
		/// </summary>
		private static void CreateOrUpdateObservationGeometriesFunction([NotNull] Autodesk.Map.IM.Forms.Dialog dialog, [NotNull] String moduleName, bool allFeaturesInFilter)
		{
			if (!dialog.Record.Available)
			{
				FunctionOnFeatureHelper.ShowNoRecordWarning(dialog.ApplicationObject, moduleName);
				return;
			}

			List<long> selectedFids = new List<long>();
			if (allFeaturesInFilter)
			{
				selectedFids.AddRange(dialog.Record.Fids);
			}
			else
			{
				selectedFids.Add(dialog.Record.Fid());
			}

			Dictionary<string, PrivilegeType[]> privilegeTypesPerTable = new Dictionary<string, PrivilegeType[]> {{dialog.FeatureClass.Name, new[] {PrivilegeType.Select, PrivilegeType.Update}}};

			// specificFeature is passed as null, so the worker uses each feature's active
			// inspection.
			FunctionOnFeatureData data = new FunctionOnFeatureData(dialog.FeatureClass, moduleName, selectedFids, new Dictionary<long, StringBuilder>(), dialog.Document, null);

			UtilityFunctionsOnFeature.InvokeFunctionOnFeature(data, ModuleResources.CreateObservationGeometryProgress, privilegeTypesPerTable, CreateOrUpdateObservationGeometriesWorkerMethod,
				UtilityFunctionsOnFeature.CalculationProgress_Finished);
		}

		/// <summary>
		/// Loads all chosen features at once and processes them in order. WW_SECTION is matched by
		/// exact, case-sensitive name here, unlike the property checks above; any other class is
		/// handled as a manhole item. An inspection whose geometry creation reports errors gets one
		/// errorFids entry holding a caption and the error lines.
		/// </summary>
		public static void CreateOrUpdateObservationGeometriesWorkerMethod([NotNull] IStatusDisplay status, [NotNull] FunctionOnFeatureData data)
		{
			FeatureList selectedFeatures = data.fc.GetFeatures(false, data.selectedFids);

			bool sectionTable = data.fc.Name == "WW_SECTION";

			Inspection inspection = null;
			ObservationGeometriesCreator observationGeometriesCreator = new ObservationGeometriesCreator(data.fc.Connection);
			status.Maximum = selectedFeatures.Count;
			foreach (Feature element in selectedFeatures)
			{
				Feature feature = element;
				inspection = null;

				if (sectionTable)
				{
					Section section = new Section(feature);
					// A given specificFeature is wrapped as the inspection; otherwise the
					// section's active inspection is used.
					inspection = (data.specificFeature != null) ? new SectionInspection(data.specificFeature) : section.GetActiveInspection();
				}
				else
				{
					Manhole manhole = (Manhole) UtilityFeatureItem.GetFeatureItemFromFeature(feature);
					if (manhole != null)
					{
						inspection = (data.specificFeature != null) ? new ManholeInspection(data.specificFeature) : manhole.GetActiveInspection();
					}
				}
				// Features without an inspection, or items that are not manholes, only advance the
				// progress.
				if (inspection != null)
				{
					observationGeometriesCreator.CreateGeometries(inspection);

					if (observationGeometriesCreator.ErrorsOccurred.Any())
					{
						StringBuilder sb = new StringBuilder();
						sb.AppendLine(string.Format(ModuleResources.CaptionOfInspection, inspection.NameNumber));
						foreach (string error in observationGeometriesCreator.ErrorsOccurred)
						{
							sb.AppendLine(error);
						}

						data.errorFids.Add(inspection.FID, sb);
					}
				}

				status.PerformStep();
			}
		}

		/// <summary>
		/// For each selected section with an active inspection, picks a classifier: the one from
		/// the inspection's contract if there is one, else the registry default. It then creates or
		/// updates connection points inside a transaction, using the tolerance and excluded
		/// function IDs from WasteWaterOptions.
		/// </summary>
		public static void CreateOrUpdateConnectionPointsWorkerMethod([NotNull] IStatusDisplay status, [NotNull] FunctionOnFeatureData data)
		{
			FeatureList selectedFeatures = data.fc.GetFeatures(false, data.selectedFids);
			status.Maximum = selectedFeatures.Count;

			TBConnection connection = data.fc.Connection;

			WasteWaterOptions options = new WasteWaterOptions(connection);
			double tolerance = options.ObservatioConnectionPointTolerance;
			List<long> excludedIDs = options.ExcludedFunctionIDs;

			foreach (Feature feature in selectedFeatures)
			{
				Section section = new Section(feature);
				SectionInspection inspection = section.GetActiveInspection();
				if (inspection != null)
				{
					// Every error recorded for this inspection starts with the inspection caption.
					StringBuilder errors = new StringBuilder(string.Format(ModuleResources.CaptionOfInspection,
						inspection.NameNumber));

					IClassifier classifier = null;

					if (inspection.InspectionCollection != null)
					{
						Contract contract = inspection.InspectionCollection.GetInspectionContract(inspection);
						if (contract != null)
						{
							classifier = contract.GetClassifierToUse();
						}
					}

					// If no default classifier is registered, the error is stored or appended for
					// this inspection and the method returns, so the remaining sections are not
					// processed.
					if (classifier == null)
					{
						try
						{
							classifier = ClassificationRegistry.GetDefaultClassifier(connection);
						}
						catch (RegistryException)
						{
							if (!data.errorFids.ContainsKey(inspection.FID))
							{
								data.errorFids.Add(inspection.FID, errors.AppendLine(ModuleResources.NoClassifierFound));
							}
							else
							{
								data.errorFids[inspection.FID] = data.errorFids[inspection.FID].AppendLine(ModuleResources.NoClassifierFound);
							}
							logger.WarnFormat(string.Format("No classifier found with inspection FID={0}", inspection.FID));
							return;
						}
						
					}

					// Each inspection gets its own transaction. An IndustryModelException rolls
					// back only that inspection and records its message, and the loop goes on with
					// the next section.
					using (Transaction transaction = connection.BeginTransaction())
					{
						try
						{
							inspection.CreateOrUpdateConnectionPoints(tolerance, excludedIDs, classifier);
							transaction.Commit();
						}
						catch (IndustryModelException ex)
						{
							transaction.Rollback();
							logger.Error("Error calculating Inspection: " + inspection.FID, ex);
							data.errorFids.Add(inspection.FID, errors.AppendLine(ex.Message));
						}
					}
				}

				status.PerformStep();
			}
		}
		#endregion
	}
}
