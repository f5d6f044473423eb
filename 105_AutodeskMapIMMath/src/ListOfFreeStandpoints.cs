using System;
using System.Collections;

namespace Autodesk.Map.IM.Math
{
	/// <summary>
	/// List of Free Standpoints by order of best possible positioning.
	/// </summary>
	public class ListOfFreeStandpoints : IList
	{
		private ArrayList _list;

		/// <summary>
		/// Constructor of a class.
		/// </summary>
		public ListOfFreeStandpoints ()
		{
			_list = new ArrayList ( );
		}

		/// <summary>
		/// Copy constructor. Deep copy of the list packed in parameter.
		/// This method doesn't check equality of two FS.
		/// </summary>
		/// <param name="list">The list to deep copy.</param>
		public ListOfFreeStandpoints(ListOfFreeStandpoints list)
		{
			_list = new ArrayList();
			foreach(FreeStandpoint fs in list)
			{
				// FreeStandpoint is a struct, so each copy is a value copy; Point3D is shared only
				// if it is a reference type.
				FreeStandpoint freeS = new FreeStandpoint(fs.Point, fs.Distance, fs.Orientation, fs.Unit);
				_list.Add(freeS);
			}
		}

		#region IList Members
				
		/// <summary>
		/// Removes the element at the index given in parameter.
		/// </summary>
		/// <param name="index">The index of element deleted.</param>
		public virtual void RemoveAt(int index)
		{
			_list.RemoveAt(index);
		}

		/// <summary>
		/// Adds the element 'what' into the list after index.
		/// </summary>
		/// <param name="index">Index from where the element should be inserted.</param>
		/// <param name="what">The element to add.</param>
		public virtual void Insert(int index, object what)
		{
			// The cast throws on an object that is not a FreeStandpoint, so only standpoints enter
			// the list.
			_list.Insert(index,(FreeStandpoint)what);
		}

		/// <summary>
		/// Inserts the x standpoint into the list at the proper position.
		/// </summary>
		/// <param name="index">The index from where the element should be inserted.</param>
		/// <param name="what">The free standpoint to insert.</param>
		public virtual void  Insert(int index, FreeStandpoint what)
		{
			_list.Insert(index, what);
		}

		public virtual void Remove(object what)
		{
			// Matching goes through FreeStandpoint.Equals, which counts undefined distances and
			// orientations as equal.
			_list.Remove(what);
		}

		public virtual void Remove(FreeStandpoint what)
		{
			_list.Remove(what);
		}

		public virtual bool Contains(object what)
		{
			return (_list.Contains(what));
		}

		public virtual bool Contains(FreeStandpoint what)
		{
			return (_list.Contains(what));
		}

		public virtual void Clear()
		{
			_list.Clear();
		}

		public virtual int IndexOf(object what)
		{
			return _list.IndexOf(what);
		}

		public virtual int IndexOf(FreeStandpoint what)
		{
			return _list.IndexOf(what);
		}

		public virtual int Add(object what)
		{
			return _list.Add((FreeStandpoint)what);
		}

		public virtual int Add(FreeStandpoint what)
		{
			return _list.Add(what);
		}

		public virtual void Reverse()
		{
			_list.Reverse();
		}

		public virtual void Reverse(int index, int count)
		{
			// Partial reversal is not supported; only the whole list can be reversed.
			throw new NotSupportedException();
		}


		public virtual bool IsReadOnly
		{
			get{return _list.IsReadOnly;}
		}

		object IList.this[int index]
		{
	        get {return _list[index]; }
			set {_list[index] = (FreeStandpoint)value; }
		}

		/// <summary>
		/// Defines the posibility to access an element from the class via the classical synthax:
		/// standpointsList[2].
		/// </summary>
		public virtual FreeStandpoint this[int index]
		{
			get {return (FreeStandpoint)_list[index]; }
			set {_list[index] = value; }
		}

		public virtual bool IsFixedSize
		{
			get{return _list.IsFixedSize;}
		}

		#endregion

		#region ICollection Members

		public virtual void CopyTo(Array array, int index)
		{
			_list.CopyTo(array, index);
		}

		public virtual void CopyTo(FreeStandpoint[] lpArray, int index)
		{
			_list.CopyTo(lpArray, index);
		}

		public virtual bool IsSynchronized
		{
			get
			{
				return _list.IsSynchronized;
			}
		}
		
		public virtual int Count
		{
			get{return _list.Count;}
		}

		public virtual object SyncRoot
		{
			get
			{
				return _list.SyncRoot;
			}
		}
		
		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Enumeration of a list of free standpoints.
		/// </summary>
		public virtual IEnumerator GetEnumerator ( )
		{
			return new Enumerator ( _list );
		}
		
		/// <summary>
		/// Enumerator on ListOfFreeStandpoints
		/// SetUp for the front end programming.
		/// </summary>
		private class Enumerator : IEnumerator
		{
			private int _idx;
			private ArrayList _list;
			
			public Enumerator ( ArrayList list )
			{
				// The enumerator reads the live list, so changes during enumeration are seen, not
				// reported as errors.
				_list = list;
				Reset();
			}            
           
			public void Reset ( )
			{
				_idx = -1;
			}
			
			public bool MoveNext ( )
			{
				// Stops once _idx reaches the last index, Count - 1.
				if ( _idx > _list.Count-2 ) 
					return false;
				_idx ++;
				return true;
			}
			
			public object Current
			{
				get
				{
					if ( _idx < 0 || _idx >= _list.Count ) 
						return null;
					return _list[_idx];
				}
			}
		}

		#endregion

	}
}
