/*
 * Enumerates an InfoPropertyCategoryCollection by index, reading each category through the
 * collection's indexer when Current is accessed. The count comes from Size() once, at
 * construction, so later changes to the collection's size are not seen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
	[ComVisible(false)]
	internal class InfoPropertyCategoryCollectionEnumerator : IEnumerator<InfoPropertyCategory>, IDisposable
	{
		private InfoPropertyCategoryCollection m_p;

		private int m_index;

		private int m_num;

		public virtual bool MoveNext()
		{
			// Example with a count of 2: starting from -1, the calls give 0 (true), 1 (true), then
			// 2 (false). Further calls keep incrementing and return false.
			m_index = m_index + 1;
			return m_index < m_num;
		}

		public virtual void Reset()
		{
			// -1 is the before-start position; Current throws until MoveNext has run.
			m_index = -1;
		}

		object IEnumerator.Current
		{
			get
			{
				int index = m_index;
				if (index < 0 || index >= m_num)
				{
					throw new InvalidOperationException();
				}
				InfoPropertyCategory ret = m_p[index];
				GC.KeepAlive(this);
				return ret;
			}
		}

		public virtual InfoPropertyCategory Current
		{
			get
			{
				int index = m_index;
				if (index < 0 || index >= m_num)
				{
					throw new InvalidOperationException();
				}
				InfoPropertyCategory ret = m_p[index];
				GC.KeepAlive(this);
				return ret;
			}
		}

		internal InfoPropertyCategoryCollectionEnumerator(InfoPropertyCategoryCollection p)
		{
			this.m_p = p;
			m_num = p.Size();
			Reset();
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
