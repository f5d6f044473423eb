using System;

using Autodesk.Map.IM.Update.Xml;

namespace Autodesk.Map.IM.ImportExport.Exceptions
{
    /// <summary>
    /// The exception that is thrown if the destination document does not have the relation defined from the XML import
    /// </summary>
    [Serializable()]
    public class NoRelationMatchException : DataImportDataException
    {
        /// <summary>
        /// Don't use directly - call <see cref="NoRelationMatchException(XmlRelation)"/> instead
        /// </summary>
        [Obsolete("Don't use directly - call NoRelationMatchException(XmlRelation) instead", true)]
        public NoRelationMatchException()
            : this(string.Empty, string.Empty, string.Empty, string.Empty) { }

        /// <summary>
        /// Constructs an instance of a <see cref="NoRelationMatchException"/>
        /// </summary>
        /// <param name="xmlRelation">The xml relation node</param>
        public NoRelationMatchException(XmlRelation xmlRelation)
            : this(xmlRelation.ParentTableName, xmlRelation.ParentColumnName, xmlRelation.ChildTableName, xmlRelation.ChildColumnName)
        { }

        /// <summary>
        /// Constructs an instance of a <see cref="NoRelationMatchException"/>
        /// </summary>
        /// <param name="parentTableName">Name of the parent table</param>
        /// <param name="parentAttributeName">Name of the parent attribute</param>
        /// <param name="childTableName">Name of the child table</param>
        /// <param name="childAttributeName">Name of the child attribute</param>
        public NoRelationMatchException(string parentTableName, string parentAttributeName, string childTableName, string childAttributeName)
        {
            // A null name becomes empty. The handler shows names only when all four are non-empty,
            // and otherwise uses a generic text. No message is passed to the base, so Message is
            // whatever the base constructor supplies.
            ParentTableName = parentTableName ?? string.Empty;
            ParentAttributeName = parentAttributeName ?? string.Empty;
            ChildTableName = childTableName ?? string.Empty;
            ChildAttributeName = childAttributeName ?? string.Empty;
        }

        /// <summary>
        /// Gets the name of the parent table
        /// </summary>
        public string ParentTableName { get; private set; }

        /// <summary>
        /// Gets the name of the parent attribute
        /// </summary>
        public string ParentAttributeName { get; private set; }

        /// <summary>
        /// Gets the name of the child table
        /// </summary>
        public string ChildTableName { get; private set; }

        /// <summary>
        /// Gets the name of the child attribute
        /// </summary>
        public string ChildAttributeName { get; private set; }
    }
}
