using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.SqlServer.Schema;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using static Autodesk.Map.IM.Data.DAL.SqlServer.Schema.SqlServerObjectName;

namespace Autodesk.Map.IM.Data.DAL.SqlServer.Structure.Triggers
{
    /// <summary>
    /// Builder for SQL Server triggers.
    /// </summary>
    public abstract class SqlServerTriggerBuilder
    {
        /// <summary>
        /// The <see cref="Connection"/> used for all data connectivity.
        /// </summary>
        [NotNull]
        private readonly Connection connection;

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlServerTriggerBuilder"/> class.
        /// </summary>
        /// <param name="connection">
        /// A <see cref="Connection"/> for all data connectivity.
        /// </param>
        protected SqlServerTriggerBuilder([NotNull] Connection connection)
        {
            if (connection == null) throw new ArgumentNullException(nameof(connection));

            this.connection = connection;
        }

        /// <summary>
        /// Gets the <see cref="Connection"/> used for all data connectivity.
        /// </summary>
        [NotNull]
        public Connection Connection => this.connection;

        /// <summary>
        /// Creates all possible triggers for a feature class.
        /// </summary>
        /// <param name="fcName">
        /// The name of the feature class.
        /// </param>
        public virtual void CreateFcTriggers(string fcName)
        {
            if (string.IsNullOrEmpty(fcName)) throw new ArgumentNullException(nameof(fcName));

            this.CreateFcTrigger(fcName, SqlServerTriggerType.InsteadOfInsert);
            this.CreateFcTrigger(fcName, SqlServerTriggerType.InsteadOfUpdate);
            this.CreateFcTrigger(fcName, SqlServerTriggerType.InsteadOfDelete);
            this.CreateFcTrigger(fcName, SqlServerTriggerType.AfterInsert);
            this.CreateFcTrigger(fcName, SqlServerTriggerType.AfterUpdate);
            this.CreateFcTrigger(fcName, SqlServerTriggerType.AfterDelete);
        }

        /// <summary>
        /// Creates a trigger for a feature class.
        /// </summary>
        /// <param name="fcName">
        /// The name of the feature class.
        /// </param>
        /// <param name="type">
        /// The <see cref="SqlServerTriggerType"/> of the trigger.
        /// </param>
        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        public virtual void CreateFcTrigger(string fcName, SqlServerTriggerType type)
        {
            if (string.IsNullOrEmpty(fcName)) throw new ArgumentNullException(nameof(fcName));

            var table = (SqlServerTable)this.Connection.GetSchemaInfo().GetTable(fcName);

            // This will generate the entire DDL for the trigger.
            string triggerDdl;
            switch (type)
            {
            case SqlServerTriggerType.InsteadOfInsert:
                triggerDdl = this.BuildInsteadOfInsertTrigger(table);
                break;
            case SqlServerTriggerType.InsteadOfUpdate:
                triggerDdl = this.BuildInsteadOfUpdateTrigger(table);
                break;
            case SqlServerTriggerType.InsteadOfDelete:
                triggerDdl = this.BuildInsteadOfDeleteTrigger(table);
                break;
            case SqlServerTriggerType.AfterInsert:
                triggerDdl = this.BuildAfterInsertTrigger(table);
                break;
            case SqlServerTriggerType.AfterUpdate:
                triggerDdl = this.BuildAfterUpdateTrigger(table);
                break;
            case SqlServerTriggerType.AfterDelete:
                triggerDdl = this.BuildAfterDeleteTrigger(table);
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(type), type, "Trigger type is not supported.");
            }

