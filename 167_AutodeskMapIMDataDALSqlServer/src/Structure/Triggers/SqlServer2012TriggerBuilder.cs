namespace Autodesk.Map.IM.Data.DAL.SqlServer.Structure.Triggers
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Text;
  using Provider;
  using JetBrains.Annotations;
  using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
  using Schema;

  /// <summary>
  ///   Builds SQL scripts the instead of insert triggers and feature rule triggers for SqlServer 2012 or a higher version.
  /// </summary>
  internal class SqlServer2012TriggerBuilder: SqlServerTriggerBuilder
  {
    public SqlServer2012TriggerBuilder([NotNull] Connection connection)
      : base(connection)
    {
    }

    /*
     * We need this special logic for DB2012 to work around a issue where INSERT...SELECT with CTE and multiple feature rules 
     * with different select statements would cause the identity() statement to fail. 
     * See MGOS-1579 for more information.
     */
    /// <summary>
    ///   Builds the instead of insert trigger for a table.
    /// </summary>
    /// <param name="table">The table to build the SQL script for.</param>
    /// <returns>A non-empty string containing a valid SQL script which creates the instead of insert trigger for a table.</returns>
    [NotNull]
    protected override string BuildInsteadOfInsertTrigger([NotNull] SqlServerTable table)
    {
      var rules = GetFeatureRules(table.Name, RuleTriggerEvent.Insert);

      var sb = new StringBuilder();
      // Header and footer wrap every section, so they must stay first and last in the builder.
      BuildFcTriggerHeader(sb, table, SqlServerTriggerType.InsteadOfInsert);
      
      // Without insert rules the trigger inserts straight from the inserted virtual table, with no
      // copy into a variable.
      if (rules.Count == 0)
      {
        BuildInsertDataFromVariableSection(sb, table, "inserted");
      }
      else
      {
        // With rules, the rows are first copied into a variable so the rule section can work on
        // them before the insert reads from that copy.
        var secondaryVariableName = BuildCopyDataIntoVariableSection(sb, table, "inserted", null, 1);
        
        BuildFeatureRulesSection(sb, table, secondaryVariableName, rules, 1);
        BuildInsertDataFromVariableSection(sb, table, secondaryVariableName);
      }

      BuildFcTriggerFooter(sb);

      return sb.ToString();
    }

    /// <summary>
    ///   Builds the data inserting section of a instead of insert trigger. This section inserts all the data from a variable
    ///   which is a copy of the data of the inserted virtual table. Because an insert into .. select.. is no allowed inside of
    ///   a trigger a possible workaround is used:
    ///   - ...select ...., next value for TB_UFID_S, ...
    ///   - update (or insert into ... select)...
    /// </summary>
    /// <param name="sb">The StringBuilder instance where the SQL script should be put into.</param>
    /// <param name="table">The table where the data should be inserted into.</param>
    /// <param name="variableName">The name of the variable which contains the data to be inserted.</param>
    /// <param name="indentionLevel">
    ///   The level of indention for the new code. If &gt;1 this part of the code will be indented by
    ///   four spaces for each level.
    /// </param>
    protected override void BuildInsertDataFromVariableSection([NotNull] StringBuilder sb, [NotNull] SqlServerTable table, string variableName, int indentionLevel = 1)
    {
      if (table == null)
      {
        throw new ArgumentNullException("table");
      }

      AppendIndention(sb, indentionLevel);
      sb.AppendLine("-- Perform the actual inserts, assigning server side FIDs on the fly.");

      // Two passes: the first copies rows whose FID is already set, the second draws a new FID
      // from TB_UFID_S for each row whose FID is null. Every row lands in exactly one pass.
      for (var i = 0; i < 2; i++)
      {
        AppendIndention(sb, indentionLevel);
        sb.Append("insert into ");
        AppendNameWithSchema(sb, table.ObjectName);
        sb.Append(" (");

        foreach (var attribute in table.Attributes)
        {
          SqlServerObjectName.AppendIdentifier(attribute.Name, sb);
          sb.Append(", ");
        }

        // Trims the trailing ", " left by the loop, so the table must have at least one attribute
        // or the column list is cut into.
        sb.Length -= 2; //remove last comma
        sb.AppendLine(")");
        AppendIndention(sb, indentionLevel);
        sb.Append("select ");

        foreach (var attribute in table.Attributes)
        {
          // Only the second pass replaces the FID column with the sequence; the first must keep
          // the supplied FID values unchanged.
          if (i == 1 && string.Equals("FID", attribute.Name, StringComparison.OrdinalIgnoreCase))
          {
            sb.Append("next value for TB_UFID_S");
          }
          else
          {
            SqlServerObjectName.AppendIdentifier(attribute.Name, sb);
          }

          sb.Append(", ");
        }

        sb.Length -= 2; //remove last comma
        sb.Append(" from ");
        sb.Append(variableName);

        // The filters are complementary, so running the passes in the opposite order would still
        // insert each row once.
        if (i == 0)
        {
          sb.AppendLine(" where FID is not null");
        }
        else
        {
          sb.AppendLine(" where FID is null");
        }
      }
    }

    /// <summary>
    ///   Builds a section of the SQL script which sets FIDs in a variable which are not set yet.
    /// </summary>
    /// <param name="sb">The StringBuilder instance where the SQL script should be put into.</param>
    /// <param name="table">The table this section is for.</param>
    /// <param name="variableName">The name of the variable which contains the data to be inserted.</param>
    /// <param name="indentionLevel">
    ///   The level of indention for the new code. If &gt;1 this part of the code will be indented by
    ///   four spaces for each level.
    /// </param>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "table", Justification = "Unused because server-side FIDs.")]
    protected override void BuildServerSideFidSection(StringBuilder sb, SqlServerTable table, string variableName, int indentionLevel)
    {
      AppendIndention(sb, indentionLevel);
      sb.Append("update ");
      sb.Append(variableName);
      // Only rows without an FID get a sequence value, so IDs supplied by the caller are never
      // overwritten. The table parameter is not used here.
      sb.AppendLine(" set FID = next value for TB_UFID_S where FID is null");
    }
  }
}
