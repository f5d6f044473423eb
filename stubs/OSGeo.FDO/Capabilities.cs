// Stands in for the feature data access library (OSGeo.FDO): the function definitions a provider
// reports in its expression capabilities.
using System;
using System.Collections;
using System.Collections.Generic;
using OSGeo.FDO.Schema;

namespace OSGeo.FDO.Connections.Capabilities
{
    public enum FunctionCategoryType
    {
        FunctionCategoryType_Aggregate, FunctionCategoryType_Conversion, FunctionCategoryType_Custom,
        FunctionCategoryType_Date, FunctionCategoryType_Geometry, FunctionCategoryType_Math,
        FunctionCategoryType_Numeric, FunctionCategoryType_String, FunctionCategoryType_Unspecified
    }

    public partial class ArgumentDefinition : IDisposable
    {
        public ArgumentDefinition(string name, string description, DataType dataType)
        {
            Name = name; Description = description; DataType = dataType;
            PropertyType = PropertyType.PropertyType_DataProperty;
        }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public DataType DataType { get; private set; }
        public PropertyType PropertyType { get; set; }
        public PropertyValueConstraintList ArgumentValueList { get; set; }
        public void Dispose() { }
    }

    public partial class ReadOnlyArgumentDefinitionCollection : IDisposable, IEnumerable
    {
        private readonly List<ArgumentDefinition> items;
        public ReadOnlyArgumentDefinitionCollection(IEnumerable<ArgumentDefinition> values) { items = new List<ArgumentDefinition>(values); }
        public int Count { get { return items.Count; } }
        public ArgumentDefinition this[int index] { get { return items[index]; } }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public void Dispose() { }
    }

    public partial class SignatureDefinition : IDisposable
    {
        public SignatureDefinition(DataType returnType, params ArgumentDefinition[] arguments)
        {
            ReturnType = returnType;
            ReturnPropertyType = PropertyType.PropertyType_DataProperty;
            Arguments = new ReadOnlyArgumentDefinitionCollection(arguments);
        }
        public DataType ReturnType { get; private set; }
        public PropertyType ReturnPropertyType { get; set; }
        public ReadOnlyArgumentDefinitionCollection Arguments { get; private set; }
        public void Dispose() { }
    }

    public partial class ReadOnlySignatureDefinitionCollection : IDisposable, IEnumerable
    {
        private readonly List<SignatureDefinition> items;
        public ReadOnlySignatureDefinitionCollection(IEnumerable<SignatureDefinition> values) { items = new List<SignatureDefinition>(values); }
        public int Count { get { return items.Count; } }
        public SignatureDefinition this[int index] { get { return items[index]; } }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public void Dispose() { }
    }

    public partial class FunctionDefinition : IDisposable
    {
        public FunctionDefinition(string name, string description, bool supportsVariableArgumentsList,
            FunctionCategoryType category, params SignatureDefinition[] signatures)
        {
            Name = name; Description = description;
            SupportsVariableArgumentsList = supportsVariableArgumentsList;
            FunctionCategoryType = category;
            Signatures = new ReadOnlySignatureDefinitionCollection(signatures);
        }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public bool SupportsVariableArgumentsList { get; private set; }
        public FunctionCategoryType FunctionCategoryType { get; private set; }
        public ReadOnlySignatureDefinitionCollection Signatures { get; private set; }
        /// <summary>The return type of the first signature.</summary>
        public DataType ReturnType { get { return Signatures.Count > 0 ? Signatures[0].ReturnType : DataType.DataType_String; } }
        public PropertyType ReturnPropertyType { get { return Signatures.Count > 0 ? Signatures[0].ReturnPropertyType : PropertyType.PropertyType_DataProperty; } }
        /// <summary>
        /// Dispose releases nothing in this stub, unlike the library, whose managed definitions
        /// release their underlying native objects when disposed.
        /// </summary>
        public void Dispose() { }
    }
}
