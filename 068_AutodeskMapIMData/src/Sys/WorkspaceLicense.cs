using System;
using System.Diagnostics;

using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Sys
{
    /// <summary>
    /// Represents a workspace library license usage record.
    /// </summary>
    [DebuggerDisplay("ID = {ID}")]
    [Field(WorkspaceLicense.ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(WorkspaceLicense.ATTR_ACTIVE, typeof(bool))]
    [Field(WorkspaceLicense.ATTR_LICENSE_KEY, typeof(string))]
    [Field(WorkspaceLicense.ATTR_WORKSPACE_ID, typeof(string))]
    public class WorkspaceLicense : MetaDataEntry, IEquatable<WorkspaceLicense>
    {
        /// <summary>
        /// ID is a long here, while WorkspaceId below is kept as a string, not a Guid.
        /// </summary>
        public const string ATTR_ID = "ID";
        public const string ATTR_LICENSE_KEY = "LICENSE_KEY";
        public const string ATTR_ACTIVE = "ACTIVE";
        public const string ATTR_WORKSPACE_ID = "WORKSPACE_ID";

        public WorkspaceLicense()
        {
        }

        /// <summary>
        /// Two records with stored IDs are equal when the IDs match; if either has no ID, only the
        /// same instance is equal.
        /// </summary>
        public bool Equals(WorkspaceLicense other)
        {
            if (other == null)
            {
                return false;
            }

            long? id = GetNullable<long>(ATTR_ID);
            long? otherId = other.GetNullable<long>(ATTR_ID);

            if (id != null && otherId != null)
            {
                return id.Value == otherId.Value;
            }

            return ReferenceEquals(this, other);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as WorkspaceLicense);
        }

        public override int GetHashCode()
        {
            // An instance with no stored ID hashes as -1, the default of ID; that is consistent
            // with Equals, which then falls back to identity.
            return ID.GetHashCode();
        }

        public long ID
        {
            // -1 marks a record whose ID is not set.
            get { return GetValueType<long>(ATTR_ID, -1); }
        }

        /// <summary>
        /// The license key value for this instance.
        /// </summary>
        [AttributeValidationRule(WorkspaceLicenses.TABLE_NAME, ATTR_LICENSE_KEY)]
        public string Key
        {
            // Reference type with no default; null when the column is unset.
            get { return GetObject<string>(ATTR_LICENSE_KEY); }
            set { this[ATTR_LICENSE_KEY] = value; }
        }

        /// <summary>
        /// Signifies whether this instance is active or inactive.
        /// </summary>
        [AttributeValidationRule(WorkspaceLicenses.TABLE_NAME, ATTR_ACTIVE)]
        public bool Active
        {
            get { return GetValueType<bool>(ATTR_ACTIVE, false); }
            set { this[ATTR_ACTIVE] = value; }
        }

        /// <summary>
        /// The workspace id for this instance.
        /// </summary>
        [AttributeValidationRule(WorkspaceLicenses.TABLE_NAME, ATTR_WORKSPACE_ID)]
        public string WorkspaceId
        {
            get { return GetObject<string>(ATTR_WORKSPACE_ID); }
            set { this[ATTR_WORKSPACE_ID] = value; }
        }
    }

    /// <summary>
    /// List container for <see cref="WorkspaceLicense"/> instances
    /// </summary>
    public class WorkspaceLicenses : MetaDataList<WorkspaceLicense>
    {
        public const string TABLE_NAME = "TB_WORKSPACE_LICENSE";

        private readonly DBTable table;

        /// <summary>
        /// Constructs a new table with the default table name
        /// </summary>
        /// <param name="connection">The connection this object will operate on.</param>
        public WorkspaceLicenses([NotNull] Provider.Connection connection) : base(() => new WorkspaceLicense())
        {
            // Checked before the table is created, since the table is made eagerly here and not on
            // first use.
            if (connection == null)
                throw new ArgumentNullException("connection");

            // instantiate table
            table = new DBTable(connection, TABLE_NAME);
        }

        /// <summary>
        /// The table representing this collection.
        /// </summary>
        [NotNull]
        protected override Data.Table Table
        {
            get { return table; }
        }
    }
}
