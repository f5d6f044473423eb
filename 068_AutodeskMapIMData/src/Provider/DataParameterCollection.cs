/*
 * Exposes a provider's parameter list as a public IDataParameterCollection of DataParameter
 * objects, while the entries themselves live in a CommonDataParameterCollection and the two layers
 * stay linked both ways. Each DataParameter passed in is bound to a CommonDataParameter before it
 * reaches the inner collection. When it has none, one is created through the owning command's
 * connection factory. Each CommonDataParameter coming out is handed back as its DataParameter
 * wrapper, or one is built for it. Count, the sync and flag properties, Clear and the name- and
 * index-based removals pass straight through. The explicit IList, ICollection and
 * IDataParameterCollection members check argument types and then forward to the public members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Provider
{
	/// <summary>
	/// Holds no entries of its own: Count, order and contents all come from the inner collection,
	/// so code holding that collection sees the same list.
	/// </summary>
	public class DataParameterCollection : IDataParameterCollection
	{
		/// <summary>
		/// Owning command; its connection supplies the factory that creates common parameters for
		/// DataParameter values that are not yet bound.
		/// </summary>
		private readonly Command command;
		/// <summary>
		/// Inner collection that stores the entries; this class only translates between
		/// DataParameter and CommonDataParameter.
		/// </summary>
		private readonly CommonDataParameterCollection dataParameterCollection;

		internal DataParameterCollection(Command command, CommonDataParameterCollection commonParameterCollection)
		{
			if (command == null)
			{
				throw new ArgumentNullException("command");
			}
			if (commonParameterCollection == null)
			{
				throw new ArgumentNullException("commonParameterCollection");
			}
			this.command = command;
			this.dataParameterCollection = commonParameterCollection;
			// Links the inner collection back to this wrapper; both arguments are checked first,
			// so a failed construction leaves the inner collection untouched.
			this.dataParameterCollection.Wrapper = this;
		}

		public Command Command
		{
			get
			{
				return this.command;
			}
		}

		/// <summary>
		/// Writes each parameter in enumeration order to consecutive slots starting at index; for
		/// example, three parameters with index 2 fill slots 2, 3 and 4. No size check is made
		/// first, so a short array fails in Array.SetValue after the earlier slots have been
		/// written.
		/// </summary>
		public void CopyTo(Array array, int index)
		{
			if (array == null)
			{
				throw new ArgumentNullException("array");
			}
			foreach (DataParameter parameter in this)
			{
				array.SetValue(parameter, index++);
			}
		}

		[DelegationMethod]
		public bool IsSynchronized
		{
			get
			{
				return this.dataParameterCollection.IsSynchronized;
			}
		}

		[DelegationMethod]
		public int Count
		{
			get
			{
				return this.dataParameterCollection.Count;
			}
		}

		[DelegationMethod]
		public object SyncRoot
		{
			get
			{
				return this.dataParameterCollection.SyncRoot;
			}
		}

		/// <summary>
		/// Iterator, so it runs lazily as the caller enumerates. It walks the inner collection and
		/// turns each CommonDataParameter into its attached DataParameter, or builds one around the
		/// common parameter when none is attached.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			foreach (CommonDataParameter commonParameter in this.dataParameterCollection)
			{
				DataParameter parameter = commonParameter.Wrapper;
				if (commonParameter.Wrapper == null)
				{
					parameter = new DataParameter(commonParameter);
				}
				yield return parameter;
			}
		}

		[DelegationMethod]
		public void RemoveAt(string parameterName)
		{
			// Null and empty names are both rejected with ArgumentNullException, here and in every
			// other name-based member.
			if (string.IsNullOrEmpty(parameterName))
			{
				throw new ArgumentNullException("parameterName");
			}
			this.dataParameterCollection.RemoveAt(parameterName);
		}

		[DelegationMethod]
		public bool Contains(string parameterName)
		{
			if (string.IsNullOrEmpty(parameterName))
			{
				throw new ArgumentNullException("parameterName");
			}
			return this.dataParameterCollection.Contains(parameterName);
		}

		[DelegationMethod]
		public int IndexOf(string parameterName)
		{
			if (string.IsNullOrEmpty(parameterName))
			{
				throw new ArgumentNullException("parameterName");
			}
			return this.dataParameterCollection.IndexOf(parameterName);
		}

		public DataParameter this[string parameterName]
		{
			get
			{
				if (string.IsNullOrEmpty(parameterName))
				{
					throw new ArgumentNullException("parameterName");
				}
				// Returns null when the inner collection has nothing for the name. Otherwise it
				// returns the attached DataParameter, or a new one built around the common
				// parameter.
				CommonDataParameter commonParameter = this.dataParameterCollection[parameterName];
				if (commonParameter == null)
				{
					return null;
				}
				DataParameter parameter = commonParameter.Wrapper;
				if (parameter == null)
				{
					parameter = new DataParameter(commonParameter);
				}
				return parameter;
			}
			set
			{
				if (string.IsNullOrEmpty(parameterName))
				{
					throw new ArgumentNullException("parameterName");
				}
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				// A DataParameter built by user code has no CommonDataParameter yet. The
				// connection's factory makes one from its Values, and the two are linked both
				// ways, so the getters can hand back this same DataParameter object later.
				CommonDataParameter commonParameter = value.CommonDataParameter;
				if (value.CommonDataParameter == null)
				{
					commonParameter = this.command.Connection.Identifier.Factory.CreateDataParameter(value.Values);
					commonParameter.Wrapper = value;
					value.CommonDataParameter = commonParameter;
				}
				this.dataParameterCollection[parameterName] = commonParameter;
			}
		}

		/// <summary>
		/// Binds value to a common parameter, creating one on first use as the name indexer does,
		/// and returns the index the inner collection's Add reports.
		/// </summary>
		public int Add(DataParameter value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			CommonDataParameter commonParameter = value.CommonDataParameter;
			if (value.CommonDataParameter == null)
			{
				commonParameter = this.command.Connection.Identifier.Factory.CreateDataParameter(value.Values);
				commonParameter.Wrapper = value;
				value.CommonDataParameter = commonParameter;
			}
			return this.dataParameterCollection.Add(commonParameter);
		}

		[DelegationMethod]
		public void RemoveAt(int index)
		{
			this.dataParameterCollection.RemoveAt(index);
		}

		/// <summary>
		/// Same binding step as Add, then inserts at index; range checks are left to the inner
		/// collection.
		/// </summary>
		public void Insert(int index, DataParameter value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			CommonDataParameter commonParameter = value.CommonDataParameter;
			if (value.CommonDataParameter == null)
			{
				commonParameter = this.command.Connection.Identifier.Factory.CreateDataParameter(value.Values);
				commonParameter.Wrapper = value;
				value.CommonDataParameter = commonParameter;
			}
			this.dataParameterCollection.Insert(index, commonParameter);
		}

		/// <summary>
		/// Binding happens even for removal, so calling this links an unbound value to a newly
		/// created common parameter.
		/// </summary>
		public void Remove(DataParameter value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			CommonDataParameter commonParameter = value.CommonDataParameter;
			if (value.CommonDataParameter == null)
			{
				commonParameter = this.command.Connection.Identifier.Factory.CreateDataParameter(value.Values);
				commonParameter.Wrapper = value;
				value.CommonDataParameter = commonParameter;
			}
			this.dataParameterCollection.Remove(commonParameter);
		}

		/// <summary>
		/// Tests for the bound common parameter. A value that was never bound is first given a
		/// freshly created common parameter, and it keeps that binding afterwards.
		/// </summary>
		public bool Contains(DataParameter value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			CommonDataParameter commonParameter = value.CommonDataParameter;
			if (value.CommonDataParameter == null)
			{
				commonParameter = this.command.Connection.Identifier.Factory.CreateDataParameter(value.Values);
				commonParameter.Wrapper = value;
				value.CommonDataParameter = commonParameter;
			}
			return this.dataParameterCollection.Contains(commonParameter);
		}

		[DelegationMethod]
		public void Clear()
		{
			this.dataParameterCollection.Clear();
		}

		/// <summary>
		/// Returns the inner collection's index for the bound common parameter, binding value first
		/// if it has none.
		/// </summary>
		public int IndexOf(DataParameter value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			CommonDataParameter commonParameter = value.CommonDataParameter;
			if (value.CommonDataParameter == null)
			{
				commonParameter = this.command.Connection.Identifier.Factory.CreateDataParameter(value.Values);
				commonParameter.Wrapper = value;
				value.CommonDataParameter = commonParameter;
			}
			return this.dataParameterCollection.IndexOf(commonParameter);
		}

		[DelegationMethod]
		public bool IsReadOnly
		{
			get
			{
				return this.dataParameterCollection.IsReadOnly;
			}
		}

		/// <summary>
		/// Index-based counterpart of the name indexer: a null from the inner collection gives
		/// null, otherwise the attached wrapper or a newly built one.
		/// </summary>
		public DataParameter this[int index]
		{
			get
			{
				CommonDataParameter commonParameter = this.dataParameterCollection[index];
				if (commonParameter == null)
				{
					return null;
				}
				DataParameter parameter = commonParameter.Wrapper;
				if (parameter == null)
				{
					parameter = new DataParameter(commonParameter);
				}
				return parameter;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				// Same binding step as the other setters, so the stored entry is always a
				// CommonDataParameter linked to a DataParameter.
				CommonDataParameter commonParameter = value.CommonDataParameter;
				if (value.CommonDataParameter == null)
				{
					commonParameter = this.command.Connection.Identifier.Factory.CreateDataParameter(value.Values);
					commonParameter.Wrapper = value;
					value.CommonDataParameter = commonParameter;
				}
				this.dataParameterCollection[index] = commonParameter;
			}
		}

		[DelegationMethod]
		public bool IsFixedSize
		{
			get
			{
				return this.dataParameterCollection.IsFixedSize;
			}
		}

		/// <summary>
		/// Gives provider-internal code direct access to the inner collection, bypassing the
		/// DataParameter translation.
		/// </summary>
		internal CommonDataParameterCollection CommonDataParameterCollection
		{
			get
			{
				return this.dataParameterCollection;
			}
		}

		/// <summary>
		/// Adds the items one at a time through Add. A null item throws partway through, and the
		/// items before it stay in the collection.
		/// </summary>
		[DelegationMethod]
		public void AddRange(IEnumerable<DataParameter> values)
		{
			if (values == null)
			{
				throw new ArgumentNullException("values");
			}
			foreach (DataParameter value in values)
			{
				Add(value);
			}
		}

		#region IDataParameterCollection implementation

		/// <summary>
		/// Explicit interface members repeat the argument checks, then forward to the typed members
		/// above, which check again.
		/// </summary>
		object IDataParameterCollection.this[string parameterName]
		{
			get
			{
				if (string.IsNullOrEmpty(parameterName))
				{
					throw new ArgumentNullException("parameterName");
				}
				return this[parameterName];
			}
			set
			{
				if (string.IsNullOrEmpty(parameterName))
				{
					throw new ArgumentNullException("parameterName");
				}
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				// A value that is not a DataParameter is rejected with ArgumentException; it is
				// never converted.
				DataParameter parameter = value as DataParameter;
				if (parameter == null)
				{
					throw new ArgumentException(Resources.ExceptionTextInvalidDataParameterType, "value");
				}
				this[parameterName] = parameter;
			}
		}

		bool IDataParameterCollection.Contains(string parameterName)
		{
			if (string.IsNullOrEmpty(parameterName))
			{
				throw new ArgumentNullException("parameterName");
			}
			return Contains(parameterName);
		}

		int IDataParameterCollection.IndexOf(string parameterName)
		{
			if (string.IsNullOrEmpty(parameterName))
			{
				throw new ArgumentNullException("parameterName");
			}
			return IndexOf(parameterName);
		}

		void IDataParameterCollection.RemoveAt(string parameterName)
		{
			if (string.IsNullOrEmpty(parameterName))
			{
				throw new ArgumentNullException("parameterName");
			}
			RemoveAt(parameterName);
		}

		#endregion

		#region IList implementation

		object IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				DataParameter parameter = value as DataParameter;
				if (parameter == null)
				{
					throw new ArgumentException(Resources.ExceptionTextInvalidDataParameterType, "value");
				}
				this[index] = parameter;
			}
		}

		/// <summary>
		/// Returns the index from the typed Add after the same type check the other IList members
		/// use.
		/// </summary>
		int IList.Add(object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			DataParameter parameter = value as DataParameter;
			if (parameter == null)
			{
				throw new ArgumentException(Resources.ExceptionTextInvalidDataParameterType, "value");
			}
			return Add(parameter);
		}

		void IList.Clear()
		{
			Clear();
		}

		bool IList.Contains(object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			DataParameter parameter = value as DataParameter;
			if (parameter == null)
			{
				throw new ArgumentException(Resources.ExceptionTextInvalidDataParameterType, "value");
			}
			return Contains(parameter);
		}

		int IList.IndexOf(object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			DataParameter parameter = value as DataParameter;
			if (parameter == null)
			{
				throw new ArgumentException(Resources.ExceptionTextInvalidDataParameterType, "value");
			}
			return IndexOf(parameter);
		}

		void IList.Insert(int index, object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			DataParameter parameter = value as DataParameter;
			if (parameter == null)
			{
				throw new ArgumentException(Resources.ExceptionTextInvalidDataParameterType, "value");
			}
			Insert(index, parameter);
		}

		bool IList.IsFixedSize
		{
			get
			{
				return IsFixedSize;
			}
		}

		bool IList.IsReadOnly
		{
			get
			{
				return IsReadOnly;
			}
		}

		void IList.Remove(object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value");
			}
			DataParameter parameter = value as DataParameter;
			if (parameter == null)
			{
				throw new ArgumentException(Resources.ExceptionTextInvalidDataParameterType, "value");
			}
			Remove(parameter);
		}

		void IList.RemoveAt(int index)
		{
			RemoveAt(index);
		}

		#endregion

		#region ICollection implementation

		/// <summary>
		/// Checks the array here, then forwards to the public CopyTo, which checks it again.
		/// </summary>
		void ICollection.CopyTo(Array array, int index)
		{
			if (array == null)
			{
				throw new ArgumentNullException("array");
			}
			CopyTo(array, index);
		}

		int ICollection.Count
		{
			get
			{
				return Count;
			}
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				return IsSynchronized;
			}
		}

		object ICollection.SyncRoot
		{
			get
			{
				return SyncRoot;
			}
		}

		#endregion

		#region IEnumerable implementation

		/// <summary>
		/// Forwards to the public iterator, so both ways of enumerating produce the same wrappers.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion

		#region Obsolete

		/// <summary>
		/// Kept for callers that still use ParameterType. It builds a DataParameter, adds it
		/// through the typed Add and discards the returned index.
		/// </summary>
		[Obsolete("ParameterType is obsolete, DbDataType instead.", false)]
		public void Add(string parameterName, ParameterType parameterType, object parameterValue, ParameterDirection parameterDirection)
		{
			Add(new DataParameter(parameterName, parameterType, parameterValue, parameterDirection));
		}

		public void Add(string parameterName, DbDataType parameterType, object parameterValue, ParameterDirection parameterDirection)
		{
			Add(new DataParameter(parameterName, parameterType, parameterValue, parameterDirection));
		}

		#endregion

		#region Convenience methods

		/// <summary>
		/// The convenience overloads choose the DbDataType from the value's CLR type, so an int
		/// becomes DbDataType.Int32 and a DateTime becomes DbDataType.DateTime. Each one adds the
		/// parameter with ParameterDirection.Input.
		/// </summary>
		public void Add(string parameterName, string parameterValue)
		{
			Add(parameterName, DbDataType.String, parameterValue, ParameterDirection.Input);
		}

		public void Add(string parameterName, int parameterValue)
		{
			Add(parameterName, DbDataType.Int32, parameterValue, ParameterDirection.Input);
		}

		public void Add(string parameterName, long parameterValue)
		{
			Add(parameterName, DbDataType.Int64, parameterValue, ParameterDirection.Input);
		}

		public void Add(string parameterName, double parameterValue)
		{
			Add(parameterName, DbDataType.Double, parameterValue, ParameterDirection.Input);
		}

		public void Add(string parameterName, DateTime parameterValue)
		{
			Add(parameterName, DbDataType.DateTime, parameterValue, ParameterDirection.Input);
		}

		#endregion

	}
}
