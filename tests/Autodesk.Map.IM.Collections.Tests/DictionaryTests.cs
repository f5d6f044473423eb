/*
 * Runs one dictionary contract over a hash map and four kinds of search tree, then covers set
 * operations, order-free pairs, a container manipulator and a hash map holding several values per
 * key. Across these types, Put returns false and keeps the existing entry when the key is already
 * present. Delete of an absent key throws ArgumentException, while GetAndRemove reports the same
 * case by returning false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic.Comparers;
using Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Xunit;

namespace Autodesk.Map.IM.Collections.Tests
{
    public class DictionaryTests
    {
        /// <summary>
        /// Each map comes with a flag that is true when its Keys enumerate in ascending order; the
        /// hash map's keys are sorted before comparing.
        /// </summary>
        public static IEnumerable<object[]> Maps()
        {
            yield return new object[] { new HashMap<int, string>(), false };
            yield return new object[] { new AVLTree<int, string>(Int32Comparer.Instance), true };
            yield return new object[] { new BTree<int, string>(Int32Comparer.Instance, 3), true };
            yield return new object[] { new RedBlackTree<int, string>(Int32Comparer.Instance), true };
            yield return new object[] { new SplayTree<int, string>(Int32Comparer.Instance), true };
        }

        [Theory]
        [MemberData(nameof(Maps))]
        public void PutKeepsTheFirstValueAndDeleteOfAMissingKeyThrows(ITbDictionary<int, string> map, bool sorted)
        {
            // Thirteen keys in scrambled order, so the trees insert on both sides and must
            // reorganise.
            int[] keys = { 50, 7, 93, 12, 61, 3, 88, 25, 70, 41, 9, 99, 1 };
            foreach (int key in keys)
            {
                Assert.True(map.Put(key, "v" + key));
            }
            // The duplicate Put is refused, so the value stays "v7" and the count stays 13.
            Assert.False(map.Put(7, "other"));
            Assert.Equal("v7", map[7]);
            Assert.Equal(keys.Length, map.Count);
            Assert.Contains("v93", map.Values);
            Assert.DoesNotContain("other", map.Values);

            // The first removal hands out "v93"; the second finds nothing and returns false
            // instead of throwing.
            Assert.True(map.GetAndRemove(93, out string removed));
            Assert.Equal("v93", removed);
            Assert.False(map.GetAndRemove(93, out removed));
            map.Delete(3);
            // Unlike GetAndRemove, Delete of an already removed key throws.
            Assert.Throws<ArgumentException>(() => map.Delete(3));
            Assert.False(map.ContainsKey(3));

            // The eleven keys left, in ascending order, which the sorted maps must reproduce
            // directly.
            int[] expected = keys.Where(k => k != 93 && k != 3).OrderBy(k => k).ToArray();
            int[] actual = map.Keys.ToArray();
            Assert.Equal(expected, sorted ? actual : actual.OrderBy(k => k).ToArray());
        }

        [Fact]
        public void HashSetIntersectionAndDifferenceGoThroughTheSetLookup()
        {
            var small = new Generic.HashSet<int>(Int32EqualityComparer.Instance) { 1, 2, 3, 4 };
            var large = new Generic.HashSet<int>(Int32EqualityComparer.Instance) { 3, 4, 5, 6, 7, 8 };

            // The intersection is the same whichever set comes first; results are sorted because
            // hash sets give no order.
            Assert.Equal(new[] { 3, 4 }, Generic.HashSet<int>.Intersection(Int32EqualityComparer.Instance, small, large).OrderBy(i => i));
            Assert.Equal(new[] { 3, 4 }, Generic.HashSet<int>.Intersection(Int32EqualityComparer.Instance, large, small).OrderBy(i => i));
            // Difference keeps the items of the first set that the second lacks: 5 to 8 from
            // large.
            Assert.Equal(new[] { 5, 6, 7, 8 }, Generic.HashSet<int>.Difference(Int32EqualityComparer.Instance, large, small).OrderBy(i => i));
            Assert.False(small.Put(2));
            small.Delete(2);
            Assert.Throws<ArgumentException>(() => small.Delete(2));
        }

        [Fact]
        public void BTreeSetKeepsItsItemsInOrder()
        {
            // The tree set enumerates its items in ascending order regardless of insertion order.
            var set = new BTreeSet<int>(Int32Comparer.Instance, 3);
            foreach (int i in new[] { 9, 4, 7, 1, 8, 2, 6, 3, 5 })
            {
                Assert.True(set.Put(i));
            }
            Assert.False(set.Put(4));
            set.Delete(4);
            Assert.Throws<ArgumentException>(() => set.Delete(4));

            Assert.Equal(new[] { 1, 2, 3, 5, 6, 7, 8, 9 }, set.ToArray());
            var other = new BTreeSet<int>(Int32Comparer.Instance) { 2, 4, 6, 10 };
            // Of 2, 4, 6, 10 only 2 and 6 remain in set after 4 was deleted, and they come out in
            // order.
            Assert.Equal(new[] { 2, 6 }, BTreeSet<int>.Intersection(Int32Comparer.Instance, (ITbSet<int>)set, (ITbSet<int>)other).ToArray());
        }

        [Fact]
        public void UnorderedPairsAreEqualInEitherOrder()
        {
            var set = new Generic.HashSet<UnorderedPair<string>> { new UnorderedPair<string>("a", "b") };

            Assert.Contains(new UnorderedPair<string>("b", "a"), set);
            // ("a", "a") is a different pair, so it is not found.
            Assert.DoesNotContain(new UnorderedPair<string>("a", "a"), set);
            // The == operator ignores order, even when one member is null.
            Assert.True(new UnorderedPair<string>(null, "x") == new UnorderedPair<string>("x", null));

            var comparer = new UnorderedPairEqualityComparer<long>(Int64EqualityComparer.Instance);
            var lookup = new HashMap<UnorderedPair<long>, long>(comparer) { { new UnorderedPair<long>(4, 9), 1 } };
            Assert.Equal(1, lookup[new UnorderedPair<long>(9, 4)]);
            // Both orders must hash alike for the lookup with (9, 4) to find the entry stored as
            // (4, 9).
            Assert.Equal(comparer.GetHashCode(new UnorderedPair<long>(4, 9)), comparer.GetHashCode(new UnorderedPair<long>(9, 4)));
        }

        [Fact]
        public void CollectingArrayKeepsEveryValueItIsCreatedWith()
        {
            // The collecting array keeps duplicates and the given order, unlike a set.
            int[] values = CollectingArrayManipulator<int>.Instance.CreateContainer(Int32EqualityComparer.Instance, new[] { 4, 2, 4 });

            Assert.Equal(new[] { 4, 2, 4 }, values);
        }

        [Fact]
        public void MultiHashMapCollectsTheValuesOfAKey()
        {
            var map = new MultiHashMap<string, int, Generic.HashSet<int>>(
                System.StringComparer.Ordinal, HashSetManipulator<int>.Instance, Int32EqualityComparer.Instance);
            Assert.True(map.Put("a", 1));
            // Put refuses a second value for a key it already holds, while PutValue adds to the
            // key's set and returns false only when that value is already there.
            Assert.False(map.Put("a", 2));
            Assert.True(map.PutValue("a", 2));
            Assert.False(map.PutValue("a", 2));
            map.PutValue("b", 3);

            Assert.Equal(new[] { 1, 2 }, map["a"].OrderBy(i => i));
            Assert.True(map.ContainsValue("a", 2));
            Assert.False(map.ContainsValue("b", 2));
            // GetAndRemove hands out the whole value collection, here { 1, 2 }, and removes the
            // key, so the later Delete throws.
            Assert.True(map.GetAndRemove("a", out ICollection<int> values));
            Assert.Equal(2, values.Count);
            Assert.Throws<ArgumentException>(() => map.Delete("a"));
        }
    }
}
