/*
 * Exercises a minimal dynamic property item. A selection change is counted only when the value
 * really changes, and update notifications reach listeners only after RaiseEvents is switched on.
 */
using System;
using System.ComponentModel;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Xunit;

namespace Autodesk.Map.IM.Forms.UserControls.Tests
{
    public class DataBindingTests
    {
        /// <summary>
        /// The smallest concrete item: it has no properties and nothing to dispose. Update exposes
        /// the protected OnUpdated raiser so the test can call it.
        /// </summary>
        private class Item : DynamicPropertyItem
        {
            protected override PropertyDescriptorCollection Descriptors => PropertyDescriptorCollection.Empty;

            public override void Dispose()
            {
            }

            public void Update()
            {
                OnUpdated(new DynamicItemEventArgs(this));
            }
        }

        [Fact]
        public void ItemSelectionAndEventsFollowTheirRules()
        {
            var item = new Item();
            int selectionChanges = 0, updates = 0;
            item.SelectionChanged += (s, e) => selectionChanges++;
            item.Updated += (s, e) => updates++;

            // Across these calls the selection changes twice, from false to true and back, yet
            // only one SelectionChanged is counted. SetSelected reports through its return value
            // whether the value changed: false when it already matched, true when it did not.
            Assert.False(item.SetSelected(false));
            item.Selected = true;
            item.Selected = true;
            Assert.True(item.SetSelected(false));
            Assert.Equal(1, selectionChanges);

            item.Update();
            Assert.Equal(0, updates);
            item.RaiseEvents = true;
            item.Update();
            Assert.Equal(1, updates);
            Assert.Throws<ArgumentNullException>(() => new DynamicItemEventArgs(null));
        }
    }
}
