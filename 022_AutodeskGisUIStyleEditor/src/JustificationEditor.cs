/*
 * Drop-down toolbar button that lets the user pick one of five justification menu items, or none,
 * and exposes the choice as a quoted string through the Value property. The justification field
 * holds the checked item and is the only state shared by the click handler and both Value
 * accessors. At most one item is checked at a time, because each path unchecks the old item before
 * checking a new one. Clicks raise ValueChanged, while setting Value only updates the checks and
 * raises nothing.
 */
using System;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.Utility;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Map.HiPPI;
using System.Drawing;

namespace Autodesk.Gis.UI.StyleEditor
{
    public partial class JustificationEditor : ToolStripDropDownButton, ValueEditor
    {
        /// <summary>
        /// Currently checked menu item, or null when no justification is chosen; the Value getter
        /// maps it back to an enum member name.
        /// </summary>
        ToolStripMenuItem justification;

        public JustificationEditor()
        {
            InitializeComponent();
            // Auto-sizing is turned off, so the menu and each item get fixed sizes scaled by the
            // factor from HiDpi.GetDpiScalingValue; at a factor of 1.5 the menu becomes 180 by 171
            // and each item 222 by 33.
            toolStripDropDownMenu.AutoSize = false;
            this.toolStripDropDownMenu.Size = new Size((int)(120 * HiDpi.GetDpiScalingValue()), (int)(114 * HiDpi.GetDpiScalingValue()));
            this.toolStripMenuItemLeft.Size = new Size((int)(148 * HiDpi.GetDpiScalingValue()), (int)(22 * HiDpi.GetDpiScalingValue()));
            this.toolStripMenuItemCenter.Size = new Size((int)(148 * HiDpi.GetDpiScalingValue()), (int)(22 * HiDpi.GetDpiScalingValue()));
            this.toolStripMenuItemRight.Size = new Size((int)(148 * HiDpi.GetDpiScalingValue()), (int)(22 * HiDpi.GetDpiScalingValue()));
            this.toolStripMenuItemJustified.Size = new Size((int)(148 * HiDpi.GetDpiScalingValue()), (int)(22 * HiDpi.GetDpiScalingValue()));
            this.toolStripMenuItemFromAlignment.Size = new Size((int)(148 * HiDpi.GetDpiScalingValue()), (int)(22 * HiDpi.GetDpiScalingValue()));
        }

        private void JustificationEditor_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Clicking the item that is already checked toggles it off and leaves no selection, so
            // Value then returns an empty string.
            if (e.ClickedItem == justification)
            {
                justification.Checked = false;
                justification = null;
            }
            else
            {
                if (justification != null)
                    justification.Checked = false;
                justification = (ToolStripMenuItem)e.ClickedItem;
                justification.Checked = true;
            }

            // Raised both when an item is selected and when it is deselected.
            if (ValueChanged != null)
                ValueChanged(this);
        }


        #region ValueEditor Members

        public event ValueChangedDelegate ValueChanged;

        /// <summary>
        /// Justification has no unit, so the setter ignores whatever is assigned.
        /// </summary>
        public LengthUnit Unit { set { } }

        public string Value
        {
           
            // Wraps the enum member name in single quotes, so a checked Center item yields
            // 'Center'; an empty string means nothing is selected.
            get 
            {
                if (justification == null)
                    return "";
                else if (justification == toolStripMenuItemLeft)
                    return "'" + Justification.Left.ToString() + "'";
                else if (justification == toolStripMenuItemCenter)
                    return "'" + Justification.Center.ToString() + "'";
                else if (justification == toolStripMenuItemRight)
                    return "'" + Justification.Right.ToString() + "'";
                else if (justification == toolStripMenuItemJustified)
                    return "'" + Justification.Justified.ToString() + "'";
                return "'" + Justification.FromAlignment.ToString() + "'";
            }

            set
            {
                if (value == "")
                {
                    if (justification != null)
                    {
                        justification.Checked = false;
                        justification = null;
                    }      
                }
                else
                {
                    try
                    {
                        // Quotes are stripped and the name is parsed case-insensitively, so
                        // 'right' and Right both select the Right item. A parse failure throws
                        // before the current item is unchecked, and the catch leaves the selection
                        // as it was.
                        var unstringed = value.StripQuotes();
                        var val = (Justification)Enum.Parse(typeof(Justification), unstringed, true);
                        if (justification != null)
                           justification.Checked = false;
                        if (val == Justification.Left)
                            justification = toolStripMenuItemLeft;
                        else if (val == Justification.Center)
                            justification = toolStripMenuItemCenter;
                        else if (val == Justification.Right)
                            justification = toolStripMenuItemRight;
                        else if (val == Justification.Justified)
                            justification = toolStripMenuItemJustified;
                        else if (val == Justification.FromAlignment)
                            justification = toolStripMenuItemFromAlignment;
                        justification.Checked = true;
                    }
                    catch (Exception) { }
                }
            }
        }

        #endregion
    }
}
