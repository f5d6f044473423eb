using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using JetBrains.Annotations;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel.Observations
{
    /// <summary>
    /// Class to update the Observations of WasteWater features
    /// </summary>
    /// <example>ObservationUpdateManhole updateWwObservations = new ObservationUpdateManhole(tbConnection);</example>
    internal class ObservationUpdateManhole : ObservationUpdate
    {
        private const string manholeObservationTableName = "WW_MANHOLE_OBSERVE";
        private readonly FeatureClass manholeFc;

        /// <summary>
        /// Constructor of the class <see cref="ObservationUpdateManhole"/>
        /// </summary>
        /// <param name="tbConn">The <see cref="TBConnection"/></param>
        public ObservationUpdateManhole([NotNull] TBConnection tbConn)
            : base(tbConn)
        {
            manholeFc = tbConnection.FeatureClasses["WW_MANHOLE"];
            // The alias "f" is what GetOldObservationsQuery's fields bind to.
            tObservation = new QTable(GetObservationFcTable(), "f");
        }

        /// <summary>
        /// Alternative constructor of the class <see cref="ObservationUpdateManhole"/>
        ///  To use for golden curves <param name="forceUseFid"></param> should always be <see langword="true" />
        /// </summary>
        /// <param name="tbCon">The <see cref="TBConnection"/></param>
        /// <param name="forceUseFid">Indicates the object has to use just FID.</param>
        public ObservationUpdateManhole([NotNull] TBConnection tbCon, bool forceUseFid)
            : base(tbCon, forceUseFid)

        {
            manholeFc = tbConnection.FeatureClasses["WW_MANHOLE"];
            tObservation = new QTable(GetObservationFcTable(), "f");
        }

        internal override FeatureClass GetFeatureClass()
        {
            return manholeFc;
        }

        /// <summary>
        /// Get attribute name which extern the inspections with the observations
        /// </summary>
        /// <returns>Attribute name which extern the inspections with the observations</returns>
        internal override string GetObservationFeatureColumnName()
        {
            return "FID_MANHOLE";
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

            // Manholes load through UtilityFeatureItem.Get; the result is enumerated once.
            var manholes = UtilityFeatureItem.Get<Manhole, FeatureItemCollection<Manhole>>(
                tbConnection, GetFeatureClass().Name, featureIdList);
            foreach (Manhole manhole in manholes)
            {
                // get the latest inspection for the Manhole feature
                var latestObservePks = GetObservePksOfLatestInspection(manhole);

                // Add throws if the collection yields the same manhole FID twice.
                dictLatestInspectionObservationPks.Add(manhole.FID, latestObservePks);
            }

            return dictLatestInspectionObservationPks;
        }

        /// <summary>
        /// Get the <see cref="ITable"/> of the Observation feature class
        /// </summary>
        /// <returns>The <see cref="ITable"/> of the Observation feature class</returns>
        protected sealed override ITable GetObservationFcTable()
        {
            return schemaInfo.GetTable(manholeObservationTableName);
        }

        /// <summary>
        /// Gets a list of primary keys to the latest inspection observations of a manhole
        /// </summary>
        /// <param name="featureItem">The manhole featureitem</param>
        /// <returns>List of integers</returns>
        protected override List<long> GetObservePksOfLatestInspection(FeatureItem featureItem)
        {
            // Throws InvalidCastException if the item is not a Manhole.
            Manhole manhole = (Manhole) featureItem;
            var latestObservationPks = new List<long>();
            ManholeInspection manholeInspection = manhole.GetLatestInspection();

            // No inspection gives an empty list, so no observation of this manhole is set to
            // latest.
            if (manholeInspection != null)
            {
                var observations = manholeInspection.ManholeObservations;
                foreach (ManholeObservation item in observations)
                {
                    // Reads primaryKeyColumn, which is JOB_VERSION when jobs are enabled.
                    latestObservationPks.Add(item.Feature.Attributes[this.primaryKeyColumn].ValueLong);
                }
            }

            return latestObservationPks;
        }

        /// <summary>
        /// Gets the attributename of the manhole feature which identifies the latest available inspection
        /// </summary>
        /// <returns>String of attribute name</returns>
        internal override string GetAttributeInspection()
        {
            return "FID_INSPECTION";
        }

        /// <summary>
        /// Gets the tablename of the observation tables
        /// </summary>
        /// <returns>String of table name</returns>
        internal override string GetObservationTableName()
        {
            return manholeObservationTableName;
        }

    }
}
