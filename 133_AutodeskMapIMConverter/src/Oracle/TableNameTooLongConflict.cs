/*
 * Conflict raised for a table name over 25 characters. It can be accepted as is, or cleared by
 * renaming the table through its job.
 */
using System.Globalization;

using Autodesk.Map.IM.Converter.Properties;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Converter.Oracle
{
    public class TableNameTooLongConflict : TableConversionConflict
    {
        /// <summary>
        /// Formatted on each read, so after a rename the message shows the current table name.
        /// </summary>
        public override string Message => FormatMessage();

        public TableNameTooLongConflict(Connection connection, TableConversionJob job) : base(connection, job)
        {
        }

        /// <summary>
        /// Marks the conflict as resolved without renaming the table.
        /// </summary>
        /// <returns>True for success</returns>
        public bool Resolve()
        {
            isResolved = true;
            return Resolved;
        }

        public void Reopen()
        {
            isResolved = false;
        }

        /// <summary>
        /// Renames the table to the given name and marks the conflict as resolved.
        /// </summary>
        /// <returns>True for success</returns>
        public bool Resolve( string newTableName )
        {
            // A new name must meet the same limit as the analysis; an empty name or one over 25
            // characters throws ConverterException before any SQL runs.
            if ( string.IsNullOrEmpty( newTableName ) )
            {
                throw new ConverterException( Resources.Empty_Table_Name_Ex_Msg );
            }
            else if ( newTableName.Length > 25 )
            {
                throw new ConverterException( string.Format( CultureInfo.InvariantCulture, Resources.Table_name_too_long, newTableName, 25 ) );
            }

            // The table is renamed first, then the conflict is marked resolved, then TB_CONVERTER
            // is updated. This order lets the stored status be computed under the new name with
            // this conflict already resolved.
            TableConversionJob.RenameTable( newTableName );
            isResolved = true;
            TableConversionJob.UpdateEntryInTB_CONVERTER();
            return Resolved;
        }

        protected override string FormatMessage()
        {
            return string.Format( CultureInfo.InvariantCulture, Resources.Table_name_too_long, TableConversionJob.TableName, 25 );
        }
    }
}
