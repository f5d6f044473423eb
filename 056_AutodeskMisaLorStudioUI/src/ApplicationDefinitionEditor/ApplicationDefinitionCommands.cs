/*
 * Undoable edits for an application definition editor, each a nested command class that stores its
 * target (an ArrayList, an ApplicationDefinitionObjectCollection or widget custom content) and
 * what it needs to reverse the change. Every Execute and Undo override calls the base method first
 * and then changes the target. Some commands record state during Execute (a removal index,
 * returned positions, a snapshot) that their Undo reads. Undo therefore has to follow the matching
 * Execute on the same instance.
 */
using System;
using System.Collections.Generic;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.UI.Command;
namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    /// <summary>
    /// Has only an empty constructor and acts as the container for the nested command types.
    /// </summary>
    class ApplicationDefinitionCommands
    {
        public ApplicationDefinitionCommands()
        { 
        }

        /// <summary>
        /// Sets one named parameter on widget custom content. The new and old values are held by
        /// DataCommand as NewValue and OldValue and cast to string, so they must be strings or
        /// null.
        /// </summary>
        public class SetWidgetCustomParameterCommand : DataCommand
        {
            private string paramName;
            private ApplicationDefinitionWidgetCustomContent customContent;

            /// <summary>
            /// Passes null as both values to the base, so Execute and Undo write whatever NewValue
            /// and OldValue hold at that time.
            /// </summary>
            public SetWidgetCustomParameterCommand(string paramName, ApplicationDefinitionWidgetCustomContent customContent, string description)
                : base(null, null, description)
            {
                this.paramName = paramName;
                this.customContent = customContent;
            }

            public SetWidgetCustomParameterCommand(string paramName, string newValue, string oldValue, ApplicationDefinitionWidgetCustomContent customContent, string description)
                : base(newValue, oldValue, description)
            {
                this.paramName = paramName;
                this.customContent = customContent;
            }

            public override void Execute()
            {
                base.Execute();
                // When customContent is null, Execute and Undo do only the base work and touch no
                // parameter.
                if (customContent != null)
                    customContent.SetParameter(paramName, (string)NewValue);
            }

            public override void Undo()
            {
                base.Undo();
                if (customContent != null)
                    customContent.SetParameter(paramName, (string)OldValue);
            }
        }

        /// <summary>
        /// Appends an item to an ArrayList. Undo relies on ArrayList.Remove, which deletes the
        /// first element equal to the item, so with duplicates it may remove an earlier equal
        /// entry.
        /// </summary>
        public class AddItemCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            private System.Collections.ArrayList collection;
            private object item;

            public AddItemCommand(System.Collections.ArrayList collection, object item, string description)
                : base(description)
            {
                this.collection = collection;
                this.item = item;
            }

            public override void Execute()
            {
                base.Execute();
                collection.Add(item);
            }

            public override void Undo()
            {
                base.Undo();
                collection.Remove(item);
            }
        }

        public class InsertItemCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            private System.Collections.ArrayList collection;
            private Object item;
            private int index;

            public InsertItemCommand(System.Collections.ArrayList collection, Object item, int index, string description)
                : base(description)
            {
                this.collection = collection;
                this.item = item;
                this.index = index;
            }

            public override void Execute()
            {
                base.Execute();
                // ArrayList.Insert throws ArgumentOutOfRangeException if index is below zero or
                // above Count at execution time.
                collection.Insert(index, item);
            }

            public override void Undo()
            {
                base.Undo();
                // Undo removes by value rather than by the stored index, taking the first element
                // equal to the item.
                collection.Remove(item);
            }
        }

        /// <summary>
        /// Inserts several items at one position in an ApplicationDefinitionObjectCollection and
        /// removes the same items on Undo.
        /// </summary>
        public class InsertItemsCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            private ApplicationDefinitionObjectCollection collection;
            private object[] items;
            private int index;

            public InsertItemsCommand(ApplicationDefinitionObjectCollection collection, object[] items, int index, string description)
                : base(description)
            {
                this.collection = collection;
                this.items = items;
                this.index = index;
            }

            public override void Execute()
            {
                base.Execute();
                collection.InsertMultiple(index, items);
            }

            public override void Undo()
            {
                base.Undo();
                collection.RemoveMultiple(items, true, true);
            }
        }

        /// <summary>
        /// Moves one element between positions. Undo passes the same two indices swapped, returning
        /// the element to oldIndex.
        /// </summary>
        public class MoveItemCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            private ApplicationDefinitionObjectCollection collection;
            private int oldIndex;
            private int newIndex;

            public MoveItemCommand(ApplicationDefinitionObjectCollection collection, int oldIndex, int newIndex, string description)
                : base(description)
            {
                this.collection = collection;
                this.oldIndex = oldIndex;
                this.newIndex = newIndex;
            }

            public override void Execute()
            {
                base.Execute();
                collection.Move(oldIndex, newIndex);
            }

            public override void Undo()
            {
                base.Undo();
                collection.Move(newIndex, oldIndex);
            }
        }

        public class MoveItemsCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            private ApplicationDefinitionObjectCollection collection;
            private object[] items;
            private int[] indices;
            private int[] origIndices;

            /// <summary>
            /// Builds consecutive target positions from destIndex. For example, three items with
            /// destIndex 5 give indices 5, 6 and 7. An empty items array gives an empty indices
            /// array.
            /// </summary>
            public MoveItemsCommand(ApplicationDefinitionObjectCollection collection, object[] items, int destIndex, string description)
                : base(description)
            {
                this.collection = collection;
                this.items = items;
                this.indices = new int[items.Length];
                for (int i = 0; i < items.Length; i++)
                {
                    this.indices[i] = destIndex;
                    destIndex++;
                }
            }

            public override void Execute()
            {
                base.Execute();
                // MoveMultiple returns the positions the items held before the move. They are
                // stored for Undo, so Undo before Execute would pass a null origIndices.
                origIndices = collection.MoveMultiple(items, indices, true);
            }

            public override void Undo()
            {
                base.Undo();
                // Moves the same items back to their recorded original positions. The third
                // argument differs from Execute's.
                collection.MoveMultiple(items, origIndices, false);
            }
        }

        /// <summary>
        /// Removes one item from an ArrayList and puts it back at its former position on Undo.
        /// </summary>
        public class RemoveItemCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            private System.Collections.ArrayList collection;
            private object item;
            private int index;

            public RemoveItemCommand(System.Collections.ArrayList collection, object item, string description)
                : base(description)
            {
                this.collection = collection;
                this.item = item;
            }

            public override void Execute()
            {
                base.Execute();
                // The index is read before removal so Undo can reinsert at the same spot. If the
                // item is absent, IndexOf gives -1, Remove does nothing, and Undo's Insert(-1,
                // item) throws ArgumentOutOfRangeException.
                index = collection.IndexOf(item);
                collection.Remove(item);
            }

            public override void Undo()
            {
                base.Undo();
                collection.Insert(index, item);
            }
        }

        public class RemoveItemsCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            private ApplicationDefinitionObjectCollection collection;
            private object[] items;
            private int[] indices;

            public RemoveItemsCommand(ApplicationDefinitionObjectCollection collection, object[] items, string description)
                : base(description)
            {
                this.collection = collection;
                this.items = items;
            }

            public override void Execute()
            {
                base.Execute();
                // RemoveMultiple returns the positions the removed items occupied. Undo uses them
                // to reinsert each item where it was.
                indices = collection.RemoveMultiple(items);
            }

            public override void Undo()
            {
                base.Undo();
                collection.InsertMultiple(indices, items, true);
            }
        }

        /// <summary>
        /// Swaps oldItem for newItem, and Undo swaps them back by calling Replace with the
        /// arguments reversed.
        /// </summary>
        public class ReplaceItemCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            private ApplicationDefinitionObjectCollection collection;
            private object oldItem;
            private object newItem;

            public ReplaceItemCommand(ApplicationDefinitionObjectCollection collection, object oldItem, object newItem, string description)
                : base(description)
            {
                this.collection = collection;
                this.oldItem = oldItem;
                this.newItem = newItem;
            }

            public override void Execute()
            {
                base.Execute();
                collection.Replace(oldItem, newItem);
            }

            public override void Undo()
            {
                base.Undo();
                collection.Replace(newItem, oldItem);
            }
        }

        /// <summary>
        /// Empties an ApplicationDefinitionObjectCollection and restores its contents on Undo.
        /// </summary>
        public class ClearItemsCommand : Autodesk.MisaLor.Studio.UI.Command.Command
        {
            private ApplicationDefinitionObjectCollection collection;
            private System.Collections.ArrayList oldCollection;

            public ClearItemsCommand(ApplicationDefinitionObjectCollection collection, string description)
                : base(description)
            {
                this.collection = collection;
            }

            public override void Execute()
            {
                base.Execute();
                // The snapshot is taken before Clear. Without it the removed elements would be
                // lost for Undo.
                oldCollection = (System.Collections.ArrayList)collection.Clone();
                collection.Clear();
            }

            public override void Undo()
            {
                base.Undo();
                // Appends the snapshot. The result matches the original order only when the
                // collection is still empty, as it is right after Execute.
                collection.AddRange(oldCollection);
            }
        }
    }
}
