using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Forms.Designer.My;
using Autodesk.Map.IM.ImageResources.Desktop;
using System;
using System.Collections;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Control = Autodesk.Map.IM.Forms.DialogControls.Control;

namespace Autodesk.Map.IM.Forms.Designer
{
    using CheckedListBox = System.Windows.Forms.CheckedListBox;
    using Control = Autodesk.Map.IM.Forms.DialogControls.Control;
    partial class GridOrderDialog
    {
        /// <summary>
        /// The dialog currently being designed.
        /// </summary>
        private Dialog mDialog;
        /// <summary>
        /// Is set to true while initializing the list of controls.
        /// </summary>
        private bool mInitList;


        /// <summary>
        /// Set images to buttons.
        /// </summary>
        private void InitButtonImage()
        {
            ButtonUp.Image = IconAsImage.Up;
            ButtonDown.Image = IconAsImage.Down;
            ButtonToTop.Image = IconAsImage.ToTop;
            ButtonToBottom.Image = IconAsImage.ToBottom;
        }

        /// <summary>
        /// Initializes the grid order dialog. The list box with the controls is filled with  
        /// the controls of the given dialog, sorted by their current grid order.
        /// </summary>
        /// <param name="dialog">The dialog which controls should be sorted</param>
        public void Init(Dialog dialog)
        {
            // mDialog must be set before the form is shown, because ShowHelp and ButtonOK_Click
            // both read it.
            mDialog = dialog;
            CheckAuto.Checked = mDialog.AutoGridOrder;
            PanelMoveButtons.Enabled = !CheckAuto.Checked;
            ListControls.Items.Clear();
            Control ctl;
            var oList = new SortedList();
            foreach (Control localCtl in mDialog.Controls)
            {
                ctl = localCtl;
                // GridOrder is zero-padded to ten digits so that string order matches numeric
                // order. For example, 7 gives "0000000007-Street", which sorts before
                // "0000000012-Name"; unpadded, "12" would sort before "7". The name breaks ties
                // between equal orders. A duplicate order together with a duplicate name makes
                // SortedList.Add throw.
                oList.Add(Strings.Format(ctl.GridOrder, "0000000000") + "-" + ctl.Name, ctl);
            }

            // Adding items with a check state raises ItemCheck. The flag keeps that handler from
            // writing HideAtGrid back to the controls while the list is filled.
            mInitList = true;
            ListControls.BeginUpdate();
            foreach (Control localCtl1 in oList.Values)
            {
                ctl = localCtl1;
                // A checked item means the control is shown in the grid.
                ListControls.Items.Add(ctl, !ctl.HideAtGrid);
            }

            ListControls.EndUpdate();
            // The first item is selected when the dialog has at least one control.
            if (ListControls.Items.Count > 0)
            {
                ListControls.SelectedIndex = 0;
            }
            mInitList = false;

            InitButtonImage();
            // The dialog is modal, so Init returns only after it closes. The DialogResult is not
            // used.
            ShowDialog();
        }

        /// <summary>
        /// Called then the Auto-check box has been changed. Disables the buttons to change 
        /// the order manually if auto sorting is enabled. 
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments </param>
        private void CheckAuto_CheckedChanged(Object sender, EventArgs e)
        {
            PanelMoveButtons.Enabled = !CheckAuto.Checked;
        }

        /// <summary>
        /// Called when the button to move an item on element up has been clicked.
        /// Move the selected item one element up.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments </param>
        private void ButtonUp_Click(Object sender, EventArgs e)
        {
            if (ListControls.Enabled)
            {
                int i = ListControls.SelectedIndex;
                // The top item (index 0) and no selection (index -1) both leave the list
                // unchanged.
                if (i >= 1)
                {
                    // SetItemChecked raises ItemCheck, which would otherwise write the swapped
                    // states to the selected control's HideAtGrid. Item and check state are
                    // swapped together so each control keeps its own visibility.
                    mInitList = true;
                    object t1 = ListControls.Items[i];
                    bool t2 = ListControls.GetItemChecked(i);
                    ListControls.Items[i] = ListControls.Items[i - 1];
                    ListControls.SetItemChecked(i, ListControls.GetItemChecked(i - 1));
                    ListControls.Items[i - 1] = t1;
                    ListControls.SetItemChecked(i - 1, t2);
                    // The selection follows the moved item, which ButtonToTop_Click relies on to
                    // stop.
                    ListControls.SelectedIndex = i - 1;
                    mInitList = false;
                }
            }
        }

