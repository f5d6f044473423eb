/*
 * Wraps a WPF combo box named cbox in a user control that is hidden from designers and editor
 * browsing. SelectedItem reads and writes the inner box's selection, and inner selection changes
 * are raised again as a plain SelectionChanged event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Forms.Controls
{
    #region Image Combo Box

    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public partial class ImageComboBox : UserControl
    {

        #region Fields

        // Raised when the selected item is changed.
        public event EventHandler SelectionChanged;

        #endregion // Fields

        #region Constructor

        public ImageComboBox()
        {
            // Creates cbox from the XAML, so it must run before SelectedItem is read or set.
            InitializeComponent();
        }

        #endregion // Constructor

        #region Properties

        public object SelectedItem
        {
            get { return this.cbox.SelectedItem; }
            set { this.cbox.SelectedItem = value; }
        }

        #endregion // Properties

        #region Events

        /// <summary>
        /// Passes EventArgs.Empty, so listeners get no added or removed items and must read
        /// SelectedItem. The null check skips raising when nobody subscribed.
        /// </summary>
        private void cbox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
        }

        #endregion // Events
    }

    #endregion // Image Combo Box
}
