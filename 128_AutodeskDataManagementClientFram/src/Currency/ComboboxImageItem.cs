/*
 * Holds a combo box entry made of text, a WPF image source converted from a System.Drawing image,
 * and an optional tag. ToString shows the text, and equality looks only at that text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Media;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils.WPF;

namespace Autodesk.DataManagement.Client.Framework.Forms.Currency
{
    /// <summary>
    /// Represents an image in a combobox
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
    public class ComboboxImageItem
    {
        /// <summary>
        /// Create an instance of Combobox image item
        /// </summary>
        public ComboboxImageItem(string text, Image image, object tag = null)
        {
            ItemText = text;
            Tag = tag;
            // The image is converted once, here, so later changes to the source image are not
            // reflected.
            ItemImage = ImageHelper.GetImageSource(image);
        }

        public ImageSource ItemImage { get; internal set; }

        public string ItemText { get; private set; }

        public object Tag { get; set; }

        public override string ToString()
        {
            return this.ItemText;
        }

        public override int GetHashCode()
        {
            if (this.ItemText == null)
            {
                return 0;
            }
            else
            {
                return this.ItemText.GetHashCode();
            }
        }

        public override bool Equals(object obj)
        {
            var item = obj as ComboboxImageItem;

            if (item == null)
            {
                return false;
            }

            // Null and empty text are treated as the same value, so an item with null text equals
            // one with "".
            if (string.IsNullOrEmpty(ItemText) && string.IsNullOrEmpty(item.ItemText))
            {
                return true;
            }
            else if (string.IsNullOrEmpty(ItemText))
            {
                return false;
            }

            // Case is ignored under the invariant culture, so "Euro" equals "EURO". Tag and image
            // are never compared.
            return ItemText.Equals(item.ItemText, StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
