/*
 * Emits T-SQL for a trigger section that gives server-side FIDs to every row of the named row
 * source whose FID is null or not positive. The generated script counts those rows and then takes
 * values from a stored procedure in the table's schema: one call for a single row, or one batched
 * call for several. The base builder supplies the indentation and schema-qualified name helpers,
 * and each emitted line is indented relative to indentionLevel.
 */
using System.Text;

using JetBrains.Annotations;

using Autodesk.Map.IM.Data.DAL.SqlServer.Schema;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.SqlServer.Structure.Triggers
{
    internal class SqlServer2008TriggerBuilder : SqlServerTriggerBuilder
    {
        public SqlServer2008TriggerBuilder(Connection connection)
            : base(connection)
        {

        }

        protected override void BuildServerSideFidSection(StringBuilder sb, SqlServerTable table, string variableName, int indentionLevel)
        {
            AppendIndention(sb, indentionLevel);
            sb.AppendLine("-- Assign server-side FIDs.");

            AppendIndention(sb, indentionLevel);
            sb.AppendLine("declare @serverSideFidCount bigint");

            AppendIndention(sb, indentionLevel);
            // When the count is zero, neither generated branch runs, so the row source is left
            // unchanged.
            sb.Append("select @serverSideFidCount = count(*) from ");
            sb.Append(variableName);
            sb.AppendLine(" where FID is null or FID <= 0");

            AppendIndention(sb, indentionLevel);
            sb.AppendLine("declare @ufidSequenceValue bigint");

            AppendIndention(sb, indentionLevel);
            // A single row is filled by one set-based update with the one value returned by the
            // procedure.
            sb.AppendLine("if @serverSideFidCount = 1");

            AppendIndention(sb, indentionLevel);
            sb.AppendLine("begin");

            AppendIndention(sb, indentionLevel + 1);
            sb.Append("exec ");
            var procName = SqlServerObjectName.Create(table.ObjectName.Server, table.ObjectName.Database, table.ObjectName.Schema, "TB_UFID_S_INCREMENT_AND_RETURN");
            AppendNameWithSchema(sb, procName);
            sb.AppendLine(" @ufidSequenceValue out");

            AppendIndention(sb, indentionLevel + 1);
            sb.Append("update ");
            sb.Append(variableName);
            sb.AppendLine(" set FID = @ufidSequenceValue where FID is null or FID <= 0");

            AppendIndention(sb, indentionLevel);
            sb.AppendLine("end");

            AppendIndention(sb, indentionLevel);
            sb.AppendLine("else if @serverSideFidCount > 1");

            AppendIndention(sb, indentionLevel);
            sb.AppendLine("begin");

            // The procedure is called once, with the row count, before the loop, so the loop makes
            // no further procedure calls.
            AppendIndention(sb, indentionLevel + 1);
            sb.Append("exec ");
            var incrementByProcName = SqlServerObjectName.Create(
                table.ObjectName.Server
                , table.ObjectName.Database
                , table.ObjectName.Schema
                , "TB_UFID_S_INCREMENT_BY_AND_RETURN"
                );
            AppendNameWithSchema(sb, incrementByProcName);
            sb.AppendLine(" @serverSideFidCount, @ufidSequenceValue out");

            AppendIndention(sb, indentionLevel + 1);
            sb.AppendLine("while @serverSideFidCount > 0");

            AppendIndention(sb, indentionLevel + 1);
            sb.AppendLine("begin");

            AppendIndention(sb, indentionLevel + 2);
            // Each pass updates one row, and that row then has a positive FID and drops out of the
            // filter, so the next pass picks another row.
            sb.Append("update top(1) ");
            sb.Append(variableName);
            sb.AppendLine(" set FID = @ufidSequenceValue where FID is null or FID <= 0");

            AppendIndention(sb, indentionLevel + 2);
            // For example, with three rows and a returned value of 100, the rows get 100, 101 and
            // 102.
            sb.AppendLine("set @ufidSequenceValue = @ufidSequenceValue + 1");

            AppendIndention(sb, indentionLevel + 2);
            sb.AppendLine("set @serverSideFidCount = @serverSideFidCount - 1");

            AppendIndention(sb, indentionLevel + 1);
            sb.AppendLine("end");

            AppendIndention(sb, indentionLevel);
            sb.AppendLine("end");
        }
    }
}
