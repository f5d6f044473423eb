/*
 * Wraps a pair of getter and setter delegates as a PropertyDescriptor, so a component can publish
 * values it does not store as declared members. The nested descriptor stores only the two types
 * and two delegates, and it forwards every read and write to those delegates.
 */
using System;
using System.ComponentModel;

namespace Autodesk.Map.IM.TopologyJobsChecker
{
	/// <summary>
	/// Builds property descriptors for properties a component exposes through ICustomTypeDescriptor
	/// and holds outside its declared members: the getter and setter delegates read and write the value.
	/// </summary>
	internal static class PropertyDescriptorFactory
	{
		public static PropertyDescriptor CreatePropertyDescriptor(string name, Type componentType, Type propertyType,
			Func<object, object> getter, Action<object, object> setter)
		{
			return new DelegatePropertyDescriptor(name, componentType, propertyType, getter, setter);
		}

		private sealed class DelegatePropertyDescriptor : PropertyDescriptor
		{
			private readonly Type componentType;
			private readonly Type propertyType;
			private readonly Func<object, object> getter;
			private readonly Action<object, object> setter;

			/// <summary>
			/// Passing null attributes gives the descriptor no category, description or other
			/// metadata.
			/// </summary>
			public DelegatePropertyDescriptor(string name, Type componentType, Type propertyType,
				Func<object, object> getter, Action<object, object> setter)
				: base(name, null)
			{
				this.componentType = componentType;
				this.propertyType = propertyType;
				this.getter = getter;
				this.setter = setter;
			}

			public override Type ComponentType
			{
				get { return componentType; }
			}

			public override Type PropertyType
			{
				get { return propertyType; }
			}

			/// <summary>A property without a setter is read-only.</summary>
			public override bool IsReadOnly
			{
				get { return setter == null; }
			}

			public override object GetValue(object component)
			{
				// A null getter throws a NullReferenceException here.
				return getter(component);
			}

			public override void SetValue(object component, object value)
			{
				// Value-changed handlers are notified only after the setter returns, so a setter
				// that throws raises no notification.
				setter(component, value);
				OnValueChanged(component, EventArgs.Empty);
			}

			/// <summary>
			/// Reset is never offered, and the value is never reported as needing serialization.
			/// </summary>
			public override bool CanResetValue(object component)
			{
				return false;
			}

			public override void ResetValue(object component)
			{
			}

			public override bool ShouldSerializeValue(object component)
			{
				return false;
			}
		}
	}
}