            if (!string.IsNullOrEmpty(triggerDdl))
            {
                using (var command = new Command(triggerDdl, this.connection))
                {
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Drops all triggers related to the feature class, if any.
        /// </summary>
        /// <param name="fcName">
        /// The name of the feature class.
        /// </param>
        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        public virtual void DropFcTriggers(string fcName)
        {
            if (string.IsNullOrEmpty(fcName)) throw new ArgumentNullException(nameof(fcName));

            var table = (SqlServerTable)this.connection.GetSchemaInfo().GetTable(fcName);

            var sb = new StringBuilder();
            sb.AppendLine("begin");

            const int indention = 1;
            this.AppendIndention(sb, indention);
            sb.AppendLine(this.BuildDropTriggerText(table, SqlServerTriggerType.InsteadOfInsert));
            this.AppendIndention(sb, indention);
            sb.AppendLine(this.BuildDropTriggerText(table, SqlServerTriggerType.InsteadOfUpdate));
            this.AppendIndention(sb, indention);
            sb.AppendLine(this.BuildDropTriggerText(table, SqlServerTriggerType.InsteadOfDelete));
            this.AppendIndention(sb, indention);
            sb.AppendLine(this.BuildDropTriggerText(table, SqlServerTriggerType.AfterInsert));
            this.AppendIndention(sb, indention);
            sb.AppendLine(this.BuildDropTriggerText(table, SqlServerTriggerType.AfterUpdate));
            this.AppendIndention(sb, indention);
            sb.AppendLine(this.BuildDropTriggerText(table, SqlServerTriggerType.AfterDelete));

            sb.AppendLine("end");
            string triggerDdl = sb.ToString();

            using (var command = new Command(triggerDdl, this.connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Drops a trigger related to the feature class.
        /// </summary>
        /// <param name="fcName">
        /// The name of the feature class. Cannot be null or empty.
        /// </param>
        /// <param name="type">
        /// The <see cref="SqlServerTriggerType"/> of the trigger.
        /// </param>
        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        public virtual void DropFcTrigger([NotNull] string fcName, SqlServerTriggerType type)
        {
            if (string.IsNullOrEmpty(fcName)) throw new ArgumentNullException(nameof(fcName));

            var table = (SqlServerTable)this.connection.GetSchemaInfo().GetTable(fcName);
            string triggerDdl = this.BuildDropTriggerText(table, type);

            using (var command = new Command(triggerDdl, this.connection))
            {
                command.ExecuteNonQuery();
            }
        }

        protected abstract void BuildServerSideFidSection(
            [NotNull] StringBuilder sb,
            [NotNull] SqlServerTable table,
            string variableName,
            int indentionLevel);

        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        protected virtual string BuildDropTriggerText([NotNull] SqlServerTable table, SqlServerTriggerType type)
        {
            string ignored;
            var triggerName = this.GetTriggerNameAndEvent(table, type, out ignored);

            var sb = new StringBuilder();
            sb.Append("if object_id(");

            var nameLiteral = new StringBuilder();
            this.AppendNameWithSchema(nameLiteral, triggerName);
            string nameLiteralText = nameLiteral.ToString();

            AppendLiteral(sb, nameLiteralText);
            sb.Append(") is not null drop trigger ");
            sb.Append(nameLiteralText);

            return sb.ToString();
        }

        [NotNull]
        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        protected virtual string BuildInsteadOfInsertTrigger([NotNull] SqlServerTable table)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));

            var featureRules = this.GetFeatureRules(table.Name, RuleTriggerEvent.BeforeInsert);

            var sb = new StringBuilder();

            this.BuildFcTriggerHeader(sb, table, SqlServerTriggerType.InsteadOfInsert);

            int dataIndention = 1;

            // If there are no feature rules, do not check for FIDs.
            if (featureRules.Count == 0)
            {
                this.AppendIndention(sb, 1);
                sb.AppendLine("if not exists (select 1 from inserted where FID is null or FID <= 0)");
                this.AppendIndention(sb, 1);
                sb.AppendLine("begin");
                this.BuildInsertDataFromVariableSection(sb, table, "inserted", 2);
                this.AppendIndention(sb, 1); 
                sb.AppendLine("end");
                this.AppendIndention(sb, 1);
                sb.AppendLine("else");
                this.AppendIndention(sb, 1);
                sb.AppendLine("begin");
                ++dataIndention;
            }

            string dataName = this.BuildCopyDataIntoVariableSection(sb, table, "inserted", null, dataIndention);
            this.BuildFeatureRulesSection(sb, table, dataName, featureRules, dataIndention);
            this.BuildServerSideFidSection(sb, table, dataName, dataIndention);
            this.BuildInsertDataFromVariableSection(sb, table, dataName, dataIndention);

            if (featureRules.Count == 0)
            {
                this.AppendIndention(sb, 1);
                sb.AppendLine("end");
            }

            this.BuildFcTriggerFooter(sb);

            return sb.ToString();
        }

        [NotNull]
        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        protected virtual string BuildInsteadOfUpdateTrigger([NotNull] SqlServerTable table)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));

