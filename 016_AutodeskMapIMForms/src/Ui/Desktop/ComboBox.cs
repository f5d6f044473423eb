/*
 * WinForms combo box used as the desktop GUI of the form ComboBox, fixed to drop-down-list style.
 * Selection changes are forwarded to the owner's PerformSelectionChangedEvent, and exceptions from
 * it are shown in the exception dialog. Setting ThemeSupportable switches the control to owner
 * drawing. Each item is then painted with AcMapCurrentTheme colours, and after that the owner's
 * PerformDrawItemEvent is called. ToolTipText manages a ToolTip that is created on the first
 * non-empty text and disposed with the control.
 */
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using AcMapThemeUtilMgd;
using Autodesk.Map.IM.ExceptionDialog;

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using System.Runtime.CompilerServices;
using System.Linq;


namespace Autodesk.Map.IM.Forms.Ui.Desktop
{
    [ToolboxItem(false)]
    public class ComboBox : global::System.Windows.Forms.ComboBox, Ui.Interfaces.IControl , IComboBox , IComboBoxItems
    {
        private new Autodesk.Map.IM.Forms.ComboBox mOwner;

        private string mToolTipText;

        private System.Windows.Forms.ToolTip mToolTip;

        /// <summary>
        /// Starts false, which matches the Normal DrawMode of a new combo box, so no theme painting
        /// happens until the property is set.
        /// </summary>
        private bool mThemeSupportable;

        internal ComboBox(Autodesk.Map.IM.Forms.ComboBox owner)
        {
            base.SelectedIndexChanged += new EventHandler(ComboBoxDesktop_SelectedIndexChanged);
            base.DrawItem += new DrawItemEventHandler(ComboBoxDesktop_DrawItem);
            mToolTipText = "";
            mThemeSupportable = false;
            mOwner = owner;
            // DropDownList makes the text part non-editable, so the value can only come from
            // Items.
            base.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public Control Owner
        {
            get
            {
                Control Owner = mOwner;
                return Owner;
            }
        }

        public new IList Items
        {
            get
            {
                IList Items = base.Items;
                return Items;
            }
        }

        public override int SelectedIndex
        {
            get
            {
                int SelectedIndex = base.SelectedIndex;
                return SelectedIndex;
            }
            set
            {
                base.SelectedIndex = value;
            }
        }

        public new object SelectedItem
        {
            get
            {
                // GetObjectValue returns a boxed copy of a boxed value type and the same reference
                // for anything else. A caller therefore cannot change a boxed struct held by the
                // base control.
                object SelectedItem = RuntimeHelpers.GetObjectValue(base.SelectedItem);
                return SelectedItem;
            }
            set
            {
                base.SelectedItem = RuntimeHelpers.GetObjectValue(value);
            }
        }

        private void ComboBoxDesktop_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Runs for user and programmatic selection changes alike, since both raise
                // SelectedIndexChanged.
                mOwner.PerformSelectionChangedEvent();
            }
            catch (System.Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
                ProjectData.ClearProjectError();
            }
        }


        public string ToolTipText
        {
            get
            {
                string ToolTipText = mToolTipText;
                return ToolTipText;
            }
            set
            {
                mToolTipText = value;
                // An empty text clears the tool tip but keeps the ToolTip object for the next
                // non-empty text.
                if (Operators.CompareString(mToolTipText, "", TextCompare: false) == 0)
                {
                    if (mToolTip != null)
                    {
                        mToolTip.RemoveAll();
                    }
                    return;
                }
                if (mToolTip == null)
                {
                    mToolTip = new System.Windows.Forms.ToolTip();
                }
                mToolTip.RemoveAll();
                mToolTip.SetToolTip(this, mToolTipText);
            }
        }


        public bool ThemeSupportable
        {
            get
            {
                bool ThemeSupportable = mThemeSupportable;
                return ThemeSupportable;
            }
            set
            {
                mThemeSupportable = value;
                // IIf evaluates both arguments and returns object, hence the cast back to
                // DrawMode: true gives OwnerDrawFixed and false gives Normal. DrawItem is raised
                // only in owner-draw mode, so turning the property off also stops the handler
                // below.
                base.DrawMode = (DrawMode)RuntimeHelpers.GetObjectValue(Microsoft.VisualBasic.Interaction.IIf(mThemeSupportable, (object)DrawMode.OwnerDrawFixed, (object)DrawMode.Normal));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && mToolTip != null)
            {
                mToolTip.Dispose();
            }
            base.Dispose(disposing);
        }

        private void ComboBoxDesktop_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The handler is attached to this control itself, so sender is normally this instance.
            // Any other sender is ignored.
            ComboBox comboBox = sender as ComboBox;
            if (!(comboBox == null))
            {
                // Index is -1 when there is no item to draw, such as an empty selection. Such
                // calls, and any index past the end, return without painting.
                if (!(e.Index >= 0 && e.Index < comboBox.Items.Count))
                    return;
                try
                {
                    e.DrawBackground();
                    // Enabled chooses between the normal and the disabled theme colours. Because
                    // IIf evaluates both branches, both theme values are read each time.
                    Color rgbColor = (Color)RuntimeHelpers.GetObjectValue(Microsoft.VisualBasic.Interaction.IIf(base.Enabled, (object)AcMapCurrentTheme.ComboBoxBackgroundTopColor, (object)AcMapCurrentTheme.DisabledTextBoxBackgroundColor));
                    Color color = (Color)RuntimeHelpers.GetObjectValue(Microsoft.VisualBasic.Interaction.IIf(base.Enabled, (object)AcMapCurrentTheme.ComboBoxTextColor, (object)AcMapCurrentTheme.ControlDisabledTextColor));
                    // The hover colour fills only the highlighted row of an open list; the closed
                    // box and all other rows use the background chosen above. The integer
                    // conversion is just the Selected flag as 1 or 0.
                    if (comboBox.DroppedDown && Conversions.ToInteger(Microsoft.VisualBasic.Interaction.IIf(((e.State & DrawItemState.Selected) == DrawItemState.Selected), (object)1, (object)0)) == 1)
                        e.Graphics.FillRectangle((Brush)new SolidBrush(AcMapCurrentTheme.ComboBoxHoverBackgroundTopColor), e.Bounds);
                    else
                        e.Graphics.FillRectangle((Brush)new SolidBrush(rgbColor), e.Bounds);
                    // The text is drawn at the top-left corner of the item bounds in the theme's
                    // ControlTextColor.
                    e.Graphics.DrawString(comboBox.Items[e.Index].ToString(), e.Font, (Brush)new SolidBrush(AcMapCurrentTheme.ControlTextColor), (float)e.Bounds.X, (float)e.Bounds.Y);
                    e.DrawFocusRectangle();
                    // Called after the item is painted, and only for indexes that passed the range
                    // check.
                    mOwner.PerformDrawItemEvent();
                }
                catch (System.Exception ex)
                {
                    // An exception while painting is shown in the dialog instead of breaking the
                    // paint cycle. The item stays as far as it was drawn.
                    ProjectData.SetProjectError(ex);
                    Autodesk.Map.IM.ExceptionDialog.Dialog.ShowExceptionDialog(ex, true, false);
                    ProjectData.ClearProjectError();
                }
            }
        }
    }
}
