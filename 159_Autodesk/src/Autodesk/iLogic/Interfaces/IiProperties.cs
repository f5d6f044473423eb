/*
 * Declares, without implementing, the iProperties calls that rule code uses. These cover property
 * values and expressions addressed by property set and property name, material, part colour, and
 * mass, volume, area and centre of gravity. Each call reaches either the rule's own document or
 * the component or document named by a leading argument. Readable and writable members come as
 * get_/set_ pairs with the same leading arguments, and several differently named pairs take the
 * same kinds of arguments. System is imported for the TypeCode results of the custom-property type
 * queries.
 */
using System;
using Inventor;

namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// iProperties in rule code: the document's and its components' properties by property set
    /// and name, and its material, colour and mass properties.
    /// </summary>
    public interface IiProperties
    {
        string get_Expression(string setName, string propName);
        void set_Expression(string setName, string propName, string valb);
        /// <summary>
        /// The leading object argument names the target component or document; the two-argument
        /// overload above has no such argument.
        /// </summary>
        string get_Expression(object compoOrDocName, string setName, string propName);
        void set_Expression(object compoOrDocName, string setName, string propName, string value);
        object get_Value(string setName, string propName);
        void set_Value(string setName, string propName, object valb);
        object get_Value(object compoOrDocName, string setName, string propName);
        void set_Value(object compoOrDocName, string setName, string propName, object value);
        /// <summary>
        /// Instance members take only a property name and no property set name, unlike the Value
        /// and Expression pairs.
        /// </summary>
        object get_InstanceValue(object componentName, string propertyName);
        void set_InstanceValue(object componentName, string propertyName, object value);
        string get_InstanceExpression(object componentName, string propertyName);
        void set_InstanceExpression(object componentName, string propertyName, string value);
        object get_ValueInDoc(string docName, string setName, string propName);
        void set_ValueInDoc(string docName, string setName, string propName, object valb);
        object get_ValueInComponent(object compoName, string setName, string propName);
        void set_ValueInComponent(object compoName, string setName, string propName, object valb);
        object get_ValueInCompo(object compoName, string setName, string propName);
        void set_ValueInCompo(object compoName, string setName, string propName, object value);
        /// <summary>
        /// Checks take only a property name, with an optional component argument; no property set
        /// is passed.
        /// </summary>
        bool get_CustomPropertyExists(string propName);
        bool get_CustomPropertyExists(object componentName, string propName);
        TypeCode get_CustomPropertyType(string propName);
        TypeCode get_CustomPropertyType(object componentName, string propName);
        bool StylesInEnglish { get; set; }
        string Material { get; set; }
        string PartColor { get; set; }
        string get_MaterialOfDoc(string docName);
        void set_MaterialOfDoc(string docName, string value);
        string get_MaterialOfComponent(object compoName);
        void set_MaterialOfComponent(object compoName, string value);
        string get_MaterialOfCompo(object compoName);
        void set_MaterialOfCompo(object compoName, string value);
        string get_Material(object compoOrDocName);
        void set_Material(object compoOrDocName, string value);
        /// <summary>
        /// A non-generic sequence, so callers cast each item.
        /// </summary>
        System.Collections.IEnumerable Materials { get; }
        double Mass { get; set; }
        double Volume { get; set; }
        /// <summary>
        /// Point is the Inventor type, imported through the Inventor namespace.
        /// </summary>
        Point CenterOfGravity { get; }
        /// <summary>
        /// Area and CenterOfGravity are read-only here, while Mass and Volume also have setters.
        /// </summary>
        double Area { get; }
        double get_Mass(object compoOrDocName);
        void set_Mass(object compoOrDocName, double value);
        double get_Volume(object compoOrDocName);
        void set_Volume(object compoOrDocName, double value);
        double get_Area(object compoOrDocName);
        Point get_CenterOfGravity(object compoOrDocName);
        double get_MassOfDoc(string docName);
        void set_MassOfDoc(string docName, double value);
        double get_VolumeOfDoc(string docName);
        void set_VolumeOfDoc(string docName, double value);
        double get_MassOfComponent(object compoName);
        void set_MassOfComponent(object compoName, double value);
        double get_MassOfCompo(object compoName);
        void set_MassOfCompo(object compoName, double value);
        double get_VolumeOfComponent(object compoName);
        void set_VolumeOfComponent(object compoName, double value);
        double get_VolumeOfCompo(object compoName);
        void set_VolumeOfCompo(object compoName, double value);
        /// <summary>
        /// Centre of gravity and area have no setters for components, unlike mass and volume.
        /// </summary>
        Point get_CenterOfGravityOfComponent(object compoName);
        double get_AreaOfComponent(object compoName);
        /// <summary>
        /// Write-only: the interface offers no getter for this scope.
        /// </summary>
        MemberEditScopeEnum MemberEditScope { set; }
    }
}
