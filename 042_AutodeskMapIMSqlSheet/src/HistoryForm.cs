/*
 * Init copies the engine's history into a list. On a double click the selected statement's text
 * goes back to the engine's input. Init must run first, since the handler uses the engine it
 * stores.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.SqlSheet
{
    /// <summary>
    /// Lists the executed statements, newest first; a double click sends one back to the input.
    /// </summary>
    internal class HistoryForm : Form
    {
        private SqlEngine _SqlEngine;

        internal ListBox listSqls;

        public HistoryForm()
        {
            listSqls = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true };
            listSqls.DoubleClick += listSqls_DoubleClick;
            Controls.Add(listSqls);
            Text = "History";
            ShowInTaskbar = false;
        }

        public void Init(SqlEngine sqlEngine)
        {
            _SqlEngine = sqlEngine;
            // The list is a snapshot, so statements run later show only after another Init.
            listSqls.Items.Clear();
            foreach (object item in sqlEngine.Tools.History)
            {
                listSqls.Items.Add(item);
            }
        }

        private void listSqls_DoubleClick(object sender, EventArgs e)
        {
            if (listSqls.SelectedItem != null)
            {
                _SqlEngine.SendToInput(listSqls.SelectedItem.ToString());
            }
        }
    }
}
