/*
 * Image combo box made of three types: the control, its item class, and an item collection owned
 * by the control. The collection keeps its own list and selected index and, on the desktop, copies
 * each add, clear and selection change into the desktop implementation's item list and inner combo
 * box. Every selection change goes through SelectedIndex, which clamps the value and calls back
 * into PerformSelectionChangedEvent. That refreshes the desktop picture and raises
 * SelectionChanged only when AllowSelectionChangedEvent is true, which starts false. Item width
 * and height never go below 20.
 */
using Autodesk.Map.IM.Forms.Events;

namespace Autodesk.Map.IM.Forms
{

    [System.Drawing.ToolboxBitmap(typeof(Application), "PictureComboBox.bmp")]
    [System.ComponentModel.ToolboxItem(true)]
    public class PictureComboBox : Autodesk.Map.IM.Forms.Control
    {

        private Autodesk.Map.IM.Forms.Ui.Interfaces.IPictureComboBox mGui;

        private PictureComboBoxItems mItems;

        /// <summary>
        /// Starts false, so SelectionChanged stays silent until a caller enables it.
        /// </summary>
        private bool mAllowSelectionChangedEvent;

        public event PictureComboBoxEventHandler SelectionChanged;



        public PictureComboBox()
        {
            // The item collection is created before the Gui and keeps a back reference to this
            // control for mirroring and callbacks.
            mItems = new PictureComboBoxItems(this);
            mAllowSelectionChangedEvent = false;

            if (IsDesktop)
            {
                mGui = new Autodesk.Map.IM.Forms.Ui.Desktop.PictureComboBox(this);
            }
            else
            {
                mGui = new Autodesk.Map.IM.Forms.Ui.Web.PictureComboBox(this);
            }

            this.Gui = (Autodesk.Map.IM.Forms.Ui.Interfaces.IControl)mGui;

            // Routed through the setters so the desktop implementation also receives the starting
            // size of 20.
            ItemWidth = 20;
            ItemHeight = 20;
        }

