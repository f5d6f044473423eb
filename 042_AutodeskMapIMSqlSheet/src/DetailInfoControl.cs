/*
 * Builds a three-tab pane of function names, statement parameters and relation tree. Its fields
 * are internal so the sheet can reach them. Init fills the first two tabs from a SqlSheetControl
 * and can run again, because it clears the list before refilling.
 */
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Desktop.SqlDialogs;

namespace Autodesk.Map.IM.SqlSheet
{
    /// <summary>
    /// The assistant pane of the sheet: the database's functions, the statement parameters and
    /// the relation tree of the selected table.
    /// </summary>
    internal class DetailInfoControl : UserControl
    {
        internal ListBox listFunctions;
        internal DataGridView dataGridViewParameters;
        internal SqlRelationWizzardTree RelationTree;

        public DetailInfoControl()
        {
            var tabs = new TabControl { Dock = DockStyle.Fill };
            // Sorted keeps the names alphabetical whatever order GetFunctionNames yields, and
            // turning IntegralHeight off lets the docked list fill its page exactly.
            listFunctions = new ListBox { Name = "listFunctions", Dock = DockStyle.Fill, IntegralHeight = false, Sorted = true };
            dataGridViewParameters = new DataGridView { Name = "dataGridViewParameters", Dock = DockStyle.Fill, AllowUserToAddRows = false };
            RelationTree = new SqlRelationWizzardTree { Name = "RelationTree", Dock = DockStyle.Fill };

            var pageFunctions = new TabPage("Functions");
            pageFunctions.Controls.Add(listFunctions);
            var pageParameters = new TabPage("Parameters");
            pageParameters.Controls.Add(dataGridViewParameters);
            var pageRelations = new TabPage("Relations");
            pageRelations.Controls.Add(RelationTree);
            tabs.TabPages.AddRange(new[] { pageFunctions, pageParameters, pageRelations });
            Controls.Add(tabs);
        }

        /// <summary>
        /// Fills the functions of the sheet's database and binds the engine's parameters.
        /// </summary>
        public void Init(SqlSheetControl sqlSheetControl)
        {
            // Cleared first so a repeated call does not list names twice. With no connection the
            // list stays empty, while the parameters below are still bound.
            listFunctions.Items.Clear();
            if (sqlSheetControl.Engine.Connection != null)
            {
                foreach (string name in sqlSheetControl.Engine.DbSpecific.GetFunctionNames())
                {
                    listFunctions.Items.Add(name);
                }
            }
            dataGridViewParameters.DataSource = sqlSheetControl.Parameters;
        }
    }
}
