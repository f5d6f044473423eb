using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel.Observations
{
    /// <summary>
    ///  The update concept for the Site feature is a little bit different to the concept of the other features. The "is_latest" flag is used
    /// in order to get the currently valid geometry for it's inspection observations.
    /// In The other cases the "is_latest" flag is used to determine which data to get for rehab calculations.
    /// </summary>
    internal class ObservationUpdateSite : ObservationUpdate
    {
        private const string siteObservationTableName = "WW_SITE_OBSERVE";

        private readonly FeatureClass siteFc;

        /// <summary>
        /// Constructor of the class <see cref="ObservationUpdateSite"/>
        /// </summary>
        /// <param name="tbConn">The <see cref="TBConnection"/></param>
        public ObservationUpdateSite([NotNull] TBConnection tbConn)
            : base(tbConn)
        {
            siteFc = tbConnection.FeatureClasses["WW_SITE"];
            tObservation = new QTable(GetObservationFcTable(), "f");
        }

        internal override FeatureClass GetFeatureClass()
        {
            return siteFc;
        }

        internal override string GetObservationFeatureColumnName()
        {
            return "FID_FEATURE";
        }

        protected override sealed ITable GetObservationFcTable()
        {
            return schemaInfo.GetTable(siteObservationTableName);
        }

        protected override List<long> GetObservePksOfLatestInspection(FeatureItem featureItem)
        {
            // Throws InvalidCastException if the item is not a WWSite.
            var wwSite = (WWSite) featureItem;
            var latestObservationPks = new List<long>();

            // Sites pick their latest inspection by date here instead of asking the feature item.
            var latstInspection = GetLatestInspection(wwSite);

            // no inspection available yet
            if (latstInspection == null)
            {
                return latestObservationPks;
            }

            foreach (var item in latstInspection.SiteObservations)
            {
                latestObservationPks.Add(item.Feature.Attributes[this.primaryKeyColumn].ValueLong);
            }

            return latestObservationPks;
        }

        internal override string GetAttributeInspection()
        {
            return "FID_INSPECTION";
        }

        internal override string GetObservationTableName()
        {
            return siteObservationTableName;
        }
        /// <summary>
        /// Get the PK of the latest inspections' observations grouped by FID of the features which they belong to
        /// </summary>
        /// <param name="featureIdList">Collection of FID of features</param>
        /// <returns>Key: FID of features; Value: PK of observations</returns>
        /// <remarks>
        /// The ObservationUpdate.UdpateObservations() method also guarantees that only one inspection has IS_LATEST > 0 for each feature
        /// </remarks>
        internal override Dictionary<long, List<long>> GetLatestObservationPKs(List<long> featureIdList)
        {
            var dictLatestInspectionObservationPks =
                new Dictionary<long, List<long>>(featureIdList.Count);

            // Sites load through the plain FeatureItem.Get, unlike the line and manhole classes.
            foreach (WWSite wwSite in FeatureItem.Get<WWSite, FeatureItemCollection<WWSite>>(
                tbConnection, GetFeatureClass().Name, featureIdList))
            {
                // get the latest inspection for the Site feature
                var latestObservePks = GetObservePksOfLatestInspection(wwSite);

                // Add throws on a duplicate FID, so each site may appear only once in the loaded
                // collection.
                dictLatestInspectionObservationPks.Add(wwSite.FID, latestObservePks);
            }

            return dictLatestInspectionObservationPks;
        }
        
        [CanBeNull]
        private static WWSiteInspection GetLatestInspection(WWSite wwSite)
        {
            // Rule: a dated inspection beats an undated one; among dated ones the strictly later
            // date wins, so on equal dates the first seen stays. If all are undated, the last one
            // seen wins.
            WWSiteInspection latestInspection = null;
            foreach (WWSiteInspection wwSiteInspection in wwSite.Inspections)
            {
                if (latestInspection == null)
                {
                    latestInspection = wwSiteInspection;
                }
                else
                {
                    // Skip the candidate when the current pick has a date and the candidate has
                    // none or is not later.
                    if (latestInspection.DateInspection != null 
                        && (wwSiteInspection.DateInspection == null 
                            || wwSiteInspection.DateInspection <= latestInspection.DateInspection))
                    {
                        continue;
                    }
                    latestInspection = wwSiteInspection;
                }
            }
            // Null when the site has no inspections.
            return latestInspection;
        }
    }
}
