/*
 * Builds a small dialog that lists the pages of a studio TabControl and lets the user act on the
 * selected ones. The list is rebuilt from the tab pages when the form loads and again after every
 * Save or Close Window(s) click, so pages that a handler closed or renamed show up at once.
 * Activate and OK close the dialog through their DialogResult, and the caller reads the choice
 * from ListView. TabControl must be set before the form is shown; otherwise the list stays empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI
{
    /// <summary>
    /// The Window > Windows... dialog: lists the editors open in the studio's tab control; Activate
    /// answers Yes with the page to show selected, Save and Close Windows hand the selected pages to
    /// the studio through their events.
    /// </summary>
    public class WindowsForm : Form
    {
        private readonly ListView listView = new ListView();
        private readonly Button buttonActivate = new Button();
        private readonly Button buttonSave = new Button();
        private readonly Button buttonCloseWindows = new Button();
        private readonly Button buttonOK = new Button();
        /// <summary>
        /// Set by the caller before the form loads. While it is null, FillList adds no items, so
        /// Activate, Save and Close Window(s) stay disabled and only OK works.
        /// </summary>
        private TabControl tabControl;

        /// <summary>
        /// The event carries only the form as sender and EventArgs.Empty, so a handler has to read
        /// the chosen pages from ListView.SelectedIndices.
        /// </summary>
        public event EventHandler CloseWindowsClicked;
        public event EventHandler SaveClicked;

        public WindowsForm()
        {
            Text = "Windows";
            ClientSize = new Size(420, 300);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.CenterParent;

            listView.SetBounds(8, 8, 300, 284);
            listView.View = View.List;
            // Keeps the selected lines highlighted while a button has focus, so the user can still
            // see which pages Save or Close will act on.
            listView.HideSelection = false;
            listView.SelectedIndexChanged += delegate { UpdateButtons(); };
            // A double-click goes through the Activate button, so it ends the dialog exactly as
            // Activate does.
            listView.DoubleClick += delegate { buttonActivate.PerformClick(); };
            buttonActivate.SetBounds(316, 8, 96, 24);
            buttonActivate.Text = "Activate";
            // A button's DialogResult closes a modal form with that result, so Activate needs no
            // Click handler of its own.
            buttonActivate.DialogResult = DialogResult.Yes;
            buttonSave.SetBounds(316, 38, 96, 24);
            buttonSave.Text = "Save";
            buttonSave.Click += delegate { OnButton(SaveClicked); };
            buttonCloseWindows.SetBounds(316, 68, 96, 24);
            buttonCloseWindows.Text = "Close Window(s)";
            buttonCloseWindows.Click += delegate { OnButton(CloseWindowsClicked); };
            buttonOK.SetBounds(316, 268, 96, 24);
            buttonOK.Text = "OK";
            buttonOK.DialogResult = DialogResult.OK;
            // Escape triggers OK, so cancelling the dialog also returns DialogResult.OK rather
            // than Cancel.
            CancelButton = buttonOK;
            Controls.AddRange(new Control[] { listView, buttonActivate, buttonSave, buttonCloseWindows, buttonOK });
        }

        /// <summary>
        /// The studio's editor tabs; the list shows one line a page, in page order, so a selected
        /// index is the page's index.
        /// </summary>
        public TabControl TabControl
        {
            get { return tabControl; }
            set { tabControl = value; }
        }

        public ListView ListView
        {
            get { return listView; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Filling the list here rather than in the constructor lets the caller assign
            // TabControl after construction.
            FillList();
        }

        internal void FillList()
        {
            listView.Items.Clear();
            if (null != tabControl)
            {
                foreach (TabPage page in tabControl.TabPages)
                {
                    listView.Items.Add(page.Text);
                }
                if (null != tabControl.SelectedTab)
                {
                    // Preselects the active tab. This works only because items were added in page
                    // order, so list index equals page index.
                    listView.Items[tabControl.SelectedIndex].Selected = true;
                }
            }
            // Needed for the case with no selected tab; otherwise the buttons could keep states
            // left from an earlier fill.
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            int count = listView.SelectedIndices.Count;
            // Activate needs exactly one page, while Save and Close take any number. For example,
            // three selected lines disable Activate and enable the other two.
            buttonActivate.Enabled = count == 1;
            buttonSave.Enabled = count > 0;
            buttonCloseWindows.Enabled = count > 0;
        }

        private void OnButton(EventHandler handler)
        {
            if (null != handler)
            {
                handler(this, EventArgs.Empty);
            }
            // Refilling drops closed pages and resets the selection to the active tab, so an old
            // index can never point at the wrong page.
            FillList();
        }
    }
}
