using System;
using ComboBoxItem = Autodesk.Map.IM.Plot.Components.PltDisplayModelInfo.ComboBoxItem;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// Specifies, that the associated ComboBoxItem can not be selected
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class UnselectableItemAttribute : Attribute
    { 
        /// <summary>
        /// Only the presence of this attribute on a ComboBoxItem subclass matters; it carries no
        /// data.
        /// </summary>
        public UnselectableItemAttribute() { }
    }

    /// <summary>
    /// Represents a speparator item for a PlotComboBox
    /// </summary>
    [PltDisplayModelInfo.UnselectableItem]
    public class SeparatorComboBoxItem : ComboBoxItem
    {
        /// <summary>
        /// Internal constructor, so separators can only be created inside this assembly; the empty
        /// text and null tooltip make it a blank entry.
        /// </summary>
        internal SeparatorComboBoxItem() : base (string.Empty, null) { }
    }

    /// <summary>
    /// Represents a special action item for a PlotComboBox
    /// </summary>
    [PltDisplayModelInfo.UnselectableItem]
    public class SpecialActionComboBoxItem : ComboBoxItem
    {
        internal SpecialActionComboBoxItem(string actionName) : base ( actionName, null ) { }
    }

    /// <summary>
    /// Special ComboBoxItem for the TitleBlock ComboBox that returns the default text
    /// </summary>
    public class DefaultTextComboBoxItem<T> : ComboBoxItem
    {
       
        public DefaultTextComboBoxItem(string text, string tooltip)
            : base(text, tooltip) { }

        /// <summary>
        /// Typed tag object
        /// </summary>
        public T Tag
        {
            get
            {
                // An ItemTag of another type throws InvalidCastException here; with a value-type
                // T, a null ItemTag also throws.
                return (T)ItemTag;
            }
            set
            {
                ItemTag = value;
            }
        }

    }

    /// <summary>
    /// Event Data Object for UnselectableItemSelectedEvent
    /// </summary>
    public class UnselectableItemSelectedEventArgs : EventArgs
    {
        private ComboBoxItem currentComboBoxItem;
        /// <summary>
        /// -1 means no new index, the same convention a combo box uses for "no selection".
        /// </summary>
        private int newIndex = -1;


        public UnselectableItemSelectedEventArgs(ComboBoxItem comboBoxItem, int newIndex)
        {
            if (null == comboBoxItem)
            {
                throw new ArgumentNullException("comboBoxItem");
            }

            // These event args exist only for items whose IsSelectable is false; passing a
            // selectable item is a caller error.
            if (comboBoxItem.IsSelectable)
            {
                throw new ArgumentException("The ComboBoxItem is not declared as unselectable", "comboBoxItem");    
            }

            // -1 is accepted; any value below it is rejected.
            if (-1 > newIndex)
            {
                throw new ArgumentOutOfRangeException("newIndex", "Parameter must not be less than -1");
            }

            this.currentComboBoxItem = comboBoxItem;
            this.newIndex = newIndex;
        }

        public ComboBoxItem CurrentComboBoxItem
        {
            get
            {
                return currentComboBoxItem;
            }
        }

        public int NewIndex
        {
            get
            {
                return newIndex;
            }
            // The setter does not check the -1 lower bound, so a handler can assign any value, for
            // example the index to move to instead of the unselectable item.
            set
            {
                newIndex = value;
            }
        }
    }
}
