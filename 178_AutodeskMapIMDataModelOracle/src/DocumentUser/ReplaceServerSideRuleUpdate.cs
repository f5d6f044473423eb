/*
 * Rewrites stored server-side feature rule definitions for one plug-in and then regenerates the
 * database triggers of the feature classes that use them. PerformReplacement runs a single
 * transaction over the validated definitions. For each definition it updates the TB_RULE_DEF row
 * keyed by its fixed id, replaces its TB_RULE_PARAM rows, gathers F_CLASS_ID values from
 * TB_RULE_BASE and updates those TB_RULE_BASE rows. After commit, the gathered class ids are
 * resolved to names through TB_DICTIONARY, and a stored procedure in the tbsys schema is called
 * once per name. The static helpers only build SQL text from ISqlBuilder literals, except
 * GetOrCreateRuleGroupId, which may insert a TB_RULE_GROUP row while the TB_RULE_DEF update text
 * is being built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.DataModel.Oracle.Properties;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Update;
using IFeatureRuleDef = Autodesk.Map.IM.Data.FeatureRules.FeatureRuleDef;
using Schema = Autodesk.Map.IM.Data.DAL.Schema;

namespace Autodesk.Map.IM.DataModel.Oracle.DocumentUser {
  using Autodesk.Map.IM.Tools.Delegates;
  using Extensions = Autodesk.Map.IM.Data.DAL.Extensions;

  /// <summary>
  /// Holds a plug-in and a checked set of its rule definitions; PerformReplacement is the only
  /// operation and can be called once per connection that needs the replacement.
  /// </summary>
  internal class ReplaceServerSideRuleUpdate {
    private readonly FeatureRulePlugIn plugIn;
    /// <summary>
    /// Every item is non-null and has FixedRuleDefId set, checked in the constructor; later code
    /// reads FixedRuleDefId.Value without testing it.
    /// </summary>
    private readonly IFeatureRuleDef[] ruleDefs;

    /// <summary>
    /// Passes null definitions when plugIn is null so the other constructor reports the missing
    /// plugIn argument instead of GetAllRules failing on a null reference.
    /// </summary>
    [DelegationMethod]
    internal ReplaceServerSideRuleUpdate( FeatureRulePlugIn plugIn )
      : this( plugIn, plugIn == null ? null : plugIn.GetAllRules() ) {
    }

    /// <summary>
    /// An empty array is accepted. The check stops at the first null item or item without a fixed
    /// id, and nothing is stored until the whole array passes.
    /// </summary>
    internal ReplaceServerSideRuleUpdate( FeatureRulePlugIn plugIn, IFeatureRuleDef[] ruleDefs ) {
      if ( plugIn == null ) throw new ArgumentNullException( "plugIn" );
      if ( ruleDefs == null ) throw new ArgumentNullException( "ruleDefs" );
      for ( int i = 0; i < ruleDefs.Length; i++ ) {
        if ( ruleDefs[ i ] == null ) {
          throw new ArgumentException( "Item is null.", "ruleDefs" );
        }
        // The fixed id is the key for every UPDATE, DELETE and INSERT issued for the definition,
        // so a definition without one could not be matched to its rows.
        if ( !ruleDefs[ i ].FixedRuleDefId.HasValue ) {
          throw new ArgumentException( "Items must have a fixed rule def id.", "ruleDefs" );
        }
      }

      this.plugIn = plugIn;
      this.ruleDefs = ruleDefs;
    }

    /// <summary>
    /// Throws ArgumentNullException for a null connection, lets database errors from the
    /// transactional part propagate before Commit, and reports trigger recreation failures
    /// afterwards as one StructureUpdateException.
    /// </summary>
    internal void PerformReplacement( Connection connection ) {
      if ( connection == null ) throw new ArgumentNullException( "connection" );

      ISqlBuilder builder = Factory.GetInstance( connection ).CreateSqlBuilder( connection );
      // A set, so a feature class that uses several of the replaced rules has its triggers
      // regenerated only once.
      Autodesk.Map.IM.Collections.Generic.HashSet<long> recreateClasses = new Autodesk.Map.IM.Collections.Generic.HashSet<long>( EqualityComparers.Int64EqualityComparer.Instance );
      // Commit is reached only after every statement for every definition has run without
      // throwing.
      using ( Transaction transaction = connection.BeginTransaction() ) {
        foreach ( IFeatureRuleDef ruleDef in ruleDefs ) {
          // Building this text can already insert a TB_RULE_GROUP row on the same connection,
          // before the update itself executes.
          using ( Command command = new Command( BuildUpdateRuleDef( connection, builder, plugIn, ruleDef ), connection ) ) {
            command.ExecuteNonQuery();
          }

          // All existing parameters of the definition are deleted before the current ones are
          // inserted, so parameters no longer defined do not remain. The Lazy wrapper defers the
          // schema lookup of the column until the builder evaluates it.
          using ( Command command = new Command( string.Format( "delete from TB_RULE_PARAM where RULE_DEF_ID={0}", builder.GetSqlLiteral( ruleDef.FixedRuleDefId.Value, DbDataType.Int64, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_PARAM" ).GetAttribute( "RULE_DEF_ID" ) ) ) ), connection ) ) {
            command.ExecuteNonQuery();
          }

          // Pre-incremented below, so positions are 1-based: the first parameter gets 1, the
          // second 2.
          int pos = 0;
          foreach ( Autodesk.Map.IM.Data.FeatureRules.ParameterDef param in ruleDef.Parameters ) {
            using ( Command command = new Command( BuildInsertRuleParam( connection, builder, ruleDef, param, ++pos ), connection ) ) {
              command.ExecuteNonQuery();
            }
          }

          // Collects the feature class of every TB_RULE_BASE row that uses this definition; these
          // classes need new triggers after the rule change.
          using ( Command command = new Command( string.Format( "select F_CLASS_ID from TB_RULE_BASE where RULE_DEF_ID={0}", builder.GetSqlLiteral( ruleDef.FixedRuleDefId.Value, DbDataType.Int64, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_BASE" ).GetAttribute( "RULE_DEF_ID" ) ) ) ), connection ) )
          using ( DataReader reader = command.ExecuteReader() ) {
            while ( reader.Read() ) {
              long fClassId = reader.GetInt64( 0 );
              recreateClasses.Put( fClassId );
            }
          }

          // Runs last for the definition, after its parameters have been rewritten.
          using ( Command command = new Command( BuildUpdateRuleBase( connection, builder, plugIn, ruleDef ), connection ) ) {
            command.ExecuteNonQuery();
          }
        }

        // Trigger recreation below happens after this commit, so a failing trigger does not undo
        // the stored rule changes.
        transaction.Commit();
      }

      // Class names are deduplicated with case-sensitive ordinal comparison.
      BTreeSet<string> recreateFeatureClasses = new BTreeSet<string>( StringComparer.Ordinal );
      // The builder turns the id set into one or more condition texts, each paired with its
      // parameter list; each pair becomes one TB_DICTIONARY query.
      foreach ( KeyValuePair<string, IList<DataParameter>> pair in builder.BuildMultipleInConditionsEnumerable( "F_CLASS_ID", DbDataType.Int64, recreateClasses, "id", new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_DICTIONARY" ).GetAttribute( "F_CLASS_ID" ) ) ) ) {
        using ( Command command = new Command( string.Format( "select F_CLASS_NAME from TB_DICTIONARY where {0}", pair.Key ), connection ) ) {
          command.Parameters.AddRange( pair.Value );
          using ( DataReader reader = command.ExecuteReader() ) {
            while ( reader.Read() ) {
              string fClassName = reader.GetString( 0 );
              recreateFeatureClasses.Add( fClassName );
            }
          }
        }
      }

      // Resolves the schema that owns the trigger procedure, in order: the TB_INFO entry, the
      // Oracle user name of the TBSys connection, and finally the literal "tbsys".
      string tbsysName;
      using ( Command command = new Command( "select VALUE_CHAR from TB_INFO where PARAM = 'TBSYS_NAME'", connection ) ) {
        // Convert.ToString yields an empty string for a null or DBNull result, so a missing row or
        // value falls through to the fallbacks.
        tbsysName = Convert.ToString( command.ExecuteScalar() );
      }
      if ( string.IsNullOrEmpty( tbsysName ) ) {
        // This fallback applies only when the connection is a TBConnection whose TBSys identifier
        // is an Oracle one; otherwise the literal default is used.
        if ( connection is TBConnection tbConnection ) {
          ConnectionIdentifier connectionIdentifier = tbConnection.TBSysConnection.Identifier;
          if ( connectionIdentifier is ConnectionIdentifier.Oracle oracleConnectionIdentifier ) {
            tbsysName = oracleConnectionIdentifier.UserName;
          }
        }
        if  (string.IsNullOrEmpty( tbsysName )) {
          tbsysName = "tbsys";
        }
      }

      // For example, a tbsysName of "TBSYS" gives "TBSYS.FeatureClass.CreateOrReplaceTrigger",
      // which is run as a stored procedure.
      string actionName = string.Format("{0}.FeatureClass.CreateOrReplaceTrigger", tbsysName);

      // Failures are counted rather than thrown at once, so one failing class does not stop the
      // triggers of the remaining classes from being recreated.
      DatabaseException firstException = null;
      int exceptionCount = 0;

      foreach ( string item in recreateFeatureClasses ) {
        try {
          using ( Command command = new Command( actionName, connection ) ) {
            command.CommandType = System.Data.CommandType.StoredProcedure;
            // The procedure receives the feature class name as its only input parameter.
            command.Parameters.Add( new DataParameter( "FeatureClassName", DbDataType.String, item, System.Data.ParameterDirection.Input ) );
            command.ExecuteNonQuery();
          }
        }
        catch ( DatabaseException exception ) {
          // Only the first exception is kept, and it becomes the inner exception of the thrown
          // error.
          if ( firstException == null ) firstException = exception;
          exceptionCount++;
        }
      }
      if ( firstException != null ) {
        // A single failure reuses its own message. With several, for example 3, the resource text
        // is formatted with the count 3 and the first exception is attached.
        if ( exceptionCount == 1 ) {
          throw new StructureUpdateException( firstException.Message, firstException );
        }
        else {
          throw new StructureUpdateException( string.Format( Resources.FailedToRecreateTriggersForXFcs, exceptionCount ), firstException );
        }
      }
    }

    /// <summary>
    /// Builds one UPDATE of TB_RULE_DEF that overwrites every listed column from the definition and
    /// the plug-in. It clears TRIGGER_TEXT and REQUIRES_ID and sets IS_ROW and IS_SYSTEM to 1.
    /// </summary>
    private static string BuildUpdateRuleDef( Connection connection, ISqlBuilder builder, FeatureRulePlugIn plugIn, IFeatureRuleDef def ) {
      StringBuilder buffer = new StringBuilder();
      buffer.Append( "update TB_RULE_DEF set TRIGGER_TEXT=null, EXECUTE_COLUMN=" );
      buffer.Append( builder.GetSqlLiteral( def.Column, DbDataType.String, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_DEF" ).GetAttribute( "EXECUTE_COLUMN" ) ) ) );
      buffer.Append( ", DESCRIPTION=" );
      buffer.Append( builder.GetSqlLiteral( def.Description, DbDataType.String, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_DEF" ).GetAttribute( "DESCRIPTION" ) ) ) );
      buffer.Append( ", IS_ROW=1, REQUIRES_ID=null, NAME=" );
      buffer.Append( builder.GetSqlLiteral( def.Name, DbDataType.String, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_DEF" ).GetAttribute( "NAME" ) ) ) );
      buffer.Append( ", ASSEMBLY=" );
      buffer.Append( builder.GetSqlLiteral( plugIn.Assembly, DbDataType.String, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_DEF" ).GetAttribute( "ASSEMBLY" ) ) ) );
      buffer.Append( ", CLASSNAME=" );
      buffer.Append( builder.GetSqlLiteral( plugIn.ClassName, DbDataType.String, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_DEF" ).GetAttribute( "CLASSNAME" ) ) ) );
      buffer.Append( ", IS_SYSTEM=1, DEFAULT_PRIORITY=" );
      buffer.Append( builder.GetSqlLiteral( def.DefaultPriority, DbDataType.Int64, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_DEF" ).GetAttribute( "DEFAULT_PRIORITY" ) ) ) );
      buffer.Append( ", BI=" );
      // Each of the six event columns receives the result of Event for its trigger event, written
      // as an Int32 literal.
      buffer.Append( builder.GetSqlLiteral( Event( def, RuleTriggerEvent.BeforeInsert ), DbDataType.Int32, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_DEF" ).GetAttribute( "BI" ) ) ) );
      buffer.Append( ", BU=" );
      buffer.Append( builder.GetSqlLiteral( Event( def, RuleTriggerEvent.BeforeUpdate ), DbDataType.Int32, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_DEF" ).GetAttribute( "BU" ) ) ) );
      buffer.Append( ", BD=" );
      buffer.Append( builder.GetSqlLiteral( Event( def, RuleTriggerEvent.BeforeDelete ), DbDataType.Int32, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_DEF" ).GetAttribute( "BD" ) ) ) );
      buffer.Append( ", AI=" );
      buffer.Append( builder.GetSqlLiteral( Event( def, RuleTriggerEvent.AfterInsert ), DbDataType.Int32, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_DEF" ).GetAttribute( "AI" ) ) ) );
      buffer.Append( ", AU=" );
      buffer.Append( builder.GetSqlLiteral( Event( def, RuleTriggerEvent.AfterUpdate ), DbDataType.Int32, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_DEF" ).GetAttribute( "AU" ) ) ) );
      buffer.Append( ", AD=" );
      buffer.Append( builder.GetSqlLiteral( Event( def, RuleTriggerEvent.AfterDelete ), DbDataType.Int32, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_DEF" ).GetAttribute( "AD" ) ) ) );
      buffer.Append( ", RULE_GROUP_ID=" );
      // A null group stores a null RULE_GROUP_ID. Any other value is resolved to an id, creating
      // the group row if needed.
      if ( def.Group == null ) {
        buffer.Append( "null" );
      }
      else {
        long ruleGroupId = GetOrCreateRuleGroupId( connection, builder, def );
        buffer.Append( builder.GetSqlLiteral( ruleGroupId, DbDataType.Int64, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_DEF" ).GetAttribute( "RULE_GROUP_ID" ) ) ) );
      }
      buffer.Append( ", RULE_VERSION=" );
      buffer.Append( builder.GetSqlLiteral( def.Version, DbDataType.String, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_DEF" ).GetAttribute( "RULE_VERSION" ) ) ) );
      buffer.Append( ", IS_DEFAULT_RULE=" );
      buffer.Append( builder.GetSqlLiteral( def.IsDefaultRule, DbDataType.Int32, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_DEF" ).GetAttribute( "IS_DEFAULT_RULE" ) ) ) );
      buffer.Append( " where ID=" );
      buffer.Append( builder.GetSqlLiteral( def.FixedRuleDefId.Value, DbDataType.Int64, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_DEF" ).GetAttribute( "ID" ) ) ) );

      return buffer.ToString();
    }

    /// <summary>
    /// With a fixed group id, the group is looked up only by that id and the name is not compared.
    /// Without one, it is matched by name case-insensitively by comparing upper(NAME) with the
    /// upper-cased group.
    /// </summary>
    private static long GetOrCreateRuleGroupId( Connection connection, ISqlBuilder builder, IFeatureRuleDef def ) {
      if ( def.FixedRuleGroupId.HasValue ) {
        using ( Command command = new Command( string.Format( "select 1 from TB_RULE_GROUP where ID={0}", builder.GetSqlLiteral( def.FixedRuleGroupId.Value, DbDataType.Int64, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_GROUP" ).GetAttribute( "ID" ) ) ) ), connection ) ) {
          // ExecuteScalar gives null when no row matches, which leads to the insert below.
          if ( command.ExecuteScalar() != null )
            return def.FixedRuleGroupId.Value;
        }
      }
      else {
        using ( Command command = new Command( string.Format( "select ID from TB_RULE_GROUP where upper(NAME)={0}", builder.GetSqlLiteral( def.Group.ToUpperInvariant(), DbDataType.String, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_GROUP" ).GetAttribute( "NAME" ) ) ) ), connection ) ) {
          object scalar = command.ExecuteScalar();
          if ( scalar != null )
            return Convert.ToInt64( scalar );
        }
      }

      // When no group was found, the fixed id is used as given. Otherwise the next id is max(ID)+1
      // but never below 8000: an empty table gives 1 and then 8000, a max of 12 gives 8000, and a
      // max of 8004 gives 8005.
      long ruleGroupId;
      if ( def.FixedRuleGroupId.HasValue ) {
        ruleGroupId = def.FixedRuleGroupId.Value;
      }
      else {
        using ( Command command = new Command( "select case when max(ID) is null then 1 else max(ID)+1 end from TB_RULE_GROUP", connection ) ) {
          ruleGroupId = Convert.ToInt64( command.ExecuteScalar() );
          if ( ruleGroupId < 8000L ) ruleGroupId = 8000L;
        }
      }
      // The name is stored in its original case, not the upper-cased form used for matching.
      using ( Command command = new Command( string.Format( "insert into TB_RULE_GROUP (ID, NAME) values ({0}, {1})", builder.GetSqlLiteral( ruleGroupId, DbDataType.Int64, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_GROUP" ).GetAttribute( "ID" ) ) ), builder.GetSqlLiteral( def.Group, DbDataType.String, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_GROUP" ).GetAttribute( "NAME" ) ) ) ), connection ) ) {
        command.ExecuteNonQuery();
      }
      return ruleGroupId;
    }

    /// <summary>
    /// Builds one INSERT whose ID is computed inside the statement as max(ID)+1, or 1 when the
    /// table is empty. Position is supplied by the caller.
    /// </summary>
    private static string BuildInsertRuleParam( Connection connection, ISqlBuilder builder, IFeatureRuleDef def, Autodesk.Map.IM.Data.FeatureRules.ParameterDef paramDef, int position ) {
      StringBuilder buffer = new StringBuilder();
      buffer.Append( "insert into TB_RULE_PARAM (ID, RULE_DEF_ID, NAME, DEFAULT_VALUE, POSITION) " );
      buffer.Append( "values ((select case when max(ID) is null then 1 else max(ID)+1 end from TB_RULE_PARAM), " );
      buffer.Append( builder.GetSqlLiteral( def.FixedRuleDefId.Value, DbDataType.Int64, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_PARAM" ).GetAttribute( "RULE_DEF_ID" ) ) ) );
      buffer.Append( ", " );
      buffer.Append( builder.GetSqlLiteral( paramDef.Name, DbDataType.String, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_PARAM" ).GetAttribute( "NAME" ) ) ) );
      buffer.Append( ", " );
      buffer.Append( builder.GetSqlLiteral( paramDef.DefaultValue, DbDataType.String, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_PARAM" ).GetAttribute( "DEFAULT_VALUE" ) ) ) );
      buffer.Append( ", " );
      buffer.Append( builder.GetSqlLiteral( position, DbDataType.Int32, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_PARAM" ).GetAttribute( "POSITION" ) ) ) );
      buffer.Append( ')' );
      return buffer.ToString();
    }

    /// <summary>
    /// Builds one UPDATE of every TB_RULE_BASE row with the definition's fixed id. It sets the
    /// event flags and sets PRIORITY from DefaultPriority.
    /// </summary>
    private static string BuildUpdateRuleBase( Connection connection, ISqlBuilder builder, FeatureRulePlugIn plugIn, IFeatureRuleDef def ) {
      StringBuilder buffer = new StringBuilder();
      buffer.Append( "update TB_RULE_BASE set " );
      // Only the slots beyond the parameter count are cleared. With 3 parameters, PARAMETER_4
      // through PARAMETER_10 become null and slots 1 to 3 keep their stored values. With 10 or
      // more parameters, no slot is cleared.
      for ( int i = 1; i <= 10; i++ ) {
        if ( def.Parameters.Count < i ) {
          string propName = "PARAMETER_" + i.ToString( CultureInfo.InvariantCulture );
          buffer.Append( propName );
          // Each cleared slot ends with ", " so the following "BI=" continues the SET list
          // correctly.
          buffer.Append( "=null, " );
        }
      }
      buffer.Append( "BI=" );
      buffer.Append( builder.GetSqlLiteral( Event( def, RuleTriggerEvent.BeforeInsert ), DbDataType.Int32, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_BASE" ).GetAttribute( "BI" ) ) ) );
      buffer.Append( ", BU=" );
      buffer.Append( builder.GetSqlLiteral( Event( def, RuleTriggerEvent.BeforeUpdate ), DbDataType.Int32, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_BASE" ).GetAttribute( "BU" ) ) ) );
      buffer.Append( ", BD=" );
      buffer.Append( builder.GetSqlLiteral( Event( def, RuleTriggerEvent.BeforeDelete ), DbDataType.Int32, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_BASE" ).GetAttribute( "BD" ) ) ) );
      buffer.Append( ", AI=" );
      buffer.Append( builder.GetSqlLiteral( Event( def, RuleTriggerEvent.AfterInsert ), DbDataType.Int32, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_BASE" ).GetAttribute( "AI" ) ) ) );
      buffer.Append( ", AU=" );
      buffer.Append( builder.GetSqlLiteral( Event( def, RuleTriggerEvent.AfterUpdate ), DbDataType.Int32, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_BASE" ).GetAttribute( "AU" ) ) ) );
      buffer.Append( ", AD=" );
      buffer.Append( builder.GetSqlLiteral( Event( def, RuleTriggerEvent.AfterDelete ), DbDataType.Int32, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_BASE" ).GetAttribute( "AD" ) ) ) );
      buffer.Append( ", PRIORITY=" );
      buffer.Append( builder.GetSqlLiteral( def.DefaultPriority, DbDataType.Int64, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_BASE" ).GetAttribute( "PRIORITY" ) ) ) );
      buffer.Append( " where RULE_DEF_ID=" );
      buffer.Append( builder.GetSqlLiteral( def.FixedRuleDefId.Value, DbDataType.Int64, new Lazy<Schema.IAttribute>( () => Extensions.GetSchemaInfo( connection ).GetTable( "TB_RULE_BASE" ).GetAttribute( "RULE_DEF_ID" ) ) ) );

      return buffer.ToString();
    }

    /// <summary>
    /// True only when every bit of triggerEvent is set in AvailableEvents. For example, with
    /// BeforeInsert and AfterUpdate available, BI and AU are written true and the other four
    /// columns false.
    /// </summary>
    private static bool Event( IFeatureRuleDef def, RuleTriggerEvent triggerEvent ) {
      return ( def.AvailableEvents & triggerEvent ) == triggerEvent;
    }
  }
}
