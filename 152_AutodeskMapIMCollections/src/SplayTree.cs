using System;
using System.Collections;
using Autodesk.Map.IM.Collections.Comparers;

namespace Autodesk.Map.IM.Collections
{
	#region Class SplayTree
	/// <summary>
	/// Represents a collection of key/value pairs that are sorted on the key. Uses a Splay Tree implementation.
	/// A Splay Tree is a self-balancing binary search tree. Item lookups are amortized O(log(n)), insertions are O(log(n)), and
	/// deletions are O(log(n)). A Splay Tree is good at storing nodes that are frequently accessed near each other in time.
	/// </summary>
	public class SplayTree : IDictionary
	{
		#region Private Class Node
		/// <summary>
		/// Node represents a node in the Splay Tree.
		/// </summary>
		private class Node 
		{
			public Node LeftChild;
			public Node RightChild;
			public object Key;
			public object Value;

			public Node(object key) 
			{
				this.Key = key;
			}

			public Node(object key, object value) 
			{
				this.Key = key;
				this.Value = value;
			}
		}
		#endregion

		#region ValuesCollection Class
		private class ValuesCollection : ICollection 
		{
			private SplayTree _outer;

			public ValuesCollection(SplayTree outer) 
			{
				_outer = outer;
			}

			public bool IsSynchronized 
			{
				get 
				{
					return false;
				}
			}

			public int Count 
			{
 
				get 
				{
					return _outer._count;
				}
			}

			/// <summary>
			/// This walks the tree's dictionary enumerator, so values come out in key order and the
			/// copy fails if the tree changes during it.
			/// </summary>
			public void CopyTo(Array array, int index) 
			{
				IDictionaryEnumerator e = _outer.GetEnumerator();
				while (e.MoveNext()) 
				{
					array.SetValue(e.Value, index++);
				}
			}

			public object SyncRoot 
			{
				get 
				{
					return _outer.SyncRoot;
				}
			}

			public IEnumerator GetEnumerator() 
			{
				return new Enumerator(this);
			}

			private class Enumerator : IEnumerator 
			{
				private IDictionaryEnumerator _enum;

				public Enumerator(ValuesCollection outer) 
				{
					_enum = outer._outer.GetEnumerator();
				}

				public void Reset() 
				{
					_enum.Reset();
				}

				public object Current 
				{
					get 
					{
						return _enum.Value;
					}
				}

				public bool MoveNext() 
				{
					return _enum.MoveNext();
				}
			}
		}
		#endregion ValuesCollection Class

		#region KeysCollection Class
		private class KeysCollection : ICollection 
		{
			private SplayTree _outer;

			public KeysCollection(SplayTree outer) 
			{
				_outer = outer;
			}

			public bool IsSynchronized 
			{
				get 
				{
					return false;
				}
			}

			public int Count 
			{
				get 
				{
					return _outer._count;
				}
			}

			public void CopyTo(Array array, int index) 
			{
				IDictionaryEnumerator e = _outer.GetEnumerator();
				while (e.MoveNext()) 
				{
					array.SetValue(e.Key, index++);
				}
			}

			public object SyncRoot 
			{
				get 
				{
					return _outer.SyncRoot;
				}
			}

			public IEnumerator GetEnumerator() 
			{
				return new Enumerator(this);
			}

			private class Enumerator : IEnumerator 
			{
				private IDictionaryEnumerator _enum;

				public Enumerator(KeysCollection outer) 
				{
					_enum = outer._outer.GetEnumerator();
				}

				public void Reset() 
				{
					_enum.Reset();
				}

				public object Current 
				{
					get 
					{
						return _enum.Key;
					}
				}

				public bool MoveNext() 
				{
					return _enum.MoveNext();
				}
			}
		}
		#endregion // KeysCollection

		#region Data Members
		private Node _root;
		private int _count;
		private IComparer _comparer;
		/// <summary>
		/// _version is compared only for equality by enumerators, so starting at Int32.MinValue
		/// just gives a fixed base that every change moves away from.
		/// </summary>
		private int _version = Int32.MinValue;

		private KeysCollection _keys;
		private ValuesCollection _values;
		#endregion

		#region Class SplayTree Implementation

		/// <summary>
		/// Initializes a new instance of SplayTree using the ComparableComparer.Instance singleton
		/// as the comparer.
		/// </summary>
		public SplayTree() : this (ComparableComparer.Instance) 
		{
		}

