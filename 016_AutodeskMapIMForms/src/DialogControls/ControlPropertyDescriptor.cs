/*
 * Wraps an existing property descriptor and forwards value access, reset, serialization and type
 * queries to it. It exposes its own display name, category and description. The display name is
 * the wrapped property's Name, not its DisplayName, and the description is prefixed with that
 * name. The class is marked obsolete with the error flag set, so any code that refers to it fails
 * to compile.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Forms.DialogControls
{
	[Obsolete("Please create your own property descriptor if needed.", true)]
	public class ControlPropertyDescriptor : PropertyDescriptor
	{
		private PropertyDescriptor mBasePropertyDescriptor;

		private string mDisplayName;

		private string mCategory;

		private string mDescription;

		public ControlPropertyDescriptor(PropertyDescriptor basePropertyDescriptor, object baseObject) : base(basePropertyDescriptor)
		{
			mBasePropertyDescriptor = basePropertyDescriptor;

			// Uses Name, so the property appears here under its member name rather than any
			// display label the wrapped descriptor carries.
			mDisplayName = mBasePropertyDescriptor.Name;
			mCategory = mBasePropertyDescriptor.Category;
			if (Operators.CompareString(mCategory, "", false) == 0)
			{
				mCategory = mBasePropertyDescriptor.Category;
			}

			mDescription = mBasePropertyDescriptor.Description;
			if (Operators.CompareString(mDescription, "", false) == 0)
			{
				mDescription = mBasePropertyDescriptor.Description;
			}

			// For a property named Width described as "Sets the width", the result is "Width:"
			// followed by a line break and then "Sets the width".
			mDescription = mDisplayName + ":" + "\r\n" + mDescription;
		}

		public override void ResetValue(object component)
		{
			// GetObjectValue passes a boxed value type on as a copy and passes other objects
			// unchanged before forwarding.
			mBasePropertyDescriptor.ResetValue(RuntimeHelpers.GetObjectValue(component));
		}

		public override bool CanResetValue(object component)
		{
			return mBasePropertyDescriptor.CanResetValue(RuntimeHelpers.GetObjectValue(component));
		}

		public override Type PropertyType
		{
			get
			{
				return mBasePropertyDescriptor.PropertyType;
			}
		}


		public override object GetValue(object component)
		{
			return mBasePropertyDescriptor.GetValue(RuntimeHelpers.GetObjectValue(component));
		}


		public override void SetValue(object component, object value)
		{
			mBasePropertyDescriptor.SetValue(RuntimeHelpers.GetObjectValue(component), RuntimeHelpers.GetObjectValue(value));
		}

		public override bool ShouldSerializeValue(object component)
		{
			return mBasePropertyDescriptor.ShouldSerializeValue(RuntimeHelpers.GetObjectValue(component));
		}

		public override bool IsReadOnly
		{
			get
			{
				return mBasePropertyDescriptor.IsReadOnly;
			}
		}

		public override Type ComponentType
		{
			get
			{
				return mBasePropertyDescriptor.ComponentType;
			}
		}

		public override string Name
		{
			get
			{
				return mBasePropertyDescriptor.Name;
			}
		}

		public override string DisplayName
		{
			get
			{
				return mDisplayName;
			}
		}

		public override string Description
		{
			get
			{
				return mDescription;
			}
		}

		public override string Category
		{
			get
			{
				return mCategory;
			}
		}
	}
}
