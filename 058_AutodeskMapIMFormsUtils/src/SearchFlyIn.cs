/*
 * Builds a search panel from the numbered CAPTIONn/COLUMNn attributes of the plug-in definition
 * and turns the entered values into the host dialog's filter. On load, each pair whose column
 * exists in the dialog's table gets a label and a text box, stacked 25 pixels apart. Each text box
 * carries its column name in Tag and is kept in mItems. The search button, or Return in the last
 * text box, runs StartSearch, which reads mItems back and assigns the joined filter fragments to
 * Dialog.Filter.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Utils
{
    public class SearchFlyIn : Autodesk.Map.IM.Forms.FlyIns.DialogFlyIn
    {
        private IM.Forms.Ui.Desktop.TextBox mFirstTextBox;
        private IM.Forms.Ui.Desktop.TextBox mLastTextBox;
        private ArrayList mItems;
        private Button _ButtonSearch;

        internal virtual Button ButtonSearch
        {
            get
            {
                return _ButtonSearch;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // A fresh delegate still removes the old subscription because delegates compare
                // equal by target and method, so reassigning the button moves the Click wiring
                // instead of doubling it.
                EventHandler handler = new EventHandler(ButtonSearch_Click);
                if (_ButtonSearch != null)
                {
                    _ButtonSearch.Click -= handler;
                }

                _ButtonSearch = value;
                if (_ButtonSearch != null)
                {
                    _ButtonSearch.Click += handler;
                }
            }
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SearchFlyIn));
            this.ButtonSearch = new Button();
            // 
            // ButtonSearch
            // 
            resources.ApplyResources(this.ButtonSearch, "ButtonSearch");
            // 
            // SearchFlyIn
            // 
            this.ContainerName = "SearchFlyIn";
            this.Controls.Add(this.ButtonSearch);
            resources.ApplyResources(this, "$this");
        }

        public SearchFlyIn()
        {
            this.Load += new EventHandler(SearchFlyIn_Load);

            this.mItems = new ArrayList();
            this.InitializeComponent();
        }
        private void SearchFlyIn_Load(object sender, EventArgs e)
        {
            int IntI = 0;
            string Caption;
            string Column;
            int top = 10;

            // The loop ends only when both attributes of a pair are empty, and CompareString
            // treats null as empty. A pair whose column is missing from the table is skipped but
            // the numbering continues: valid COLUMN1, unknown COLUMN2 and valid COLUMN3 place rows
            // at 10 and 35 and leave top at 60.
            while (true)
            {
                IntI = (IntI + 1);
                Caption = this.PlugIn.PlugInDefinition.GetAttribute("CAPTION" + Conversions.ToString(IntI));
                Column = this.PlugIn.PlugInDefinition.GetAttribute("COLUMN" + Conversions.ToString(IntI));
                if (((Operators.CompareString(Caption, "", false) == 0 ? 1 : 0) & (Operators.CompareString(Column, "", false) == 0 ? 1 : 0)) != 0)
                    break;

                if (this.Dialog.TableDefinition.Attributes.Contains(Column))
                {
                    Label NewLabel = new Label();
                    TextBox NewText = new TextBox();

                    NewLabel.Text = Caption;
                    NewLabel.Location = new Point(5, top);
                    NewLabel.Size = new Size(110, 20);
                    this.Controls.Add(NewLabel);

                    NewText.Location = new Point(120, top);
                    NewText.Size = new Size(200, 20);
                    NewText.Tag = Column;
                    this.Controls.Add(NewText);

                    this.mItems.Add(NewText);

                    // Keyboard handling is wired only on desktop. mFirstTextBox keeps the first
                    // row, while mLastTextBox is overwritten until it holds the last one.
                    if(IsDesktop)
                    {
                        if (this.mFirstTextBox == null)
                            this.mFirstTextBox = NewText.Desktop;
                        this.mLastTextBox = NewText.Desktop;
                        NewText.Desktop.KeyUp += Textbox_KeyUp;
                    }
                    top += 25;
                }
            }
            this.Size = new System.Drawing.Size(500, top);
        }
        private void Textbox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // KeyData includes modifier keys, so Shift+Return does not match the Return case.
            System.Windows.Forms.Keys KeyCode = e.KeyData;

            switch (KeyCode)
            {
                case System.Windows.Forms.Keys.Return:
                    {
                        if (sender == this.mLastTextBox)
                        {
                            StartSearch();
                            this.mFirstTextBox.Focus();
                        }
                        else
                        {
                            // Return in any other text box is forwarded as a Tab, moving focus to
                            // the next control.
                            System.Windows.Forms.SendKeys.SendWait("{tab}");
                        }
                        break;
                    }
            }
        }
        private void ButtonSearch_Click(object sender, EventArgs e)
        {
            StartSearch();
        }
        private void StartSearch()
        {
            string sQuery = "";
            TextBox MyTextBox;
            Autodesk.Map.IM.Data.DataType Type;
            string itemName;

            foreach (var MyTextBoxTmp in this.mItems)
            {
                MyTextBox = ((TextBox)(MyTextBoxTmp));
                itemName = Conversions.ToString(MyTextBox.Tag);

                if (this.Dialog.TableDefinition.Attributes.Contains(itemName))
                {

                    Type = this.Dialog.TableDefinition.Attributes[itemName].Type;
                    sQuery = sQuery + Tools.ToFilterValue(this.Dialog.ConnectionTools, itemName, MyTextBox.Text, Type);
                }
            }

            // A non-empty result loses its first four characters, while an empty one is assigned
            // unchanged, since Substring(4) on it would throw.
            if (Operators.CompareString(sQuery, "", false) > 0)
                sQuery = sQuery.Substring(4);
            this.Dialog.Filter = sQuery;
        }
    }
}
