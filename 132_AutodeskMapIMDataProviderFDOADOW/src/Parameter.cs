using System.Data;
using System.Data.Common;

namespace Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper
{
    /// <summary>
    /// A parameter of the wrapper's commands; besides the ADO.NET type it carries the product's
    /// type, which decides how the value is bound (a geometry, for example).
    /// </summary>
    public class Parameter : DbParameter
    {
        private DbType dbType = DbType.String;

        public DbDataType DbDataType { get; set; }

        public override DbType DbType
        {
            get { return dbType; }
            set { dbType = value; }
        }

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;

        public override bool IsNullable { get; set; }

        public override string ParameterName { get; set; }

        public override int Size { get; set; }

        public override string SourceColumn { get; set; }

        public override bool SourceColumnNullMapping { get; set; }

        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;

        public override object Value { get; set; }

        public override void ResetDbType()
        {
            dbType = DbType.String;
        }
    }
}
