/*
 * Supplies SQL Server specifics to the common attribute validator: default decimal precision 38
 * and scale 0, and byte-counting functions for ordinary and national text. Ordinary text is
 * measured with the database collation's code page, which is queried once and cached per
 * validator; national text is counted as UTF-16.
 */
using System.Text;

using JetBrains.Annotations;

using Autodesk.Map.IM.Data.DAL.Schema.Common;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.SqlServer.Schema
{
    /// <summary>
    /// Provides validation of attribute definitions, including basic support for attribute converstion to meet table limitations.
    /// </summary>
    public class SqlServerAttributeValidator : CommonAttributeValidator
    {
        /// <summary>
        /// The catalog name is formatted into this query as a string literal, so single quotes must
        /// be doubled first.
        /// </summary>
        private const string SelectDatabaseEncoding = "SELECT convert(int, COLLATIONPROPERTY( convert(nvarchar(max), DATABASEPROPERTYEX('{0}', 'Collation')), 'CodePage'))";

        /// <summary>
        /// Null until the first byte-count delegate request, then reused by this instance.
        /// </summary>
        private Encoding encoding;
        
        internal SqlServerAttributeValidator([NotNull] Connection connection)
            : base(connection)
        {
        }

        protected override int DefaultPrecision
        {
            get
            {
                return 38;
            }
        }

        protected override int DefaultScale
        {
            get
            {
                return 0;
            }
        }

        [NotNull]
        protected override ByteCountDelegate GetDatabaseByteCountDelegate()
        {
            if (this.encoding == null)
            {
                var identifier = (ConnectionIdentifier.SqlServer)this.Connection.Identifier;

                // For example, a catalog named a'b is sent as 'a''b'.
                var catalog = identifier.InitialCatalog?.Replace("'", "''");

                using (var command = new Command(string.Format(SelectDatabaseEncoding, catalog), this.Connection))
                {
                    var result = command.ExecuteScalar();

                    var codePage = System.Convert.ToInt32(result);

                    // Without this provider, non-Unicode code pages such as 1252 are unavailable
                    // to GetEncoding on .NET Core.
                    Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                    this.encoding = Encoding.GetEncoding(codePage);
                }
            }

            return this.encoding.GetByteCount;
        }

        [NotNull]
        protected override ByteCountDelegate GetNationalDatabaseByteCountDelegate()
        {
            // Two bytes per UTF-16 code unit, so "abc" counts 6.
            return Encoding.Unicode.GetByteCount;
        }
    }
}
