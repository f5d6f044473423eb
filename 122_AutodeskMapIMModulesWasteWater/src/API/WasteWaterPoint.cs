/*
 * Wraps one utility point of the waste water network and runs the interactive steps that attach
 * related features to it: covers, sites and detail geometries, plus a lookup of the section line
 * at its location. Each step prompts through the workflow fly-in and lets the user pick or
 * digitize on the map. It then writes the point's feature ID into a link attribute of the other
 * feature, or a site ID into the point, and saves the change. Covers and sections are tied to the
 * point's attribute feature, while sites and details use its geometry feature. For newly digitized
 * features, the link is set by an Inserting handler that is attached just before digitizing and
 * detached in a finally block.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Util;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms.Predefined;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Autodesk.Map.IM.Events;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Keeps only the references captured by the constructor, so every method works against the
    /// same document, workflow and point.
    /// </summary>
    internal class WasteWaterPoint
    {
        #region public access functions
        public UtilityPoint UtilityPoint
        {
            get { return _utilityPoint; }
        }

        /// <summary>
        /// Geometry of the utility point, read once in the constructor; GetSection searches around
        /// this location.
        /// </summary>
        public Point Point
        {
            get { return _point; }
        }

        /// <summary>
        /// Feature class of the point's attribute feature, read once in the constructor; its
        /// Tolerance sets the search radius in GetSection.
        /// </summary>
        public FeatureClass FeatureClass
        {
            get { return _featureClass; }
        }
     
        public Document Document
        {
            get { return _document; }
        }

        /// <summary>
        /// Used both to show prompts in the fly-in and to register created features for later
        /// display.
        /// </summary>
        public WorkflowSupport Workflow
        {
            get { return _workflowSupport; }
        }
        #endregion

        #region internal variables
        private UtilityPoint _utilityPoint;
        private Document _document;
        private WorkflowSupport _workflowSupport;
        private Point _point;
        private FeatureClass _featureClass;
        #endregion

        /// <summary>
        /// Only utilityPoint is null-checked; document and workflowSupport are stored as given.
        /// Point and FeatureClass are derived here, so the utility point must already carry its
        /// geometry and its attribute feature.
        /// </summary>
        public WasteWaterPoint(Document document, WorkflowSupport workflowSupport, UtilityPoint utilityPoint)
        {
            if (utilityPoint == null)
                throw new ArgumentNullException("utilityPoint");

            _document = document;
            _workflowSupport = workflowSupport;
            _utilityPoint = utilityPoint;
            _point = _utilityPoint.Point;
            _featureClass = _utilityPoint.AttrFeature.FeatureClass;
        }

        /// <summary>
        /// Links a cover to this point through two slots on the cover, FID_FEATURE_1 and then
        /// FID_FEATURE_2, so one cover can reference at most two features. The first empty slot
        /// receives the point's attribute FID and the cover is saved. When both slots are filled,
        /// the user is told, nothing is written and false is returned. For example, a cover with
        /// slot 1 set and slot 2 empty gets this point in slot 2.
        /// </summary>
        public bool ConnectCover(Feature cover)
        {
            if (cover == null)
                throw new ArgumentNullException("cover");

            Attribute attr1 = cover.Attributes["FID_FEATURE_1"];
            Attribute attr2 = cover.Attributes["FID_FEATURE_2"];

            // Slot 1 is tested first, so slot 2 is filled only when slot 1 already holds a value.
            if (attr1.IsDBNull)
            {
                attr1.Value = _utilityPoint.AttrFeature.FID;
                cover.FeatureClass.UpdateFeature(ref cover);
            }
            else if(attr2.IsDBNull)
            {
                attr2.Value = _utilityPoint.AttrFeature.FID;
                cover.FeatureClass.UpdateFeature(ref cover);
            }
            else
            {
                _document.ApplicationObject.MessageBox(Resources.MessageBoxTextConnectCover, Resources.MessageBoxTitleConnectCover);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Finds the section line at this point by searching the line class of the utility keyed
        /// "WW" around Point, within the point class's tolerance. Returns null when that utility is
        /// missing, when no line lies within range, or when the factory's result is not a
        /// UtilityLine.
        /// </summary>
        public UtilityLine GetSection()
        {
            Utility utility = _document.Connection.Utilities["WW"];

            if (utility == null) return null;

            FeatureList sectionFeatures = utility.LineFeatureClass.GetFeatures(true, Point, FeatureClass.Tolerance);
            if (sectionFeatures.Count == 0) return null;

            UtilityLine section = null;
            // When several lines fall within tolerance, for instance two sections meeting at the
            // point, only the first entry of the returned list is used.
            Feature feature = sectionFeatures[0];

            UtilityFeatureClass utilityClass = UtilityFeatureClassFactory.GetInstance(feature);
            section = utilityClass.GetUtilityFeature(feature) as UtilityLine;

            return section;
        }

        /// <summary>
        /// Attaches a site to this point in one of two modes chosen by siteData: connecting to an
        /// existing site geometry, or digitizing a new one of the type chosen in geomData. In both
        /// modes the site ID ends up in FID_SITE of the point's geometry feature. If neither mode
        /// is checked, nothing happens.
        /// </summary>
        public void AddSite(ConnectPointRBData siteData, GeometryTypeRBData geomData)
        {
            FeatureClass site = _document.Connection.FeatureClasses["WW_SITE"];

            // Connect new site to existing Site  
            if (siteData.CheckedItem == siteData.ConnectToItem)
            {
                Workflow.WorkflowExplorerFlyIn.ShowMessage(Resources.ChooseSiteToConnect);

                Feature feature = null;
                FeatureClass featureClass = null;
                int screenX = 0, screenY = 0;

                // featureClass starts as null, so the pick runs at least once. The loop repeats
                // until the picked feature belongs to one of the three site geometry classes, so
                // clicking an unrelated feature simply asks again without a confirm box.
                while (featureClass != Document.Connection.FeatureClasses["WW_SITE_POINT"]
                       && featureClass != Document.Connection.FeatureClasses["WW_SITE_LINE"]
                       && featureClass != Document.Connection.FeatureClasses["WW_SITE_POLYGON"])
                {
                    Workflow.WorkflowExplorerFlyIn.ShowMessage(Resources.ChooseSiteToConnectEsc);
                    Document.Map.ChooseFeature(Resources.SelectSite, out feature, out featureClass, out screenX, out screenY);

                    // An empty pick asks whether to try again. Declining leaves the method with
                    // the point unchanged; accepting loops back to the map pick.
                    if (feature == null)
                    {
                        bool again = Document.ApplicationObject.ConfirmBox(Resources.NoSiteSelectedConnect, Resources.NoSiteSelected);
                        if (!again)
                            return; // user chose not to proceed
                    }
                }

                // update site point with FID_SITE of selected site

                Feature sitePoint = UtilityPoint.GeomFeature;

                Attribute pointSiteID = sitePoint.Attributes["FID_SITE"];
                Attribute siteID = feature.Attributes["FID_SITE"];

                // The ID is copied from FID_SITE of the chosen site geometry, so the point gets
                // whatever site that geometry references.
                pointSiteID.Value = siteID.Value;
                sitePoint.FeatureClass.UpdateFeature(ref sitePoint);

                return;
            }

            //create new site
            if (siteData.CheckedItem == siteData.DigitizeItem)
            {
                Workflow.WorkflowExplorerFlyIn.ShowMessage(Resources.DigitizeSiteESCNextStep);

                FeatureClassType featureClassType;
                FeatureClass siteGeomFC = null;
                // The geometry choice fixes both the digitize type and the target class. With none
                // selected, the user is told and no site is created.
                if (geomData.CheckedItem == geomData.PointItem)
                {
                    featureClassType = FeatureClassType.Point;
                    siteGeomFC = Document.Connection.FeatureClasses["WW_SITE_POINT"];
                }
                else if (geomData.CheckedItem == geomData.LineStringItem)
                {
                    featureClassType = FeatureClassType.LineString;
                    siteGeomFC = Document.Connection.FeatureClasses["WW_SITE_LINE"];
                }
                else if (geomData.CheckedItem == geomData.PolygonItem)
                {
                    featureClassType = FeatureClassType.Polygon;
                    siteGeomFC = Document.Connection.FeatureClasses["WW_SITE_POLYGON"];
                }
                else
                {
                    Document.ApplicationObject.MessageBox(Resources.NoSiteGeomTypeChosen, Resources.ModuleName);
                    return;
                }

                FeatureList insertedFeatures = Document.Map.DigitizeFeatures(siteGeomFC, featureClassType,
                                                                             Resources.DigitizeSite, "", true);

                // When digitizing yields nothing, the method returns before any site record is
                // created.
                if (insertedFeatures.Count == 0)
                    return;

                // Only the first digitized geometry is given the new site's ID; any further ones
                // are not touched here.
                Feature siteGeomFeature = insertedFeatures[0];
                
                //create the site
                Feature newSite = site.CreateFeature();
                // The site is inserted before its FID is copied into the geometry and the point,
                // which both take the value from newSite.
                site.InsertFeature(ref newSite);
                Workflow.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(newSite);

                //update site geometry with the site's FID
                Attribute geomSiteID = siteGeomFeature.Attributes["FID_SITE"];
                geomSiteID.Value = newSite.FID;
                siteGeomFC.UpdateFeature(ref siteGeomFeature);

                //update point with the site's FID
                Feature sitePoint = UtilityPoint.GeomFeature;
                Attribute pointSiteID = sitePoint.Attributes["FID_SITE"];
                pointSiteID.Value = newSite.FID;
                sitePoint.FeatureClass.UpdateFeature(ref sitePoint);
            }
        }

        /// <summary>
        /// Supplies a cover for this point, either by digitizing a new point in WW_COVER or by
        /// picking an existing cover and linking it through ConnectCover. Returns null when
        /// digitizing yields anything but exactly one feature, when the user stops picking, when
        /// the picked cover already has both slots filled, or when neither mode is checked.
        /// </summary>
        public Feature AddCover(ConnectPointRBData coverData)
        {
            if (coverData == null)
                throw new ArgumentNullException("coverData");

            if (coverData.CheckedItem == coverData.DigitizeItem)
            {
                FeatureClass cover = Document.Connection.FeatureClasses["WW_COVER"];
                Workflow.WorkflowExplorerFlyIn.ShowMessage(Resources.DigitizeCoverESCNextStep);
                try
                {
                    // The handler fills FID_FEATURE_1 of each cover as it is inserted, so new
                    // covers are linked without ConnectCover's two-slot check. The finally block
                    // removes the handler so that later inserts into WW_COVER are not tagged with
                    // this point.
                    cover.Inserting += coverFC_Inserting;
                    FeatureList insertedFeatures = Document.Map.DigitizeFeatures(cover, FeatureClassType.Point,
                                                                             Resources.DigitizeCover, null, true);
                    // With zero or several features in the returned list, none is registered for
                    // display and null is returned.
                    if (insertedFeatures.Count == 1)
                    {
                        Workflow.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(insertedFeatures[0]);
                        return insertedFeatures[0];
                    }
                    return null;
                }
                finally
                {
                    cover.Inserting -= coverFC_Inserting;
                }
            }

            //start connecting existing cover
            if (coverData.CheckedItem == coverData.ConnectToItem)
            {
                FeatureClass cover = Document.Connection.FeatureClasses["WW_COVER"];
                Workflow.WorkflowExplorerFlyIn.ShowMessage(Resources.SelectCover);
                bool connectAgain = true;
                int screenX = 0, screenY = 0;
                Feature coverFeature = null;
                FeatureClass selectedFC = null;
                // In each round, an empty pick or a feature from another class offers a retry
                // through a confirm box. Declining ends the loop and the method returns null.
                while (connectAgain)
                {
                    Document.Map.ChooseFeature(Resources.ChooseCover, out coverFeature, out selectedFC, out screenX,
                                               out screenY);
                    if (coverFeature == null)
                    {
                        connectAgain = Document.ApplicationObject.ConfirmBox(Resources.NoCoverSelectedConnect,
                                                               Resources.ModuleName);
                    }
                    else if (selectedFC == cover)
                    {
                        //if the cover cannot be connected the connect attempt is cancelled
                        if (!ConnectCover(coverFeature))
                            break;

                        return coverFeature;
                    }
                    else
                    {
                        connectAgain = Document.ApplicationObject.ConfirmBox(Resources.NoCoverSelectedConnect,
                                                               Resources.ModuleName);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Sets the new cover's first slot to the point's attribute FID. It is subscribed only
        /// while AddCover is digitizing.
        /// </summary>
        void coverFC_Inserting(object sender, FeatureCancelEventArgs e)
        {
            Attribute cover1 = e.Feature.Attributes["FID_FEATURE_1"];
            cover1.Value = _utilityPoint.AttrFeature.FID;
        }

        /// <summary>
        /// Digitizes detail geometry for each type checked in detailData, handling items in the
        /// order CheckedItems yields them, and stores the results in the matching WW_POINT_DETAIL
        /// class. Each class has its own Inserting handler only for the length of its digitize
        /// call, which writes the point's geometry FID into FID_POINT of every new detail. A null
        /// detailData does nothing.
        /// </summary>
        public void DigitizeDetail(GeometryTypeCBData detailData)
        {
            if (detailData != null)
            {
                foreach (GeometryTypeCBData.DataItem typeItem in detailData.CheckedItems)
                {
                    if (typeItem == detailData.PolygonItem)
                    {
                        FeatureClass detailFC = _document.Connection.FeatureClasses["WW_POINT_DETAIL_POLYGON"];

                        _workflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.msgDigitizePolygonDetail);

                        try
                        {
                            detailFC.Inserting += detailPolygonFC_Inserting;

                            FeatureList insertedFeatures = _document.Map.DigitizeFeatures(detailFC, FeatureClassType.Polygon,
                                                                             Resources.DigitizePolygonDetail, null, true);

                            // Every returned detail is registered for display, unlike AddCover,
                            // which registers only a single result.
                            foreach (Feature feature in insertedFeatures)
                                Workflow.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(feature);
                        }
                        finally
                        {
                            detailFC.Inserting -= detailPolygonFC_Inserting;
                        }
                    }

                    if (typeItem == detailData.LineStringItem)
                    {
                        FeatureClass detailFC = _document.Connection.FeatureClasses["WW_POINT_DETAIL_LINE"];

                        _workflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.msgDigitizeLineDetails);
                        try
                        {
                            detailFC.Inserting += lineDetailFC_Inserting;

                            FeatureList insertedFeatures = _document.Map.DigitizeFeatures(detailFC, FeatureClassType.LineString,
                                                                             Resources.DigitizeLineDetail, null, false);

                            foreach (Feature feature in insertedFeatures)
                                Workflow.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(feature);
                        }
                        finally
                        {
                            detailFC.Inserting -= lineDetailFC_Inserting;
                        }
                    }

                    if (typeItem == detailData.PointItem)
                    {
                        FeatureClass detailFC = _document.Connection.FeatureClasses["WW_POINT_DETAIL_POINT"];

                        _workflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.msgDigitizePointDetail);

                        try
                        {
                            detailFC.Inserting += pointDetailFC_Inserting;

                            FeatureList insertedFeatures = _document.Map.DigitizeFeatures(detailFC, FeatureClassType.Point,
                                                                             Resources.DigitizePointDetail, null, false);

                            foreach (Feature feature in insertedFeatures)
                                Workflow.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(feature);
                        }
                        finally
                        {
                            detailFC.Inserting -= pointDetailFC_Inserting;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Links a point detail to the point's geometry feature, not its attribute feature as the
        /// cover handler does.
        /// </summary>
        void pointDetailFC_Inserting(object sender, FeatureCancelEventArgs e)
        {
            Attribute pointDetail = e.Feature.Attributes["FID_POINT"];
            pointDetail.Value = _utilityPoint.GeomFeature.FID;
        }

        /// <summary>
        /// Same link as for point details, applied to line details.
        /// </summary>
        void lineDetailFC_Inserting(object sender, FeatureCancelEventArgs e)
        {
            Attribute lineDetail = e.Feature.Attributes["FID_POINT"];
            lineDetail.Value = _utilityPoint.GeomFeature.FID;
        }

        /// <summary>
        /// Same link as for point details, applied to polygon details.
        /// </summary>
        void detailPolygonFC_Inserting(object sender, FeatureCancelEventArgs e)
        {
            Attribute polygonDetail = e.Feature.Attributes["FID_POINT"];
            polygonDetail.Value = _utilityPoint.GeomFeature.FID;
        }
    }
}
