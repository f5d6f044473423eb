// Stand-in for the map platform's property and feature-command collections, the feature commands
// (insert, update, delete), the class definition model and the feature-service calls that read
// schemas or run commands. The collections hold their items; no map server is here, so every
// feature-service call is refused with an MgException.
using System.Collections.Generic;
using System.Collections.Specialized;

namespace OSGeo.MisaLor
{
    public partial class MgPropertyCollection : MgDisposable
    {
        private readonly List<MgProperty> items = new List<MgProperty>();

        public int Count => items.Count;

        public int GetCount() => items.Count;

        public MgProperty this[int index] => items[index];

        public MgProperty GetItem(int index) => items[index];

        public void Add(MgProperty property) => items.Add(property);

        public void RemoveAt(int index) => items.RemoveAt(index);

        public int IndexOf(string name) => items.FindIndex(p => p.Name == name);
    }

    public abstract partial class MgFeatureCommand : MgDisposable
    {
        protected MgFeatureCommand(string featureClassName)
        {
            FeatureClassName = featureClassName;
        }

        public string FeatureClassName { get; }
    }

    public partial class MgFeatureCommandCollection : MgDisposable
    {
        private readonly List<MgFeatureCommand> items = new List<MgFeatureCommand>();

        public int Count => items.Count;

        public int GetCount() => items.Count;

        public MgFeatureCommand this[int index] => items[index];

        public void Add(MgFeatureCommand command) => items.Add(command);

        public void Clear() => items.Clear();
    }

    public partial class MgInsertFeatures : MgFeatureCommand
    {
        public MgInsertFeatures(string featureClassName, MgPropertyCollection propertyValues) : base(featureClassName)
        {
            PropertyValues = propertyValues;
        }

        public MgPropertyCollection PropertyValues { get; }
    }

    public partial class MgUpdateFeatures : MgFeatureCommand
    {
        public MgUpdateFeatures(string featureClassName, MgPropertyCollection propertyValues, string filterText) : base(featureClassName)
        {
            PropertyValues = propertyValues;
            FilterText = filterText;
        }

        public MgPropertyCollection PropertyValues { get; }

        public string FilterText { get; }
    }

    public partial class MgDeleteFeatures : MgFeatureCommand
    {
        public MgDeleteFeatures(string featureClassName, string filterText) : base(featureClassName)
        {
            FilterText = filterText;
        }

        public string FilterText { get; }
    }

    public abstract partial class MgFeatureReader : MgDisposable
    {
        public abstract bool ReadNext();

        public virtual void Close()
        {
        }
    }

    public partial class MgFeatureProperty : MgProperty
    {
        public MgFeatureProperty(string name, MgFeatureReader value) : base(name)
        {
            Value = value;
        }

        public MgFeatureReader Value { get; set; }

        public override int PropertyType => MgPropertyType.Feature;
    }

    public partial class MgStringCollection : MgDisposable
    {
        private readonly List<string> items = new List<string>();

        public MgStringCollection()
        {
        }

        public MgStringCollection(StringCollection strings)
        {
            foreach (string s in strings)
                items.Add(s);
        }

        public int GetCount() => items.Count;

        public string GetItem(int index) => items[index];

        public void Add(string value) => items.Add(value);

        public bool Contains(string value) => items.Contains(value);
    }

    public partial class MgPropertyDefinition : MgDisposable
    {
        public MgPropertyDefinition(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public string GetName() => Name;
    }

    public partial class MgDataPropertyDefinition : MgPropertyDefinition
    {
        public MgDataPropertyDefinition(string name, int dataType) : base(name)
        {
            DataType = dataType;
        }

        public int DataType { get; }

        public int GetDataType() => DataType;
    }

    public partial class MgGeometricPropertyDefinition : MgPropertyDefinition
    {
        public MgGeometricPropertyDefinition(string name) : base(name)
        {
        }
    }

    public partial class MgRasterPropertyDefinition : MgPropertyDefinition
    {
        public MgRasterPropertyDefinition(string name) : base(name)
        {
        }
    }

    public partial class MgPropertyDefinitionCollection : MgDisposable
    {
        private readonly List<MgPropertyDefinition> items = new List<MgPropertyDefinition>();

        public int Count => items.Count;

        public MgPropertyDefinition this[int index] => items[index];

        public void Add(MgPropertyDefinition definition) => items.Add(definition);
    }

    public partial class MgClassDefinition : MgDisposable
    {
        private readonly MgPropertyDefinitionCollection properties = new MgPropertyDefinitionCollection();

        public MgPropertyDefinitionCollection GetProperties() => properties;
    }

    public partial class MgFeatureService
    {
        public MgStringCollection GetClasses(MgResourceIdentifier resource, string schemaName) => throw new MgException("No map server is connected.");

        public MgClassDefinition GetClassDefinition(MgResourceIdentifier resource, string schemaName, string className) => throw new MgException("No map server is connected.");

        public virtual MgPropertyCollection UpdateFeatures(MgResourceIdentifier resource, MgFeatureCommandCollection commands, MgTransaction transaction) => throw new MgException("No map server is connected.");
    }
}
