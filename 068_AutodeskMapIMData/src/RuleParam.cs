using System;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data {

/// <summary>
/// A parameter for a table rule. One instance is 'a row of a rule parameter table'.
/// </summary>
[System.Diagnostics.DebuggerDisplay("ID: {ID}, Name: {Name}, Position: {Position}")]
[Field(RuleParam.sID,           typeof(long), IsReadOnly = true, HasIndex = true, IndexIsUnique = true)]
[Field(RuleParam.sName,         typeof(string))]
[Field(RuleParam.sDefaultValue, typeof(string))]
[Field(RuleParam.sPosition,     typeof(int))]
[Field(RuleParam.sRuleDefID,    typeof(long))]
public class RuleParam : MetaDataEntry {
	/// <summary>
	/// One row per rule parameter, identified by its rule and its 1-based position.
	/// </summary>
	private const string sID = "ID";
	private const string sName = "NAME";
	private const string sDefaultValue = "DEFAULT_VALUE";
	internal const string sPosition = "POSITION";
	internal const string sRuleDefID = "RULE_DEF_ID";
	internal const string sTableName = "TB_RULE_PARAM";
	internal const string sSequenceName = "TB_RULE_PARAM_S";

	[NotNull]
	private readonly TBConnection connection;

	/// <summary>
	/// Creates this instance without a default value.
	/// </summary>
	/// <param name="tbConnection">The connection this parameter will be created with.</param>
	/// <param name="position">The parameter position/number in the rules table.</param>
	/// <param name="name">The name of the parameter.</param>
	public RuleParam([NotNull] TBConnection tbConnection, int position, [NotNull] string name) : 
			this(tbConnection, position, name, null) {
	}

	/// <summary>
	/// Creates this instance with a default value.
	/// </summary>
	/// <param name="tbConnection">The database connection to be used.</param>
	/// <param name="position">The parameter position/number in the rules table.</param>
	/// <param name="name">The name of the parameter.</param>
	/// <param name="defaultValue">The default value, which may be null/empty.</param>
	public RuleParam([NotNull] TBConnection tbConnection, int position, [NotNull] string name, [CanBeNull] string defaultValue) : this(tbConnection) {
		// An empty name is rejected with ArgumentNullException, the same as null.
		if (string.IsNullOrEmpty(name)) {
			throw new ArgumentNullException("name");
		}
		this.Position = position;
		this.Name = name;
		this.DefaultValue = defaultValue;
	}

	internal RuleParam(TBConnection tbConnection) {
		if (tbConnection == null) {
			throw new ArgumentNullException("tbConnection");
		}
		this.connection = tbConnection;
	}

	/// <summary>
	/// Gets the ID (primary key) of this rule parameter.
	/// </summary>
	public long ID {
		get { return GetValueType(sID, -1L); }
	}

	/// <summary>
	/// Gets the name of this parameter.
	/// </summary>
	/// <exception cref="ArgumentNullException">When setting and value is null or empty.</exception>
	[NotNull]
	[AttributeValidationRule(RuleParam.sTableName, RuleParam.sName)]
	public string Name {
		// A null stored name reads as an empty string, so the getter never returns null.
		get { return ((string)this[sName]) ?? string.Empty; }
		set {
			if (string.IsNullOrEmpty(value)) {
				throw new ArgumentNullException("value");
			}
			// Check max length allowed
			ISchemaInfo dscv = this.connection.GetSchemaInfo();
			ITable table = dscv.GetTable(sTableName);
			if (table.GetAttribute(sName).Size < value.Length) {
				throw new ArgumentException("The length of the given rule parameter name exceeds the max length of " +
										   table.GetAttribute(sName).Size + " characters.", "value");
			}
			this[sName] = value;
		}
	}

	/// <summary>
	/// Gets or sets the default value, may be null.
	/// </summary>
	[CanBeNull]
	[AttributeValidationRule(RuleParam.sTableName, RuleParam.sDefaultValue)]
	public string DefaultValue {
		get { return (string)this[sDefaultValue]; }
		set { this[sDefaultValue] = value; }
	}

	/// <summary>
	/// Gets or sets the position of this parameter, starting with '1'.
	/// </summary>
	[AttributeValidationRule(RuleParam.sTableName, RuleParam.sPosition)]
	public int Position {
		get { return GetValueType(sPosition, -1); }
		set {
			// Valid positions run from 1 to RuleBase.MaxNumofParameters inclusive. Zero and
			// negative values throw. An unset position reads as -1.
			if (value <= 0 || value > RuleBase.MaxNumofParameters) {
				throw new ArgumentOutOfRangeException("value", value, "Parameter must be bigger than 0 and max " + RuleBase.MaxNumofParameters + ".");
			}
			this[sPosition] = value;
		}
	}

	[AttributeValidationRule(RuleParam.sTableName, RuleParam.sRuleDefID)]
	public long RuleDefID {
		get { return GetValueType(sRuleDefID, -1L); }
		set { this[sRuleDefID] = value; }
	}

	/// <summary>
	/// Gets the modification flag.
	/// </summary>
	/// <remarks>True when the entry has changes that have not been stored in the connection's database.</remarks>
	[Obsolete("Use IsModified instead.")]
	public bool Modified {
		get { return IsModified; }
		// The setter intentionally does nothing. The flag is driven only by IsModified.
		set {}
	}
}
}
