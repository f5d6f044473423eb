using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Common.API
{
    /// <summary>
    /// Marks a feature item property that returns the child item related to this item: the child
    /// table's foreign key field holds the value of this item's key field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ChildRelationAttribute : Attribute
    {
        public ChildRelationAttribute([NotNull] string childTableName, [NotNull] string childKeyFieldName,
                                      [NotNull] string parentKeyFieldName, RelationType relationType = RelationType.OneToN)
        {
            ChildTableName = childTableName;
            ChildKeyFieldName = childKeyFieldName;
            ParentKeyFieldName = parentKeyFieldName;
            RelationType = relationType;
        }

        [NotNull]
        public string ChildTableName { get; private set; }

        [NotNull]
        public string ChildKeyFieldName { get; private set; }

        [NotNull]
        public string ParentKeyFieldName { get; private set; }

        public RelationType RelationType { get; private set; }
    }

    /// <summary>
    /// Marks a feature item property that returns the parent item this item is related to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ParentRelationAttribute : Attribute
    {
        public ParentRelationAttribute([NotNull] string parentTableName, [NotNull] string parentKeyFieldName)
        {
            ParentTableName = parentTableName;
            ParentKeyFieldName = parentKeyFieldName;
        }

        /// <summary>Also names this item's foreign key field that holds the parent's key.</summary>
        public ParentRelationAttribute([NotNull] string parentTableName, [NotNull] string parentKeyFieldName,
                                       [NotNull] string childKeyFieldName)
            : this(parentTableName, parentKeyFieldName)
        {
            ChildKeyFieldName = childKeyFieldName;
        }

        [CanBeNull]
        public string ChildKeyFieldName { get; private set; }

        [NotNull]
        public string ParentTableName { get; private set; }

        [NotNull]
        public string ParentKeyFieldName { get; private set; }
    }
}