		/// <summary>
		/// Initializes a new instance of SplayTree with the supplied comparer.
		/// </summary>
		/// <param name="comparer">comparer to use when comparing the keys.</param>
		public SplayTree(IComparer comparer) 
		{
			_comparer = comparer;
		}

		/// <summary>
		/// Splays the tree (if there is a node whose key is key), and returns the node that holds the key. If
		/// no matching key/Node is found, or the tree is empty, null is returned. If addNodeIfNeeded is true, then
		/// a new node is added into the tree if the key is not already there.
		/// </summary>
		/// <param name="key">key to find a Node for in the tree.</param>
		/// <returns>Node whose key compares equal to key using the comparer.</returns>
		private Node Splay(object key, bool addNodeIfNeeded, out bool addedNode) 
		{
			addedNode = false;

			if (_root == null) 
			{
				// we need to add a node if root is null and we are asked to add
				// a node if not found.
				if (addNodeIfNeeded) 
				{
					// Creating the first node sets _count to 1 outright; the tree is empty here,
					// so nothing is lost.
					_root = new Node(key);
					addedNode = true;
					_count = 1;
					_version++;
				}

				// else root is null and we don't need to add the node, so just return root.
				return _root;
			}

			Node current = _root;
			Node leftSubtreeMax = null, leftSubtree = null, rightSubtreeMin = null, rightSubtree = null;
			Node temp;
			// Every path out of this loop calls ReassembleTree and bumps _version, so even a plain
			// lookup (Get, Contains, the indexer getter) reshapes the tree and invalidates any
			// open enumerator.
			int comparisonResult = _comparer.Compare((object ) key, (object) current.Key);

			// this loop will bring the closest match in the tree to the top of the tree.
			while (true) 
			{
				if (comparisonResult < 0) 
				{
					// key < current; means go left
					if ((temp = current.LeftChild) == null) 
					{
						if (addNodeIfNeeded) 
						{
							temp = new Node(key);
							current.LeftChild = temp;
							addedNode = true;
							_count++;
							// Forcing the result to 0 makes the next pass through the loop hit a
							// "found" branch, which reassembles the tree with the new node on top.
							comparisonResult = 0; // return temp as root.
						} 
						else 
						{
							// On a miss the last node visited becomes the root and null is
							// returned; the tree still changed shape, so _version moves as well.
							ReassembleTree(current, leftSubtree, leftSubtreeMax, rightSubtreeMin, rightSubtree);
							_version++;						
							return null;
						}
					} 
					else 
					{
						comparisonResult = _comparer.Compare((object ) key, (object) temp.Key);
					}

					if (comparisonResult < 0) 
					{
						// key < temp < current; rotate current to the right of temp.
						if (temp.LeftChild == null) 
						{
							if (addNodeIfNeeded) 
							{
								temp.LeftChild = new Node(key);
								addedNode = true;
								_count++;
								// The new node is found on the next comparison step, so it ends up
								// at the root with the split subtrees hung below it.
								comparisonResult = 0; // the new node becomes the root.
							}
							else 
							{
								AddToRightTree(current, ref rightSubtreeMin, ref rightSubtree);
								current.LeftChild = null;

								ReassembleTree(temp, leftSubtree, leftSubtreeMax, rightSubtreeMin, rightSubtree);
								_version++;						
								return null;
							}
						} 
						else 
						{
							comparisonResult = _comparer.Compare((object) key, (object) temp.LeftChild.Key);
						}

						// after the rotation temp holds current on its right, so temp is added to the right tree.
						AddToRightTree(temp, ref rightSubtreeMin, ref rightSubtree);
						// move temp.RightChild which should be smaller than current to current.LeftChild
						current.LeftChild = temp.RightChild;
						temp.RightChild = current;
						current = temp.LeftChild;
						temp.LeftChild = null;
					} 
					else if (comparisonResult > 0) 
					{
						// temp < key < current; temp is added to the left tree, current to the right tree.
						if (temp.RightChild == null) 
						{
							if (addNodeIfNeeded) 
							{
								temp.RightChild = new Node(key);
								addedNode = true;
								_count++;
								comparisonResult = 0; // the new node becomes the root.
							}
							else 
							{
								AddToRightTree(current, ref rightSubtreeMin, ref rightSubtree);
								current.LeftChild = null;

								ReassembleTree(temp, leftSubtree, leftSubtreeMax, rightSubtreeMin, rightSubtree);
								_version++;						
								return null;
							}
						} 
						else 
						{
							comparisonResult = _comparer.Compare((object) key, (object) temp.RightChild.Key);
						}

						// A zig-zag step: temp goes to the left tree and current to the right
						// tree, each cut from the child that keeps the search going.
						AddToLeftTree(temp, ref leftSubtree, ref leftSubtreeMax);
						AddToRightTree(current, ref rightSubtreeMin, ref rightSubtree);
						current.LeftChild = null;
						current = temp.RightChild;
						temp.RightChild = null;					
					} 
					else 
					{
						// key == temp < current; temp becomes the root, current is added to the right tree.
						AddToRightTree(current, ref rightSubtreeMin, ref rightSubtree);
						current.LeftChild = null;

						ReassembleTree(temp, leftSubtree, leftSubtreeMax, rightSubtreeMin, rightSubtree);					
						_version++;						
						return temp;
					}
				}
				else if (comparisonResult > 0) // key > current; means go right
				{
					if ((temp = current.RightChild) == null) 
					{
						if (addNodeIfNeeded) 
						{
							temp = new Node(key);
							current.RightChild = temp;
							addedNode = true;
							_count++;
							comparisonResult = 0; // return temp as root.
						}
						else 
						{
							ReassembleTree(current, leftSubtree, leftSubtreeMax, rightSubtreeMin, rightSubtree);
							_version++;						
							return null;
						}
					} 
					else 
					{
						comparisonResult = _comparer.Compare((object ) key, (object) temp.Key);
					}

					if (comparisonResult > 0) 
					{
						if (temp.RightChild == null) 
						{
							if (addNodeIfNeeded) 
							{
								temp.RightChild = new Node(key);
								addedNode = true;
								_count++;
								comparisonResult = 0; // the new node becomes the root.
							}
							else 
							{
								AddToLeftTree(current, ref leftSubtree, ref leftSubtreeMax);
								current.RightChild = null;

								ReassembleTree(temp, leftSubtree, leftSubtreeMax, rightSubtreeMin, rightSubtree);
								_version++;						
								return null;
							}
						} 
						else 
						{
							comparisonResult = _comparer.Compare((object) key, (object) temp.RightChild.Key);
						}

						// current < temp < key; rotate current to the left of temp and add temp to the left tree.
						AddToLeftTree(temp, ref leftSubtree, ref leftSubtreeMax);
						current.RightChild = temp.LeftChild;
						temp.LeftChild = current;
						current = temp.RightChild;
						temp.RightChild = null;
					} 
					else if (comparisonResult < 0) 
					{
						if (temp.LeftChild == null) 
						{
							if (addNodeIfNeeded) 
							{
								temp.LeftChild = new Node(key);
								addedNode = true;
								_count++;
								comparisonResult = 0; // the new node becomes the root.
							}
							else 
							{
								AddToLeftTree(current, ref leftSubtree, ref leftSubtreeMax);
								current.RightChild = null;

								ReassembleTree(temp, leftSubtree, leftSubtreeMax, rightSubtreeMin, rightSubtree);
								_version++;						
								return null;
							}
						} 
						else 
						{
							comparisonResult = _comparer.Compare((object) key, (object) temp.LeftChild.Key);
						}

						// current < key < temp; temp is added to the right tree, current to the left tree.
						AddToRightTree(temp, ref rightSubtreeMin, ref rightSubtree);
						AddToLeftTree(current, ref leftSubtree, ref leftSubtreeMax);
						current.RightChild = null;
						current = temp.LeftChild;
						temp.LeftChild = null;
					} 
					else 
					{
						// key == temp > current; temp becomes the root, current is added to the left tree.
						AddToLeftTree(current, ref leftSubtree, ref leftSubtreeMax);
						current.RightChild = null;

						ReassembleTree(temp, leftSubtree, leftSubtreeMax, rightSubtreeMin, rightSubtree);
						_version++;						
						return temp;
					}
				} 
				else 
				{
					ReassembleTree(current, leftSubtree, leftSubtreeMax, rightSubtreeMin, rightSubtree);
					_version++;						
					return current;
				}
			}
		}

