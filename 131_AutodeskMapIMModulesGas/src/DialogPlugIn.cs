/*
 * Adds gas-network actions to a feature dialog, as dialog buttons and as a functions submenu:
 * create maintenance or marker records, show input, output or connected pipe sections, connect
 * points to or remove a site, and link features to a supply or pressure zone. PreLoad builds the
 * three helper objects and only then registers the Load and InitMenu handlers, so both handlers
 * can rely on those helpers. Each action has a menu handler and a button handler that pass the
 * same function to FunctionOnFeatureHelper. The zone actions find gas point and line features
 * touching the zone polygon, write the zone's FID into their foreign key and open the changed
 * features.
 */
using System;
using System.Collections.Generic;
using System.Data;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using static Autodesk.Map.IM.Data.Spatial_Mask;
using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.UserControls.FunctionOnFeature;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Gas.Properties;

namespace Autodesk.Map.IM.Modules.Gas
{
    using Autodesk.Map.IM.Collections.Generic;
    using Autodesk.Map.IM.Data.DAL.Queries.Support;
    using Record = Autodesk.Map.IM.Data.DAL.Queries.Record;

    public class DialogPlugIn : Autodesk.Map.IM.Forms.DialogPlugIn
    {
        #region members
        /// <summary>
        /// Utility entity for the dialog's feature class; it is looked up in PreLoad and looked up
        /// again when the connection reloads its meta tables.
        /// </summary>
        private UtilityEntity utilityEntity = null;

        private GeneralFunctionsOnFeature generalFunctionsOnFeature = null;
        private SiteFunctionsOnFeature siteFunctionsOnFeature = null;
        private UtilityFunctionsOnFeature utilityFunctionsOnFeature = null;

        /// <summary>
        /// Parent submenu that the InitMenu handler fills with whichever function items apply to
        /// the dialog's feature class; it is attached to the dialog menu only if it ends up
        /// non-empty.
        /// </summary>
        public MenuItem menuItemFunctionMain = new MenuItem();
        public MenuItem menuItemFunctionCreateMaintenance = new MenuItem();
        public MenuItem menuItemFunctionCreateMarker = new MenuItem();

        public MenuItem menuItemFunctionShowInputPipes = new MenuItem();
        public MenuItem menuItemFunctionShowOutputPipes = new MenuItem();
        public MenuItem menuItemFunctionShowConnectedPipes = new MenuItem();

        public MenuItem menuItemFunctionConnectPointToSite = new MenuItem();
        public MenuItem menuItemFunctionRemoveSite = new MenuItem();

        /// <summary>
        /// Shared by the supply zone and pressure zone actions; a dialog's class name matches at
        /// most one of the two, so it gets only one Click handler.
        /// </summary>
        public MenuItem menuItemFunctionAssociateRelatedFeaturesToZone = new MenuItem();

        #endregion

        #region constructors
        public DialogPlugIn()
        {
            // Only PreLoad is hooked here; the remaining handlers are attached there, once the
            // dialog's feature class is known.
            this.PreLoad += new EventHandler(DialogPlugIn_PreLoad);
        }

        #endregion

        #region eventHandler

        private void DialogPlugIn_PreLoad(object sender, EventArgs e)
        {
            // Dialogs with no feature class return here, so no Load or InitMenu handler is
            // attached and they get no buttons or menu entries.
            if (Dialog.FeatureClass == null)
            {
                return;
            }

            utilityEntity = Document.Connection.Utilities[Dialog.FeatureClass];
            // The strings passed in are the table and attribute names of the gas model that the
            // site functions use.
            siteFunctionsOnFeature = new SiteFunctionsOnFeature(new SiteConstants("GA_SITE", "GA_SITE_POINT", "GA_SITE_LINE", "GA_SITE_POLYGON", "GA_POINT", "FID_SITE"));
            generalFunctionsOnFeature = new GeneralFunctionsOnFeature(new GeneralConstants("GA_MAINTENANCE", "FID_FEATURE", "GA_MARKER", "FID_FEATURE", "GA_POINT"));
            // Built from the utility entity found at this moment; a later refresh of the field in
            // Connection_MetaTablesLoaded does not rebuild this object.
            utilityFunctionsOnFeature = new UtilityFunctionsOnFeature(new UtilityConstants(utilityEntity));

            // Attached after the helpers exist, so the handlers never see them null.
            Document.Connection.MetaTablesLoaded += Connection_MetaTablesLoaded;
            Load += DialogPlugIn_Load;
            InitMenu += DialogPlugIn_InitMenu;
        }

