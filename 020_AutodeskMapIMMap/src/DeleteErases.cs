using System.Collections;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Map
{
	/// <summary>
	/// Collection of DeleteErase objects. Used internally.
	/// </summary>
	internal class DeleteErases : IEnumerable, IEnumerator
	{
		#region internal properties
		internal int Add(DeleteErase deleteErase)
		{
			// There is no duplicate check; GetRecord returns the first record whose data source
			// matches.
			return _deleteErases.Add(deleteErase);
		}
		/// <summary>
		/// Returns the DeleteErase record for a connection with the same data source. Returns null if not found.
		/// </summary>
		/// <param name="connectionIdentifier">Connection to look for</param>
		/// <returns></returns>
		internal DeleteErase GetRecord(ConnectionIdentifier connectionIdentifier)
		{
			// Linear search; records match by data source, not by connection instance.
			for(int i = 0, count = _deleteErases.Count; i < count; i++)
			{
				var deleteErase = (DeleteErase)_deleteErases[i];
				var identifier  = deleteErase.TBC.Identifier;
				if(connectionIdentifier.EqualsDataSource(identifier))
				{
					return deleteErase;
				}
			}
			return null;
		}
		#endregion
		#region IEnumerable Members

		/// <summary>
		/// The collection is its own enumerator, so nested or overlapping enumerations share one
		/// position, and each call restarts it.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			Reset();
			return this;
		}

		#endregion

		#region IEnumerator Members
		public void	Reset()
		{
			_enumeratorIndex = -1;
		}

		public bool	MoveNext()
		{
			// The index is advanced first, so Current is valid only after MoveNext has returned
			// true.
			return ++_enumeratorIndex < _deleteErases.Count;
		}

		object IEnumerator.Current
		{
			get {return _deleteErases[_enumeratorIndex];}
		}
		#endregion

        #region Private Members
        private ArrayList _deleteErases = new ArrayList();
		private int _enumeratorIndex = -1;
        #endregion
    }
}