		//
		// Insertion to a tree requires breaking the 1st tree into 2 (one with all the nodes with entries smaller
		// than the inserted key and another with all the entries greater than the key). When choosing the smaller
		// tree we remember the max node of the tree (the biggest entry in the tree so far) so that when we are
		// going forward and adding newer (smaller) elements to it, we know to set node.RightChild. If it was not
		// set offset the tree by 1 element.
		//
		private static void AddToLeftTree(Node node, ref Node leftTree, ref Node maxNodeOfLeftTree) 
		{
			// maxNodeOfLeftTree is the rightmost node of the left tree, so every node added later
			// is larger and is linked as its right child. For example, adding 3 and then 5 gives 3
			// with a right child of 5, and 5 becomes the new max.
			if (leftTree != null) 
			{
				maxNodeOfLeftTree.RightChild = node;
			}
			else 
			{
				leftTree = node;
			}
			maxNodeOfLeftTree = node;
		}

		private static void AddToRightTree(Node node, ref Node rightTree, ref Node minNodeOfRightTree) 
		{
			// minNodeOfRightTree is the leftmost node of the right tree, so every node added later
			// is smaller and is linked as its left child. The tree and its min are assigned on the
			// first add.
			if (rightTree != null) 
			{
				minNodeOfRightTree.LeftChild = node;
			}
			else 
			{
				rightTree = node;
			}
			minNodeOfRightTree = node;
		}

