// Stands in for the DevExpress WinForms suite: the image combo box members that 052's column image list calls, built on WinForms (only the members the parts call).
namespace DevExpress.XtraEditors.Controls
{
    public partial class ImageComboBoxItem
    {
        public ImageComboBoxItem()
            : this(null, null, -1)
        {
        }
    }

    public partial class ImageComboBoxItemCollection
    {
        /// <summary>Replaces the items with those of the source collection.</summary>
        public void Assign(ImageComboBoxItemCollection source)
        {
            Clear();
            foreach (ImageComboBoxItem item in source)
            {
                Add(item);
            }
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemImageComboBox
    {
        /// <summary>Where the item's image stands in the cell.</summary>
        public DevExpress.Utils.HorzAlignment GlyphAlignment { get; set; }
    }
}
