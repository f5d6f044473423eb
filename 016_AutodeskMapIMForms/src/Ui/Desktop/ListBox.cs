/*
 * Wraps a WinForms list box for a forms-library list box. It forwards selection changes, clicks
 * and double clicks to the owner's Perform methods, and it passes items, selected items and
 * per-index selection straight through to the base control. A double click is not reported right
 * away. It sets a flag, and the next mouse-up turns that flag into a single PerformDoubleClick
 * call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms.Ui.Desktop
{
    [ToolboxItem(false)]
    public class ListBox : System.Windows.Forms.ListBox, Ui.Interfaces.IControl, Ui.Interfaces.IListBox, Ui.Interfaces.IListBoxItems
    {
        #region Private Variables
        private Autodesk.Map.IM.Forms.ListBox mOwner;
        /// <summary>
        /// Set by the DoubleClick event and cleared by the next MouseUp, so each double click
        /// raises at most one owner notification.
        /// </summary>
        private Boolean mDoubleClickFlag = false;
        #endregion

        #region Constructors
        internal ListBox(Autodesk.Map.IM.Forms.ListBox owner) : base()
        {
            // Subscribing in the constructor means every selection change, click and double click
            // reaches the owner from the start.
            base.SelectedIndexChanged += ListBoxDesktop_SelectedIndexChanged;
            base.Click += ListBoxDesktop_Click;
            base.DoubleClick += ListBoxDesktop_DoubleClick;

            base.MouseUp += ListBox_MouseUp;

            mOwner = owner;
        }
        #endregion

        #region Public Variables


        #region IControl Members

        Control Interfaces.IControl.Owner
        {
            get
            {
                return mOwner;
            }
        }
        #endregion
        #region IListBox Members

        /// <summary>
        /// Returns the base ObjectCollection typed as IList, so callers can add and remove items
        /// without referring to the WinForms collection type.
        /// </summary>
        public new System.Collections.IList Items
        {
            get
            {
                return base.Items;
            }
        }
        #endregion

        #region Override Members

        public override int SelectedIndex
        {
            get
            {
                int functionReturnValue = base.SelectedIndex;
                return functionReturnValue;
            }
            set
            {
                base.SelectedIndex = value;
            }
        }

        #endregion

        public object SelectedItem
        {
            get
            {
                object functionReturnValue = base.SelectedItem;
                return functionReturnValue;
            }
            set
            {
                base.SelectedItem = value;
            }
        }
        #endregion
        #region Event Handlers
        /// <summary>
        /// Not wrapped in a try block, so an exception from the owner's handler propagates out of
        /// the event.
        /// </summary>
        private void ListBoxDesktop_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            mOwner.PerformSelectionChanged();
        }

        /// <summary>
        /// An exception thrown by the owner's click handler is shown in the exception dialog
        /// instead of escaping the WinForms event dispatch.
        /// </summary>
        private void ListBoxDesktop_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                mOwner.PerformClick();
            }
            catch (System.Exception ex)
            {
                ExceptionDialog.Dialog.ShowExceptionDialog(ex);
            }
        }
        
        private void ListBoxDesktop_DoubleClick(System.Object sender, System.EventArgs e)
        {
            mDoubleClickFlag = true;
        }

        /// <summary>
        /// The owner's double-click runs on the mouse release that follows the DoubleClick event,
        /// not on the event itself. MouseUp events without a pending double click do nothing.
        /// </summary>
        private void ListBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (mDoubleClickFlag)
            {
                mDoubleClickFlag = false;
                mOwner.PerformDoubleClick();
            }
        }

        #endregion

        #region ListBox Overrides
        public new System.Collections.ICollection SelectedItems
        {
            get
            {
                return base.SelectedItems;
            }
        }
        /// <summary>
        /// Forwards to the base list box. An index outside the item range is handled the way the
        /// base method handles it.
        /// </summary>
        public new Boolean GetSelected(int index)
        {
            return base.GetSelected(index);
        }
        public new void SetSelected(int index, Boolean value)
        {
            base.SetSelected(index, value);
        }
        #endregion
    }
}
