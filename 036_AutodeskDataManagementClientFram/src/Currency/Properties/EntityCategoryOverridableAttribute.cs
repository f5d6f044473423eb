/*
 * Marks a class with one boolean flag, set once through the constructor and read back through
 * Overridable.
 */
using System;
using System.ServiceModel;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties
{
    /// <summary>
    /// At most one per class; subclasses inherit the base class's flag unless they apply their own.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    internal sealed class EntityCategoryOverridableAttribute : System.Attribute
    {
        private bool m_overridable;

        public EntityCategoryOverridableAttribute(bool overridable)
        {
            m_overridable = overridable;
        }

        public bool Overridable
        {
            get { return m_overridable; }
        }
    }
}