		/// <summary>
		/// The root's own children go to the inner edges of the side trees: its left child under
		/// the left tree's max, its right child under the right tree's min. This keeps key order
		/// across the whole tree.
		/// </summary>
		private void ReassembleTree(Node root, Node leftTree, Node maxNodeOfLeftTree, Node rightTree, Node minNodeOfRightTree) 
		{
			if (leftTree != null) 
			{
				maxNodeOfLeftTree.RightChild = root.LeftChild;
				root.LeftChild = leftTree;
			}

			if (rightTree != null) 
			{
				minNodeOfRightTree.LeftChild = root.RightChild;
				root.RightChild = rightTree;
			}

			_root = root;
		}

		/// <summary>
		/// Inserts a new entry into the Splay Tree if "key" is not already present. If "key" is already present,
		/// the old value is kept.
		/// </summary>
		/// <param name="key">Key of the entry to add.</param>
		/// <param name="value">Value of the entry to add.</param>
		/// <returns>true if a new entry was inserted. False if the key was already present.</returns>
		public bool Put(object key, object value) 
		{
			// An existing key keeps its old value; use the indexer setter to overwrite it.
			bool added;
			Node root = Splay(key, true, out added);
			if (added) 
			{
				root.Value = value;			
			}
			return added;
		}

		/// <summary>
		/// Gets the value associated with key if key is present in the tree. Otherwise null is returned. 
		/// As a side effect, the key/value pair is brought to the top of the Splay Tree. Amortized lookup time
		/// is O(3 log(n)).
		/// </summary>
		/// <param name="key">Key to get the value for.</param>
		/// <param name="found">flag which is set if the key is found in the tree and false otherwise.</param>
		/// <returns>value or null if not found (found flag is also set if not found).</returns>
		public object Get(object key, out bool found) 
		{
			bool added;
			Node root = Splay(key, false, out added);
			
			if (root != null) 
			{
				found = true;
				return root.Value;
			}

			found = false;
			return null;
		}

		/// <summary>
		/// Deletes the entry specified by key from the Splay Tree.
		/// </summary>
		/// <param name="key">Key to delete.</param>
		/// <returns>true if the key was deleted successfully. False otherwise (because the key was not present in the first place).</returns>
		public bool Delete(object key) 
		{
			bool found;
			GetAndDelete(key, out found);
			return found;
		}

		/// <summary>
		/// Gets the value corresponding to the specified key and deletes it from the Splay Tree.
		/// </summary>
		/// <param name="key">Key to look for amd delete.</param>
		/// <param name="found">flag which is set if the key is found in the tree and false otherwise.</param>
		/// <returns>Value corresponding to the key or null if not found (found flag is also set if not found).</returns>
		public object GetAndDelete(object key, out bool found) 
		{
			bool added;
			Node root = Splay(key, false, out added);

			if (root == null) 
			{
				found = false;
				return null;
			} 
			
			found = true;

			object retVal = root.Value;

			if (root.LeftChild == null) 
			{
				_root = root.RightChild;
			} 
			else 
			{
				_root = root.LeftChild;
				// find the max element of this subtree.
				Node max;
				// The largest key of the left subtree has no right child once splayed, so the
				// deleted root's right subtree can be attached there.
				for (max = _root; max.RightChild != null; max = max.RightChild) 
				{}

				// this puts the max element at the root, so the root has no right child.
				Splay(max.Key, false, out added);
				// make the right child of the root as the previous right child of the original root.
				_root.RightChild = root.RightChild;
			}

