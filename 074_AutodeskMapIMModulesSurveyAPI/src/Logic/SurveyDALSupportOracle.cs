using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Survey.API.Logic
{
    /// <summary>
    /// Handles the dal logic with a oracle database.
    /// </summary>
    internal class SurveyDALSupportOracle : SurveyDALSupportCommon
    {
        /// <summary>
        /// The document that receives the privilege goes into {0} and the table into {1}, matching
        /// the order of the string.Format arguments below.
        /// </summary>
        private const string GrantSelectStatement = "GRANT SELECT ON {1} TO {0}";

        private const string RevokeSelectStatement = "REVOKE SELECT ON {1} FROM {0}";

        /// <summary>
        /// {0} is the table with the new points and {1} the field-point table. {2} is the search
        /// distance passed to SDO_WITHIN_DISTANCE. {3} is a condition on the field points that the
        /// caller appends after "fp.".
        /// </summary>
        private const string SqlSearchFidsOfExistingPointsPos =
            "SELECT fc.fid, fp.fid\r\n" +
            "FROM {0} fc, {1} fp\r\n" +
            "WHERE MDSYS.SDO_WITHIN_DISTANCE(fp.geom, fc.geom, 'distance={2}') = 'TRUE'\r\n" +
            "AND fp.{3}";

        /// <summary>
        /// This variant pairs points by identifier instead of position: column {2} of the first
        /// table must equal IDENTIFIER of the field point.
        /// </summary>
        private const string SqlSearchFidsOfExistingPointsIdent =
            "SELECT fc.fid, fp.fid\r\n" +
            "FROM {0} fc, {1} fp\r\n" +
            "WHERE fc.{2} = fp.IDENTIFIER\r\n" +
            "AND fp.{3}";

        /// <summary>
        /// Initializes a new instance of the <see cref="SurveyDALSupportOracle"/> class.
        /// </summary>
        /// <param name="surveyDocument">An open survey document.</param>
        internal SurveyDALSupportOracle([NotNull] Document surveyDocument)
            : base(surveyDocument)
        {
        }

        /// <summary>
        /// Grants the select privilege of the TB_SUR_FIELD_POINT class to the survey document.
        /// </summary>
        /// <param name="documentConnection">The connection of the document, which should get the privilege.</param>
        /// <returns>True if the privilege has been granted.</returns>
        private bool GrantSelectToSurveyDocument([NotNull] TBConnection documentConnection)
        {
            // don't grant privilege twice.
            if (documentConnection.Equals(Document.Connection))
            {
                // The own document already owns TB_SUR_FIELD_POINT and needs no grant. False tells
                // the caller that no statement ran.
                return false;
            }

            // @USERNAME = survey document short connection string, which should get the select privilege
            // @TABLENAME = TB_SUR_FIELD_POINT
            string sqlGrantSelectPrivilegeStatement = string.Format(
                GrantSelectStatement, documentConnection.Identifier.ShortConnectionString, "TB_SUR_FIELD_POINT");

            // guaranteed the grant.
            try
            {
                // The statement runs on this survey document's connection, because only the owner
                // of TB_SUR_FIELD_POINT can grant on it.
                using (Command cmd = new Command(sqlGrantSelectPrivilegeStatement, Document.Connection))
                {
                    cmd.ExecuteNonQuery();
                }
            }
            catch (UnspecificDbException ex)
            {
                // Any database failure becomes a survey exception that names this document,
                // keeping the original as the inner exception.
                throw new UnspecificDatabaseDataException(
                    string.Format(
                    Properties.Resources.ExceptionMsgCanNotGrantSelectPrivilegesToOtherDocument,
                    Document.Connection.DocumentName,
                    Document.Connection.Identifier.ShortConnectionString),
                    ex);
            }

            return true;
        }

        /// <summary>
        /// Revokes the select privilege of the TB_SUR_FIELD_POINT class from the survey document.
        /// </summary>
        /// <param name="documentConnection">The connection of the document, which should lose the privilege.</param>
        /// <returns>True if the privilege has been revoked.</returns>
        private bool RevokeSelectToSurveyDocument([NotNull] TBConnection documentConnection)
        {
            // don't revoke privilege from the document itself.
            if (documentConnection.Equals(Document.Connection))
            {
                // The owning document cannot lose its own privilege, so nothing is sent and the
                // caller gets false.
                return false;
            }

            // Revokes the ability to query the TB_SUR_FIELD_POINT class from the survey document.
            // @USERNAME = survey document short connection string, which should lose the select privilege
            // @TABLENAME = TB_SUR_FIELD_POINT
            string sqlRevokeSelectPrivilegeStatement = string.Format(
                RevokeSelectStatement, documentConnection.Identifier.ShortConnectionString, "TB_SUR_FIELD_POINT");
            // Revoking a privilege that was never granted explicitly is not an error here. True is
            // returned in that case as well, so revoking twice is harmless.
            try
            {
                using (Command cmd = new Command(sqlRevokeSelectPrivilegeStatement, Document.Connection))
                {
                    cmd.ExecuteNonQuery();
                }
            }
            catch (UngrantedPrivilegesRevokeException)
            {
                // the privileges to revoke have not been explicitly granted (as stipulated).
            }

            return true;
        }
    }
}