        private void Connection_MetaTablesLoaded(object sender, EventArgs e)
        {
            // The entity is looked up again only if the first lookup in PreLoad returned one.
            if (utilityEntity != null)
            {
                utilityEntity = Document.Connection.Utilities[Dialog.FeatureClass];
            }
        }

        /// <summary>
        /// Adds a dialog button for each action that applies to the current feature class, with the
        /// same tests the InitMenu handler uses for menu items.
        /// </summary>
        private void DialogPlugIn_Load(object sender, EventArgs e)
        {
            if (generalFunctionsOnFeature.IsRelatedToMaintenance(Dialog))
            {
                FunctionOnFeatureHelper.AddButtonControl(Dialog, "$CreateMaintenance", Resources.DialogButtonCreateMaintenance, this.DialogButtonCreateMaintenance_Click, true);
            }
            if (generalFunctionsOnFeature.IsRelatedToMarker(Dialog))
            {
                FunctionOnFeatureHelper.AddButtonControl(Dialog, "$CreateMarker", Resources.DialogButtonCreateMarker, this.DialogButtonCreateMarker_Click, true);
            }
            // Points with utility attributes get three buttons: input, output and connected
            // sections.
            if (utilityFunctionsOnFeature.IsUtilityPointAttribute(Dialog))
            {
                FunctionOnFeatureHelper.AddButtonControl(Dialog, "$ShowInputSections", Resources.DialogButtonShowInputPipes, this.DialogButtonShowInputPipes_Click, true);
                FunctionOnFeatureHelper.AddButtonControl(Dialog, "$ShowOutputSections", Resources.DialogButtonShowOutputPipes, this.DialogButtonShowOutputPipes_Click, true);
                FunctionOnFeatureHelper.AddButtonControl(Dialog, "$ShowConnectedSections", Resources.DialogButtonShowConnectedPipes, this.DialogButtonShowConnectedPipes_Click, true);
            }
            if (siteFunctionsOnFeature.IsSite(Dialog))
            {
                FunctionOnFeatureHelper.AddButtonControl(Dialog, "$ConnectPointToSite", Resources.DialogButtonConnectPointToSite, this.DialogButtonConnectPointToSite_Click, true);
                FunctionOnFeatureHelper.AddButtonControl(Dialog, "$RemoveSite", Resources.DialogButtonRemoveSite, this.DialogButtonRemoveSite_Click, true);
            }
            // Both zone classes use the control name "$AssociateRelatedFeatures", but because the
            // two name tests exclude each other, at most one such button is added.
            if (Dialog.FeatureClass.Name == "GA_SUPPLYZONE")
            {
                FunctionOnFeatureHelper.AddButtonControl(Dialog, "$AssociateRelatedFeatures", Resources.DialogButtonAssociateFeaturesToTheZone, this.DialogButtonAssociateRelatedFeaturesToSupplyZone_Click, true);
            }
            if (Dialog.FeatureClass.Name == "GA_PRESSUREZONE")
            {
                FunctionOnFeatureHelper.AddButtonControl(Dialog, "$AssociateRelatedFeatures", Resources.DialogButtonAssociateFeaturesToTheZone, this.DialogButtonAssociateRelatedFeaturesToPressureZone_Click, true);
            }
        }

