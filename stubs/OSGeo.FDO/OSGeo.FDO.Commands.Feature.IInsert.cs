// Stands in for the feature data access library (OSGeo.FDO): the feature commands (insert, update,
// delete, describe schema), their property values and the string collections they take.
using System;
using System.Collections;
using System.Collections.Generic;
using OSGeo.FDO.Expression;
using OSGeo.FDO.Schema;

namespace OSGeo.FDO.Commands
{
    public partial class PropertyValue : IDisposable
    {
        public PropertyValue(string name, ValueExpression value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public ValueExpression Value { get; set; }

        /// <summary>
        /// This Dispose, like every other Dispose in this file, does nothing, unlike the library,
        /// whose managed wrappers release their native FDO object on Dispose.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public partial class PropertyValueCollection : IDisposable, IEnumerable
    {
        private readonly List<PropertyValue> items = new List<PropertyValue>();

        public int Count => items.Count;

        public PropertyValue this[int index] => items[index];

        public PropertyValue GetItem(int index) => items[index];

        public PropertyValue FindItem(string name) => items.Find(p => p.Name == name);

        public int Add(PropertyValue value)
        {
            items.Add(value);
            return items.Count - 1;
        }

        public void RemoveAt(int index) => items.RemoveAt(index);

        public void Clear() => items.Clear();

        public IEnumerator GetEnumerator() => items.GetEnumerator();

        public void Dispose()
        {
        }
    }
}

namespace OSGeo.FDO.Commands.Feature
{
    public partial interface IFeatureReader : IDisposable
    {
        bool ReadNext();
        long GetInt64(string propertyName);
        void Close();
    }

    public partial interface IInsert : ICommand
    {
        void SetFeatureClassName(string className);
        PropertyValueCollection PropertyValues { get; }
        IFeatureReader Execute();
    }

    public partial interface IUpdate : ICommand
    {
        void SetFeatureClassName(string className);
        void SetFilter(string filter);
        PropertyValueCollection PropertyValues { get; }
        int Execute();
    }

    public partial interface IDelete : ICommand
    {
        void SetFeatureClassName(string className);
        void SetFilter(string filter);
        int Execute();
    }
}

namespace OSGeo.FDO.Common
{
    public partial class StringElement : IDisposable
    {
        public StringElement(string value)
        {
            String = value;
        }

        public string String { get; }

        public void Dispose()
        {
        }
    }

    public partial class StringCollection : IDisposable, IEnumerable
    {
        private readonly List<StringElement> items = new List<StringElement>();

        public int Count => items.Count;

        public StringElement this[int index] => items[index];

        public int Add(StringElement value)
        {
            items.Add(value);
            return items.Count - 1;
        }

        public IEnumerator GetEnumerator() => items.GetEnumerator();

        public void Dispose()
        {
        }
    }
}

namespace OSGeo.FDO.Schema
{
    public partial class ClassCollection : IDisposable, IEnumerable
    {
        private readonly List<ClassDefinition> items = new List<ClassDefinition>();

        public int Count => items.Count;

        public ClassDefinition this[int index] => items[index];

        public int Add(ClassDefinition value)
        {
            items.Add(value);
            return items.Count - 1;
        }

        public bool Contains(string name) => items.Exists(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));

        public IEnumerator GetEnumerator() => items.GetEnumerator();

        public void Dispose()
        {
        }
    }

    public partial class FeatureSchemaCollection : IDisposable, IEnumerable
    {
        private readonly List<FeatureSchema> items = new List<FeatureSchema>();

        public int Count => items.Count;

        public FeatureSchema this[int index] => items[index];

        public int Add(FeatureSchema value)
        {
            items.Add(value);
            return items.Count - 1;
        }

        public IEnumerator GetEnumerator() => items.GetEnumerator();

        public void Dispose()
        {
        }
    }
}

namespace OSGeo.FDO.Commands.Schema
{
    public partial interface IDescribeSchema : ICommand
    {
        string SchemaName { get; set; }
        Common.StringCollection ClassNames { get; set; }
        FeatureSchemaCollection Execute();
    }
}
