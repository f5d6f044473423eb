/*
 * Text column for the TB grid whose cells are always TBTextBoxCell. Caption maps to HeaderText,
 * and the ITBGridColumn members forward to the inherited Name, DisplayIndex and Width.
 */
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.UserControls.GridView
{
    /// <summary>
    /// TBDataGrid textbox column RallaDex client.
    /// </summary>
    public class TBTextBoxColumn : DataGridViewTextBoxColumn, ITBGridColumn
    {
        public override DataGridViewCell CellTemplate
        {
            get
            {
                // A template of any other type is swapped out when read, so cells created from it
                // bind to row items.
                if (base.CellTemplate == null || !(base.CellTemplate is TBTextBoxCell))
                {
                    base.CellTemplate = new TBTextBoxCell();
                }

                return base.CellTemplate;
            }
        }

        public string Caption 
        { 
            get => base.HeaderText;
            set => base.HeaderText = value;
        }

        #region ITBGridColumn 成员

        /// <summary>
        /// Read-only through the interface, although the inherited Name has a setter.
        /// </summary>
        string ITBGridColumn.Name
        {
            get { return this.Name; }
        }

        int ITBGridColumn.DisplayIndex
        {
            get { return this.DisplayIndex; }
            set { this.DisplayIndex = value; }
        }

        int ITBGridColumn.Width
        {
            get { return this.Width; }
            set { this.Width = value; }
        }
        #endregion
    }
}
