using System;
using System.Data;
using System.ComponentModel;
using System.Collections;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.MetaData;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Collections.Generic;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// A rule definition.
    /// </summary>
    [Field(sID, typeof(long), IsReadOnly = true, HasIndex = true, IndexIsUnique = true)]
    [Field(sAssembly, typeof(string))]
    [Field(sClassName, typeof(string))]
    [Field(sName, typeof(string), HasIndex = true, IndexIsUnique = false, IndexNormalizer = typeof(InvariantCultureUppercaseNormalizer))]
    [Field(sBI, typeof(bool), DefaultValue = false)]
    [Field(sAI, typeof(bool), DefaultValue = false)]
    [Field(sBU, typeof(bool), DefaultValue = false)]
    [Field(sAU, typeof(bool), DefaultValue = false)]
    [Field(sBD, typeof(bool), DefaultValue = false)]
    [Field(sAD, typeof(bool), DefaultValue = false)]
    [Field(sDefaultPriority, typeof(int), DefaultValue = 100)]
    [Field(sDescription, typeof(string))]
    [Field(sExecColumn, typeof(string))]
    [Field(sIsDefaultRule, typeof(char))]
    [Field(sIsRowTrigger, typeof(bool), DefaultValue = true)]
    [Field(sIsSystemRule, typeof(bool), DefaultValue = false)]
    [Field(sRuleGroupID, typeof(long), HasIndex = true, IndexIsUnique = false)]
    [Field(sRuleVersion, typeof(string))]
    [Field(sTriggerText, typeof(string))]
    [System.Diagnostics.DebuggerDisplay("ID: {ID}, Name: {Name}")]
    public class RuleDef : MetaDataEntry
    {
        #region Constants

        internal const string sTableName = "TB_RULE_DEF";
        internal const string sID = "ID";
        const string sAssembly = "ASSEMBLY";
        const string sClassName = "CLASSNAME";
        internal const string sName = "NAME";
        const string sBI = "BI";
        const string sAI = "AI";
        const string sBU = "BU";
        const string sAU = "AU";
        const string sBD = "BD";
        const string sAD = "AD";
        const string sDefaultPriority = "DEFAULT_PRIORITY";
        const string sDescription = "DESCRIPTION";
        const string sExecColumn = "EXECUTE_COLUMN";
        internal const string sIsDefaultRule = "IS_DEFAULT_RULE";
        const string sIsRowTrigger = "IS_ROW";
        internal const string sIsSystemRule = "IS_SYSTEM";
        internal const string sRuleGroupID = "RULE_GROUP_ID";
        const string sRuleVersion = "RULE_VERSION";
        const string sTriggerText = "TRIGGER_TEXT";

        #endregion

        #region Members

        [NotNull]
        readonly TBConnection connection;
        [NotNull]
        readonly RuleParams parameters;
        [NotNull]
        readonly RuleFClassTypes types;

        #endregion

        #region Constructor

        /// <summary>
        /// A two-argument construction always creates a server-side definition.
        /// </summary>
        public RuleDef([NotNull] TBConnection tbConnection, bool customerCreated)
            : this(tbConnection, customerCreated, false)
        {
        }

        public RuleDef([NotNull] TBConnection tbConnection, bool customerCreated, bool clientSide)
            : this(tbConnection)
        {
            // Definitions created by a customer are non-system rules; everything else is marked as
            // a system rule.
            IsSystemRule = !customerCreated;

            if (clientSide)
            {
                Assembly = "TODO";
            }
            else
            {
                // Server-side definitions start from the connection's template. Statement-level
                // triggers take precedence when supported; if neither statement nor row triggers
                // are supported, IsRowTrigger keeps its stored default.
                TriggerText = connection.ServerSideFeatureRuleTemplate;
                if (connection.ServerSideStatementFeatureRulesSupported)
                    IsRowTrigger = false;
                else if (connection.ServerSideRowFeatureRulesSupported)
                    IsRowTrigger = true;
            }

            // These reads only touch the parameter and type collections and nothing is done with
            // the results; the values are thrown away.
            int tmpCount = Parameters.Count;
            tmpCount = RuleFClassTypes.Count;
        }

        internal RuleDef([NotNull] TBConnection tbConnection)
        {
            if (tbConnection == null)
                throw new ArgumentNullException("tbConnection");

            connection = tbConnection;
            // Both child collections are owned by this definition and keep a reference back to it.
            parameters = new RuleParams(connection, this);
            types = new RuleFClassTypes(this);
        }

        #endregion

        #region Public Members
        /// <summary>
        /// Get or set the list of feature class types that are monitored by the rule def
        /// </summary>
        /// <value>The feature class types</value>
        [NotNull]
        public IList FeatureClassTypes
        {
            get
            {
                ArrayList featureClassTypes = null;

                // An empty type list means every type is monitored, so the getter expands it to
                // all values of FeatureClassType.
                if (RuleFClassTypes.Count == 0)
                {
                    // No feature class types, so we will monitor all
                    ICollection values = Enum.GetValues(typeof(FeatureClassType));
                    featureClassTypes = new ArrayList(values.Count);
                    featureClassTypes.AddRange(values);
                }
                else
                {
                    featureClassTypes = new ArrayList(RuleFClassTypes.Count);
                    foreach (RuleFClassType fClassType in RuleFClassTypes)
                        featureClassTypes.Add(fClassType.FeatureClassType);
                }

                return featureClassTypes;
            }
            set
            {
                //Create a hashset of our original feature class types...
                Collections.Generic.HashSet<FeatureClassType> originalFeatureClassTypes = new Collections.Generic.HashSet<FeatureClassType>(RuleFClassTypes.Count);
                foreach (RuleFClassType originalType in RuleFClassTypes)
                    originalFeatureClassTypes.Put(originalType.FeatureClassType);

                //Create a hashset of our new feature class types...
                Collections.Generic.HashSet<FeatureClassType> newFeatureClassTypes = new Collections.Generic.HashSet<FeatureClassType>(value.Count);
                foreach (FeatureClassType newType in value)
                    newFeatureClassTypes.Put(newType);

                //Check if user wants all types
                int featureClassTypeCount = Enum.GetValues(typeof(FeatureClassType)).Length;
                // Choosing every type is stored as an empty list, which keeps the same meaning as
                // no selection. For example, with 4 enum values and 4 types selected, nothing is
                // stored.
                if (newFeatureClassTypes.Count == featureClassTypeCount)
                    newFeatureClassTypes.Clear();

                FeatureClassType[] newFCTypesArray;
                // The set is copied to an array, because entries are removed from it inside the
                // loop below.
                newFCTypesArray = newFeatureClassTypes.ToArray();

                foreach (FeatureClassType newFeatureClassType in newFCTypesArray)
                {
                    // Types found in both sets are removed from both. What remains in the original
                    // set gets deleted and what remains in the new set gets added.
                    bool exists = originalFeatureClassTypes.Remove(newFeatureClassType);
                    if (exists)
                    {
                        //No need to do anything
                        newFeatureClassTypes.Remove(newFeatureClassType);
                    }
                }

                //All those left in the originalFeatureClassTypes need to get deleted
                if (originalFeatureClassTypes.Count != 0)
                {
                    //We have to remove some
                    for (int i = types.Count - 1; i >= 0 ; i--)
                    {
                        if (originalFeatureClassTypes.Contains(types[i].FeatureClassType))
                            types.RemoveAt(i);
                    }
                }

                if (newFeatureClassTypes.Count != 0)
                {
                    //We have to add some... remaining if any
                    foreach (FeatureClassType newType in newFeatureClassTypes)
                    {
                        // A definition not yet inserted has ID -1 here; OnInserted later sets the
                        // real ID on each type.
                        RuleFClassType type = new RuleFClassType(ID, newType);
                        types.Add(type);
                    }
                }
            }
        }

        [NotNull]
        internal RuleFClassTypes RuleFClassTypes
        {
            get { return types; }
        }

        /// <summary>
        /// Checks if the Rule applies to the specified FeatureClass
        /// </summary>
        /// <param name="fc">The feature class.</param>
        /// <returns>
        /// <c>true</c> if the rule applies to the specified feature class; otherwise <c>false</c>.
        /// </returns>
        public bool Applies([NotNull] FeatureClass fc)
        {
            if (fc == null)
                throw new ArgumentNullException("fc");

            // Follows the same rule as FeatureClassTypes: when no types are stored, the definition
            // applies to every feature class.
            if (types.Count == 0)
                return true;
            return types[fc.Type] != null;
        }

        /// <summary>
        /// Gets or sets the ID of the rule as it exists in the database.
        /// </summary>
        /// <value>The ID.</value>
        /// <exception cref="System.InvalidOperationException">ID can only be set before inserting the rule def in the database.</exception>
        public long ID
        {
            get { return GetValueType(sID, -1L); }
            set
            {
                // The ID can be set only while it is still null; once it has been assigned,
                // further sets throw.
                if (this[sID] != null)
                    throw new InvalidOperationException("ID can only be set before inserting the rule def in the database.");

                // A negative value stores null, which keeps the getter at -1.
                SetReadOnlyValue(sID, (value < 0 ? null : (object)value));
            }
        }

        /// <summary>
        /// Gets or sets the name of the this rule definition.
        /// </summary>
        /// <value>The name.</value>
        /// <exception cref="System.ArgumentNullException">Name must not be null or empty</exception>
        [NotNull]
        [AttributeValidationRule(RuleDef.sTableName, sName)]
        public string Name
        {
            get { return ((string)this[sName]) ?? string.Empty; }
            set
            {
                if (string.IsNullOrEmpty(value))
                    throw new ArgumentNullException("value");

                ISchemaInfo schema = connection.GetSchemaInfo();
                ITable tbRuleDef = schema.GetTable(sTableName);
                // The length is checked against the schema's column size, so an overlong name
                // throws here instead of failing in the database.
                if (tbRuleDef.GetAttribute(sName).Size < value.Length)
                    throw new ArgumentException("The length of the given rule base definition name exceeds the max length of " + tbRuleDef.GetAttribute(sName).Size + " characters.", "value");

                this[sName] = value;
            }
        }

        /// <summary>
        /// Gets or sets the 'trigger text' of this rule.
        /// </summary>
        /// <value>The SQL string or name of the assembly generating SQL to code executed for the rule</value>
        [CanBeNull]
        [AttributeValidationRule(sTableName, sTriggerText)]
        public string TriggerText
        {
            get { return (string)this[sTriggerText]; }
            // Line breaks are normalized before storing; see FixNewLineCharacters.
            set { this[sTriggerText] = FixNewLineCharacters(value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this rule is a row trigger.
        /// </summary>
        /// <value><c>true</c> if a row trigger; otherwise, <c>false</c>.</value>
        [AttributeValidationRule(sTableName, sIsRowTrigger)]
        public bool IsRowTrigger
        {
            get { return GetValueType(sIsRowTrigger, true); }
            set { this[sIsRowTrigger] = value; }
        }

        /// <summary>
        /// Gets or sets the name of the column that is used by FDO for rules.
        /// </summary>
        /// <value>The name of the column that is used by FDO for rules.</value>
        [CanBeNull]
        [AttributeValidationRule(sTableName, sExecColumn)]
        public string ExecuteColumn
        {
            get { return (string)this[sExecColumn]; }
            set { this[sExecColumn] = value; }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [CanBeNull]
        [AttributeValidationRule(sTableName, sDescription)]
        public string Description
        {
            get { return (string)this[sDescription]; }
            set
            {
                if (string.IsNullOrEmpty(value))
                    throw new ArgumentNullException("value");
                // An empty description is rejected, so a description can never be cleared through
                // this setter.
                this[sDescription] = FixNewLineCharacters(value);
            }
        }

        /// <summary>
        /// Gets or sets the assembly name of the client code to be executed.
        /// </summary>
        /// <value>The file name.</value>
        [CanBeNull]
        [AttributeValidationRule(sTableName, sAssembly)]
        public string Assembly
        {
            get { return (string)this[sAssembly]; }
            set { this[sAssembly] = value; }
        }

        /// <summary>
        /// Gets or sets the .NET class name to execute when this rule fires (client side only)
        /// </summary>
        /// <value>Name of class.</value>
        [CanBeNull]
        [AttributeValidationRule(sTableName, sClassName)]
        public string ClassName
        {
            get { return (string)this[sClassName]; }
            set { this[sClassName] = value; }
        }

        /// <summary>
        /// Determines if rule is client or server side
        /// </summary>
        /// <value><c>true</c> if rule is server side; otherwise <c>false</c>.</value>
        public bool IsServerRuleDef
        {
            // Server-side and client-side are told apart only by whether Assembly is empty;
            // ClientSide is exactly the opposite of this.
            get { return string.IsNullOrEmpty(Assembly); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this rule is a system rule or not.
        /// </summary>
        /// <value><c>true</c> if this rule is a system rule; otherwise, <c>false</c>.</value>
        [AttributeValidationRule(sTableName, sIsSystemRule)]
        public bool IsSystemRule
        {
            get { return GetValueType(sIsSystemRule, false); }
            set { this[sIsSystemRule] = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this rule is a default rule.
        /// </summary>
        /// <value><c>true</c> if this rule is a default rule; otherwise, <c>false</c>.</value>
        [AttributeValidationRule(sTableName, sIsDefaultRule)]
        public bool IsDefaultRule
        {
            // Stored as the character '1' or '0'. Any value other than '0' reads as true, and a
            // missing value reads as false.
            get { return (GetValueType(sIsDefaultRule, '0') != '0'); }
            set { this[sIsDefaultRule] = (value ? '1' : '0'); }
        }

        /// <summary>
        /// Gets or sets the default priority.
        /// </summary>
        /// <value>The default priority.</value>
        [AttributeValidationRule(sTableName, sDefaultPriority)]
        public int DefaultPriority
        {
            // A missing value reads as 0, even though the column default is 100.
            get { return GetValueType(sDefaultPriority, 0); }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value", value, "value must be 0 or bigger.");
                this[sDefaultPriority] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this rule executes before inserts.
        /// </summary>
        /// <value><c>true</c> if this rule executes before inserts; otherwise, <c>false</c>.</value>
        [AttributeValidationRule(sTableName, sBI)]
        public bool BeforeInsert
        {
            get { return GetValueType(sBI, false); }
            set { this[sBI] = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this rule executes before updates.
        /// </summary>
        /// <value><c>true</c> if this rule executes before updates; otherwise, <c>false</c>.</value>
        [AttributeValidationRule(sTableName, sBU)]
        public bool BeforeUpdate
        {
            get { return GetValueType(sBU, false); }
            set { this[sBU] = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this rule executes before deletes.
        /// </summary>
        /// <value><c>true</c> if this rule executes before deletes; otherwise, <c>false</c>.</value>
        [AttributeValidationRule(sTableName, sBD)]
        public bool BeforeDelete
        {
            get { return GetValueType(sBD, false); }
            set { this[sBD] = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this rule executes after inserts.
        /// </summary>
        /// <value><c>true</c> if this rule executes after inserts; otherwise, <c>false</c>.</value>
        [AttributeValidationRule(sTableName, sAI)]
        public bool AfterInsert
        {
            get { return GetValueType(sAI, false); }
            set { this[sAI] = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this rule executes after updates.
        /// </summary>
        /// <value><c>true</c> if this rule executes after updates; otherwise, <c>false</c>.</value>
        [AttributeValidationRule(sTableName, sAU)]
        public bool AfterUpdate
        {
            get { return GetValueType(sAU, false); }
            set { this[sAU] = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this rule executes after deletes.
        /// </summary>
        /// <value><c>true</c> if this rule executes after deletes; otherwise, <c>false</c>.</value>
        [AttributeValidationRule(sTableName, sAD)]
        public bool AfterDelete
        {
            get { return GetValueType(sAD, false); }
            set { this[sAD] = value; }
        }

        /// <summary>
        /// Gets or sets the trigger events of this rule def.
        /// </summary>
        public RuleTriggerEvent TriggerEvents
        {
            get
            {
                RuleTriggerEvent triggerEvent = RuleTriggerEvent.None;
                if (BeforeInsert)
                    triggerEvent |= RuleTriggerEvent.BeforeInsert;
                if (BeforeUpdate)
                    triggerEvent |= RuleTriggerEvent.BeforeUpdate;
                if (BeforeDelete)
                    triggerEvent |= RuleTriggerEvent.BeforeDelete;
                if (AfterInsert)
                    triggerEvent |= RuleTriggerEvent.AfterInsert;
                if (AfterUpdate)
                    triggerEvent |= RuleTriggerEvent.AfterUpdate;
                if (AfterDelete)
                    triggerEvent |= RuleTriggerEvent.AfterDelete;
                return triggerEvent;
            }
            set
            {
                // Each flag is overwritten, so any event missing from the value is switched off.
                BeforeInsert = ((value & RuleTriggerEvent.BeforeInsert) == RuleTriggerEvent.BeforeInsert);
                BeforeUpdate = ((value & RuleTriggerEvent.BeforeUpdate) == RuleTriggerEvent.BeforeUpdate);
                BeforeDelete = ((value & RuleTriggerEvent.BeforeDelete) == RuleTriggerEvent.BeforeDelete);
                AfterInsert = ((value & RuleTriggerEvent.AfterInsert) == RuleTriggerEvent.AfterInsert);
                AfterUpdate = ((value & RuleTriggerEvent.AfterUpdate) == RuleTriggerEvent.AfterUpdate);
                AfterDelete = ((value & RuleTriggerEvent.AfterDelete) == RuleTriggerEvent.AfterDelete);
            }
        }

        /// <summary>
        /// Gets the "client side rule" state of this instance.
        /// </summary>
        public bool ClientSide
        {
            get { return !string.IsNullOrEmpty(Assembly); }
        }

        /// <summary>
        /// Gets or sets the ID of the group this rule belongs to.
        /// </summary>
        [AttributeValidationRule(sTableName, sRuleGroupID)]
        public long GroupID
        {
            get { return GetValueType(sRuleGroupID, -1L); }
            // A negative group ID is stored as null, so HasGroup becomes false and the getter
            // returns -1.
            internal set { this[sRuleGroupID] = (value < 0 ? null : (object)value); }
        }

        /// <summary>
        /// Indicates if this instance has a group id.
        /// </summary>
        /// <value><c>true</c> if this instance has a group; otherwise, <c>false</c>.</value>
        public bool HasGroup
        {
            get { return this[sRuleGroupID] != null; }
        }

        #region RuleParam collections

        [NotNull]
        public RuleParams Parameters
        {
            get { return parameters; }
        }

        #endregion

        [Obsolete("Use IsModified instead.")]
        public bool Modified
        {
            get { return IsModified; }
            // The assignment is ignored; the modified state comes only from IsModified.
            set { ; }
        }

        /// <summary>
        /// Gets or sets the FDO rule version the rule definition is for.
        /// </summary>
        /// <value>The rule version.</value>
        [CanBeNull]
        [AttributeValidationRule(sTableName, sRuleVersion)]
        public VersionNumber Version
        {
            get
            {
                var tmpStr = (string)this[sRuleVersion];
                VersionNumber rulesVersion;
                // Text that cannot be parsed reads as null, the same as a missing version.
                if (string.IsNullOrEmpty(tmpStr) || !VersionNumber.TryParse(tmpStr, out rulesVersion))
                    return null;

                return rulesVersion;
            }
            set
            {
                if (null == value)
                    throw new ArgumentNullException("value");
                this[sRuleVersion] = value.ToString();
            }
        }
        #endregion

        #region MetaDataEntry Members
        /// <summary>
        /// Returns the rule definition's name.
        /// </summary>
        /// <returns>
        /// A string that represents the rule definition.
        /// </returns>
        [NotNull]
        public override string ToString()
        {
            return Name;
        }

        protected internal override void OnInserted()
        {
            // Child rows are written only after the definition has its database ID, and that ID is
            // copied into each one first.
            foreach (RuleParam prm in parameters)
            {
                prm.RuleDefID = ID;
                parameters.Insert(prm);
            }
            foreach (RuleFClassType fcType in types)
            {
                fcType.RuleDefId = ID;
                types.Insert(fcType);
            }
            base.OnInserted();
        }

        protected internal override void OnDeleting()
        {
            // Child rows are cleared after the base handling of the delete has run.
            base.OnDeleting();
            RuleFClassTypes.Clear();
            Parameters.Clear();
        }
        #endregion

        #region Private Methods

        [CanBeNull]
        internal static string FixNewLineCharacters([CanBeNull] string value)
        {
            // There is a strange behaviour where .net doesn't change from unicode to ascii the \n in a text box if
            // this is preceded by \r. The problem is that the db does this translation depending on the client machine byte ordering.
            // So we just remove all the "\r\n" or "\r" and "\n" and add just "\n". Since the "\r" will not be insert in the db the byte ordering won't matter.
            if (string.IsNullOrEmpty(value))
                return value;

            int firstNewLineChar = -1;
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '\r')
                {
                    // Scanning begins at the first '\r'. If a '\n' comes right before it, scanning
                    // starts one character earlier so the "\n\r" pair is handled as a single
                    // break.
                    if (i > 0 && value[i - 1] == '\n')
                        firstNewLineChar = i - 1;
                    else
                        firstNewLineChar = i;
                    break;
                }
            }

            // Text with no '\r' is returned unchanged and unallocated; only '\n' breaks are
            // already in the stored form.
            if (firstNewLineChar == -1)
                return value;

            StringBuilder sb = new StringBuilder(value.Length);
            sb.Append(value, 0, firstNewLineChar);
            for (int i = firstNewLineChar; i < value.Length; i++)
            {
                char ch = value[i];
                if (ch == '\r' || ch == '\n')
                {
                    // A '\r' and '\n' pair in either order turns into a single '\n', and any lone
                    // '\r' or '\n' also becomes '\n'. For example, "a\r\nb\rc" becomes "a\nb\nc".
                    if (i + 1 < value.Length && value[i + 1] == (ch == '\r' ? '\n' : '\r'))
                        i++;
                    sb.Append('\n');
                }
                else
                    sb.Append(ch);
            }

            return sb.ToString();
        }

        #endregion
    }
}
