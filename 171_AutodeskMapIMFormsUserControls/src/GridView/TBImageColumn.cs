/*
 * Image column for the TB grid with an 18-pixel default width, whose cells are always TBImageCell.
 * It exposes HeaderText as Caption and forwards the ITBGridColumn members to the inherited Name,
 * DisplayIndex and Width.
 */
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.UserControls.GridView
{
    /// <summary>
    /// TBDataGrid image column RallaDex client.
    /// </summary>
    public class TBImageColumn : DataGridViewImageColumn, ITBGridColumn
    {
        public TBImageColumn()
        {
            Width = 18;
        }

        public override DataGridViewCell CellTemplate
        {
            get
            {
                // A template of any other type is replaced when read, so cells created from it
                // bind to row items.
                if (base.CellTemplate == null || !(base.CellTemplate is TBImageCell))
                {
                    base.CellTemplate = new TBImageCell();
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

        string ITBGridColumn.Name
        {
            get { return this.Name; }
        }

        int ITBGridColumn.DisplayIndex 
        { 
            get => this.DisplayIndex; 
            set => this.DisplayIndex = value; 
        }

        int ITBGridColumn.Width 
        {
            get => this.Width; 
            set => this.Width = value; 
        }
        #endregion
    }
}
