using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Collections.Generic
{
	/// <summary>
	/// A prefix tree: each key is split into its elements, and each element leads one level down.
	/// A node holds a value when a key ends there.
	/// </summary>
	internal class Trie<TKey, TElement, TValue>
	{
		private readonly Func<TKey, IEnumerator<TElement>> getElements;
		private readonly Func<IList<TElement>, TKey> buildKey;
		private readonly IComparer<TElement> comparer;

		public Trie(Func<TKey, IEnumerator<TElement>> getElements, Comparison<TElement> compare, Func<IList<TElement>, TKey> buildKey)
		{
			this.getElements = getElements;
			this.buildKey = buildKey;
			comparer = Comparer<TElement>.Create(compare);
			Root = new Node(this, new TElement[0]);
		}

		public Node Root { get; }

		/// <summary>
		/// Adds the value under its key; a key added twice keeps the later value.
		/// </summary>
		public void Add(KeyValuePair<TKey, TValue> item)
		{
			Node node = Root;
			var path = new List<TElement>();
			using (IEnumerator<TElement> elements = getElements(item.Key))
			{
				while (elements.MoveNext())
				{
					path.Add(elements.Current);
					Node child = null;
					if (!node.TryGetChild(elements.Current, ref child))
					{
						child = new Node(this, path.ToArray());
						node.Children.Add(elements.Current, child);
					}
					node = child;
				}
			}
			node.HasValue = true;
			node.Value = item.Value;
		}

		public class Node
		{
			private readonly Trie<TKey, TElement, TValue> trie;
			private readonly TElement[] path;

			internal Node(Trie<TKey, TElement, TValue> trie, TElement[] path)
			{
				this.trie = trie;
				this.path = path;
				Children = new SortedList<TElement, Node>(trie.comparer);
			}

			internal SortedList<TElement, Node> Children { get; }

			/// <summary>The key that ends at this node.</summary>
			public TKey Key => trie.buildKey(path);

			public bool HasValue { get; internal set; }

			public TValue Value { get; internal set; }

			/// <summary>
			/// Gives the child reached by the element; leaves <paramref name="child"/> as it was when there is none.
			/// </summary>
			public bool TryGetChild(TElement element, ref Node child)
			{
				Node found;
				if (Children.TryGetValue(element, out found))
				{
					child = found;
					return true;
				}
				return false;
			}
		}
	}
}
