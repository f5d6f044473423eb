/*
 * Drives a feature explorer tree with four category nodes (manholes, sections, inspections and
 * contracts) built from the WW_MANHOLE, WW_SECTION, WW_INSPECTION and WW_CONTRACT feature classes.
 * ApplyFilter loads a category from a where clause, defaulting to the feature class dialog filter
 * and capping an unfiltered load at 50 features. ApplyFilterFromGraphic loads a category from a
 * rectangle picked on the map. Either way, the category node at its fixed slot in Nodes is
 * replaced. The filter last used for each class is kept in featureClassFilter, so
 * RefreshFeatureClass can replay it after the refresh action, after an inspection action finishes,
 * or from an external DoRefresh call. The toolbar drops the base TB_ACT_DELETE action and adds
 * inspection and contract delete, assignment, filter and conflict-report actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Provider;
using static Autodesk.Map.IM.Data.Spatial_Mask;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Action;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Modules.WasteWater.Forms.Events;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using System.Text;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Controller
{
    internal class InspectionManagerExplorerController : UniversalController
    {
      
        #region Constants

        /// <summary>
        /// Key and image name of the refresh action that CreateActions puts first in the toolbar;
        /// that action runs DoRefresh(UniversalController, UniversalAction).
        /// </summary>
        private const string refreshActionKey = "ACTION_REFRESH";
        private const string refreshImage = "Refresh";
        /// <summary>
        /// Current category node for each class. The filter methods remove the previous instance
        /// from Nodes before inserting the new one, so each category appears once. The slots are
        /// manholes 0, sections 1, inspections 2 and contracts 3; InitTree loads them in that
        /// order, so each Insert index equals the current count.
        /// </summary>
        private SectionCategoryNodeInformation sectionCategoryNodeInformation;
        private InspectionCategoryNodeInformation inspectionCategoryNodeInformation;
        private ManholeCategoryNodeInformation manholeCategoryNodeInformation;
        private ContractCategoryNodeInformation contractCategoryNodeInformation;
        //The maximun number of display nodes 
        private const int maxDisplayNodes = 50;

        /// <summary>
        /// Map logic of the document to use
        /// </summary>
        private MapLogic mapLogic;

        /// <summary>
        /// Image key used for the category nodes.
        /// </summary>
        internal const string CategoryImage = "Topic";

        /// <summary>
        /// Last filter per feature class, replayed by RefreshFeatureClass. Null means reload with
        /// the dialog filter, a string is a where clause, and a Polygon is a map rectangle to query
        /// again without prompting.
        /// </summary>
        private readonly Dictionary<string, object> featureClassFilter = new Dictionary<string, object>();

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionManagerExplorerController"/> class.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="control">The control.</param>
        internal InspectionManagerExplorerController([NotNull] Document document, [NotNull] FeatureExplorerUserControl control)
            : base(document, control)
        {
            // Seeds the keys RefreshFeatureClass looks up. InitTree's ApplyFilter calls then
            // replace each null with the dialog filter string, unless the class is missing from
            // the connection.
            featureClassFilter.Add("WW_SECTION", null);
            featureClassFilter.Add("WW_MANHOLE", null);
            featureClassFilter.Add("WW_INSPECTION", null);

            // Builds the category nodes and redraws the tree as soon as the controller exists.
            InitTree();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionManagerExplorerController"/> class.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="control">The control.</param>
        internal InspectionManagerExplorerController([NotNull] Document document, [NotNull] WebFeatureExplorerUserControl control)
            : base(document, control)
        {
            // Same seeding and tree build as the FeatureExplorerUserControl constructor.
            featureClassFilter.Add("WW_SECTION", null);
            featureClassFilter.Add("WW_MANHOLE", null);
            featureClassFilter.Add("WW_INSPECTION", null);

            InitTree();
        }

        #endregion

        /// <summary>
        /// <para>Creates actions to be shown in the toolbar above the tree. This is called when the controller is constructed so that
        /// method <see cref="M:Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller.UniversalController.CreateActions" /> in another controller overriding this method is also called.</para>
        /// <para>This method can be overriden if specific actions are needed by the controller. When overriden, the actions returned should be
        /// <see cref="T:Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller.UniversalAction" /> instances creates in the method or returned by the
        /// <see cref="M:Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller.UniversalController.CreateActions" /> method in the base class.</para>
        /// </summary>
        /// <returns>An array of instances of type <see cref="T:Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller.UniversalAction" />.</returns>
        public override IList<UniversalAction> CreateActions()
        {
            IList<UniversalAction> actions = base.CreateActions();
            // Walks backwards so RemoveAt does not shift entries that are still to be checked;
            // every base action keyed TB_ACT_DELETE is dropped.
            for (int i = actions.Count - 1; i >= 0; i--)
            {
                string key = actions[i].Key;

                if (key == "TB_ACT_DELETE")
                {
                    actions.RemoveAt(i);
                }
            }

            // Refresh is inserted at index 0 so it is first in the toolbar, ahead of all base
            // actions.
            actions.Insert(0, new UniversalAction(refreshActionKey, Resources.RefreshFeatures, Resources.RefreshFeaturesTooltip, refreshImage, true, null, DoRefresh));


            actions.Add(new DeleteInspectionAction());
            actions.Add(new DeleteContractAction());

            SetInspectionAction setInspectionAction = new SetInspectionAction();
            // When a create or assign action finishes, only the class of the node it reports is
            // reloaded, and then the tree is redrawn.
            setInspectionAction.ActionFinished += ActionFinishedEvent_Finished;
            actions.Add(setInspectionAction);

            AssignSectionInspectionAction assignSectionInspectionAction = new AssignSectionInspectionAction();
            assignSectionInspectionAction.ActionFinished += ActionFinishedEvent_Finished;
            // After a successful assignment, the observation geometries of the new parent feature
            // are also created or updated.
            assignSectionInspectionAction.Success += AssignInspectionAction_Success;
            actions.Add(assignSectionInspectionAction);

            AssignManholeInspectionAction assignManholeInspectionAction = new AssignManholeInspectionAction();
            assignManholeInspectionAction.ActionFinished += ActionFinishedEvent_Finished;
            assignManholeInspectionAction.Success += AssignInspectionAction_Success;
            actions.Add(assignManholeInspectionAction);

            actions.Add(new ApplyFilterAction());
            // The map-rectangle filter is added only when running as Desktop or ServerAdmin.
            if (ProductInfo.CurrentlyRunning == Product.Desktop || ProductInfo.CurrentlyRunning == Product.ServerAdmin)
            {
                actions.Add(new ApplyFilterFromGraphicAction());
            }

            OpenConflictReportAction openConflictReportAction = new OpenConflictReportAction();
            actions.Add(openConflictReportAction);
            return actions;

        }

        /// <summary>
        /// This method will be called when the create new inspection button is finish.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="finishedEventArgs">The event argument.</param>
        private void ActionFinishedEvent_Finished(object sender, ActionFinishedEventArgs finishedEventArgs)
        {
            // Replays the stored filter for the reported class. A class that is not a key in
            // featureClassFilter is not reloaded, but the tree is still redrawn.
            FeatureClass node = finishedEventArgs.NodeFeatureClass;
            RefreshFeatureClass(node.Name);
            RefreshExplorer();
        }

        /// <summary>
        /// Creates or updates the observation geometries of the feature an inspection has been assigned to.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="inspectionAssignmentSuccessEventArgs">The event argument.</param>
        private void AssignInspectionAction_Success(object sender, InspectionAssignmentSuccessEventArgs inspectionAssignmentSuccessEventArgs)
        {
            // Only the parent feature is processed; the inspection feature travels with it inside
            // FunctionOnFeatureData.
            Feature parentFeature = inspectionAssignmentSuccessEventArgs.NewParentFeature;
            Feature inspectionFeature = inspectionAssignmentSuccessEventArgs.InspectionFeature;

            // Getting the permissions for create or update a simple calculations object.
            Dictionary<string, PrivilegeType[]> featureClassPrivileges = new Dictionary<string, PrivilegeType[]>
            {
                {parentFeature.FeatureClass.Name, new[] {PrivilegeType.Select, PrivilegeType.Update}}
            };
            // Getting the selected feature
            List<long> features = new List<long> {parentFeature.FID};

            // create a new instance that we can send to a calculation or a function.
            FunctionOnFeatureData functionOnFeatureData = new FunctionOnFeatureData(parentFeature.FeatureClass, Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.ModuleName, features,
                                                                new Dictionary<long, StringBuilder>(), Document, inspectionFeature);

            // Passes select and update privileges for the parent class, the progress text and
            // DialogPlugIn's worker method. The FID-keyed StringBuilder dictionary starts empty
            // and is handed to the worker.
            UtilityFunctionsOnFeature.InvokeFunctionOnFeature(functionOnFeatureData, Resources.CreateObservationGeometryProgress, featureClassPrivileges, DialogPlugIn.CreateOrUpdateObservationGeometriesWorkerMethod, UtilityFunctionsOnFeature.CalculationProgress_Finished);
        }

        /// <summary>
        /// Deletes the specified features from the tree.
        /// </summary>
        /// <param name="node">The <see cref="T:Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller.INodeInformation" /> that has/have been deleted.</param>
        /// <param name="features">The list of features that have been deleted indexed by feature class.</param>
        public void Delete(INodeInformation node, IList<FcFidPair> features)
        {
            // No extra handling: deletion and the checks in CanBeDeleted are those of
            // UniversalController.
            base.Delete(node, features);
        }

        /// <summary>
        /// Checks if the feature or features are allowed to delete.
        /// </summary>
        /// <param name="features">The features to be deleted indexed by feature class.</param>
        /// <param name="errorMessage">Returns the error condition if such has occurred.</param>
        /// <returns><c>true</c> if the specified features do not have any constraints that would prevent their deletion, <c>false</c> otherwise.</returns>
        public bool CanBeDeleted(IList<FcFidPair> features, out string errorMessage)
        {
            return base.CanBeDeleted(features, out errorMessage);
        }

        #region Action Handlers

        /// <summary>
        /// Replays the stored filters of the three seeded classes and reloads contracts with the
        /// dialog filter. The tree is redrawn once, at the end.
        /// </summary>
        private void DoRefresh(UniversalController controller, UniversalAction action)
        {
            RefreshFeatureClass("WW_SECTION");
            RefreshFeatureClass("WW_MANHOLE");
            RefreshFeatureClass("WW_INSPECTION");

            ApplyFilter("WW_CONTRACT");
            RefreshExplorer();
        }

        #endregion

        #region Private Methods

        private void RefreshFeatureClass(string featureClassName)
        {
            object filter;

            // A null entry reloads with the dialog filter, a string entry with that where clause,
            // and a Polygon entry repeats the spatial query. A name that is not a key does
            // nothing.
            if (featureClassFilter.TryGetValue(featureClassName, out filter))
            {
                if (filter == null)
                    ApplyFilter(featureClassName);

                else if (filter is string)
                    ApplyFilter(featureClassName, filter as string);

                else if (filter is Polygon)
                    ApplyFilterFromGraphic(featureClassName, filter as Polygon);
            }

        }

        /// <summary>
        /// Filters the manhole or section utility features by geometry.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        /// <param name="geomFc">The geom fc.</param>
        /// <param name="attrFc">The attribute fc.</param>
        /// <returns>The list of utility feature.</returns>
        [NotNull]
        private static IEnumerable<UtilityFeature> FilterManholeOrSectionByGeometry([NotNull]  Polygon polygon, FeatureClass geomFc, FeatureClass attrFc)
        {
            // The mask sets only Inside, so the spatial condition selects geometries inside the
            // polygon.
            Struct spatialMask = new Struct { Inside = true };
            // A geometry class without a geometry attribute yields an empty list, and no query is
            // run.
            if (geomFc.Attributes.Geometry == null)
            {
                return new List<UtilityFeature>();
            }

            QTable qTable = new QTable(geomFc.Name);
            QField qField = new QField(geomFc.Attributes.Geometry);
            // Matching F_CLASS_ID_ATTR to attrFc.ID keeps only the geometry rows that belong to
            // the manhole or section class.
            QField fClassID = new QField(qTable, "F_CLASS_ID_ATTR");
            Condition spatialCondition = Condition.SpatialRelates(qField, polygon, spatialMask);
            Condition classIDCondition = Condition.Equals(fClassID, attrFc.ID);
            // Both conditions go into one query. The matching geometry features are then mapped to
            // utility features through the attribute class.
            IEnumerable<Feature> features = geomFc.GetFeatures(false, Condition.And(classIDCondition, spatialCondition));

            UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(attrFc);
            UtilityFeature[] utilityFeatures = utilityFeatureClass.GetUtilityFeaturesFromGeomFeatures(features.ToFeatureList());
            return utilityFeatures;
        }

        /// <summary>
        /// Filters the inspection by observation geometry.
        /// </summary>
        /// <param name="polygon">The polygon.</param>
        /// <returns>The list of inspectio filtered by observation geometry.</returns>
        private IEnumerable<Feature> FilterInspectionByObservationGeometry([NotNull] Polygon polygon)
        {
            Struct spatialMask = new Struct { Inside = true };
            // Inspections are found through observations. Rows in WW_SECTION_OBSERVE and
            // WW_MANHOLE_OBSERVE carry FID_INSPECTION, so observations inside the polygon give the
            // inspection FIDs.
            FeatureClass sectionObservation = Document.Connection.FeatureClasses["WW_SECTION_OBSERVE"];
            FeatureClass manholeObservation = Document.Connection.FeatureClasses["WW_MANHOLE_OBSERVE"];

            FeatureClass inspectionClass = Document.Connection.FeatureClasses["WW_INSPECTION"];

            QField fidInspectionField = new QField("WW_SECTION_OBSERVE", "FID_INSPECTION");
            QField geomField = new QField(sectionObservation.Attributes.Geometry);
            Condition spatialCondition = Condition.SpatialRelates(geomField, polygon, spatialMask);
            SelectFromWhereQuery sectionInspectionQuery = new Query().
                Select(fidInspectionField).Distinct.
                From(sectionObservation).
                Where(spatialCondition);

            HashSet<long> inspectionFiDs = new HashSet<long>();
            // Distinct inspection FIDs of section observations inside the polygon; values of 0 or
            // below are skipped.
            foreach (long fid in from Autodesk.Map.IM.Data.DAL.Queries.Record record in sectionInspectionQuery.Execute(Document.Connection) select record.GetInt64(0) into fid where fid > 0 select fid)
            {
                inspectionFiDs.Add(fid);
            }

            fidInspectionField = new QField("WW_MANHOLE_OBSERVE", "FID_INSPECTION");
            geomField = new QField(manholeObservation.Attributes.Geometry);
            spatialCondition = Condition.SpatialRelates(geomField, polygon, spatialMask);
            SelectFromWhereQuery manholeObserveQuery = new Query().
                Select(fidInspectionField).Distinct.
                From(manholeObservation).
                Where(spatialCondition);
            
            //Get the distinction of inspection fids from manhole obser and section observation.
            foreach (long fid in from Autodesk.Map.IM.Data.DAL.Queries.Record record in manholeObserveQuery.Execute(Document.Connection) select (long)record.GetInt64(0) into fid where !inspectionFiDs.Contains(fid) select fid)
            {
                inspectionFiDs.Add(fid);
            }

            // Loads the inspection features for the merged FIDs in one call.
            IEnumerable<Feature> features = inspectionClass.GetFeatures(false, inspectionFiDs);
            return features;
        }


        /// <summary>
        /// Initializes the tree nodes and populates the tree.
        /// </summary>
        private void InitTree()
        {
            // Clears any nodes already in the tree. The category fields are still null here, so
            // each ApplyFilter below only inserts.
            IList<INodeInformation> nodes = Nodes;
            nodes.Clear();

            // A class missing from the connection is skipped, and its category node is not
            // created.
            FeatureClass manholeFeatureClass = Document.Connection.FeatureClasses["WW_MANHOLE"];
            if (manholeFeatureClass != null)
            {
                ApplyFilter(manholeFeatureClass.Name);
            }

            FeatureClass sectionFeatureClass = Document.Connection.FeatureClasses["WW_SECTION"];
            if (sectionFeatureClass != null)
            {
                ApplyFilter(sectionFeatureClass.Name);
            }

            FeatureClass inspectionFeatureClass = Document.Connection.FeatureClasses["WW_INSPECTION"];
            if (inspectionFeatureClass != null)
            {
                ApplyFilter(inspectionFeatureClass.Name);
            }

            FeatureClass contractFeatureClass = Document.Connection.FeatureClasses["WW_CONTRACT"];
            if (contractFeatureClass != null)
            {
                ApplyFilter(contractFeatureClass.Name);
            }

            // One redraw after all categories are built.
            RefreshExplorer();
        }

        /// <summary>
        /// Reloads one category node from a where clause. When no clause is given, it comes from
        /// the dialog filter and is stored for replay; a non-empty dialog filter lifts the cap,
        /// while no filter shows only the first 50 FIDs. Example: with no dialog filter and 300
        /// manholes, 50 nodes are shown; with a dialog filter matching 300 manholes, all 300 are
        /// shown.
        /// </summary>
        internal void ApplyFilter([NotNull] string featureClassName, [CanBeNull] string whereClause = null)
        {
            // An empty name throws; an unknown class returns without touching the tree.
            if (string.IsNullOrEmpty(featureClassName))
                throw new ArgumentException("featureClassName");

            FeatureClass fc = Document.Connection.FeatureClasses[featureClassName];

            if (fc == null)
                return;

            int maximumNumber = maxDisplayNodes;

            if (string.IsNullOrEmpty(whereClause))
            {
                Dialog dialog = Document.Dialogs.Item(fc);
                // A null dialog filter is stored as an empty string, so a replay comes back
                // through this branch and reads the dialog again.
                whereClause = dialog.Filter ?? string.Empty;
                featureClassFilter[featureClassName] = whereClause;

                if (!string.IsNullOrEmpty(whereClause))
                    maximumNumber = int.MaxValue;
            }

            // Reducing the number of the displayed features 
            IEnumerable<long> fids = fc.GetFeatureIDs(whereClause).Take(maximumNumber);

            IList<Feature> features = fc.GetFeatures(false, fids);

            // Manholes and sections use this class to build utility features; the inspection and
            // contract nodes take the plain features.
            UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(fc);

            // Names are compared case-insensitively, and any other class name builds no node. Each
            // branch removes the old node and inserts the new one at its fixed slot.
            if (fc.Name.Equals("WW_SECTION", StringComparison.InvariantCultureIgnoreCase))
            {
                if(sectionCategoryNodeInformation != null)
                {
                    Nodes.Remove(sectionCategoryNodeInformation);
                }
                sectionCategoryNodeInformation = new SectionCategoryNodeInformation(features, utilityFeatureClass);
                Nodes.Insert(1, sectionCategoryNodeInformation);
            }
            else if (fc.Name.Equals("WW_MANHOLE", StringComparison.InvariantCultureIgnoreCase))
            {
                if (manholeCategoryNodeInformation != null)
                {
                    Nodes.Remove(manholeCategoryNodeInformation);
                }
                manholeCategoryNodeInformation = new ManholeCategoryNodeInformation(features, utilityFeatureClass);
                Nodes.Insert(0, manholeCategoryNodeInformation);
            }
            else if (fc.Name.Equals("WW_INSPECTION", StringComparison.InvariantCultureIgnoreCase))
            {
                if (inspectionCategoryNodeInformation != null)
                {
                    Nodes.Remove(inspectionCategoryNodeInformation);
                }
                inspectionCategoryNodeInformation = new InspectionCategoryNodeInformation(features);
                Nodes.Insert(2, inspectionCategoryNodeInformation);
            }
            else if (fc.Name.Equals("WW_CONTRACT", StringComparison.InvariantCultureIgnoreCase))
            {
                if (contractCategoryNodeInformation != null)
                {
                    Nodes.Remove(contractCategoryNodeInformation);
                }
                contractCategoryNodeInformation = new ContractCategoryNodeInformation(features);
                Nodes.Insert(3, contractCategoryNodeInformation);
            }

        }

        /// <summary>
        /// Reloads a category from the features inside a rectangle. With no polygon, the user picks
        /// two points on the map and the result is stored for replay; a stored polygon is reused
        /// without prompting. The method returns early when the map is not connected or the class
        /// is unknown.
        /// </summary>
        internal void ApplyFilterFromGraphic([NotNull] string featureClassName, [CanBeNull] Polygon polygon = null)
        {
            if (string.IsNullOrEmpty(featureClassName))
                throw new ArgumentException("featureClassName");

            // mapLogic is taken from the document again on every call.
            mapLogic = Document.Map;
            if (!mapLogic.IsConnected(true))
                return;


            FeatureClass fc = Document.Connection.FeatureClasses[featureClassName];

            if (fc == null)
                return;

            // Contracts get no spatial filter; they reload with the dialog filter instead.
            if (featureClassName.Equals("WW_CONTRACT", StringComparison.InvariantCultureIgnoreCase))
            {
                ApplyFilter(featureClassName);
                return;
            }

            if (polygon == null)
            {
                polygon = mapLogic.GetRectangle(Resources.SelectFirstPoint, Resources.SelectSecondPoint);
                featureClassFilter[featureClassName] = polygon; 
            }

            // If GetRectangle returns null, the tree is left unchanged. The null is already
            // stored, though, so the next replay for this class uses the dialog filter.
            if (polygon == null)
                return;

            // Manholes are matched through WW_POINT geometries and sections through WW_LINE. No
            // 50-feature cap is applied here.
            if (fc.Name.Equals("WW_MANHOLE", StringComparison.InvariantCultureIgnoreCase))
            {
                FeatureClass pointFeatureClass = Document.Connection.FeatureClasses["WW_POINT"];
                IEnumerable<UtilityFeature> utilityFeatures = FilterManholeOrSectionByGeometry(polygon, pointFeatureClass, fc);
                Nodes.Remove(manholeCategoryNodeInformation);
                manholeCategoryNodeInformation = new ManholeCategoryNodeInformation(utilityFeatures);
                Nodes.Insert(0, manholeCategoryNodeInformation);
            }
            else if (fc.Name.Equals("WW_SECTION", StringComparison.InvariantCultureIgnoreCase))
            {
                FeatureClass lineFeatureClass = Document.Connection.FeatureClasses["WW_LINE"];
                IEnumerable<UtilityFeature> utilityFeatures = FilterManholeOrSectionByGeometry(polygon, lineFeatureClass, fc);
                Nodes.Remove(sectionCategoryNodeInformation);
                sectionCategoryNodeInformation = new SectionCategoryNodeInformation(utilityFeatures);
                Nodes.Insert(1, sectionCategoryNodeInformation);
            }
            else if (fc.Name.Equals("WW_INSPECTION", StringComparison.InvariantCultureIgnoreCase))
            {
                //for Inspection, first filter its observations by spatial, then use fids of observations to filter out the inspection by fids
                IEnumerable<Feature> features = FilterInspectionByObservationGeometry(polygon);
                // The inspection node keeps slot 2, as it does in ApplyFilter.
                Nodes.Remove(inspectionCategoryNodeInformation);
                inspectionCategoryNodeInformation = new InspectionCategoryNodeInformation(features);
                Nodes.Insert(2, inspectionCategoryNodeInformation);
            }
        }

        #endregion

        /// <summary>
        /// Lets other code reload one class with its stored filter and redraw. A null featureClass
        /// throws when Name is read.
        /// </summary>
        public void DoRefresh(FeatureClass featureClass)
        {
            RefreshFeatureClass(featureClass.Name);
            RefreshExplorer();
        }
    }
}
