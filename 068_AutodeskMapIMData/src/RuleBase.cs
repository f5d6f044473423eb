/*
 * Represents one stored rule entry: it links a feature class to a rule definition by id and holds
 * a priority, an active flag, six trigger flags and up to ten string parameters, using the column
 * names declared in the Field attributes. Values are read with GetValueType and a fallback, and
 * written through the MetaDataEntry indexer. The first time RuleDefId is set on an entry with no
 * priority, it seeds the priority, triggers and parameters from the definition. Parameter reads
 * can fall back to the defaults of an in-memory FeatureRuleDef held in Def. RuleBaseList adds id
 * arrays and a lookup by definition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Tools.DataValidation;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
  /// <summary>
  /// This class represents the concrete runtime representation of the logical rule entities
  /// with its associated definition as <see cref="Autodesk.Map.IM.Data.FeatureRules.FeatureRuleDef"/>.
  /// </summary>
  [MetaData.Field( "ID", typeof( long ), HasIndex = true, IndexIsUnique = true, IsReadOnly = true )]
  [MetaData.Field( "F_CLASS_ID", typeof( long ), HasIndex = true, IndexIsUnique = false )]
  [MetaData.Field( "RULE_DEF_ID", typeof( long ), HasIndex = true, IndexIsUnique = false )]
  [MetaData.Field( "ACTIVE", typeof( bool ), DefaultValue = true )]
  [MetaData.Field( "PRIORITY", typeof( int ) )]
  [MetaData.Field( "BI", typeof( bool ), DefaultValue = false )]
  [MetaData.Field( "AI", typeof( bool ), DefaultValue = false )]
  [MetaData.Field( "BU", typeof( bool ), DefaultValue = false )]
  [MetaData.Field( "AU", typeof( bool ), DefaultValue = false )]
  [MetaData.Field( "BD", typeof( bool ), DefaultValue = false )]
  [MetaData.Field( "AD", typeof( bool ), DefaultValue = false )]
  [MetaData.Field( "PARAMETER_1", typeof( string ) )]
  [MetaData.Field( "PARAMETER_2", typeof( string ) )]
  [MetaData.Field( "PARAMETER_3", typeof( string ) )]
  [MetaData.Field( "PARAMETER_4", typeof( string ), IsLazy = true )]
  [MetaData.Field( "PARAMETER_5", typeof( string ), IsLazy = true )]
  [MetaData.Field( "PARAMETER_6", typeof( string ), IsLazy = true )]
  [MetaData.Field( "PARAMETER_7", typeof( string ), IsLazy = true )]
  [MetaData.Field( "PARAMETER_8", typeof( string ), IsLazy = true )]
  [MetaData.Field( "PARAMETER_9", typeof( string ), IsLazy = true )]
  [MetaData.Field( "PARAMETER_10", typeof( string ), IsLazy = true )]
  [DebuggerDisplay( "ID: {ID}, FC: {FeatureClass.Name}, Priority: {Priority}, Active: {Active}" )]
  [CustomLayerValidationRule( "Autodesk.Map.IM.Data.RuleBase, Autodesk.Map.IM.Data", "CheckParametersStatus" )]
  public class RuleBase : MetaDataEntry
  {
    #region Constructors - Destructors

    public RuleBase( [NotNull]TBConnection tbConnection )
      : this( tbConnection, null, null )
    {
    }

    // The definition and the feature class must be given together or both left null. Passing only
    // one of them throws, and a definition that does not apply to the class throws as well.
    public RuleBase( [NotNull]TBConnection tbConnection, [CanBeNull]RuleDef aRuleDef, [CanBeNull]FeatureClass aFeatureClass )
    {
      if( tbConnection == null )
      {
        throw new ArgumentNullException( "tbConnection" );
      }
      if( aRuleDef == null && aFeatureClass != null )
      {
        throw new ArgumentNullException( "aRuleDef" );
      }
      if( aRuleDef != null && aFeatureClass == null )
      {
        throw new ArgumentNullException( "aFeatureClass" );
      }
      this.connection = tbConnection;

      if( aRuleDef != null )
      {
        if( !aRuleDef.Applies( aFeatureClass ) )
        {
          throw new FeatureRuleNotApplicableToFClassException( aRuleDef.Name, aFeatureClass.Caption );
        }

        // use direct declared members. otherwise the set would not work.
        this.FeatureClass = aFeatureClass;
        // FeatureClass has to be assigned first, because the RuleDefId setter can read
        // FeatureClass.Name while it fills in parameter defaults.
        this.RuleDef = aRuleDef;
      }
    }

    #endregion // Constructors - Destructors

    #region Properties

    public long ID
    {
      get
      {
        // -1 is the fallback passed to GetValueType, so it cannot be mistaken for a real id.
        return this.GetValueType<long>( sID, -1 );
      }
    }

    [CanBeNull]
    public FeatureClass FeatureClass
    {
      get
      {
        // Only the id is stored, so every read looks the class up again in the connection's
        // FeatureClasses by FeatureClassId.
        return this.connection.FeatureClasses[ this.FeatureClassId ];
      }
      set
      {
        if( value == null )
        {
          throw new ArgumentNullException( "value" );
        }

        this.FeatureClassId = value.ID;
      }
    }

    [AttributeValidationRule( RuleBase.sTableName, RuleBase.sFeatureClassId )]
    public long FeatureClassId
    {
      get
      {
        return this.GetValueType<long>( sFeatureClassId, -1 );
      }
      set
      {
        // Negative ids are refused, so the -1 read fallback can never be a stored value.
        if( value < 0 )
        {
          throw new ArgumentException( "The given value is not valid.", "value" );
        }
        this[ sFeatureClassId ] = value;
      }
    }

    public RuleDef RuleDef
    {
      get
      {
        return this.connection.RuleDefs[ this.RuleDefId ];
      }
      set
      {
        if( value == null )
        {
          throw new ArgumentNullException( "value" );
        }
        this.RuleDefId = value.ID;
      }
    }

    [AttributeValidationRule( RuleBase.sTableName, RuleBase.sRuleDefId )]
    public long RuleDefId
    {
      get
      {
        return this.GetValueType<long>( sRuleDefId, -1 );
      }
      set
      {
        if( value < 0 )
        {
          throw new ArgumentException( "The given value is not valid.", "value" );
        }
        this[ sRuleDefId ] = value;

        RuleDef def = this.RuleDef;
        // Seeding happens only while PRIORITY is still null, which is normally the first
        // assignment. Changing the definition later keeps the existing priority, triggers and
        // parameters. All ten parameters are cleared first, so positions the definition does not
        // cover stay null.
        if( def != null && this[ sPriority ] == null )
        {
          this.Priority = def.DefaultPriority;
          this.TriggerEvents = def.TriggerEvents;
          this.SetParametersNull();

          // Each Position goes to SetParameter, so it must lie between 1 and 10 or the call
          // throws. For example, a definition with parameters at positions 1 and 2 fills
          // PARAMETER_1 and PARAMETER_2 and leaves PARAMETER_3 to PARAMETER_10 null.
          foreach( RuleParam param in this.RuleDef.Parameters )
          {
            // In case DefaultValue is null or empty and the parameter names the feature class -> use the feature class name
            if( string.IsNullOrEmpty( param.DefaultValue ) &&
                string.Equals( param.Name, Properties.Resources.RuleDefinitionParameterNameForFeatureClass, StringComparison.CurrentCultureIgnoreCase ) )
            {
              this.SetParameter( param.Position, this.FeatureClass.Name );
            }
            else
            {
              this.SetParameter( param.Position, param.DefaultValue );
            }
          }
        }
      }
    }

    public static int MaxNumofParameters
    {
      get
      {
        return sMaxNumofParameters;
      }
    }

    [AttributeValidationRule( RuleBase.sTableName, RuleBase.sActive )]
    public bool Active
    {
      get
      {
        return this.GetValueType<bool>( RuleBase.sActive, true );
      }
      set
      {
        this[ RuleBase.sActive ] = value;
      }
    }

    [AttributeValidationRule( RuleBase.sTableName, RuleBase.sPriority )]
    public int Priority
    {
      get
      {
        return this.GetValueType<int>( RuleBase.sPriority, 0 );
      }
      set
      {
        if( value < 0 )
        {
          throw new ArgumentException( "Priority must not be negative", "value" );
        }
        this[ RuleBase.sPriority ] = value;
      }
    }

    [AttributeValidationRule( RuleBase.sTableName, RuleBase.sBI )]
    public bool BeforeInsert
    {
      get
      {
        return this.GetValueType<bool>( RuleBase.sBI, false );
      }
      set
      {
        this[ RuleBase.sBI ] = value;
      }
    }

    [AttributeValidationRule( RuleBase.sTableName, RuleBase.sBU )]
    public bool BeforeUpdate
    {
      get
      {
        return this.GetValueType<bool>( RuleBase.sBU, false );
      }
      set
      {
        this[ RuleBase.sBU ] = value;
      }
    }

    [AttributeValidationRule( RuleBase.sTableName, RuleBase.sBD )]
    public bool BeforeDelete
    {
      get
      {
        return this.GetValueType<bool>( RuleBase.sBD, false );
      }
      set
      {
        this[ RuleBase.sBD ] = value;
      }
    }

    [AttributeValidationRule( RuleBase.sTableName, RuleBase.sAI )]
    public bool AfterInsert
    {
      get
      {
        return this.GetValueType<bool>( RuleBase.sAI, false );
      }
      set
      {
        this[ RuleBase.sAI ] = value;
      }
    }

    [AttributeValidationRule( RuleBase.sTableName, RuleBase.sAU )]
    public bool AfterUpdate
    {
      get
      {
        return this.GetValueType<bool>( RuleBase.sAU, false );
      }
      set
      {
        this[ RuleBase.sAU ] = value;
      }
    }

    [AttributeValidationRule( RuleBase.sTableName, RuleBase.sAD )]
    public bool AfterDelete
    {
      get
      {
        return this.GetValueType<bool>( RuleBase.sAD, false );
      }
      set
      {
        this[ RuleBase.sAD ] = value;
      }
    }

    public RuleTriggerEvent TriggerEvents
    {
      get
      {
        // Starts from None and ORs in one flag for each trigger column that is true.
        var value = RuleTriggerEvent.None;

        if( this.BeforeInsert )
        {
          value |= RuleTriggerEvent.BeforeInsert;
        }

        if( this.BeforeUpdate )
        {
          value |= RuleTriggerEvent.BeforeUpdate;
        }

        if( this.BeforeDelete )
        {
          value |= RuleTriggerEvent.BeforeDelete;
        }

        if( this.AfterInsert )
        {
          value |= RuleTriggerEvent.AfterInsert;
        }

        if( this.AfterUpdate )
        {
          value |= RuleTriggerEvent.AfterUpdate;
        }

        if( this.AfterDelete )
        {
          value |= RuleTriggerEvent.AfterDelete;
        }

        return value;
      }
      set
      {
        // Writes all six columns, each from its own bit. For example, BeforeInsert|AfterUpdate
        // sets BI and AU to true and the other four to false.
        BeforeInsert = (value & RuleTriggerEvent.BeforeInsert) == RuleTriggerEvent.BeforeInsert;
        BeforeUpdate = (value & RuleTriggerEvent.BeforeUpdate) == RuleTriggerEvent.BeforeUpdate;
        BeforeDelete = (value & RuleTriggerEvent.BeforeDelete) == RuleTriggerEvent.BeforeDelete;
        AfterInsert = (value & RuleTriggerEvent.AfterInsert) == RuleTriggerEvent.AfterInsert;
        AfterUpdate = (value & RuleTriggerEvent.AfterUpdate) == RuleTriggerEvent.AfterUpdate;
        AfterDelete = (value & RuleTriggerEvent.AfterDelete) == RuleTriggerEvent.AfterDelete;
      }
    }

    [NotNull]
    public string[] Parameters
    {
      get
      {
        string[] parameters;
        // With no Def the array always has ten entries; otherwise it has as many entries as the
        // definition has parameters. Index i is read from PARAMETER_{i+1}.
        if( this.featureRuleDef == null )
        {
          parameters = new string[ MaxNumofParameters ];
        }
        else
        {
          parameters = new string[ this.featureRuleDef.Parameters.Count ];
        }

        for( int i = 0; i < parameters.Length; i++ )
        {
          parameters[ i ] = GetParameter( i + 1 );
        }
        return parameters;
      }
    }

    // Depends only on the in-memory Def, not on the ACTIVE column or on RuleDefId.
    public bool Enabled
    {
      get { return (this.featureRuleDef != null); }
    }

    /// <summary>
    /// Gets or sets the associated feature rule definition or null.
    /// </summary>
    public FeatureRuleDef Def
    {
      // Held in a field rather than in a column. It is used for the length of Parameters and for
      // the defaults in GetParameter.
      get { return this.featureRuleDef; }
      set { this.featureRuleDef = value; }
    }

    #endregion // Properties

    #region Methods

    /// <exception cref="ArgumentOutOfRangeException">Thrown when the param number to set, is
    /// not between 1 and <see cref="MaxNumofParameters"/>.</exception>
    public void SetParameter( int paramNo, [CanBeNull]string parameter )
    {
      // Only numbers 1 to 10 are accepted. A null parameter is stored as is, which clears the
      // column.
      if( paramNo <= 0 || paramNo > MaxNumofParameters )
      {
        throw new ArgumentOutOfRangeException( "paramNo", paramNo, "Parameter must be bigger than 0 and max " + MaxNumofParameters.ToString() + "." );
      }

      // assemble name
      var key = String.Format( RuleBase.sParamTemplate, paramNo );

      // set value
      this[ key ] = parameter;
    }

    public void SetParametersNull()
    {
      // Writes null to all ten parameter columns, not just the ones a definition uses.
      for( int paramNo = 1; paramNo <= MaxNumofParameters; paramNo++ )
      {
        // assemble name
        string key = String.Format( RuleBase.sParamTemplate, paramNo );

        // set value
        this[ key ] = null;
      }
    }

    /// <returns>Returns the parameter</returns>
    /// <exception cref="ArgumentOutOfRangeException">Thrown when the param number to get
    ///  is not between 1 and <see cref="MaxNumofParameters"/>.</exception>
    public string GetParameter( int paramNo )
    {
      if( paramNo <= 0 || paramNo > MaxNumofParameters )
      {
        throw new ArgumentOutOfRangeException( "paramNo", paramNo, "Parameter must be bigger than 0 and max " + MaxNumofParameters.ToString() + "." );
      }

      string key = String.Format( RuleBase.sParamTemplate, paramNo );
      var param = (string)this[ key ];
      // A null or empty column falls back to the Def default at the 0-based index. For example,
      // GetParameter(2) with an empty PARAMETER_2 returns GetParameterDef(1).DefaultValue. With no
      // Def, the stored value is returned as is.
      if( string.IsNullOrEmpty( param ) && this.featureRuleDef != null )
      {
        param = this.featureRuleDef.GetParameterDef( paramNo - 1 ).DefaultValue;
      }
      return param;
    }

    /// <summary>
    /// Checks whether the rule's feature class contains the execute column
    /// of the rule definition.
    /// </summary>
    /// <returns>True if consistent</returns>
    public bool CheckRuleDefWithFC()
    {
      // Returns false only when a definition, its execute column and the feature class all exist
      // and the class lacks that column. A missing definition or class counts as consistent.
      RuleDef def = this.RuleDef;
      if( def != null )
      {
        if( def.ExecuteColumn != null )
        {
          FeatureClass fclass = this.FeatureClass;
          if( fclass != null )
          {
            if( !fclass.Attributes.Contains( def.ExecuteColumn ) )
            {
              return false;
            }
          }
        }
      }
      return true;
    }

    // The CustomLayerValidationRule attribute on the class names this method as a string, so
    // renaming it breaks that link. The parameters are checked from 1 to 10, and checking stops at
    // the first failure so that e keeps that parameter's result and message.
    [UsedImplicitly]
    [Obfuscation( Exclude = true )]
    private static void CheckParametersStatus( object sender, CustomValidationEventArgs e )
    {
      for( int paramNo = 1; paramNo <= sMaxNumofParameters; paramNo++ )
      {
        RuleBase.ValidateAttributeValue( e, String.Format( RuleBase.sParamTemplate, paramNo ) );

        if( !e.IsValid )
        {
          return;
        }
      }
    }

    private static void ValidateAttributeValue( CustomValidationEventArgs e, string attributeName )
    {
      // The event's target must be a RuleBase, because its connection supplies the table schema
      // that the value is checked against.
      var rule = e.TargetValue as RuleBase;

      if( rule == null )
      {
        throw new ArgumentException( "ValidationEventArgs must contain RuleBase." );
      }

      Table table = rule.connection.RuleBases.GetTable();
      Attribute attribute = table.Attributes[ attributeName ];
      Autodesk.Map.IM.Data.DAL.Schema.AttributeValidationResult result = attribute.IsValid( rule[ attributeName ] );
      // Any result other than Succeed fails.
      e.IsValid = result == Autodesk.Map.IM.Data.DAL.Schema.AttributeValidationResult.Succeed;
      // The message is written on every call, even on success; the caller's early return keeps the
      // message of the first failure.
      e.ErrorMessage = attribute.GetValidationErrorMessage( result, true, true );
    }

    #endregion // Methods

    #region Data

    internal const string sTableName = "TB_RULE_BASE";
    internal const string sSeqName = "TB_RULE_BASE_S";

    internal const string sID = "ID";
    internal const string sFeatureClassId = "F_CLASS_ID";
    internal const string sRuleDefId = "RULE_DEF_ID";

    private const string sActive = "ACTIVE";
    private const string sPriority = "PRIORITY";

    private const string sBI = "BI";
    private const string sBU = "BU";
    private const string sBD = "BD";
    private const string sAI = "AI";
    private const string sAU = "AU";
    private const string sAD = "AD";

    private const string sParamOne = "PARAMETER_1";
    private const string sParamTwo = "PARAMETER_2";
    private const string sParamThree = "PARAMETER_3";
    private const string sParamFour = "PARAMETER_4";
    private const string sParamFive = "PARAMETER_5";
    private const string sParamSix = "PARAMETER_6";
    private const string sParamSeven = "PARAMETER_7";
    private const string sParamEight = "PARAMETER_8";
    private const string sParamNine = "PARAMETER_9";
    private const string sParamTen = "PARAMETER_10";
    // {0} is replaced by the parameter number, so 3 gives "PARAMETER_3".
    private const string sParamTemplate = "PARAMETER_{0}";

    // Equals the count of PARAMETER_n Field attributes on the class; a larger value would build
    // keys for columns that are not declared.
    private const int sMaxNumofParameters = 10;

    // Used to resolve FeatureClass and RuleDef by id and to get the rule-base table for
    // validation.
    [NotNull]
    private readonly TBConnection connection;

    private FeatureRuleDef featureRuleDef;

    #endregion
  }

  /// <summary>
  /// List of Rule Bases
  /// </summary>
  public class RuleBaseList : List<RuleBase>
  {
    #region Constructors - Destructors

    public RuleBaseList()
    {
    }

    public RuleBaseList( ICollection<RuleBase> items )
      : base( items )
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// The array runs parallel to the list, in list order.
    /// </summary>
    public long[] IDs
    {
      get
      {
        int count = this.Count;
        var ids = new long[ count ];

        for( int i = 0; i < count; i++ )
        {
          ids[ i ] = this[ i ].ID;
        }

        return ids;
      }
    }

    public long[] DefIDs
    {
      get
      {
        int count = this.Count;
        var defIds = new long[ count ];

        for( int i = 0; i < count; i++ )
        {
          defIds[ i ] = this[ i ].RuleDefId;
        }

        return defIds;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Check wether list contains a <see cref="RuleBase"/> of a given <see cref="RuleDef"/>
    /// </summary>
    /// <param name="ruleDef"><see cref="RuleDef"/> to check membership of in <see cref="RuleBase"/> list</param>
    /// <returns>True if the specified <see cref="RuleBase"/> exists in the list, otherwise false</returns>
    public bool Contains( RuleDef ruleDef )
    {
      // Matches by definition id with a linear scan; a null argument throws rather than returning
      // false.
      if( ruleDef == null )
      {
        throw new ArgumentNullException( "ruleDef" );
      }

      long id = ruleDef.ID;
      int count = this.Count;

      for( int i = 0; i < count; i++ )
      {
        if( this[ i ].RuleDefId == id )
        {
          return true;
        }
      }

      return false;
    }

    #endregion // Methods
  }
}
