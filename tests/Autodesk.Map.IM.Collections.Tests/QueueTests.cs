/*
 * Checks the priority-based and sequential containers: a queue that serves the greatest priority
 * first, a collection that reassigns item priorities within a fixed range, a double-ended queue, a
 * bounded ring buffer, a read-only view and the Partitiate extension.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic.Comparers;
using Xunit;

namespace Autodesk.Map.IM.Collections.Tests
{
    public class QueueTests
    {
        /// <summary>
        /// Minimal prioritized item whose priority the collection is free to rewrite; it never
        /// reports a pending change, and persisting does nothing.
        /// </summary>
        private sealed class Item : IPrioritizedItem
        {
            public Item(string name, long? priority) { Name = name; Priority = priority; }
            public string Name { get; }
            public long? Priority { get; set; }
            public bool PriorityModified => false;
            public void MakePriorityChangePersistent() { }
        }

        [Fact]
        public void PriorityQueueHandsOutTheGreatestPriorityFirst()
        {
            var queue = new PriorityQueue<int, string>(Int32Comparer.Instance);
            foreach (int p in new[] { 5, 1, 9, 3, 7, 2 })
            {
                queue.Add(p, "v" + p);
            }

            var order = new List<int>();
            // TryGet removes the best entry each time and returns false once the queue is empty.
            while (queue.TryGet(out int priority, out string value))
            {
                Assert.Equal("v" + priority, value);
                order.Add(priority);
            }
            Assert.Equal(new[] { 9, 7, 5, 3, 2, 1 }, order);
            Assert.True(queue.IsEmpty);
            // Removing from an empty queue throws instead of returning a default value.
            Assert.Throws<InvalidOperationException>(() => queue.RemoveBest());
        }

        [Fact]
        public void PrioritizedCollectionMovesItemsAndKeepsThemInItsRange()
        {
            var a = new Item("a", 1);
            var b = new Item("b", 2);
            var c = new Item("c", 3);
            // A range of 1 to 3 with three items leaves no free priority.
            var items = new PrioritizedCollection<Item>(1, 3) { a, b, c };

            // Moving c up swaps it with b, giving a, c, b, and c's priority becomes lower than
            // b's, so a lower priority means an earlier place.
            Assert.True(items.MoveUp(c));
            Assert.Equal(new[] { "a", "c", "b" }, items.Select(i => i.Name));
            Assert.True(c.Priority < b.Priority);

            // A fourth item cannot fit into the range 1 to 3.
            Assert.Throws<PriorityRangeTooSmallException>(() => items.Add(new Item("d", 4)));
            // An item that is not in the collection is refused with this message.
            var error = Assert.Throws<ArgumentException>(() => items.MoveUp(new Item("x", 1)));
            Assert.StartsWith("The item was not found in the collection.", error.Message);
            // A range whose bounds are equal is refused.
            Assert.Throws<ArgumentException>(() => new PrioritizedCollection<Item>(5, 5));
        }

        [Fact]
        public void MovingUpNextToTheLowestPriorityKeepsTheOrder()
        {
            // Both items start without a priority, so the collection must assign them.
            var a = new Item("a", null);
            var b = new Item("b", null);
            var items = new PrioritizedCollection<Item> { a, b };

            Assert.True(items.MoveUp(b));
            Assert.True(items.MoveUp(a));

            // After both moves the order is back to a, b, and the assigned priorities rise
            // strictly along it.
            Assert.Equal(new[] { "a", "b" }, items.Select(i => i.Name));
            Assert.True(a.Priority < b.Priority);
        }

        [Fact]
        public void DequeServesBothEnds()
        {
            var deque = new Deque<int>();
            for (int i = 0; i < 5; i++)
            {
                deque.PushBack(i);
                // Each round adds -i-1 at the front, so the front ends at -5 and the back at 4.
                deque.PushFront(-i - 1);
            }

            Assert.Equal(new[] { -5, -4, -3, -2, -1, 0, 1, 2, 3, 4 }, deque.ToArray());
            Assert.Equal(-5, deque.PopFront());
            Assert.Equal(4, deque.PopBack());
            deque.Clear();
            Assert.Throws<InvalidOperationException>(() => deque.PopFront());
        }

        [Fact]
        public void RingBufferRefusesItemsBeyondItsCapacity()
        {
            var ring = new RingBuffer<int>(3);
            Assert.True(ring.Put(1));
            Assert.True(ring.Put(2));
            Assert.True(ring.Put(3));
            // A full buffer makes Put return false, while Add throws.
            Assert.False(ring.Put(4));
            Assert.Throws<InvalidOperationException>(() => ring.Add(4));

            Assert.Equal(1, ring.Get());
            // After one Get there is room for one more item.
            ring.Add(4);
            Assert.Equal(new[] { 2, 3, 4 }, new[] { ring.Get(), ring.Get(), ring.Get() });
            // Fetch reports an empty buffer by returning false.
            Assert.False(ring.Fetch(out _));
            // A capacity of zero is refused.
            Assert.Throws<ArgumentOutOfRangeException>(() => new RingBuffer<int>(0));
        }

        [Fact]
        public void ReadOnlyCollectionRejectsChangesAndBadIndexes()
        {
            var view = new ReadOnlyCollection<int, List<int>>(new List<int> { 1, 2 });

            // The view rejects changes through ICollection<T>.
            Assert.Throws<NotSupportedException>(() => ((ICollection<int>)view).Add(3));
            // A negative copy index throws with this message.
            var error = Assert.Throws<ArgumentOutOfRangeException>(() => ((System.Collections.ICollection)view).CopyTo(new int[2], -1));
            Assert.StartsWith("Index is out of range.", error.Message);
            // Partitiate cuts the sequence into lists of at most two items, and the last list
            // holds the remainder: { 1, 2, 3 } gives { 1, 2 } and { 3 }.
            Assert.Equal(new[] { new List<int> { 1, 2 }, new List<int> { 3 } }, new[] { 1, 2, 3 }.Partitiate(2));
        }
    }
}
