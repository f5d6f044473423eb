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
			Root = new TrieNode(this, new TElement[0]);
		}

		public TrieNode Root { get; }

		/// <summary>
		/// Adds the value under its key; a key added twice keeps the later value.
		/// </summary>
		public void Add(KeyValuePair<TKey, TValue> item)
		{
			TrieNode node = Root;
			var path = new List<TElement>();
			using (IEnumerator<TElement> elements = getElements(item.Key))
			{
				while (elements.MoveNext())
				{
					path.Add(elements.Current);
					TrieNode child = null;
					if (!node.TryGetChild(elements.Current, ref child))
					{
						child = new TrieNode(this, path.ToArray());
						node.Children.Add(elements.Current, child);
					}
					node = child;
				}
			}
			node.HasValue = true;
			node.Value = item.Value;
		}

		public class TrieNode
		{
			private readonly Trie<TKey, TElement, TValue> trie;
			private readonly TElement[] path;

			internal TrieNode(Trie<TKey, TElement, TValue> trie, TElement[] path)
			{
				this.trie = trie;
				this.path = path;
				Children = new SortedList<TElement, TrieNode>(trie.comparer);
			}

			internal SortedList<TElement, TrieNode> Children { get; }

			/// <summary>The key that ends at this node.</summary>
			public TKey Key => trie.buildKey(path);

			public bool HasValue { get; internal set; }

			public TValue Value { get; internal set; }

			/// <summary>
			/// Gives the child reached by the element; leaves <paramref name="child"/> as it was when there is none.
			/// </summary>
			public bool TryGetChild(TElement element, ref TrieNode child)
			{
				TrieNode found;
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
