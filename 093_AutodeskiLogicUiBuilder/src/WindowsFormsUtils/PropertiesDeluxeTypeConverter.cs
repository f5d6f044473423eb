/*
 * Builds the property grid's view of an object. GetProperties wraps each property that stays
 * browsable in a DeluxePropertyDescriptor and sorts them by order number. Each descriptor then
 * looks up localized names, descriptions and categories and reports the read-only state decided in
 * GetProperties, while value reads and writes pass through to the original descriptor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace WindowsFormsUtils
{
    /// <summary>
    /// Gives the property grid an object's properties in <see cref="PropertyOrderAttribute"/> order, with
    /// the names and categories of <see cref="GlobalizedPropertyAttribute"/> read from the resources that
    /// <see cref="GlobalizedTypeAttribute"/> names, and leaves out or locks those that their
    /// <see cref="PropertyAttributesProviderAttribute"/> method says to.
    /// </summary>
    public class PropertiesDeluxeTypeConverter : ExpandableObjectConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            var result = new List<Tuple<int, PropertyDescriptor>>();
            var globalizedType = value.GetType().GetCustomAttribute<GlobalizedTypeAttribute>(true);
            // A new ResourceManager is built on each call from the value's own assembly. Without
            // GlobalizedTypeAttribute, resources stays null and every text falls back to the plain
            // descriptor's.
            ResourceManager resources = globalizedType == null ? null : new ResourceManager(globalizedType.BaseName, value.GetType().Assembly);
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(value, attributes, true))
            {
                // Starts from the descriptor's own browsable and read-only flags, which the
                // provider method may change.
                var shown = new PropertyAttributes { IsBrowsable = property.IsBrowsable, IsReadOnly = property.IsReadOnly };
                var provider = (PropertyAttributesProviderAttribute)property.Attributes[typeof(PropertyAttributesProviderAttribute)];
                if (provider != null)
                {
                    // The method is found by name among the value's public and non-public instance
                    // methods. It is called with the PropertyAttributes object and changes its
                    // flags in place; they are read after it returns.
                    MethodInfo method = value.GetType().GetMethod(provider.MethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    method.Invoke(value, new object[] { shown });
                }
                // A hidden property is left out of the collection altogether.
                if (!shown.IsBrowsable)
                    continue;
                var order = (PropertyOrderAttribute)property.Attributes[typeof(PropertyOrderAttribute)];
                var globalized = (GlobalizedPropertyAttribute)property.Attributes[typeof(GlobalizedPropertyAttribute)];
                // Properties without an order get int.MaxValue and land after every ordered one.
                // OrderBy is stable, so ties keep TypeDescriptor's order; orders 3, none, 1 come
                // out as 1, 3, none.
                result.Add(Tuple.Create(order == null ? int.MaxValue : order.Order,
                    (PropertyDescriptor)new DeluxePropertyDescriptor(property, globalized, resources, shown.IsReadOnly)));
            }
            // The true argument makes the returned collection read-only.
            return new PropertyDescriptorCollection(result.OrderBy(t => t.Item1).Select(t => t.Item2).ToArray(), true);
        }

        private class DeluxePropertyDescriptor : PropertyDescriptor
        {
            private readonly PropertyDescriptor m_inner;
            private readonly GlobalizedPropertyAttribute m_globalized;
            private readonly ResourceManager m_resources;
            private readonly bool m_readOnly;

            public DeluxePropertyDescriptor(PropertyDescriptor inner, GlobalizedPropertyAttribute globalized, ResourceManager resources, bool readOnly)
                : base(inner)
            {
                m_inner = inner;
                m_globalized = globalized;
                m_resources = resources;
                m_readOnly = readOnly;
            }

            private string Lookup(string key, string fallback)
            {
                // Falls back when the property has no GlobalizedPropertyAttribute, there are no
                // resources, or the key is null; a missing entry or missing resource file falls
                // back as well.
                if (m_globalized == null || m_resources == null || key == null)
                    return fallback;
                try
                {
                    return m_resources.GetString(key) ?? fallback;
                }
                catch (MissingManifestResourceException)
                {
                    return fallback;
                }
            }

            /// <summary>
            /// Keys are the property name plus a suffix, such as MinimumValue_DisplayName. The
            /// category key is the attribute's CategoryId, used as given.
            /// </summary>
            public override string DisplayName { get { return Lookup(m_inner.Name + "_DisplayName", m_inner.DisplayName); } }
            public override string Description { get { return Lookup(m_inner.Name + "_Description", m_inner.Description); } }
            public override string Category { get { return Lookup(m_globalized?.CategoryId, m_inner.Category); } }
            public override Type ComponentType { get { return m_inner.ComponentType; } }
            /// <summary>
            /// Comes from the provider's decision in GetProperties, not from the wrapped
            /// descriptor.
            /// </summary>
            public override bool IsReadOnly { get { return m_readOnly; } }
            public override Type PropertyType { get { return m_inner.PropertyType; } }
            public override bool CanResetValue(object component) { return m_inner.CanResetValue(component); }
            public override object GetValue(object component) { return m_inner.GetValue(component); }
            public override void ResetValue(object component) { m_inner.ResetValue(component); }
            public override void SetValue(object component, object value) { m_inner.SetValue(component, value); }
            public override bool ShouldSerializeValue(object component) { return m_inner.ShouldSerializeValue(component); }
        }
    }
}
