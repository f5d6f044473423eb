/*
 * Links location features in a schematic or generalized view to their real-world features in the
 * document. OnLoad hooks the map's digitizing and highlighting events, the Inserting and Inserted
 * events of the location classes, and the connection's MetaTablesLoaded event; it then loads and
 * registers the schematics plug-ins and checks privileges. OnUnload removes the same
 * subscriptions. Before digitizing, the map's target class is replaced by the selected location's
 * class of matching geometry. After digitizing, or while inserting, each new location feature is
 * linked to a newly created real-world feature through F_CLASS_ID_GEOM, F_CLASS_ID_ATTR, FID_GEOM
 * and FID_ATTR, and highlighting and info dialogs follow those links back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.Doc.Schematics;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Map;
using static Autodesk.Map.IM.Map.MapLogic;
using Autodesk.Map.IM.PlugInHandler;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Schematics.Core;
using Autodesk.Map.IM.Schematics.Core.PlugInFramework;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Utilities.App.Forms;
using Autodesk.Map.IM.Schematics.UI.Properties;
using log4net;
using Autodesk.Map.IM.Schematics.UI.Utils;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Schematics.UI
{
    /// <summary>Schematics DocumentPlugIn.
    /// </summary>
    public class DocumentPlugIn : global::Autodesk.Map.IM.Forms.DocumentPlugIn
    {
        #region Constants

        /// <summary>
        /// The only name handed to Handler.LoadPlugIns when LoadPlugIns asks the handler for
        /// plug-ins.
        /// </summary>
        private const string PlugInName = "SchematicPlugIn";
        /// <summary>
        /// Column holding a feature's own ID. It is the fallback ID for info dialogs, one of the
        /// matched columns in highlight queries, and the column name given to
        /// BuildMultipleInConditionsEnumerable.
        /// </summary>
        private const string FID_COLUMN = "FID";

        #endregion

        #region Fields
        
        /// <summary>
        /// Receives warnings when a plug-in cannot be instantiated or when the highlight lookup
        /// fails.
        /// </summary>
        private readonly ILog logger = LogManager.GetLogger(typeof(DocumentPlugIn));
        /// <summary>
        /// Created in LoadPlugIns and emptied and nulled by UnloadPlugIns; the plug-in instances
        /// themselves are registered with SchematicsPlugInManager.
        /// </summary>
        private List<SchematicsPlugIn> plugins;
        /// <summary>
        /// Application, document and connection are cached by LoadPlugIns during OnLoad, and the
        /// handlers that read these fields rely on OnLoad having run first.
        /// </summary>
        private Application application;
        private Document document;
        private TBConnection connection;
        /// <summary>Saves FC of the feature, selected for digitizing
        /// <para/> Used for events occuring during digitizing mode
        /// </summary>
        private FeatureClass featureClassSelectedToDigitize;
        
        /// <summary>Used to save created Feature instance between two events - "Inserting" and "Inserted"
        /// <para/> During "Inserting" event we create a new representation feature and location feature
        /// </summary>
        private Feature featureToInsert;

        #endregion //Fields

        #region ctor

        /// <summary>Initializes a new instance of the DocumentPlugIn class.
        /// </summary>
        public DocumentPlugIn()
            : base()
        {
            // Subscribed at construction, before OnLoad, while the handler reads the document
            // field that is assigned only in LoadPlugIns.
            base.Info += this.OnDocumentPlugInInfo;
        }

        #endregion //ctor

        #region Event-Handlers

        /// <summary>
        /// Handles a request to open an info dialog for a feature class name and filter. If that
        /// class fills one of the four slots (point, line, polygon, collection) of any location
        /// definition, the matching features are shown in their attribute classes' dialogs, and the
        /// request's filter and dialog name are blanked.
        /// </summary>
        private void OnDocumentPlugInInfo(object sender, InfoEventArgs e)
        {
            LocationDefList locationDefs = this.document.Connection.LocationDefs;

            // Without location definitions there is nothing to redirect, so the event passes
            // through unchanged.
            if (locationDefs.Count == 0)
            {
                return;
            }

            string whereClause = e.Filter;
            // The dialog name is used as the feature class key. A null result leaves the event
            // unchanged.
            FeatureClass featureClass = this.document.Connection.FeatureClasses[e.DialogName];

            if (featureClass == null)
            {
                return;
            }

            foreach (LocationDef locationDef in locationDefs)
            {
                // A class matches only in the slot of its own geometry type. For example, a Point
                // class matches through PointFeatureClassID and never through LineFeatureClassID,
                // even when the IDs are equal.
                if (featureClass.Type == FeatureClassType.Point && featureClass.ID == locationDef.PointFeatureClassID
                    || featureClass.Type == FeatureClassType.LineString && featureClass.ID == locationDef.LineFeatureClassID
                    || featureClass.Type == FeatureClassType.Polygon && featureClass.ID == locationDef.PolygonFeatureClassID
                    || featureClass.Type == FeatureClassType.Collection && featureClass.ID == locationDef.CollectionFeatureClassID)
                {
                    // The where clause was read before the loop, so every matching location
                    // definition opens the dialogs with the original filter even after it has been
                    // blanked.
                    this.OpenGenericDialog(featureClass, whereClause);
                    // Blanked after the dialogs are shown, so whoever reads the event next sees an
                    // empty filter and dialog name.
                    e.Filter = "";
                    e.DialogName = "";
                }
            }
        }

        /// <summary>
        /// Splits the features selected by whereClause by the attribute class they point to.
        /// Features with non-null F_CLASS_ID_ATTR and FID_ATTR are grouped as class ID to distinct
        /// FID_ATTR values, and all other features contribute their own FID. Each group opens in
        /// its attribute class's dialog, and the leftover FIDs open last in the queried class's
        /// dialog.
        /// </summary>
        private void OpenGenericDialog(FeatureClass featureClass, string whereClause)
        {
            // A null class or an empty where clause shows nothing; an empty clause is not treated
            // as select-all.
            if (featureClass != null && !string.IsNullOrEmpty(whereClause))
            {
                FeatureList selectedFeatures = featureClass.GetFeatures(false, whereClause);
                Dictionary<long, List<long>> dialogData = new Dictionary<long, List<long>>();
                List<long> dataWithoutFClassID = new List<long>();
                // Example: rows (F_CLASS_ID_ATTR 7, FID_ATTR 100), (7, 101), (7, 100) and (9, 5),
                // plus one row with null links and FID 33, give {7: [100, 101], 9: [5]} and a
                // leftover list of [33].
                foreach (Feature item in selectedFeatures)
                {
                    Attribute fclassIdAttribute = item.Attributes["F_CLASS_ID_ATTR"];
                    Attribute fidAttribute = item.Attributes["FID_ATTR"];
                    Attribute fidColumn = item.Attributes[DocumentPlugIn.FID_COLUMN];
                    if (fclassIdAttribute != null && fidAttribute != null && (!fclassIdAttribute.IsDBNull && !fidAttribute.IsDBNull))
                    {
                        // Group by fCode
                        if (!dialogData.ContainsKey(fclassIdAttribute.ValueLong))
                        {
                            // The first FID seen for a class ID starts that class's list.
                            List<long> tmpDialogFids = new List<long>() { fidAttribute.ValueLong };
                            dialogData.Add(fclassIdAttribute.ValueLong, tmpDialogFids);
                        }
                        else if (fclassIdAttribute != null && fidAttribute != null && (!fclassIdAttribute.IsDBNull && !fidAttribute.IsDBNull))
                        {
                            List<long> tmpDialogFids = dialogData[fclassIdAttribute.ValueLong];
                            // A repeated FID_ATTR for the same class is dropped, so each attribute
                            // feature is listed only once.
                            if (tmpDialogFids != null && !tmpDialogFids.Contains(fidAttribute.ValueLong))
                            {
                                tmpDialogFids.Add(fidAttribute.ValueLong);
                                // The stored list is the same reference that was just changed, so
                                // this assignment writes back the same object.
                                dialogData[fclassIdAttribute.ValueLong] = tmpDialogFids;
                            }
                        }
                    }
                    else if (fidColumn != null)
                    {
                        // Rows without the link attributes, or with a null link value, fall back
                        // to their own FID and appear in the queried class's dialog.
                        dataWithoutFClassID.Add(fidColumn.ValueLong);
                    }
                }

                // Call dialogs
                foreach (KeyValuePair<long, List<long>> dialog in dialogData)
                {
                    // The key is an attribute feature class ID. ShowGenericDialog skips the group
                    // if this lookup yields null.
                    FeatureClass fcForDataDICT = this.document.Connection.FeatureClasses[dialog.Key];
                    List<long> fidsForDataDICT = dialogData[dialog.Key];
                    this.ShowGenericDialog(fcForDataDICT, fidsForDataDICT);
                }
                // Called even when no row lacked links; ShowGenericDialog ignores an empty list.
                this.ShowGenericDialog(featureClass, dataWithoutFClassID);
            }
        }

        /// <summary>
        /// Opens the dialog registered under the class name with the given FIDs. A null class, a
        /// null or empty list, or a class without a dialog shows nothing.
        /// </summary>
        private void ShowGenericDialog(FeatureClass featureClass, List<long> fids)
        {
            if (featureClass != null && fids != null && fids.Count > 0)
            {
                Dialog dlg = this.document.Dialogs.Item(featureClass.Name);
                if (dlg != null)
                {
                    dlg.Show(fids.ToArray());
                }
            }
        }

        /// <summary>Called as soon as plug-in is being initialized.</summary>
        /// <param name="sender"><see cref="global::Autodesk.Map.IM.Forms.DocumentPlugIn"/>.</param>
        /// <param name="e">The event data.</param>
        public override void OnLoad(object sender, EventArgs e)
        {
            // Passing false attaches the insert handlers to the location classes.
            // MetaTablesLoaded, subscribed next, hooks them again after each metadata load.
            this.AddFeatureClassHandlers(false);

            base.Document.Connection.MetaTablesLoaded += this.OnConnectionMetaTablesLoaded;
            // Map events are hooked only when the document has a map, and OnUnload checks the same
            // condition before unhooking them.
            if (base.Document.Map != null)
            {
                base.Document.Map.BeforeDigitizing += this.OnMapBeforeDigitizing;
                base.Document.Map.AfterDigitizing += this.OnMapAfterDigitizing;
                base.Document.Map.BeforeHighlighting += this.OnMapBeforeHighlighting;
            }

            // Register SchematicsSettings
            Facade.Instance.RegisterSettings(base.Document.Connection);

            // Assigns the application, document and connection fields that the map and insert
            // handlers use, then registers the plug-ins.
            this.LoadPlugIns();

            // Shows at most one privilege warning: the one for the first location definition that
            // has a failing class.
            this.VerifyFeatureClassPermissions();

            // The base load runs last, after all subscriptions, registrations and checks.
            base.OnLoad(sender, e);
        }

        /// <summary>
        /// Checks the four classes of each location definition with the one-argument overload. It
        /// builds a message from the header formatted with the location name, one caption per
        /// failing class, and the advice line.
        /// </summary>
        private void VerifyFeatureClassPermissions()
        {
            foreach (LocationDef locationDef in this.Document.Connection.LocationDefs)
            {
                // If any features class is not editable then display a message box.
                bool sholdShowMessageBox = false;
                StringBuilder messageToDisplay =
                    new StringBuilder();

                messageToDisplay.AppendFormat(Resources.InvalidPrivilegeSettings,
                    locationDef.Name);
                messageToDisplay.AppendLine();

                // A null class passes the check, so a location without, say, a polygon class adds
                // no line for it.
                FeatureClass featureClassToCheck = this.Document.Connection.FeatureClasses[locationDef.PointFeatureClassID];
                if (this.VerifyFeatureClassPermissions(featureClassToCheck) == false)
                {
                    messageToDisplay.AppendLine(featureClassToCheck.Caption);
                    sholdShowMessageBox = true;
                }
                featureClassToCheck = this.Document.Connection.FeatureClasses[locationDef.LineFeatureClassID];
                if (this.VerifyFeatureClassPermissions(featureClassToCheck) == false)
                {
                    messageToDisplay.AppendLine(featureClassToCheck.Caption);
                    sholdShowMessageBox = true;
                }
                featureClassToCheck =
                    this.Document.Connection.FeatureClasses[locationDef.PolygonFeatureClassID];
                if (this.VerifyFeatureClassPermissions(featureClassToCheck) == false)
                {
                    messageToDisplay.AppendLine(featureClassToCheck.Caption);
                    sholdShowMessageBox = true;
                }
                featureClassToCheck =
                    this.Document.Connection.FeatureClasses[locationDef.CollectionFeatureClassID];
                if (this.VerifyFeatureClassPermissions(featureClassToCheck) == false)
                {
                    messageToDisplay.AppendLine(featureClassToCheck.Caption);
                    sholdShowMessageBox = true;
                }

                // A location whose classes all pass produces no message, and the loop moves on to
                // the next location.
                if (sholdShowMessageBox)
                {
                    messageToDisplay.AppendLine(Resources.YouAreStronglyAdvisedToFixPrivileges);

                    this.Document.ApplicationObject.MessageBox(messageToDisplay.ToString(), Resources.SchematicsFlyInTitle);

                    break; // Just need to check this once.
                }
            }
        }

        /// <summary>
        /// Returns true for a null class, so a missing class never triggers the warning. Otherwise
        /// it asks the class whether an operation with the PrivilegeType enum's default value is
        /// allowed.
        /// </summary>
        private bool VerifyFeatureClassPermissions(FeatureClass fc)
        {
            return fc == null || fc.IsDatabaseOperationAllowed(default(PrivilegeType));
        }

        /// <summary>Loads the <see cref="SchematicsPlugIn">SchematicsPlugIn</see>.
        /// </summary>
        private void LoadPlugIns()
        {
            // Every later handler reads these cached fields. The rest of the method runs only if
            // all three are non-null.
            this.application = this.Application;
            this.document = this.Document;
            this.connection = this.document.Connection;

            if (this.application != null && this.document != null && this.connection != null)
            {
                this.plugins = new List<SchematicsPlugIn>();
                // The handler is bound to this connection and to the application's workspace ID.
                var handler = new Handler(this.connection, this.application.Workspace.ID);
                handler.LoadPlugIns(
                    new string[]
                    {
                        PlugInName
                    });

                foreach (Autodesk.Map.IM.PlugInHandler.PlugIn plugin in handler.LoadedPlugIns)
                {
                    try
                    {
                        // An instance that is not a SchematicsPlugIn is skipped without any
                        // message.
                        SchematicsPlugIn schematicPlugIn = plugin.CreateInstance() as SchematicsPlugIn;
                        if (schematicPlugIn != null)
                        {
                            // Registration is keyed by the system-connection document that has
                            // this document's name, and OnUnload unregisters with the same key.
                            SchematicsPlugInManager.Instance.Register(schematicPlugIn,
                                document.Connection.TBSysConnection.Documents[base.Document.Name]);
                        }
                    }
                    catch (IndustryModelException e)
                    {
                        // Only an IndustryModelException is caught here. The plug-in's assembly,
                        // namespace, class and company are logged, the user is told, and the loop
                        // continues with the next plug-in.
                        this.logger.Warn(string.Format(CultureInfo.InvariantCulture, "The following PlugIn cannot be loaded:\r\n- Assembly name: {0}\r\n- Namespace: {1}\r\n- Class name: {2}\r\n- Company info: {3}", plugin.AssemblyName, plugin.Namespace, plugin.ClassName, plugin.Company), e);

                        this.Application.MessageBox(e.Message);
                    }
                }
            }
        }

        /// <summary>Unloads the plug-in.
        /// <para/>
        /// Releases used resources.
        /// </summary>
        /// <param name="sender"><see cref="global::Autodesk.Map.IM.Forms.DocumentPlugIn"/>.</param>
        /// <param name="e">The event data.</param>
        public override void OnUnload(object sender, EventArgs e)
        {
            // Passing true detaches the same Inserting and Inserted handlers that OnLoad and
            // OnConnectionMetaTablesLoaded attached.
            this.AddFeatureClassHandlers(true);
            base.Document.Connection.MetaTablesLoaded -= this.OnConnectionMetaTablesLoaded;
            if (base.Document.Map != null)
            {
                base.Document.Map.BeforeDigitizing -= this.OnMapBeforeDigitizing;
                base.Document.Map.AfterDigitizing -= this.OnMapAfterDigitizing;
                base.Document.Map.BeforeHighlighting -= this.OnMapBeforeHighlighting;
            }

            // Clears the local list before the plug-ins are unregistered from the manager.
            this.UnloadPlugIns();
            // Uses the document field cached by LoadPlugIns, so it depends on OnLoad having run.
            Autodesk.Map.IM.Schematics.Core.PlugInFramework.SchematicsPlugInManager.Instance.Unregister(document.Connection.TBSysConnection.Documents[base.Document.Name]);
            base.OnUnload(sender, e);
        }

        /// <summary>Unloads all initialized <see cref="SchematicsPlugIn"/>.
        /// <para/>
        /// Releases used resources.
        /// </summary>
        private void UnloadPlugIns()
        {
            // Returns early if the list is null, so calling it again, or before LoadPlugIns
            // created the list, does nothing.
            if (this.plugins == null)
            {
                return;
            }

            if (this.plugins.Count > 0)
            {
                this.plugins.Clear();
            }

            this.plugins = null;
        }

        /// <summary>Occurs before digitizing feature.
        /// <para/>
        /// This is for writing Representation Feature: Point or LineString.
        /// </summary>
        /// <param name="sender">The Map that raised the event (the plug-ins's document Map).</param>
        /// <param name="e">Provides information about the target feature class (at which the digitized feature will be inserted).</param>
        private void OnMapBeforeDigitizing(object sender, BeforeDigitizingCancelEventArgs e)
        {
            // Read Representation FC
            FeatureClass representationFC = e.OriginalFeatureClass;
            // Stored before any check, including a null one, so the Inserting handler can compare
            // the class being inserted with the class the user started from.
            this.featureClassSelectedToDigitize = representationFC;

            if (representationFC == null)
            {
                // Without an original class, digitizing proceeds and the target stays as the map
                // chose it.
                e.Cancel = false;
                return;
            }
            
            // Prepare target FC
            FeatureClass schemaorGeneralizationFeatureClassToDigitize = null;
            SchemaPlan currentSchemaplan = null;
            // The selected location decides the target. If none is selected, digitizing is
            // cancelled with a message.
            LocationDef locationDef = this.document.Connection.LocationDefs.Selected;
            if (locationDef == null)
            {
                this.Application.MessageBox(Resources.NoRepresentationSelected, ProductInfo.CurrentProductName);
                e.Cancel = true;
            }
            else
            {
                Document doc = document;
                // Representation classes of the selected location, and a utility's own point or
                // line class, are digitized directly with no topology or type checks.
                if (this.IsRepresentationFeatureClass(representationFC) || this.IsUtilityPointLineStringFeatureClass(representationFC))
                {
                    // by pass the checks for direct insertion of representation and utility featureclasses !!!!
                    e.FeatureClassToDigitize = representationFC;
                    e.Cancel = false;
                    return;
                }

                // A location with a schema plan takes the schematic path: the class must be in the
                // plan's topology, and only point or line is allowed. Any other location takes the
                // generalization path, where all four geometry types map to the location's
                // classes.
                currentSchemaplan = this.GetSchemaplan(locationDef);

                // Check topology
                if (currentSchemaplan != null)
                {
                    // Check if topology is loaded
                    if (doc.Connection.Topologies[currentSchemaplan.TopologyID] != null)
                    {
                        // Get geometry master
                        UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(representationFC);
                        // A utility attribute class is replaced by its geometry class, because
                        // both the topology membership and the geometry type are taken from the
                        // geometry class.
                        if (utilityFeatureClass != null)
                        {
                            representationFC = utilityFeatureClass.GeomFeatureClass;
                        }

                        // Check if FC is connected to a topology of schemaplan
                        bool isFcPartOfTopology = false;
                        Topology topology = doc.Connection.Topologies[currentSchemaplan.TopologyID];

                        // Membership is tested with == against each class of the plan's topology.
                        foreach (FeatureClass fc in topology.FeatureClasses)
                        {
                            if (fc == representationFC)
                            {
                                isFcPartOfTopology = true;
                                break;
                            }
                        }

                        if (isFcPartOfTopology)
                        {
                            // Select target
                            if (representationFC.Type == FeatureClassType.Point)
                            {
                                // Example: a LineString geometry class in the plan's topology
                                // targets the location's LineFeatureClassID class. A Polygon class
                                // is cancelled even when it belongs to the topology.
                                schemaorGeneralizationFeatureClassToDigitize = doc.Connection.FeatureClasses[locationDef.PointFeatureClassID];
                                if (schemaorGeneralizationFeatureClassToDigitize == null)
                                {
                                    this.Application.MessageBox(Resources.SchemaPlanPointFCNotFound, ProductInfo.CurrentProductName);
                                    e.Cancel = true;
                                    return;
                                }
                            }
                            else if (representationFC.Type == FeatureClassType.LineString)
                            {
                                schemaorGeneralizationFeatureClassToDigitize = doc.Connection.FeatureClasses[locationDef.LineFeatureClassID];
                                if (schemaorGeneralizationFeatureClassToDigitize == null)
                                {
                                    this.Application.MessageBox(Resources.SchemaPlanLineStringFCNotFound, ProductInfo.CurrentProductName);
                                    e.Cancel = true;
                                    return;
                                }
                            }
                            else
                            {
                                this.Application.MessageBox(Resources.SchemaPlanSupportedFCTypes, ProductInfo.CurrentProductName);
                                e.Cancel = true;
                                return;
                            }
                        }
                        else
                        {
                            // The message names the rejected class caption and the topology it is
                            // missing from.
                            this.Application.MessageBox(string.Format(Resources.SchemaPlanFCNotPartOfTopology, representationFC.Caption, topology.Name), ProductInfo.CurrentProductName);
                            e.Cancel = true;
                            return;
                        }
                    }
                    else
                    {
                        this.Application.MessageBox(string.Format(Resources.NoTopologyAssignedToSchemaPlan, locationDef.Name), ProductInfo.CurrentProductName);
                        e.Cancel = true;
                        return;
                    }
                }
                else  // ####################################  G E N E R A L I S I E R U N G  ####################################
                {
                    // Get geometry master
                    UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(representationFC);
                    // As on the schema plan path, an attribute class is replaced by its geometry
                    // class before its type picks the target.
                    if (utilityFeatureClass != null)
                    {
                        representationFC = utilityFeatureClass.GeomFeatureClass;
                    }

                    // Each geometry type picks the location slot of the same type. A missing class
                    // cancels digitizing with a message specific to that type.
                    if (representationFC.Type == FeatureClassType.Point)
                    {
                        schemaorGeneralizationFeatureClassToDigitize = doc.Connection.FeatureClasses[locationDef.PointFeatureClassID];
                        if (schemaorGeneralizationFeatureClassToDigitize == null)
                        {
                            this.Application.MessageBox(Resources.GeneralizationPointFCNotFound, ProductInfo.CurrentProductName);
                            e.Cancel = true;
                            return;
                        }
                    }
                    else if (representationFC.Type == FeatureClassType.LineString)
                    {
                        schemaorGeneralizationFeatureClassToDigitize = doc.Connection.FeatureClasses[locationDef.LineFeatureClassID];
                        if (schemaorGeneralizationFeatureClassToDigitize == null)
                        {
                            this.Application.MessageBox(Resources.GeneralizationLineStringFCNotFound, ProductInfo.CurrentProductName);
                            e.Cancel = true;
                            return;
                        }
                    }
                    else if (representationFC.Type == FeatureClassType.Polygon)
                    {
                        schemaorGeneralizationFeatureClassToDigitize = doc.Connection.FeatureClasses[locationDef.PolygonFeatureClassID];
                        if (schemaorGeneralizationFeatureClassToDigitize == null)
                        {
                            this.Application.MessageBox(Resources.GeneralizationPolygonFCNotFound, ProductInfo.CurrentProductName);
                            e.Cancel = true;
                            return;
                        }
                    }
                    else if (representationFC.Type == FeatureClassType.Collection)
                    {
                        schemaorGeneralizationFeatureClassToDigitize = doc.Connection.FeatureClasses[locationDef.CollectionFeatureClassID];
                        if (schemaorGeneralizationFeatureClassToDigitize == null)
                        {
                            this.Application.MessageBox(Resources.GeneralizationCollectionFCNotFound, ProductInfo.CurrentProductName);
                            e.Cancel = true;
                            return;
                        }
                    }
                    else
                    {
                        this.Application.MessageBox(Resources.GeneralizationSupportedFCTypes, ProductInfo.CurrentProductName);
                        e.Cancel = true;
                        return;
                    }
                }
                
                // Reached only when a target was found, because every failing branch above has
                // already cancelled and returned.
                e.FeatureClassToDigitize = schemaorGeneralizationFeatureClassToDigitize;
                e.Cancel = false;
            }
        }

        /// <summary>
        /// Occurs after feature has been digitized.
        /// </summary>
        /// <param name="sender">MapControl sending the Feature.</param>
        /// <param name="e">Provides information about the inserted feature: Object Class Geometry, Object Class Attribute</param>
        private void OnMapAfterDigitizing(object sender, AfterDigitizingEventArgs e)
        {
            FeatureList features = new FeatureList();
            // The original class decides which branch creates the real-world features.
            FeatureClass featureClassToDigitize = e.OriginalFeatureClass;
            FeatureClass representationFeatureClass = e.RepresentationFeatureClass;
            FeatureList locationFeatures = e.LocationFeatures;

           
            // by pass the creation of the features if the selected target FC is the utility FC because there is nothing to do here !!!!
            if (this.IsRepresentationFeatureClass(featureClassToDigitize) || this.IsUtilityPointLineStringFeatureClass(featureClassToDigitize))
            {
                // Digitizing straight into representation or utility classes needs no second
                // feature, so the location features themselves are reported as the real-world
                // features.
                e.RealWorldFeatures = e.LocationFeatures;
                return;
            }

            // Handle creation of features
            try
            {
                // A utility class supplies an attribute class for the new features and a geometry
                // class for the link; any other class is used for both.
                UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(featureClassToDigitize);
                if (utilityFeatureClass != null)
                {
                    // Handle Schematics  (when selected location is not default location)
                    foreach (Feature locationFeature in locationFeatures)
                    {
                        // Created in memory. Its FID is read below before InsertFeatures runs, so
                        // the link values come from CreateFeature.
                        Feature attributeFeature = utilityFeatureClass.AttrFeatureClass.CreateFeature();

                        features.Add(attributeFeature);

                        // Links the location feature: the geometry class ID comes from the
                        // utility, and the attribute class ID and FID come from the new feature.
                        // FID_GEOM is not set in this branch.
                        locationFeature.Attributes["F_CLASS_ID_GEOM"].Value = utilityFeatureClass.GeomFeatureClass.ID;
                        locationFeature.Attributes["F_CLASS_ID_ATTR"].Value = attributeFeature.FeatureClass.ID;
                        locationFeature.Attributes["FID_ATTR"].Value = attributeFeature.FID;
                    }
                    
                    // Save the attribute features, to create the respective record in the attribute feature class.
                    // this will create the attribute feature table record.
                    if (features.Count > 0)
                    {
                        // All attribute features are inserted in one call, and only when there was
                        // at least one location feature.
                        utilityFeatureClass.AttrFeatureClass.InsertFeatures(features);
                    }
                }
                else // Handle Generalization  (when selected location is default location)
                {
                    // Fetch field informations of location feature class
                    foreach (Feature locationFeature in locationFeatures)
                    {
                        Feature attributeFeature = featureClassToDigitize.CreateFeature();

                        features.Add(attributeFeature);

                        // Both class IDs and both FIDs point to the same new feature. Example: a
                        // new FID 500 in class 12 sets the four links to 12, 12, 500 and 500.
                        locationFeature.Attributes["F_CLASS_ID_GEOM"].Value = attributeFeature.FeatureClass.ID;
                        locationFeature.Attributes["F_CLASS_ID_ATTR"].Value = attributeFeature.FeatureClass.ID;
                        locationFeature.Attributes["FID_GEOM"].Value = attributeFeature.FID;
                        locationFeature.Attributes["FID_ATTR"].Value = attributeFeature.FID;
                    }
                    
                    // Insert these attribute features into the featureclass.
                    featureClassToDigitize.InsertFeatures(features);
                }

                // Update the original features with the additional information.
                // Update the locationFeatures from the representation feature class.
                representationFeatureClass.UpdateFeatures(locationFeatures, false);
            }
            catch (DatabaseException ex)
            {
                // Database failures are reported and not rethrown. The event still receives the
                // list of features built so far.
                this.Application.MessageBox(ex.Message, ProductInfo.CurrentProductName);
            }

            // The list is empty when there were no location features.
            e.RealWorldFeatures = features;
        }

        /// <summary>
        /// Occurs before highlighted features will be highlighted.
        /// </summary>
        /// <param name="sender">MapControl sending the Feature.</param>
        /// <param name="e">Provides information about the highlighted Geometry which are about to be highlighted.</param>
        private void OnMapBeforeHighlighting(object sender, BeforeHighlightingEventArgs e)
        {
            // With no location definitions, the event's combined feature set is never assigned.
            if (this.document.Connection.LocationDefs.Count == 0)
            {
                return;
            }

            // The clone starts with all original features, and matching location features are
            // added to it class by class.
            MapFeatureClassFIDs mapBeforeHighlightingFeatures = e.OriginalFeatures.Clone();
            try
            {
                // The queries search the four classes of the selected location.
                LocationDef loc = this.document.Connection.LocationDefs.Selected;

                // Handle all feature classes
                foreach (KeyValuePair<FeatureClass, ICollection<long>> comparedFeatureClass in e.OriginalFeatures)
                {
                    FeatureClass fc = comparedFeatureClass.Key;
                    string fcUtilityFCNameJoin = null;
                    // For a class that belongs to a utility, an extra EXISTS clause also matches
                    // location rows whose FID_ATTR equals the FID_ATTR of a selected row of that
                    // class.
                    if (fc != null && connection.Utilities.GetUtility(fc) != null)
                    {
                        // The first Format inserts the class name and a literal {0}. For each
                        // condition pair, the second Format fills that {0} with the condition on
                        // UTILITY_GEOM_FC.FID.
                        fcUtilityFCNameJoin =
                            string.Format(CultureInfo.InvariantCulture,
                                                              " OR EXISTS (\r\nSELECT 1\r\nFROM {0} UTILITY_GEOM_FC\r\nWHERE UTILITY_GEOM_FC.FID_ATTR = GENERALIZATIONFC.FID_ATTR\r\nAND {1})",
                                                              fc.Name, "{0}");
                    }

                    // Each yielded pair holds a condition template with a {0} column placeholder
                    // and the parameters for the selected FIDs, and each pair runs its own set of
                    // queries.
                    foreach (KeyValuePair<string, IList<DataParameter>> parameter in connection.BuildMultipleInConditionsEnumerable("{0}", DbDataType.Int64, comparedFeatureClass.Value, "fid", "TB_UFID", DocumentPlugIn.FID_COLUMN))
                    {
                        // One template serves three columns: FID_GEOM, FID_ATTR and FID. All three
                        // conditions are bound to the same parameters, so a location row matches
                        // if any one of its columns holds a selected FID.
                        string condition = string.Format(parameter.Key, "FID_GEOM");
                        string conditionFid = string.Format(parameter.Key, DocumentPlugIn.FID_COLUMN);
                        string conditionFidAttr = string.Format(parameter.Key, "FID_ATTR");
                        string conditionFCUtilityJoin = null;
                        if (fcUtilityFCNameJoin != null)
                        {
                            string parameterFidUtilityGeomFc =
                                string.Format(parameter.Key, "UTILITY_GEOM_FC.FID");
                            conditionFCUtilityJoin = string.Format(CultureInfo.InvariantCulture, fcUtilityFCNameJoin, parameterFidUtilityGeomFc);
                        }

                        // Rebuilt for each condition pair. Slots the location does not fill yield
                        // null and are skipped below.
                        FeatureClass[] fcs = new FeatureClass[] { this.document.Connection.FeatureClasses[loc.PointFeatureClassID],
                                                        this.document.Connection.FeatureClasses[loc.LineFeatureClassID],
                                                        this.document.Connection.FeatureClasses[loc.PolygonFeatureClassID],
                                                        this.document.Connection.FeatureClasses[loc.CollectionFeatureClassID]};

                        // Handle all feature classes
                        foreach (FeatureClass singleFC in fcs)
                        {
                            if (singleFC != null)
                            {
                                using (Command cmd = this.connection.CreateCommand())
                                {
                                    // Each row gives the drawing feature's FID and its FID_GEOM,
                                    // and only the FID is added under singleFC, because FID_GEOM
                                    // refers to another class and may be null. For example, the
                                    // row (12, 40) adds 12 to the highlight set for that drawing
                                    // class.
                                    cmd.CommandText = string.Format(CultureInfo.InvariantCulture, "SELECT FID, {0}\r\nFROM {1} GENERALIZATIONFC\r\nWHERE {2}\r\nOR {3}\r\nOR {4}{5}", "FID_GEOM", singleFC.Name, condition, conditionFidAttr, conditionFid, conditionFCUtilityJoin);
                                    // The same parameter objects are added to the command of each
                                    // location class in turn.
                                    cmd.Parameters.AddRange(parameter.Value);

                                    List<long> features = new List<long>();
                                    using (DataReader dr = cmd.ExecuteReader())
                                    {
                                        while (dr.Read())
                                        {
                                            long fid = dr.GetInt64(0);
                                            features.Add(fid);
                                        }
                                    }

                                    // A location class with no matching rows adds nothing to the
                                    // highlight set.
                                    if (features.Count > 0)
                                    {
                                        mapBeforeHighlightingFeatures.Add(singleFC, features);
                                    }

                                    // Clears the parameters before the command is disposed; the
                                    // next class's command adds the same parameter objects again.
                                    cmd.Parameters.Clear();
                                }
                            }
                        }
                    }
                }
            }
            catch (IMException ex)
            {
                // An error stops the remaining lookups, and whatever was added before it is still
                // passed on below.
                this.logger.Warn("There is an error occured. The application is trying to get additional features to highlight from an alternative location.", ex);
                this.Application.MessageBox(ex.Message, ProductInfo.CurrentProductName);
            }

            // Assigned whether or not a lookup failed.
            e.OriginalAndLocationFeatures = mapBeforeHighlightingFeatures;
        }

        /// <summary>
        /// Attaches (removeHandlers false) or detaches (true) the two insert handlers on each
        /// location definition's classes.
        /// </summary>
        private void AddFeatureClassHandlers(bool removeHandlers)
        {
            foreach (LocationDef locationDef in this.Document.Connection.LocationDefs)
            {
                // The product check is inside the loop, so under AutoCAD no location class gets
                // any handler attached or removed.
                if (Product.AutoCAD != ProductInfo.CurrentlyRunning)
                {
                    FeatureClass locationPointFC = this.Document.Connection.FeatureClasses[locationDef.PointFeatureClassID];
                    FeatureClass locationLineFC = this.Document.Connection.FeatureClasses[locationDef.LineFeatureClassID];
                    FeatureClass locationPolygonFC = this.Document.Connection.FeatureClasses[locationDef.PolygonFeatureClassID];
                    FeatureClass locationCollectionFC = this.Document.Connection.FeatureClasses[locationDef.CollectionFeatureClassID];
                    // Point and line classes must both exist before any handler is attached.
                    // Polygon and collection are handled only as a pair, so a location with a
                    // polygon class but no collection class gets no handlers on the polygon class.
                    if (locationPointFC != null && locationLineFC != null)
                    {
                        if (!removeHandlers)
                        {
                            // Both parts go on the same class: Inserting creates and links the
                            // real-world feature, and Inserted stores it through the shared
                            // featureToInsert field.
                            locationPointFC.Inserting += ML_GeomFeature_Inserting_Desktop_1stPart;
                            locationLineFC.Inserting += ML_GeomFeature_Inserting_Desktop_1stPart;

                            locationPointFC.Inserted += ML_GeomFeature_Inserted_Desktop_2ndPart;
                            locationLineFC.Inserted += ML_GeomFeature_Inserted_Desktop_2ndPart;

                            // Check for polygon and collection as well
                            if (locationPolygonFC != null && locationCollectionFC != null)
                            {
                                locationPolygonFC.Inserting += ML_GeomFeature_Inserting_Desktop_1stPart;
                                locationCollectionFC.Inserting += ML_GeomFeature_Inserting_Desktop_1stPart;

                                locationPolygonFC.Inserted += ML_GeomFeature_Inserted_Desktop_2ndPart;
                                locationCollectionFC.Inserted += ML_GeomFeature_Inserted_Desktop_2ndPart;
                            }
                        }
                        else
                        {
                            locationPointFC.Inserting -= ML_GeomFeature_Inserting_Desktop_1stPart;
                            locationLineFC.Inserting -= ML_GeomFeature_Inserting_Desktop_1stPart;

                            locationPointFC.Inserted -= ML_GeomFeature_Inserted_Desktop_2ndPart;
                            locationLineFC.Inserted -= ML_GeomFeature_Inserted_Desktop_2ndPart;

                            // Check for polygon and collection as well
                            if (locationPolygonFC != null && locationCollectionFC != null)
                            {
                                locationPolygonFC.Inserting -= ML_GeomFeature_Inserting_Desktop_1stPart;
                                locationCollectionFC.Inserting -= ML_GeomFeature_Inserting_Desktop_1stPart;

                                locationPolygonFC.Inserted -= ML_GeomFeature_Inserted_Desktop_2ndPart;
                                locationCollectionFC.Inserted -= ML_GeomFeature_Inserted_Desktop_2ndPart;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>Called after metatables has been loaded so we can access featureclasses.
        /// </summary>
        private void OnConnectionMetaTablesLoaded(object sender, EventArgs e)
        {
            // Detaching first keeps a class from receiving each handler twice when metadata is
            // loaded again.
            this.AddFeatureClassHandlers(true);
            this.AddFeatureClassHandlers(false);
        }

        private void ML_GeomFeature_Inserting_Desktop_1stPart(object sender, FeatureCancelEventArgs e)
        {
            // The sender is the location class raising the event; any other sender fails the cast
            // and is ignored.
            FeatureClass fc = sender as FeatureClass;

            // Check for supported feature classes (to prevent adding dictionary feature)
            // Additional check: Does sender correspond with currently selected locationDef? (This is important for library widget)
            if (fc != null && (document.Connection.LocationDefs.Selected != document.Connection.LocationDefs.DefaultLocationDef  //normal case
                                && this.IsRepresentationFeatureClass(fc) && fc == this.featureClassSelectedToDigitize)  //highlighting case
                             || (document.Connection.LocationDefs.Selected == document.Connection.LocationDefs.DefaultLocationDef //generalisierungsfall
                                && IsRepresentationFeatureClass(fc, false))) 
            {
                // Reached only in two cases. With a non-default location selected, the class must
                // be a representation class of that location and the same class
                // OnMapBeforeDigitizing recorded. With the default location selected, any
                // representation class of any location qualifies.
                Attribute fcIDGeomAttr = e.Feature.Attributes["F_CLASS_ID_GEOM"];
                Attribute fcIDAttrAttr = e.Feature.Attributes["F_CLASS_ID_ATTR"];
                Attribute fIDGeomAttr = e.Feature.Attributes["FID_GEOM"];
                Attribute fIDAttrAttr = e.Feature.Attributes["FID_ATTR"];

                // All four link attributes must exist on the feature. Otherwise it is inserted
                // without a real-world link.
                if (fcIDGeomAttr == null || fcIDAttrAttr == null || fIDGeomAttr == null || fIDAttrAttr == null)
                {
                    return;
                }

                List<FeatureClass> allPossibleRWFeatureClasses = new List<FeatureClass>();
                List<FeatureClass> schematizedFeatureClasses = new List<FeatureClass>();
                List<Utility> allUtilities = new List<Utility>();

                LocationDef currentLocationDef = document.Connection.LocationDefs.Selected;

                // Check if locationDef is part of Schemaplan
                if (IsSchemaplan(currentLocationDef))
                {
                    // Check if topology is part of Schemaplan
                    SchemaPlan currentSchemaplan = GetSchemaplan(currentLocationDef);
                    // The plan's topology contributes its base classes only when it is a
                    // LogicalTopology.
                    Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology currentTopology = document.Connection.Topologies[currentSchemaplan.TopologyID] as Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

                    if (currentTopology != null)
                    {
                        schematizedFeatureClasses.AddRange(currentTopology.BaseClasses);
                    }

                    // Get the corresponding utility model.
                    Utility correspondingUtility = SchematicHelper.GetCorrespondingUtilityModelOfTopology(document.Connection.Utilities, currentTopology);

                    // A null from the helper leaves the utility list empty, so only topology
                    // classes remain candidates.
                    if (correspondingUtility != null)
                    {
                        allUtilities.Add(correspondingUtility);
                    }
                }
                else
                {
                    // Get all featureclasses
                    schematizedFeatureClasses.AddRange(document.Connection.FeatureClasses);

                    // Get all corresponding utility models.
                    foreach (Utility utility in this.Document.Connection.Utilities)
                    {
                        // Without a schema plan, every utility contributes classes.
                        allUtilities.Add(utility);
                    }
                }

                // Transform data to FeatureClass/Utility combinations
                foreach (Utility utility in allUtilities)
                {
                    // Each utility adds its dictionary classes of the inserted class's geometry
                    // type, whether or not they are writable.
                    foreach (FeatureClass utilityFC in utility.Dictionary.GetFeatureClasses(fc.Type))
                    {
                        allPossibleRWFeatureClasses.Add(utilityFC);
                    }
                }

                foreach (FeatureClass schematizedFC in schematizedFeatureClasses)
                {
                    // Other candidates must match the geometry type, be writable and not already
                    // be listed.
                    if (schematizedFC.Type == fc.Type && !allPossibleRWFeatureClasses.Contains(schematizedFC) && !schematizedFC.ReadOnly)
                    {
                        allPossibleRWFeatureClasses.Add(schematizedFC);
                    }
                }

                // Do not add the currently selected feature class as an edit target.
                allPossibleRWFeatureClasses.Remove(fc);

                // With no candidate, the location feature is inserted without links and no
                // real-world feature is created.
                if (allPossibleRWFeatureClasses.Count == 0)
                {
                    return; // There are no editable feature classes.
                }

                // Copied to an array so that it can be sorted by caption for the selection form.
                FeatureClass[] possibleRWFeatureClasses = new FeatureClass[allPossibleRWFeatureClasses.Count];
                allPossibleRWFeatureClasses.CopyTo(possibleRWFeatureClasses, 0);
                
                // sort fc by caption
                Array.Sort(possibleRWFeatureClasses, new SchematicHelper.FeatureClassCaptionComparer());
                
                UtilityFeatureClass selectedUtilityFC = null;
                bool utilityFeatureClassSelected = false;

                // select line or polygon as target
                if (possibleRWFeatureClasses.Length == 1)
                {
                    // With exactly one candidate no dialog is shown, and that class is checked
                    // for being a utility class just like a chosen one.
                    selectedUtilityFC = UtilityFeatureClassFactory.GetInstance(possibleRWFeatureClasses[0]);
                    utilityFeatureClassSelected = selectedUtilityFC != null;
                    // Created now but inserted only by the Inserted handler, which receives it
                    // through the shared field.
                    featureToInsert = possibleRWFeatureClasses[0].CreateFeature();
                }
                else // let the user select the FC
                {
                    // The form lists the sorted candidates and carries the location feature as its
                    // Tag.
                    ChooseFeatureClassForm formFeatureClasses = new ChooseFeatureClassForm(document, possibleRWFeatureClasses)
                    {
                        Title = ProductInfo.CurrentProductName,
                        Tag = e.Feature,
                        Instruction = Resources.ErrorDigitizedLocationFeatureNoRealWorldFeature,
                        HelpContext = Resources.help_GeneralizationFCSelection
                    };

                    formFeatureClasses.Desktop.ShowDialog();
                    if (formFeatureClasses.DialogResult != System.Windows.Forms.DialogResult.OK)
                    {
                        // Any result other than OK also cancels the insert of the location feature
                        // itself.
                        e.Cancel = true;
                        return;
                    }

                    // Get feature class.
                    var utilityFeatureClass = formFeatureClasses.SelectedFeatureClass;
                    if (utilityFeatureClass == null)
                    {
                        e.Cancel = true;
                        return; // Abort processing of feature insert.
                    }

                    // Handle stuff for schematics
                    selectedUtilityFC = UtilityFeatureClassFactory.GetInstance(utilityFeatureClass);
                    if (selectedUtilityFC != null)
                    {
                        utilityFeatureClassSelected = true;
                    }

                    // Create Features
                    featureToInsert = utilityFeatureClass.CreateFeature();
                }

                // Check for Schematics
                if(utilityFeatureClassSelected)
                {
                    // Utility target: the geometry class ID is the utility's, and the attribute
                    // class ID and FID are the new feature's. FID_GEOM keeps whatever value the
                    // feature already had.
                    fcIDGeomAttr.Value = selectedUtilityFC.GeomFeatureClass.ID;
                    fcIDAttrAttr.Value = featureToInsert.FeatureClass.ID;
                    fIDAttrAttr.Value = featureToInsert.FID;
                }
                else
                {
                    // Plain target: all four links point at the new feature. For example, FID 77
                    // in class 3 sets the links to 3, 3, 77 and 77.
                    fcIDGeomAttr.Value = featureToInsert.FeatureClass.ID;
                    fcIDAttrAttr.Value = featureToInsert.FeatureClass.ID;
                    fIDGeomAttr.Value = featureToInsert.FID;
                    fIDAttrAttr.Value = featureToInsert.FID;
                }
            }
        }

        private void ML_GeomFeature_Inserted_Desktop_2ndPart(object sender, FeatureEventArgs e)
        {
            // Nothing is pending when the Inserting handler returned early or created no feature.
            if (featureToInsert == null)
            {
                return;
            }

            try
            {
                // Inserted through its own class. It is passed by ref, so the field may be
                // replaced by the stored feature before it is cleared.
                featureToInsert.FeatureClass.InsertFeature(ref featureToInsert);
                featureToInsert = null;
            }
            catch (IndustryModelException exc)
            {
                // Database operation failures are shown, and the pending feature stays in the
                // field. Any other IndustryModelException is rethrown.
                if (IndustryModelException.IsDatabaseOperationException(exc))
                {
                    this.Application.MessageBox(exc.Message, ProductInfo.CurrentProductName);
                }
                else
                {
                    throw;
                }
            }
        }

        #endregion //Event-Handlers

        #region Private methods

        /// <summary>
        /// True when the class fills the slot of its own geometry type in the selected location, or
        /// in any location definition when checkOnlySelectedLocation is false. For example, a
        /// LineString class whose ID equals a location's LineFeatureClassID qualifies; a Point
        /// class with that same ID does not.
        /// </summary>
        private bool IsRepresentationFeatureClass(FeatureClass featureClass, bool checkOnlySelectedLocation = true)
        {
            bool result = false;

            if (featureClass != null)
                {
                List<LocationDef> checkedLocations = new List<LocationDef>();
                if (checkOnlySelectedLocation)
                {
                    checkedLocations.Add(document.Connection.LocationDefs.Selected);
                }
                else
                {
                foreach (LocationDef location in document.Connection.LocationDefs)
                    {
                    checkedLocations.Add(location);
                    }
                }
                // Stops at the first location that holds the class; a null class returns false
                // without checking any location.
                foreach (var location in checkedLocations)
                    {
                        if (featureClass.Type == FeatureClassType.Point && location.PointFeatureClassID == featureClass.ID)
                        {
                            result = true;
                            break;
                        }
                        else if (featureClass.Type == FeatureClassType.LineString && location.LineFeatureClassID == featureClass.ID)
                        {
                            result = true;
                            break;
                        }
                        else if (featureClass.Type == FeatureClassType.Polygon && location.PolygonFeatureClassID == featureClass.ID)
                        {
                            result = true;
                            break;
                        }
                        else if (featureClass.Type == FeatureClassType.Collection && location.CollectionFeatureClassID == featureClass.ID)
                        {
                            result = true;
                            break;
                        }
                    }
                }

            return result;
        }

        /// <summary>
        /// True only when the class is the point or line class of its own utility itself, not one
        /// of that utility's other classes.
        /// </summary>
        private bool IsUtilityPointLineStringFeatureClass(FeatureClass featureClass)
        {
            bool result = false;

            if (featureClass != null)
                {
                Utility utility = document.Connection.Utilities.GetUtility(featureClass);
                    if (utility != null)
                    {
                        if (featureClass.Type == FeatureClassType.Point && utility.PointFeatureClass == featureClass)
                        {
                            result = true;
                        }
                        else if (featureClass.Type == FeatureClassType.LineString && utility.LineFeatureClass == featureClass)
                        {
                            result = true;
                        }
                    }
                }

            return result;
        }

        /// <summary>
        /// Returns the first schema plan whose LocationDefID equals the location's ID, or null for
        /// a null location or when no plan matches.
        /// </summary>
        private SchemaPlan GetSchemaplan(LocationDef locationDef)
        {
            SchemaPlan schemaplan = null;
            if (locationDef != null)
                {
                foreach (SchemaPlan schemaplanCheck in document.Connection.SchemaPlans)
                    {
                        if (schemaplanCheck.LocationDefID.Equals(locationDef.ID))
                        {
                            schemaplan = schemaplanCheck;
                            break;
                        }
                    }
                }
            return schemaplan;
        }

        /// <summary>
        /// True exactly when GetSchemaplan finds a plan for the location.
        /// </summary>
        private bool IsSchemaplan(LocationDef locationDef)
        {
            if (this.GetSchemaplan(locationDef) != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion //Private methods

    }
}
