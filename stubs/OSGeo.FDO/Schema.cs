// Stands in for the feature data access library (OSGeo.FDO): the schema model (classes, properties,
// value constraints) that the expression editor reads.
using System;
using System.Collections;
using System.Collections.Generic;

namespace OSGeo.FDO.Schema
{
    public enum DataType
    {
        DataType_Boolean, DataType_Byte, DataType_DateTime, DataType_Decimal, DataType_Double,
        DataType_Int16, DataType_Int32, DataType_Int64, DataType_Single, DataType_String,
        DataType_BLOB, DataType_CLOB
    }

    public enum PropertyType
    {
        PropertyType_DataProperty, PropertyType_ObjectProperty, PropertyType_GeometricProperty,
        PropertyType_AssociationProperty, PropertyType_RasterProperty
    }

    /// <summary>
    /// This stub defines only the two plain class kinds. The library's enumeration also holds the
    /// network class types.
    /// </summary>
    public enum ClassType { ClassType_Class, ClassType_FeatureClass }

    public enum GeometricType
    {
        GeometricType_Point = 1, GeometricType_Curve = 2, GeometricType_Surface = 4, GeometricType_Solid = 8
    }

    public enum PropertyValueConstraintType { PropertyValueConstraintType_Range, PropertyValueConstraintType_List }

    public partial class SchemaElement : IDisposable
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public SchemaElement Parent { get; set; }

        /// <summary>"schema:class" for a class, "schema:class.property" for a property.</summary>
        public string QualifiedName
        {
            get
            {
                if (Parent == null)
                    return Name;
                return Parent.QualifiedName + (Parent is ClassDefinition ? "." : ":") + Name;
            }
        }

        /// <summary>
        /// Dispose does nothing in this stub. The library's schema objects release their native
        /// counterparts on Dispose.
        /// </summary>
        public void Dispose() { }
    }

    public partial class PropertyDefinition : SchemaElement
    {
        public virtual PropertyType PropertyType { get { return PropertyType.PropertyType_DataProperty; } }
    }

    public partial class DataPropertyDefinition : PropertyDefinition
    {
        public DataPropertyDefinition(string name, string description) { Name = name; Description = description; }
        public DataType DataType { get; set; }
        public PropertyValueConstraint ValueConstraint { get; set; }
    }

    public partial class GeometricPropertyDefinition : PropertyDefinition
    {
        public GeometricPropertyDefinition(string name, string description) { Name = name; Description = description; }
        public override PropertyType PropertyType { get { return PropertyType.PropertyType_GeometricProperty; } }
        /// <summary>The GeometricType flags of the geometries the property takes.</summary>
        public int GeometryTypes { get; set; }
    }

    public partial class FeatureSchema : SchemaElement
    {
        public FeatureSchema(string name, string description) { Name = name; Description = description; }
    }

    public partial class PropertyDefinitionCollection : IDisposable, IEnumerable
    {
        private readonly List<PropertyDefinition> items = new List<PropertyDefinition>();
        private readonly SchemaElement owner;
        public PropertyDefinitionCollection(SchemaElement owner) { this.owner = owner; }
        public int Count { get { return items.Count; } }
        public PropertyDefinition this[int index] { get { return items[index]; } }
        public void Add(PropertyDefinition value) { value.Parent = owner; items.Add(value); }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public void Dispose() { }
    }

    public partial class ClassDefinition : SchemaElement
    {
        private readonly PropertyDefinitionCollection properties;
        public ClassDefinition(string name, string description) { Name = name; Description = description; properties = new PropertyDefinitionCollection(this); }
        public PropertyDefinitionCollection Properties { get { return properties; } }
        public ClassDefinition BaseClass { get; set; }
        public virtual ClassType ClassType { get { return ClassType.ClassType_Class; } }
    }

    public partial class Class : ClassDefinition
    {
        public Class(string name, string description) : base(name, description) { }
    }

    public partial class FeatureClass : ClassDefinition
    {
        public FeatureClass(string name, string description) : base(name, description) { }
        public GeometricPropertyDefinition GeometryProperty { get; set; }
        public override ClassType ClassType { get { return ClassType.ClassType_FeatureClass; } }
    }

    public partial class PropertyValueConstraint : IDisposable
    {
        public virtual PropertyValueConstraintType ConstraintType { get { return PropertyValueConstraintType.PropertyValueConstraintType_Range; } }
        public void Dispose() { }
    }

    public partial class PropertyValueConstraintList : PropertyValueConstraint
    {
        private readonly Expression.DataValueCollection list = new Expression.DataValueCollection();
        public override PropertyValueConstraintType ConstraintType { get { return PropertyValueConstraintType.PropertyValueConstraintType_List; } }
        public Expression.DataValueCollection ConstraintList { get { return list; } }
    }
}
