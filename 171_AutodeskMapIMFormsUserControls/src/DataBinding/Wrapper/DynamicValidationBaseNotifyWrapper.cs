/*
 * Builds wrappers around arbitrary objects and the property descriptors that route data binding
 * through them. Create closes the generic DynamicValidationBaseNotifyWrapper<T> over the object's
 * runtime type. It then calls that type's constructor with either the object alone or the object
 * and a connection. The wrapper exposes the object through IWrapper and the connection through
 * IExposeConnection. NotifyAndValidatePropertyDescriptor forwards reads, writes, resets and
 * serialization checks from the wrapper to the wrapped object. After each write it calls a
 * notify-and-validate method on the wrapper. It also turns PropertyChanged events on the component
 * into value-changed notifications.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tools.Interface;
using JetBrains.Annotations;
using Autodesk.Map.IM.Tools.DataValidation.Reflection.OptimizedMethodCall;
using log4net;

namespace Autodesk.Map.IM.Forms.UserControls.DataBinding.Wrapper
{
    public abstract class DynamicValidationBaseNotifyWrapper : ValidationBaseNotify, IExposeConnection, IWrapper
    {
        [CanBeNull]
        Connection IExposeConnection.Connection
        {
            get
            {
                return dbConnection;
            }
        }

        /// <summary>
        /// Annotated as possibly null, so readers of IExposeConnection.Connection must handle a
        /// null connection.
        /// </summary>
        [CanBeNull]
        protected Connection dbConnection;

        protected abstract object GetWrappedObject();

        object IWrapper.WrappedObject
        {
            get
            {
                return GetWrappedObject();
            }
        }
        public static DynamicValidationBaseNotifyWrapper Create([NotNull] object wrappedObject)
        {
            if (wrappedObject == null)
            {
                throw new ArgumentNullException("wrappedObject");
            }
            // Passing a null connection makes CreateInstance choose the single-argument
            // constructor.
            return CreateInstance(wrappedObject, null);
        }

        public static DynamicValidationBaseNotifyWrapper Create([NotNull] object wrappedObject, [NotNull] Connection connection)
        {
            if (wrappedObject == null)
            {
                throw new ArgumentNullException("wrappedObject");
            }

            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            return CreateInstance(wrappedObject, connection);
        }

        private static DynamicValidationBaseNotifyWrapper CreateInstance([NotNull] object wrappedObject, [CanBeNull] Connection connection)
        {
            // The generic argument is the runtime type, not the static type. For example, a string
            // passed as object yields DynamicValidationBaseNotifyWrapper<string>.
            Type type = typeof(DynamicValidationBaseNotifyWrapper<>).MakeGenericType(wrappedObject.GetType());
            if (connection == null)
            {
                // Activator.CreateInstance throws MissingMethodException when no matching public
                // constructor exists. It wraps exceptions thrown inside the constructor in
                // TargetInvocationException.
                return (DynamicValidationBaseNotifyWrapper)Activator.CreateInstance(type, wrappedObject);
            }
            else
            {
                return (DynamicValidationBaseNotifyWrapper)Activator.CreateInstance(type, wrappedObject, connection);
            }
        }
    }

    internal class NotifyAndValidatePropertyDescriptor : PropertyDescriptor, IWrapperPropertyDescriptor
    {
        private readonly PropertyDescriptor originalPropertyDescriptor;
        private readonly MethodInvoke notifyAndValidateInvoker;
        private readonly Type componentType;
        /// <summary>
        /// The flag is kept separately because null is a valid cached result. With it, the lookup
        /// runs once even for types without INotifyPropertyChanged.
        /// </summary>
        private bool iPropChangedQueried;
        private EventDescriptor realIPropChangedEvent;

        public NotifyAndValidatePropertyDescriptor([NotNull] PropertyDescriptor originalPropertyDescriptor, [NotNull] MethodInvoke notifyAndValidateInvoker, [NotNull] Type componentType)
            : base(originalPropertyDescriptor, originalPropertyDescriptor.Attributes.Cast<System.Attribute>().ToArray())
        {
            if (originalPropertyDescriptor == null)
            {
                throw new ArgumentNullException("originalPropertyDescriptor");
            }
            if (notifyAndValidateInvoker == null)
            {
                throw new ArgumentNullException("notifyAndValidateInvoker");
            }
            if (componentType == null)
            {
                throw new ArgumentNullException("componentType");
            }

            this.originalPropertyDescriptor = originalPropertyDescriptor;
            this.componentType = componentType;
            this.notifyAndValidateInvoker = notifyAndValidateInvoker;
        }

        public override bool CanResetValue(object component)
        {
            return originalPropertyDescriptor.CanResetValue(GetWrappedComponent(component));
        }

        /// <summary>
        /// Reports the type supplied to the constructor rather than the original descriptor's type,
        /// which OriginalComponentType still exposes.
        /// </summary>
        public override Type ComponentType
        {
            get
            {
                return componentType;
            }
        }

        public override object GetValue(object component)
        {
            return originalPropertyDescriptor.GetValue(GetWrappedComponent(component));
        }

        public override bool IsReadOnly
        {
            get
            {
                return originalPropertyDescriptor.IsReadOnly;
            }
        }

        public override Type PropertyType
        {
            get
            {
                return originalPropertyDescriptor.PropertyType;
            }
        }

        public override void ResetValue(object component)
        {
            originalPropertyDescriptor.ResetValue(GetWrappedComponent(component));
        }

        public override void SetValue(object component, object value)
        {
            // The value is written to the wrapped object first, so the notify-and-validate call
            // already sees it. The invoker receives the wrapper component, not the wrapped object,
            // together with the property name.
            originalPropertyDescriptor.SetValue(GetWrappedComponent(component), value);
            notifyAndValidateInvoker.Invoke(component, originalPropertyDescriptor.Name);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return originalPropertyDescriptor.ShouldSerializeValue(GetWrappedComponent(component));
        }

        public override void AddValueChanged(object component, EventHandler handler)
        {
            //adds the INotifyPropertyChanged.PropertyChanged event handler to the wrapper object
            //to fire our event. If there are multiple handlers registered the base/real TypeDescriptor.AddValueChanged should handle that.
            if (GetValueChangedHandler(component) == null)
            {
                EventDescriptor eventDescriptor = IPropChangedEventValue;
                // Null when ComponentType does not implement INotifyPropertyChanged. In that case
                // only the base registration happens, and nothing here raises OnValueChanged.
                if (eventDescriptor != null)
                {
                    eventDescriptor.AddEventHandler(component, new PropertyChangedEventHandler(OnINotifyPropertyChanged));
                }
            }
            base.AddValueChanged(component, handler);
        }

        private object GetWrappedComponent(object component)
        {
            IWrapper descriptorWrapper = component as IWrapper;
            if (descriptorWrapper == null)
            {
                // Any component that is not an IWrapper is rejected, with a null inner exception.
                throw new TargetInvocationException(null);
            }
            return descriptorWrapper.WrappedObject;
        }
        private EventDescriptor IPropChangedEventValue
        {
            get
            {
                if (!iPropChangedQueried)
                {
                    iPropChangedQueried = true;
                    if (typeof(INotifyPropertyChanged).IsAssignableFrom(ComponentType))
                    {
                        // The event is looked up on the interface, so AddEventHandler subscribes
                        // through INotifyPropertyChanged whatever the component's concrete type.
                        realIPropChangedEvent = TypeDescriptor.GetEvents(typeof(INotifyPropertyChanged))["PropertyChanged"];
                    }
                }
                return realIPropChangedEvent;
            }
        }

        private void OnINotifyPropertyChanged(object component, PropertyChangedEventArgs e)
        {
            // A null or empty name means every property changed, so every descriptor fires.
            // Otherwise the name is compared case-insensitively with the invariant culture, so
            // "name" matches a descriptor named "Name".
            if (String.IsNullOrEmpty(e.PropertyName) || String.Compare(e.PropertyName, Name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
            {
                OnValueChanged(component, e);
            }
        }

        public Type OriginalComponentType
        {
            get
            {
                return originalPropertyDescriptor.ComponentType;
            }
        }
    }

}
