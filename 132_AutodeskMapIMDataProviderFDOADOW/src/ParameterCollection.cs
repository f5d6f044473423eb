/*
 * Keeps command parameters in a private list and exposes them through the DbParameterCollection
 * contract, so lookups by name or position and the protected get and set hooks all work on that
 * one list. Add, Insert and SetParameter store only Parameter instances and throw for anything
 * else. Contains and IndexOf instead answer false or -1 for foreign types. Name lookups are linear
 * scans with exact, case-sensitive string comparison, and when names repeat the first match wins.
 */
using System;
using System.Data.Common;
using System.Collections.Generic;
using System.Collections;

namespace Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper
{
	internal class ParameterCollection : DbParameterCollection, IEnumerable<Parameter>
	{
		public override int Add(object value)
		{
			if (null == value)
			{
				throw new ArgumentNullException("value");
			}

			Parameter p = value as Parameter;

			if (null == p)
			{
				throw new ArgumentException("value is not of type " + typeof(Parameter));
			}

			this.objects.Add(p);

			// The new item's position is the last index because List.Add appends; e.g. adding to a
			// two-item collection returns 2.
			return this.objects.Count - 1;
		}
		/// <summary>
		/// Each element goes through Add, so a non-Parameter element throws partway through and
		/// leaves the elements before it added.
		/// </summary>
		public override void AddRange(System.Array values)
		{
			foreach (object p in values)
			{
				this.Add(p);
			}
		}
		public override void Clear()
		{
			this.objects.Clear();
		}
		public override bool Contains(string value)
		{
			// Delegates to the name scan, so this is true as soon as one parameter's name matches
			// exactly.
			return -1 == this.IndexOf(value) ? false : true;
		}
		public override bool Contains(object value)
		{
			Parameter p = value as Parameter;

			if (null == p)
			{
				return false;
			}

			return this.objects.Contains(p);
		}
		/// <summary>
		/// Items are written in list order starting at index, one array slot per item.
		/// </summary>
		public override void CopyTo(System.Array array, int index)
		{
			foreach (Parameter p in this.objects)
			{
				array.SetValue(p, index++);
			}
		}
		public override int Count
		{
			get 
			{ 
				return this.objects.Count; 
			}
		}
		/// <summary>
		/// Both enumerators come from the same list, so changing the collection while enumerating
		/// makes the list's enumerator throw.
		/// </summary>
		System.Collections.Generic.IEnumerator<Parameter> IEnumerable<Parameter>.GetEnumerator()
		{
			return (IEnumerator<Parameter>)this.objects.GetEnumerator();
		}
		public override System.Collections.IEnumerator GetEnumerator()
		{
			return (IEnumerator)this.objects.GetEnumerator();
		}
		/// <summary>
		/// Returns null rather than throwing when no parameter has that name.
		/// </summary>
		protected override DbParameter GetParameter(string parameterName)
		{
			int index = this.IndexOf(parameterName);

			if (-1 == index)
			{
				return null;
			}
			else
			{
				return this.objects[index];
			}
		}
		protected override DbParameter GetParameter(int index)
		{
			return this.objects[index];
		}
		public override int IndexOf(string parameterName)
		{
			for (int i = 0; i < this.objects.Count; i++)
			{
				Parameter p = this.objects[i];

				if (null == p)
				{
					continue;
				}

				if (p.ParameterName == parameterName)
				{
					return i;
				}
			}

            return -1;
		}
		/// <summary>
		/// Foreign types give -1 rather than an exception; matching otherwise uses List.IndexOf,
		/// which relies on Parameter's Equals.
		/// </summary>
		public override int IndexOf(object value)
		{
			Parameter p = value as Parameter;

			if (null == p)
			{
				return -1;
			}

			return this.objects.IndexOf(p);
		}
		public override void Insert(int index, object value)
		{
			if (null == value)
			{
				throw new ArgumentNullException("value");
			}

			Parameter p = value as Parameter;

			if (null == p)
			{
				throw new ArgumentException("value is not of type " + typeof(Parameter));
			}

			this.objects.Insert(index, p);
		}
		public override bool IsFixedSize
		{
			get 
			{ 
				return false; 
			}
		}
		public override bool IsReadOnly
		{
			get 
			{ 
				return false; 
			}
		}
		public override bool IsSynchronized
		{
			get 
			{ 
				return false; 
			}
		}
		public override void Remove(object value)
		{
			if (null == value)
			{
				throw new ArgumentNullException("value");
			}

			Parameter p = value as Parameter;

			if (null == p)
			{
				throw new ArgumentException("value is not of type " + typeof(Parameter));
			}

			this.objects.Remove(p);
		}
		/// <summary>
		/// A name that matches nothing is ignored, and only the first parameter with that name is
		/// removed.
		/// </summary>
		public override void RemoveAt(string parameterName)
		{
			int index = this.IndexOf(parameterName);

			if (-1 == index)
			{
				return;
			}

			this.RemoveAt(index);
		}
		public override void RemoveAt(int index)
		{
			this.objects.RemoveAt(index);
		}
		/// <summary>
		/// Throws when the name is unknown, so unlike SetParameter(int) this overload never
		/// appends.
		/// </summary>
		protected override void SetParameter(string parameterName, DbParameter value)
		{
			int index = this.IndexOf(parameterName);

			if (-1 == index)
			{
				throw new ArgumentOutOfRangeException("parameterName", parameterName, "Unable to find data parameter with specified name.");
			}

			this.SetParameter(index, value);
		}

		/// <summary>
		/// Besides replacing an existing slot, an index equal to Count appends; e.g. with three
		/// items, index 3 adds a fourth and index 4 throws.
		/// </summary>
		protected override void SetParameter(int index, DbParameter value)
		{
			if (index < 0)
			{
				throw new ArgumentOutOfRangeException("index", index, "Index must be from 0 to Count.");
			}

			Parameter p = value as Parameter;

			if (null == p)
			{
				throw new ArgumentException("value is not of type " + typeof(Parameter));
			}

			if (index < this.objects.Count)
			{
				this.objects[index] = p;
			}
			else
			{
				if (index == this.objects.Count)
				{
					this.objects.Add(p);
				}
				else
				{
					throw new ArgumentOutOfRangeException("index", index, "Index must be from 0 to Count.");
				}
			}
		}
		public override object SyncRoot
		{
			get 
			{ 
				return this.objects; 
			}
		}
		/// <summary>
		/// The single backing store: every member reads or writes this list, and SyncRoot hands it
		/// out as the lock object.
		/// </summary>
		private List<Parameter> objects = new List<Parameter>(); 
	}
}
