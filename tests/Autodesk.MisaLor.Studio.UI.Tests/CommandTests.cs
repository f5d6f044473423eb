/*
 * Tests the undoable commands: setting a property by name, a composite of moves, and the move,
 * remove and clear commands of ModelObjectCollection, including how cleared items stop raising
 * change events.
 */
using System;
using System.Collections.Generic;
using Autodesk.MisaLor.Studio.UI.Command;
using Xunit;

namespace Autodesk.MisaLor.Studio.UI.Tests
{
    public class CommandTests
    {
        public class Layer
        {
            public string Name { get; set; }
        }

        [Fact]
        public void SetPropertyCommand_ExecutesUndoesAndRedoes()
        {
            var layer = new Layer { Name = "Roads" };
            // Sets Name to Streets. The last argument is the command's description.
            var command = new SetPropertyCommand(layer, "Name", "Streets", "Rename layer");

            command.Execute();
            Assert.Equal("Streets", layer.Name);
            // Executing twice in a row throws, and so does undoing twice in a row, so Execute and
            // Undo must alternate.
            Assert.Throws<InvalidOperationException>(() => command.Execute());
            command.Undo();
            Assert.Equal("Roads", layer.Name);
            Assert.Throws<InvalidOperationException>(() => command.Undo());
            command.Execute();                              // undo re-arms it for redo
            Assert.Equal("Streets", layer.Name);
        }

        [Fact]
        public void CompositeCommand_UndoesItsPartsInReverseOrder()
        {
            var list = new ModelObjectCollection { "a", "b", "c" };
            var composite = new CompositeCommand("reorder");
            // Starting from a, b, c, the first move (0 to 2) gives b, c, a and the second (0 to 1)
            // gives c, b, a.
            composite.AddCommand(new ModelObjectCollection.MoveItemCommand(list, 0, 2, "first"));
            composite.AddCommand(new ModelObjectCollection.MoveItemCommand(list, 0, 1, "second"));
            composite.Execute();
            Assert.Equal(new object[] { "c", "b", "a" }, list.ToArray());
            // Undoing the second move first gives b, c, a, and undoing the first then gives a, b,
            // c. The parts are undone in reverse order.
            composite.Undo();
            Assert.Equal(new object[] { "a", "b", "c" }, list.ToArray());
        }

        [Fact]
        public void CollectionCommands_UndoRestoresItemsAndOrder()
        {
            var list = new ModelObjectCollection();
            var changes = new List<CollectionChangeType>();
            list.CollectionChanged += (s, e) => changes.Add(e.ChangeType);
            list.Add("a"); list.Add("b"); list.Add("c");

            var move = new ModelObjectCollection.MoveItemCommand(list, 0, 2, "move");
            move.Execute();
            // Moving index 0 to index 2 takes a out and puts it at the end.
            Assert.Equal(new object[] { "b", "c", "a" }, list.ToArray());
            move.Undo();
            Assert.Equal(new object[] { "a", "b", "c" }, list.ToArray());

            var remove = new ModelObjectCollection.RemoveItemCommand(list, "b", "remove");
            remove.Execute();
            // Undo puts b back at its old index 1, not at the end.
            remove.Undo();
            Assert.Equal(new object[] { "a", "b", "c" }, list.ToArray());

            var clear = new ModelObjectCollection.ClearItemsCommand(list, "clear");
            clear.Execute();
            Assert.Empty(list);
            clear.Undo();
            Assert.Equal(new object[] { "a", "b", "c" }, list.ToArray());
            // The move raised a Move change, not a remove followed by an add.
            Assert.Contains(CollectionChangeType.Move, changes);
        }

        /// <summary>
        /// A model item that can raise a Name change when asked, used to see whether the collection
        /// still passes its events on.
        /// </summary>
        public class Item : ModelObject
        {
            public void Rename() { FirePropertyChangeEvent("Name", "old", "new"); }
        }

        [Fact]
        public void ClearItemsCommand_ClearedItemsStopReportingAndUndoneOnesReportOnce()
        {
            var item = new Item();
            var list = new ModelObjectCollection { item };
            int reported = 0;
            list.ItemPropertyChanged += (s, e) => reported++;

            var clear = new ModelObjectCollection.ClearItemsCommand(list, "clear");
            clear.Execute();
            item.Rename();
            // After Clear the item is detached, so its rename reaches no one.
            Assert.Equal(0, reported);
            clear.Undo();
            item.Rename();
            // After Undo it is attached once, so a single rename is reported once and not twice.
            Assert.Equal(1, reported);
        }
    }
}
