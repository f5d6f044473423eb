/*
 * Reads DBA_ERRORS through the engine's sys connection into a five-column list, once when the form
 * loads and again on each Refresh click. Each read clears the list first so rows are not repeated.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Tools;

namespace Autodesk.Map.IM.SqlSheet
{
    /// <summary>
    /// Lists the errors the database holds for its stored objects (DBA_ERRORS, read through the
    /// sheet's sys connection); Refresh reads them again.
    /// </summary>
    internal class SqlErrorSpyForm : Form
    {
        private readonly SqlEngine _Engine;
        private readonly ListView _List;

        public SqlErrorSpyForm(SqlEngine engine)
        {
            _Engine = engine;
            Text = "SQL Error Spy";
            Width = 800;
            Height = 400;
            _List = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            foreach (string head in new[] { "OWNER", "NAME", "TYPE", "LINE", "TEXT" })
            {
                _List.Columns.Add(head, head == "TEXT" ? 400 : 100);
            }
            var refresh = new Button { Text = "Refresh", Dock = DockStyle.Bottom };
            refresh.Click += (s, e) => RefreshErrors();
            // The list is added before the bottom-docked button, so the button is docked first and
            // the Fill list takes the space above it.
            Controls.Add(_List);
            Controls.Add(refresh);
            Load += (s, e) => RefreshErrors();
        }

        private void RefreshErrors()
        {
            _List.Items.Clear();
            using (var reader = new RecordReader(_Engine.SysConnection))
            {
                reader.Open("select owner, name, type, line, text from DBA_ERRORS order by owner, name, sequence");
                while (reader.Read())
                {
                    // Field 0 (owner) becomes the item text and fields 1 to 4 its sub-items,
                    // matching the five column headers in select order.
                    var item = new ListViewItem(reader.StrValue(0));
                    for (int i = 1; i < 5; i++)
                    {
                        item.SubItems.Add(reader.StrValue(i));
                    }
                    _List.Items.Add(item);
                }
            }
        }
    }
}
