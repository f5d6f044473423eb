// Stands in for the feature data access library (OSGeo.FDO): the writable collections of function,
// signature and argument definitions that a provider's capabilities are copied into, and the
// constructors that take them.
using System;
using System.Collections;
using System.Collections.Generic;
using OSGeo.FDO.Schema;

namespace OSGeo.FDO.Connections.Capabilities
{
    public partial class ArgumentDefinition
    {
        public ArgumentDefinition(string name, string description, PropertyType propertyType, DataType dataType)
            : this(name, description, dataType)
        {
            PropertyType = propertyType;
        }
    }

    public partial class SignatureDefinition
    {
        public SignatureDefinition(PropertyType returnPropertyType, DataType returnType, ArgumentDefinitionCollection arguments)
            : this(returnType, arguments.ToArray())
        {
            ReturnPropertyType = returnPropertyType;
        }
    }

    public partial class FunctionDefinition
    {
        public FunctionDefinition(string name, string description, bool isAggregate, SignatureDefinitionCollection signatures,
            FunctionCategoryType category, bool supportsVariableArgumentsList)
            : this(name, description, supportsVariableArgumentsList, category, signatures.ToArray())
        {
            IsAggregate = isAggregate;
        }

        public bool IsAggregate { get; private set; }
    }

    /// <summary>A list of definitions of one kind, in the order they were added.</summary>
    public abstract class DefinitionCollection<T> : ICollection, IDisposable
    {
        private readonly List<T> items = new List<T>();

        public int Count { get { return items.Count; } }
        public T this[int index] { get { return items[index]; } }
        /// <summary>
        /// Only Add, the read-only indexer and copying are offered here; the library's definition
        /// collections also let items be inserted, replaced, removed and searched.
        /// </summary>
        public int Add(T value) { items.Add(value); return items.Count - 1; }
        public T[] ToArray() { return items.ToArray(); }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
        public bool IsSynchronized { get { return false; } }
        public object SyncRoot { get { return this; } }
        public void Dispose() { }
    }

    public class ArgumentDefinitionCollection : DefinitionCollection<ArgumentDefinition> { }

    public class SignatureDefinitionCollection : DefinitionCollection<SignatureDefinition> { }

    public class FunctionDefinitionCollection : DefinitionCollection<FunctionDefinition> { }
}
