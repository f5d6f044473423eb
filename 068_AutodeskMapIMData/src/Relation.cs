using System;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;

using JetBrains.Annotations;
using System.Linq;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// One catalogue entry linking a child table column to a parent table column. The ID and the
    /// four table and column names are read-only once set, so a link can't be moved to other tables
    /// or columns; only the delete rule, split and merge modes and the active flag can change.
    /// </summary>
    [DebuggerDisplay("ID: {ID}, Parent: {ParentTableName}.{ParentColumnName}, Child: {ChildTableName}.{ChildColumnName}, Type: {RelationType}, SplitMode: {SplitMode}, MergeMode: {MergeMode}, Active: {Active}")]
    [Field(ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(ATTR_ACTIVE, typeof(bool))]
    [Field(ATTR_PARENT_TABLE_NAME, typeof(string), HasIndex = true, IndexIsUnique = false, IsReadOnly = true, IndexNormalizer = typeof(InvariantCultureUppercaseNormalizer))]
    [Field(ATTR_PARENT_COLUMN_NAME, typeof(string), IsReadOnly = true)]
    [Field(ATTR_CHILD_TABLE_NAME, typeof(string), HasIndex = true, IndexIsUnique = false, IsReadOnly = true, IndexNormalizer = typeof(InvariantCultureUppercaseNormalizer))]
    [Field(ATTR_CHILD_COLUMN_NAME, typeof(string), IsReadOnly = true)]
    [Field(ATTR_DELETE_CHILD, typeof(string))]
    [Field(ATTR_SPLIT_MODE, typeof(char?))]
    [Field(ATTR_MERGE_MODE, typeof(char?))]
    public class Relation : MetaDataEntry
    {
        /// <summary>
        /// These names are the stored attribute keys; the Field attributes, the Relations index
        /// lookups and the property getters all rely on them, so renaming one breaks all three.
        /// </summary>
        internal const string ATTR_ID = "ID";
        internal const string ATTR_ACTIVE = "ACTIVE";
        internal const string ATTR_PARENT_TABLE_NAME = "PARENT_TABLE_NAME";
        internal const string ATTR_PARENT_COLUMN_NAME = "PARENT_COLUMN_NAME";
        internal const string ATTR_CHILD_TABLE_NAME = "CHILD_TABLE_NAME";
        internal const string ATTR_CHILD_COLUMN_NAME = "CHILD_COLUMN_NAME";
        /// <summary>
        /// CREATE_CHILD has no Field attribute on this class, so nothing here stores or reads it.
        /// </summary>
        internal const string ATTR_CREATE_CHILD = "CREATE_CHILD";
        internal const string ATTR_DELETE_CHILD = "DELETE_CHILD";
        internal const string ATTR_SPLIT_MODE = "SPLIT_MODE";
        internal const string ATTR_MERGE_MODE = "MERGE_MODE";

        /// <exclude />
        [NotNull]
        private readonly TBConnection connection;

        /// <summary>
        /// Create a new instance of a relation.
        /// </summary>
        /// <param name="tbConnection">
        /// TB connection.
        /// </param>
        /// <param name="childTableName">
        /// The name of the child table || feature class.
        /// </param>
        /// <param name="childColumnName">
        /// The name of the child column in the child table.
        /// </param>
        /// <param name="parentTableName">
        /// The name of the parent table || domain.
        /// </param>
        /// <param name="relationType">
        /// The type of the relation.
        /// </param>
        public Relation([NotNull] TBConnection tbConnection, [NotNull] string childTableName, [NotNull] string childColumnName, [NotNull] string parentTableName, [NotNull] string relationType)
            : this (tbConnection, -1, childTableName, childColumnName, parentTableName, null, relationType, true)
        {
        }
        
        /// <summary>
        /// Create a new instance of a relation.
        /// </summary>
        /// <param name="tbConnection">
        /// TB connection.
        /// </param>
        /// <param name="childTableName">
        /// The name of the child table || feature class.
        /// </param>
        /// <param name="childColumnName">
        /// The name of the child column in the child table.
        /// </param>
        /// <param name="parentTableName">
        /// The name of the parent table || domain.
        /// </param>
        /// <param name="parentColumnName">
        /// The name of the parent column in the parent table. If null id will be used in case of a domain or fid in case of a fc.
        /// </param>
        /// <param name="relationType">
        /// The type of the relation.
        /// </param>
        public Relation([NotNull] TBConnection tbConnection, [NotNull] string childTableName, [NotNull] string childColumnName, [NotNull] string parentTableName, [NotNull] string parentColumnName, [NotNull] string relationType)
            : this(tbConnection, childTableName, childColumnName, parentTableName, parentColumnName, relationType, RelationSplitMode.None, RelationMergeMode.None)
        {
        }

        /// <summary>
        /// Create a new instance of a relation.
        /// </summary>
        /// <param name="tbConnection">
        /// TB connection.
        /// </param>
        /// <param name="childTableName">
        /// The name of the child table || feature class.
        /// </param>
        /// <param name="childColumnName">
        /// The name of the child column in the child table.
        /// </param>
        /// <param name="parentTableName">
        /// The name of the parent table || domain.
        /// </param>
        /// <param name="parentColumnName">
        /// The name of the parent column in the parent table. If null id will be used in case of a domain or fid in case of a fc.
        /// </param>
        /// <param name="relationType">
        /// The type of the relation.
        /// </param>
        /// <param name="splitMode">
        /// The split mode of the relation
        /// </param>
        /// <param name="mergeMode">
        /// The merge mode of the relation
        /// </param>
        public Relation([NotNull] TBConnection tbConnection, [NotNull] string childTableName, [NotNull] string childColumnName, [NotNull] string parentTableName, [NotNull] string parentColumnName, [NotNull] string relationType, RelationSplitMode splitMode, RelationMergeMode mergeMode)
            : this(tbConnection, -1, childTableName, childColumnName, parentTableName, parentColumnName, relationType, splitMode, mergeMode, true)
        {
        }
        
        /// <summary>
        /// Create a new instance of a relation.
        /// </summary>
        /// <param name="tbConnection">
        /// TB connection.
        /// </param>
        /// <param name="childTableName">
        /// The name of the child table || feature class.
        /// </param>
        /// <param name="childColumnName">
        /// The name of the child column in the child table.
        /// </param>
        /// <param name="parentTableName">
        /// The name of the parent table || domain.
        /// </param>
        /// <param name="parentColumnName">
        /// The name of the parent column in the parent table. If null id will be used in case of a domain or fid in case of a fc.
        /// </param>
        /// <param name="relationType">
        /// The type of the relation.
        /// </param>
        /// <param name="splitMode">
        /// The split mode of the relation
        /// </param>
        /// <param name="mergeMode">
        /// The merge mode of the relation
        /// </param>
        /// <param name="active">
        /// true if relation is active; false otherwise.
        /// </param>
        public Relation([NotNull] TBConnection tbConnection, [NotNull] string childTableName, [NotNull] string childColumnName, [NotNull] string parentTableName, [NotNull] string parentColumnName, [NotNull] string relationType, RelationSplitMode splitMode, RelationMergeMode mergeMode, bool active)
            : this(tbConnection, -1, childTableName, childColumnName, parentTableName, parentColumnName, relationType, splitMode, mergeMode, active)
        {
        }

        /// <summary>
        /// Create a new instance of a relation.
        /// </summary>
        /// <param name="tbConnection">
        /// TB connection.
        /// </param>
        /// <param name="id">
        /// The ID of the relation.
        /// </param>
        /// <param name="childTableName">
        /// The name of the child table || feature class.
        /// </param>
        /// <param name="childColumnName">
        /// The name of the child column in the child table.
        /// </param>
        /// <param name="parentTableName">
        /// The name of the parent table || domain.
        /// </param>
        /// <param name="parentColumnName">
        /// The name of the parent column in the parent table. If null id will be used in case of a domain or fid in case of a fc.
        /// </param>
        /// <param name="relationType">
        /// The type of the relation.
        /// </param>
        /// <param name="active">
        /// true if relation is active; false otherwise.
        /// </param>
        public Relation(
            [NotNull] TBConnection tbConnection,
            long id,
            [NotNull] string childTableName,
            [NotNull] string childColumnName,
            [NotNull] string parentTableName,
            [CanBeNull] string parentColumnName,
            [NotNull] string relationType,
            bool active)
            : this(tbConnection, id, childTableName, childColumnName, parentTableName, parentColumnName, relationType,
            RelationSplitMode.None, RelationMergeMode.None, active)
        {
        }

        /// <summary>
        /// Create a new instance of a relation.
        /// </summary>
        /// <param name="connection">
        /// TB connection.
        /// </param>
        /// <param name="id">
        /// The ID of the relation.
        /// </param>
        /// <param name="childTableName">
        /// The name of the child table || feature class.
        /// </param>
        /// <param name="childColumnName">
        /// The name of the child column in the child table.
        /// </param>
        /// <param name="parentTableName">
        /// The name of the parent table || domain.
        /// </param>
        /// <param name="parentColumnName">
        /// The name of the parent column in the parent table. If null id will be used in case of a domain or fid in case of a fc.
        /// </param>
        /// <param name="relationType">
        /// The type of the relation.
        /// </param>
        /// <param name="splitMode">
        /// The split mode of the relation
        /// </param>
        /// <param name="mergeMode">
        /// The merge mode of the relation
        /// </param>
        /// <param name="active">
        /// true if relation is active; false otherwise.
        /// </param>
        public Relation(
            [NotNull] TBConnection connection,
            long id,
            [NotNull] string childTableName,
            [NotNull] string childColumnName,
            [NotNull] string parentTableName,
            [CanBeNull] string parentColumnName,
            [NotNull] string relationType,
            RelationSplitMode splitMode,
            RelationMergeMode mergeMode,
            bool active)
        {
            // Each required name is rejected when empty as well as when null, and both cases throw
            // ArgumentNullException. A parent column name is the only name that may be left out.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            if (string.IsNullOrEmpty(childTableName))
            {
                throw new ArgumentNullException("childTableName");
            }
            if (string.IsNullOrEmpty(childColumnName))
            {
                throw new ArgumentNullException("childColumnName");
            }
            if (string.IsNullOrEmpty(parentTableName))
            {
                throw new ArgumentNullException("parentTableName");
            }
            if (string.IsNullOrEmpty(relationType))
            {
                throw new ArgumentNullException("relationType");
            }
            // Upper-casing comes before the check, which compares case-sensitively, so "d" is
            // accepted and stored as "D".
            relationType = relationType.ToUpperInvariant();
            if (!Data.RelationType.IsValidRelationType(relationType, false))
            {
                throw new ArgumentException(Properties.Resources.ExceptionTextInvalidRelationType, "relationType");
            }
            // Casting the mode to char in the message shows the offending letter, not its numeric
            // value.
            if (!splitMode.IsValid())
            {
                throw new ArgumentException(string.Format("The given relation split mode '{0}' is not valid.", (char)splitMode), "splitMode");
            }
            if (!mergeMode.IsValid())
            {
                throw new ArgumentException(string.Format("The given relation merge mode '{0}' is not valid.", (char)mergeMode), "mergeMode");
            }
            // The connection is assigned before the parent column default, which reads
            // FeatureClasses through it.
            this.connection = connection;
            // An ID of zero or below is stored as null, which marks a relation not yet saved; the
            // ID getter then reports -1.
            SetReadOnlyValue(ATTR_ID, id <= 0 ? null : (long?)id);
            // The parent table name must be set before the default column is chosen, because
            // ParentTableName reads it back from here.
            SetReadOnlyValue(ATTR_PARENT_TABLE_NAME, parentTableName);
            if (string.IsNullOrEmpty(parentColumnName))
            {
                // With no parent column given, a feature class parent defaults to "FID" and any
                // other parent to "ID".
                parentColumnName = connection.FeatureClasses.Contains(ParentTableName) ? "FID" : ATTR_ID;
            }
            SetReadOnlyValue(ATTR_PARENT_COLUMN_NAME, parentColumnName);
            SetReadOnlyValue(ATTR_CHILD_TABLE_NAME, childTableName);
            SetReadOnlyValue(ATTR_CHILD_COLUMN_NAME, childColumnName);
            this[ATTR_DELETE_CHILD] = relationType;
            // None is stored as a null column value, not as its character, so SPLIT_MODE and
            // MERGE_MODE stay empty unless a real mode is set.
            this[ATTR_SPLIT_MODE] = splitMode != RelationSplitMode.None ? (char?)splitMode : null;
            this[ATTR_MERGE_MODE] = mergeMode != RelationMergeMode.None ? (char?)mergeMode : null;
            this[ATTR_ACTIVE] = active;
        }

        /// <summary>
        /// Internal constructor for using relation from Relations List
        /// </summary>
        internal Relation(TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            this.connection = connection;
        }

        /// <summary>
        ///  The id of this relation.
        /// </summary>
        public long ID
        {
            get
            {
                // Returns -1 while the stored ID is null, that is, until the relation has been
                // inserted.
                return GetValueType(ATTR_ID, -1L);
            }
            // The setter is internal so that only the list can assign the ID, after the database
            // insert returns it.
            internal set
            {
                SetReadOnlyValue(ATTR_ID, value);
            }
        }

        /// <summary>
        /// A value indicating if the record is to be active (visible in the interface).
        /// </summary>
        [AttributeValidationRule("TB_RELATIONS", "ACTIVE")]
        public bool Active
        {
            get
            {
                return GetValueType(ATTR_ACTIVE, false);
            }
            set
            {
                this[ATTR_ACTIVE] = value;
            }
        }

        /// <summary>
        /// Gets the parent feature class.
        /// </summary>
        /// <value>
        /// The parent feature class; otherwise null.
        /// </value>
        [CanBeNull]
        public FeatureClass ParentFeatureClass
        {
            // Looked up by name on every access and not cached; returns null when the parent is a
            // domain or is unknown.
            get
            {
                return connection.FeatureClasses[ParentTableName];
            }
        }

        /// <summary>
        /// Gets the parent domain.
        /// </summary>
        /// <value>
        /// The parent domain; otherwise null.
        /// </value>
        [CanBeNull]
        public Domain ParentDomain
        {
            get
            {
                return connection.Domains[ParentTableName];
            }
        }

        /// <summary>
        /// Gets the name of the parent.
        /// </summary>
        /// <value>
        /// The name of the parent.
        /// </value>
        [NotNull]
        [AttributeValidationRule("TB_RELATIONS", "PARENT_TABLE_NAME")]
        public string ParentTableName
        {
            get
            {
                return GetObject<string>(ATTR_PARENT_TABLE_NAME);
            }
        }

        /// <summary>
        /// Gets the name of the parent column.
        /// </summary>
        /// <value>
        /// The name of the parent column.
        /// </value>
        [NotNull]
        [AttributeValidationRule("TB_RELATIONS", "PARENT_COLUMN_NAME")]
        public string ParentColumnName
        {
            get
            {
                return GetObject<string>(ATTR_PARENT_COLUMN_NAME);
            }
        }

        /// <summary>
        /// Gets the child feature class.
        /// </summary>
        /// <value>
        /// The child feature class; otherwise null.
        /// </value>
        [CanBeNull]
        public FeatureClass ChildFeatureClass
        {
            get
            {
                return connection.FeatureClasses[ChildTableName];
            }
        }

        /// <summary>
        /// Gets the name of the child table.
        /// </summary>
        /// <value>
        /// The name of the child table.
        /// </value>
        [NotNull]
        [AttributeValidationRule("TB_RELATIONS", "CHILD_TABLE_NAME")]
        public string ChildTableName
        {
            get
            {
                return GetObject<string>(ATTR_CHILD_TABLE_NAME);
            }
        }

        /// <summary>
        /// Gets the name of the child column.
        /// </summary>
        /// <value>
        /// The name of the child column.
        /// </value>
        [NotNull]
        [AttributeValidationRule("TB_RELATIONS", "CHILD_COLUMN_NAME")]
        public string ChildColumnName
        {
            get
            {
                return GetObject<string>(ATTR_CHILD_COLUMN_NAME);
            }
        }

        /// <summary>
        /// Gets or sets the type of the relation.
        /// </summary>
        /// <value>
        /// The type of the relation.
        /// </value>
        /// <exception cref="ArgumentNullException">
        /// A <see cref="ArgumentNullException"/> exception is thrown, if the given <paramref name="value"/> is <c>null</c>.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// A <see cref="ArgumentException"/> exception is thrown, if the given <paramref name="value"/> is a not valid relation type.
        /// </exception>
        [NotNull]
        [AttributeValidationRule("TB_RELATIONS", "DELETE_CHILD")]
        public string RelationType
        {
            get
            {
                // Values loaded from storage may be lower case, so they are upper-cased on read as
                // well as on write.
                string type = GetObject<string>(ATTR_DELETE_CHILD);
                return type.ToUpperInvariant();
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("value");
                }
                // The check is case-sensitive, so unlike the constructor this setter rejects a
                // lower-case type such as "d".
                if (!Data.RelationType.IsValidRelationType(value, false))
                {
                    throw new ArgumentException(Properties.Resources.ExceptionTextInvalidRelationType, "value");
                }
                this[ATTR_DELETE_CHILD] = value.ToUpperInvariant();
            }
        }

        /// <summary>
        /// Gets or sets the split mode of the relation.
        /// </summary>
        /// <value>
        /// The split mode.
        /// </value>
        /// <exception cref="ArgumentException">
        /// A <see cref="ArgumentException"/> exception is thrown, if the given <paramref name="value"/> is a not valid relation split mode.
        /// </exception>
        [AttributeValidationRule("TB_RELATIONS", "SPLIT_MODE")]
        public RelationSplitMode SplitMode
        {
            get
            {
                // A null column reads as the default char, which is taken to be the value of
                // RelationSplitMode.None; the letter is upper-cased so a lower-case stored value
                // maps to the enum member.
                char value = GetValueType(ATTR_SPLIT_MODE, default(char));
                return (RelationSplitMode)char.ToUpperInvariant(value);
            }
            set
            {
                if (!value.IsValid())
                {
                    throw new ArgumentException(string.Format("The given relation split mode '{0}' is not valid.", (char)value), "value");
                }
                this[ATTR_SPLIT_MODE] = value != RelationSplitMode.None ? (char?)value : null;
            }
        }

        /// <summary>
        /// Gets or sets the merge mode of the relation.
        /// </summary>
        /// <value>
        /// The merge mode.
        /// </value>
        /// <exception cref="ArgumentException">
        /// A <see cref="ArgumentException"/> exception is thrown, if the given <paramref name="value"/> is a not valid relation merge mode.
        /// </exception>
        [AttributeValidationRule("TB_RELATIONS", "MERGE_MODE")]
        public RelationMergeMode MergeMode
        {
            get
            {
                // Same rule as SplitMode: a null column reads as the default char, and the letter
                // is upper-cased before the cast.
                char value = GetValueType(ATTR_MERGE_MODE, default(char));
                return (RelationMergeMode)char.ToUpperInvariant(value);
            }
            set
            {
                if (!value.IsValid())
                {
                    throw new ArgumentException(string.Format("The given relation merge mode '{0}' is not valid.", (char)value), "value");
                }
                this[ATTR_MERGE_MODE] = value != RelationMergeMode.None ? (char?)value : null;
            }
        }

        /// <summary>
        /// Computed once and then cached, so feature classes added or removed later are not
        /// reflected here.
        /// </summary>
        private bool? relationBetweenFeatureClasses;

        /// <summary>
        /// Gets a value indicating whether the relation is between an feature class and its sub table.
        /// </summary>
        /// <value>
        ///   <c>true</c> if relation is between feature classes; otherwise, <c>false</c>.
        /// </value>
        public bool RelationBetweenFeatureClasses
        {
            get
            {
                if (relationBetweenFeatureClasses == null)
                {
                    // True only when both the parent table and the child table are feature
                    // classes.
                    this.relationBetweenFeatureClasses = connection.FeatureClasses.Contains(ParentTableName) &&
                       connection.FeatureClasses.Contains(ChildTableName);
                }

                return this.relationBetweenFeatureClasses.Value;
            }
        }

        /// <summary>
        /// Cached after the first read, like relationBetweenFeatureClasses.
        /// </summary>
        private bool? relationToDomain;

        /// <summary>
        /// Gets a value indicating whether the relation is between an feature class and an domain.
        /// </summary>
        /// <value>
        ///   <c>true</c> if relation is to a domain; otherwise, <c>false</c>.
        /// </value>
        public bool RelationToDomain
        {
            get
            {
                if (relationToDomain == null)
                {
                    // A feature class wins over a domain with the same name, so this is false
                    // whenever the parent name is a feature class.
                    this.relationToDomain = !connection.FeatureClasses.Contains(ParentTableName) &&
                       connection.Domains.Contains(ParentTableName);
                }

                return this.relationToDomain.Value;
            }
        }
    }
}
