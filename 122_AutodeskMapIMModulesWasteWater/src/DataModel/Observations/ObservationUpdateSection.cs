using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel.Observations
{
	/// <summary>
	/// Class to update the Observations of WasteWater features
	/// </summary>
	/// <example>ObservationUpdateSection updateWwObservations = new ObservationUpdateSection(tbConnection);</example>
	internal class ObservationUpdateSection : ObservationUpdate
	{
		/// <summary>
		/// Shared by GetObservationFcTable and GetObservationTableName so the queried and reported
		/// tables cannot drift apart.
		/// </summary>
		private const string sectionObservationTableName = "WW_SECTION_OBSERVE";
		private readonly FeatureClass sectionFc;

		/// <summary>
		/// Constructor of the class <see cref="ObservationUpdateSection"/>
		/// </summary>
		/// <param name="tbCon">The <see cref="TBConnection"/></param>
		public ObservationUpdateSection([NotNull] TBConnection tbCon)
			: base(tbCon)
		{
			sectionFc = tbConnection.FeatureClasses["WW_SECTION"];
			// The alias "f" is the table the query fields refer to; it must be built after
			// GetObservationFcTable can resolve the schema.
			tObservation = new QTable(GetObservationFcTable(), "f");
		}

		/// <summary>
		/// Alternative constructor of the class <see cref="ObservationUpdateSection"/>
		///  To use for golden curves <param name="forceUseFid"></param> should always be <see langword="true" />
		/// </summary>
		/// <param name="tbCon">The <see cref="TBConnection"/></param>
		/// <param name="forceUseFid">Indicates the object has to use just FID.</param>
		public ObservationUpdateSection([NotNull] TBConnection tbCon, bool forceUseFid)
			: base(tbCon, forceUseFid)
		{
			sectionFc = tbConnection.FeatureClasses["WW_SECTION"];
			tObservation = new QTable(GetObservationFcTable(), "f");
		}

		internal override FeatureClass GetFeatureClass()
		{
			return sectionFc;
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
			// The capacity is only a hint; it holds one entry per feature actually returned, which
			// can be fewer than the requested FIDs.
			var dictLatestInspectionObservationPks =
				new Dictionary<long, List<long>>(featureIdList.Count);

			// The section items are loaded through the soft-split line helper rather than plain
			// FeatureItem.Get.
			foreach (Section section in SoftSplitUtilityLineFeatureItem.Get<Section, FeatureItemCollection<Section>>(
				tbConnection, GetFeatureClass().Name, featureIdList))
			{
				// get the latest inspection for the Section feature
				var latestObservePks = GetObservePksOfLatestInspection(section);

				// Add throws on a duplicate FID, so the loaded collection must contain each
				// section at most once.
				dictLatestInspectionObservationPks.Add(section.FID, latestObservePks);
			}

			return dictLatestInspectionObservationPks;
		}

		/// <summary>
		/// Get attribute name which extern the inspections with the observations
		/// </summary>
		/// <returns>Attribute name which extern the inspections with the observations</returns>
		internal override string GetObservationFeatureColumnName()
		{
			return "FID_SECTION";
		}

		/// <summary>
		/// Get the <see cref="ITable"/> of the Observation feature class
		/// </summary>
		/// <returns>The <see cref="ITable"/> of the Observation feature class</returns>
		protected override sealed ITable GetObservationFcTable()
		{
			return schemaInfo.GetTable(sectionObservationTableName);
		}

		/// <summary>
		/// Gets a list of primary keys to the latest inspection observations of a section
		/// </summary>
		/// <param name="featureItem">The section featureitem</param>
		/// <returns>List of integers</returns>
		protected override List<long> GetObservePksOfLatestInspection(FeatureItem featureItem)
		{
			// Throws InvalidCastException if the item is not a Section; callers pass only items
			// loaded from WW_SECTION.
			Section section = (Section) featureItem;
			var newActiveFidList = new List<long>();

			var hydraulicInspection = section.GetLatestInspection();

			// A section without any inspection yields an empty list, which later matches no
			// observation and sets nothing to latest.
			if (hydraulicInspection != null)
			{
				var observations = hydraulicInspection.SortedSectionObservations;
				foreach (var item in observations)
				{
					// The key is read from primaryKeyColumn, so under jobs it is the JOB_VERSION
					// value rather than the FID.
					newActiveFidList.Add(((SectionObservation) item).Feature.Attributes[primaryKeyColumn].ValueLong);
				}
				// Observations of the group inspection are appended too, so both inspections' rows
				// are marked latest together.
				SectionInspection wwHydraulicInspection = hydraulicInspection.GroupInspection;
				if (wwHydraulicInspection != null)
				{
					var wwAttributes = wwHydraulicInspection.SortedSectionObservations;
					foreach (var item in wwAttributes)
					{
						newActiveFidList.Add(((SectionObservation) item).Feature.Attributes[primaryKeyColumn].ValueLong);
					}
				}
			}
			return newActiveFidList;
		}

		/// <summary>
		/// Gets the attributename of the section feature which identifies the latest available inspection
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
			return sectionObservationTableName;
		}
	}
}
