/*
 * Feature rules that protect the link between poles or towers and their cross sections. Some
 * handlers come in pairs that share data through their event arguments. When a pole or tower's
 * FID_TEMPLATE changes, the before-update handler validates the change and stores a marker. The
 * after handler then deletes the old cross sections and builds a new one from the current
 * template. When a pole or tower is deleted, the before-delete handler saves its cross sections
 * while the feature can still be read, and the after-delete handler removes them.
 * DeleteCrossSection_BD separately guards the deletion of line features that are part of a cross
 * section. The shared SuspendDeleteCrossSectionFlag lets this class's own deletes bypass that
 * guard.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Templates;
using Autodesk.Map.IM.Templates.Data;
using Autodesk.Map.IM.Tools;
using log4net;
using FeatureGroup = Autodesk.Map.IM.Templates.Data.FeatureGroup;
using Point = Autodesk.Map.IM.Graphic.Point;
using Doc = Autodesk.Map.IM.Data.Doc;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    public class FeatureRules : CommonFeatureRules
    {
        #region fields

        /// <summary>
        /// While true, DeleteCrossSection_BD lets every deletion through.
        /// CreatePoleTowerCrossSection_AU holds it true while it removes old cross sections.
        /// </summary>
        public readonly BoolFlag SuspendDeleteCrossSectionFlag=new BoolFlag(false);
        #endregion
        #region rules

        private static readonly ILog Log = LogManager.GetLogger(typeof(FeatureRules));

        #region delete crossSection
        /// <summary>
        /// Clears the suspend flag directly, so cross-section deletions are checked again.
        /// </summary>
        private void ResumeDeleteCrossSection()
        {
            Log.Debug("Resume delete cross section duct");
            SuspendDeleteCrossSectionFlag.Value = false;
        }


        /// <summary>
        /// Before a line feature is deleted, this finds the cross section the feature belongs to.
        /// If that cross section hangs on a pole or tower, the deletion is cancelled unless the
        /// cross section uses that pole or tower's extended template.
        /// </summary>
        [BeforeDeleteFeatureRuleDef(70, "EL_DeleteSegmentCrossSection_BD", "FeatureRuleDescrDeleteCrossSection", "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        public void DeleteCrossSection_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (var fidArgs in eventArgs)
            {
                var fid = fidArgs.FID;
                var featureClass = fidArgs.FeatureClass;
                Log.DebugFormat("Before Delete CrossSection {0}", fid);
                // The feature still exists at this point, so it can be loaded to work out its
                // cross section.
                var crossSectionFeature = featureClass.GetFeature(fid);
                if (crossSectionFeature == null)
                {
                    Log.Debug("Feature not found");
                    continue;
                }
                if (SuspendDeleteCrossSectionFlag.Value)
                {
                    Log.Debug("suspended");
                    continue;
                }

                // The cross section is resolved in three ways: the item itself is a cross section,
                // it is a subitem that knows its cross section, or, for a non-electric feature,
                // CrossSection.Get is asked directly.
                var crossSectionItem = FeatureItemFetcher.GetFeatureItem<IFeatureItem>(crossSectionFeature);
                CrossSection crossSection = null;
                if (crossSectionItem is CrossSection)
                    crossSection = (CrossSection)crossSectionItem;
                else if (crossSectionItem is ICrossSectionSubitem)
                    crossSection = ((ICrossSectionSubitem)crossSectionItem).GetCrossSection();
                else //maybe a non-electric feature
                    crossSection = CrossSection.Get(crossSectionFeature);
                
                IPole pole;
                ITower tower;
                if (crossSection == null)
                {
                    // TemplatePlugIn throws TemplateMetaTablesNotFoundException instead of
                    // returning an unusable plug-in, so a missing template setup stops the whole
                    // rule here.
                    var templatePlugIn = TemplatePlugIn;
                    if (templatePlugIn == null)
                        continue;
                    // Fallback: finds the template feature group that contains the deleted feature
                    // and uses its first EL_CS_ORIGIN member to load the cross section.
                    var featureGroup = templatePlugIn.FeatureGroupList.GetFeatureGroupOfFeature(fid, featureClass.ID);
                    if (featureGroup == null)
                        continue;
                    //find cross section origin
                    var csOriginFeatureClass = Connection.FeatureClasses.Get("EL_CS_ORIGIN");
                    foreach (FeatureGroupFeature feature in featureGroup.Features)
                    {
                        if (feature.FeatureClassId == csOriginFeatureClass.ID)
                        {
                            crossSection = CrossSection.Get(Connection, feature.FeatureFid);
                            break;
                        }
                    }
                }
                if (crossSection != null)
                {
                    // A pole is checked first; when the cross section has a pole, the tower check
                    // is never reached for it.
                    pole = crossSection.GetPole();
                    if (pole != null)
                    {
                        // Example: a pole whose ExtendedTemplateFID is 12 lets a cross section
                        // with template ID 12 be deleted; any other template ID, or no template,
                        // cancels the deletion.
                        if (crossSection.Template != null&&crossSection.Template.ID == pole.ExtendedTemplateFID)
                        {
                            continue;
                        }
                        //This cross section belongs to a valid pole item
                        ElectricHelper.ShowMessageToUser(Resources.NotAllowedToDeleteCrossSectionPoleTower, false);
                        fidArgs.Cancel = true;
                        continue;
                    }
                    tower = crossSection.GetTower();
                    if (tower != null)
                    {
                        // Same rule as for poles: a matching template ID lets the delete through,
                        // anything else cancels it.
                        if (crossSection.Template != null&&tower.ExtendedTemplateFID == crossSection.Template.ID)
                        {
                            continue;
                        }
                        //This cross section belongs to a valid tower item
                        ElectricHelper.ShowMessageToUser(Resources.NotAllowedToDeleteCrossSectionPoleTower, false);
                        fidArgs.Cancel = true;
                    }
                }
            }
        }
        #endregion

        #region test for editing poles/towers
        /// <summary>
        /// Gets the template plug-in for the connection each time it is read, and throws if the
        /// plug-in is absent or its feature groups are not available.
        /// </summary>
        private Templates.DocumentPlugIn TemplatePlugIn
        {
            get
            {
                var plugIn = Templates.Extensions.GetTemplatePlugIn(Connection);
                if (plugIn == null || !plugIn.FeatureGroupAvailable)
                    throw new TemplateMetaTablesNotFoundException(Resources.exception_TemplateMetaTablesNotFoundOrNotLoaded);
                return plugIn;
            }
        }

        /// <summary>
        /// Returns true as soon as the template holds a feature of class EL_CS_ORIGIN. Otherwise it
        /// shows the user a message naming the template ID and returns false.
        /// </summary>
        private bool checkTemplateForCSOrigin(Doc.Templates.Template template)
        {
            var origFC = Connection.FeatureClasses.Get("EL_CS_ORIGIN");
            foreach (Doc.Templates.TemplateFeature templateFeature in template.Features)
            {
                if (templateFeature.FeatureClassID == origFC.ID)
                    return true;
            }
            ElectricHelper.ShowMessageToUser(string.Format(Resources.exception_TheDefinedTemplate0HasNoCrossSectionFeature, template.ID), true, false);
            return false;
        }

        /// <summary>
        /// Marker value passed from CreatePoleTowerCrossSection_BU to
        /// CreatePoleTowerCrossSection_AU through the event arguments. The after-update handler
        /// only tests whether it is present.
        /// </summary>
        public class PoleTowerUpdateHelper
        {
            private readonly Doc.Templates.Template template;

            public PoleTowerUpdateHelper(Doc.Templates.Template template)
            {
                this.template = template;
            }

            public Doc.Templates.Template Template
            {
                get { return template; }
            }
        }

        /// <summary>
        /// Runs before FID_TEMPLATE is updated on a point feature. It cancels the change if the
        /// template lacks a cross-section origin (when that is required) or if conductors are still
        /// attached. Otherwise it stores the marker that triggers the rebuild after the update.
        /// </summary>
        [BeforeInsertUpdateFeatureRuleDef(70, "EL_CreatePoleTowerCrossSection_BU", "FeatureRuleDescrCreatePoleTowerCrossSection", RuleTriggerEvent.BeforeUpdate,
         "1.00.00",
         Group = "EL_CreatePoleTowerCrossSection", Column = "FID_TEMPLATE")]
        [RuleFeatureClassType(FeatureClassType.Point)]
        [RuleParameter(1, "Template is mandatory", DefaultValue = "YES")]
        public void CreatePoleTowerCrossSection_BU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (var featureArgs in eventArgs)
            {
                var feature = featureArgs.Feature;
                if (feature == null)
                {
                    Log.Debug("Feature is null");
                    continue;
                }
                var featureClass = feature.FeatureClass;
                if (featureClass == null)
                {
                    Log.Debug("FeatureClass is null");
                    continue;
                }

                //use OMI defined templates/cross sections
                var mustHaveExistingCrossSectionInTemplate = true;
                // The first parameter defaults to mandatory. A missing or empty value, or "YES" in
                // any letter case, keeps the check; any other text, such as "no", turns it off.
                if (parameters.Length>0&&parameters[0].Length>0 && !string.Equals("YES", parameters[0], StringComparison.InvariantCultureIgnoreCase))
                {
                    mustHaveExistingCrossSectionInTemplate = false;
                }

                var featureItem = FeatureItemFetcher.GetFeatureItem<IFeatureItem>(feature) as TransmissionFeatureItem;
                if (featureItem == null)
                {
                    Log.ErrorFormat("Wrong feature class {0}", featureClass.Name);
                    continue;
                }

                // This is the template already on the item, which is the one checked below, not a
                // value read from the update.
                var templateID = featureItem.Template?.ID;
                Log.DebugFormat("FID_Template ({0}) is about to change for {1} ({2})", templateID, featureItem.FeatureClass.Name, featureItem.FID);

                // A null template passes here, because the after-update handler simply creates no
                // new cross section in that case.
                if (mustHaveExistingCrossSectionInTemplate && featureItem.Template != null)
                {
                    if (!checkTemplateForCSOrigin(featureItem.Template))
                    {
                        featureArgs.Cancel = true;
                        continue;
                    }
                }
                // Existing conductors block any template change; the user is told to detach them
                // first, and the update is cancelled.
                if (featureItem.GetConductorsCount() > 0)
                {
                    var conductorClass = Connection.FeatureClasses.Get("EL_CONDUCTOR");
                    Log.WarnFormat("Pole/Tower {0} has connectd conductors and can not be deleted.", featureItem.FID);
                    ElectricHelper.ShowMessageToUser(string.Format(Resources.exception_The0HasConnected1YouHaveToDetachTheConnectedItemSBeforeYouCanChangeThe2, featureItem.FeatureClass.Caption,conductorClass.Caption,featureItem.Feature.Attributes.Get("FID_TEMPLATE").Caption), true, false);
                    featureArgs.Cancel = true;
                    continue;
                }
                // Stores the marker for CreatePoleTowerCrossSection_AU; without it, the after
                // handler leaves the cross sections untouched.
                SetValue(featureArgs, new PoleTowerUpdateHelper(featureItem.Template));
            }
        }

        /// <summary>
        /// Runs after an insert or update of a point feature. When the before-update marker is
        /// present, it deletes all existing cross sections of the pole or tower and creates one
        /// from the current template at the feature's position and orientation.
        /// </summary>
        [AfterInsertUpdateFeatureRuleDef(135, "EL_CreatePoleTowerCrossSection_AU", "FeatureRuleDescrCreatePoleTowerCrossSection", RuleTriggerEvent.AfterUpdate | RuleTriggerEvent.AfterInsert,
            "1.00.00",
            Group = "EL_CreatePoleTowerCrossSection")]
        [RuleFeatureClassType(FeatureClassType.Point)]
        public void CreatePoleTowerCrossSection_AU(FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (var featureArgs in eventArgs)
            {
                var feature = featureArgs.Feature;
                if (feature == null)
                {
                    Log.Debug("Feature is null");
                    continue;
                }
                var featureClass = feature.FeatureClass;
                if (featureClass == null)
                {
                    Log.Debug("FeatureClass is null");
                    continue;
                }

                var featureItem = FeatureItemFetcher.GetFeatureItem<IFeatureItem>(feature) as TransmissionFeatureItem;
                if (featureItem == null)
                {
                    Log.ErrorFormat("Wrong feature class {0}", featureClass.Name);
                    continue;
                }

                // Reads the value that CreatePoleTowerCrossSection_BU stored for this feature;
                // anything other than a PoleTowerUpdateHelper means the template was not validated
                // and changed.
                var value = GetValue(featureArgs);
                var nameHelper = value as PoleTowerUpdateHelper;
                if (nameHelper == null)
                {
                    Log.Debug("FID_TEMPLATE has not been updated");
                    continue;
                }
                Log.Debug("FID_TEMPLATE has been updated");
                var template = featureItem.Template;
                var existingCrossSections = featureItem.GetAllCrossSection();
                // This pass only logs non-empty cross sections; the deletion below goes ahead
                // whether or not they are empty.
                if (existingCrossSections.Count>0)
                {
                    //we will remove all cross sections, so we must check that all are empty
                    foreach (var existingCrossSection in existingCrossSections)
                    {
                        var exist = (CrossSection)existingCrossSection;
                        if (!exist.IsEmpty)
                        {
                            Log.Debug("we could not delete all existing cross sections (at least one was not empty)");
                        }
                    }
                }

                // All deletions and the new cross section are made inside one draw burst, which is
                // disposed at the end of the block.
                using(MapLogic.InitiateDrawBurst(true))
                {
               
                // reset cross section
                if (existingCrossSections.Count>0)
                {
                    // The flag is raised for these deletions so that DeleteCrossSection_BD does
                    // not cancel them. The old cross sections may use a template other than the
                    // pole's or tower's.
                    using (SuspendDeleteCrossSectionFlag.GetController(true))
                    {
                        foreach (var existingCrossSection in existingCrossSections)
                        {
                            var exist = (CrossSection)existingCrossSection;
                            Log.InfoFormat("Delete CrossSection ({0})", exist.FID);
                            exist.Delete(true);
                        }
                    }
                }

                if (template != null)
                {
                    // The item is cast to StructuralNode to read its geometry and orientation; the
                    // new cross section is placed there, with the orientation converted to math
                    // orientation.
                    var insertionPoint = ((StructuralNode)featureItem).Geometry;
                    Log.Debug("Create new CrossSection for the segment");
                    featureItem.CreateNewCrossSection(insertionPoint, ((StructuralNode)featureItem).DocumentOrientation.ToMathOrientation());
                }
                else
                {
                    Log.Debug("Not template defined to create new CrossSection");
                }
            }
            }
        }
        #endregion

        #region before delete

        /// <summary>
        /// Before a pole or tower is deleted, this saves its cross sections in the event arguments
        /// under its FID. The after-delete handler can no longer load the feature once it is gone.
        /// </summary>
        [BeforeDeleteFeatureRuleDef(70, "EL_DeletePoleTower_BD", "FeatureRuleDescrDeletePoleTower", "1.00.00",
         Group = "EL_DeletePoleTower")]
        [RuleFeatureClassType(FeatureClassType.Point)]
        public void DeletePoleTower_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (var fidArgs in eventArgs)
            {
                var featureClass = fidArgs.FeatureClass;
                if (featureClass == null)
                {
                    Log.Debug("FeatureClass is null");
                    continue;
                }
                var feature = featureClass.GetFeature(fidArgs.FID);
                if (feature == null)
                {
                    Log.Debug("Feature not found");
                    continue;
                }
                // Feature class names are compared without regard to letter case, so "el_pole"
                // matches as well.
                if (featureClass.Name.Equals("EL_TOWER", StringComparison.InvariantCultureIgnoreCase))
                {
                    var tower = new Tower(feature);
                    fidArgs.SetValue(fidArgs.FID, tower.GetCrossSections());
                }
                else if (featureClass.Name.Equals("EL_POLE", StringComparison.InvariantCultureIgnoreCase))
                {
                    var pole = new Pole(feature);
                    fidArgs.SetValue(fidArgs.FID, pole.GetCrossSections());
                }
                else
                {
                    Log.ErrorFormat("Wrong feature class {0}", featureClass.Name);
                }
            }
        }
        
        /// <summary>
        /// After a pole or tower is deleted, this deletes every cross section saved for it by
        /// DeletePoleTower_BD.
        /// </summary>
        [AfterDeleteFeatureRuleDef(135, "EL_DeletePoleTower_AD", "FeatureRuleDescrDeletePoleTower", "1.00.00",
         Group = "EL_DeletePoleTower")]
        [RuleFeatureClassType(FeatureClassType.Point)]
        public void DeletePoleTower_AD(FidEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (var fidArgs in eventArgs)
            {
                var featureClass = fidArgs.FeatureClass;
                if (featureClass == null)
                {
                    Log.Debug("FeatureClass is null");
                    continue;
                }

                if (!featureClass.Name.Equals("EL_POLE", StringComparison.InvariantCultureIgnoreCase) && !featureClass.Name.Equals("EL_TOWER", StringComparison.InvariantCultureIgnoreCase))
                {
                    Log.ErrorFormat("Wrong feature class {0}", featureClass.Name);
                    continue;
                }
                object o;
                // When nothing was saved under this FID, for example because the before handler
                // found no feature, the entry is skipped without a log.
                if (!fidArgs.TryGetValue(fidArgs.FID, out o))
                    continue;

                var crossSections = o as FeatureItemCollection<CrossSection>;
                if (crossSections == null)
                {
                    Log.ErrorFormat("Wrong type of saved value");
                    continue;
                }
                foreach (var savedObject in crossSections)
                {
                    var crossSection = (CrossSection)savedObject;
                    crossSection.Delete();
                }
            }
        }

        #endregion

        #endregion
    }
}
