/*
 * Models a database view in the update-XML structure tree as a feature class node that carries
 * only a name and a SQL definition. It hides the inherited model feature class, attributes,
 * indexes and data rows from XML, diffing and property grids. Parents are limited to topics or
 * feature classes. ValidateNode checks the type, the parent and the definition.
 * InitWithValidatingValues fills in a random name and a definition that the definition check
 * accepts.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Genuine;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Update.Xml.Properties;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    [Serializable]
    [DebuggerDisplay("View: Name={Name}, Type={Type}; Op={Operation,nq}")]
    public partial class FeatureClassViewNode : FeatureClassNode, IWithParent
    {
        public FeatureClassViewNode()
        { }

        protected FeatureClassViewNode([NotNull] System.Runtime.Serialization.SerializationInfo info,
                         System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// Name is left out of XML serialization here, while PrimaryKeyProperty marks it with the
        /// global unique object name constraint.
        /// </summary>
        [CanBeNull]
        [XmlIgnore]
        [PrimaryKeyProperty(UniqueConstraintType.GlobalUniqueObjectName)]
        public override string Name
        {
            [DebuggerStepThrough]
            get
            { return base.Name; }
            [DebuggerStepThrough]
            set { base.Name = value; }
        }

        [CanBeNull, global::System.Xml.Serialization.XmlElementAttribute("ViewDefinitionSql")]
        public string ViewDefinitionSql
        {
            [DebuggerStepThrough]
            get { return this.viewDefinitionSql; }
            [DebuggerHidden]
            set
            {
                // The same element-name constant is passed to ValidationResult in
                // ValidateViewDefinition, so change handling and validation errors name the
                // property the same way.
                ReplaceValue(ref this.viewDefinitionSql, value, VIEW_DEFINITION_SQL_ELEMENT_NAME);
            }
        }

        /// <summary>
        /// A view keeps none of these four members: each override only forwards to the base and
        /// adds XmlIgnore, DiffIgnore and Browsable(false).
        /// </summary>
        [XmlIgnore, DiffIgnore, Browsable(false)]
        public override string ModelFeatureClass
        {
            [DebuggerStepThrough]
            get { return base.ModelFeatureClass; }
            [DebuggerStepThrough]
            set { base.ModelFeatureClass = value; }
        }

        [XmlIgnore]
        [Browsable(false), DiffIgnore]
        public override ObservableCollection<TableAttributeNode> Attributes
        {
            [DebuggerStepThrough]
            get { return base.Attributes; }
            [DebuggerStepThrough]
            set { base.Attributes = value; }
        }

        [XmlIgnore, DiffIgnore, Browsable(false)]
        public override ObservableCollection<IndexNode> Indexes
        {
            [DebuggerStepThrough]
            get { return base.Indexes; }
            [DebuggerStepThrough]
            set { base.Indexes = value; }
        }

        [XmlIgnore, DiffIgnore, Browsable(false)]
        public override ObservableCollection<RowNode> DataRows
        {
            [DebuggerStepThrough]
            get { return base.DataRows; }
            [DebuggerStepThrough]
            set { base.DataRows = value; }
        }

        /// <summary>
        /// The hash depends only on Name, the same value CompareTo orders by; null and empty names
        /// both hash to 0.
        /// </summary>
        public override int GetHashCode()
        { return String.IsNullOrEmpty(Name) ? 0 : Name.GetHashCode(); }

        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();
            // Nodes marked for deletion keep their current name and definition.
            if (Operation == StructureOperation.Delete)
                return;

            // Example: if Next(1, 999999) returns 4711, the name is VIEW_4711; the upper bound is
            // exclusive, so the suffix runs from 1 to 999998.
            this.Name = "VIEW_" + randomGeneratorForDefaultValues.Next(1, 999999);
            // An empty definition becomes a minimal query. A definition without a leading "SELECT
            // " (any case) gets the prefix, so "x FROM t" becomes "SELECT x FROM t", which then
            // passes ValidateViewDefinition.
            if (String.IsNullOrEmpty(this.ViewDefinitionSql))
                this.ViewDefinitionSql = "SELECT 1 FROM dual";
            else if (!this.ViewDefinitionSql.StartsWith("SELECT ", StringComparison.OrdinalIgnoreCase))
                this.ViewDefinitionSql = "SELECT " + this.ViewDefinitionSql;
        }

        [DiffIgnore, XmlIgnore, Browsable(false)]
        public override IWithChildren Parent
        {
            [DebuggerStepThrough]
            get { return base.Parent; }
            // Null detaches the node, and any other parent type throws ArgumentException. A
            // FeatureClassViewNode parent is accepted because it is itself a FeatureClassNode.
            set
            {
                if (value == null || value is TopicNode || value is FeatureClassNode)
                { base.Parent = value; }
                else
                    throw new ArgumentException("Invalid parent type. Only Topic, Feature class or View instance is valid as a parent.",
                                                "value");
            }
        }

        /// <summary>
        /// Typed views of the one Parent: each getter returns null when the parent is of the other
        /// kind, and each setter goes through the checked setter above.
        /// </summary>
        TopicNode IWithParent<TopicNode>.Parent
        {
            [DebuggerStepThrough]
            get { return Parent as TopicNode; }
            [DebuggerStepThrough]
            set { Parent = value; }
        }

        FeatureClassNode IWithParent<FeatureClassNode>.Parent
        {
            [DebuggerStepThrough]
            get { return Parent as FeatureClassNode; }
            [DebuggerStepThrough]
            set { Parent = value; }
        }

        /// <summary>
        /// A null other returns -1, so this instance sorts before null. Names compare ordinally,
        /// ignoring case.
        /// </summary>
        public int CompareTo([CanBeNull] FeatureClassViewNode other)
        {
            if (other == null)
                return -1;
            return String.Compare(this.Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }

        #region Validation methods

        /// <summary>
        /// ValidateMultiple combines the three checks into one result.
        /// </summary>
        public override ValidationResult ValidateNode(object newDirectParent)
        {
            return ValidateMultiple(ValidateType(Type),
                                    ValidateParent(newDirectParent),
                                    ValidateViewDefinition());
        }

        private ValidationResult ValidateViewDefinition()
        {
            // Trimming first makes whitespace-only text count as missing and allows leading spaces
            // before SELECT. No space after SELECT is required here, unlike in
            // InitWithValidatingValues.
            var definitionWrapped = (this.ViewDefinitionSql ?? String.Empty).Trim();
            if (String.IsNullOrEmpty(definitionWrapped))
                return new
                    ValidationResult(ValidationError.ValueIsNull,
                                     oldValue: null,
                                     name: this.Name,
                                     propertyName: VIEW_DEFINITION_SQL_ELEMENT_NAME);
            if (!definitionWrapped.StartsWith("SELECT", StringComparison.OrdinalIgnoreCase))
                return new
                    ValidationResult(ValidationError.ViewHasToStartWithSelect,
                                     oldValue: null,
                                     name: this.Name,
                                     propertyName: VIEW_DEFINITION_SQL_ELEMENT_NAME);
            return ValidationResult.Empty;
        }

        #endregion
    }
}
