namespace Autodesk.Takeoff.Core.PropertiesPalette.Common.Data
{
    using DevExpress.XtraTreeList.Data;

    /// <summary>
    /// A control that manage the cell collectionin Tree List.
    /// </summary>
    internal class TreeListCellCollection : UnboundData
    {
        /// <summary>
        /// Constructor. Constructs a Unbound data collection using base class constructor.
        /// </summary>
        /// <param name="dataHelper">The TreeList cell data helper instance</param>
        public TreeListCellCollection(TreeListDataHelper dataHelper)
            : base(dataHelper)
        {
        }

        /// <summary>
        /// Sets the value of a cell.
        /// </summary>
        /// <param name="nodeID">Cell Node ID.</param>
        /// <param name="columnID">Cell column ID.</param>
        /// <param name="value">New cell value.</param>
        /// <returns>A boolean value indicating whether the operation has succeeded.</returns>
        protected override bool SetValueCore(int nodeID, object columnID, object value)
        {
            object newValue = value;
            // Editors may hand back a plain value; in that case the stored TreeListCell is written
            // back instead, so the node always keeps holding TreeListCell objects.
            if (!(value is TreeListCell))
            {
                TreeListCell cell = this.GetValue(nodeID, columnID) as TreeListCell;
                newValue = cell;
            }

            return base.SetValueCore(nodeID, columnID, newValue);
        }

        /// <summary>
        /// Set cell values.
        /// </summary>
        /// <param name="nodeID">Cell Node ID.</param>
        /// <param name="values">Cell values.</param>
        protected override void SetValuesCore(int nodeID, object[] values)
        {
            int length = values.GetLength(0);
            // Plain values are copied into the existing cells by their string form; only the first
            // values up to the column count are used, and any extra entries stay null.
            if (length > 0 && !(values[0] is TreeListCell))
            {
                int columnCount = this.DataHelper.Columns.Count;
                int copyLength = length <= columnCount ? length : columnCount;

                TreeListCell[] newValues = new TreeListCell[length];
                for (int i = 0; i < copyLength; i++)
                {
                    TreeListCell cell = this.GetValue(nodeID, this.DataHelper.Columns[i]) as TreeListCell;
                    if (null != cell)
                    {
                        cell.SetValue(System.Convert.ToString(values[i]));
                    }
                    else
                    {
                        // A column with no existing cell gets a new empty TreeListCell, and the
                        // incoming value for it is discarded.
                        cell = new TreeListCell();
                    }

                    newValues[i] = cell;
                }
            
                base.SetValuesCore(nodeID, newValues);
            }
            else
            {
                base.SetValuesCore(nodeID, values);
            }
        }
    }
}
