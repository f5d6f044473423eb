using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Schema;

namespace Autodesk.Pelvotor.Internal.ApiImplementation.Schema
{

	/// <summary>
	/// Base of types used to expose field access
	/// </summary>
	/// <typeparam name="FieldType">Type implementing read or edit access to member properties</typeparam>
	public abstract class FieldAccess<FieldType>
	{
		private readonly FieldType m_field;

		/// <summary>
		/// This field's field
		/// </summary>
		public FieldType Field { get { return m_field; } }

		protected FieldAccess(FieldType field)
		{
			m_field = field;
		}
	}

	/// <summary>
	/// Base class for access to grouped data
	/// </summary>
	public abstract partial class GroupAccess : FieldAccess<GroupField>, IHasDynamicProperties, IStructuralEquatable, IStructuralComparable
	{
		/// <summary>
		/// List of mamber properties exposed by this group from GroupField
		/// </summary>
		internal IEnumerable<String> DynamicMemberNames
		{
			get
			{
				// Member names for dynamic binding are the group's child IDs, in child-index
				// order.
				return FieldIds;
			}
		}

		/// <summary>
		/// Collection of cached field names
		/// </summary>
		private ReadOnlyCollection<String> m_cached_field_ids;

		/// <summary>
		/// Provide read access to property members based on managed field identifiers.
		/// </summary>
		private ReadOnlyCollection<String> FieldIds
		{
			get
			{
				// The ID list is built once and reused, so children added to the field later will
				// not appear; a null field gives an empty list.
				if (m_cached_field_ids == null)
				{
					var list = new List<String>();

					GroupField @field = this.Field;
					if (@field != null)
					{
						for (int i = 0; i < @field.NumChildren; ++i)
						{
							String id = @field.GetChildID(i);
							list.Add(id);
						}
					}
					m_cached_field_ids = new ReadOnlyCollection<String>(list);
				}
				return m_cached_field_ids;
			}
		}

		/// <summary>
		/// Gets provider of roll-your-own IDynamicMetaWrapper cast
		/// </summary>
		/// <param name="parameter">Expression describing object of this type which is being cast</param>
		/// <returns>New wrapper object that handles the cast</returns>
		DynamicMetaObject IDynamicMetaObjectProvider.GetMetaObject(Expression parameter)
		{
			// Dynamic member access on this object is routed through DynamicPropertiesMetaObject.
			return new DynamicPropertiesMetaObject(parameter, this);
		}

		protected GroupAccess(GroupField struct_field)
			: base(struct_field)
		{

		}

		#region IStructuralComparable Members

		int IStructuralComparable.CompareTo(Object other, IComparer comparer)
		{
			if (comparer == null) throw new ArgumentNullException("comparer");

			// A non-null instance sorts after null, as IComparable usually does.
			if (other == null) return 1;

			GroupAccess other_grp = other as GroupAccess;
			if (other_grp == null)
			{
				throw new ArgumentException("Provided object is not an GroupAccess of correct type", "other");
			}

			{
				var other_struct = other_grp.Field;

				// Values are compared only between groups of the same field structure, so child
				// index i means the same field on both sides.
				if (!Autodesk.Pelvotor.Api.Schema.Field.ValueEquals((Field)Field, (Field)other_struct)) throw new ArgumentException("Provided group differs by field structure", "other");
			}

			int result = 0;
			for (int i = 0; i < Field.NumChildren; ++i)
			{
				var child_field = Field.GetChildField(i);
				var accessor = this.ReadAccessor;
				var this_value = child_field.GetDynamicValue(accessor);

				var other_child_field = other_grp.Field.GetChildField(i);
				var other_accessor = other_grp.ReadAccessor;
				var other_value = other_child_field.GetDynamicValue(other_accessor);

				// The first child that differs decides the order; for example, if child 0 compares
				// as 0 and child 1 as -1, the result is -1.
				result = comparer.Compare(this_value, other_value);
				if (result != 0) break;
			}
			// Keeps this object alive until the loop has finished reading through its accessor.
			GC.KeepAlive(this);
			return result;
		}

		protected abstract ReadAccessor ReadAccessor { get; }

		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		Boolean IStructuralEquatable.Equals(Object other, IEqualityComparer comparer)
		{
			if (comparer == null) throw new ArgumentNullException("comparer");

			if (other == null) return false;

			// Same instance is equal without reading any child values.
			if (ReferenceEquals(this, other)) return true;

			GroupAccess other_grp = other as GroupAccess;
			if (other_grp == null) return false;

			{
				var other_struct = other_grp.Field;

				// Groups with different field structures are unequal, not an error as in
				// CompareTo.
				if (!Autodesk.Pelvotor.Api.Schema.Field.ValueEquals((Field)Field, (Field)other_struct))
				{
					GC.KeepAlive(this);
					return false;
				}
			}

			bool result = true;
			for (int i = 0; i < Field.NumChildren; ++i)
			{
				var child_field = Field.GetChildField(i);
				var accessor = ReadAccessor;
				var this_value = child_field.GetDynamicValue(accessor);

				var other_child_field = other_grp.Field.GetChildField(i);
				var other_accessor = other_grp.ReadAccessor;
				var other_value = other_child_field.GetDynamicValue(other_accessor);

				// Equality stops at the first child value that differs.
				result = comparer.Equals(this_value, other_value);
				if (!result) break;
			}
			GC.KeepAlive(this);
			return result;
		}

