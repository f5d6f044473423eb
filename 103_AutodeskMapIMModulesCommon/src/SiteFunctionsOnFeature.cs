#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.FunctionOnFeature;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Utilities.App.FeatureExplorer;
using JetBrains.Annotations;

#endregion

namespace Autodesk.Map.IM.Modules.Common
{
	/// <summary>
	/// This class is meant to contain methods to operate on Site Features
	/// </summary>
	public class SiteFunctionsOnFeature
	{
		[NotNull] private readonly API.SiteConstants _siteConstants;

		/// <summary>
		/// Initializes a new instance of the <see cref="T:Autodesk.Map.IM.Modules.Common.SiteFunctionsOnFeature"/> class. 
		/// </summary>
		public SiteFunctionsOnFeature([NotNull] API.SiteConstants siteConstants)
		{
			if (siteConstants == null)
				throw new ArgumentNullException("siteConstants");

			_siteConstants = siteConstants;
		}

		/// <summary>
		/// Determines whether the dialog represents a Site feature
		/// </summary>
		public bool IsSite([NotNull] Forms.Dialog dialog)
		{
			if (dialog == null)
				throw new ArgumentNullException("dialog");

			return String.Compare(_siteConstants.SiteFClassName, dialog.FeatureClass.Name, true, CultureInfo.InvariantCulture) == 0;
		}

		/// <summary>
		/// This method connects all points that already exist inside the site polygon with the site. Inputing or deleting them should no longer be necessary.
		/// </summary>
		/// <param name="dialog">The main dialog</param>
		/// <param name="allFeaturesInFilter">Meant to indicate if it should be applied to all features in filter (when true) or only to the filled dialog feature (when false).</param>
		/// <param name="moduleName">The name of the module to display in any error messages that happen in case the user doesn't have any selected feature. This could be the name of the dll in which this method is called.</param>
		public void ConnectPointToSiteFunction([NotNull] Forms.Dialog dialog, string moduleName, bool allFeaturesInFilter)
		{
			if (dialog == null)
				throw new ArgumentNullException("dialog");

			if (!dialog.Record.Available)
			{
				FunctionOnFeatureHelper.ShowNoRecordWarning(dialog.ApplicationObject, moduleName);
				return;
			}

			// The FID list is either every feature in the dialog's filter or only the current one;
			// with a single feature it holds one entry.
			List<long> list = new List<long>();
			if (allFeaturesInFilter)
				list.AddRange(dialog.Record.Fids);
			else
				list.Add(dialog.Record.Fid());

			// Sites whose related polygon list is empty are dropped here, so they never reach the
			// linking loop below.
			List<Site> sitesWithPolygon = RetrieveSitesWithPolygon(dialog, list);
			int numEdits = 0;
			foreach (Site site in sitesWithPolygon)
			{
				FeatureList polygonFeatures = site.RelatedPolygons;
				foreach (Data.Feature polygonFeature in polygonFeatures)
					numEdits += ConnectPointsInsidePolygonWithSite(dialog.Connection, polygonFeature, site);
			}

			if (numEdits > 0)
			{
				string msg;
				// The singular resource takes no count, so only the plural text is formatted with
				// numEdits.
				if (numEdits == 1)
					msg = Properties.Resources.ConfirmationMessageConnectPointToSiteSingular;
				else
					msg = String.Format(CultureInfo.CurrentCulture, Properties.Resources.ConfirmationMessageConnectPointToSite, numEdits);

				// No message is shown when nothing changed, so a run where every point was already
				// linked stays silent.
				dialog.ApplicationObject.MessageBox(msg, moduleName);
			}
		}

