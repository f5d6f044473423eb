using System;
using System.Collections;
using System.Text;
using OSGeo.FDO;
using OSGeo.FDO.Schema;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// This class holds a FDO Property Definition. Provides UI specifics informations.
    /// </summary>
    internal class PropertyDefinitionHolder : IExtensionDescriptor, IPropertyDefinitionInfo
    {
        #region Members

        /// <summary>
        /// index is read and written only through UIIndex; nothing in this class assigns it.
        /// </summary>
        int index;
        EvaluatedType evaluatedType;
        /// <summary>
        /// expression starts as "", so properties built from an FDO definition are never
        /// calculations. Only the second constructor assigns it.
        /// </summary>
        string expression = "", name, description;
        FeatureDataType dataType;
        string qualifiedClassName;
        string sourceName;
        /// <summary>
        /// dependecies stays null until the internal setter is used; HasDependecies treats null
        /// like an empty list.
        /// </summary>
        ArrayList dependecies;
        /// <summary>
        /// geometryType keeps its default value unless the property is geometric and casts to
        /// GeometricPropertyDefinition.
        /// </summary>
        FeatureGeometryType geometryType;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="propertyDef">Holds the FDO property definition.</param>
        /// <param name="parentClass">Holds the parent class.</param>
        public PropertyDefinitionHolder(PropertyDefinition propertyDef, ExtendedFdoClass parentClass)
        {
            name = propertyDef.Name;
            description = propertyDef.Description;
            // The parent class's FDO class name wins over the property's own Parent. The Parent
            // element is consulted only when no FDO class is supplied, and a property with no
            // parent gets "".
            if (parentClass != null && parentClass.FdoClass != null)
            {
                qualifiedClassName = parentClass.FdoClass.QualifiedName;
            }
            else
            {
                // The parent element is disposed as soon as its qualified name is read; only the
                // string outlives this block.
                using (SchemaElement parent = propertyDef.Parent)
                {
                    if (parent != null)
                        qualifiedClassName = parent.QualifiedName;
                    else
                        qualifiedClassName = "";
                }
                
            }
            // Without a parent class the source name is "", which also skips the bracketed form
            // below.
            sourceName = parentClass != null ? parentClass.SourceName : "";
            
            string extendedClassId = parentClass != null ? parentClass.ExtendedClassId : null;
            // Both parts must be non-empty for the bracketed form. Example: source "Parcels" and
            // extended class id "Zoning" give "[Parcels]:[Zoning]".
            if (!string.IsNullOrEmpty(extendedClassId))
            {
                // if not empty and not existent  create in format [sourceprovider]:[classname]
                if (sourceName.Length > 0)
                {
                    sourceName = "[" + sourceName + "]:[" + extendedClassId  + "]";
                }
            }
                 
            
            // Only data properties carry an FDO DataType. All other properties pass DataType_BLOB
            // to the conversion, together with their PropertyType.
            DataPropertyDefinition def = propertyDef as DataPropertyDefinition;
            dataType = UtilsFdoCapabilities.ConvertFdoTypeToFeatureDataType(def != null ? def.DataType : OSGeo.FDO.Schema.DataType.DataType_BLOB, propertyDef.PropertyType);
            // Must follow the dataType assignment, because GenerateEvaluatedType reads dataType.
            evaluatedType = GenerateEvaluatedType();

            if (propertyDef.PropertyType == PropertyType.PropertyType_GeometricProperty)
            {
                // try getting the geometry type
                GeometricPropertyDefinition geomProperty = propertyDef as GeometricPropertyDefinition;
                if (geomProperty != null)
                {
                    // GeometryTypes is compared against single values. A property allowing more
                    // than one type, for example point and curve, falls to the default branch and
                    // becomes MultiGeometry.
                    switch (geomProperty.GeometryTypes)
                    {
                        case (int)GeometricType.GeometricType_Point:
                            {
                                geometryType = FeatureGeometryType.Point;
                                break;
                            }
                        case (int)GeometricType.GeometricType_Curve:
                            {
                                geometryType = FeatureGeometryType.Line;
                                break;
                            }
                        case (int)GeometricType.GeometricType_Surface:
                            {
                                geometryType = FeatureGeometryType.Polygon;
                                break;
                            }
                        default:
                            {
                                geometryType = FeatureGeometryType.MultiGeometry;
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new instance of this class.
        /// </summary>
        /// <param name="name">Property name.</param>
        /// <param name="expression">Expression that is mapped to the property.</param>
        /// <param name="dataType">Expression evaluation data type.</param>
        /// <param name="parentClass">Holds the parent class.</param>
        public PropertyDefinitionHolder(string name, string expression, FeatureDataType dataType, ExtendedFdoClass parentClass)
        {
            // There is no FDO definition here, so description is always "" and geometryType stays
            // at its default.
            this.name = name;
            this.description = "";
            this.expression = expression;

            // Unlike the first constructor there is no fallback, so qualifiedClassName stays null
            // when no FDO class is supplied.
            if (parentClass != null && parentClass.FdoClass != null)
            {
                qualifiedClassName = parentClass.FdoClass.QualifiedName;
            }
            sourceName = parentClass != null ? parentClass.SourceName : "";

            string extendedClassId = parentClass != null ? parentClass.ExtendedClassId : null;
            if (!string.IsNullOrEmpty(extendedClassId))
            {
                // if not empty and not existent  create in format [sourceprovider]:[classname]
                if (sourceName.Length > 0)
                {
                    sourceName = "[" + sourceName + "]:[" + extendedClassId + "]";
                }
            }

            this.dataType = dataType;
            // Same ordering rule as the first constructor: dataType must be set before the
            // evaluated type is derived from it.
            evaluatedType = GenerateEvaluatedType();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Update the evaluated type.
        /// </summary>
        /// <param name="evaluatedType">Evaluated type.</param>
        public void UpdateEvaluatedType(EvaluatedType evaluatedType)
        {
            // Both type fields change together, and the data type is rebuilt from the evaluated
            // type. After Numeric, DataType is Double even if the property was Int32. An unlisted
            // evaluated type yields Unknown.
            this.evaluatedType = evaluatedType;
            switch (this.evaluatedType)
            {
                case EvaluatedType.Numeric:
                    {
                        dataType = FeatureDataType.Double;
                        break;
                    }
                case EvaluatedType.Boolean:
                    {
                        dataType = FeatureDataType.Boolean;
                        break;
                    }
                case EvaluatedType.DateTime:
                    {
                        dataType = FeatureDataType.DateTime;
                        break;
                    }
                case EvaluatedType.Geometry:
                    {
                        dataType = FeatureDataType.Geometry;
                        break;
                    }
                case EvaluatedType.String:
                    {
                        dataType = FeatureDataType.String;
                        break;
                    }
                default:
                    {
                        dataType = FeatureDataType.Unknown;
                        break;
                    }
            }
        }

        /// <summary>
        /// Gets the tooltip resource name code.
        /// </summary>
        public string TooltipCode
        {
            // Example: a Numeric property gives "Numeric_Tooltip".
            get { return evaluatedType.ToString() + "_Tooltip"; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Generates the evaluated type from the property data type.
        /// </summary>
        /// <returns>The evaluated type.</returns>
        private EvaluatedType GenerateEvaluatedType()
        {
            // Only the data types listed below map to a named evaluated type; every other data
            // type falls to Unknown.
            EvaluatedType retEval = EvaluatedType.Unknown;
            switch (dataType)
            {
                case FeatureDataType.Boolean:
                    {
                        retEval = EvaluatedType.Boolean;
                        break;
                    }
                // All integral and floating types share Numeric, so the evaluated type cannot tell
                // them apart.
                case FeatureDataType.Byte:
                case FeatureDataType.Decimal:
                case FeatureDataType.Double:
                case FeatureDataType.Int16:
                case FeatureDataType.Int32:
                case FeatureDataType.Int64:
                case FeatureDataType.Single:
                    {
                        retEval = EvaluatedType.Numeric;
                        break;
                    }
                case FeatureDataType.DateTime:
                    {
                        retEval = EvaluatedType.DateTime;
                        break;
                    }
                case FeatureDataType.Geometry:
                    {
                        retEval = EvaluatedType.Geometry;
                        break;
                    }
                case FeatureDataType.String:
                    {
                        retEval = EvaluatedType.String;
                        break;
                    }
                default:
                    {
                        retEval = EvaluatedType.Unknown;
                        break;
                    }
            }
            return retEval;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the needed properties for this calculation.
        /// </summary>
        public ArrayList Dependecies
        {
            get { return dependecies; }
            internal set { dependecies = value; }
        }

        /// <summary>
        /// Indicates if this calculation has properties dependecies.
        /// </summary>
        public bool HasDependecies
        {
            // Null and an empty list both count as no dependencies.
            get { return dependecies == null || dependecies.Count == 0 ? false : true; }
        }

        #endregion

        #region IExtensionDescriptor Members

        /// <summary>
        /// The identifier by which to request an instance of the provided extension, when using a factory.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Gets the property description.
        /// </summary>
        public string Description
        {
            get { return description; }
        }

        /// <summary>
        /// Gets the expression for this property.
        /// </summary>
        public string Expression
        {
            get { return expression; }
        }

        /// <summary>
        /// Indicates if this property is a calculation.
        /// </summary>
        public bool IsCalculation
        {
            // True only for a non-null, non-empty expression, so only the second constructor can
            // produce a calculation.
            get { return !string.IsNullOrEmpty(expression); }
        }

        /// <summary>
        /// Value corresponding to the type of the extension described by this descriptor. 
        /// In our case we use the evaluated type.
        /// </summary>
        public object Type
        {
            get { return evaluatedType; }
        }

        /// <summary>
        /// The evaluated type.
        /// </summary>
        public EvaluatedType EvaluatedType
        {
            get { return evaluatedType; }
        }

        /// <summary>
        /// FDO's data type.
        /// </summary>
        public FeatureDataType DataType
        {
            get { return dataType; }
        }

        /// <summary>
        /// Gets the source name this property belongs to.
        /// </summary>
        public string SourceName
        {
            get { return sourceName; }
        }

        /// <summary>
        /// Gets the qualified class name this property belongs to.
        /// </summary>
        public string QualifiedClassName
        {
            get { return qualifiedClassName; }
        }

        /// <summary>
        /// Gets property geometry type.
        /// </summary>
        public FeatureGeometryType GeometryType
        {
            get { return geometryType; }            
        }

        #endregion

        #region IPropertyDefinitionInfo Members

        /// <summary>
        /// Holds the property name map to the parser. 
        /// Not used.
        /// </summary>
        public string Tag
        {
            // Derived from name on every read; assigned values are discarded.
            get { return UtilsFdoCapabilities.GetSafePropertyName(name); }
            set { }
        }

        /// <summary>
        /// Holds the property name UI.
        /// Not used.
        /// </summary>
        public string Text
        {
            get { return name; }
            // Assigned values are discarded; the display text is always the property name.
            set { }
        }

        /// <summary>
        /// Gets a group index based on the evaluated type.
        /// </summary>
        public int GroupIndex
        {
            get
            {
                // Groups run from 1 to 6 in the order below. 0 is left only for an evaluated type
                // not listed here.
                int groupIndex = 0;
                switch (evaluatedType)
                {
                    case EvaluatedType.String:
                        {
                            groupIndex = 1;
                            break;
                        }
                    case EvaluatedType.Boolean:
                        {
                            groupIndex = 2;
                            break;
                        }
                    case EvaluatedType.Numeric:
                        {
                            groupIndex = 3;
                            break;
                        }
                    case EvaluatedType.DateTime:
                        {
                            groupIndex = 4;
                            break;
                        }
                    case EvaluatedType.Geometry:
                        {
                            groupIndex = 5;
                            break;
                        }
                    case EvaluatedType.Unknown:
                        {
                            groupIndex = 6;
                            break;
                        }
                }
                return groupIndex;
            }
        }

        /// <summary>
        /// Gets the group name from the evaluated type.
        /// </summary>
        public string GroupName
        {
            get
            {
                string propertiesGroup = "";
                switch (evaluatedType)
                {
                    case EvaluatedType.String:
                        {
                            propertiesGroup = LocalizedStrings.GetString("TextProperties");
                            break;
                        }
                    case EvaluatedType.Boolean:
                        {
                            propertiesGroup = LocalizedStrings.GetString("LogicalProperties");
                            break;
                        }
                    case EvaluatedType.Numeric:
                        {
                            propertiesGroup = LocalizedStrings.GetString("NumericProperties");
                            break;
                        }
                    case EvaluatedType.DateTime:
                        {
                            propertiesGroup = LocalizedStrings.GetString("DateProperties");
                            break;
                        }
                    case EvaluatedType.Geometry:
                        {
                            propertiesGroup = LocalizedStrings.GetString("GeometryProperties");
                            break;
                        }
                    default:
                        {
                            // Every unlisted evaluated type shares the unknown properties group.
                            propertiesGroup = LocalizedStrings.GetString("UnknownProperties");
                            break;
                        }
                }
                return propertiesGroup;
            }
        }

        /// <summary>
        /// Gets or sets the UI index.
        /// </summary>
        public int UIIndex
        {
            get { return index; }
            set { index = value; }
        }

        /// <summary>
        /// Gets the resource name.
        /// </summary>
        public string ResourceName
        {
            get
            {
                // Unknown and the enum's zero value both give a fixed name without the
                // property-name prefix. Otherwise the name is prefixed; for example, "Density"
                // evaluated as Numeric gives "Density:eb_property_numeric".
                if (evaluatedType == 0 || evaluatedType == EvaluatedType.Unknown)
                {
                    return "eb_property_unknown";
                }
                return Name + ":eb_property_" + evaluatedType.ToString().ToLower();
            }
        }

        /// <summary>
        /// Gets the comparer that should be used to sort objects that implement IPropertyDefinitionInfo.
        /// </summary>
        public IComparer Comparer
        {
            // Returns a new comparer on each call; it orders by Name, case-insensitively.
            get { return new DescriptorNameComparer(); }
        }

        #endregion

        #region overrides

        /// <summary>
        /// Returns a string representation for the current Information object.
        /// </summary>
        /// <returns>A string that represents the current Information object.</returns>
        public override string ToString()
        {
            return Name;
        }

        #endregion        
    }
}
