using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data {

/// <summary>
/// A Collection holding the table rule definitions.
/// </summary>
public class RuleDefs : MetaDataList<RuleDef> {

	public const long PerimeterFeatureRuleId = 26L;

	[NotNull]
	private readonly TBConnection connection;

	private DBTable table;

	private DBTable ruleParamTable;

	private DBTable ruleFClassTypeTable;

	//id of RuleGroup for which this RuleDefs object has been created.
	//If null no filtering on group-membership is done.
	private readonly long? ruleGroupId;

	/// <summary>
	/// Creates this instance.
	/// </summary>
	/// <param name="tbConnection">The database connection.</param>
	internal RuleDefs(
			[NotNull] TBConnection tbConnection) :
			base(() => new RuleDef(tbConnection)) {
		if (tbConnection == null) {
			throw new ArgumentNullException("tbConnection");
		}
		this.connection = tbConnection;
	}

	/// <param name="group">The rule group for which to get the rule definitions.</param>
	[Obsolete("Use RuleDefs[group] instead.")]
	internal RuleDefs(
			[NotNull] TBConnection tbConnection,
			RuleGroup group) : 
			base(() => new RuleDef(tbConnection)) {
		if (tbConnection == null) {
			throw new ArgumentNullException("tbConnection");
		}
		this.connection = tbConnection;
		if (group != null) {
			this.ruleGroupId = group.ID;
		}
	}

	/// <seealso cref="MetaDataList{T}.Table"/>
	protected override Table Table {
		get {
			if (this.table == null) {
				this.table = new DBTable(this.connection, "TB_RULE_DEF");
			}
			return this.table;
		}
	}

	/// <summary>
	/// There are three ID ranges. Non-system rules get IDs above 10000. Client-side system rules
	/// are drawn from the 8000 to 10000 range. Other system rules get IDs below 10000.
	/// </summary>
	protected override object GetPrimaryKeyValue(RuleDef entry) {
		if (!entry.IsSystemRule) {
			return this.connection.GetNextID("TB_RULE_DEF", "ID", Connection.UseIDGreaterThan10000.True);
		}
		if (entry.ClientSide) {
			return this.connection.GetNextID("TB_RULE_DEF", "ID", 8000L, 10000L, 10000L);
		}
		return this.connection.GetNextID("TB_RULE_DEF", "ID", Connection.UseIDGreaterThan10000.False);
	}

	/// <summary>
	/// A null condition disables filtering, so the list holds all rule definitions.
	/// </summary>
	protected override Condition GetFilterCondition(QTable table, QTable[] joinTables) {
		if (!this.ruleGroupId.HasValue) {
			return null;
		}
		return new QField(table, "RULE_GROUP_ID") == this.ruleGroupId.Value;
	}

	/// <summary>
	/// Gets an instance of <see cref="RuleDef"/> with the specified ID, <see langword="null"/> if not existing.
	/// </summary>
	/// <returns>Returns the rule with specified id, or null if not found.</returns>
	/// <param name="ruleDefId">The ID of the rule definition to look for.</param>
	[CanBeNull]
	public RuleDef this[long ruleDefId] {
		get {
			if (ruleDefId < 0) {
				throw new ArgumentOutOfRangeException("ruleDefId", ruleDefId, "Parameter must not be negative.");
			}
			RuleDef result;
			TryGetWithIndex("ID", ruleDefId, out result);
			return result;
		}
	}

	/// <summary>
	/// Gets the instance of <see cref="RuleDef"/> at the specified <paramref name="index"/>.
	/// </summary>
	/// <param name="index">The zero-based index of the rule to get.</param>
	/// <returns>Returns te rule at specified index.</returns>
	/// <exception cref="ArgumentOutOfRangeException">if index parameter is out of bounds</exception>
	public RuleDef this[int index] {
		get {
			RuleDef result;
			if (!TryGetItemByIndex(index, out result)) {
				throw new ArgumentOutOfRangeException("index");
			}
			return result;
		}
	}

	/// <summary>
	/// Gets a rule definition with the specified name, assembly and class name.
	/// </summary>
	/// <param name="name">The rule name appearing in the table cell (normally &lt;type&gt;.&lt;actual name&gt;).</param>
	/// <param name="assembly">
	/// The name and extension of the DLL file where the class is located, or
	/// <see langword="null"/> if this is a built-in rule.
	/// </param>
	/// <param name="className">
	/// The namespace-qualified name of the class, or
	/// <see langword="null"/> if this is a build-in rule.
	/// </param>
	/// <returns>Returns the rule matching these criteria, <see langword="null"/> if not found.</returns>
	/// <exception cref="ArgumentNullException">The name was null.</exception>
	/// <exception cref="ArgumentNullException">Assembly was null, but className was not null.</exception>
	/// <exception cref="ArgumentNullException">Classname was null, but assembly was not null</exception>
	[CanBeNull]
	public RuleDef this[[NotNull] string name, string assembly, string className] {
		get {
			if (string.IsNullOrEmpty(name)) {
				throw new ArgumentNullException("name");
			}

			// Empty assembly or class names count as null, so "" and null match the same built-in
			// rule. Both names must be set together or both left null.
			if (assembly != null && assembly.Length == 0) {
				assembly = null;
			}
			if (className != null && className.Length == 0) {
				className = null;
			}

			// Some validation

			if (assembly == null && className != null) {
				throw new ArgumentNullException("assembly");
			}
			if (className == null && assembly != null) {
				throw new ArgumentNullException("className");
			}

			// Index on name, the rest will be a linear search.

			ICollection<RuleDef> foundList;
			// Several rules may share a name, so the assembly and class name pick among them
			// case-insensitively. Null matches only null.
			if (TryGetWithIndex("NAME", name, out foundList)) {

				foreach (RuleDef found in foundList) {
					if (string.Equals(className, found.ClassName, StringComparison.OrdinalIgnoreCase) &&
							string.Equals(assembly, found.Assembly, StringComparison.OrdinalIgnoreCase)) {
						return found;
					}
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Gets the rule definitions for the rule group with specified <paramref name="group"/>.
	/// Gets the collection of rule definitions in the specified group.
	/// </summary>
	/// <param name="group">The rule group for which to get the rule definitions</param>
	/// <returns>Returns the rule definitions.</returns>
	/// <exception cref="ArgumentNullException">group parameter is null</exception>
	[NotNull]
	public ICollection<RuleDef> this[[NotNull] RuleGroup group] {
		get {
			if (group == null) {
				throw new ArgumentNullException("group");
			}
			ICollection<RuleDef> found;
			if (!TryGetWithIndex("RULE_GROUP_ID", group.ID, out found)) {
				// Returns an empty array rather than null when the group has no rules.
				return new RuleDef[] {};
			}
			return found;
		}
	}

	/// <summary>
	/// Gets the rule parameter table for this connection. See <see cref="RuleParam"/> for more information.
	/// </summary>
	public DBTable RuleParamTable {
		get {
			if (this.ruleParamTable == null) {
				this.ruleParamTable = new DBTable(this.connection, "TB_RULE_PARAM");
			}
			return this.ruleParamTable;
		}
	}

	public DBTable RuleFClassTypeTable {
		get {
			if (this.ruleFClassTypeTable == null) {
				this.ruleFClassTypeTable = new DBTable(this.connection, "TB_RULE_FCLASSTYPE");
			}
			return this.ruleFClassTypeTable;
		}
	}

	/// <summary>
	/// Gets the IDs of the rules in this rule definitions table.
	/// </summary>
	[Obsolete("This will be removed, instead use the list directly (e.g. enumerate over all entries.")]
	[NotNull]
	public long[] IDs {
		get {
			return this.Select(entry => entry.ID).ToArray();
		}
	}

	/// <summary>
	/// Syncs one rule definition with its stored row. A fixed ID takes priority over the
	/// name/assembly/class lookup. An existing row is updated only when its stored version is null
	/// or not newer than the definition's version. A missing row is created, its group is found or
	/// created, and it is attached to feature classes.
	/// </summary>
	public void CheckRuleDefWithDB([NotNull] FeatureRuleDef def, string assembly, string className) {
		if (def == null) {
			throw new ArgumentNullException("def");	
		}

		RuleDef rule;
		if (def.FixedRuleDefId != null) {
			rule = this[def.FixedRuleDefId.Value];
		} else {
			rule = this[def.Name, assembly, className];
		}

		if (rule != null) {
			// Maybe update DB version

			VersionNumber dbVersion = rule.Version;
			VersionNumber newVersion = def.Version;
			// A null stored version always triggers an update. A null new version with a non-null
			// stored version never does. Equal versions still update, so re-running with the same
			// version refreshes the fields.
			if ((dbVersion == null) ||
				((newVersion != null) && (dbVersion.CompareTo(newVersion) <= 0))) {
				// Loaded lazily, at most once, and shared by the priority and trigger-event steps
				// below.
				ICollection<RuleBase> ruleBases = null;
				
				// Keyed by rule base ID, so a rule base touched by both steps is written only
				// once.
				var ruleBasesToBeUpdated = new HashMap<long, RuleBase>(EqualityComparers.Int64EqualityComparer.Instance);
				
				if (rule.Description != def.Description) {
					rule.Description = def.Description;
				}

				// The net effect of these branches is that ExecuteColumn always ends up equal to
				// def.Column, including null.
				if (rule.ExecuteColumn != null) {
					if (def.Column != null) {
						if (rule.ExecuteColumn != def.Column) {
							rule.ExecuteColumn = def.Column;
						}
					} else {
						rule.ExecuteColumn = def.Column;
					}
				} else {
					if (def.Column != null) {
						rule.ExecuteColumn = def.Column;
					}
				}

				// Only rule bases still at the old default priority follow the new default. A rule
				// base whose priority was changed by hand keeps it. For example, with the default
				// going from 5 to 7, bases at 5 move to 7 and a base at 3 stays at 3.
				if (rule.DefaultPriority != def.DefaultPriority) {
					int oldPriority = rule.DefaultPriority;
					rule.DefaultPriority = def.DefaultPriority;
					if (ruleBases == null) {
						ruleBases = this.connection.RuleBases[rule];
					}
					foreach (RuleBase ruleBasex in ruleBases) {
						if (ruleBasex.Priority == oldPriority) {
							ruleBasex.Priority = rule.DefaultPriority;
							ruleBasesToBeUpdated.Put(ruleBasex.ID, ruleBasex);
						}
					}
				}

				// A change of events resets every rule base, including its priority, to the rule's
				// defaults. Any custom priority kept by the step above is overwritten here.
				if (rule.TriggerEvents != def.AvailableEvents) {
					rule.TriggerEvents = def.AvailableEvents;
					if (ruleBases == null) {
						ruleBases = this.connection.RuleBases[rule];
					}
					foreach (RuleBase ruleBasex in ruleBases) {
						ruleBasex.TriggerEvents = rule.TriggerEvents;
						ruleBasex.Priority = rule.DefaultPriority;
						ruleBasesToBeUpdated.Put(ruleBasex.ID, ruleBasex);
					}
				}

				if ((dbVersion == null) || (!dbVersion.Equals(newVersion))) {
					rule.Version = newVersion;
				}

				if (rule.IsDefaultRule != def.IsDefaultRule) {
					rule.IsDefaultRule = def.IsDefaultRule;
				}

				// Parameters are matched by 1-based position only. Missing positions are added,
				// while existing ones keep their stored name and default value. Positions beyond
				// the definition's count are left in place.
				int parameterCount = 1;
				foreach (ParameterDef parameter in def.Parameters) {
					if (!rule.Parameters.Contains(parameterCount)) {
						rule.Parameters.Add(parameterCount, parameter.Name, parameter.DefaultValue);
					}

					parameterCount++;
				}

				// update rule bases
				foreach (RuleBase ruleBase in ruleBasesToBeUpdated.Values) {
					ruleBase.Update();
				}

				if (rule.IsModified) {
					rule.Update();
				}
				
				// Assigned after rule.Update, so the feature-class type list is replaced whenever
				// an update runs, whether or not other fields changed.
				IList featureClassTypesToBeUpdated = new ArrayList(def.FeatureClassTypeDefs.Count);
				foreach (FeatureClassTypeDef fctd in def.FeatureClassTypeDefs) {
					featureClassTypesToBeUpdated.Add(fctd.Type);
				}
				rule.FeatureClassTypes = featureClassTypesToBeUpdated;
			}
		} else {
			// A fixed group ID takes precedence over lookup by group name. When that ID is absent,
			// a group is created with that ID and def.Group as its name. A name match or a
			// fixed-ID match marks the group as pre-existing, which decides how the new rule is
			// attached below.
			RuleGroup group = null;
			bool addToExistingGroup = false;
			if (def.Group != null) {
				if (def.FixedRuleGroupId != null) {
					if (this.connection.RuleGroups.Contains((long)def.FixedRuleGroupId)) {
						group = this.connection.RuleGroups[def.FixedRuleGroupId.Value] ;
						addToExistingGroup = true;
					} else {
						group = new RuleGroup(this.connection, def.Group, false, true);
						group.ID = def.FixedRuleGroupId.Value;
						this.connection.RuleGroups.Add(group);
					}
				} else if (this.connection.RuleGroups.Contains(def.Group)) {
					group = this.connection.RuleGroups[def.Group];
					addToExistingGroup = true;
				} else {
					group = this.connection.RuleGroups.Add(def.Group, false, true);
				}
			}

			// New rules are always system rules. Together with the third constructor argument,
			// this affects the ID range chosen in GetPrimaryKeyValue unless a fixed ID is set.
			rule = new RuleDef(this.connection, false, true);
			rule.Name = def.Name;
			rule.ExecuteColumn = def.Column;
			rule.IsSystemRule = true;
			rule.IsRowTrigger = true;
			rule.DefaultPriority = def.DefaultPriority;
			rule.Description = def.Description;
			rule.TriggerText = null;
			rule.TriggerEvents = def.AvailableEvents;
			rule.Assembly = assembly;
			rule.ClassName = className;
			rule.Version = def.Version;
			rule.IsDefaultRule = def.IsDefaultRule;
			if (group != null) {
				rule.GroupID = group.ID;
			}
			if (def.FixedRuleDefId != null) {
				rule.ID = def.FixedRuleDefId.Value;
			}
			
			// Adding must come first, because the child lists below resolve their table through
			// the rule's owning collection and throw until it is set. rule.ID is also final only
			// after this call.
			Add(rule);
			
			// The lists are cleared before filling so that only the definition's parameters and
			// types are written, numbered from 1.
			rule.Parameters.Clear();
			rule.RuleFClassTypes.Clear();
			
			int parameterCount = 1;
			foreach (ParameterDef parameter in def.Parameters) {
				rule.Parameters.Add(parameterCount++,  parameter.Name,  parameter.DefaultValue);
			}
			
			foreach (FeatureClassTypeDef featureClassTypeDef in def.FeatureClassTypeDefs) {
				RuleFClassType fClassType = new RuleFClassType(rule.ID, featureClassTypeDef.Type);
				rule.RuleFClassTypes.Add(fClassType);
			}
			
			// In an existing group, the new rule is attached only to applicable feature classes
			// that already use some rule of that group. The group lookup includes the new rule
			// itself, but it has no rule bases yet, so it does not match itself. Default-rule
			// status is ignored in this branch.
			if (addToExistingGroup) {
				// Add to feature classes that are not rule def feature classes of group, but have
				// any other rule of the group.
				var ruleDefIdsInSameGroup = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();

				foreach (RuleDef ruleDef in this[group]) {
					ruleDefIdsInSameGroup.Add(ruleDef.ID);
				}

				foreach (FeatureClass fClass in this.connection.FeatureClasses) {
					if (rule.Applies(fClass)) {
						bool otherRuleFound = false;
						foreach (RuleBase ruleBase in fClass.RuleBases) {
							if (ruleDefIdsInSameGroup.Contains(ruleBase.RuleDefId)) {
								otherRuleFound = true;
								break;
							}
						}
						if (otherRuleFound) {
							this.connection.RuleBases.Add(rule, fClass);
						}
					}
				}
			} else if (rule.IsDefaultRule) {
				foreach (FeatureClass fClass in this.connection.FeatureClasses) {
					if (rule.Applies(fClass)) {
						this.connection.RuleBases.Add(rule, fClass);
					}
				}
			}
		}
	}

	/// <summary>
	/// Finds the rule definition for the given rule class and name.
	/// </summary>
	/// <returns>Returns the found rule definition, if not found <see langword="null"/>.</returns>
	/// <param name="ruleClassType">Type of the rule class to use to locate the rule def.</param>
	/// <param name="ruleName">Rule name given in the rule table cell. Normally &lt;type&gt;.&lt;actual name&gt;.</param>
	/// <exception cref="ArgumentNullException">If parameter <paramref name="ruleClassType"/> is <see langword="null"/>.</exception>
	[CanBeNull]
	public RuleDef FindRuleDef([NotNull] Type ruleClassType, [NotNull] string ruleName) {
		if (ruleClassType == null) {
			throw new ArgumentNullException("ruleClassType");
		}

		if (ruleName == null) {
			throw new ArgumentNullException("ruleName");
		}

		// The assembly is matched by the module's file name, for example "Rules.dll", not by the
		// full assembly name.
		string assembly = ruleClassType.Module.Name;
		string className = ruleClassType.FullName;
		return this[ruleName, assembly, className];
	}
}

/// <summary>
/// Maps a rule definition to a feature class type, stored as a single character code.
/// </summary>
[Field(RuleFClassType.fieldId,       typeof(long), IsReadOnly = true, HasIndex = true, IndexIsUnique = true)]
[Field(RuleFClassType.fieldRuleDefId, typeof(long))]
[Field(RuleFClassType.fieldFClassType, typeof(char))]
// This has to be an internal class, as the RuleDef class refers to it. But
// do not allow direct creation.
internal class RuleFClassType : MetaDataEntry {
	private const string fieldId = "ID";

	private const string fieldFClassType = "F_CLASS_TYPE";

	internal const string fieldRuleDefId = "RULE_DEF_ID";

	internal const string tableName = "TB_RULE_FCLASSTYPE";

	/// <summary>
	/// Create new RuleFClassType with filled values (does not write to TB).
	/// </summary>
	public RuleFClassType(long ruleDefId, FeatureClassType fClassType) {
		this.RuleDefId = ruleDefId;
		this.FeatureClassType = fClassType;
	}

	/// <summary>
	/// Create new RuleFClassType.
	/// </summary>
	internal RuleFClassType() : base() {
	}

	public long ID {
		get { return GetValueType(fieldId, -1L); }
	}

	[AttributeValidationRule(tableName, fieldRuleDefId)]
	public long RuleDefId {
		get { return GetValueType(fieldRuleDefId, -1L); }
		set { this[fieldRuleDefId] = value; }
	}

	public FeatureClassType FeatureClassType {
		get {
			// A null column maps to FCT_MIN_INT as a sentinel meaning no type. The setter stores
			// only the first character of the type code.
			char? type = GetNullable<char>(fieldFClassType);
			if (type == null) {
				return (FeatureClassType)int.MinValue;
			}
			return FeatureClass.GetFeatureClassType(type.ToString());
		}
		set { this[fieldFClassType] = FeatureClass.GetFeatureClassType(value)[0]; }
	}
}

internal class RuleFClassTypes : MetaDataList<RuleFClassType> {

	private readonly RuleDef ruleDef;

	/// <summary>
	/// Any existing table rule
	/// </summary>
	public RuleFClassTypes(RuleDef ruleDef) : 
			base(() => new RuleFClassType()) {
		if (ruleDef == null) {
			throw new ArgumentNullException("ruleDef");
		}
		this.ruleDef = ruleDef;
	}

	/// <summary>
	/// Throws until the owning rule definition has been added to a RuleDefs collection.
	/// </summary>
	protected override Table Table {
		get {
			RuleDefs ruleDefs = (RuleDefs)ruleDef.Collection;
			if (ruleDefs == null) {
				throw new InvalidOperationException("RuleDef is not yet in database.");
			}
			return ruleDefs.RuleFClassTypeTable;
		}
	}
	
	protected override bool LoadMultipleListsAtOnce {
		get { return true; }
	}
	
	/// <summary>
	/// Loads the type lists for all rule definitions in one pass, keyed by RULE_DEF_ID, instead of
	/// one query per rule.
	/// </summary>
	protected override ICollection<KeyValuePair<object, MetaDataList<RuleFClassType>>> GetMultipleInstances(out string keyName) {
		RuleDefs ruleDefs = (RuleDefs)ruleDef.Collection;
		if (ruleDefs == null) {
			throw new InvalidOperationException("RuleDef is not yet in database.");
		}
		List<KeyValuePair<object, MetaDataList<RuleFClassType>>> result = new List<KeyValuePair<object, MetaDataList<RuleFClassType>>>();
		foreach (RuleDef r in ruleDefs) {
			result.Add(new KeyValuePair<object, MetaDataList<RuleFClassType>>(r.ID, r.RuleFClassTypes));
		}
		keyName = RuleFClassType.fieldRuleDefId;
		return result;
	}
	

	/// <seealso cref="Collection.WorkDisconnected"/>
	public override bool WorkDisconnected {
		// A rule definition not yet in a collection keeps its types in memory only.
		get { return ruleDef.Collection == null; }
	}

	#region Additional methods on this specialized collection.

	/// <summary>
	/// Gets the instance of <see cref="RuleFClassType"/> at the specified <paramref name="index"/>.
	/// </summary>
	/// <param name="index">The zero-based index of the relationship to get.</param>
	/// <returns>Returns the RuleFClassType at the specified index.</returns>
	/// <exception cref="ArgumentOutOfRangeException">If the index parameter is out of bounds</exception>
	[NotNull]
	public RuleFClassType this[int index] {
		get {
			RuleFClassType result;
			if (!TryGetItemByIndex(index, out result)) {
				throw new ArgumentOutOfRangeException("index");
			}
			return result;
		}
	}


	/// <summary>
	/// Gets the rule fclasstype corresponding to the feature class type given.
	/// </summary>
	/// <param name="type">The feature class type to search for</param>
	/// <returns>The FeatureClassType or null if not found.</returns>
	[CanBeNull]
	public RuleFClassType this[FeatureClassType type] {
		// This is a linear search. The first matching type is returned.
		get {
			foreach (RuleFClassType ft in this) {
				if (ft.FeatureClassType == type) {
					return ft;
				}
			}
			
			return null;
		}
	}
	#endregion
}


[DebuggerDisplay("ID: {ID}, Name: {Name}, System: {IsSystemGroup}")]
[Field(ATTR_ID,   typeof(long),   HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
[Field(ATTR_NAME, typeof(string), HasIndex = true, IndexIsUnique = true, IndexNormalizer = typeof(InvariantCultureUppercaseNormalizer))]
public class RuleGroup : MetaDataEntry {
	internal const string ATTR_ID = "ID";
	internal const string ATTR_NAME = "NAME";

	[NotNull]
	private readonly TBConnection _connection;
	private RuleDefs _ruleDefs;

	private IsSystemState _isSystem;

	internal RuleGroup([NotNull] TBConnection connection) {
		this._connection = connection;
	}

	public RuleGroup([NotNull] TBConnection connection, string name, bool customerCreated) :
		this(connection, name, customerCreated, false) {
	}

	public RuleGroup([NotNull] TBConnection connection, string name, bool customerCreated, bool clientSide) :
		this(connection, GetNextId(connection, customerCreated, clientSide), name) {
	}

	public RuleGroup([NotNull] TBConnection connection, long id, string name) : this(connection) {
		SetReadOnlyValue(ATTR_ID, id);
		this.Name = name;
	}

	public long ID {
		get { return GetValueType(ATTR_ID, -1L); }
		internal set { this.SetReadOnlyValue(ATTR_ID, value); }
	}

	/// <summary>
	/// The name of this rule group.
	/// </summary>
	[AttributeValidationRule(RuleGroups.TABLE_NAME, ATTR_NAME)]
	public string Name {
		get { return GetObject<string>(ATTR_NAME); }
		set { this[ATTR_NAME] = value; }
	}

	/// <summary>
	/// Gets the rule definitions for this group.
	/// </summary>
	[Obsolete("This will be removed, use RuleDefs[group] instead.")]
	[NotNull]
	public RuleDefs RuleDefs {
		get {
			if (this._ruleDefs == null) {
				this._ruleDefs = new RuleDefs(this._connection, this);
			}
			return this._ruleDefs;
		}
	}

	/// <summary>
	/// The result is cached on first read. It stays true if any member rule is a system rule, and
	/// later membership changes are not reflected.
	/// </summary>
	public bool IsSystemGroup {
		get {
			if (this._isSystem == IsSystemState.Unknown) {
				this._isSystem = IsSystemState.NotSystem;
				foreach (RuleDef rule in this._connection.RuleDefs[this]) {
					if (rule.IsSystemRule) {
						this._isSystem = IsSystemState.System;
						break;
					}
				}
			}
			return this._isSystem == IsSystemState.System;
		}
	}

	/// <summary>
	/// Adds the specified rule definition to this rule group instance.
	/// </summary>
	/// <param name="aRuleDef">The rule definition to add.</param>
	/// <exception cref="ArgumentNullException"/>
	/// <exception cref="ArgumentException">The rule definition was already a member of another rule group.</exception>
	public void AddRuleDef([NotNull] RuleDef aRuleDef) {
		if (aRuleDef == null) {
			throw new ArgumentNullException("aRuleDef");
		}

		// A rule already in this same group is accepted again without error.
		if (aRuleDef.HasGroup && aRuleDef.GroupID != this.ID) {
			throw new ArgumentException("Rule definition is already assigned to another group.", "aRuleDef");
		}

		aRuleDef.GroupID = this.ID;
		this._connection.RuleDefs.Update(aRuleDef);
		// The cached list is reset so that the obsolete RuleDefs property reloads its membership.
		this._ruleDefs = null;
	}

	/// <summary>
	/// Removes the specified rule definition instance from this rule group.
	/// </summary>
	/// <param name="aRuleDef">The rule definition to remove.</param>
	/// <exception cref="ArgumentNullException"/>
	/// <exception cref="ArgumentException">The rule definition was not a member of this rule group.</exception>
	public void RemoveRuleDef([NotNull] RuleDef aRuleDef) {
		if (aRuleDef == null) {
			throw new ArgumentNullException("aRuleDef");
		}

		// A rule with no group, marked by -1, is removed without error.
		if (aRuleDef.GroupID == -1) {
			return;
		}

		if (aRuleDef.GroupID != this.ID) {
			throw new ArgumentException("The rule definition is not assigned to this group.", "aRuleDef");
		}

		aRuleDef.GroupID = -1;
		this._connection.RuleDefs.Update(aRuleDef);
		this._ruleDefs = null;
	}

	/// <summary>
	/// Determines whether a feature class can use this rule group.
	/// </summary>
	/// <param name="fc">The feature class to test.</param>
	/// <returns>True if the feature class can use this rule group, False otherwise.</returns>
	public bool Applies([NotNull] FeatureClass fc) {
		// A group with no rules applies to every feature class.
		foreach (RuleDef rule in this._connection.RuleDefs[this]) {
			if (!rule.Applies(fc)) {
				return false;
			}
		}
		return true;
	}


	private enum IsSystemState {
		Unknown = 0,
		System = 1,
		NotSystem = 2
	};

	/// <summary>
	/// Uses the same three ID ranges as rule definitions. The customer-created range wins over
	/// client-side.
	/// </summary>
	private static long GetNextId(Connection _connection, bool customerCreated, bool clientSide) {
		if (customerCreated) {
			return _connection.GetNextID(RuleGroups.TABLE_NAME, ATTR_ID, Connection.UseIDGreaterThan10000.True);
		}

		if (clientSide) {
			return _connection.GetNextID(RuleGroups.TABLE_NAME, ATTR_ID, 8000L, 10000L, 10000L);
		}

		//less than 10000
		return _connection.GetNextID(RuleGroups.TABLE_NAME, ATTR_ID, Connection.UseIDGreaterThan10000.False);
	}
}

public class RuleGroups : MetaDataList<RuleGroup> {
	internal const string TABLE_NAME = "TB_RULE_GROUP";

	private Table _table;

	private readonly TBConnection _tbConnection;

	internal RuleGroups(TBConnection connection) :
		base(() => new RuleGroup(connection)) {
		_tbConnection = connection;
	}

	[NotNull]
	protected override Table Table {
		get {
			if (this._table == null) {
				this._table = new DBTable(this._tbConnection, TABLE_NAME);
			}
			return this._table;
		}
	}

	/// <summary>
	/// Determines whether if a rule group with the specified ID is already in this collection.
	/// </summary>
	public bool Contains(long ID) {
		return this[ID] != null;
	}

	/// <summary>
	/// Determines whether if a rule group with the specified name is already in this collection.
	/// </summary>
	public bool Contains(string name) {
		return this[name] != null;
	}

	/// <summary>
	/// Adds a new rule group with the specified name to this collection.
	/// </summary>
	/// <param name="name">The name of the rule group to add.</param>
	/// <param name="customerCreated">True if it is a customer created rule to add to the TB table (IDs greater than 10000), False otherwise</param>
	/// <returns>The <see cref="RuleGroup">rule group</see> with the specified name.</returns>
	/// <exception cref="ArgumentNullException">If the name is null or empty.</exception>
	public RuleGroup Add(string name, bool customerCreated) {
		return Add(name, customerCreated, false);
	}

	/// <summary>
	/// Adds a new rule group with the specified name.
	/// </summary>
	/// <param name="name">The name of the rule group to add.</param>
	/// <param name="customerCreated">True if it is a customer created rule to add to the TB table (IDs greater than 10000), False otherwise</param>
	/// <param name="clientSide">True if it is a client side created rule to add to the TB table (IDs greater than 8000, lower than 10000), False otherwise</param>
	/// <returns>The <see cref="RuleGroup">rule group</see> with the specified name.</returns>
	/// <exception cref="ArgumentNullException">If the name is null or empty.</exception>
	public RuleGroup Add(string name, bool customerCreated, bool clientSide) {
		Add(new RuleGroup(this._tbConnection, name, customerCreated, clientSide));
		// Returned by a name lookup after adding, so a caller gets the stored instance.
		return this[name];
	}

	/// <summary>
	/// Gets the instance of <see cref="RuleGroup"/> at the specified <paramref name="index"/>.
	/// </summary>
	/// <param name="index">The zero-based index of the rule group to get.</param>
	/// <returns>Returns the rule group at the specified index, <see langword="null"/> if not existing.</returns>
	public RuleGroup this[int index] {
		get {
			RuleGroup result;
			TryGetItemByIndex(index, out result);
			return result;
		}
	}

	/// <summary>
	/// Gets an instance of <see cref="RuleGroup"/> with the specified ID, <see langword="null"/> if not existing.
	/// </summary>
	/// <param name="id">The id of the rule to look for.</param>
	/// <returns>Returns the requested rule group, <see langword="null"/> if not existing.</returns>
	public RuleGroup this[long id] {
		get {
			RuleGroup result;
			TryGetWithIndex(RuleGroup.ATTR_ID, id, out result);
			return result;
		}
	}

	/// <summary>
	/// Gets an instance of <see cref="RuleGroup"/> with the specified name, <see langword="null"/> if not existing.
	/// </summary>
	/// <param name="name">The name of the rule to look for.</param>
	/// <returns>Returns the requested rule group, <see langword="null"/> if not existing.</returns>
	public RuleGroup this[string name] {
		get {
			RuleGroup result;
			TryGetWithIndex(RuleGroup.ATTR_NAME, name, out result);
			return result;
		}
	}
}
}
