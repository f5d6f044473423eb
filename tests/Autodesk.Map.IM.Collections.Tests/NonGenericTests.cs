/*
 * Checks the non-generic collections: two ordered trees used through IDictionary, integer-keyed
 * hash tables that grow from a capacity of 2, a set's extraction of new items, and enumeration of
 * a linked list's nodes.
 */
using System;
using System.Collections;
using System.Linq;
using Xunit;

namespace Autodesk.Map.IM.Collections.Tests
{
    public class NonGenericTests
    {
        [Fact]
        public void OrderedTreesKeepKeysSortedThroughDeletes()
        {
            foreach (IDictionary tree in new IDictionary[] { new ScapegoatTree(), new SplayTree() })
            {
                foreach (int key in new[] { 40, 10, 70, 20, 60, 30, 50, 5, 65 })
                {
                    tree.Add(key, "v" + key);
                }
                // Adding an existing key throws instead of replacing its value.
                Assert.Throws<ArgumentException>(() => tree.Add(10, "again"));
                tree.Remove(40);
                // Delete of a key that was never added returns false rather than throwing.
                Assert.False(tree is ScapegoatTree scapegoat ? scapegoat.Delete(1) : ((SplayTree)tree).Delete(1));

                // With 40 removed, the eight remaining keys still come out in ascending order.
                Assert.Equal(new object[] { 5, 10, 20, 30, 50, 60, 65, 70 }, tree.Keys.Cast<object>().ToArray());
                Assert.Equal("v65", tree[65]);
            }
        }

        [Fact]
        public void IntegerKeyedMapsGrowAndRemove()
        {
            // Starting at capacity 2, the hundred inserts force repeated growth; keys spaced by
            // 1000000007 and negative keys exercise large and negative hash inputs.
            var longs = new HashtableLong(2);
            var ints = new HashMapInt32(2);
            for (int i = 0; i < 100; i++)
            {
                longs.Add(i * 1000000007L, i);
                ints.Add(-i, i);
            }
            // Put of an existing key returns false instead of overwriting.
            Assert.False(longs.Put(7 * 1000000007L, "x"));
            longs.Remove(7 * 1000000007L);
            ints.Remove(-7);

            Assert.Equal(99, longs.Count);
            Assert.False(longs.Contains(7 * 1000000007L));
            Assert.Equal(8, longs[8 * 1000000007L]);
            Assert.False(ints.Contains(-7));
            Assert.Equal(99, ints[-99]);
        }

        [Fact]
        public void NewElementsKeepsARepeatedNewItemOnce()
        {
            var set = new HashSet();
            set.Add("a");

            // Only "b" is new, and although it appears twice it is returned once.
            HashSet added = set.NewElements(new object[] { "b", "a", "b" });

            Assert.Equal(new object[] { "b" }, added.Cast<object>().ToArray());
        }

        [Fact]
        public void NodesCopyToAnArrayAsTheyAreEnumerated()
        {
            var list = new LinkedList(new object[] { "x", "y" });

            var copy = new ArrayList(list.Nodes);

            Assert.Equal(list.Nodes.Cast<object>().ToArray(), copy.ToArray());
            // Nodes enumerates the node objects, not the stored values, so the copy's first entry
            // is the list's head itself.
            Assert.Same(list.Head, copy[0]);
        }
    }
}
