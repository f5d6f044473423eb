using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Converter.Oracle
{
    /// <summary>
    /// This conflict is raised when a geometry column holds no non-null geometries, so no table
    /// type can be detected.
    /// </summary>
    public class UnspecifiedTypeConflict : TableConversionConflict
    {
        public override string Message => FormatMessage();

        private string geomColumnName;
        public string GeomColumnName
        {
            get { return geomColumnName; }
            set { geomColumnName = value; }
        }

        public UnspecifiedTypeConflict( Connection connection, TableConversionJob job, string columnName ) : base(connection, job)
        {
            this.geomColumnName = columnName;
        }

        /// <summary>
        /// Resolves the conflict as is, without changing the table type.
        /// </summary>
        /// <returns>True for success</returns>
        public bool ResolveDoNothing()
        {
            isResolved = true;
            return Resolved;
        }

        /// <summary>
        /// Resolves the conflict with a table type
        /// </summary>
        /// <param name="type">Type to set for the table conversion</param>
        /// <returns>True for succcess</returns>
        public bool Resolve( TableType type )
        {
            // The type must be set before the column conflicts are rebuilt, because those checks
            // branch on TableType. The tracking row is updated last so its status includes any new
            // conflicts.
            TableConversionJob.TableType = type;
            isResolved = true;
            TableConversionJob.ClearAndAddColumnNameConflicts();
            TableConversionJob.UpdateEntryInTB_CONVERTER();
            return Resolved;
        }

        ///<summary>
        /// Reopenns a table unspecified type conflict.
        ///</summary>
        public void Reopen()
        {
            // DetectTableType calls this when reanalysis still finds no geometries, to reopen the
            // conflict instead of adding a duplicate.
            isResolved = false;
        }

        protected override string FormatMessage()
        {
            string conflictColumn = TableConversionJob.TableName + "." + geomColumnName;
            return string.Format( Properties.Resources.Unspecified_Geometry_Type, conflictColumn );
        }
    }
}
