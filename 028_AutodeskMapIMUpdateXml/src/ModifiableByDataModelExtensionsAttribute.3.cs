using System;

namespace Autodesk.Map.IM.Update.Xml {
    /// <summary>
    /// This attribute can be used on classes and properties to mark whether
    /// (whole classes or individual properties of classes)
    /// can be modified through interfaces.
    /// This doesn't mean that they won't always be visible, this just controls whether
    /// they should be editable.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class ModifiableByDataModelExtensionsAttribute : Attribute {}
}
