using System;

namespace WindowsFormsUtils
{
    /// <summary>
    /// Names the resources (a ResourceManager base name) that hold the localized names,
    /// descriptions and categories of a type's properties in the property grid.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class GlobalizedTypeAttribute : Attribute
    {
        public string BaseName { get; set; }
    }

    /// <summary>
    /// A property whose name, description and category come from the type's resources: the name under
    /// name + "_DisplayName", the description under name + "_Description", the category under CategoryId.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class GlobalizedPropertyAttribute : Attribute
    {
        public string CategoryId { get; set; }
    }

    /// <summary>The place of a property in the property grid; lower comes first.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        public PropertyOrderAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; }
    }

    /// <summary>
    /// Names an instance method taking <see cref="PropertyAttributes"/> that decides, for the current
    /// object, whether the property is shown and whether it can be edited.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyAttributesProviderAttribute : Attribute
    {
        public PropertyAttributesProviderAttribute(string methodName)
        {
            MethodName = methodName;
        }

        public string MethodName { get; }
    }

    /// <summary>What a provider method may change about one property.</summary>
    public class PropertyAttributes
    {
        public bool IsBrowsable { get; set; } = true;
        public bool IsReadOnly { get; set; }
    }
}
