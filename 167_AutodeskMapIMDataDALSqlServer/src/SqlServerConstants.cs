/*
 * Holds constant names used across the SQL Server layer: connection parameter names, a sequence
 * name, a label group name and the FGF geometry format tag.
 */
namespace Autodesk.Map.IM.Data.DAL.SqlServer
{
    public class SqlServerConstants
    {
        public const string FileParameterName = "File";
        public const string UseFdoMetadataParameterName = "UseFdoMetadata";

        internal const string FID_SEQUENCE_NAME = "tb_ufid_s";

        internal const string AutoLabelGroupName = "AutoLabelGroup";

        internal static readonly string FgfGeometryFormat = "FGF";
    }
}
