/*
 * A DataGridView with fixed defaults: cell and row errors are shown, columns can be reordered, and
 * columns are not generated from the data source. It also handles parse failures itself. A
 * FormatException raised while parsing or committing a cell becomes an error message on the
 * current row instead of an exception, and that message is removed at the end of a later cell
 * edit. Any other data error is left to throw.
 */
using System.Windows.Forms;
using Autodesk.Map.IM.BaseFeatureRules.Properties;

namespace Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Administrator
{
    public class DataGridViewCustom : DataGridView
    {
        /// <summary>
        /// True while the row error text set by Default_DataError has not yet been cleared.
        /// </summary>
        private bool dataErrorTextSet = false;


        public DataGridViewCustom() : base()
        {
            if (!this.ShowCellErrors)
            {
                this.ShowCellErrors = true;
            }

            if (!this.ShowRowErrors)
            {
                this.ShowRowErrors = true;
            }

            this.CellEndEdit += Default_CellEndEdit;
            this.DataError += Default_DataError;

            if (!this.AllowUserToOrderColumns)
            {
                this.AllowUserToOrderColumns = true;
            }

            if (this.AutoGenerateColumns)
            {
                this.AutoGenerateColumns = false;
            }

        }

        private void Default_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            if (e.Exception == null)
            {
                return;
            }
            
            // Throwing is the default; it is switched off only in the format-error case below.
            e.ThrowException = true;

            DataGridViewRow currentRow = this.CurrentRow;
            // Context is a flags value, so each flag is tested with a mask; a context combining
            // Parsing with other flags still matches.
            if ((currentRow != null) && ((e.Context & DataGridViewDataErrorContexts.Parsing) == DataGridViewDataErrorContexts.Parsing || (e.Context & DataGridViewDataErrorContexts.Commit) == DataGridViewDataErrorContexts.Commit))
            {
                if (e.Exception is System.FormatException)
                {
                    currentRow.ErrorText = Resources.WrongFormatNeedToBeANumber;
                    dataErrorTextSet = true;
                    // Cancelling stops the bad value from being committed, and turning off
                    // ThrowException keeps the grid from raising the exception.
                    e.Cancel = true;
                    e.ThrowException = false;
                    if (!this.ShowRowErrors)
                    {
                        this.ShowRowErrors = true;
                    }                    
                    return;
                }
            }
        }

        private void Default_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (dataErrorTextSet)
            {
                DataGridViewRow currentRow = this.CurrentRow;
                // The row text is cleared, and the flag reset, only when the flag is set and the
                // current row still has error text; otherwise the flag stays set until such an
                // edit ends.
                if ((currentRow != null) && (!string.IsNullOrEmpty(currentRow.ErrorText)))
                {
                    currentRow.ErrorText = string.Empty;
                    dataErrorTextSet = false;
                }
            }
        }

    }
}
