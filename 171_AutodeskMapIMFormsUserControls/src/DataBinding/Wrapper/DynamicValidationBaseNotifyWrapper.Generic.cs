/*
 * Exposes a non-null T to data binding through ICustomTypeDescriptor. The wrapper reports T's
 * class attributes as its own. It also reports one shared, read-only descriptor collection, built
 * lazily once for each closed T. Each descriptor wraps one of T's properties and gets a delegate,
 * NotifyAndValidateOn, that routes a call back to NotifyAndValidate on the wrapper. The base class
 * reaches the wrapped object and the optional connection through GetWrappedObject and
 * dbConnection.
 */
using System;
using System.ComponentModel;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools.DataValidation.Reflection.OptimizedMethodCall;
using Autodesk.Map.IM.Tools.Interface;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper
{
    /// <summary>
    /// Wraps an object of type T for data binding: the wrapper shows T's properties (and T's class
    /// attributes) as its own, each forwarding to the wrapped object, and after every write
    /// validates that property against the rules declared on T and raises PropertyChanged.
    /// </summary>
    [ValidationSettings(EnabledRules.CustomTypeValidationRulesPerType)]
    public class DynamicValidationBaseNotifyWrapper<T> : DynamicValidationBaseNotifyWrapper, IWrapper<T>, ICustomTypeDescriptor
    {
        /// <summary>
        /// Static fields of a generic class exist once per closed type, so each T has its own lock
        /// and its own cache.
        /// </summary>
        private static readonly object descriptorsLock = new object();
        private static PropertyDescriptorCollection descriptors;

        private readonly T wrappedObject;

        public DynamicValidationBaseNotifyWrapper([NotNull] T wrappedObject)
        {
            // For an unconstrained T holding a value type, this comparison is false, so only a
            // null reference or an empty nullable throws.
            if (wrappedObject == null)
            {
                throw new ArgumentNullException("wrappedObject");
            }
            this.wrappedObject = wrappedObject;
        }

        public DynamicValidationBaseNotifyWrapper([NotNull] T wrappedObject, [CanBeNull] Connection connection)
            : this(wrappedObject)
        {
            // Runs after the chained constructor, so a null wrappedObject throws before any
            // connection is stored; a null connection is accepted.
            dbConnection = connection;
        }

        public T WrappedObject
        {
            get { return wrappedObject; }
        }

        protected override object GetWrappedObject()
        {
            return wrappedObject;
        }

        /// <summary>
        /// T's properties as wrapper properties, built once per T.
        /// </summary>
        private static PropertyDescriptorCollection Descriptors
        {
            get
            {
                // Keeps two threads that read first at the same time from both building the cache.
                lock (descriptorsLock)
                {
                    if (descriptors == null)
                    {
                        MethodInvoke notifyAndValidate = NotifyAndValidateOn;
                        // Reads the properties of the type T itself, not of the wrapped instance.
                        PropertyDescriptorCollection original = TypeDescriptor.GetProperties(typeof(T));
                        var wrapped = new PropertyDescriptor[original.Count];
                        for (int i = 0; i < original.Count; i++)
                        {
                            // Gives the wrapper type as the component type, so binders treat these
                            // as properties of the wrapper.
                            wrapped[i] = new NotifyAndValidatePropertyDescriptor(original[i], notifyAndValidate, typeof(DynamicValidationBaseNotifyWrapper<T>));
                        }
                        // Marked read-only because every wrapper of this T shares the collection.
                        descriptors = new PropertyDescriptorCollection(wrapped, true);
                    }
                    return descriptors;
                }
            }
        }

        /// <summary>
        /// Expects a wrapper of this T as target and the property name as the first parameter;
        /// anything else fails the casts.
        /// </summary>
        private static object NotifyAndValidateOn(object target, params object[] parameters)
        {
            ((DynamicValidationBaseNotifyWrapper<T>)target).NotifyAndValidate((string)parameters[0]);
            return null;
        }

        #region ICustomTypeDescriptor Members

        public AttributeCollection GetAttributes()
        {
            // Reports T's attributes instead of the wrapper's own.
            return TypeDescriptor.GetAttributes(typeof(T));
        }

        public string GetClassName()
        {
            // Passing true skips this custom descriptor, so TypeDescriptor does not call back into
            // these methods.
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return null;
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(System.Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public PropertyDescriptorCollection GetProperties(System.Attribute[] attributes)
        {
            // Ignores the attribute filter and returns the full collection.
            return Descriptors;
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return Descriptors;
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Makes the wrapper the component that descriptor calls receive.
            return this;
        }

        #endregion
    }
}
