using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.FeatureRules;
using System.Collections;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.CommandRegistry.API;
using System.Globalization;
using JetBrains.Annotations;

using Autodesk.Map.IM.Utilities.App;
using Autodesk.Map.IM.Utilities.App.FeatureRules;

using Autodesk.Map.IM.Utilities.App.Properties;
using Autodesk.Map.IM.Utilities.App.Forms;
// using Autodesk.Map.IM.Exceptions; (no part holds it: InvalidFeatureClassTypeException is 162's, in Autodesk.Map.IM.Utilities)
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Utilities.App.PlugIns
{
    public sealed class UtilityDocumentPlugIn : DocumentPlugIn
    {
        public const string KEY_SEPARATOR_BEFORE_DIGITIZE = @"UTILITIES.SEPARATOR_BEFORE_DIGITIZE";
        public const string KEY_DIGITIZE = @"UTILITIES.DIGITIZE";
        public const string KEY_DIGITIZE_WITH_MASK = @"UTILITIES.DIGITIZE_WITH_MASK";
        public const string KEY_SEPARATOR_BEFORE_CONVERT = @"UTILITIES.SEPARATOR_BEFORE_CONVERT";
        public const string KEY_CONVERT = @"UTILITIES.CONVERT";
        public const string KEY_CONVERT_WITH_MASK = @"UTILITIES.CONVERT_WITH_MASK";
        public const string KEY_SEPARATOR_BEFORE_LINE_REVERSE = @"UTILITIES.SEPARATOR_BEFORE_LINE_REVERSE";
        public const string KEY_LINE_REVERSE = @"UTILITIES.LINE_REVERSE";
        public const string KEY_SEPARATOR_BEFORE_LINE_SPLIT = @"UTILITIES.SEPARATOR_BEFORE_LINE_SPLIT";
        public const string KEY_LINE_SOFT_SPLIT = @"UTILITIES.LINE_SOFT_SPLIT";
        public const string KEY_LINE_HARD_SPLIT = @"UTILITIES.LINE_HARD_SPLIT";
        public const string KEY_SEPARATOR_BEFORE_EXTRACT_POINT = @"UTILITIES.SEPARATOR_BEFORE_EXTRACT_POINT";
        public const string KEY_EXTRACT_POINT = @"UTILITIES.EXTRACT_POINT";

        public UtilityDocumentPlugIn()
        {
            this.InitMenus += UtilityDocumentPlugIn_InitMenus;
            this.Load += UtilityDocumentPlugIn_Load;
            this.Unload += UtilityDocumentPlugIn_Unload;
            this.Info += UtilityDocumentPlugIn_Info;
        }

        /////////////////////////////////////////////////////////
        // Context menu definitions
        public MenuItem miSeparatorBeforeDigitize = new MenuItem(KEY_SEPARATOR_BEFORE_DIGITIZE);
        public MenuItem miDigitize = new MenuItem(KEY_DIGITIZE);
        public MenuItem miDigitizeWithMask = new MenuItem(KEY_DIGITIZE_WITH_MASK);

        public MenuItem miSeparatorBeforeConvert = new MenuItem(KEY_SEPARATOR_BEFORE_CONVERT);
        public MenuItem miConvert = new MenuItem(KEY_CONVERT);
        public MenuItem miConvertWithMask = new MenuItem(KEY_CONVERT_WITH_MASK);

        public MenuItem miSeparatorBeforeLineReverse = new MenuItem(KEY_SEPARATOR_BEFORE_LINE_REVERSE);
        public MenuItem miLineReverse = new MenuItem(KEY_LINE_REVERSE);

        public MenuItem miSeparatorBeforeLineSplit = new MenuItem();
        public MenuItem miLineSoftSplit = new MenuItem(KEY_LINE_SOFT_SPLIT);
        public MenuItem miLineHardSplit = new MenuItem(KEY_LINE_HARD_SPLIT);

        public MenuItem miSeparatorBeforeExtractPoint = new MenuItem(KEY_SEPARATOR_BEFORE_EXTRACT_POINT);
        public MenuItem miExtractPoint = new MenuItem(KEY_EXTRACT_POINT);
        /////////////////////////////////////////////////////////
        /// <summary>
        /// Menu Pseudo Feature
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UtilityDocumentPlugIn_InitMenus(object sender, MenusEventArgs e)
        {
            // Menu texts are read once and shared by every class's menu.
            string DigitizeDesc = Resources.Digitize;
            string DigitizeWithForm = Resources.DigitizeWithForm;
            string CreateFeaturesFromGeometryDesc = Resources.CreateNewFeatureFromGeometry;
            string CreateFeaturesWithForm = Resources.CreateFeaturesWithForm;

            // Fetch all utility attribute feature classes and add some menu items
            foreach (Utility utility in Document.Connection.Utilities)
            {
                // FIX 7751: do not show menu items for "line class only" utilities
                if (utility.MainUtility != null) continue;

                foreach (UtilityEntity ue in utility.Dictionary)
                {
                    FeatureClass nextFClass = ue.AttrFeatureClass;

                    // Menu items hang on the attribute class menu, not on the geometry classes.
                    MenuItems mis = e.Menus.Item(nextFClass.Name, FeatureClassType.Attribute).MenuItems;

                    // The same menu item instances are added to every matching class, so one Click
                    // handler serves all of them and reads the class from the selected tree item.
                    switch (ue.GeometryType)
                    {
                        case FeatureClassType.Point:
                            if (Document.Map.IsValid(Map.MapLogic.Members.DigitizeFeatures))
                            {
                                // add separator
                                mis.Add(this.miSeparatorBeforeDigitize, @"-");
                                mis.Add(this.miDigitize, DigitizeDesc);
                                mis.Add(this.miDigitizeWithMask, DigitizeWithForm);
                            }
                            if (Document.Map.IsValid(Map.MapLogic.Members.SelectFeatures))
                            {
                                // add separator
                                mis.Add(this.miSeparatorBeforeConvert, @"-");
                                mis.Add(this.miConvert, CreateFeaturesFromGeometryDesc);
                                mis.Add(this.miConvertWithMask, CreateFeaturesWithForm);
                            }
                            if (Document.Map.IsValid(Map.MapLogic.Members.ChooseFeature))
                            {
                                // add separator
                                mis.Add(this.miSeparatorBeforeExtractPoint, @"-");
                                mis.Add(this.miExtractPoint, Resources.sExtractFromLine);
                            }
                            break;

                        case FeatureClassType.LineString:
                            if (Document.Map.IsValid(Map.MapLogic.Members.DigitizeFeatures))
                            {
                                // add separator
                                mis.Add(this.miSeparatorBeforeDigitize, @"-");
                                mis.Add(this.miDigitize, DigitizeDesc);
                                mis.Add(this.miDigitizeWithMask, DigitizeWithForm);
                            }
                            if (Document.Map.IsValid(Map.MapLogic.Members.SelectFeatures))
                            {
                                // add separator
                                mis.Add(this.miSeparatorBeforeConvert, @"-");
                                mis.Add(this.miConvert, CreateFeaturesFromGeometryDesc);
                                mis.Add(this.miConvertWithMask, CreateFeaturesWithForm);
                            }
                            if (Document.Map.IsValid(Map.MapLogic.Members.SelectFeatures))
                            {
                                // add separator
                                mis.Add(this.miSeparatorBeforeLineReverse, @"-");
                                mis.Add(this.miLineReverse, Resources.sReverseDirection);
                            }
                            // Split items need both reverse-line and multi-feature digitizing to
                            // be valid.
                            if (Document.Map.IsValid(Map.MapLogic.Members.SelectFeatures) && Document.Map.IsValid(Map.MapLogic.Members.DigitizeFeatures))
                            {
                                // add separator
                                mis.Add(this.miSeparatorBeforeLineSplit, @"-");
                                mis.Add(this.miLineSoftSplit, Resources.msgSoftSplit);
                                mis.Add(this.miLineHardSplit, Resources.msgHardSplit);
                            }
                            break;

                        default:
                            // Entities with a geometry type other than point or line stop menu
                            // creation.
                            throw new InvalidFeatureClassTypeException(ue.GeometryType);
                    }
                }
            }

            // attach the events
            this.miDigitize.Click += Digitize_Click;
            this.miDigitizeWithMask.Click += DigitizeWithMask_Click;

            this.miConvert.Click += Convert_Click;
            this.miConvertWithMask.Click += ConvertWithMask_Click;

            this.miLineReverse.Click += LineReverse_Click;
            this.miLineSoftSplit.Click += LineSoftSplit_Click;
            this.miLineHardSplit.Click += LineHardSplit_Click;
            this.miExtractPoint.Click += ExtractPoint_Click;
        }

        
        ////////////////////////////////////////////////
        // Called when the document is loaded

        private void UtilityDocumentPlugIn_Load(object sender, EventArgs e)
        {
            // The checks show their own messages; loading goes on whatever they return.
            this.CheckConfiguration();

            // Hook on all UTILITY attribute FEATURECLASSES + (its) DATABASE grid and data now (live)        
            this.AddRemoveFeatureClassHandlers(true);

            this.Document.Connection.MetaTablesLoaded += this.Connection_MetaTablesLoaded;

            // ALWAYS do this if the map comes into existence because this event is kind of all over the place...
            if (this.Document.Map != null)
            {
                this.Document.Map.FeatureSelectedForLabelCreation += this.Map_FeatureSelectedForLabelCreation;
            }

            FeatureRulePlugInHandler pluginForFeatureRules = this.Document.Connection.GetFeatureRulesPlugInHandler();
#if ASSIGN_LOGIC // UtilityFeatureAssignLogic is in no part (it would derive from 144's DefaultFeatureAssignLogic), and its one caller says too little to write it
            if (pluginForFeatureRules != null)
            {
                RuleEngine ruleEngine = pluginForFeatureRules.Engine;
                // The constructor does the registration with the rule engine; the instance itself
                // is not kept.
                var initLogic = new UtilityFeatureAssignLogic(ruleEngine);
            }
#endif

            // Loading fails if the host offers no command registry.
            ICommandRegistry registry = Document.ApplicationObject.Services.GetService(typeof(ICommandRegistry)) as ICommandRegistry;
            if (registry == null)
            {
                throw new InvalidOperationException("No CommandRegistry service found");
            }
            // Registered per document name so Unload can remove exactly this entry.
            registry.Register(
                "TBDIGITIZEUTILITY",
                Document.Name,
                CreateUtilityCommand);
        }

        /// <summary>
        /// the same as load but UNDO what we've done
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UtilityDocumentPlugIn_Unload(object sender, EventArgs e)
        {
            ICommandRegistry registry = Document.ApplicationObject.Services.GetService(typeof(ICommandRegistry)) as ICommandRegistry;
            if (registry == null)
            {
                throw new InvalidOperationException("No CommandRegistry service found");
            }
            registry.Unregister("TBDIGITIZEUTILITY", Document.Name);

            this.Document.Connection.MetaTablesLoaded -= this.Connection_MetaTablesLoaded;

            // unsubscribe only if it was initially subscribed
            if (this.Document.Map != null)
            {
                this.Document.Map.FeatureSelectedForLabelCreation -= this.Map_FeatureSelectedForLabelCreation;
            }

            // select map events and unhook them
            this.AddRemoveFeatureClassHandlers(false);
        }

        /// <summary>
        /// Subscribed to "this.Document.Map.FeatureSelectedForLabelCreation";
        /// replaces the selected utility geometry feature by its attribute feature.
        /// </summary>
        /// <param name="sender">THE MO MAP</param>
        /// <param name="e">the args</param>
        void Map_FeatureSelectedForLabelCreation(object sender, Autodesk.Map.IM.Map.MapLogic.FeatureSelectedEventArgs e)
        {
            // A null original feature gives nothing to map, so the event is left untouched.
            if (e.OriginalFeature == null) return; // never shown in UI: Digitize points from line
            // Another subscriber has already supplied a replacement feature; it is kept rather
            // than overwritten.
            if (e.NewFeature != null) return; // check if ANOTHER plugin delt with the new feature create ALREADY

            // point or line class (entry point)?
            Utility utility = Document.Connection.Utilities.GetUtility(e.OriginalFeature.FeatureClass);
            if (utility == null) return; // not a utility class, quit

            UtilityFeatureClass utilityFClass = UtilityFeatureClassFactory.GetInstance(e.OriginalFeature);
            UtilityFeature utilityFeature = utilityFClass.GetUtilityFeature(e.OriginalFeature);

            // this plugin returns the AttributeFeature instead of the GeometryFeature of the 
            // selected utility feature
            e.NewFeature = utilityFeature.AttrFeature;
        }

        /// <summary>
        /// Event fuer die Info-Anzeige ueber die Utilities
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void UtilityDocumentPlugIn_Info(object sender, InfoEventArgs e)
        {
            // ALIS03-2804/5.0.2010.0
	        string filter = e.Filter;
            string dialogName = e.DialogName;

            Utility u = this.Document.Connection.Utilities.GetUtility(dialogName);
            // Dialogs that are not utility classes fall through to the default info handling.
            if (u == null) return;

            ISqlBuilder sb = Factory.GetInstance(this.Document.Connection).CreateSqlBuilder(this.Document.Connection);
            StringBuilder cmdText = new StringBuilder();
            cmdText.Append("select ");
            ITable table = Autodesk.Map.IM.Data.DAL.Extensions.GetSchemaInfo(this.Document.Connection).GetTable(dialogName);
            sb.AppendAttributeName(cmdText, table.GetAttribute("FID"));
            cmdText.Append(", ");
            sb.AppendAttributeName(cmdText, table.GetAttribute("FID_ATTR"));
            cmdText.Append(", ");
            sb.AppendAttributeName(cmdText, table.GetAttribute("F_CLASS_ID_ATTR"));
            cmdText.Append(" from ");
            sb.AppendTableName(cmdText, table);
            cmdText.Append(" where ");
            cmdText.Append(filter);
            cmdText.Append(" order by ");
            // Ordering by attribute class ID keeps each class's rows together, which fixes the
            // order in which the per-class dialogs below are filled.
            sb.AppendAttributeName(cmdText, table.GetAttribute("F_CLASS_ID_ATTR"));

            string cmdTxt = string.Format(cmdText.ToString(), new object[] { "FID_ATTR", "F_CLASS_ID_ATTR", dialogName, filter });

            Hashtable specificAttrFeatures = new Hashtable();
            ArrayList attrFeatures = new ArrayList();
            using (Command cmd = new Command(cmdTxt, this.Document.Connection))
            using (DataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    // Rows missing either link column have no attribute feature, so their own FID
                    // is collected for the utility class dialog instead.
                    if (reader.IsDBNull(2) || reader.IsDBNull(1))
                    {
                        long fId = reader.GetInt64(0);
                        attrFeatures.Add(fId);

                        continue;
                    }

                    long f_Class_Id = reader.GetInt64(2);
                    long f_Id = reader.GetInt64(1);

                    // Groups attribute FIDs by attribute class ID; for example rows
                    // (7,10),(7,11),(9,12) as (class, fid) give 7→[10,11] and 9→[12].
                    ArrayList fids;
                    if (specificAttrFeatures.ContainsKey(f_Class_Id))
                        fids = specificAttrFeatures[f_Class_Id] as ArrayList;
                    else
                    {
                        fids = new ArrayList();
                        specificAttrFeatures.Add(f_Class_Id, fids);
                    }

                    fids.Add(f_Id);
                }
            }

            // first open the dialog for the utility class specific items
            Helper.OpenGenericDialog(this.Document, this.Document.Connection.FeatureClasses[dialogName], attrFeatures);
            // after that, open the dialog(s) for the attribut classes
            foreach (DictionaryEntry de in specificAttrFeatures)
            {
                FeatureClass fc = this.Document.Connection.FeatureClasses[(long)de.Key];
                // Class IDs that no longer resolve to a feature class are skipped instead of
                // opening an empty dialog.
                if (fc == null) continue;

                Helper.OpenGenericDialog(this.Document, fc, de.Value as ArrayList);
            }

            // announce the event handler below to NOT to do the default operation (for example cancel this event)
            e.Filter = e.DialogName = "";
        }

        /////////////////////////////////////////////////////////

        /// <summary>
        /// called by pressing the menu item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Digitize_Click(object sender, MenuItemClickEventArgs e)
        {
            if (this.Document.IsAdminPreview)
            {
                this.Application.MessageBox(Resources.NoRealFunctionForAdminPreview);
                return;
            }

            this.Application.Interaction(this.Digitize_Interaction);
        }

        private void Digitize_Interaction(object sender, InteractionEventArgs e)
        {
            // All menu actions act on the class selected in the document tree; a non-class
            // selection or a non-utility class does nothing.
            FeatureClass fClass = this.Document.SelectedTreeItem as FeatureClass;

            if (fClass != null)
            {
                UtilityFeatureClass utilityFClass = UtilityFeatureClassFactory.GetInstance(fClass);

                if (utilityFClass != null)
                {
                    try
                    {
                        utilityFClass.DigitizeMultiple(this.Document);
                    }
                    catch (System.Exception ex)
                    {
                        // Exceptions the shared handler does not consume are rethrown to the host.
                        if (!ex.HandleException(this.Document, ProductInfo.CurrentProductName))
                            throw;
                    }
                }
            }
        }

        /// <summary>
        /// called by pressing the menu item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DigitizeWithMask_Click(object sender, MenuItemClickEventArgs e)
        {
            if (this.Document.IsAdminPreview)
            {
                this.Application.MessageBox(Resources.NoRealFunctionForAdminPreview);
                return;
            }

            this.Application.Interaction(this.DigitizeWithMask_Interaction);
        }

        private void DigitizeWithMask_Interaction(object sender, InteractionEventArgs e)
        {
            FeatureClass fClass = this.Document.SelectedTreeItem as FeatureClass;

            if (fClass != null)
            {
                UtilityFeatureClass utilityFClass = UtilityFeatureClassFactory.GetInstance(fClass);

                if (utilityFClass != null)
                {
                    try
                    {
                        utilityFClass.DigitizeMultipleWithMask(this.Document);
                    }
                    catch (System.Exception ex)
                    {
                        if (!ex.HandleException(this.Document, ProductInfo.CurrentProductName))
                            throw;
                    }
                }
            }
        }

        /// <summary>
        /// called by pressing the menu item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Convert_Click(object sender, MenuItemClickEventArgs e)
        {
            if (this.Document.IsAdminPreview)
            {
                this.Application.MessageBox(Resources.NoRealFunctionForAdminPreview);
                return;
            }

            this.Application.Interaction(this.Convert_Interaction);
        }

        private void Convert_Interaction(object sender, InteractionEventArgs e)
        {
            FeatureClass fClass = this.Document.SelectedTreeItem as FeatureClass;

            if (fClass != null)
            {
                UtilityFeatureClass utilityFClass = UtilityFeatureClassFactory.GetInstance(fClass);

                if (utilityFClass != null)
                    this.DoGeometryToUtilityConvert(utilityFClass);
            }
        }

        /// <summary>
        /// converts geometry features of the given utility feature class into utility features
        /// </summary>
        private void DoGeometryToUtilityConvert([NotNull]UtilityFeatureClass utilityFClass)
        {
            // Guards callers that ignore the NotNull annotation.
            if (utilityFClass == null) return;

            try
            {
                utilityFClass.ConvertMultipleFeatures(this.Document);
            }
            catch (System.Exception ex)
            {
                if (!ex.HandleException(this.Document, ProductInfo.CurrentProductName))
                    throw;
            }
        }

        /// <summary>
        /// called by pressing the menu item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConvertWithMask_Click(object sender, MenuItemClickEventArgs e)
        {
            if (this.Document.IsAdminPreview)
            {
                this.Application.MessageBox(Resources.NoRealFunctionForAdminPreview);
                return;
            }

            this.Application.Interaction(this.ConvertWithMask_Interaction);
        }

        private void ConvertWithMask_Interaction(object sender, InteractionEventArgs e)
        {
            FeatureClass fClass = this.Document.SelectedTreeItem as FeatureClass;

            if (fClass != null)
            {
                UtilityFeatureClass utilityFClass = UtilityFeatureClassFactory.GetInstance(fClass);

                if (utilityFClass != null)
                {
                    try
                    {
                        utilityFClass.ConvertMultipleFeaturesWithMask(this.Document);
                    }
                    catch (System.Exception ex)
                    {
                        if (!ex.HandleException(this.Document, ProductInfo.CurrentProductName))
                            throw;
                    }
                }
            }
        }

        /// <summary>
        /// called by pressing the menu item
        /// </summary>
        private void LineReverse_Click([NotNull]object sender, [NotNull]MenuItemClickEventArgs e)
        {
            if (this.Document.IsAdminPreview)
            {
                this.Application.MessageBox(Resources.NoRealFunctionForAdminPreview);
                return;
            }

            this.Application.Interaction(this.LineReverse_Interaction);
        }

        private void LineReverse_Interaction([NotNull]object sender, [NotNull]InteractionEventArgs e)
        {
            FeatureClass fClass = this.Document.SelectedTreeItem as FeatureClass;
            if (fClass == null) return;

            UtilityFeatureClass utilityFClass = UtilityFeatureClassFactory.GetInstance(fClass);
            if (utilityFClass == null) return;

            // Null means the user picked nothing, so nothing is reversed and no count is written.
            UtilityFeature[] features = utilityFClass.SelectMultipleFeaturesInGraphic(this.Document);
            if (features == null) return;

            // Counts selected features, not line segments; an attribute feature with several
            // utility lines is counted once.
            int lineFeaturesReversed = 0;
            // Both bursts batch the redraw and the topology update until all reversals are done,
            // and are disposed even when a reversal throws.
            using (this.Document.Map.InitiateDrawBurst())
            using (this.Document.Connection.StartTopologyBurst(utilityFClass.GeomFeatureClass))
            {
                try
                {
                    for (int i = 0; i < features.Length; i++)
                    {
                        Feature attributeFeature = features[i].AttrFeature;
                        if (attributeFeature != null)
                        {
                            // A feature with an attribute record is reversed through all its
                            // utility lines, so attribute and geometry stay consistent.
                            foreach (UtilityLine uLine in utilityFClass.GetUtilityFeatures(attributeFeature))
                                uLine.Reverse();

                            lineFeaturesReversed++;
                        }
                        else
                        {
                            // geom feature
                            Feature fe = features[i].GeomFeature;
                            LineString ls = fe.Geometry as LineString;
                            if (ls != null)
                            {
                                ls.Reverse();
                                fe.FeatureClass.UpdateFeature(ref fe);

                                lineFeaturesReversed++;
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Exceptions are reported with the product name; unhandled ones are rethrown
                    // and the bursts are still closed by the using blocks.
                    if (!ex.HandleException(this.Document, ProductInfo.CurrentProductName))
                        throw;
                }
            }

            // The count is written even after a handled exception, so it reports only the
            // reversals done before the failure.
            this.Document.Map.WriteMessage(string.Format(Resources.FeaturesReversed, lineFeaturesReversed));
        }

        /// <summary>
        /// called by pressing the menu item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LineSoftSplit_Click(object sender, MenuItemClickEventArgs e)
        {
            if (this.Document.IsAdminPreview)
            {
                this.Application.MessageBox(Resources.NoRealFunctionForAdminPreview);
                return;
            }

            this.Application.Interaction(this.LineSoftSplit_Interaction);
        }

        private void LineSoftSplit_Interaction(object sender, InteractionEventArgs e)
        {
            this.SplitLine1stPart(false);
        }

        /// <summary>
        /// called by pressing the menu item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LineHardSplit_Click(object sender, MenuItemClickEventArgs e)
        {
            if (this.Document.IsAdminPreview)
            {
                this.Application.MessageBox(Resources.NoRealFunctionForAdminPreview);
                return;
            }

            this.Application.Interaction(this.LineHardSplit_Interaction);
        }

        private void LineHardSplit_Interaction(object sender, InteractionEventArgs e)
        {
            this.SplitLine1stPart(true);
        }
        
        /// <summary>
        /// Split is done in two steps because the feature class chooser is modeless; the line and
        /// split mode travel in the form's Tag to the second step.
        /// </summary>
        private void SplitLine1stPart(bool hardSplit)
        {
            FeatureClass fClass = this.Document.SelectedTreeItem as FeatureClass;

            if (fClass != null)
            {
                UtilityFeatureClass uFClass = UtilityFeatureClassFactory.GetInstance(fClass);

                // Splitting is only allowed in the default location definition; any other selected
                // location shows a notice and stops.
                if (this.Application.Documents.Active != null && this.Application.Documents.Active.Connection.LocationDefs.Selected != this.Application.Documents.Active.Connection.LocationDefs.DefaultLocationDef)
                {
                    TaskDialog.Show(new AutoCadWindowWrapper(), Resources.OperationOnlyValidInRealWorld,
                    string.Format(Resources.OperationOnlyValidInRealWorldTitle, fClass.Caption),
                    TaskDialogButtons.OK, TaskDialogIcons.None, null, false);

                    return;
                }

                if (uFClass != null)
                {
                    UtilityLine uLine = uFClass.SelectSingleFeatureInGraphic(this.Document) as UtilityLine;
                    if (uLine == null) return;

                    // higlight effect off, because this select action if from menu item;
                    // there is no select action on a graphical window...
                    uLine.Highlight(false);

                    ChooseFeatureClassForm form = new ChooseFeatureClassForm(this.Document, uFClass.Utility.Dictionary.GetFeatureClasses(FeatureClassType.Point));
                    // pre load some data

                    UtilityPoint sp = uLine.GetStartPoint();
                    UtilityPoint ep = uLine.GetEndPoint();

                    // When both end points belong to the same attribute class, that class is
                    // offered as default for the split point.
                    if (sp != null && ep != null)
                    {
                        FeatureClass spFC = sp.UtilityFeatureClass.AttrFeatureClass;
                        if (ep.UtilityFeatureClass.AttrFeatureClass == spFC)
                            form.DefaultFeatureClass = spFC;
                    }

                    /////////////////////////////
                    SplitData splitData;
                    splitData.hardSplit = hardSplit;
                    splitData.selectedLine = uLine;
                    form.Tag = splitData;
                    form.Title = this.ApplicationName;
                    form.Instruction = Resources.msgSelectClass;
                    form.HelpContext = Resources.Help_ChooseFeatureClassForm;

                    // Closing, not a result callback, starts the second step, so it runs for OK
                    // and Cancel alike; the second step checks DialogResult itself.
                    form.Closing += this.SplitLineForm_Closed;

                    form.Show();
                    form.BringToFront();
                }
            }
        }
        private void SplitLineForm_Closed(object sender, EventArgs e)
        {
            // The form is passed as interaction data so the second step can read its choice and
            // Tag.
            this.Application.Interaction(this.SplitLine2ndPart, sender);
        }
        private void SplitLine2ndPart(object sender, InteractionEventArgs e)
        {
            // ready to create after this interaction...
            ChooseFeatureClassForm f = e.Data as ChooseFeatureClassForm;
            if (f == null || f.DialogResult != System.Windows.Forms.DialogResult.OK)
                return;

            FeatureClass fClass = f.SelectedFeatureClass;
            SplitData splitData = (SplitData)f.Tag;
            UtilityLine selectedLine = splitData.selectedLine;

            // Both a chosen class and the stored line are needed to go on.
            if (fClass == null || selectedLine == null)
                return;

            UtilityPoint uPoint = null;
            try
            {
                UtilityFeatureClass uFClass = UtilityFeatureClassFactory.GetInstance(fClass);
                // The point is digitized and stored first; it is deleted again below if it touches
                // a different line.
                uPoint = uFClass.Digitize(this.Document, SuppressMode.NoAutoSplit) as UtilityPoint;
            }
            catch (System.Exception ex)
            {
                if (!ex.HandleException(this.Document, ProductInfo.CurrentProductName))
                    throw;
            }

            if (uPoint == null || uPoint.Point == null)
                return;

            // Any interacting utility line other than the selected one means the point was placed
            // elsewhere, so the new point is removed and the split is abandoned.
            foreach (UtilityFeature uFeature in uPoint.GetInteractingFeatures())
            {
                UtilityLine uLine = uFeature as UtilityLine;
                if (uLine != null && uLine.GeomFeature.FID != selectedLine.GeomFeature.FID)
                {
                    // new point isn't on selected line
                    try
                    {
                        uPoint.UtilityFeatureClass.DeleteFeature(uPoint);
                    }
                    catch (System.Exception ex)
                    {
                        if (!ex.HandleException(this.Document, ProductInfo.CurrentProductName))
                            throw;
                    }

                    this.Application.MessageBox(Resources.DigitizedPointIsNotOnSelectedLine, this.ApplicationName);
                    return;
                }
            }

            try
            {
                UtilityLine line1st, line2nd;
                // The two resulting lines are not used here; only the success flag decides whether
                // a message is shown.
                bool Ok = selectedLine.Split(this.Document, uPoint.Point, out line1st, out line2nd, splitData.hardSplit);

                if (!Ok)
                    this.Application.MessageBox(Resources.sSplitFailed, this.ApplicationName);
            }
            catch (System.Exception ex)
            {
                if (!ex.HandleException(this.Document, ProductInfo.CurrentProductName))
                    throw;
            }
        }

        //---------------------------

        /// <summary>
        /// called by pressing the menu item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExtractPoint_Click(object sender, MenuItemClickEventArgs e)
        {
            if (this.Document.IsAdminPreview)
            {
                this.Application.MessageBox(Resources.NoRealFunctionForAdminPreview);
                return;
            }

            this.Application.Interaction(this.ExtractPoint_Interaction);
        }

        private void ExtractPoint_Interaction(object sender, InteractionEventArgs e)
        {
            FeatureClass fClass = this.Document.SelectedTreeItem as FeatureClass;

            if (fClass != null)
            {
                var utilityFClass = UtilityFeatureClassFactory.GetInstance(fClass);
                
                if (utilityFClass != null)
                {
                    var uPoint = utilityFClass.SelectSingleFeatureInGraphic(this.Document) as UtilityPoint;
                    
                    if (uPoint == null) 
                        return;

                    try
                    {
                        // The true flag is passed through to ExtractFromNetwork unchanged.
                        uPoint.ExtractFromNetwork(this.Document, true);
                    }
                    catch (System.Exception ex)
                    {
                        if (!ex.HandleException(this.Document, ProductInfo.CurrentProductName))
                            throw;
                    }
                }
            }
        }

        internal string ApplicationName
        {
            get { return ProductInfo.CurrentProductName; }
        }

        #region Helper Methods
        /// <summary>
        /// Command registry entry; args[0] must be an attribute feature class, and an optional
        /// args[1] of true converts existing geometry instead of digitizing.
        /// </summary>
        private void CreateUtilityCommand(params object[] args)
        {
            if (args == null || args.Length == 0)
            {
                return;
            }
            FeatureClass featureClass = args[0] as FeatureClass;
            // Anything but an attribute class is ignored silently.
            if (featureClass == null || featureClass.Type != FeatureClassType.Attribute)
            {
                return;
            }
            UtilityFeatureClass utilityFClass = UtilityFeatureClassFactory.GetInstance(featureClass);
            if (utilityFClass == null)
            {
                ICommandAdapter commandAdapter = Document.ApplicationObject.Services.GetService(typeof(ICommandAdapter)) as ICommandAdapter;
                if (commandAdapter == null)
                {
                    throw new InvalidOperationException("No CommandAdapter service found");
                }
                commandAdapter.WriteMessage(Resources.DigitizeAttributeNotSupported);
                return;
            }

            // A missing or non-bool second argument means digitize.
            bool createFromGeometry = args.Length > 1 && args[1] is bool && (bool)args[1];
            if (createFromGeometry)
            {
                DoGeometryToUtilityConvert(utilityFClass);
                return;
            }

            try
            {
                // The document's edit-mode setting decides whether new features open in a form.
                if (((Autodesk.Map.IM.Map.MapSettings)Document.Map.DocumentSettings).OpenMaskInEditModus)
                {
                    utilityFClass.DigitizeMultipleWithMask(Document);
                }
                else
                {
                    utilityFClass.DigitizeMultiple(Document);
                }
            }
            catch (System.Exception ex)
            {
                if (!ex.HandleException(Document, ProductInfo.CurrentProductName))
                    throw;
            }
        }

        #region SUBSCRIBES

        /// <summary>
        /// THIS attach the plugin to the map events, once...
        /// </summary>
        private void AddRemoveFeatureClassHandlers(bool addEventHandlers)
        {
            // Adds or removes the same handlers on the same utilities, so Load and Unload stay
            // symmetric; utilities with a main utility are skipped both ways.
            foreach (Utility u in this.Document.Connection.Utilities)
            {
                // FIX 7751: do not request events for "line class only" utilities
                if (u.MainUtility != null) continue;

                // FIX ALIS04-3474; external cad users have limited featureclass privileges
                if (Product.Web !=
                    ProductInfo.CurrentlyRunning)
                {
                    if (addEventHandlers)
                    {
                        u.LineFeatureClass.Inserting += this.GeomFeature_Inserting_Desktop_1stPart;
                        u.PointFeatureClass.Inserting += this.GeomFeature_Inserting_Desktop_1stPart;

                        u.LineFeatureClass.Inserted += this.GeomFeature_Inserted_Desktop_2ndPart;
                        u.PointFeatureClass.Inserted += this.GeomFeature_Inserted_Desktop_2ndPart;
                    }
                    else
                    {
                        u.LineFeatureClass.Inserting -= this.GeomFeature_Inserting_Desktop_1stPart;
                        u.PointFeatureClass.Inserting -= this.GeomFeature_Inserting_Desktop_1stPart;

                        u.LineFeatureClass.Inserted -= this.GeomFeature_Inserted_Desktop_2ndPart;
                        u.PointFeatureClass.Inserted -= this.GeomFeature_Inserted_Desktop_2ndPart;
                    }

                    // Skips the deny handler registration below, so one utility never gets both
                    // handler sets.
                    continue;
                }

                // we have to check at this stage where to/not where to clone/redo attribute features
                if (addEventHandlers)
                {
                    u.LineFeatureClass.Inserting += this.GeomFeature_Deny_Inserting_Web;
                    u.PointFeatureClass.Inserting += this.GeomFeature_Deny_Inserting_Web;
                }
                else
                {
                    u.LineFeatureClass.Inserting -= this.GeomFeature_Deny_Inserting_Web;
                    u.PointFeatureClass.Inserting -= this.GeomFeature_Deny_Inserting_Web;
                }
            }
        }
        /// <summary>
        /// Stops at the first failing check, so later checks and their messages are skipped when an
        /// earlier one fails.
        /// </summary>
        private bool CheckConfiguration()
        {
            return this.CheckTopologyConfiguration() && this.CheckUtilityConfiguration() && this.CheckJobConfiguration();
        }

        /// <summary>
        /// FIX 8776: check the utility feature class configuration to avoid problems...
        /// </summary>
        /// <returns></returns>
        private bool CheckUtilityConfiguration()
        {
            ArrayList problemUtilties = new ArrayList();
            foreach (Utility ut in this.Document.Connection.Utilities)
            {
                // A utility is listed once when its geometry classes do not have the expected line
                // and point types; its attribute classes are then not checked.
                if (ut.LineFeatureClass.Type != FeatureClassType.LineString ||
                    ut.PointFeatureClass.Type != FeatureClassType.Point)
                {
                    problemUtilties.Add(ut.Name);
                    continue;
                }

                foreach (UtilityEntity ue in ut.Dictionary)
                {
                    // The break adds the utility only once, however many of its attribute classes
                    // are wrong.
                    if (ue.AttrFeatureClass.Type != FeatureClassType.Attribute)
                    {
                        problemUtilties.Add(ut.Name);
                        break;
                    }
                }
            }

            if (problemUtilties.Count == 0)
                return true;

            StringBuilder problems = new StringBuilder();
            foreach (string problemUtilty in problemUtilties)
            {
                problems.AppendFormat(CultureInfo.CurrentCulture, Resources.MessageBox_ConfigurationError_Item, problemUtilty).AppendLine();
            }
            string errorMesssage = string.Format(CultureInfo.CurrentCulture, Resources.errorUtilityConfiguration, problems.ToString());
            this.Application.MessageBox(errorMesssage, this.ApplicationName);

            return false;
        }

        /// <summary>
        /// Added to fix 8776.
        /// Indicates whether all utility feature classes and the connectivity class are either UpdateSafe or UpdateLegacy.
        /// </summary>
        /// <returns>True, if there is neither a utility feature class nor a connectivity class which mixes these modes.</returns>
        private bool CheckJobConfiguration()
        {
            ArrayList problemUtilties = new ArrayList();
            foreach (Utility ut in this.Document.Connection.Utilities)
            {
                // The line class sets the job mode; point, connectivity and attribute classes must
                // all match it.
                bool isUpdateSafe = ut.LineFeatureClass.IsJobEnabled;
                if (ut.PointFeatureClass.IsJobEnabled != isUpdateSafe)
                {
                    problemUtilties.Add(ut.Name);
                    continue;
                }

                if (ut.Topology.ConnectivityClass.IsJobEnabled != isUpdateSafe)
                {
                    problemUtilties.Add(ut.Name);
                    continue;
                }

                foreach (UtilityEntity ue in ut.Dictionary)
                {
                    if (ue.AttrFeatureClass.IsJobEnabled != isUpdateSafe)
                    {
                        problemUtilties.Add(ut.Name);
                        break;
                    }
                }
            }

            if (problemUtilties.Count == 0)
                return true;

            StringBuilder problems = new StringBuilder();
            foreach (string problemUtilty in problemUtilties)
            {
                problems.AppendFormat(CultureInfo.CurrentCulture, Resources.MessageBox_ConfigurationError_Item, problemUtilty).AppendLine();
            }

            string errorMesssage = string.Format(CultureInfo.CurrentCulture, Resources.errorJobConfiguration, problems.ToString());
            Application.MessageBox(errorMesssage, this.ApplicationName);

            return false;
        }

        /// <summary>
        /// FIX 7791: Check if the topology does exist, has a connectivity class
        /// and is initialized
        /// </summary>
        /// <returns></returns>
        private bool CheckTopologyConfiguration()
        {
            ArrayList topoProblems = new ArrayList();
            ArrayList stateProblems = new ArrayList();

            foreach (Utility u in this.Document.Connection.Utilities)
            {
                // A missing topology or one that is not logical is reported by utility name;
                // configuration faults are reported by topology name.
                Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology topo = this.Document.Connection.Topologies[u.TopologyID] as Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;
                if (topo == null)
                {
                    topoProblems.Add(u.Name);
                    continue;
                }

                if (topo.ConnectivityClass == null)
                {
                    stateProblems.Add(topo.Name);
                    continue;
                }

                if (!topo.Initialized)
                {
                    stateProblems.Add(topo.Name);
                    continue;
                }
            }

            // Both lists can produce a message in one call, each listing its own names.
            if (topoProblems.Count > 0)
            {
                StringBuilder problems = new StringBuilder();
                foreach (string problemUtilty in topoProblems)
                {
                    problems.AppendFormat(CultureInfo.CurrentCulture, Resources.MessageBox_ConfigurationError_Item, problemUtilty).AppendLine();
                }
                string errorMesssage = string.Format(CultureInfo.CurrentCulture, Resources.errorUtilitiesNoTopology, problems.ToString());
                this.Application.MessageBox(errorMesssage, this.ApplicationName);
            }

            if (stateProblems.Count > 0)
            {
                StringBuilder problems = new StringBuilder();
                foreach (string problemUtilty in stateProblems)
                {
                    problems.AppendFormat(CultureInfo.CurrentCulture, Resources.MessageBox_ConfigurationError_Item, problemUtilty).AppendLine();
                }

                string errorMesssage = string.Format(CultureInfo.CurrentCulture, Resources.errorTopologiesWrongConfigured, problems.ToString());
                this.Application.MessageBox(errorMesssage, this.ApplicationName);

                return false;
            }

            // Reaching here means no state problems, so the result depends only on missing
            // topologies.
            return topoProblems.Count == 0;
        }

        /// <summary>
        /// Add utility attribute feature classes again, if the "meta" tables are reloaded
        /// </summary>
        private void Connection_MetaTablesLoaded(object sender, System.EventArgs e)
        {
            this.AddRemoveFeatureClassHandlers(true);
        }

        /// <summary>
        /// 1st part inserting events
        /// </summary>
        private void GeomFeature_Inserting_Desktop_1stPart(object sender, FeatureCancelEventArgs e)
        {
            // skip this if the user/application does not do the utility stuff
            Autodesk.Map.IM.Data.Attribute initFC = e.Feature.Attributes["F_CLASS_ID_ATTR"];
            Attribute initFID = e.Feature.Attributes["FID_ATTR"];
            // Classes without both link attributes are not utility geometry classes and are left
            // alone.
            if (initFC == null || initFID == null) return;
            // If both links are already filled, the geometry is already attached, as with
            // converted or instantiated features, and no new attribute feature is created.
            if (!initFC.IsDBNull && !initFID.IsDBNull) return;

            FeatureClass nextFClass = sender as FeatureClass;
            Utility utility = this.Document.Connection.Utilities.GetUtility(nextFClass);
            // Attribute classes are looked up by the geometry type of the sending class, so a
            // point insert offers only point attribute classes and a line insert only line ones.
            IList<FeatureClass> attrFClasses = utility.Dictionary.GetFeatureClasses(nextFClass.Type);

            // nothing to handle, so exit and do NOT create an attribute feature
            if (attrFClasses.Count == 0) return;

            FeatureClass useFClass;
            // With exactly one candidate class the user is not asked; with several, a modal
            // chooser decides, and cancelling it or choosing nothing cancels the geometry insert
            // too.
            if (1 == attrFClasses.Count)
            {
                useFClass = attrFClasses[0];
            }
            else
            {
                ChooseFeatureClassForm form = new ChooseFeatureClassForm(this.Document, attrFClasses);
                form.Title = this.ApplicationName;
                form.Tag = e.Feature;
                form.Instruction = Resources.errorDigitizedGeometryNoAttributeFeature;
                form.HelpContext = Resources.Help_CreateAttrFeature_Context;
                form.Desktop.ShowDialog();

                if (System.Windows.Forms.DialogResult.OK != form.DialogResult)
                {
                    e.Cancel = true;
                    return;
                }

                useFClass = form.SelectedFeatureClass;
                if (useFClass == null)
                {
                    e.Cancel = true;
                    return;
                }
            }

            // Fix 882/54 : set attribute IDs after explicit questioning
            this._toInsertAttrFeature = useFClass.CreateFeature();

            initFC.Value = useFClass.ID;

            // This FID is the key the Inserted handler compares against to recognise its own
            // event.
            initFID.Value = this._toInsertAttrFeature.FID;
        }
        /// <summary>
        /// 2nd part inserting events
        /// </summary>
        private void GeomFeature_Inserted_Desktop_2ndPart(object sender, FeatureEventArgs e)
        {
            // skip this if the user/application does not do the utility stuff
            if (this._toInsertAttrFeature == null) return;

            // WARNING: ATTENTIO: WE EXPECT THAT THIS MATCH...WE HAVE CORRECT FIDs
            if (this._toInsertAttrFeature.FID != e.Feature.Attributes["FID_ATTR"].ValueLong)
            {
                // not our event ... seems that this can happben due to the new asyncron template instantiation
                return;
            }

            // Insert the to-insert attribute Feature
            this._toInsertAttrFeature.FeatureClass.InsertFeature(ref this._toInsertAttrFeature);
            this._toInsertAttrFeature = null;
        }

        /// <summary>
        /// enforce AttrFeature connection for webmap (no custom creation)
        /// </summary>
        private void GeomFeature_Deny_Inserting_Web(object sender, FeatureCancelEventArgs e)
        {
            // skip this if the user/application does not do the utility stuff
            Attribute initFC = e.Feature.Attributes["F_CLASS_ID_ATTR"];
            Attribute initFID = e.Feature.Attributes["FID_ATTR"];
            // Classes without the link attributes are not utility geometry and pass through
            // unchanged.
            if (initFC == null || initFID == null) return;

            if (initFC.IsDBNull || initFID.IsDBNull)
            {
                e.Cancel = true;

                this.Application.MessageBox(Resources.errorNoUtilityGeometryFeaturesOnly, this.ApplicationName);
                return;
            }
        }

        #endregion
        #endregion
        /// <summary>
        /// Get the list of utility attribute features corresponding to utility geometry features that
        /// are to be instantiated as part of a template instantiation and are not already subject to instantiation as
        /// source features.
        /// </summary>
        /// <param name="document">current area document</param>
        /// <param name="features">a collection of features to be instantiated</param>
        /// <param name="fidsToIgnore">special parameter to exclude certain attribute fids (see below)</param>
        /// <returns></returns>
        /// <remarks>Please be aware that this is called by the "webscheduler" too!!!</remarks>
        public static ICollection<Feature> GetUtilityFeaturesForTemplate(Document document,
            ICollection<Feature> features, ICollection<long> fidsToIgnore)
        {
            var attrFeaturesToCreate = new Collections.Generic.HashMap<long, Feature>(Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance);
            foreach (var feature in features)
            {
                // fix 7111: we do not create attribute feature for attribute feature on template instantiating... see below "foreach (Feature fe in features)"
                if (fidsToIgnore.Contains(feature.FID)) continue;
                
                switch (feature.FeatureClass.Type)
                {
                    case FeatureClassType.LineString:
                    case FeatureClassType.Point:
                        foreach (Utility utility in document.Connection.Utilities)
                        {
                            // Only geometry features of a utility's point or line class are
                            // mapped; the first matching utility ends the search.
                            if (feature.FeatureClass.ID != utility.PointFeatureClassID &&
                                feature.FeatureClass.ID != utility.LineFeatureClassID) continue;

                            UtilityFeatureClass utilityFClass = UtilityFeatureClassFactory.GetInstance(feature);
                            if (utilityFClass == null) break;

                            UtilityFeature uFeature = utilityFClass.GetUtilityFeature(feature);
                            if (uFeature.AttrFeature == null) break;
                            // Attribute features in the exclusion set are not added.
                            if (fidsToIgnore.Contains(uFeature.AttrFeature.FID)) break;
                            attrFeaturesToCreate.Put(uFeature.AttrFeature.FID, uFeature.AttrFeature);

                            break;
                        }
                        break;
                }
            }
            // BUGFIX 9533 - we need to make sure that created/modified webor bydefinition features are also processed.
            foreach (Feature feature in features)
            {
                attrFeaturesToCreate.Remove(feature.FID);
            }
            return attrFeaturesToCreate.Values;
        }

        /// <summary>
        /// Point rules run before line rules in each template hook; either set is skipped when the
        /// connection has none.
        /// </summary>
        public static void TemplateInstantiating(Document document, ICollection<Feature> newFeatures)
        {
            UtilityPointFeatureRules utilityFRP = UtilityPointFeatureRules.GetInstance(document.Connection);
            if (utilityFRP != null)
                utilityFRP.TemplateInstantiating(newFeatures);

            UtilityLineFeatureRules utilityFRL = UtilityLineFeatureRules.GetInstance(document.Connection);
            if (utilityFRL != null)
                utilityFRL.TemplateInstantiating(newFeatures);
        }

        public static void TemplateInstantingDone(Document document, ICollection<Feature> newFeatures)
        {
            UtilityPointFeatureRules utilityFRP = UtilityPointFeatureRules.GetInstance(document.Connection);
            if (utilityFRP != null)
                utilityFRP.TemplateInstantingDone(newFeatures);

            UtilityLineFeatureRules utilityFRL = UtilityLineFeatureRules.GetInstance(document.Connection);
            if (utilityFRL != null)
                utilityFRL.TemplateInstantingDone(newFeatures);
        }

        public static void TemplateInstanceModifying(Document document, ICollection<Feature> newFeatures)
        {
            UtilityPointFeatureRules utilityFRP = UtilityPointFeatureRules.GetInstance(document.Connection);
            if (utilityFRP != null)
                utilityFRP.TemplateInstanceModifying(newFeatures);

            UtilityLineFeatureRules utilityFRL = UtilityLineFeatureRules.GetInstance(document.Connection);
            if (utilityFRL != null)
                utilityFRL.TemplateInstanceModifying(newFeatures);
        }

        public static void TemplateInstanceModified(Document document, ICollection<Feature> newFeatures)
        {
            UtilityPointFeatureRules utilityFRP = UtilityPointFeatureRules.GetInstance(document.Connection);
            if (utilityFRP != null)
                utilityFRP.TemplateInstanceModified(newFeatures);

            UtilityLineFeatureRules utilityFRL = UtilityLineFeatureRules.GetInstance(document.Connection);
            if (utilityFRL != null)
                utilityFRL.TemplateInstanceModified(newFeatures);
        }

        /// <summary>
        /// Owner window for task dialogs shown by this plugin
        /// </summary>
        private class AutoCadWindowWrapper : System.Windows.Forms.IWin32Window
        {
            private IntPtr _hwnd;
            public AutoCadWindowWrapper(IntPtr handle)
            {
                _hwnd = handle;
            }
            public AutoCadWindowWrapper()
            {
                // Uses the current process's main window as owner; this handle can be zero when
                // the process has no main window.
                _hwnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
            }
            #region IWin32Window Members
            public IntPtr Handle
            {
                get { return _hwnd; }
            }
            #endregion
        }

        /// <summary>
        /// Pending attribute feature between the Inserting and Inserted handlers; it holds at most
        /// one feature at a time, so a second Inserting before the first Inserted replaces it.
        /// </summary>
        private Feature _toInsertAttrFeature;
        /// <summary>
        /// Carries the line and split mode from the first split step to the second through the
        /// form's Tag.
        /// </summary>
        private struct SplitData
        {
            internal bool hardSplit;
            internal UtilityLine selectedLine;
        }
    }
}
