// Stands in for the DevExpress WinForms suite: DevExpress.XtraEditors.Controls.ComboBoxItemCollection, built on WinForms (only the members the parts call).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>The items of a combo box editor.</summary>
    public partial class ComboBoxItemCollection : System.Collections.ObjectModel.Collection<object>
    {
        public void AddRange(object[] items)
        {
            foreach (object item in items)
            {
                Add(item);
            }
        }
    }

    /// <summary>One item of an image combo box: a value with the index of its image.</summary>
    public partial class ImageComboBoxItem
    {
        public ImageComboBoxItem(string description, object value, int imageIndex)
        {
            Description = description;
            Value = value;
            ImageIndex = imageIndex;
        }

        public string Description { get; set; }
        public object Value { get; set; }
        public int ImageIndex { get; set; }

        /// <summary>The image list the item's index points into (set by its owner).</summary>
        public object Images { get; set; }
    }

    public partial class ImageComboBoxItemCollection : System.Collections.ObjectModel.Collection<ImageComboBoxItem>
    {
        private readonly DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox m_owner;

        public ImageComboBoxItemCollection(DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox owner)
        {
            m_owner = owner;
        }

        /// <summary>The first item holding that value, or null.</summary>
        public ImageComboBoxItem GetItem(object value)
        {
            foreach (ImageComboBoxItem item in this)
            {
                if (Equals(item.Value, value))
                {
                    item.Images = m_owner.SmallImages;
                    return item;
                }
            }
            return null;
        }
    }
}
