using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Defines a database view.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("View: Name={Name}, Type={Type}; Op={Operation,nq}")]
    public partial class FeatureClassViewNode : FeatureClassNode, IWithParent, IWithParent<TopicNode>, IWithParent<FeatureClassNode>
    {
        private const string VIEW_DEFINITION_SQL_ELEMENT_NAME = "ViewDefinitionSql";
        private string viewDefinitionSql;

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureClassViewNode"/> class.
        /// </summary>
        public FeatureClassViewNode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureClassViewNode"/> specific to XML serialization/de-serialization.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        protected FeatureClassViewNode([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Gets or sets the name of the feature class. This <b>overrides</b> the name property from <see cref="FeatureClassNode"/> for
        /// insuring global uniqueness of object names for view.
        /// </summary>
        /// <value>The name, which has to be at least two characters long.</value>
        [CanBeNull]
        [XmlIgnore]
        [PrimaryKeyProperty(UniqueConstraintType.GlobalUniqueObjectName)]
        public override string Name
        {
            get
            {
                return base.Name;
            }

            set
            {
                base.Name = value;
            }
        }

        /// <summary>
        /// Gets or sets the view definition SELECT SQL.
        /// </summary>
        [CanBeNull]
        [XmlElement("ViewDefinitionSql")]
        public string ViewDefinitionSql
        {
            get
            {
                return viewDefinitionSql;
            }

            set
            {
                ReplaceValue(ref viewDefinitionSql, value, VIEW_DEFINITION_SQL_ELEMENT_NAME);
            }
        }

        #region Overrides

        /// <summary>
        /// Gets or sets the model feature class. This override is defined to hide the model feature class
        /// from XML serialization/de-serialization.
        /// </summary>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]        
        public override string ModelFeatureClass
        {
            get
            {
                return base.ModelFeatureClass;
            }

            set
            {
                base.ModelFeatureClass = value;
            }
        }

        /// <summary>
        /// Gets or sets the attributes for this feature class. This override is defined to hide the attributes
        /// from XML serialization/de-serialization.
        /// </summary>        
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        public override System.Collections.ObjectModel.ObservableCollection<TableAttributeNode> Attributes
        {
            get
            {
                return base.Attributes;
            }

            set
            {
                base.Attributes = value;
            }
        }

        /// <summary>
        /// Gets or sets the indices for this feature class. This override is defined to hide the indices from XML
        /// serialization/de-serialization.
        /// </summary>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]   
        public override System.Collections.ObjectModel.ObservableCollection<IndexNode> Indexes
        {
            get
            {
                return base.Indexes;
            }

            set
            {
                base.Indexes = value;
            }
        }

        /// <summary>
        /// Gets or sets the data rows.
        /// </summary>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        public override System.Collections.ObjectModel.ObservableCollection<RowNode> DataRows
        {
            get
            {
                return base.DataRows;
            }

            set
            {
                base.DataRows = value;
            }
        }

        /// <summary>        
        /// Overrides the <see cref="object.GetHashCode"/> method.
        /// </summary>
        public override int GetHashCode()
        {
            // Nodes without a name all hash to 0, and named nodes hash by the case-sensitive
            // string hash.
            if (string.IsNullOrEmpty(Name))
            {
                return 0;
            }

            return Name.GetHashCode();
        }

        /// <summary>
        /// Initializes explicit class properties of objects for XML serialization/de-serialization with valid values, 
        /// this is used for class members/properties that are <b>required to have a value</b> for de-serialization after
        /// loading from an XML file. This value is used when a value is not specified in the XML file.
        /// See also <see cref="Autodesk.Map.IM.Exception.ValidationError"/>
        /// </summary>
        public override void InitWithValidatingValues()
        {
            base.InitWithValidatingValues();

            // cancel, when the node should be deleted: delete operation does as least require the name only
            if (Operation == StructureOperation.Delete)
            {
                return;
            }

            // The name is always replaced here, even when the XML supplied one, so any loaded name
            // is overwritten with a value from 1 to 999999, for example VIEW_42.
            Name = "VIEW_" + randomGeneratorForDefaultValues.Next(1, 999999);

            // An empty or null definition is filled with a placeholder query so the node passes
            // the SELECT check in ValidateViewDefinition.
            if (string.IsNullOrEmpty(ViewDefinitionSql))
            {
                ViewDefinitionSql = "SELECT 1 FROM dual";
            }
            else if (!ViewDefinitionSql.Trim().StartsWith("SELECT", StringComparison.OrdinalIgnoreCase))
            {
                // A definition that does not start with "SELECT" (ignoring surrounding whitespace)
                // gets it prefixed, so "a FROM b" becomes "SELECT a FROM b"; a definition that
                // starts with "select(" or has leading whitespace is left as it is.
                ViewDefinitionSql = "SELECT " + ViewDefinitionSql;
            }
        }

        /// <summary>
        /// Gets or sets the parent view collection.
        /// </summary>
        [XmlIgnore]
        [DiffIgnore]
        [Browsable(false)]
        public override IWithChildren Parent
        {
            get
            {
                return base.Parent;
            }

            set
            {
                // Only topics and feature classes, or null to detach, are accepted as parents; a
                // view passes because it is itself a FeatureClassNode.
                if (value == null || value is TopicNode || value is FeatureClassNode)
                {
                    base.Parent = value;
                }
                else
                {
                    throw new ArgumentException(
                        "Invalid parent type. Only Topic, Feature class or View instance is valid as a parent.",
                        "value");
                }
            }
        }

        TopicNode IWithParent<TopicNode>.Parent
        {
            get
            {
                return Parent as TopicNode;
            }

            set
            {
                Parent = value;
            }
        }

        FeatureClassNode IWithParent<FeatureClassNode>.Parent
        {
            get
            {
                return Parent as FeatureClassNode;
            }

            set
            {
                Parent = value;
            }
        }

        /// <summary>
        /// Returns a sort order integer value that resides between -1 and 1.
        /// </summary>
        /// <param name="other">Another object for which to get a comparison.</param>
        public int CompareTo([CanBeNull] FeatureClassViewNode other)
        {
            if (other == null)
            {
                return -1;
            }

            // The name comparison ignores case, so "V_A" and "v_a" sort as equal although their
            // hashes differ.
            return string.Compare(Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Validates this node and it's children. Indicates how a particular structure node should be validated.
        /// Check node status conditions like editable or forbidden (this also checks the <see cref="StructureNode.ValidationStatus"/>
        /// status), then checks if the given <paramref name="newDirectParent" /> can store this node. After these
        /// checks pass, properties should be validated too and the validation status should be stored inside
        /// the <see cref="StructureNode.ValidationStatus" /> property.
        /// </summary>
        /// <param name="newDirectParent">The parent node.</param>
        /// <returns>
        /// A string containing information about failed validations or string.Empty.
        /// </returns>
        public override ValidationResult ValidateNode(object newDirectParent)
        {
            // All three checks always run, and their results are combined rather than stopping at
            // the first failure.
            return ValidateMultiple(new[] { ValidateType(Type), ValidateParent(newDirectParent), ValidateViewDefinition() });
        }

        #endregion Overrides

        #region Validation

        private ValidationResult ValidateViewDefinition()
        {
            // Null is treated as empty and surrounding whitespace is ignored, so a definition of
            // only spaces reports ValueIsNull.
            var sql = (ViewDefinitionSql ?? string.Empty).Trim();

            if (string.IsNullOrEmpty(sql))
            {
                return new ValidationResult(ValidationError.ValueIsNull, null, Name, VIEW_DEFINITION_SQL_ELEMENT_NAME);
            }

            // Like the default filling, this check needs no space after SELECT, so "SELECT*"
            // passes here.
            if (!sql.StartsWith("SELECT", StringComparison.OrdinalIgnoreCase))
            {
                return new ValidationResult(ValidationError.ViewHasToStartWithSelect, null, Name, VIEW_DEFINITION_SQL_ELEMENT_NAME);
            }

            return ValidationResult.Empty;
        }

        #endregion Validation
    }
}
