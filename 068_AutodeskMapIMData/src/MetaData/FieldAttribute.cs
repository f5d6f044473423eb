using System;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.MetaData
{
    /// <summary>
    /// Declares one column of the table a meta-data entry class is stored in: its name, its .NET
    /// type and how the meta-data list indexes and loads it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class FieldAttribute : System.Attribute, IEquatable<FieldAttribute>
    {
        private readonly string name;
        private readonly Type type;
        private Converter<object, object> converter;
        private INormalizer normalizer;

        public FieldAttribute([NotNull] string name, [NotNull] Type type)
        {
            if (String.IsNullOrEmpty(name)) throw new ArgumentNullException("name");
            if (type == null) throw new ArgumentNullException("type");
            this.name = name;
            this.type = type;
        }

        /// <summary>The column name.</summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>The .NET type the column's values are converted to.</summary>
        public Type Type
        {
            get { return type; }
        }

        /// <summary>The list keeps an index of the values of this field.</summary>
        public bool HasIndex { get; set; }

        /// <summary>The index of this field holds each value once.</summary>
        public bool IndexIsUnique { get; set; }

        /// <summary>The field is set by the database only.</summary>
        public bool IsReadOnly { get; set; }

        /// <summary>The field is read from the database only when first asked for.</summary>
        public bool IsLazy { get; set; }

        /// <summary>The value of the field in a new entry.</summary>
        public object DefaultValue { get; set; }

        /// <summary>A type implementing <see cref="INormalizer"/> applied to values before they are indexed or compared.</summary>
        public Type IndexNormalizer { get; set; }

        /// <summary>The field has no column of its own in the entry's table.</summary>
        public bool IsVirtualAttribute { get; set; }

        /// <summary>The field was added to a list at run time rather than declared on the entry class.</summary>
        public bool IsExtendedAttribute { get; set; }

        /// <summary>Converts a value read from the database to <see cref="Type"/>.</summary>
        [NotNull]
        public Converter<object, object> Converter
        {
            get
            {
                if (converter == null)
                    converter = ConverterFactory.GetConverter(type);
                return converter;
            }
        }

        /// <summary>
        /// Normalizes a value with the <see cref="IndexNormalizer"/>, if there is one.
        /// </summary>
        public object Normalize(object value)
        {
            if (IndexNormalizer == null)
                return value;
            if (normalizer == null)
                normalizer = (INormalizer)Activator.CreateInstance(IndexNormalizer);
            return normalizer.Normalize(value);
        }

        public bool Equals(FieldAttribute other)
        {
            return other != null && name == other.name && type == other.type && HasIndex == other.HasIndex &&
                IndexIsUnique == other.IndexIsUnique && IsReadOnly == other.IsReadOnly && IsLazy == other.IsLazy &&
                Object.Equals(DefaultValue, other.DefaultValue) && IndexNormalizer == other.IndexNormalizer &&
                IsVirtualAttribute == other.IsVirtualAttribute && IsExtendedAttribute == other.IsExtendedAttribute;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as FieldAttribute);
        }

        public override int GetHashCode()
        {
            return StringComparer.Ordinal.GetHashCode(name) ^ type.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + type.Name + ")";
        }
    }
}