            var featureRules = this.GetFeatureRules(table.Name, RuleTriggerEvent.BeforeUpdate);

            var sb = new StringBuilder();

            this.BuildFcTriggerHeader(sb, table, SqlServerTriggerType.InsteadOfUpdate);

            string dataName;
            if (featureRules.Count == 0)
            {
                dataName = "inserted";
            }
            else
            {
                dataName = this.BuildCopyDataIntoVariableSection(sb, table, "inserted", "FID", 1);
                this.BuildFeatureRulesSection(sb, table, dataName, featureRules, 1);
            }

            this.BuildEnsureFidNotUpdatedSection(sb, 1);
            this.BuildUpdateDataFromVariableSection(sb, table, dataName, 1);
            this.BuildFcTriggerFooter(sb);

            return sb.ToString();
        }

        [NotNull]
        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        protected virtual string BuildInsteadOfDeleteTrigger([NotNull] SqlServerTable table)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));

            var featureRules = this.GetFeatureRules(table.Name, RuleTriggerEvent.BeforeDelete);

            var sb = new StringBuilder();

            this.BuildFcTriggerHeader(sb, table, SqlServerTriggerType.InsteadOfDelete);

            string dataName;
            if (featureRules.Count == 0)
            {
                dataName = "deleted";
            }
            else
            {
                dataName = this.BuildCopyDataIntoVariableSection(sb, table, "deleted", "FID", 1);
                this.BuildFeatureRulesSection(sb, table, dataName, featureRules, 1);
            }

            this.BuildDeleteDataFromVariableSection(sb, table, dataName, 1);
            this.BuildFcTriggerFooter(sb);

            return sb.ToString();
        }

        [NotNull]
        protected virtual string BuildAfterInsertTrigger([NotNull] SqlServerTable table)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));

            var sb = new StringBuilder();
            this.BuildFcTriggerHeader(sb, table, SqlServerTriggerType.AfterInsert);

            // Update TB_UFID for inserted FIDs.
            this.BuildUpdateTbUfidSection(sb, table, "inserted", 1);

            var featureRules = this.GetFeatureRules(table.Name, RuleTriggerEvent.AfterInsert);
            this.BuildFeatureRulesSection(sb, table, "inserted", featureRules, 1);

            this.BuildFcTriggerFooter(sb);

            return sb.ToString();
        }

        [NotNull]
        protected virtual string BuildAfterUpdateTrigger([NotNull] SqlServerTable table)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));

            var sb = new StringBuilder();
            this.BuildFcTriggerHeader(sb, table, SqlServerTriggerType.AfterUpdate);

            // Update TB_UFID for inserted FIDs.
            this.BuildUpdateTbUfidSection(sb, table, "inserted", 1);

            var featureRules = this.GetFeatureRules(table.Name, RuleTriggerEvent.AfterUpdate);
            this.BuildFeatureRulesSection(sb, table, "inserted", featureRules, 1);

            this.BuildFcTriggerFooter(sb);

            return sb.ToString();
        }

        [NotNull]
        protected virtual string BuildAfterDeleteTrigger([NotNull] SqlServerTable table)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));

            var sb = new StringBuilder();
            this.BuildFcTriggerHeader(sb, table, SqlServerTriggerType.AfterDelete);

            // Maintain TB_UFID for deleted FIDs.
            this.BuildUpdateTbUfidSection(sb, table, "deleted", 1);

            var featureRules = this.GetFeatureRules(table.Name, RuleTriggerEvent.AfterDelete);
            this.BuildFeatureRulesSection(sb, table, "deleted", featureRules, 1);

            this.BuildFcTriggerFooter(sb);

            return sb.ToString();
        }

        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        protected virtual void BuildFcTriggerHeader(
            [NotNull] StringBuilder sb,
            [NotNull] SqlServerTable table,
            SqlServerTriggerType type)
        {
            if (sb == null) throw new ArgumentNullException(nameof(sb));

            string triggerEvent;
            var triggerName = this.GetTriggerNameAndEvent(table, type, out triggerEvent);

            this.AppendIndention(sb, 0);
            sb.Append("create trigger ");
            this.AppendNameWithSchema(sb, triggerName);
            sb.Append(" on ");
            this.AppendNameWithSchema(sb, table.ObjectName);
            sb.Append(' ');
            sb.AppendLine(triggerEvent);

            this.AppendIndention(sb, 0);
            sb.AppendLine("as");

            this.AppendIndention(sb, 0);
            sb.AppendLine("begin");

            this.AppendIndention(sb, 1);
            if (sb[sb.Length - 1] == ' ')
            {
                sb.Length--; // Drop the extra blank before the comment.
            }

            sb.AppendLine("/*******");
            this.AppendIndention(sb, 1);
            sb.AppendLine("* This trigger has been created automatically. Do not edit it, the system may undo your changes.");
            this.AppendIndention(sb, 1);
            sb.AppendLine("* To modify the trigger, create a server side feature rule and put it on the feature class.");
            this.AppendIndention(sb, 1);
            sb.AppendLine("*******/");

            this.AppendIndention(sb, 1);
            sb.AppendLine("set nocount on");
        }

        [NotNull]
        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        protected virtual string BuildCopyDataIntoVariableSection(
            [NotNull] StringBuilder sb,
            [NotNull] SqlServerTable table,
            [NotNull] string source,
            [CanBeNull] string primaryKey,
            int indentionLevel)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));
            if (string.IsNullOrEmpty(source)) throw new ArgumentNullException(nameof(source));

            var attributes = table.Attributes;
            if (attributes.Count == 0)
            {
                // This should have been caught by other parts of the system. This is a defensive check to avoid a SQL error.
                throw new ArgumentException("Unexpected error: Table has no fields.");
            }

            this.AppendIndention(sb, indentionLevel);
            sb.AppendLine("-- Copy the data to be inserted into a table variable.");
            this.AppendIndention(sb, indentionLevel);
            sb.Append("declare @data table (");

            foreach (var attribute in table.Attributes)
            {
                AppendIdentifier(attribute.Name, sb);
                sb.Append(' ');
                sb.Append(attribute.DataType);
                if (string.Equals(primaryKey, attribute.Name, StringComparison.OrdinalIgnoreCase))
                {
                    sb.Append(" primary key");
                }

                sb.Append(", ");
            }

            sb.Length -= 2;

            sb.AppendLine(")");
            this.AppendIndention(sb, indentionLevel);
            sb.Append("insert into @data select * from ");
            sb.AppendLine(source);

            return "@data";
        }

        protected virtual void BuildFeatureRulesSection(
            [NotNull] StringBuilder sb,
            [NotNull] SqlServerTable table,
            [NotNull] string dataName,
            [NotNull] List<FeatureRuleInfo> featureRules,
            int indentionLevel)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));
            if (featureRules == null) throw new ArgumentNullException(nameof(featureRules));

            if (featureRules.Count == 0) return;

            this.AppendIndention(sb, indentionLevel);
            sb.AppendLine("-- Run server-side feature rules.");
            this.AppendIndention(sb, indentionLevel);
            sb.Append("if dbo.ServerSideFeatureRulesEnabled(");
            string tableLiteral = this.GetStringLiteral(table.Name);
            sb.Append(tableLiteral);
            sb.AppendLine(") = 1");
            this.AppendIndention(sb, indentionLevel); 
            sb.AppendLine("begin");

            this.AppendIndention(sb, indentionLevel + 1);
            sb.AppendLine("declare @placeholderForCompiler bit");

            foreach (var featureRule in featureRules)
            {
                this.BuildFeatureRuleSection(sb, dataName, featureRule, indentionLevel + 1);
            }

            this.AppendIndention(sb, indentionLevel);
            sb.AppendLine("end");
        }

        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        protected virtual void BuildFeatureRuleSection([NotNull] StringBuilder sb, [NotNull] string dataName, [NotNull] FeatureRuleInfo featureRule, int indentionLevel)
        {
            if (string.IsNullOrEmpty(dataName)) throw new ArgumentNullException(nameof(dataName));
            if (featureRule == null) throw new ArgumentNullException(nameof(featureRule));

            this.AppendIndention(sb, indentionLevel);
            sb.Append("-- Feature rule ");
            sb.Append(featureRule.Id.ToString(CultureInfo.InvariantCulture));
            bool atLineStart = true;

            if (!string.IsNullOrEmpty(featureRule.Name))
            {
                bool addedColon = true;

                foreach (char c in featureRule.Name)
                {
                    if (atLineStart && char.IsWhiteSpace(c))
                    {
                        // Skip leading whitespace.
                        continue;
                    }

                    if (c == '\r' || c == '\n')
                    {
                        atLineStart = true;
                    }
                    else
                    {
                        if (atLineStart)
                        {
                            if (addedColon)
                            {
                                sb.Append(':');
                                addedColon = false;
                            }
                            sb.Append(' ');
                            atLineStart = false;
                        }

                        sb.Append(c);
                    }
                }

                if (!atLineStart)
                {
                    // Exclude trailing whitespace.
                    while (char.IsWhiteSpace(sb[sb.Length - 1]))
                    {
                        sb.Length--;
                    }
                }
            }

            sb.AppendLine(".");
            atLineStart = true;

            // Build the feature rule.
            string triggerText = featureRule.TriggerText;
            if (string.IsNullOrEmpty(triggerText))
            {
                // No trigger text, nothing to do.
                return;
            }
            triggerText = triggerText.Replace("%PDATA", dataName);

            for (int i = featureRule.Parameters.Length; i >= 1; i--)
            {
                triggerText = triggerText.Replace("%P" + i.ToString(CultureInfo.InvariantCulture), featureRule.Parameters[i - 1]);
            }

            triggerText = triggerText.Trim();
            if (string.IsNullOrEmpty(triggerText))
            {
                // Nothing left (the original text only had white space).
                return;
            }

            for (int i = 0; i < triggerText.Length; i++)
            {
                char c = triggerText[i];
                if (c == '\r' || c == '\n')
                {
                    if (i + 1 < triggerText.Length)
                    {
                        // If next character is the other line break character, skip it too.
                        char next = triggerText[i + 1];
                        if (next != c && (next == '\r' || next == '\n'))
                        {
                            ++i;
                        }
                    }

                    atLineStart = true;
                    sb.AppendLine();
                }
                else
                {
                    if (atLineStart)
                    {
                        this.AppendIndention(sb, indentionLevel);
                        atLineStart = false;
                    }

                    sb.Append(c);
                }
            }

            if (!atLineStart)
            {
                sb.AppendLine();
            }
        }

        protected virtual void BuildInsertDataFromVariableSection(
            [NotNull] StringBuilder sb,
            [NotNull] SqlServerTable table,
            string variableName,
            int indentionLevel)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));

            this.AppendIndention(sb, indentionLevel);
            sb.AppendLine("-- Perform the actual inserts.");
            this.AppendIndention(sb, indentionLevel);
            sb.Append("insert into ");
            this.AppendNameWithSchema(sb, table.ObjectName);
            sb.Append(" select * from ");
            sb.AppendLine(variableName);
        }

        protected virtual void BuildUpdateDataFromVariableSection(
            [NotNull] StringBuilder sb,
            [NotNull] SqlServerTable table,
            string variableName,
            int indentionLevel)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));

            // Do not bother with the update if there are no other columns than FID.
            if (table.Attributes.Count == 1) return;

            this.AppendIndention(sb, indentionLevel);
            sb.AppendLine("-- Perform the actual updates.");

            this.AppendIndention(sb, indentionLevel);
            sb.Append("merge into ");
            this.AppendNameWithSchema(sb, table.ObjectName);
            sb.Append(" as t using (select * from ");
            sb.Append(variableName);
            sb.AppendLine(") as s on t.FID = s.FID");
            this.AppendIndention(sb, indentionLevel);
            sb.Append("when matched then update set ");

            foreach (var attribute in table.Attributes)
            {
                if (string.Equals("FID", attribute.Name, StringComparison.OrdinalIgnoreCase)) continue;

                AppendIdentifier(attribute.Name, sb);
                sb.Append(" = s.");
                AppendIdentifier(attribute.Name, sb);
                sb.Append(", ");
            }

            sb.Length -= 2;
            sb.AppendLine(";");
        }

        protected virtual void BuildDeleteDataFromVariableSection(
            [NotNull] StringBuilder sb,
            [NotNull] SqlServerTable table,
            string variableName,
            int indentionLevel)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));

            this.AppendIndention(sb, indentionLevel);
            sb.AppendLine("-- Perform the actual deletes.");
            this.AppendIndention(sb, indentionLevel);
            sb.Append("delete from ");
            this.AppendNameWithSchema(sb, table.ObjectName);
            sb.Append(" where FID in (select FID from ");
            sb.Append(variableName);
            sb.AppendLine(")");
        }

        protected virtual void BuildEnsureFidNotUpdatedSection([NotNull] StringBuilder sb, int indentionLevel)
        {
            if (sb == null) throw new ArgumentNullException(nameof(sb));

            this.AppendIndention(sb, indentionLevel);
            sb.AppendLine("-- Ensure that FID has not been modified.");
            this.AppendIndention(sb, indentionLevel);
            sb.AppendLine("if exists (select 1 from inserted where FID not in (select FID from deleted))");
            this.AppendIndention(sb, indentionLevel);
            sb.AppendLine("begin");
            this.AppendIndention(sb, indentionLevel + 1); 
            sb.AppendLine("raiserror(45352001, 16, 0)");
            this.AppendIndention(sb, indentionLevel + 1);
            sb.AppendLine("return");
            this.AppendIndention(sb, indentionLevel);
            sb.AppendLine("end");
        }

        protected virtual void BuildUpdateTbUfidSection([NotNull] StringBuilder sb, [NotNull] SqlServerTable table, string source, int indentionLevel)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));
            if (sb == null) throw new ArgumentNullException(nameof(sb));

            // Find the ID of the feature class.
            string classIdQuery = string.Format(CultureInfo.InvariantCulture, "select F_CLASS_ID from TB_DICTIONARY where F_CLASS_NAME = {0}", GetStringLiteral(table.Name));
            long classId;
            using (var command = new Command(classIdQuery, this.Connection))
            {
                using (var reader = command.ExecuteReader())
                {
                    reader.Read();
                    classId = reader.GetInt64(0);
                }
            }

            this.AppendIndention(sb, indentionLevel);
            sb.AppendLine("-- Maintain records in TB_UFID.");
            this.AppendIndention(sb, indentionLevel);
            sb.Append("merge into ");
            var ufidTable = SqlServerObjectName.Create(table.ObjectName.Server, table.ObjectName.Database, table.ObjectName.Schema, "TB_UFID");
            this.AppendNameWithSchema(sb, ufidTable);
            sb.AppendLine(" as target");
            this.AppendIndention(sb, indentionLevel);
            sb.Append("using (select FID, ");
            sb.Append(classId.ToString(CultureInfo.InvariantCulture));
            sb.Append(" as F_CLASS_ID, sysutcdatetime() as TOUCH_TS from ");
            sb.Append(source);
            sb.AppendLine(") as source");
            this.AppendIndention(sb, indentionLevel);
            sb.AppendLine("on target.FID = source.FID and target.F_CLASS_ID = source.F_CLASS_ID"); 
            this.AppendIndention(sb, indentionLevel);
            sb.AppendLine("when matched then update set TOUCH_TS = source.TOUCH_TS");
            this.AppendIndention(sb, indentionLevel); 
            sb.AppendLine("when not matched then insert (FID, F_CLASS_ID, LOCKED, TOUCH_TS) values (source.FID, source.F_CLASS_ID, 0, source.TOUCH_TS);");
        }

        protected virtual void BuildFcTriggerFooter([NotNull] StringBuilder sb)
        {
            if (sb == null) throw new ArgumentNullException(nameof(sb));

            sb.AppendLine("end");
        }

        protected virtual SqlServerObjectName GetTriggerNameAndEvent([NotNull] SqlServerTable table, SqlServerTriggerType type, out string triggerEvent)
        {
            if (table == null) throw new ArgumentNullException(nameof(table));

            // Trigger name is [$TableName_$Suffix], where suffix is one of the SqlServerTriggerType codes.
            // Trigger name length must be at most 128 chars.

            var sb = new StringBuilder();
            sb.Append(table.ObjectName.Name);

            string suffix = this.GetSuffixAndEvent(type, out triggerEvent);

            if (sb.Length + 1 + suffix.Length > 128)
            {
                // -1 for the separating underscore.
                sb.Length = 128 - 1 - suffix.Length;
            }

            sb.Append('_');
            sb.Append(suffix);

            return SqlServerObjectName.Create(table.ObjectName.Server, table.ObjectName.Database, table.ObjectName.Schema, sb.ToString());
        }

        protected virtual string GetSuffixAndEvent(SqlServerTriggerType type, out string triggerEvent)
        {
            switch (type)
            {
            case SqlServerTriggerType.InsteadOfInsert: triggerEvent = "instead of insert"; return "II";
            case SqlServerTriggerType.InsteadOfUpdate: triggerEvent = "instead of update"; return "IU";
            case SqlServerTriggerType.InsteadOfDelete: triggerEvent = "instead of delete"; return "ID";
            case SqlServerTriggerType.AfterInsert: triggerEvent = "after insert"; return "AI";
            case SqlServerTriggerType.AfterUpdate: triggerEvent = "after update"; return "AU";
            case SqlServerTriggerType.AfterDelete: triggerEvent = "after delete"; return "AD";
            default:
                throw new ArgumentOutOfRangeException(nameof(type), type, "Trigger type is not supported.");
            }
        }

        protected void AppendNameWithSchema([NotNull] StringBuilder sb, [NotNull] SqlServerObjectName name)
        {
            if (sb == null) throw new ArgumentNullException(nameof(sb));
            if (name == null) throw new ArgumentNullException(nameof(name));

            AppendIdentifier(name.Schema, sb);
            sb.Append('.');
            AppendIdentifier(name.Name, sb);
        }

        protected void AppendLiteral([NotNull] StringBuilder sb, [CanBeNull] string value)
        {
            if (value == null)
            {
                sb.Append("null");
                return;
            }
            
            sb.Append('\'');

            foreach (char c in value)
            {
                if (c == '\'')
                {
                    sb.Append("''");
                }
                else
                {
                    sb.Append(c);
                }
            }

            sb.Append('\'');
        }

        protected virtual void AppendIndention([NotNull] StringBuilder sb, int indentionLevel)
        {
            if (sb == null) throw new ArgumentNullException(nameof(sb));
            if (indentionLevel < 0) throw new ArgumentOutOfRangeException(nameof(indentionLevel), indentionLevel, "Indention level must be zero or more.");

            for (int i = 0; i < indentionLevel; i++)
            {
                sb.Append("  ");
            }
        }

        [NotNull]
        protected virtual List<FeatureRuleInfo> GetFeatureRules([NotNull] string fcName, RuleTriggerEvent triggerEvent)
        {
            if (string.IsNullOrEmpty(fcName)) throw new ArgumentNullException(nameof(fcName));

            string fcLiteral = this.GetStringLiteral(fcName);

            string triggerColumn;
            switch (triggerEvent)
            {
            case RuleTriggerEvent.BeforeInsert: triggerColumn = "BI"; break;
            case RuleTriggerEvent.BeforeUpdate: triggerColumn = "BU"; break;
            case RuleTriggerEvent.BeforeDelete: triggerColumn = "BD"; break;
            case RuleTriggerEvent.AfterInsert: triggerColumn = "AI"; break;
            case RuleTriggerEvent.AfterUpdate: triggerColumn = "AU"; break;
            case RuleTriggerEvent.AfterDelete: triggerColumn = "AD"; break;
            default:
                throw new ArgumentOutOfRangeException(nameof(triggerEvent), triggerEvent, "Unexpected rule trigger event.");
            }

            string query = string.Format(
                CultureInfo.InvariantCulture,
                "select d.ID, d.NAME, d.EXECUTE_COLUMN, d.TRIGGER_TEXT, b.PARAMETER_1, b.PARAMETER_2, b.PARAMETER_3, b.PARAMETER_4, b.PARAMETER_5, b.PARAMETER_6, b.PARAMETER_7, b.PARAMETER_8, b.PARAMETER_9, b.PARAMETER_10 " +
                "from TB_RULE_DEF d inner join TB_RULE_BASE b on (d.ID = b.RULE_DEF_ID) " +
                "inner join TB_DICTIONARY di on (b.F_CLASS_ID = di.F_CLASS_ID) " +
                "where d.ASSEMBLY is null and b.ACTIVE != 0 and b.{0} != 0 and di.F_CLASS_NAME = {1} " +
                "order by b.PRIORITY",
                triggerColumn,
                fcLiteral);

            using (var command = new Command(query, this.Connection))
            {
                using (var reader = command.ExecuteReader())
                {
                    var businessRules = new List<FeatureRuleInfo>();

                    while (reader.Read())
                    {
                        var rule = new FeatureRuleInfo(
                            reader.GetInt64(0),   // Id
                            reader.GetString(1),  // Name
                            reader.GetString(2),  // Execute Column
                            reader.GetString(3),  // Trigger Text
                            reader.GetString(4),  // Param 1
                            reader.GetString(5),  // Param 2
                            reader.GetString(6),  // Param 3
                            reader.GetString(7),  // Param 4
                            reader.GetString(8),  // Param 5
                            reader.GetString(9),  // Param 6
                            reader.GetString(10), // Param 7
                            reader.GetString(11), // Param 8
                            reader.GetString(12), // Param 9
                            reader.GetString(13));// Param 10

                        businessRules.Add(rule);
                    }

                    return businessRules;
                }
            }
        }

        protected string GetStringLiteral(string value)
        {
            if (value == null) return "null";

            var sb = new StringBuilder();

            sb.Append('\'');
            foreach (char c in value)
            {
                sb.Append(c);
                if (c == '\'') sb.Append(c);
            }

            sb.Append('\'');
            return sb.ToString();
        }

        /// <summary>
        /// Creates a new instance of <see cref="SqlServerTriggerBuilder"/>.
        /// </summary>
        /// <param name="connection">
        /// The connection to use.
        /// </param>
        /// <returns>
        /// A new instance of <see cref="SqlServerTriggerBuilder"/>.
        /// </returns>
        public static SqlServerTriggerBuilder Create([NotNull] Connection connection)
        {
            if (connection == null) throw new ArgumentNullException(nameof(connection));

            var dataModel = ((SqlServerSchemaInfo)connection.GetSchemaInfo()).DbDataModel;

            switch (dataModel.VersionToUse)
            {
            case SqlServerDbDataModel.Version.SQLServer2008:
                return new SqlServer2008TriggerBuilder(connection);
            case SqlServerDbDataModel.Version.SQLServer2012:
                return new SqlServer2012TriggerBuilder(connection);
            default:
                throw new NotSupportedException(dataModel.MinVersionReason);
            }
        }

        protected class FeatureRuleInfo
        {
            public readonly long Id;
            public readonly string Name;
            public readonly string ExecuteColumn;
            public readonly string TriggerText;
            public readonly string[] Parameters;

            public FeatureRuleInfo(long id, string name, string executeColumn, string triggerText, params string[] parameters)
            {
                this.Id = id;
                this.Name = name;
                this.ExecuteColumn = executeColumn;
                this.TriggerText = triggerText;
                this.Parameters = parameters;
            }
        }
    }
}