		/// <summary>
		/// This method removes a site and shows the site points and their connected sections
		/// </summary>
		/// <param name="dialog">The main dialog</param>
		/// <param name="allFeaturesInFilter">Meant to indicate if it should be applied to all features in filter (when true) or only to the filled dialog feature (when false).</param>
		/// <param name="moduleName">The name of the module to display in any error messages that happen in case the user doesn't have any selected feature. This could be the name of the dll in which this method is called.</param>
		public void RemoveSiteFunction([NotNull] Forms.Dialog dialog, string moduleName, bool allFeaturesInFilter)
		{
			if (dialog == null)
				throw new ArgumentNullException("dialog");

			if (!dialog.Record.Available)
			{
				FunctionOnFeatureHelper.ShowNoRecordWarning(dialog.ApplicationObject, moduleName);
				return;
			}

			List<long> list = new List<long>();
			if (allFeaturesInFilter)
				list.AddRange(dialog.Record.Fids);
			else
				list.Add(dialog.Record.Fid());

			// I need to created a FeatureList since my workbench only gets of list of attribute id and that wouldn't work, because the attribute ids on the server aren't the same in different TF instances of the server
			FeatureClass networkPointFC = dialog.Connection.FeatureClasses.Get(_siteConstants.NetworkPointFClassName);
			// Points are read here, before the sites are deleted, because the query matches points
			// by their link attribute to the selected site FIDs.
			FeatureList sitePointList = new FeatureList();
			// The selected FIDs are split into several IN conditions, and each one is queried
			// separately and appended to the same list.
			IEnumerable<KeyValuePair<String, IList<DataParameter>>> joins2 = Data.DAL.Extensions.BuildMultipleInConditionsEnumerable(dialog.Connection, list, networkPointFC.Attributes.Get(_siteConstants.AttrNameToSite));
			foreach (KeyValuePair<string, IList<DataParameter>> keyValuePair in joins2)
				sitePointList.AddRange(networkPointFC.GetFeatures(keyValuePair.Key, keyValuePair.Value));

			List<UtilityFeatureExplorerContainer> utilityFeatureExplorerContainers = new List<UtilityFeatureExplorerContainer>();
			UtilityFeatureExplorerCategory utilityFeatureExplorerCategory = new UtilityFeatureExplorerCategory(utilityFeatureExplorerContainers);
			UtilityFeatureExplorerData utilityFeatureExplorerData = new UtilityFeatureExplorerData(false)
			{
				RootNodeText = Properties.Resources.RootNodeTextRemoveSiteSectionsPoints,
				CategoryList = { utilityFeatureExplorerCategory }
			};

			foreach (Data.Feature sitePointFeature in sitePointList)
			{
				Data.Attribute attrClassId = sitePointFeature.Attributes.Get("F_CLASS_ID_ATTR");
				// Points with no class id are skipped, so they appear in neither the point list
				// nor the section list.
				if (!attrClassId.IsDBNull)
				{
					long classId = attrClassId.ValueLong;
					UtilityFeatureClass sitePointFClass = UtilityFeatureClassFactory.GetInstance(dialog.Connection, classId);
					// The cast assumes the class factory returns a point feature for a network
					// point; anything else throws here.
					UtilityPoint sitePoint = (UtilityPoint)sitePointFClass.GetUtilityFeature(sitePointFeature);
					utilityFeatureExplorerContainers.Add(new UtilityFeatureExplorerContainer(sitePoint));
					UtilityLine[] adjSections = sitePoint.GetConnectedLines();
					foreach (UtilityLine adjSection in adjSections)
						utilityFeatureExplorerContainers.Add(new UtilityFeatureExplorerContainer(adjSection));
				}
			}

			FeatureClass sitesFC = dialog.FeatureClass;
			// All selected sites are deleted before the review form opens, so the form only lists
			// what was affected and cannot undo the deletion.
			sitesFC.DeleteFeatures(list.ToArray());

			// The form is shown only when at least one point or section was collected.
			if (utilityFeatureExplorerContainers.Count > 0)
			{
				// Webworkbench
				if (ProductInfo.CurrentlyRunning == Product.Web)
				{
					UtilityWebFeatureExplorerController featureExplorerController = new UtilityWebFeatureExplorerController(dialog.Document, utilityFeatureExplorerData);
					RemoveSiteSectionsPointsFormWeb siteSectionPointsForm = new RemoveSiteSectionsPointsFormWeb(dialog.Document, featureExplorerController);
					// In the web product the form is shown without blocking, while on the desktop
					// ShowDialog waits until the user closes it.
					siteSectionPointsForm.Show();
				}
				else
				{
					UtilityFeatureExplorerController featureExplorerController = new UtilityFeatureExplorerController(dialog.Document, utilityFeatureExplorerData);
					RemoveSiteSectionsPointsForm siteSectionPointsForm = new RemoveSiteSectionsPointsForm(featureExplorerController);
					siteSectionPointsForm.ShowDialog();
				}
			}
		}
		
		private int ConnectPointsInsidePolygonWithSite([NotNull] TBConnection connection, [NotNull] Data.Feature geomFeature, [NotNull] Site site)
		{
			if (connection == null)
				throw new ArgumentNullException("connection");

			if (geomFeature == null)
				throw new ArgumentNullException("geomFeature");

			if (site == null)
				throw new ArgumentNullException("site");

			Polygon polyGeomFeature = geomFeature.Geometry as Polygon;
			// Geometries that are not polygons contribute zero edits.
			if (polyGeomFeature == null)
				return 0;

			FeatureClass nwkPointFC = connection.FeatureClasses.Get(_siteConstants.NetworkPointFClassName);
			// The mask also takes points touching the boundary, so a point on the edge shared by
			// two sites is linked to whichever site is processed last.
			FeatureList featList = nwkPointFC.GetFeatures(true, Spatial_Mask.GetStruct("Inside+Covered+Touch"), polyGeomFeature);

			int numEdits = 0;
			foreach (Data.Feature pointsInSite in featList)
			{
				Data.Feature pointInSite = pointsInSite;
				Data.Attribute attr = pointInSite.Attributes.Get(_siteConstants.AttrNameToSite);
				// Only points that are unlinked or linked to another site are written, which keeps
				// the returned count at real changes; running it twice gives 0 the second time.
				if (attr.IsDBNull || attr.ValueLong != site.FID)
				{
					attr.Value = site.FID;
					// The feature is passed by reference because the update may replace the
					// instance.
					nwkPointFC.UpdateFeature(ref pointInSite);
					numEdits++;
				}
			}

			return numEdits;
		}

		[NotNull]
		private List<Site> RetrieveSitesWithPolygon(Forms.Dialog dialog, [NotNull] List<long> selectedFids)
		{
			if (selectedFids == null)
				throw new ArgumentNullException("selectedFids");

			List<Site> sitesWithPolygonList = new List<Site>();
			FeatureClass siteFC = dialog.Connection.FeatureClasses.Get(_siteConstants.SiteFClassName);
			foreach (long selectedFid in selectedFids)
			{
				// Each FID is looked up in the site class named in the constants, not the dialog's
				// class.
				Data.Feature siteFeature = siteFC.GetFeature(selectedFid);
				Site site = new Site(siteFeature, _siteConstants);
				FeatureList sitePolygonFeatureList = site.RelatedPolygons;
				if (sitePolygonFeatureList.Count > 0)
					sitesWithPolygonList.Add(site);
			}

			return sitesWithPolygonList;
		}
	}
}