			// The inner Splay already bumped _version, and the count drops only after the tree is
			// relinked.
			_count--;
			_version++;

			return retVal;
		}

		/// <summary>
		/// Returns a bool indicating whether this Splay Tree is read-only (always returns false);
		/// </summary>
		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Returns an IDictionaryEnumerator which is used to enumerate entries in the Splay Tree. Note that the order
		/// in which entries are returned is sorted by key.
		/// </summary>
		/// <returns>IDictionaryEnumerator on this Splay Tree.</returns>
		public IDictionaryEnumerator GetEnumerator() 
		{
			return new Enumerator(this);
		}

		#region Class Enumerator
		private class Enumerator : IDictionaryEnumerator 
		{
			private SplayTree _outer;
			private int _version;
			private Stack _parents;
			private Node _current;

			public Enumerator(SplayTree outer) 
			{
				_outer = outer;
				Reset();
			}

			public object Key 
			{
				get 
				{
					// _current is null before the first MoveNext and after the end, so reading
					// Key, Value or Entry there throws.
					if (_current == null) 
					{
						throw new InvalidOperationException();
					}
					return _current.Key;
				}
			}

			public object Value 
			{
				get 
				{
					if (_current == null) 
					{
						throw new InvalidOperationException();
					}
					return _current.Value;
				}
			}

			public DictionaryEntry Entry 
			{
				get 
				{
					if (_current == null) 
					{
						throw new InvalidOperationException();
					}
					return new DictionaryEntry(_current.Key, _current.Value);
				}
			}

			/// <summary>
			/// Reset takes the tree's current version, so an enumerator can be reused after changes
			/// as long as it is reset first.
			/// </summary>
			public void Reset() 
			{
				_version = _outer._version;
				_parents = new Stack();
				_current = null;
			}

			public object Current 
			{
				get 
				{
					return this.Entry;
				}
			}

			/// <summary>
			/// Each step is an in-order walk driven by an explicit parent stack. Because lookups
			/// also bump _version, any Get or Contains between MoveNext calls makes the next call
			/// throw.
			/// </summary>
			public bool MoveNext() 
			{
				#region in-order enumeration algorithm
				// modification
				if (_version != _outer._version || _parents == null) 
				{
					throw new InvalidOperationException();
				}

				Node tmp;

				if (_current == null) 
				{
					// 1st call to MoveNext after reset.
					_current = _outer._root;

					if (_current == null) 
					{
						// this is for the case wherein outer._root was never set.
						_parents = null;
						return false;
					}
				} 
				else 
				{
					if (_current.RightChild != null) 
					{
						// current is done, need to go to the right tree. Put current onto parent stack.
						_parents.Push(_current);
						_current = _current.RightChild;
					} 
					else 
					{

						// Climb up the parent stack, skipping parents whose right subtree has just
						// been finished; the first parent reached from its left side is the next
						// key.
						do 
						{
							if (_parents.Count == 0) 
							{
								// this means we reached the last node, can't go up anymore.
								_parents = null;
								_current = null;
								return false;
							}
							tmp = (Node) _parents.Pop();

							if (tmp.RightChild != _current) 
							{
								_current = tmp;
								break;
							} 

							if (_parents.Count == 0) 
							{
								// this means we reached the last node, can't go up anymore.
								_parents = null;
								_current = null;
								return false;
							}

							_current = (Node) _parents.Pop();
						} while (_current.RightChild == tmp);

						return true;
					}
				}

				// Descend to the leftmost node, pushing ancestors so the climb loop can revisit
				// them in order.
				while (true) 
				{
					tmp = _current.LeftChild;

					if (tmp == null) 
					{
						return true;
					}

					_parents.Push(_current);
					// This looks two levels down per pass; when the grandchild is null, tmp is the
					// leftmost node and current is already on the stack.
					_current = tmp.LeftChild;
					
					if (_current == null) 
					{
						_current = tmp;
						return true;
					} 

					_parents.Push(tmp);
				}
				#endregion
			}
		}
		#endregion Class Enumerator

		/// <summary>
		/// Returns a flag indicating whether this type of dictionary can have values added/removed after it is
		/// constructed. It always returns false (ie. Keys/Values can always be added, removed).
		/// </summary>
		public bool IsFixedSize 
		{
			get 
			{
				return false;
			}
		}

