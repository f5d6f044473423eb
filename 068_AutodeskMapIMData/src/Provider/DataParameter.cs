using System;
using System.Data;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.Provider
{
  /// <summary>
  /// Represents a parameter within a parameterized <see cref="T:System.Data.IDbCommand"/> and optionally its mapping to <see cref="T:System.Data.DataSet"/> columns.
  /// </summary>
  public class DataParameter : IDbDataParameter, ICloneable
  {
    /// <summary>
    /// Null until a provider parameter is attached; while null every property is served from values
    /// alone.
    /// </summary>
    private CommonDataParameter commonDataParameter;
    /// <summary>
    /// Holds every setting even when a provider parameter exists, so the settings survive and can
    /// be used to build a new provider parameter later.
    /// </summary>
    private readonly ParameterValues values;

    /// <summary>
    /// Initializes a new instance of the <see cref="DataParameter"/> class.
    /// </summary>
    public DataParameter()
    {
      this.values = new ParameterValues();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DataParameter"/> class. This C# constructor supports passing a common data parameter instance that is wrapped by the class.
    /// </summary>
    /// <param name="parameter">Common data parameter which will be wrapped by this class.</param>
    internal DataParameter(CommonDataParameter parameter)
    {
      // Copies the provider parameter's current settings so values stays in step with the
      // parameter it now wraps.
      this.values = new ParameterValues
        {
          ParameterName = parameter.ParameterName,
          DbDataType = parameter.DbDataType,
          Value = parameter.Value,
          Direction = parameter.Direction,
          DbType = parameter.DbType
        };

      this.commonDataParameter = parameter;
      // Links the provider parameter back to this wrapper, so the two point at each other.
      parameter.Wrapper = this;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DataParameter"/> class that takes the parameter name, parameter type and direction.
    /// </summary>
    /// <param name="name">The name of the parameter to map.</param>
    /// <param name="parameterType">One of the <see cref="ParameterType"/> values</param>
    /// <param name="direction">One of the <see cref="T:System.Data.ParameterDirection"/> values.</param>
    [Obsolete("ParameterType is obsolete, use DbDataType instead.")]
    public DataParameter(string name, ParameterType parameterType, ParameterDirection direction)
      : this(name, parameterType.ToDbDataType(), null, direction)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DataParameter"/> class that takes the parameter name, parameter type, parameter size, parameter value and direction.
    /// </summary>
    /// <param name="name">The name of the parameter to map.</param>
    /// <param name="parameterType">One of the <see cref="ParameterType"/> values</param>
    /// <param name="size">When sent to the server, the maximum size of the output column parameter.</param>
    /// <param name="value">The value to associates with <see cref="T:System.Data.IDataParameter"/>. </param>
    /// <param name="direction">One of the <see cref="T:System.Data.ParameterDirection"/> values.</param>
    [Obsolete("ParameterType is obsolete, use DbDataType instead.")]
    public DataParameter(string name, ParameterType parameterType, int size, object value, ParameterDirection direction)
      : this(name, parameterType.ToDbDataType(), value, direction)
    {
      // Size is set after the chained constructor runs, when no provider parameter is attached
      // yet, so it lands only in values.
      this.Size = size;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DataParameter"/> class that takes the parameter name, parameter type, parameter value and direction.
    /// </summary>
    /// <param name="name">The name of the parameter to map.</param>
    /// <param name="parameterType">One of the <see cref="ParameterType"/> values</param>
    /// <param name="value">The value of the <see cref="DataParameter"/>. </param>
    /// <param name="direction">One of the <see cref="T:System.Data.ParameterDirection"/> values.</param>
    [Obsolete("ParameterType is obsolete, use DbDataType instead.")]
    public DataParameter(string name, ParameterType parameterType, object value, ParameterDirection direction)
      : this(name, parameterType.ToDbDataType(), value, direction)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DataParameter"/> class that takes the parameter name, parameter type and direction.
    /// </summary>
    /// <param name="name">The name of the parameter to map.</param>
    /// <param name="parameterType">One of the <see cref="ParameterType"/> values</param>
    /// <param name="direction">One of the <see cref="T:System.Data.ParameterDirection"/> values.</param>
    public DataParameter(string name, DbDataType parameterType, ParameterDirection direction)
      : this(name, parameterType, null, direction)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DataParameter"/> class that takes the parameter name, parameter type, parameter value and direction.
    /// </summary>
    /// <param name="name">The name of the parameter to map.</param>
    /// <param name="parameterType">One of the <see cref="ParameterType"/> values</param>
    /// <param name="value">The value of the <see cref="DataParameter"/>. </param>
    /// <param name="direction">One of the <see cref="T:System.Data.ParameterDirection"/> values.</param>
    /// <exception cref="ArgumentException">If the value is is instance of <see cref="Geometry"/>.</exception>
    public DataParameter ( string name, DbDataType parameterType, object value, ParameterDirection direction )
    {
      if ( name == null )
      {
        throw new ArgumentNullException ( "name" );
      }

      // Geometry values are rejected both here and in the Value setter, so no route through this
      // class stores one.
      if ( value is Geometry )
      {
        throw new ArgumentException ( Resources.DoNotUseGeometryInParameter, "value" );
      }

      // Only this constructor checks name for null; the parameterless one leaves ParameterName
      // null.
      this.values = new ParameterValues();
      this.values.ParameterName = name;
      this.values.DbDataType = parameterType;
      this.values.Value = value;
      this.values.Direction = direction;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DataParameter"/> class that takes the parameter name, parameter type, parameter value and direction.
    /// </summary>
    /// <param name="parameterToClone">Constructor clones from this parameter.</param>
    private DataParameter ( DataParameter parameterToClone )
    {
      // The values copy is shallow: Value refers to the same object in both parameters.
      this.values = parameterToClone.values.Clone();
      // A parameter that has a provider parameter gets its own clone of it, so changes to the copy
      // do not reach the original's provider parameter.
      if ( parameterToClone.commonDataParameter != null ) this.commonDataParameter = parameterToClone.commonDataParameter.Clone();
    }

    /// <summary>
    /// Gets the CommonDataParameter.
    /// - This property is used in the driver.
    /// </summary>
    internal CommonDataParameter CommonDataParameter
    {
      get { return this.commonDataParameter; }
      set { this.commonDataParameter = value; }
    }

    /// <summary>
    /// Gets the ParameterValues contained in the <see cref="DataParameter"/>.
    /// </summary>
    internal ParameterValues Values
    {
      get
      {
        return this.values;
      }
    }

    /// <summary>
    /// Gets or sets a value that identifies whether the parameter is input-only, output-only, bidirectional, or a stored procedure return value parameter.
    /// </summary>
    public ParameterDirection Direction
    {
      get
      {
        var commonDataParameter = this.commonDataParameter;
        // With a provider parameter attached, reads come from it, not from values.
        return (commonDataParameter != null) ? commonDataParameter.Direction : this.values.Direction;
      }
      set
      {
        var commonDataParameter = this.commonDataParameter;
        // Setters write to both the provider parameter and values so the two stay in step; this
        // pattern repeats in the properties below.
        if (commonDataParameter != null)
        {
          commonDataParameter.Direction = value;
        }
        this.values.Direction = value;
      }
    }

    /// <summary>
    /// Gets or sets a value that identifies whether the parameter is input-only, output-only, bidirectional, or a stored procedure return value parameter.
    /// </summary>
    ParameterDirection IDataParameter.Direction
    {
      get
      {
        return this.Direction;
      }
      set
      {
        Direction = value;
      }
    }

    /// <summary>
    /// Gets or sets the System.Data.DbType of the parameter.
    /// </summary>
    public DbType DbType
    {
      get
      {
        var commonDataParameter = this.commonDataParameter;
        return (commonDataParameter != null)
          ? commonDataParameter.DbType
          : ( this.values.DbType ?? Extensions.GetDbType(this.values.DbDataType));
      }
      set
      {
        var commonDataParameter = this.commonDataParameter;
        if (commonDataParameter != null)
        {
          commonDataParameter.DbType = value;
        }

        this.values.DbType = value;
      }
    }

    /// <summary>
    /// Gets or sets the System.Data.DbType of the parameter.
    /// </summary>
     DbType IDataParameter.DbType
    {
      get
      {
        return this.DbType;
      }
      set
      {
        DbType = value;
      }
    }

    /// <summary>
    /// Gets or sets the value of the parameter.
    /// </summary>
    public object Value
    {
      get
      {
        var commonDataParameter = this.commonDataParameter;
        return (commonDataParameter != null) ? commonDataParameter.Value : this.values.Value;
      }
      set
      {
        if (value is Geometry)
        {
          throw new ArgumentException(Resources.DoNotUseGeometryInParameter, "value");
        }

        var commonDataParameter = this.commonDataParameter;
        if (commonDataParameter != null)
        {
          commonDataParameter.Value = value;
        }
        this.values.Value = value;
      }
    }

    /// <summary>
    /// Gets or sets the value of the parameter.
    /// </summary>
    object IDataParameter.Value
    {
      get
      {
        return this.Value;
      }
      set
      {
        Value = value;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the parameter accepts System.DBNull.Value.
    /// </summary>
    public bool IsNullable
    {
      get
      {
        var commonDataParameter = this.commonDataParameter;
        // Without a provider parameter the parameter always reports it accepts DBNull.
        return ((commonDataParameter == null) || commonDataParameter.IsNullable);
      }
    }

    /// <summary>
    /// Gets a value indicating whether the parameter accepts System.DBNull.Value.
    /// </summary>
    bool IDataParameter.IsNullable
    {
      get
      {
        return this.IsNullable;
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="DataRowVersion"/> to use when loading Value.
    /// </summary>
    public DataRowVersion SourceVersion
    {
      get
      {
        var commonDataParameter = this.commonDataParameter;
        return (commonDataParameter != null)
          ? commonDataParameter.SourceVersion
          : ( this.values.SourceVersion ?? DataRowVersion.Default);
      }
      set
      {
        var commonDataParameter = this.commonDataParameter;
        if (commonDataParameter != null)
        {
          commonDataParameter.SourceVersion = value;
        }
        this.values.SourceVersion = value;
      }
    }

    /// <summary>
    /// Gets or sets the <see cref="DataRowVersion"/> to use when loading Value.
    /// </summary>
     DataRowVersion IDataParameter.SourceVersion
     {
       get
       {
         return this.SourceVersion;
       }
       set
       {
         SourceVersion = value;
       }
     }

    /// <summary>
    /// Gets or sets the name of the <see cref="DataParameter"/>.
    /// </summary>
    public string ParameterName
    {
      get
      {
        var commonDataParameter = this.commonDataParameter;
        return (commonDataParameter != null) ? commonDataParameter.ParameterName : this.values.ParameterName;
      }
      set
      {
        var commonDataParameter = this.commonDataParameter;
        if (commonDataParameter != null)
        {
          commonDataParameter.ParameterName = value;
        }
        this.values.ParameterName = value;
      }
    }
    /// <summary>
    /// Gets or sets the name of the <see cref="DataParameter"/>.
    /// </summary>
    string IDataParameter.ParameterName
    {
      get
      {
        return this.ParameterName;
      }
      set
      {
        this.ParameterName = value;
      }
    }

    /// <summary>
    /// Gets or sets the name of the source column mapped to the <see cref="DataParameter"/> used for loading.
    /// </summary>
    public string SourceColumn
    {
      get
      {
        var commonDataParameter = this.commonDataParameter;
        return (commonDataParameter != null) ? commonDataParameter.SourceColumn : this.values.SourceColumn;
      }
      set
      {
        var commonDataParameter = this.commonDataParameter;
        if (commonDataParameter != null)
        {
          commonDataParameter.SourceColumn = value;
        }
        this.values.SourceColumn = value;
      }
    }

    /// <summary>
    /// Gets or sets the name of the source column mapped to the <see cref="DataParameter"/> used for loading.
    /// </summary>
    string IDataParameter.SourceColumn
    {
      get
      {
        return this.SourceColumn;
      }
      set
      {
        this.SourceColumn = value;
      }
    }

    /// <summary>
    /// Gets or sets the maximum number of digits used to represent the Value property.
    /// </summary>
    public byte Precision
    {
      get
      {
        var commonDataParameter = this.commonDataParameter;
        // An unset precision reads as 255, the largest byte value.
        return ((commonDataParameter != null) ? commonDataParameter.Precision : (this.values.Precision ?? 255));
      }
      set
      {
        var commonDataParameter = this.commonDataParameter;
        if (commonDataParameter != null)
        {
          commonDataParameter.Precision = value;
        }
        this.values.Precision = value;
      }
    }

    /// <summary>
    /// Gets or sets the maximum number of digits used to represent the Value property.
    /// </summary>
    byte IDbDataParameter.Precision
    {
      get
      {
        return this.Precision;
      }
      set
      {
        this.Precision = value;
      }
    }

    /// <summary>
    /// Gets or sets the number of decimal places to which <see cref="DataParameter.Value"/> is resolved.
    /// </summary>
    public byte Scale
    {
      get
      {
        var commonDataParameter = this.commonDataParameter;
        // An unset scale reads as byte.MaxValue >> 1, which is 255 shifted right by one, giving
        // 127.
        return ((commonDataParameter != null) ? commonDataParameter.Scale : (this.values.Scale ?? byte.MaxValue >> 1));
      }
      set
      {
        var commonDataParameter = this.commonDataParameter;
        if (commonDataParameter != null)
        {
          commonDataParameter.Scale = value;
        }
        this.values.Scale = value;
      }
    }

    /// <summary>
    /// Gets or sets the number of decimal places to which <see cref="DataParameter.Value"/> is resolved.
    /// </summary>
    byte IDbDataParameter.Scale
    {
      get
      {
        return this.Scale;
      }
      set
      {
        this.Scale = value;
      }
    }

    /// <summary>
    /// Gets or sets the maximum size, in bytes, of the data within the column.
    /// </summary>
    public int Size
    {
      get
      {
        var commonDataParameter = this.commonDataParameter;
        // An unset size reads as int.MaxValue, 2147483647.
        return ((commonDataParameter != null) ? commonDataParameter.Size : (this.values.Size ?? int.MaxValue));
      }
      set
      {
        var commonDataParameter = this.commonDataParameter;
        if (commonDataParameter != null)
        {
          commonDataParameter.Size = value;
        }
        this.values.Size = value;
      }
    }

    /// <summary>
    /// Gets or sets the maximum size, in bytes, of the data within the column.
    /// </summary>
    int IDbDataParameter.Size
    {
      get
      {
        return this.Size;
      }
      set
      {
        this.Size = value;
      }
    }

    /// <summary>
    /// Gets a value indicating which DbDataType of the Parameter.
    /// </summary>
    public DbDataType DbDataType
    {
      get
      {
        var commonDataParameter = this.commonDataParameter;
        // DbDataType has no setter; it is fixed by the constructor, or by the provider parameter
        // once attached.
        return (commonDataParameter != null) ? commonDataParameter.DbDataType : this.values.DbDataType;
      }
    }

    /// <summary>
    /// Gets a value indicating which ParameterType of the Parameter.
    /// </summary>
    [Obsolete("ParameterType is obsolete, use DbDataType instead.")]
    public ParameterType ParameterType
    {
      get
      {
        var commonDataParameter = this.commonDataParameter;
        return (commonDataParameter != null) ? commonDataParameter.ParameterType : this.values.ParameterType;
      }
    }

    /// <summary>
    /// Gets or sets the name of the type for Table valued parameters.
    /// </summary>
    /// <value>
    /// The name of the type for Table valued parameters.
    /// </value>
    public string ObjectTypeName
    {
      get
      {
        var commonDataParameter = this.commonDataParameter;
        return (commonDataParameter != null ) ? commonDataParameter.ObjectTypeName : this.values.ObjectTypeName;
      }

      set
      {
        var commonDataParameter = this.commonDataParameter;
        if ( commonDataParameter != null )
        {
          commonDataParameter.ObjectTypeName = value;
        }

        this.values.ObjectTypeName = value;
      }
    }

    /// <summary>
    /// Creates a copy of the current parameter.
    /// </summary>
    public DataParameter Clone()
    {
      return new DataParameter ( this );
    }

    /// <summary>
    /// Creates a copy of the current parameter.
    /// </summary>
    object ICloneable.Clone()
    {
      return this.Clone();
    }

    /// <summary>
    /// This class is used to conserve memory footprint in the default parameterized use-case.  If more
    /// than 1 CommonDataParameter is created, we will use this helper to conserve all of the details about the
    /// parameter so that we can create a new CommonDataParameter at a later time.  Avoiding concerns of allocating
    /// and caching unused server objects.
    /// </summary>
    public class ParameterValues : ICloneable
    {
      public string ParameterName;

      public DbDataType DbDataType;

      public object Value;

      public ParameterDirection Direction;

      /// <summary>
      /// Nullable members mean "not set"; the getters of the outer class turn a null into their
      /// fallback value.
      /// </summary>
      public DataRowVersion? SourceVersion;

      public string SourceColumn;

      public DbType? DbType;

      public byte? Precision;

      public byte? Scale;

      public int? Size;

      public string ObjectTypeName;

      [Obsolete("ParameterType is obsolete, use DbDataType instead.")]
      public ParameterType ParameterType
      {
        get
        {
          return this.DbDataType.ToParameterType();
        }
        set
        {
          this.DbDataType = value.ToDbDataType();
        }
      }

      public ParameterValues Clone()
      {
        // Copies every field; ParameterType is left out because it is derived from DbDataType.
        var result = new ParameterValues();
        result.ParameterName = this.ParameterName;
        result.DbDataType = this.DbDataType;
        result.Value = this.Value;
        result.Direction = this.Direction;
        result.SourceVersion = this.SourceVersion;
        result.SourceColumn = this.SourceColumn;
        result.DbType = this.DbType;
        result.Precision = this.Precision;
        result.Scale = this.Scale;
        result.Size = this.Size;
        result.ObjectTypeName = this.ObjectTypeName;
        return result;
      }

      object ICloneable.Clone()
      {
        return this.Clone();
      }
    }
  }
}
