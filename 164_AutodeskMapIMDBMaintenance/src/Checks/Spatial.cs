/*
 * Checks the spatial setup of feature classes, as the Issue values name it: extents too narrow or
 * too wide, missing spatial metadata, and missing or invalid spatial indexes. Detection and repair
 * are both done by an ISpatial implementation that ChecksFactory picks from Connection.
 * IsSupported, Analyze and Fix each make a new one and pass this check, so it can fill Results and
 * Messages and set FixedIssues.
 */
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance.Checks.DAL;
using Autodesk.Map.IM.DBMaintenance.Properties;
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.DBMaintenance.Checks
{
	public class Spatial : DatabaseCheck, IFixable
	{
        #region public enums ----------------------------------------------
        public enum Issue
        {
            [LRKeyDescription("FeatureClassExtentsTooNarrow")]
            FeatureClassExtentsTooNarrow,
            [LRKeyDescription("FeatureClassExtentsTooWide")]
            FeatureClassExtentsTooWide,
            /// <summary>
            /// This member's name differs from its description key SpatialNoMetaDataFound, so
            /// renaming one does not rename the other.
            /// </summary>
            [LRKeyDescription("SpatialNoMetaDataFound")]
            NoSdoMetaDataFound,
            [LRKeyDescription("SpatialNoValidSpatialIndexExist")]
            NoValidSpatialIndex,
            [LRKeyDescription("SpatialNoSpatialIndexExist")]
            NoSpatialIndex,
        }
        #endregion
        #region constructor -----------------------------------------------
        public Spatial()
		{
            // Each result has a single column, the feature class.
            ResultsTitle = new string[] { Resources.ResultColumnFC };
		}
        #endregion
        #region public override properties --------------------------------
        public override string Title
        {
            get { return Resources.SpatialTitle; }
        }

        public override string Description
        {
            get { return Resources.SpatialDescription; }
        }
        /// <summary>
        /// Support is decided per database by the factory-made implementation.
        /// </summary>
        public override bool IsSupported
        {
            get
            {
                ISpatial spatial = ChecksFactory.Create(this.Connection).CreateSpatial();
                return spatial.IsSupported(this.Connection);
            }

        }
        #endregion

        #region public overrideed functions --------------------------------
        public override void Analyze(IStatusDisplay statusDisplay)
        {
            ISpatial spatial = ChecksFactory.Create(Connection).CreateSpatial();
            spatial.Analyze(this, statusDisplay);
        } 
        #endregion

        #region IFixable Members

        public int? FixedIssues
        {
            get;
            set;
        }

        /// <summary>
        /// A new implementation is created for the fix, separate from the one used in Analyze.
        /// </summary>
        public void Fix(IStatusDisplay statusDisplay)
        {
            ISpatial spatial = ChecksFactory.Create(Connection).CreateSpatial();
            spatial.Fix(this, statusDisplay);
        }
        #endregion
    }
}