		/// <summary>
		/// Returns a flag indicating whether this Splay Tree is synchronized (thread safe). It always
		/// returns false,
		/// </summary>
		public bool IsSynchronized 
		{
			get 
			{
				return false;
			}
		}

		/// <summary>
		/// Returns the number of entries that are present in the Splay Tree.
		/// </summary>
		public int Count 
		{
			get 
			{
				return _count;
			}
		}

		/// <summary>
		/// Copies the entries in the Splay Tree to the passed in array. Note that the indices of the entries
		/// are in the increasing order of the keys (according to the comparer that is used for insertion/lookup
		/// of entries in the Splay Tree).
		/// </summary>
		/// <param name="array">Array to copy the entries into.</param>
		/// <param name="index">Index at which to start copying the entries into the array.</param>
		public void CopyTo(Array array, int index) 
		{
			// Entries land in key order starting at index; the array must have room for Count
			// items from there, or SetValue throws.
			IDictionaryEnumerator e = this.GetEnumerator();
			while (e.MoveNext()) 
			{
				array.SetValue(e.Entry, index++);
			}
		}

		/// <summary>
		/// Returns the instance used to synchronize thread access (this instance; the class itself is not thread-safe).
		/// </summary>
		public object SyncRoot 
		{
			get 
			{
				return this;
			}
		}

		IEnumerator IEnumerable.GetEnumerator() 
		{
			return this.GetEnumerator();
		}

		/// <summary>
		/// Gets or sets the value associated with 'key'. Setting the value does not affect the sorted order of
		/// Splay Tree since the Key is not changed.
		/// </summary>
		public object this[object key]
		{
			// A missing key and a key stored with a null value both return null here; use Get with
			// its found flag to tell them apart.
			get 
			{
				bool added;
				Node root = Splay(key, false, out added);

				if (root == null) 
				{
					return null;
				}
				return root.Value;
			}
			set 
			{
				bool added;
				// Unlike Put, this overwrites the value of an existing key and adds the key if it
				// is missing.
				Node root = Splay(key, true, out added);
				root.Value = value;
			}
		}

		/// <summary>
		/// Deletes key and the associated value from the Splay Tree. Throws an exception if the 'key'
		/// is not present in the Splay Tree.
		/// </summary>
		/// <param name="key">Key to delete.</param>
		public void Remove(object key) 
		{
			bool found;
			GetAndDelete(key, out found);
			if (!found) 
			{
				// This differs from Delete, which returns false for a missing key instead of
				// throwing.
				throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Returns whether 'key' is present in the Splay Tree.
		/// </summary>
		/// <param name="key">Key to attempt to find in the Splay Tree.</param>
		/// <returns>true if the key is present.</returns>
		public bool Contains(object key) 
		{
			bool added;
			return Splay(key, false, out added) != null;
		}

		/// <summary>
		/// Clears the Splay Tree of any values that might be present.
		/// </summary>
		public void Clear() 
		{
			// Dropping the root releases all nodes; the version bump makes any open enumerator
			// throw.
			_root = null;
			_count = 0;
			_version++;
		}

		/// <summary>
		/// Returns a collection of All of the values present in the Splay Tree.
		/// </summary>
		public ICollection Values 
		{
			get 
			{
				// The view is created once and reused; it reads the live tree, so Count and
				// enumeration always reflect the current contents.
				if (_values == null) 
				{
					_values = new ValuesCollection(this);
				}
				return _values;
			}
		}

		/// <summary>
		/// Adds 'key' and the associated values to the Splay Tree. Throws an exception if the key
		/// was already present in the Splay Tree.
		/// </summary>
		/// <param name="key">Key of the value to add to the Splay Tree.</param>
		/// <param name="value">Value to be associated with the key (can be null).</param>
		public void Add(object key, object value) 
		{
			// Put leaves an existing value untouched, so a duplicate key throws here and the tree
			// is not changed.
			if (!this.Put(key, value)) 
			{
				throw new ArgumentException();
			}
		}

		/// <summary>
		/// Returns a collection of All of the keys present in the Splay Tree.
		/// </summary>
		public ICollection Keys 
		{
			get 
			{
				if (_keys == null) 
				{
					// Like Values, this is a live view built on first use and shared by later
					// calls.
					_keys = new KeysCollection(this);
				}
				return _keys;
			}
		}
		#endregion // Class SplayTree Implementation
	}
	#endregion SplayTree

}
