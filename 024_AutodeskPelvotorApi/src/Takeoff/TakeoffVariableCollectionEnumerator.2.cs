/*
 * Walks a TakeoffVariableCollection by index, asking the collection for its cell count on every
 * MoveNext and Current call rather than caching it. The constructor calls Reset, so m_index starts
 * at -1 and MoveNext must run before Current is read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Internal.TakeoffApiImplementation;
using Autodesk.Pelvotor.Internal.ManagedHelpers.Extensions;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    internal partial class TakeoffVariableCollectionEnumerator : IEnumerator, IEnumerator<TakeoffVariable>
    {
		[return: MarshalAs(UnmanagedType.U1)]
		virtual public bool MoveNext()
		{
			// Pre-increment: the first call moves -1 to 0 and tests 0 < count, so an empty
			// collection returns false at once.
			return ++m_index < m_collection.GetNumCells();
		}

		virtual public void Reset()
		{
			m_index = -1;
		}

		object System.Collections.IEnumerator.Current
		{
			get
			{
				// Before the first MoveNext, or once past the end, Current throws
				// InvalidOperationException.
				if (m_index >= 0)
				{
					int furtherIndex = m_index;
					if (furtherIndex < m_collection.GetNumCells())
					{
						return m_collection.GetItem(furtherIndex);
					}
				}
				throw new System.InvalidOperationException();
			}
		}

		virtual public TakeoffVariable Current
		{
			get
			{
				if (m_index >= 0)
				{
					int furtherIndex = m_index;
					if (furtherIndex < m_collection.GetNumCells())
					{
						return m_collection.GetItem(furtherIndex);
					}
				}
				throw new System.InvalidOperationException();
			}
		}

        internal TakeoffVariableCollectionEnumerator(TakeoffVariableCollection collection)
		{
			m_collection = collection;
			Reset();
		}

		/// <summary>
		/// Holds no resources, so disposal does nothing.
		/// </summary>
		virtual protected void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