        /// <summary>
        /// Builds the functions submenu; each applicable item is added to menuItemFunctionMain and
        /// has its Click handler attached.
        /// </summary>
        private void DialogPlugIn_InitMenu(object sender, MenuEventArgs e)
        {
            if (generalFunctionsOnFeature.IsRelatedToMaintenance(Dialog))
            {
                menuItemFunctionMain.MenuItems.Add(menuItemFunctionCreateMaintenance, Resources.MenuItemFunctionCreateMaintenance);
                menuItemFunctionCreateMaintenance.Click += MenuItemFunctionCreateMaintenance_Click;
            }
            if (generalFunctionsOnFeature.IsRelatedToMarker(Dialog))
            {
                menuItemFunctionMain.MenuItems.Add(menuItemFunctionCreateMarker, Resources.MenuItemFunctionCreateMarker);
                menuItemFunctionCreateMarker.Click += MenuItemFunctionCreateMarker_Click;
            }

            if (utilityFunctionsOnFeature.IsUtilityPointAttribute(Dialog))
            {
                menuItemFunctionMain.MenuItems.Add(menuItemFunctionShowInputPipes, Resources.MenuItemFunctionShowInputPipes);
                menuItemFunctionShowInputPipes.Click += this.MenuItemFunctionShowInputPipes_Click;

                menuItemFunctionMain.MenuItems.Add(menuItemFunctionShowOutputPipes, Resources.MenuItemFunctionShowOutputPipes);
                menuItemFunctionShowOutputPipes.Click += this.MenuItemFunctionShowOutputPipes_Click;

                menuItemFunctionMain.MenuItems.Add(menuItemFunctionShowConnectedPipes, Resources.MenuItemFunctionShowConnectedPipes);
                menuItemFunctionShowConnectedPipes.Click += this.MenuItemFunctionShowConnectedPipes_Click;
            }

            if (siteFunctionsOnFeature.IsSite(Dialog))
            {
                menuItemFunctionConnectPointToSite.Click += MenuItemFunctionConnectPointToSite_Click;
                menuItemFunctionMain.MenuItems.Add(menuItemFunctionConnectPointToSite, Resources.MenuItemFunctionConnectPointToSite);

                menuItemFunctionRemoveSite.Click += MenuItemFunctionRemoveSite_Click;
                menuItemFunctionMain.MenuItems.Add(menuItemFunctionRemoveSite, Resources.MenuItemFunctionRemoveSite);
            }

            if (Dialog.FeatureClass.Name == "GA_PRESSUREZONE")
            {
                menuItemFunctionAssociateRelatedFeaturesToZone.Click += MenuItemFunctionAssociateRelatedFeaturesToPressureZone_Click;
                menuItemFunctionMain.MenuItems.Add(menuItemFunctionAssociateRelatedFeaturesToZone, Resources.MenuItemAssociateFeaturesToTheZone);
            }
            if (Dialog.FeatureClass.Name == "GA_SUPPLYZONE")
            {
                menuItemFunctionAssociateRelatedFeaturesToZone.Click += MenuItemFunctionAssociateRelatedFeaturesToSupplyZone_Click;
                menuItemFunctionMain.MenuItems.Add(menuItemFunctionAssociateRelatedFeaturesToZone, Resources.MenuItemAssociateFeaturesToTheZone);
            }
            // An empty submenu is not shown. For a class that matches no test the count stays 0
            // and the dialog menu is left as it is.
            if (menuItemFunctionMain.MenuItems.Count > 0)
            {
                e.Menu.MenuItems.Add(menuItemFunctionMain, Resources.MenuItemFunctionMain);
            }
        }

