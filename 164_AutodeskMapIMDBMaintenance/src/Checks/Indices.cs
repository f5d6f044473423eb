/*
 * Checks that primary key constraints and their indexes are named as expected, with the database
 * work left to an implementation chosen by ChecksFactory. IsSupported, Analyze and Fix each create
 * a new IIndices for the current Connection and pass this check to it. That implementation then
 * fills Results and Messages and sets FixedIssues. Connection must be set before any of these
 * members is used.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance.Checks.DAL;
using Autodesk.Map.IM.DBMaintenance.Properties;
using Autodesk.Map.IM.Tools.Localization;
using DatabaseException = Autodesk.Map.IM.Exception.DbException.DatabaseException;

namespace Autodesk.Map.IM.DBMaintenance.Checks
{
    public class Indices : DatabaseCheck, IFixable
	{
        internal const string PrimaryKeyEnding = "_P";

        #region public enums ----------------------------------------------
        /// <summary>
        /// The two naming issues the implementation can report: one for the constraint name, one
        /// for the index name.
        /// </summary>
        public enum Issue
		{
			[LRKeyDescription("IndicesInvalidPrimaryKeyConstraintName")]
			InvalidPrimaryKeyConstraintName,
			[LRKeyDescription("IndicesInvalidPrimaryKeyIndexName")]
			InvalidPrimaryKeyIndexName,
		}
		#endregion

        #region constructor -----------------------------------------------
        public Indices()
		{
            // Results carry two values in column order: the table, then the object name.
            ResultsTitle = new[] { Resources.ResultColumnTable, Resources.ResultColumnObjectName };
		}
        #endregion

        #region public override properties --------------------------------

        public override string Title
        {
            get { return Resources.IndicesTitle; }
        }
        public override string Description
        {
            get { return Resources.IndicesDescription; }
        }
        /// <summary>
        /// Support depends on the database behind Connection, as the factory-made implementation
        /// decides.
        /// </summary>
        public override bool IsSupported
        {
            get
            {
                IIndices indices = ChecksFactory.Create(this.Connection).CreateIndices();
                return indices.IsSupported(this.Connection);
            }

        }
        #endregion

        #region public overrideed functions --------------------------------
        public override void Analyze(IStatusDisplay statusDisplay)
        {
            IIndices indices = ChecksFactory.Create(this.Connection).CreateIndices();
            indices.Analyze(this, statusDisplay);
        }
        #endregion

        #region IFixable Members
        /// <summary>
        /// A fresh implementation performs the fix and gets this check, along with the Results
        /// already gathered on it.
        /// </summary>
        public void Fix(IStatusDisplay statusDisplay)
		{
            IIndices indices = ChecksFactory.Create(Connection).CreateIndices();
            indices.Fix(this, statusDisplay);
		}

        public int? FixedIssues
        {
            get;
            set;
        }
        #endregion
    }
}
