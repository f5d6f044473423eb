/*
 * A grid column whose template cell is a filter cell, so each new row gets one.
 */
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns
{
    public class DataGridViewGisGridFilterColumn : DataGridViewColumn
    {
        public DataGridViewGisGridFilterColumn() : base(new DataGridViewGisGridFilterCell())
        {
        }
    }
}