		int IStructuralEquatable.GetHashCode(IEqualityComparer comparer)
		{
			if (comparer == null) throw new ArgumentNullException("comparer");

			int hash = 0;
			for (int i = 0; i < Field.NumChildren; ++i)
			{
				var child_field = Field.GetChildField(i);
				var accessor = ReadAccessor;
				// Each child hash is mixed with the running hash: hash = (h ^ hash) + (hash << 5).
				// For example, children hashing to 1 then 2 give 1, then (2 ^ 1) + 32 = 35.
				hash = (comparer.GetHashCode(child_field.GetDynamicValue(accessor)) ^ hash) + (hash << 5);
			}
			GC.KeepAlive(this);
			return hash;
		}
		#endregion
	}

	/// <summary>
	/// Object used to expose read-only access to data.
	/// </summary>
	public class GroupReader : GroupAccess, IDataReadAccess
	{
		private readonly ReadAccessor m_accessor;

		public GroupReader(GroupField field, ReadAccessor accessor) : base(field) { m_accessor = accessor; }

		/// <summary>
		/// Accessor incapsulating read access to grouped information
		/// </summary>
		public ReadAccessor Accessor { get { return m_accessor; } }

		/// <summary>
		/// Retrieves values of grouped properties
		/// </summary>
		/// <param name="name">Property name identifier</param>
		/// <returns>Value of the property or null if no value available</returns>
		protected internal sealed override object GetProperty(String name)
		{
			// Both the name lookup and the returned value are read-only views.
			DataPositionReader property = Field.GetReader(Accessor, name);
			Field field = property.Field;
			ReadAccessor accessor = property.ReadAccessor;
			IDataReadAccess result = field.GetReadAccess(accessor);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Value change operation is not supported in this object
		/// </summary>
		/// <param name="name">Property name identifier</param>
		/// <param name="value">Defines new value for the property</param>
		/// <returns>Value actually stored in the property or null if property is not supported</returns>
		/// <exception cref="NotSupportedException"/>
		protected internal sealed override object SetProperty(String name, object value)
		{
			// A reader never writes; any dynamic assignment on it throws.
			throw new NotSupportedException("Setting of values not supported on a Reader object");
		}

		protected sealed override ReadAccessor ReadAccessor
		{
			get { return Accessor; }
		}
	}

	/// <summary>
	/// Class representing group control semantics with read/write access
	/// </summary>
	public class GroupEditor : GroupAccess, IDataEditAccess
	{
		private readonly EditAccessor m_accessor;

		public GroupEditor(GroupField field, EditAccessor accessor) : base(field) { m_accessor = accessor; }

		/// <summary>
		/// Accessor incapsulating edit access to grouped information
		/// </summary>
		public EditAccessor Accessor { get { return m_accessor; } }

		/// <summary>
		/// Retrieves values of grouped properties
		/// </summary>
		/// <param name="name">Property name identifier</param>
		/// <returns>Value of the property or null if no value available</returns>
		protected internal sealed override object GetProperty(String name)
		{
			DataPositionEditor property = Field.GetEditor(Accessor, name);
			Field field = property.Field;
			EditAccessor accessor = property.EditAccessor;
			IDataEditAccess result = field.GetEditAccess(accessor);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Updates value of the property identified by the property name
		/// </summary>
		/// <param name="name">Name of the property to update</param>
		/// <param name="value">New value for the group</param>
		/// <returns>Value of the property actually stored in the data storage</returns>
		protected internal sealed override object SetProperty(String name, object value)
		{
			// The value passed in is returned as given, not read back from storage after the
			// write.
			DataPositionEditor property = Field.GetEditor(Accessor, name);
			Field field = property.Field;
			EditAccessor accessor = property.EditAccessor;
			field.SetDynamicValue(accessor, value);
			GC.KeepAlive(this);
			return value;
		}

		/// <summary>
		/// An edit accessor is returned where a ReadAccessor is expected, so the compare and
		/// equality code can read an editor's values too.
		/// </summary>
		protected sealed override ReadAccessor ReadAccessor
		{
			get { return Accessor; }
		}
	}
}
