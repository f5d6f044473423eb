/*
 * Declares a DataGridView text-box column whose cells are TBComboBoxCell, with Caption as another
 * name for the header text.
 */
using System;

using System.Windows.Forms;

namespace Autodesk.Map.IM.Modules.ElectricNA.Forms
{
    public class TBComboBoxColumn: DataGridViewTextBoxColumn
    {
        /// <summary>
        /// Set a TB cell as value holder
        /// </summary>
        public override DataGridViewCell CellTemplate
        {
            get
            {
                // The template is replaced lazily whenever it is missing or of another cell type,
                // so this column hands out TBComboBoxCell cells.
                if (base.CellTemplate == null || !(base.CellTemplate is TBComboBoxCell))
                {
                    base.CellTemplate = new TBComboBoxCell();
                }
                return base.CellTemplate;
            }
            set
            {
                // Any assignment throws, which keeps the template fixed.
                throw new NotSupportedException("You can not change the CellTemplate");
            }
        }

        /// <summary>
        /// Set the column's caption (a.k.a heading)
        /// </summary>
        public string Caption
        {
            get { return this.HeaderText; }
            set { this.HeaderText = value; }
        }
    }
}
