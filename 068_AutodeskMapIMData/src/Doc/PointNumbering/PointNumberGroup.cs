using System;
using System.Diagnostics;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Doc.PointNumbering;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Doc.PointNumbering
{
    /// <summary>
    /// A group of point numbers with the range its increments run in (TB_POINTNUMBER_GROUP).
    /// </summary>
    [DebuggerDisplay("ID = {ID}, Name = {Name}")]
    [Field(PointNumberGroup.ATTR_ID, typeof(long), HasIndex = true, IndexIsUnique = true, IsReadOnly = true)]
    [Field(PointNumberGroup.ATTR_NAME, typeof(string), HasIndex = true)]
    [Field(PointNumberGroup.ATTR_RANGE_MIN, typeof(long))]
    [Field(PointNumberGroup.ATTR_RANGE_MAX, typeof(long))]
    public class PointNumberGroup : MetaDataEntry
    {
        public const string ATTR_ID = "ID";
        public const string ATTR_NAME = "NAME";
        public const string ATTR_RANGE_MIN = "RANGE_MIN";
        public const string ATTR_RANGE_MAX = "RANGE_MAX";

        private readonly TBConnection connection;

        public PointNumberGroup([NotNull] TBConnection connection)
        {
            if (connection == null) throw new ArgumentNullException("connection");
            this.connection = connection;
        }

        [NotNull]
        public TBConnection TBConnection
        {
            get { return connection; }
        }

        public long ID
        {
            get { return GetValueType(ATTR_ID, -1L); }
        }

        [AttributeValidationRule(PointNumberGroupList.TABLE_NAME, ATTR_NAME)]
        public string Name
        {
            get { return GetObject<string>(ATTR_NAME); }
            set { this[ATTR_NAME] = value; }
        }

        /// <summary>The smallest increment of the group; null for the default.</summary>
        [AttributeValidationRule(PointNumberGroupList.TABLE_NAME, ATTR_RANGE_MIN)]
        public long? RangeMinimum
        {
            get { return GetNullable<long>(ATTR_RANGE_MIN); }
            set { this[ATTR_RANGE_MIN] = value; }
        }

        /// <summary>The largest increment of the group; null for the default.</summary>
        [AttributeValidationRule(PointNumberGroupList.TABLE_NAME, ATTR_RANGE_MAX)]
        public long? RangeMaximum
        {
            get { return GetNullable<long>(ATTR_RANGE_MAX); }
            set { this[ATTR_RANGE_MAX] = value; }
        }

        /// <summary>The text of a further column of the group's row, such as the prefix of a group (LMCHGROUP).</summary>
        public string GetGenericFieldValue([NotNull] string fieldName)
        {
            return GetObject<string>(fieldName);
        }

        /// <summary>Sets a further column of the group's row; <see cref="MetaDataEntry.Update"/> writes it.</summary>
        public void SetGenericFieldValue([NotNull] string fieldName, string value)
        {
            this[fieldName] = value;
        }

        /// <summary>
        /// The next increment for <paramref name="prefix"/>, counted in the database.
        /// </summary>
        public long? GetNextIncrementValue([NotNull] string prefix)
        {
            return Factory.GetInstance(connection).CreatePointNumberGroup(this).GetNextIncrementValue(prefix);
        }

        /// <summary>
        /// Makes sure the next increment for <paramref name="prefix"/> lies above <paramref name="value"/>.
        /// </summary>
        public void CheckAndUpdateNextIncrementValue([NotNull] string prefix, long value)
        {
            Factory.GetInstance(connection).CreatePointNumberGroup(this).CheckAndUpdateNextIncrementValue(prefix, value);
        }
    }

    /// <summary>
    /// The point number groups of a document.
    /// </summary>
    [DebuggerDisplay("Count = {Count}")]
    public class PointNumberGroupList : MetaDataList<PointNumberGroup>
    {
        public const string TABLE_NAME = "TB_POINTNUMBER_GROUP";
        public const string SEQUENCE_NAME = "TB_POINTNUMBER_GROUP_S";

        private readonly TBConnection connection;
        private readonly DBTable table;

        internal PointNumberGroupList([NotNull] TBConnection connection)
            : base(() => new PointNumberGroup(connection))
        {
            if (connection == null) throw new ArgumentNullException("connection");
            this.connection = connection;
            table = new DBTable(connection, TABLE_NAME);
        }

        public PointNumberGroup this[long id]
        {
            get
            {
                PointNumberGroup result;
                return TryGetWithIndex(PointNumberGroup.ATTR_ID, id, out result) ? result : null;
            }
        }

        /// <summary>
        /// The group that numbers the points of <paramref name="featureClass"/> (TB_POINTNUMBER_GROUP_DICT), or null when
        /// the class belongs to no group.
        /// </summary>
        public PointNumberGroup GetRelatedPointNumberGroup([NotNull] FeatureClass featureClass)
        {
            if (groupsToFeatureClasses == null)
                groupsToFeatureClasses = new PointNumberGroupToFeatureClassList(connection);
            PointNumberGroupToFeatureClass item = groupsToFeatureClasses.GetFeatureClassRelatedItem(featureClass);
            return item == null ? null : this[item.PointNumberGroupID];
        }

        private PointNumberGroupToFeatureClassList groupsToFeatureClasses;

        protected override Table Table
        {
            get { return table; }
        }

        protected override object GetPrimaryKeyValue(PointNumberGroup entry)
        {
            return connection.GetNextID(SEQUENCE_NAME);
        }
    }
}
