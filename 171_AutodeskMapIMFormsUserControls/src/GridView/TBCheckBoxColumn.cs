/*
 * A checkbox grid column whose cells are themed TB checkbox cells, and which exposes its header
 * text, name, display order and width through ITBGridColumn.
 */
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.UserControls.GridView {
    public class TBCheckBoxColumn : DataGridViewCheckBoxColumn, ITBGridColumn {

        /// <inheritdoc/>
        public override DataGridViewCell CellTemplate {
            get {
                // A missing template, or one of a different type, is replaced on read, so cells
                // the grid creates from the template are of the themed, bound kind.
                if (base.CellTemplate == null || !(base.CellTemplate is AcMapThemedTBCheckBoxCell)) {
                    base.CellTemplate = new AcMapThemedTBCheckBoxCell();
                }
                return base.CellTemplate;
            }
        }
        public string Caption {
            get { return this.HeaderText; }
            set { this.HeaderText = value; }
        }

        public TBCheckBoxColumn() {
        }

        #region ITBGridColumn Members

        string ITBGridColumn.Name {
            get { return this.Name; }
        }

        int ITBGridColumn.DisplayIndex {
            get { return this.DisplayIndex; }
            set { this.DisplayIndex = value; }
        }

        int ITBGridColumn.Width {
            get { return this.Width; }
            set { this.Width = value; }
        }

        #endregion
    }

}
