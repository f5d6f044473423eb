/*
 * Shows or hides the bookmarks palette as a checked toggle command. The palette is created on
 * first use and filled with the shared bookmarks control from the core. Closing it detaches that
 * control and drops the palette, so the next execute builds a new one. The checked state is saved
 * to and restored from the takeoff settings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.DbService;
using Autodesk.Takeoff.Core.Properties;

namespace Autodesk.Takeoff.Core.Commands
{
    internal class ViewBookmarksCommand : ACommand
    {
        #region Data Members
        private IControlPalette mBookmarksPalette = null;
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="takeoffInstance">Takeoff Instance object</param>
        public ViewBookmarksCommand(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {
        }
        #endregion

        #region Overrides
        /// <summary>
        /// DoExecute
        /// </summary>
        public override void DoExecute()
        {
            // CreateBookmarksPalette already shows the new palette; when the command is unchecked
            // the Show below runs again and sets the check.
            if (mBookmarksPalette == null)
            {
                CreateBookmarksPalette();
            }
            // If the form returns no palette, the command stays in its current checked state and
            // does nothing.
            if (mBookmarksPalette != null)
            {
                if (!this.Checked)
                {
                    mBookmarksPalette.Show();
                    base.Checked = true;
                }
                else
                {
                    mBookmarksPalette.Hide();
                    base.Checked = false;
                }
            }
        }

        public override void SaveSettings()
        {
            TakeoffInstance.TakeoffSettings.BookmarksVisible = this.Checked;

            base.SaveSettings();
        }

        public override void ApplySettings()
        {
            bool visible = TakeoffInstance.TakeoffSettings.BookmarksVisible;

            // Only a saved visible state triggers Execute; a hidden setting leaves the palette as
            // it is.
            if (visible)
            {
                this.Execute();
            }

            base.ApplySettings();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Creates and initializes the Bookmarks ControlPalette.
        /// </summary>
        private void CreateBookmarksPalette()
        {
            mBookmarksPalette = TakeoffInstance.TakeoffForm.CreateControlPalette(CommandIdentifiers.GuidBookmarks);
            // set the base command id (used by the CommandManager)
            CommandId = CommandIdentifiers.GuidBookmarks;

            if (mBookmarksPalette != null)
            {
                mBookmarksPalette.Title = Properties.Resources.STR_BOOKMARK_TITLE;
                mBookmarksPalette.Show();
                mBookmarksPalette.PaletteClosed += mBookmarksPalette_PaletteClosed;
                // The bookmarks control comes from the core and is reused by every palette created
                // here, which is why the close handler removes it from the closing palette.
                Control bookmarksControl = TakeoffInstance.TakeoffCore.BookmarksControl;
                bookmarksControl.Dock = DockStyle.Fill;
                mBookmarksPalette.Controls.Add(bookmarksControl);
            }
        }

        private void mBookmarksPalette_PaletteClosed(object sender, EventArgs e)
        {
            if (mBookmarksPalette != null)
            {
                mBookmarksPalette.Controls.Remove(TakeoffInstance.TakeoffCore.BookmarksControl);
                TakeoffInstance.TakeoffForm.RemoveControlPaletteFromList(mBookmarksPalette);
                Checked = false;
                // Clearing the field makes the next DoExecute create a fresh palette and add the
                // control again.
                mBookmarksPalette = null;
            }
        }
        #endregion
    }
}
