/*
 * Represents one stored data check row and runs it. The SQL statement is evaluated by the provider
 * object that Factory creates for the connection, which yields FIDs. Those FIDs are mapped to
 * feature classes through TB_UFID and turned into results, some with loaded features. Parent and
 * child lookups scan connection.DataChecks, so the tree is read from whatever that list holds at
 * call time. A static pattern splits REPEAT FOR statements into their data and check parts.
 * Equality and hashing go by ID, and checks with a negative ID equal only themselves.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// A data check of a document (TB_DATACHECK): an SQL statement that selects the FIDs of the
    /// features that break a rule. Checks form a tree through their parent check.
    /// <para>
    /// A statement of the form <c>REPEAT FOR &lt;data statement&gt; CHECK &lt;check statement&gt;</c>
    /// runs the check statement once for each row of the data statement, with <c>$COLUMN</c> in
    /// the check statement replaced by that row's value of COLUMN.
    /// </para>
    /// </summary>
    [DebuggerDisplay("ID = {ID}, Name = {Name}")]
    [Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_NAME, typeof(string))]
    [Field(ATTR_CAPTION, typeof(string))]
    [Field(ATTR_DESCRIPTION, typeof(string))]
    [Field(ATTR_MODULE_NAME, typeof(string), HasIndex = true)]
    [Field(ATTR_PARENT_ID, typeof(long), HasIndex = true)]
    [Field(ATTR_SQL_STATEMENT, typeof(string))]
    [Field(ATTR_ACTIVE, typeof(bool), DefaultValue = true)]
    [Field(ATTR_WITHOUT_RLS, typeof(bool), DefaultValue = false)]
    [Field(ATTR_SELECTED_ON_TRIGGERED, typeof(bool), DefaultValue = false)]
    public class DataCheck : MetaDataEntry, IEquatable<DataCheck>
    {
        /// <summary>
        /// Column names shared by the Field attributes on the class and by the property accessors
        /// below; a property and its attribute must use the same constant.
        /// </summary>
        public const string ATTR_ID = "ID";
        public const string ATTR_NAME = "NAME";
        public const string ATTR_CAPTION = "CAPTION";
        public const string ATTR_DESCRIPTION = "DESCRIPTION";
        public const string ATTR_MODULE_NAME = "MODULE_NAME";
        public const string ATTR_PARENT_ID = "PARENT_ID";
        public const string ATTR_SQL_STATEMENT = "SQL_STATEMENT";
        public const string ATTR_ACTIVE = "ACTIVE";
        public const string ATTR_WITHOUT_RLS = "WITHOUT_RLS";
        public const string ATTR_SELECTED_ON_TRIGGERED = "SELECTED_ON_TRIGGERED";

        /// <summary>
        /// The lazy groups make data end at the first CHECK that has whitespace on both sides:
        /// "REPEAT FOR SELECT A FROM T CHECK SELECT FID FROM X WHERE Y = $A" gives data "SELECT A
        /// FROM T" and check "SELECT FID FROM X WHERE Y = $A". Singleline lets both parts span
        /// lines, IgnoreCase accepts lower-case keywords, and trailing whitespace is left out of
        /// check.
        /// </summary>
        private static readonly Regex RepeatForStructure = new Regex(@"^\s*REPEAT\s+FOR\s+(?<data>.+?)\s+CHECK\s+(?<check>.+?)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// Used for the parent and child lookups and to create the provider's data check object;
        /// the constructor rejects null.
        /// </summary>
        private readonly TBConnection connection;

        /// <summary>
        /// Both constructors pass through here, so every check has a connection.
        /// </summary>
        public DataCheck([NotNull] TBConnection connection)
        {
            if (connection == null) throw new ArgumentNullException("connection");
            this.connection = connection;
        }

        /// <summary>
        /// A check read from a data check file (092's admin page): its ID is the file's, and a parent ID
        /// below 0 marks a root check.
        /// </summary>
        public DataCheck([NotNull] TBConnection connection, long id, string name, string description, string dataCheckSqlStatement,
            long parentDataCheckID, bool withoutRLS, string moduleName, bool active) : this(connection)
        {
            Name = name;
            // ID has no setter, so the file's ID is written through the read-only path.
            SetReadOnlyValue(ATTR_ID, id);
            Description = description;
            DataCheckSqlStatement = dataCheckSqlStatement;
            // Any negative parent ID, such as -1, becomes null, so the check counts as a root.
            ParentDataCheckID = parentDataCheckID < 0 ? (long?)null : parentDataCheckID;
            WithoutRLS = withoutRLS;
            ModuleName = moduleName;
            Active = active;
        }

        public long ID
        {
            // Reads -1 until the row has an ID; Equals treats negative IDs as unset.
            get { return GetValueType(ATTR_ID, -1L); }
        }

        [AttributeValidationRule(DataChecks.TABLE_NAME, ATTR_NAME)]
        public string Name
        {
            get { return GetObject<string>(ATTR_NAME); }
            set { this[ATTR_NAME] = value; }
        }

        [AttributeValidationRule(DataChecks.TABLE_NAME, ATTR_CAPTION)]
        public string Caption
        {
            get { return GetObject<string>(ATTR_CAPTION); }
            set { this[ATTR_CAPTION] = value; }
        }

        [AttributeValidationRule(DataChecks.TABLE_NAME, ATTR_DESCRIPTION)]
        public string Description
        {
            get { return GetObject<string>(ATTR_DESCRIPTION); }
            set { this[ATTR_DESCRIPTION] = value; }
        }

        [AttributeValidationRule(DataChecks.TABLE_NAME, ATTR_MODULE_NAME)]
        public string ModuleName
        {
            get { return GetObject<string>(ATTR_MODULE_NAME); }
            set { this[ATTR_MODULE_NAME] = value; }
        }

        /// <summary>The ID of the parent check; null for a root check.</summary>
        [AttributeValidationRule(DataChecks.TABLE_NAME, ATTR_PARENT_ID)]
        public long? ParentDataCheckID
        {
            get { return GetNullable<long>(ATTR_PARENT_ID); }
            set { this[ATTR_PARENT_ID] = value; }
        }

        [AttributeValidationRule(DataChecks.TABLE_NAME, ATTR_SQL_STATEMENT)]
        public string DataCheckSqlStatement
        {
            get { return GetObject<string>(ATTR_SQL_STATEMENT); }
            set { this[ATTR_SQL_STATEMENT] = value; }
        }

        public bool Active
        {
            // An unset column reads as true, matching the Field attribute's default.
            get { return GetValueType(ATTR_ACTIVE, true); }
            set { this[ATTR_ACTIVE] = value; }
        }

        /// <summary>The statement runs without row level security.</summary>
        public bool WithoutRLS
        {
            get { return GetValueType(ATTR_WITHOUT_RLS, false); }
            set { this[ATTR_WITHOUT_RLS] = value; }
        }

        /// <summary>The check is selected when checks are triggered.</summary>
        public bool SelectedOnTriggered
        {
            get { return GetValueType(ATTR_SELECTED_ON_TRIGGERED, false); }
            set { this[ATTR_SELECTED_ON_TRIGGERED] = value; }
        }

        public bool HasParentDataCheck
        {
            get { return ParentDataCheckID.HasValue; }
        }

        [CanBeNull]
        public DataCheck ParentDataCheck
        {
            // Resolved through the connection's list on each read; the result is whatever that
            // indexer returns for the ID.
            get { return ParentDataCheckID.HasValue ? connection.DataChecks[ParentDataCheckID.Value] : null; }
        }

        /// <summary>The active child checks.</summary>
        [NotNull]
        public IList<DataCheck> ChildDataChecks
        {
            get { return GetChildDataChecks(false); }
        }

        /// <summary>The active child checks and all theirs, depth first.</summary>
        [NotNull]
        public IList<DataCheck> AllChildDataChecks
        {
            get { return GetAllChildDataChecks(false); }
        }

        [NotNull]
        public IList<DataCheck> GetChildDataChecks(bool includeInactiveChecks)
        {
            // Scans every check of the connection on each call, so the cost grows with the number
            // of checks; a check whose ParentDataCheckID is null never matches.
            return connection.DataChecks.Where(c => c.ParentDataCheckID == ID && (includeInactiveChecks || c.Active)).ToList();
        }

        [NotNull]
        public IList<DataCheck> GetAllChildDataChecks(bool includeInactiveChecks)
        {
            // Builds a depth-first order with each parent before its children: for a root R with
            // children A (which has A1) and B, the result is A, A1, B. The parent links must not
            // form a cycle, or the recursion never ends.
            var result = new List<DataCheck>();
            foreach (DataCheck child in GetChildDataChecks(includeInactiveChecks))
            {
                result.Add(child);
                result.AddRange(child.GetAllChildDataChecks(includeInactiveChecks));
            }
            return result;
        }

        /// <summary>
        /// Splits a <c>REPEAT FOR ... CHECK ...</c> statement into its check and data statements.
        /// </summary>
        public static bool IsRepeatForStructure([CanBeNull] string statement, out string checkStatement, out string dataStatement)
        {
            // A null statement yields Match.Empty, whose Success is false, so the method returns
            // false with both outputs null instead of throwing.
            Match match = statement == null ? Match.Empty : RepeatForStructure.Match(statement);
            if (!match.Success)
            {
                checkStatement = null;
                dataStatement = null;
                return false;
            }
            checkStatement = match.Groups["check"].Value;
            dataStatement = match.Groups["data"].Value;
            return true;
        }

        /// <summary>
        /// Runs the statement only to see that the database accepts it.
        /// </summary>
        /// <exception cref="DataCheckFailedException">The database rejects the statement.</exception>
        public void CheckSyntax(bool throwException)
        {
            try
            {
                Factory.GetInstance(connection).CreateDataCheck(connection, this).EvaluateDataCheckStatement(DataCheckSqlStatement, true);
            }
            catch (System.Exception ex)
            {
                // With throwException false, every exception is dropped and the method returns
                // normally, whether or not the statement was accepted; with true, it is wrapped
                // together with the check's name.
                if (throwException)
                    throw new DataCheckFailedException(Name, ex);
            }
        }

        /// <summary>
        /// Runs the check. The first <paramref name="maxLoadedFeatures"/> features found are loaded
        /// (complete results); the others are reported by FID and feature class (limited results).
        /// </summary>
        [NotNull]
        public IList<DataCheckResult> Execute(int maxLoadedFeatures)
        {
            ICollection<long> fids;
            try
            {
                // The provider object evaluates the statement and returns the FIDs it selected;
                // any failure, including one while creating that object, surfaces as
                // DataCheckFailedException carrying the check's name.
                fids = Factory.GetInstance(connection).CreateDataCheck(connection, this).EvaluateDataCheckStatement(DataCheckSqlStatement, false);
            }
            catch (System.Exception ex)
            {
                throw new DataCheckFailedException(Name, ex);
            }

            var result = new List<DataCheckResult>();
            // No FIDs means an empty list and no TB_UFID query.
            if (fids.Count == 0)
                return result;

            // The label given to every result: the caption, else the name, else the empty string.
            string userString = Caption ?? Name ?? string.Empty;
            var ufid = new QTable("TB_UFID");
            var fidField = new QField(ufid, "FID");
            var classField = new QField(ufid, "F_CLASS_ID");
            var classByFid = new Dictionary<long, long>();
            // Duplicate FIDs are removed before the IN condition is built. Split turns that
            // condition into one or more conditions, each run as its own query, and all rows go
            // into one FID-to-class map.
            foreach (Condition condition in fidField.In(fids.Distinct().Cast<object>().ToList()).Split(connection))
            {
                foreach (Record record in new Query().Select(fidField, classField).From(ufid).Where(condition).Execute(connection))
                    classByFid[record.GetInt64(0).Value] = record.GetInt64(1).Value;
            }

            // Iterates the original collection, not the distinct set, so a FID returned twice
            // yields two results, in the evaluator's order.
            foreach (long fid in fids)
            {
                long classId;
                FeatureClass featureClass;
                // FIDs with no TB_UFID row, or whose class ID the connection's FeatureClasses maps
                // to null, are skipped and get no result.
                if (!classByFid.TryGetValue(fid, out classId) || (featureClass = connection.FeatureClasses[classId]) == null)
                    continue;
                // The limit counts results, not loaded features. With maxLoadedFeatures 2 and five
                // FIDs, GetFeature is tried only for the first two results, and a FID whose
                // feature comes back null still uses up a slot. A limit of zero or below loads
                // none.
                Feature feature = result.Count < maxLoadedFeatures ? featureClass.GetFeature(fid) : null;
                // A feature that could not be loaded falls back to the FID-and-class form, so
                // every mapped FID gets a result.
                result.Add(feature != null ? new DataCheckResult(feature, userString) : new DataCheckResult(fid, featureClass, userString));
            }
            return result;
        }

        public bool Equals(DataCheck other)
        {
            // Two distinct instances are equal only when they share an ID of 0 or more; a check at
            // the default -1 equals only itself.
            return other != null && (ReferenceEquals(this, other) || (ID >= 0 && ID == other.ID));
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DataCheck);
        }

        public override int GetHashCode()
        {
            // Hashes the ID alone, which stays consistent with Equals: equal checks share an ID,
            // and an instance compared with itself shares its own hash.
            return ID.GetHashCode();
        }
    }
}
