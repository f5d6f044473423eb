using System;
using System.ComponentModel;
using System.Windows.Forms;

using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Interop;
using Autodesk.Takeoff.Utilities;
using Autodesk.Takeoff.Utilities.Controls;

namespace Autodesk.Takeoff.Core.Compare.UI
{
    public partial class CompareDialog : BaseDlg
    {
        #region PROPERTIES

        private ITakeoffInstance mTakeoffInstance = null;
        private CompositeViewer mTargetViewer = null;
        private ToolStripMenuItem mListViewItem = null;
        private ToolStripMenuItem mSmallThumbnailItem = null;
        private ToolStripMenuItem mLargeThumbnailItem = null;
        private string mCurrentProjectPath;
        #endregion

        #region Public Methods
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="targetViewer"></param>
        public CompareDialog(ITakeoffInstance instance, CompositeViewer targetViewer, string filePath)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The instance is not null-checked here; the Options and OK buttons dereference it, so
            // callers must pass a live instance.
            mTakeoffInstance = instance;
            mCurrentProjectPath = filePath;

            // The viewer is checked only after InitializeComponent, so a null viewer throws after
            // the child controls already exist.
            if (targetViewer == null)
            {
                throw new ArgumentNullException("Target Composite Viewer");
            }
            mTargetViewer = targetViewer;
            mThumbnailCtrl.CompositeViewer = targetViewer;
            mSheetListCtrl.CompositeViewer = targetViewer;

            // These handlers keep the dialog reachable from the viewer; OnClosed removes exactly
            // the same five, so add or remove them in pairs.
            mTargetViewer.OnEndLoadItem += mTargetViewer_OnEndLoadItem;
            mTargetViewer.OnBeginLoadItem += mTargetViewer_OnBeginLoadItem;
            mTargetViewer.OnShowUiItem += mTargetViewer_OnShowUiItem;
            mTargetViewer.OnUpdateUiItem += mTargetViewer_OnUpdateUiItem;
            mTargetViewer.OnUnloadItem += mTargetViewer_OnUnloadItem;
            //
            // Initialize Content View
            //
            mListViewItem = mContentView.AddMenuItem(Properties.Resources.STR_CONTENTVIEW_LISTVIEW, mListView_OnClick);
            // The menu items are kept as fields because each view handler checks one item and
            // clears the other two by hand.
            mSmallThumbnailItem = mContentView.AddMenuItem(Properties.Resources.STR_CONTENTVIEW_SMALLTHUMBNAIL, mSmallThumbnail_OnClick);
            mLargeThumbnailItem = mContentView.AddMenuItem(Properties.Resources.STR_CONTENTVIEW_LARGETHUMBNAIL, mLargeThumbnail_OnClick);
            //
            // Hide List View at beginning. Show Thumbnail view.
            //
            mThumbnailCtrl.LargeThumbnails = true;
            // Only the menu check is set here; the thumbnail control's visibility comes from the
            // designer resources, not from this code.
            mLargeThumbnailItem.Checked = true;
        }

        /// <summary>
        /// Handlers are detached before the controls are disposed so a late viewer event cannot
        /// reach a disposed control.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            mTargetViewer.OnEndLoadItem -= mTargetViewer_OnEndLoadItem;
            mTargetViewer.OnBeginLoadItem -= mTargetViewer_OnBeginLoadItem;
            mTargetViewer.OnShowUiItem -= mTargetViewer_OnShowUiItem;
            mTargetViewer.OnUpdateUiItem -= mTargetViewer_OnUpdateUiItem;
            mTargetViewer.OnUnloadItem -= mTargetViewer_OnUnloadItem;

            // Both sheet views are disposed here rather than left to the form's own disposal,
            // right after they are unhooked from the viewer.
            mThumbnailCtrl.Dispose();
            mSheetListCtrl.Dispose();
            base.OnClosed(e);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Loading waits until the dialog is shown so the progress window and OK button exist
            // to react to the load events.
            LoadCurrentProject();

            // The handler is attached only after the first load, so setting the radio state
            // earlier does not trigger a second load or a file close.
            mRadioCurrentProject.CheckedChanged += mRadioCurrentProject_CheckedChanged; ; 
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Handles switching between different project files, adjusts OK button, as necessary
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mTargetViewer_OnUnloadItem(object sender, LoadItemEventArgs e)
        {
            // Unloading the whole document leaves no sheet to compare, so OK stays off until a
            // section finishes loading again.
            if (e.ItemType == "DOCUMENT")
            {
                mButtonOK.Enabled = false;
            }
        }

        /// <summary>
        /// Shows a progress bar when comparing sheets
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mTargetViewer_OnUpdateUiItem(object sender, UIItemEventArgs e)
        {
            if (e.ItemName == "PROGRESS")
            {
                // Data is parsed from text, so a payload that is not an integer is silently
                // ignored.
                string data = e.Data.ToString();
                Int32 progressData;
                if (Int32.TryParse(data, out progressData))
                {
                    // The value packs position in the low 8 bits and range in the bits above;
                    // 0x0A32 gives position 50 and range 10.
                    Int32 position = progressData & 0xFF;
                    Int32 range = progressData >> 8;
                    mProgressWindow.Update(position, range);
                }
            }
        }

        /// <summary>
        /// Event to show progess bar when CVLoad sheet
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mTargetViewer_OnShowUiItem(object sender, UIItemEventArgs e)
        {
            if (e.ItemName == "PROGRESS")
            {
                string state = e.State.ToString();
                bool result;
                // The state arrives as text; anything other than "True" or "False" leaves the
                // progress window unchanged.
                if (bool.TryParse(state, out result))
                {
                    if (result)
                    {
                        mProgressWindow.Show();
                    }
                    else
                    {
                        mProgressWindow.Hide();
                    }
                }
            }
        }

