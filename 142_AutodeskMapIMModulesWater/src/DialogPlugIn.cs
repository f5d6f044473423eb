/*
 * Extends the water module's feature dialog so that supply-zone and pressure-zone records get a
 * button and a menu entry that write the zone's FID into network features inside the zone polygon.
 * PreLoad, when the dialog has a feature class, fetches its utility entity and hooks Load,
 * InitMenu and the meta-table reload. Both routes end in AssociateZoneToUtilityFeatures, which
 * collects zone FIDs, finds intersecting features through GetFeaturesByPolygon, sets their foreign
 * key and opens a dialog listing the changes. Supply zones update only line features; pressure
 * zones update points and lines.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.SpatialQueryService;
using static Autodesk.Map.IM.Data.Spatial_Mask;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.UserControls.FunctionOnFeature;
using Autodesk.Map.IM.Modules.Water.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Water
{
    public class DialogPlugIn : Autodesk.Map.IM.Forms.DialogPlugIn
    {
        #region attributes

        /// <summary>
        /// Utility entity of the dialog's feature class; it is set in PreLoad and fetched again
        /// after a meta-table reload.
        /// </summary>
        private UtilityEntity utilityEntity;

        /// <summary>
        /// Created together with the plug-in; there is one instance of each, so every InitMenu call
        /// adds to the same submenu.
        /// </summary>
        public Autodesk.Map.IM.Forms.MenuItem menuItemFunctionMain = new Autodesk.Map.IM.Forms.MenuItem();
        public Autodesk.Map.IM.Forms.MenuItem menuItemFunctionAssociateRelatedFeaturesToZone = new Autodesk.Map.IM.Forms.MenuItem();
        #endregion attributes

        /// <summary>
        /// Default constructor
        /// </summary>
        public DialogPlugIn()
        {
            // Only PreLoad is hooked here; the other handlers depend on Dialog.FeatureClass and
            // are attached in PreLoad, once it is known.
            PreLoad += DialogPlugIn_PreLoad;
        }

        /// <summary>
        /// Is executed on the PreLoad-Event.
        /// </summary>
        private void DialogPlugIn_PreLoad(object sender, EventArgs e)
        {
            // Dialogs without a feature class get no further handlers, which is why Load and
            // InitMenu can read Dialog.FeatureClass.Name without a null check.
            if (Dialog.FeatureClass == null) 
                return;
            
            utilityEntity = Document.Connection.Utilities[Dialog.FeatureClass];
            Document.Connection.MetaTablesLoaded += Connection_MetaTablesLoaded;
            Load += DialogPlugIn_Load;
            InitMenu += DialogPlugIn_InitMenu;
		}

        private void Connection_MetaTablesLoaded(object sender, EventArgs e)
        {
            // The entity is fetched again only if the earlier lookup found one; a null result from
            // PreLoad stays null across reloads.
            if (utilityEntity != null)
            {
                utilityEntity = Document.Connection.Utilities[Dialog.FeatureClass];
            }
        }

        /// <summary>
        /// Adds buttons to the dialog if FeatureClass is supplyzone or pressurezone.
        /// </summary>
        private void DialogPlugIn_Load(object sender, EventArgs e)
        {
            // The two checks compare against different class names, so at most one button is
            // added. Both buttons use the same control name and caption and differ only in their
            // click handler.
            if (Dialog.FeatureClass.Name == Constants.SupplyZoneFClassName)
            {
                FunctionOnFeatureHelper.AddButtonControl(Dialog,
                    "$AssociateRelatedFeatures",
                    Resources.DialogButtonAssociateFeaturesToTheZone,
                    DialogButtonAssociateRelatedFeaturesToSupplyZone_Click,
                    true);
            }
            if (Dialog.FeatureClass.Name == Constants.PressureZoneFClassName)
            {
                FunctionOnFeatureHelper.AddButtonControl(Dialog,
                    "$AssociateRelatedFeatures",
                    Resources.DialogButtonAssociateFeaturesToTheZone,
                    DialogButtonAssociateRelatedFeaturesToPressureZone_Click,
                    true);
            }
        }

        /// <summary>
        /// Adds menu if FeatureClass is supplyzone or pressurezone.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DialogPlugIn_InitMenu(object sender, MenuEventArgs e)
        {
            // Both branches reuse the single submenu item and attach a handler to its Click event;
            // for any other class nothing is added.
            if (Dialog.FeatureClass.Name == Constants.PressureZoneFClassName)
            {
                menuItemFunctionAssociateRelatedFeaturesToZone.Click +=
                    MenuItemFunctionAssociateRelatedFeaturesToPressureZone_Click;
                menuItemFunctionMain.MenuItems.Add(
                    menuItemFunctionAssociateRelatedFeaturesToZone,
                    Resources.MenuItemAssociateFeaturesToTheZone);
            }

            if (Dialog.FeatureClass.Name == Constants.SupplyZoneFClassName)
            {
                menuItemFunctionAssociateRelatedFeaturesToZone.Click +=
                    MenuItemFunctionAssociateRelatedFeaturesToSupplyZone_Click;
                menuItemFunctionMain.MenuItems.Add(
                    menuItemFunctionAssociateRelatedFeaturesToZone,
                    Resources.MenuItemAssociateFeaturesToTheZone);
            }

            // The main entry is added to the context menu only when one of the zone branches put a
            // child into it, so a pipe dialog, for example, gets no extra menu.
            if (menuItemFunctionMain.MenuItems.Count > 0)
            {
                e.Menu.MenuItems.Add(menuItemFunctionMain, Resources.MenuItemFunctionMain);
            }
        }

        #region Context Menue Functions
        #region Associate Related Features To Supply Zone

        private void MenuItemFunctionAssociateRelatedFeaturesToSupplyZone_Click(object sender, MenuItemClickEventArgs e)
        {

            // On the menu route, the association method is handed to the helper together with the
            // chooser's help resource; the button route below passes no help resource.
            FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(
                Dialog,
                Resources.ModuleName,
                Resources.help_FormAffectedFeaturesChooser,
                AssociateSupplyZoneToUtilityFeature);
        }

        private void DialogButtonAssociateRelatedFeaturesToSupplyZone_Click(object sender, EventArgs e)
        {
            FunctionOnFeatureHelper.InvokeFunctionOnFeatureMethodOnButtonClick(
                Dialog,
                Resources.ModuleName,
                AssociateSupplyZoneToUtilityFeature);
        }
        #endregion

        #region Associate Related Features To Pressure Zone

        private void MenuItemFunctionAssociateRelatedFeaturesToPressureZone_Click(object sender, MenuItemClickEventArgs e)
        {
            FunctionOnFeatureHelper.ShowFormAffectedFeaturesChooserIfNecessary(
                Dialog,
                Resources.ModuleName,
                Resources.help_FormAffectedFeaturesChooser,
                AssociatePressureZoneToUtilityFeature);
        }

        private void DialogButtonAssociateRelatedFeaturesToPressureZone_Click(object sender, EventArgs e)
        {
            FunctionOnFeatureHelper.InvokeFunctionOnFeatureMethodOnButtonClick(
                Dialog,
                Resources.ModuleName,
                AssociatePressureZoneToUtilityFeature);
        }
        #endregion
        #endregion

        #region Methods

        public void AssociateSupplyZoneToUtilityFeature(Autodesk.Map.IM.Forms.Dialog dialog, string moduleName, bool allFeaturesInFilter)
        {
            // Supply zones: points are not searched, lines are searched, and the foreign key is
            // FID_SUPPLYZONE.
            AssociateZoneToUtilityFeatures(dialog, moduleName, allFeaturesInFilter, false, true, Constants.AttrNameToSupplyZone);
        }

        public void AssociatePressureZoneToUtilityFeature(Autodesk.Map.IM.Forms.Dialog dialog, string moduleName, bool allFeaturesInFilter)
        {
            // Pressure zones: both points and lines are searched, and the foreign key is
            // FID_PRESSUREZONE.
            AssociateZoneToUtilityFeatures(dialog, moduleName, allFeaturesInFilter, true, true, Constants.AttrNameToPressureZone);
        }

        /// <summary>
        /// Shared by both zone kinds. allFeaturesInFilter decides whether only the current zone or
        /// every zone in the dialog's filter is processed.
        /// </summary>
        public void AssociateZoneToUtilityFeatures(Autodesk.Map.IM.Forms.Dialog dialog, string moduleName, bool allFeaturesInFilter, bool findPointFeatures, bool findLineStringFeatures, string fkAttribute)
        {
            // Without a current record there is no zone FID to write, so the user is warned and
            // nothing changes.
            if (!dialog.Record.Available)
            {
                FunctionOnFeatureHelper.ShowNoRecordWarning(dialog.ApplicationObject, moduleName);
                return;
            }

            List<long> fidList = new List<long>();
            // For example, a filter of three zones yields three FIDs; otherwise only the current
            // record's FID is used.
            if (allFeaturesInFilter)
            {
                fidList.AddRange(dialog.Record.Fids);
            }
            else
            {
                fidList.Add(dialog.Record.Fid());
            }
            // Collects updated FIDs per feature class in lists, which keep insertion order and any
            // repeats.
            MultiHashMap<FeatureClass, long, List<long>> map = new MultiHashMap<FeatureClass, long, List<long>>(Autodesk.Map.IM.Collections.Generic.ContainerManipulators.ListManipulator<long>.Instance);
            foreach (long fid in fidList)
            {
                if (findPointFeatures)
                {
                    IEnumerable<Feature> features = GetFeaturesByPolygon(dialog.FeatureClass, fid, Autodesk.Map.IM.Modules.Water.Constants.NetworkPointFClassName);
                    foreach (Feature feature in features)
                    {
                        // Features whose class lacks the foreign-key attribute are skipped and are
                        // not reported.
                        if (feature.Attributes.Contains(fkAttribute))
                        {
                            feature.Attributes[fkAttribute].Value = fid;
                            // UpdateFeature takes its argument by ref, and a foreach iteration
                            // variable cannot be passed by ref, so the reference is copied into a
                            // local first.
                            Feature updefedFeat = feature;
                            feature.FeatureClass.UpdateFeature(ref updefedFeat);
                            map.PutValue(feature.FeatureClass, feature.FID);
                        }
                    }
                }
                if (findLineStringFeatures)
                {
                    IEnumerable<Feature> features =
                     GetFeaturesByPolygon(dialog.FeatureClass, fid, Autodesk.Map.IM.Modules.Water.Constants.NetworkLineFClassName);
                    foreach (Feature feature in features)
                    {
                        if (feature.Attributes.Contains(fkAttribute))
                        {
                            feature.Attributes[fkAttribute].Value = fid;
                            Feature updefedFeat = feature;
                            feature.FeatureClass.UpdateFeature(ref updefedFeat);
                            map.PutValue(feature.FeatureClass, feature.FID);
                        }
                    }

                }

                // Runs once per zone FID, each time with everything collected so far: with zones
                // that yield 3 and 2 updated features, the first dialog lists 3 and the second
                // lists 5.
                Document.OpenDialog(map.ToFcFidList());
            }
        }

        /// <summary>
        /// Never returns null: an unknown class name throws ArgumentException, a missing polygon or
        /// one without geometry gives an empty array, and otherwise a list, possibly empty, is
        /// returned.
        /// </summary>
        [NotNull]
        private IEnumerable<Feature> GetFeaturesByPolygon([NotNull] FeatureClass polygonFC, long polygonFid, [NotNull] string utilityGeomFCName)
        {
            FeatureClass utilityGeomFC = Document.Connection.FeatureClasses[utilityGeomFCName];
            if (utilityGeomFC == null)
            {
                throw new ArgumentException("Must be a valid name of a feature class", nameof(utilityGeomFCName));
            }
            Feature polygon = polygonFC.GetFeature(polygonFid, true, true);
            if ((polygon == null) || (polygon.Geometry == null))
            {
                return new Feature[0];
            }

            // Holds a hash set per class, so a FID hit by several network rows is loaded only
            // once.
            MultiHashMap<FeatureClass, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>> map = new MultiHashMap<FeatureClass, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance, Autodesk.Map.IM.Collections.Generic.ContainerManipulators.HashSetManipulator<long>.Instance);

            //==================================================
            // Query geometry types
            //==================================================
            if (Document.Connection.DefaultDimension == 2)
            {
                // Query
                QField fGeom = new QField(utilityGeomFC.Attributes.Geometry);
                // In 2D, selects rows of the network class whose geometry interacts with the
                // polygon in any way. Only the class id and FID columns are read, and each pair
                // names the feature that is actually returned.
                Condition cond = Condition.AnyInteract(fGeom, polygon.Geometry);

                var res = new Query()
                    .Select(new QField(utilityGeomFC.Attributes.Get("F_CLASS_ID_ATTR")),
                            new QField(utilityGeomFC.Attributes.Get("FID_ATTR")))
                    .From(new QTable(utilityGeomFC))
                    .Where(cond)
                    .Execute(Document.Connection);

                // Evaluate
                foreach (Record record in res)
                {
                    // Class ids that do not resolve on this connection are skipped.
                    FeatureClass fc = Document.Connection.FeatureClasses[record.GetInt64(0).Value];
                    if (fc == null)
                    {
                        continue;
                    }
                    map.PutValue(fc, record.GetInt64(1).Value);
                }
            }
            else // 3D/25D
            {
                // Spatial_Query
                ISpatialQueryService spatialService = Application.Services.GetService(typeof(ISpatialQueryService)) as ISpatialQueryService;

                // Other dimensions go through the spatial query service from the application's
                // services, using a mask with only AnyInteract set.
                Struct mask = new Struct();
                mask.AnyInteract = true;
                var aoSpatialPredicate = new SdoRelateParameter(mask, double.NaN, double.NaN, "window");

                FeatureList list = spatialService.GetFeatures(Document.Connection.FeatureClasses.Get(utilityGeomFCName),
                                        polygonFC, aoSpatialPredicate);

                foreach (var feature in list)
                {
                    // Same class-id and FID lookup as in the 2D path, read here from the
                    // attributes of the returned features.
                    FeatureClass fc = Document.Connection.FeatureClasses[feature.Attributes.Get("F_CLASS_ID_ATTR").ValueLong];
                    if (fc == null)
                    {
                        continue;
                    }
                    map.PutValue(fc, feature.Attributes.Get("FID_ATTR").ValueLong);
                }
            }
            // Loads the features class by class from the collected FIDs; their order follows the
            // map's iteration, not the query.
            var features = new List<Feature>();
            foreach (var item in map)
            {
                features.AddRange(item.Key.GetFeatures(false, item.Value));
            }

            return features;
        }
        #endregion
    }
}
