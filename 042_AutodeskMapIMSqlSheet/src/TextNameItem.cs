using System;

namespace Autodesk.Map.IM.SqlSheet
{
    /// <summary>
    /// An simple class to implement comparable and has the fields for a Text With a name.
    /// </summary>
    public class TextNameItem : IComparable<TextNameItem>
    {        
        private string _Text = "";

        private string _Name = "";

        public TextNameItem( string text, string name)
        {
            _Text = text;
            _Name = name;
        }

        /// <summary>
        /// Get the text of the item, readonly
        /// </summary>
        public string Text
        {
            get
            {
                return _Text;
            }
        }

        /// <summary>
        /// Get the name of the item, readonly
        /// </summary>
        public string Name
        {
            get
            {
                return _Name;
            }
        }

        public int CompareTo( TextNameItem other)
        {
            // Ordinal comparison sorts by character codes, so case and culture do not change the
            // order; only Text takes part, never Name.
            return string.Compare( Text, other.Text, StringComparison.Ordinal);
        }
    }
}
