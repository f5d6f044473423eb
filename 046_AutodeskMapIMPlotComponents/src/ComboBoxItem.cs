using System;

namespace Autodesk.Map.IM.Plot.Components
{
    /// <summary>
    /// An entry of a combobox run by a <see cref="PltComboBoxController"/>: its text, tooltip and
    /// tag. Subclasses marked with <see cref="UnselectableItemAttribute"/> can not stay selected.
    /// </summary>
    public abstract class ComboBoxItem
    {
        private readonly string text;
        private readonly string tooltip;

        protected ComboBoxItem(string text, string tooltip)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            this.text = text;
            // An empty or null tooltip falls back to the display text.
            this.tooltip = string.IsNullOrEmpty(tooltip) ? text : tooltip;
        }

        public string Text
        {
            get { return text; }
        }

        public string Tooltip
        {
            get { return tooltip; }
        }

        /// <summary>
        /// The object the item stands for.
        /// </summary>
        public object ItemTag { get; set; }

        /// <summary>
        /// False for items whose type (or a base type) carries <see cref="UnselectableItemAttribute"/>.
        /// </summary>
        public bool IsSelectable
        {
            get { return !GetType().IsDefined(typeof(UnselectableItemAttribute), true); }
        }

        /// <summary>
        /// Raised when the user picks the item in the combobox.
        /// </summary>
        public event EventHandler ItemSelected;

        internal void NotifyCurrentlySelected()
        {
            if (ItemSelected != null)
                ItemSelected(this, EventArgs.Empty);
        }

        public override string ToString()
        {
            return text;
        }
    }
}