        /// <summary>
        /// Called when the down button has been clicked. Move the selected element one 
        /// element down.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments </param>
        private void ButtonDown_Click(Object sender, EventArgs e)
        {
            if (ListControls.Enabled)
            {
                int i = ListControls.SelectedIndex;
                // The last item is never moved down.
                if (i < ListControls.Items.Count - 1)
                {
                    mInitList = true;
                    object t1 = ListControls.Items[i];
                    bool t2 = ListControls.GetItemChecked(i);
                    ListControls.Items[i] = ListControls.Items[i + 1];
                    ListControls.SetItemChecked(i, ListControls.GetItemChecked(i + 1));
                    ListControls.Items[i + 1] = t1;
                    ListControls.SetItemChecked(i + 1, t2);
                    ListControls.SelectedIndex = i + 1;
                    mInitList = false;
                }
            }
        }

        /// <summary>
        /// Called then the checked state of one item has been changed. 
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments </param>
        private void ListControls_ItemCheck(Object sender, ItemCheckEventArgs e)
        {
            if (!mInitList)
            {
                {
                    // NewValue is the state being applied; the item's current state has not
                    // changed yet.
                    bool newVisible = e.NewValue == CheckState.Checked;
                    Control ctl = (Control)ListControls.SelectedItem;
                    // Visibility is written to the control at once, not when OK is clicked.
                    ctl.HideAtGrid = !newVisible;
                }
            }
        }

        /// <summary>
        /// Commit the new order (i.e. the items' position in the list) to the corresponding 
        /// controls.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments </param>
        private void ButtonOK_Click(Object sender, EventArgs e)
        {
            mDialog.AutoGridOrder = CheckAuto.Checked;
            // GridOrder is renumbered 0, 1, 2 ... in list order, so gaps and duplicate values from
            // before disappear. The order is written even when automatic ordering is checked.
            int i = 0;
            foreach (Control ctl in ListControls.Items)
            {
                ctl.GridOrder = i;
                i = checked(i + 1);
            }
        }

        /// <summary>
        /// Called when the user wants to move the selected item to the beginning of the 
        /// list. Repeates the moving up operation until the selected item reaches the top 
        /// element.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments </param>
        private void ButtonToTop_Click(Object sender, EventArgs e)
        {
            if (ListControls.Enabled)
            {
                do
                {
                    // Each pass moves the selection up by one until it reaches index 0. The null
                    // arguments are fine because ButtonUp_Click ignores them.
                    ButtonUp_Click(null, null);
                }
                while (ListControls.SelectedIndex != 0);
            }
        }

        /// <summary>
        /// Called when the user wants to move the selected item to the end of the list. 
        /// Repeats the moving down operation until the selected item reaches the last element 
        /// in the list.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments </param>
        private void ButtonToBottom_Click(Object sender, EventArgs e)
        {
            if (ListControls.Enabled)
            {
                do
                {
                    // Each pass moves the selection down by one until it reaches the last index.
                    ButtonDown_Click(null, null);
                }
                while (ListControls.SelectedIndex != ListControls.Items.Count - 1);
            }
        }

        /// <summary>
        /// Shows the topic for the dialog.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguments </param>
        private void ButtonHelp_Click(Object sender, EventArgs e)
        {
            ShowHelp();
        }

        private void GridOrderDialog_HelpRequested(Object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        /// <summary>
        /// Shows the topic for the dialog.
        /// </summary>
        private void ShowHelp()
        {
            // The help topic is shown through the dialog's application object, so this needs Init
            // to have run.
            mDialog.ApplicationObject.ShowHelp(My.Resources.Resources.Help_GridOrderDialog);
        }
    }
}