        /// <summary>
        /// Handles event when target viewer has begun loading a sheet
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mTargetViewer_OnBeginLoadItem(object sender, LoadItemEventArgs e)
        {
            if (e.ItemType == "SECTION")
            {
                //Freeze Ok button while section is loading
                mButtonOK.Enabled = false;
            }
        }

        /// <summary>
        /// Handles event when target viewer has completed loading a sheet. Also enables OK button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mTargetViewer_OnEndLoadItem(object sender, LoadItemEventArgs e)
        {
            // OK is enabled only on a finished section, pairing with the disable in the begin
            // handler so it cannot be pressed mid-load.
            if (e.ItemType == "SECTION")
            {
                UpdateDialogTitle();
                mButtonOK.Enabled = true;
            }
        }

        /// <summary>
        /// Handles event when Browse Button is clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mButtonBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = string.Format("{0}|{1}|{2}", Autodesk.Takeoff.Core.Properties.Resources.STR_COMPARE_ALLFORMATS, ProjectSetup.UI.Resources.ProjectSetupRes.STR_FILEIMPORT_DWFFILES, ProjectSetup.UI.Resources.ProjectSetupRes.STR_FILEIMPORT_DWFXFILES);    
            // FilterIndex is one-based, so 0 falls back to the first filter, the all-formats
            // entry.
            fileDialog.FilterIndex = 0;

            DialogResult result = fileDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                mTextBoxFilePath.Text = fileDialog.FileName;
                // Setting SourcePath starts the load; the begin, end and unload events then drive
                // the OK button and title.
                mTargetViewer.SourcePath = fileDialog.FileName;
            }
        }

        /// <summary>
        /// Opens dialog to change options tolerances/threshholds
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mButtonOptions_Click(object sender, EventArgs e)
        {
            CompareOptionsDlg compareOptionsDlg = new CompareOptionsDlg(mTakeoffInstance.TakeoffSettings);
            compareOptionsDlg.ShowDialog();
        }

        private void mButtonOK_Click(object sender, EventArgs e)
        {
            Common.Interfaces.ICompareProcessor compareProcessor = mTakeoffInstance.TakeoffCore.CompareProcessor;
            // The result is set first so the dialog closes by default; it is cleared only when the
            // processor exists and rejects the viewer. A null processor lets OK close the dialog.
            DialogResult = DialogResult.OK;

            if (compareProcessor != null && !compareProcessor.CanCompare(mTargetViewer))
            {
                // reset dialog result to None as long as CE is canceled or failed to load two sections.
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Event to handle showing ListView
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mListView_OnClick(object sender, EventArgs e)
        {
            // Visibility is swapped only when needed, but the three checks are always rewritten so
            // exactly one menu item stays checked.
            if (!mSheetListCtrl.Visible)
            {
                mSheetListCtrl.Visible = true;
                mThumbnailCtrl.Visible = false;
            }
            mListViewItem.Checked = true;
            mSmallThumbnailItem.Checked = false;
            mLargeThumbnailItem.Checked = false;
 
        }

        /// <summary>
        /// Event to handle showing Small Thumbnail View
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mSmallThumbnail_OnClick(object sender, EventArgs e)
        {
            if (!mThumbnailCtrl.Visible)
            {
                mThumbnailCtrl.Visible = true;
                mSheetListCtrl.Visible = false;
            }
            // The size is set even when thumbnails are already visible, so this switches directly
            // from large to small.
            mThumbnailCtrl.LargeThumbnails = false;
            mListViewItem.Checked = false;
            mSmallThumbnailItem.Checked = true;
            mLargeThumbnailItem.Checked = false; 
        }

        /// <summary>
        /// Event to handle showing Large Thumbnail View
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mLargeThumbnail_OnClick(object sender, EventArgs e)
        {
            if (!mThumbnailCtrl.Visible)
            {
                mThumbnailCtrl.Visible = true;
                mSheetListCtrl.Visible = false;
            }
            mThumbnailCtrl.LargeThumbnails = true;
            mListViewItem.Checked = false;
            mSmallThumbnailItem.Checked = false;
            mLargeThumbnailItem.Checked = true; 
       }

        void mRadioCurrentProject_CheckedChanged(object sender, EventArgs e)
        {
            if (mRadioCurrentProject.Checked)
            {
                // Switching back reloads the project, which is skipped when the viewer already
                // shows that path.
                LoadCurrentProject();
                mTextBoxFilePath.Clear();
                mTextBoxFilePath.Enabled = false;
                mButtonBrowse.Enabled = false;
            }
            else
            {
                // This branch runs when the external-file option is picked; the viewer is emptied
                // until a file is browsed, and the views are refreshed to drop the old sheets.
                mTargetViewer.CloseFile();
                mThumbnailCtrl.Refresh();
                mSheetListCtrl.Refresh();

                mTextBoxFilePath.Enabled = true;
                mButtonBrowse.Enabled = true;
            }
        }

        /// <summary>
        /// Loads the current project to the viewer. Does nothing if is already current
        /// </summary>
        private void LoadCurrentProject()
        {
            // Assigning SourcePath triggers a reload, so an equal path is left alone to avoid
            // reloading the same project.
            if (mTargetViewer.SourcePath != mCurrentProjectPath)
                mTargetViewer.SourcePath = mCurrentProjectPath;
        }

        /// <summary>
        /// Appends compared sheet name to dialog title
        /// </summary>
        private void UpdateDialogTitle()
        {
            this.Text = Autodesk.Takeoff.Core.Properties.Resources.STR_COMPAREWITH + mTargetViewer.GetSectionTile(mTargetViewer.CurrentSectionHref);
        }
        
        #endregion
    }
}