        /// <summary>
        /// Menu handlers pass the help topic to ShowFormAffectedFeaturesChooserIfNecessary, which
        /// decides whether to let the user pick the affected features before running the function.
        /// </summary>
        private void MenuItemFunctionCreateMaintenance_Click(object sender, MenuItemClickEventArgs e)
        {
            FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, Resources.ModuleName, Resources.help_FormAffectedFeaturesChooser, generalFunctionsOnFeature.CreateMaintenanceFunction);
        }
        /// <summary>
        /// The maintenance and marker buttons use the same chooser call as their menu items, while
        /// the other buttons below go through InvokeFunctionOnFeatureMethodOnButtonClick.
        /// </summary>
        private void DialogButtonCreateMaintenance_Click(object sender, EventArgs e)
        {
            FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, Resources.ModuleName, Resources.help_FormAffectedFeaturesChooser, generalFunctionsOnFeature.CreateMaintenanceFunction);
        }

        private void MenuItemFunctionCreateMarker_Click(object sender, MenuItemClickEventArgs e)
        {
            FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, Resources.ModuleName, Resources.help_FormAffectedFeaturesChooser, generalFunctionsOnFeature.CreateMarkerFunction);
        }
        private void DialogButtonCreateMarker_Click(object sender, EventArgs e)
        {
            FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, Resources.ModuleName, Resources.help_FormAffectedFeaturesChooser, generalFunctionsOnFeature.CreateMarkerFunction);
        }

        private void MenuItemFunctionShowInputPipes_Click(object sender, MenuItemClickEventArgs e)
        {
            FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, Resources.ModuleName, Resources.help_FormAffectedFeaturesChooser, this.utilityFunctionsOnFeature.ShowInputSectionsFunction);
        }
        /// <summary>
        /// Button handlers pass no help topic; they hand the same section function to the helper's
        /// button path.
        /// </summary>
        private void DialogButtonShowInputPipes_Click(object sender, EventArgs e)
        {
            FunctionOnFeatureHelper.InvokeFunctionOnFeatureMethodOnButtonClick(Dialog, Resources.ModuleName, this.utilityFunctionsOnFeature.ShowInputSectionsFunction);
        }

        private void MenuItemFunctionShowOutputPipes_Click(object sender, MenuItemClickEventArgs e)
        {
            FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, Resources.ModuleName, Resources.help_FormAffectedFeaturesChooser, this.utilityFunctionsOnFeature.ShowOutputSectionsFunction);
        }
        private void DialogButtonShowOutputPipes_Click(object sender, EventArgs e)
        {
            FunctionOnFeatureHelper.InvokeFunctionOnFeatureMethodOnButtonClick(Dialog, Resources.ModuleName, this.utilityFunctionsOnFeature.ShowOutputSectionsFunction);
        }

        private void MenuItemFunctionShowConnectedPipes_Click(object sender, MenuItemClickEventArgs e)
        {
            FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, Resources.ModuleName, Resources.help_FormAffectedFeaturesChooser, this.utilityFunctionsOnFeature.ShowConnectedSectionsFunction);
        }
        private void DialogButtonShowConnectedPipes_Click(object sender, EventArgs e)
        {
            FunctionOnFeatureHelper.InvokeFunctionOnFeatureMethodOnButtonClick(Dialog, Resources.ModuleName, this.utilityFunctionsOnFeature.ShowConnectedSectionsFunction);
        }


        private void MenuItemFunctionConnectPointToSite_Click(object sender, MenuItemClickEventArgs e)
        {
            FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, Resources.ModuleName, Resources.help_FormAffectedFeaturesChooser, this.siteFunctionsOnFeature.ConnectPointToSiteFunction);
        }
        private void DialogButtonConnectPointToSite_Click(object sender, EventArgs e)
        {
            FunctionOnFeatureHelper.InvokeFunctionOnFeatureMethodOnButtonClick(Dialog, Resources.ModuleName, this.siteFunctionsOnFeature.ConnectPointToSiteFunction);
        }

        private void MenuItemFunctionRemoveSite_Click(object sender, MenuItemClickEventArgs e)
        {
            FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, Resources.ModuleName, Resources.help_FormAffectedFeaturesChooser, this.siteFunctionsOnFeature.RemoveSiteFunction);
        }
        private void DialogButtonRemoveSite_Click(object sender, EventArgs e)
        {
            FunctionOnFeatureHelper.InvokeFunctionOnFeatureMethodOnButtonClick(Dialog, Resources.ModuleName, this.siteFunctionsOnFeature.RemoveSiteFunction);
        }

        /// <summary>
        /// Both supply zone handlers run AssociateSupplyZoneToUtilityFeature; only the helper call
        /// differs.
        /// </summary>
        private void MenuItemFunctionAssociateRelatedFeaturesToSupplyZone_Click(object sender, MenuItemClickEventArgs e)
        {
            FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, Resources.ModuleName,
                Resources.help_FormAffectedFeaturesChooser, AssociateSupplyZoneToUtilityFeature);
        }

        private void DialogButtonAssociateRelatedFeaturesToSupplyZone_Click(object sender, EventArgs e)
        {
            FunctionOnFeatureHelper.InvokeFunctionOnFeatureMethodOnButtonClick(Dialog, Resources.ModuleName,
                AssociateSupplyZoneToUtilityFeature);
        }

        /// <summary>
        /// Both pressure zone handlers run AssociatePressureZoneToUtilityFeature.
        /// </summary>
        private void MenuItemFunctionAssociateRelatedFeaturesToPressureZone_Click(object sender, MenuItemClickEventArgs e)
        {
            FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(Dialog, Resources.ModuleName,
                Resources.help_FormAffectedFeaturesChooser, AssociatePressureZoneToUtilityFeature);
        }

        private void DialogButtonAssociateRelatedFeaturesToPressureZone_Click(object sender, EventArgs e)
        {
            FunctionOnFeatureHelper.InvokeFunctionOnFeatureMethodOnButtonClick(Dialog, Resources.ModuleName,
                AssociatePressureZoneToUtilityFeature);
        }
        /// <summary>
        /// Supply zones link only line features (findPointFeatures is false) through the
        /// FID_SUPPLYZONE attribute.
        /// </summary>
        public void AssociateSupplyZoneToUtilityFeature(Autodesk.Map.IM.Forms.Dialog dialog,
            string moduleName,
            bool allFeaturesInFilter)
        {
            AssociateZoneToUtilityFeatures(dialog, moduleName, allFeaturesInFilter, false, true,
                "FID_SUPPLYZONE");
        }
        /// <summary>
        /// Pressure zones link both point and line features through the FID_PRESSUREZONE attribute.
        /// </summary>
        public void AssociatePressureZoneToUtilityFeature(Autodesk.Map.IM.Forms.Dialog dialog,
            string moduleName,
            bool allFeaturesInFilter)
        {
            AssociateZoneToUtilityFeatures(dialog, moduleName, allFeaturesInFilter, true, true,
                "FID_PRESSUREZONE");
        }
        /// <summary>
        /// For each selected zone polygon, finds the point and/or line features that touch it and
        /// write its FID into fkAttribute. For example, if pressure zone 7 touches three gas points
        /// and two gas lines and all five have FID_PRESSUREZONE, all five get the value 7 and are
        /// saved and recorded. Features whose class lacks the attribute are left unchanged and are
        /// not recorded. A feature touching two selected zones gets the FID of whichever zone is
        /// processed later.
        /// </summary>
        public void AssociateZoneToUtilityFeatures(Autodesk.Map.IM.Forms.Dialog dialog,
            string moduleName,
            bool allFeaturesInFilter,
            bool findPointFeatures,
            bool findLineStringFeatures,
            string fkAttribute)
        {
            // With no current record there is no polygon to work from, so a warning is shown and
            // nothing is changed.
            if (!dialog.Record.Available)
            {
                FunctionOnFeatureHelper.ShowNoRecordWarning(dialog.ApplicationObject, moduleName);
                return;
            }

            List<long> polygonFids = new List<long>();
            // True processes every FID in the record's current filter. False processes only the
            // current record's FID.
            if (allFeaturesInFilter)
            {
                polygonFids.AddRange(dialog.Record.Fids);
            }
            else
            {
                polygonFids.Add(dialog.Record.Fid());
            }

            // Collects the changed FIDs by feature class, so they can be turned into the class and
            // FID list that Document.OpenDialog accepts.
            MultiHashMap<FeatureClass, long, List<long>> modifiedFeatures =
                new MultiHashMap<FeatureClass, long, List<long>>(
                    ContainerManipulators.ListManipulator<long>.Instance);

            foreach (long polygonfid in polygonFids)
            {
                if (findPointFeatures)
                {
                    // The polygon class is taken from the plug-in's own dialog, not from the
                    // dialog parameter; the FIDs come from the parameter's record.
                    IEnumerable<Feature> pointFeatures = GetFeaturesByPolygon(base.Dialog.FeatureClass,
                        polygonfid, "GA_POINT");
                    foreach (Feature feature in pointFeatures)
                    {
                        if (feature.Attributes.Contains(fkAttribute))
                        {
                            feature.Attributes[fkAttribute].Value = polygonfid;
                            // A foreach iteration variable cannot be passed by ref in C#, so a
                            // local copy is passed to UpdateFeature.
                            Feature feature2 = feature;
                            feature.FeatureClass.UpdateFeature(ref feature2);
                            // Recorded only after the update, so the map lists just the features
                            // that were written.
                            modifiedFeatures.PutValue(feature.FeatureClass, feature.FID);
                        }
                    }
                }

                if (findLineStringFeatures)
                {
                    IEnumerable<Feature> lineStringFeatures = GetFeaturesByPolygon(base.Dialog.FeatureClass,
                        polygonfid, "GA_LINE");
                    foreach (Feature feature in lineStringFeatures)
                    {
                        if (feature.Attributes.Contains(fkAttribute))
                        {
                            feature.Attributes[fkAttribute].Value = polygonfid;
                            Feature feature2 = feature;
                            feature.FeatureClass.UpdateFeature(ref feature2);
                            modifiedFeatures.PutValue(feature.FeatureClass, feature.FID);
                        }
                    }
                }
            
                // Runs inside the polygon loop, so a dialog is opened once per polygon, each time
                // with every feature collected so far, including those from earlier polygons.
                Document.OpenDialog(modifiedFeatures.ToFcFidList());
            }
        }

        /// <summary>
        /// Returns the features of the named gas geometry class whose geometry interacts with the
        /// given polygon, loaded from the concrete feature class named in each row. Throws
        /// ArgumentException for an unknown class name. Returns an empty array when the polygon or
        /// its geometry is missing.
        /// </summary>
        [NotNull]
        private IEnumerable<Feature> GetFeaturesByPolygon([NotNull] FeatureClass polygonFC,
            long polygonFid, [NotNull] string utilityGeomFCName)
        {
            FeatureClass utilityGeomFc = this.Document.Connection.FeatureClasses[utilityGeomFCName];
            if (utilityGeomFc == null)
            {
                throw new ArgumentException("Must be a valid name of a feature class", "utilityGeomFCName");
            }

            // The polygon feature is loaded only to get its geometry for the spatial test.
            Feature polygon = polygonFC.GetFeature(polygonFid, true, true);

            if (polygon == null || polygon.Geometry == null)
            {
                return new Feature[0];
            }

            // Each feature class maps to a hash set of FIDs, so a FID reported more than once for
            // the same class is kept only once.
            MultiHashMap<FeatureClass, long, HashSet<long>> utilityFids =
                new MultiHashMap<FeatureClass, long, HashSet<long>>(
                    EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance,
                    ContainerManipulators.HashSetManipulator<long>.Instance);
            // Two-dimensional connections run a direct AnyInteract query. Every other dimension
            // goes through the spatial query service below.
            if (Document.Connection.DefaultDimension == 2)
            {
                QField geom = new QField(utilityGeomFc.Attributes.Geometry);
                Condition where = Condition.AnyInteract(geom, polygon.Geometry);
                // Selects only the class ID and FID columns, which are read below as column 0 and
                // column 1.
                SelectFromWhereQuery select = new Query()
                    .Select(new QField(utilityGeomFc.Attributes.Get("F_CLASS_ID_ATTR")),
                            new QField(utilityGeomFc.Attributes.Get("FID_ATTR")))
                    .From(new QTable(utilityGeomFc))
                    .Where(where);
                foreach (Record record in select.Execute(Document.Connection))
                {
                    // The class ID in column 0 picks the concrete feature class. Rows whose ID
                    // matches no known class are skipped.
                    FeatureClass fc = this.Document.Connection.FeatureClasses[record.GetInt64(0).Value];
                    if (fc != null)
                    {
                        utilityFids.PutValue(fc, record.GetInt64(1).Value);
                    }
                }
            }
            else
            {
                ISpatialQueryService spatialQueryService =
                    this.Application.Services.GetService(typeof (ISpatialQueryService)) as ISpatialQueryService;
                // Uses the same any-interact mask as the query branch, so both paths test for any
                // spatial interaction.
                Struct parameterStruct = new Struct {AnyInteract = true};
                SdoRelateParameter relateParameter = new SdoRelateParameter(parameterStruct, double.NaN,
                                                                            double.NaN, "window");

                // This call is given the utility geometry class and the whole polygon feature
                // class, not the single polygon fetched above.
                FeatureList utilityFeatures =
                    spatialQueryService.GetFeatures(Document.Connection.FeatureClasses.Get(utilityGeomFCName), polygonFC, relateParameter);
                foreach (Feature feature in utilityFeatures)
                {
                    // Resolves each result's concrete class from its class ID attribute and skips
                    // IDs with no matching class, as the query branch does.
                    FeatureClass fc = Document.Connection.FeatureClasses[feature.Attributes.Get("F_CLASS_ID_ATTR").ValueLong];
                    if (fc != null)
                    {
                        utilityFids.PutValue(fc, feature.Attributes.Get("FID_ATTR").ValueLong);
                    }
                }
            }

            List<Feature> result = new List<Feature>();
            // Each entry holds one feature class and the FIDs found for it, so every class is
            // loaded with a single GetFeatures call.
            foreach (KeyValuePair<FeatureClass, ICollection<long>> entry in utilityFids)
            {
                result.AddRange(entry.Key.GetFeatures(false, entry.Value));
            }

            // Features come out grouped by class, in the map's iteration order; an empty list
            // means nothing touched the polygon.
            return result;
        }
        #endregion
    }
}
