/*
 * Checks the SQL Server data access layer without a server. Names, identifiers, literals, column
 * types, defaults and trigger text are produced from objects built in memory and compared with
 * expected strings. Builder selects the product and points plug-in lookup at the test folder. It
 * then resolves the SQL Server factory from a stub identifier and creates a builder over a
 * connection object whose constructor never ran. The two probe classes subclass the trigger
 * builders only to reach their protected text methods. Culture-sensitive output is checked under
 * de-DE, and the previous culture is restored afterwards.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.SqlServer;
using Autodesk.Map.IM.Data.DAL.SqlServer.Schema;
using Autodesk.Map.IM.Data.DAL.SqlServer.Structure.Triggers;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Data.DAL.SqlServer.Tests
{
    public class SqlServerDalTests
    {
        // No SQL Server runs here: the builder only keeps the connection, so a closed, unwired one serves.
        private static readonly Connection Unconnected = (Connection)FormatterServices.GetUninitializedObject(typeof(Connection));

        private static SqlServerSqlBuilder Builder()
        {
            // Plug-ins are declared per program; the tbp file names no target, so any program loads it.
            // The runner shadow-copies assemblies, so the tbp files are looked for in the test's own folder.
            if (ProductInfo.CurrentlyRunning == Product.Unknown)
                ProductInfo.SetCurrentlyRunningProduct(Product.Client);
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
            // The factory is chosen for the stub identifier and asked for a builder over the
            // unconstructed connection. The cast throws if the plug-in yields any other builder
            // type.
            return (SqlServerSqlBuilder)Factory.GetInstance(new TestSqlServerIdentifier()).CreateSqlBuilder(Unconnected);
        }

        [Fact]
        public void DataCoreFindsTheSqlServerFactoryThroughItsTbpFile()
        {
            Assert.IsType<SqlServerSqlBuilder>(Builder());
            Assert.IsType<SqlServerFactory>(Factory.GetInstance(new TestSqlServerIdentifier()));
        }

        [Fact]
        public void QualifiedNamesAreParsedAndQuotedOnlyWhereNeeded()
        {
            // Surrounding spaces are trimmed and brackets removed from each part. On output, only
            // the parts that need brackets get them again: my db contains a space and Order is a
            // keyword, while dbo stays bare.
            var name = SqlServerObjectName.Parse(" [my db].dbo.[Order] ");
            Assert.Equal("my db", name.Database);
            Assert.Equal("dbo", name.Schema);
            Assert.Equal("Order", name.Name);
            Assert.Equal("[my db].dbo.[Order]", name.ToString());

            // Two dots leave the schema empty, which reads as null, and the doubled ]] inside
            // brackets is one literal ]. ToString restores both the empty part and the escaping.
            var skipped = SqlServerObjectName.Parse("db..[a]]b]");
            Assert.Null(skipped.Schema);
            Assert.Equal("a]b", skipped.Name);
            Assert.Equal("db..[a]]b]", skipped.ToString());
        }

        [Theory]
        [InlineData("ROADS", "ROADS")]
        [InlineData("select", "[select]")]
        [InlineData("1st", "[1st]")]
        [InlineData("two words", "[two words]")]
        [InlineData("_tmp#1", "_tmp#1")]
        public void IdentifiersAreQuotedForKeywordsAndIrregularCharacters(string identifier, string expected)
        {
            var builder = new StringBuilder();
            SqlServerObjectName.AppendIdentifier(identifier, builder);
            Assert.Equal(expected, builder.ToString());
        }

        [Theory]
        [InlineData("a.b.c.d.e")]
        [InlineData("[unclosed")]
        [InlineData("a b")]
        [InlineData("a.")]
        public void MalformedNamesAreRejected(string text)
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => SqlServerObjectName.Parse(text));
        }

        [Fact]
        public void LiteralsAreWrittenInSqlServerSyntax()
        {
            var builder = Builder();
            var culture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE the decimal separator is a comma, so the 1.5 check shows doubles are
            // written without regard to culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // Strings become N-prefixed literals with their quotes doubled, blobs become
                // lower-case hex after 0x, and true becomes 1.
                Assert.Equal("N'O''Brien'", builder.GetSqlLiteral("O'Brien", DbDataType.String, null));
                Assert.Equal("0x0aff", builder.GetSqlLiteral(new byte[] { 0x0a, 0xff }, DbDataType.BLOB, null));
                Assert.Equal("1", builder.GetSqlLiteral(true, DbDataType.Boolean, null));
                Assert.Equal("1.5", builder.GetSqlLiteral(1.5, DbDataType.Double, null));
                // Without column information a DateTime converts as datetime2 with style 126 and
                // only the fraction digits it needs, so 500 ms gives .5.
                Assert.Equal("convert(datetime2,'2020-01-02T03:04:05.5',126)",
                    builder.GetSqlLiteral(new DateTime(2020, 1, 2, 3, 4, 5, 500), DbDataType.DateTime, null));
                // A string given for a DateTime is written as a string literal, not converted.
                Assert.Equal("N'2020-01-02'", builder.GetSqlLiteral("2020-01-02", DbDataType.DateTime, null));
                // a plain datetime column takes at most three fraction digits
                var plainDatetime = new SqlServerAttribute(null, 1, "D", "datetime", null, null, 8, true, false, null);
                // Adding 1234567 ticks gives a fraction of 0.1234567 seconds, which the datetime
                // column writes as .123.
                Assert.Equal("convert(datetime,'2020-01-02T03:04:05.123',126)",
                    builder.GetSqlLiteral(new DateTime(2020, 1, 2, 3, 4, 5).AddTicks(1234567), DbDataType.DateTime, () => plainDatetime));
                Assert.Equal("null", builder.GetSqlLiteral(null, DbDataType.Int32, null));
                // DbDataType.Other has no literal form and throws NotSupportedException.
                Assert.Throws<NotSupportedException>(() => builder.GetSqlLiteral(1, DbDataType.Other, null));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// Catalog nvarchar sizes count bytes, so 100 becomes 50 characters, while varchar 20 stays
        /// 20. A size of -1 reads as max and maps to a CLOB with no size. numeric keeps its
        /// precision and scale. datetime2 with scale 7 is a timestamp of size 7, while scale 0
        /// becomes a plain date.
        /// </summary>
        [Theory]
        [InlineData("nvarchar", 100, null, null, "nvarchar(50)", DbDataType.String, DataType.NVarchar2, 50)]
        [InlineData("nvarchar", -1, null, null, "nvarchar(max)", DbDataType.CLOB, DataType.NClob, null)]
        [InlineData("varchar", 20, null, null, "varchar(20)", DbDataType.String, DataType.Varchar2, 20)]
        [InlineData("numeric", 9, 10, 2, "numeric(10,2)", DbDataType.Double, DataType.Long, null)]
        [InlineData("datetime2", 8, 27, 7, "datetime2(7)", DbDataType.DateTime, DataType.TimeStamp, 7)]
        [InlineData("datetime2", 6, 19, 0, "datetime2(0)", DbDataType.DateTime, DataType.Date, null)]
        [InlineData("geometry", -1, 0, 0, "geometry", DbDataType.Geometry, DataType.Geometry, null)]
        public void CatalogColumnTypesMapToProviderAndModelTypes(string type, int size, int? precision, int? scale,
            string dataType, DbDataType dbDataType, DataType modelType, int? modelSize)
        {
            var attribute = new SqlServerAttribute(null, 1, "COL", type, precision, scale, size, true, false, null);
            Assert.Equal(dataType, attribute.DataType);
            Assert.Equal(dbDataType, attribute.DbDataType);
            Assert.Equal(modelType, attribute.TopobaseDataType);
            Assert.Equal(modelSize, attribute.Size);
        }

        /// <summary>
        /// Catalog defaults arrive wrapped in parentheses and are parsed by column type. Text that
        /// does not parse as that type, such as 4x2 for an int, gives null.
        /// </summary>
        [Theory]
        [InlineData("int", "((42))", 42)]
        [InlineData("varbinary", "(0x0A1f)", new byte[] { 0x0a, 0x1f })]
        [InlineData("nvarchar", "(N'it''s')", "it's")]
        [InlineData("int", "((4x2))", null)]
        public void CatalogDefaultsAreParsedByColumnType(string type, string definition, object expected)
        {
            var attribute = new SqlServerAttribute(null, 1, "COL", type, 10, 0, 20, true, false, definition);
            Assert.Equal(expected, attribute.GetDefaultValue());
        }

        [Fact]
        public void ColumnDefinitionsComeFromModelTypes()
        {
            var builder = Builder();
            var text = new StringBuilder();
            // A definition is name, type, nullability and default: here a non-null NVarchar2 of 40
            // whose default x becomes the literal N'x'.
            builder.AppendColumnRepresentation(text, new SqlServerAttribute("NAME", false, DataType.NVarchar2, false, null, null, 40, null, (object)"x"));
            Assert.Equal("NAME nvarchar(40) not null default N'x'", text.ToString());

            text.Clear();
            // key is bracketed as a keyword. The nullable column writes no null clause, a blob
            // becomes varbinary(max), and a null default writes nothing.
            builder.AppendColumnRepresentation(text, new SqlServerAttribute("key", true, DataType.Blob, false, null, null, null, null, (object)null));
            Assert.Equal("[key] varbinary(max)", text.ToString());

            text.Clear();
            // Passed as a string rather than cast to object, the default is written unquoted, so
            // sysdatetime() stays a function call. The earlier calls cast to object so that their
            // default is written as a literal.
            builder.AppendColumnRepresentation(text, new SqlServerAttribute("CREATED", true, DataType.TimeStamp, false, null, null, null, null, "sysdatetime()"));
            Assert.EndsWith(" default sysdatetime()", text.ToString());
        }

        [Fact]
        public void MissingSpatialIndexIsReportedWithTheColumnName()
        {
            var attribute = new SqlServerAttribute(null, 1, "GEOM", "geometry", null, null, -1, true, false, null);
            // The attribute is built with null as its first argument, so the message reads .GEOM,
            // with nothing before the dot.
            Assert.Equal("No spatial index found on .GEOM.", new NoSpatialIndexFoundException(attribute).Message);
        }

        [Fact]
        public void TriggersAreNamedAfterTheirTableWithinTheNameLimit()
        {
            // The trigger is named after the table plus a suffix for its type, AI for after
            // insert, and the drop is guarded by object_id.
            var builder = new TriggerTextProbe(Unconnected);
            var roads = new SqlServerTable(Unconnected, 5, new SqlServerObjectName.WithSchema("dbo", "ROADS"), SqlServerTable.ObjectType.Table);
            Assert.Equal("if object_id('dbo.ROADS_AI') is not null drop trigger dbo.ROADS_AI", builder.DropText(roads, SqlServerTriggerType.AfterInsert));

            var longName = new SqlServerTable(Unconnected, 6, new SqlServerObjectName.WithSchema("dbo", new string('T', 130)), SqlServerTable.ObjectType.Table);
            // A 130-character table name is cut to 125 characters before the _II suffix, so the
            // trigger name totals 128 characters.
            Assert.EndsWith(new string('T', 125) + "_II", builder.DropText(longName, SqlServerTriggerType.InsteadOfInsert));
        }

        [Fact]
        public void ServerSideFidsAreAssignedInTheGivenTableVariable()
        {
            var roads = new SqlServerTable(Unconnected, 5, new SqlServerObjectName.WithSchema("dbo", "ROADS"), SqlServerTable.ObjectType.Table);
            // The FID section has to use the variable name passed in, here @rows, not @data.
            Assert.DoesNotContain("@data", new FidSectionProbe(Unconnected).FidText(roads, "@rows"));
        }

        [Fact]
        public void TenthRuleParameterIsNotTakenForTheFirst()
        {
            // %P10 has to take the tenth parameter, j. Reading it as %P1 followed by a literal 0
            // would give a0 instead.
            string text = new TriggerTextProbe(Unconnected).RuleText("set @x = %P10", "a", "b", "c", "d", "e", "f", "g", "h", "i", "j");
            Assert.Contains("set @x = j", text);
        }

        private sealed class TriggerTextProbe : SqlServer2012TriggerBuilder
        {
            public TriggerTextProbe(Connection connection) : base(connection) { }

            public string DropText(SqlServerTable table, SqlServerTriggerType type) => BuildDropTriggerText(table, type);

            public string RuleText(string triggerText, params string[] parameters)
            {
                var sb = new StringBuilder();
                // The rule info carries the trigger text and the parameters, with @data passed as
                // the variable name and the other arguments fixed.
                BuildFeatureRuleSection(sb, "@data", new FeatureRuleInfo(1, null, null, triggerText, parameters), 0);
                return sb.ToString();
            }
        }

        private sealed class FidSectionProbe : SqlServer2008TriggerBuilder
        {
            public FidSectionProbe(Connection connection) : base(connection) { }

            public string FidText(SqlServerTable table, string variableName)
            {
                var sb = new StringBuilder();
                BuildServerSideFidSection(sb, table, variableName, 0);
                return sb.ToString();
            }
        }

        /// <summary>A SQL Server identifier without a provider: only its database type is read.</summary>
        private sealed class TestSqlServerIdentifier : ConnectionIdentifier.SqlServer
        {
            /// <summary>
            /// Each member throws NotSupportedException, so any code path that needs more than the
            /// identifier's type fails.
            /// </summary>
            public override Autodesk.Map.IM.Data.Provider.Common.CommonDbFactory Factory => throw new NotSupportedException();
            public override string FdoProviderName => throw new NotSupportedException();
            public override string FdoSchemaName => throw new NotSupportedException();
            public override string LocalizedConnectionType => throw new NotSupportedException();
            public override void Clear() => throw new NotSupportedException();
            public override ConnectionIdentifier Clone() => throw new NotSupportedException();
            public override System.Collections.Generic.KeyValuePair<string, string>[] BuildFdoConnectionProperties() => throw new NotSupportedException();
            public override void LoadFdoConnectionProperties(System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, string>> properties) => throw new NotSupportedException();
        }
    }
}