        [System.ComponentModel.Browsable(false)]
        public new Autodesk.Map.IM.Forms.Ui.Web.PictureComboBox Web
        {
            get
            {
                return (Autodesk.Map.IM.Forms.Ui.Web.PictureComboBox)base.Web;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public new Autodesk.Map.IM.Forms.Ui.Desktop.PictureComboBox Desktop
        {
            get
            {
                return (Autodesk.Map.IM.Forms.Ui.Desktop.PictureComboBox)base.Desktop;
            }
        }

        public PictureComboBoxItems Items
        {
            get
            {
                return mItems;
            }
        }

        #region properties
        private int mItemHeight = 20;
        public int ItemHeight
        {
            get
            {
                return mItemHeight;
            }
            set
            {
                mItemHeight = value;
                // Values below 20 are raised to 20, e.g. 12 becomes 20 while 32 is kept.
                if (mItemHeight < 20) mItemHeight = 20;
                if (IsDesktop) this.Desktop.ItemHeight = mItemHeight;
            }
        }

        private int mItemWidth = 20;
        public int ItemWidth
        {
            get
            {
                return mItemWidth;
            }
            set
            {
                mItemWidth = value;
                // Same floor as ItemHeight: anything under 20 is stored and sent as 20.
                if (mItemWidth < 20) mItemWidth = 20;
                if (IsDesktop) this.Desktop.ItemWidth = mItemWidth;
            }
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool AllowSelectionChangedEvent
        {
            get
            {
                return mAllowSelectionChangedEvent;
            }
            set
            {
                mAllowSelectionChangedEvent = value;
            }
        }

        /// <summary>
        /// Called by PictureComboBoxItems.SelectedIndex after the index has changed, so
        /// Items.SelectedItem already returns the new choice when handlers run.
        /// </summary>
        internal void PerformSelectionChangedEvent()
        {
            if (IsDesktop)
            {
                // The desktop picture is refreshed on every change, whether or not the event is
                // allowed.
                this.Desktop.RefreshPicture();
            }
            if (mAllowSelectionChangedEvent)
            {
                PictureComboBoxEventArgs ARGS = new PictureComboBoxEventArgs();
                ARGS.Item = Items.SelectedItem;
                // The null-conditional call skips raising when no handler is attached.
                SelectionChanged?.Invoke(this, ARGS);
            }
        }
        #endregion

        #region DesignTime
        private Autodesk.Map.IM.Forms.DesignTime.Controls.ComboBox mDesignerControl;

        internal override System.Windows.Forms.Control DesignerControl
        {
            get
            {
                // Created on first access with this control as its argument and registered through
                // SetDesignerControl; later reads reuse it.
                if (mDesignerControl == null)
                {
                    mDesignerControl = new Autodesk.Map.IM.Forms.DesignTime.Controls.ComboBox(this);
                    SetDesignerControl = mDesignerControl;
                }
                return mDesignerControl;
            }
        }

        #endregion
    }

    /// <summary>
    /// Text and picture pair with a settable Tag; text and file name are fixed at construction and
    /// the image is loaded once there.
    /// </summary>
    public class PictureComboBoxItem
    {
        private object mTag;

        private string mPictureFileName = "";
        private System.Drawing.Image mImage;

        private string mText = "";

        public PictureComboBoxItem(string text, string pictureFileName)
        {
            mText = text;
            mPictureFileName = pictureFileName;
            // Loading errors are swallowed and Image stays null, so a missing or unreadable file
            // still gives a text-only item.
            try
            {
                mImage = Autodesk.Map.IM.ImageResources.Desktop.IconAsImage.GetIconAsImage(mPictureFileName);
            }
            catch (System.Exception)
            {

            }
        }

        public object Tag
        {
            get
            {
                return mTag;
            }
            set
            {
                mTag = value;
            }
        }

        public string PictureFileName
        {
            get
            {
                return mPictureFileName;
            }
        }

        public System.Drawing.Image Image
        {
            get
            {
                return mImage;
            }
        }

        public string Text
        {
            get
            {
                return mText;
            }
        }

        /// <summary>
        /// Returns the text, so list controls that show items through ToString display it.
        /// </summary>
        public override string ToString()
        {
            return mText;
        }
    }

    /// <summary>
    /// Item list of a PictureComboBox that also tracks the selection and, on the desktop, keeps the
    /// owner's desktop combo box in step.
    /// </summary>
    public class PictureComboBoxItems : System.Collections.IEnumerable
    {

        /// <summary>
        /// All reads are served from this list; the desktop combo box only receives each item as it
        /// is added.
        /// </summary>
        private System.Collections.ArrayList mItems;

        private PictureComboBox mOwner;

        internal PictureComboBoxItems(PictureComboBox owner)
        {
            mItems = new System.Collections.ArrayList();
            mOwner = owner;
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return mItems.GetEnumerator();
        }

        /// <summary>
        /// Stays -1 until the first Add or SelectedIndex assignment and returns to -1 on Clear; the
        /// setter itself never stores -1.
        /// </summary>
        private int mSelectedIndex = -1;
        public void Add(PictureComboBoxItem item)
        {
            mItems.Add(item);
            if (mOwner.IsDesktop)
            {
                mOwner.Desktop.Items.Add(item);
                // On the first item the inner combo box is set to index 0 directly, before the
                // collection's own index is set.
                if (SelectedIndex == -1) mOwner.Desktop.IntComboBox.SelectedIndex = 0;
            }
            // The first item becomes selected, which runs PerformSelectionChangedEvent; later adds
            // leave the selection alone.
            if (mSelectedIndex == -1)
            {
                SelectedIndex = 0;
            }


        }



        public void Add(string text, string pictureFileName)
        {
            PictureComboBoxItem item = new PictureComboBoxItem(text, pictureFileName);
            Add(item);
        }

        /// <summary>
        /// Adds one item per file matching the pattern, or every file when the pattern is null or
        /// empty; a missing folder adds nothing.
        /// </summary>
        public void AddFiles(string path, string searchPattern)
        {
            if (System.IO.Directory.Exists(path))
            {

                System.IO.DirectoryInfo MyDirectory = new System.IO.DirectoryInfo(path);

                string fileName;
                foreach (System.IO.FileInfo myFileInfo in MyDirectory.GetFiles(string.IsNullOrEmpty(searchPattern) ? "*.*" : searchPattern))
                {
                    fileName = myFileInfo.Name;
                    // The extension is cut from the display text, e.g. road.bmp shows as road,
                    // while the item keeps the full path for loading.
                    if ((myFileInfo.Extension + "").Length > 0) fileName = fileName.Substring(0, fileName.Length - myFileInfo.Extension.Length);
                    PictureComboBoxItem PictureComboBoxItem = new PictureComboBoxItem(fileName, myFileInfo.FullName);
                    Add(PictureComboBoxItem);
                }
            }

        }

        /// <summary>
        /// Resets the index to -1 without the SelectedIndex setter, so clearing raises no
        /// SelectionChanged.
        /// </summary>
        public void Clear()
        {
            if (mOwner.IsDesktop)
            {
                mOwner.Desktop.Items.Clear();
            }
            mItems.Clear();
            mSelectedIndex = -1;
        }

        public int Count
        {
            get
            {
                return mItems.Count;
            }
        }

        public PictureComboBoxItem SelectedItem
        {
            get
            {
                // Uses SelectedIndex as the list index, so with no items (index -1) the ArrayList
                // indexer throws ArgumentOutOfRangeException.
                return (PictureComboBoxItem)mItems[SelectedIndex];
            }
            set
            {
                // An item not in the list gives IndexOf -1, which the setter clamps to 0,
                // selecting the first item.
                SelectedIndex = mItems.IndexOf(value);
            }
        }

        public int SelectedIndex
        {
            get
            {
                return mSelectedIndex;
            }
            set
            {
                // Clamps into range: with 3 items, 7 becomes 2 and -4 becomes 0; with no items any
                // value ends at 0.
                if (value > mItems.Count - 1) value = mItems.Count - 1;
                if (value < 0) value = 0;
                // Assigning the current index does nothing, so no repeated selection event is
                // raised.
                if (mSelectedIndex != value)
                {
                    mSelectedIndex = value;
                    if (mOwner.IsDesktop) mOwner.Desktop.IntComboBox.SelectedIndex = mSelectedIndex;
                    mOwner.PerformSelectionChangedEvent();
                }
            }
        }
    }
}
