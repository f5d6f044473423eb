/*
 * Keeps the row heights of a DataGrid bound to a DataTable when the data changes, keyed by each
 * row's value in a chosen column. Layout events mark the heights to be recorded, and row changes
 * or deletions mark them to be restored. Both flags are handled on the next Application.Idle pass.
 * That pass reads the grid's row array through reflection on the get_DataGridRows accessor and
 * uses each row object's Height property to record or restore. All handlers are removed when the
 * grid is disposed.
 */
using System;
using System.Reflection;
using System.Windows.Forms;


namespace Autodesk.Gis.Forms
{
    public class DataGridRowHeightMaintainer
    {
        private DataGrid dataGrid;
        private System.Data.DataTable dataTable;
        /// <summary>
        /// Index into each row's ItemArray whose value identifies the row when the view is
        /// re-sorted or refilled; the constructor requires it to be below the first table style's
        /// column style count.
        /// </summary>
        private int keyColumn;

        /// <summary>
        /// Reflection handles for the grid's row array accessor and for the row type's Height
        /// property; the property is looked up lazily from the first row's runtime type and shared
        /// by both idle passes.
        /// </summary>
        private MethodInfo methodInfo = null;
        private PropertyInfo propertyInfo = null;
        /// <summary>
        /// Maps key column values to int heights; entries are only added or overwritten, so keys of
        /// rows that are gone remain.
        /// </summary>
        private System.Collections.Hashtable heights = null;

        /// <summary>
        /// Event handlers only set these flags, and Application_Idle clears them, so a burst of
        /// events leads to one pass rather than one per event.
        /// </summary>
        private bool rememberHeights = false;
        private bool restoreHeights = false;

        public DataGridRowHeightMaintainer(DataGrid dataGrid, int keyColumn)
        {
            // If any check fails, no field is set and no event is hooked, so the instance stays
            // inert.
            if (dataGrid.DataSource != null &&
                dataGrid.DataSource is System.Data.DataTable &&
                dataGrid.TableStyles.Count > 0 &&
                dataGrid.TableStyles[0].GridColumnStyles.Count > keyColumn)
            {
                this.dataGrid = dataGrid;
                this.dataTable = (dataGrid.DataSource as System.Data.DataTable);
                this.keyColumn = keyColumn;

                this.methodInfo = typeof(DataGrid).GetMethod(
                    "get_DataGridRows",
                    BindingFlags.Instance | BindingFlags.NonPublic |
                    BindingFlags.Public | BindingFlags.FlattenHierarchy |
                    BindingFlags.Static | BindingFlags.IgnoreCase);

                this.heights = new System.Collections.Hashtable();

                this.dataGrid.Layout += new LayoutEventHandler(dataGrid_Layout);
                this.dataTable.RowChanging += new System.Data.DataRowChangeEventHandler(this.dataTable_RowChanging);
                // Deletions reuse the change handler, so they also schedule a restore.
                this.dataTable.RowDeleting += new System.Data.DataRowChangeEventHandler(this.dataTable_RowChanging);

                // Application.Idle is a static event, so it keeps this instance reachable until
                // the Disposed handler unsubscribes.
                Application.Idle += new EventHandler(Application_Idle);
                this.dataGrid.Disposed += new EventHandler(dataGrid_Disposed);
            }
        }

        private void dataGrid_Disposed(object sender, EventArgs e)
        {
            // Removing a newly created delegate works because delegates compare equal by target
            // and method.
            Application.Idle -= new EventHandler(Application_Idle);
            this.dataGrid.Layout -= new LayoutEventHandler(dataGrid_Layout);
            this.dataTable.RowChanging -= new System.Data.DataRowChangeEventHandler(this.dataTable_RowChanging);
            this.dataTable.RowDeleting -= new System.Data.DataRowChangeEventHandler(this.dataTable_RowChanging);
        }

        void dataTable_RowChanging(object sender, System.Data.DataRowChangeEventArgs e)
        {
            this.restoreHeights = true;
        }

        void dataGrid_Layout(object sender, LayoutEventArgs e)
        {
            this.rememberHeights = true;
        }

        void Application_Idle(object sender, EventArgs e)
        {
            // Restore runs before remember in the same pass, so stored heights are applied first
            // and can then be read back.
            if (this.restoreHeights)
            {
                this.restoreHeights = false;
                Array rows = (Array)this.methodInfo.Invoke(this.dataGrid, null);

                if (rows.Length > 0)
                {
                    if (this.propertyInfo == null)
                    {
                        this.propertyInfo = rows.GetValue(0).GetType().GetProperty("Height");
                    }

                    // Layout is suspended while heights are set so that the changes are laid out
                    // together at ResumeLayout.
                    this.dataGrid.SuspendLayout();

                    // Grid rows map to view rows by position only when the counts match; for
                    // example, 6 grid rows against 5 view rows skips the restore entirely.
                    if (rows.Length == this.dataTable.DefaultView.Count)
                    {
                        for (int i = 0; i < rows.Length; i++)
                        {
                            if (this.dataTable.DefaultView[i].Row.ItemArray.Length > this.keyColumn)
                            {
                                object o = this.dataTable.DefaultView[i].Row.ItemArray.GetValue(this.keyColumn);

                                if (this.heights.ContainsKey(o))
                                {
                                    this.propertyInfo.SetValue(rows.GetValue(i), (int)this.heights[o], null);
                                }
                            }
                        }
                    }

                    this.dataGrid.ResumeLayout();
                }
            }

            if (this.rememberHeights)
            {
                this.rememberHeights = false;
                Array rows = (Array)this.methodInfo.Invoke(this.dataGrid, null);

                if (rows.Length > 0)
                {
                    if (this.propertyInfo == null)
                    {
                        this.propertyInfo = rows.GetValue(0).GetType().GetProperty("Height");
                    }

                    if (rows.Length == this.dataTable.DefaultView.Count)
                    {
                        for (int i = 0; i < rows.Length; i++)
                        {
                            if (this.dataTable.DefaultView[i].Row.ItemArray.Length > this.keyColumn)
                            {
                                object o = this.dataTable.DefaultView[i].Row.ItemArray.GetValue(this.keyColumn);
                                int h = (int)this.propertyInfo.GetValue(rows.GetValue(i), null);
                                // Rows with the same key share one entry: if rows 0 and 3 both
                                // hold key A with heights 20 and 40, 40 is kept and a restore
                                // gives both rows 40.
                                this.heights[o] = h;
                            }
                        }
                    }
                }
            }
        }
    }
}
