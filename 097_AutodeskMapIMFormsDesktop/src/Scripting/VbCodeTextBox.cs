using Autodesk.Map.IM.Forms.Desktop;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;


namespace Autodesk.Map.IM.Forms.Desktop.Scripting
{
    /// <summary>
    /// A RichTextBox with a status strip and a hint label. SyntaxColoring, CodeComplete and
    /// ClassInspector all work on the same CodeText, so they are created only after
    /// InitializeComponent.
    /// </summary>
    public class VbCodeTextBox : UserControl
    {

        // UserControl overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Required by the Windows Form Designer

        private System.ComponentModel.IContainer components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VbCodeTextBox));
            this.CodeText = new System.Windows.Forms.RichTextBox();
            this.ContextMenuStripEdit = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.MenutItemCut = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItemPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItemSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.StatusBar = new System.Windows.Forms.StatusStrip();
            this.StatusBarPanel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.ContextMenuStripEdit.SuspendLayout();
            this.SuspendLayout();
            //
            // CodeText
            //
            this.CodeText.MouseDown += new System.Windows.Forms.MouseEventHandler(this.CodeText_MouseDown);
            this.CodeText.KeyUp += new System.Windows.Forms.KeyEventHandler(this.CodeText_KeyUp);
            this.CodeText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CodeText_KeyPress);
            this.CodeText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CodeText_KeyDown);
            this.CodeText.TextChanged += new System.EventHandler(this.CodeText_TextChanged);
            this.CodeText.AcceptsTab = true;
            this.CodeText.AutoWordSelection = true;
            this.CodeText.ContextMenuStrip = this.ContextMenuStripEdit;
            resources.ApplyResources(this.CodeText, "CodeText");
            this.CodeText.Name = "CodeText";
            //
            // ContextMenuStripEdit
            //
            this.ContextMenuStripEdit.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.MenutItemCut, this.MenuItemCopy, this.MenuItemPaste, this.ToolStripMenuItem1, this.MenuItemSelectAll });
            this.ContextMenuStripEdit.Name = "ContextMenuStripEdit";
            resources.ApplyResources(this.ContextMenuStripEdit, "ContextMenuStripEdit");
            //
            // MenutItemCut
            //
            this.MenutItemCut.Click += new System.EventHandler(this.MenutItemCut_Click);
            this.MenutItemCut.Name = "MenutItemCut";
            resources.ApplyResources(this.MenutItemCut, "MenutItemCut");
            //
            // MenuItemCopy
            //
            this.MenuItemCopy.Click += new System.EventHandler(this.MenuItemCopy_Click);
            this.MenuItemCopy.Name = "MenuItemCopy";
            resources.ApplyResources(this.MenuItemCopy, "MenuItemCopy");
            //
            // MenuItemPaste
            //
            this.MenuItemPaste.Click += new System.EventHandler(this.MenuItemPaste_Click);
            this.MenuItemPaste.Name = "MenuItemPaste";
            resources.ApplyResources(this.MenuItemPaste, "MenuItemPaste");
            //
            // ToolStripMenuItem1
            //
            this.ToolStripMenuItem1.Name = "ToolStripMenuItem1";
            resources.ApplyResources(this.ToolStripMenuItem1, "ToolStripMenuItem1");
            //
            // MenuItemSelectAll
            //
            this.MenuItemSelectAll.Click += new System.EventHandler(this.MenuItemSelectAll_Click);
            this.MenuItemSelectAll.Name = "MenuItemSelectAll";
            resources.ApplyResources(this.MenuItemSelectAll, "MenuItemSelectAll");
            //
            // StatusBar
            //
            resources.ApplyResources(this.StatusBar, "StatusBar");
            this.StatusBar.Name = "StatusBar";
            this.StatusBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.StatusBarPanel1 });
            this.StatusBar.SizingGrip = false;
            //
            // StatusBarPanel1
            //
            this.StatusBarPanel1.AutoSize = true;
            resources.ApplyResources(this.StatusBarPanel1, "StatusBarPanel1");
            //
            // VbCodeTextBox
            //
            this.Controls.Add(this.CodeText);
            this.Controls.Add(this.StatusBar);
            this.Name = "VbCodeTextBox";
            resources.ApplyResources(this, "$this");
            this.ContextMenuStripEdit.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        internal System.Windows.Forms.RichTextBox CodeText;
        internal System.Windows.Forms.StatusStrip StatusBar;
        internal System.Windows.Forms.ContextMenuStrip ContextMenuStripEdit;
        internal System.Windows.Forms.ToolStripMenuItem MenutItemCut;
        internal System.Windows.Forms.ToolStripMenuItem MenuItemCopy;
        internal System.Windows.Forms.ToolStripMenuItem MenuItemPaste;
        internal System.Windows.Forms.ToolStripSeparator ToolStripMenuItem1;
        internal System.Windows.Forms.ToolStripMenuItem MenuItemSelectAll;
        internal System.Windows.Forms.ToolStripStatusLabel StatusBarPanel1;


        private SyntaxColoring mSyntaxColoring; // The SyntaxColoring - Class
        private CodeComplete mCodeComplete; // The CodeComplete - Class
        private ClassInspector mClassInspector;   // The ClassInspector checks the References

        private ArrayList mReferences = new ArrayList();  // COntains a List of all ReferenceItems

        // Raised when the text is changed
        public event EventHandler TextChanged;

        // A public property access to the Text Control
        public RichTextBox CodeTextBox
        {
            get
            {
                return this.CodeText;
            }
        }

        // A public property access to the Text Control
        public override string Text
        {
            get
            {
                return CodeText.Text;
            }
            set
            {
                // Any earlier hint no longer applies to new text. A null value throws at the
                // Replace below.
                LabelHints.Visible = false;

                // Tabs are not correctly displayed in Rich Text Boxes,
                // so they are converted to 4 spaces
                value = value.Replace("\x9", Strings.Space(4));
                // Tabs have already become four spaces, the same width the Tab key inserts in
                // CodeText_KeyPress.
                CodeText.Text = value;

                // Colors the Text..
                if (!this.DesignMode && mSyntaxColoring != null)
                {
                    // Colouring is skipped in the designer and before Init has created the
                    // colouring object.
                    this.mSyntaxColoring.ColorAll();
                }
            }
        }
        internal ArrayList References
        {
            get
            {
                return mReferences;
            }
        }

        // Constructor
        public VbCodeTextBox()
            : base()
        {
            this.Leave += new System.EventHandler(this.VbCodeTextBox_Leave);
            //This call is required by the Windows Form Designer.
            InitializeComponent();
            // Init has to follow InitializeComponent because it wraps CodeText and adds the hint
            // label beside it.
            Init();
        }

        private System.Windows.Forms.Label LabelHints; // THe LablelHIts
        /// <summary>
        /// Index where the member name typed after the last '.' begins. Text from here to the caret
        /// is replaced when a completion is accepted.
        /// </summary>
        private int mCodeCompleteSelectionStart; // The postion of the codecomplete



        //
        // Do the Initializations..
        //
        private void Init()
        {
            LabelHints = new System.Windows.Forms.Label();
            this.Controls.Add(LabelHints);
            LabelHints.BackColor = System.Drawing.SystemColors.Info;
            LabelHints.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            LabelHints.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Convert.ToByte(0));
            LabelHints.ForeColor = System.Drawing.Color.Navy;
            LabelHints.Location = new System.Drawing.Point(16, 48);
            LabelHints.Name = "LabelHints";
            LabelHints.Size = new System.Drawing.Size(272, 96);
            LabelHints.TabIndex = 4;
            LabelHints.Text = "...";
            LabelHints.Visible = false;
            // BringToFront keeps the hint above the code text, which was added to Controls
            // earlier.
            LabelHints.BringToFront();

            // Inspector
            mClassInspector = new Autodesk.Map.IM.Forms.Desktop.Scripting.ClassInspector(this);

            // Create a Syntaxcoloring Instance
            mSyntaxColoring = new SyntaxColoring(CodeText);

            // Create CodeComplete Class
            mCodeComplete = new CodeComplete(CodeText, mClassInspector);
            // ClassInspector is created first because CodeComplete is given it.
            mCodeComplete.ItemSelected += mCodeComplete_ItemSelected;
        }

        //
        // Code Complete And the self-Type
        //
        [DefaultValue("")]
        public string MeType
        {
            get
            {
                return mCodeComplete.SelfType;
            }
            set
            {
                mCodeComplete.SelfType = value;
            }
        }

        public void AddReference(string filename)
        {
            mReferences.Add(filename);
        }

        //
        // Mouse Click: Show Row and Column
        //
        private void CodeText_MouseDown(object sender, MouseEventArgs e)
        {
            ShowRowCol();
            LabelHints.Visible = false;
        }

        private void CodeText_KeyUp(object sender, KeyEventArgs e)
        {
            ShowRowCol();
        }

        int static_ShowRowCol_oldRow;

        //
        // Shows the Cursor position in the StatusBar.
        // and Updates the Syntaxcoloring
        //
        private void ShowRowCol()
        {
            int row = 0;
            int col = 0;

            // Same static-local emulation as SyntaxColoring.Update: state 0 is unset, 2 is
            // initialising and 1 is done.
            lock (static_ShowRowCol_oldRow_Init)
            {
                try
                {
                    if (InitStaticVariableHelper(static_ShowRowCol_oldRow_Init))
                    {
                        static_ShowRowCol_oldRow = 0;
                    }
                }
                finally
                {
                    static_ShowRowCol_oldRow_Init.State = 1;
                }
            }

            GetRowAndCol(ref row, ref col);

            StatusBar.Items[0].Text = " Line " + row.ToString() + " Column " + col.ToString();
          
            // This runs on every mouse down and key up. SyntaxColoring.Update only recolours when
            // the row differs from its previous call, and passing false leaves painting unlocked.
            mSyntaxColoring.Update(row, false);

            // Moving to another line closes the member list and the hint.
            if (static_ShowRowCol_oldRow != row)
            {
                mCodeComplete.Hide();
                LabelHints.Visible = false;
            }

            static_ShowRowCol_oldRow = row;
        }

        //
        // Gets the Actual Row and Column
        private void GetRowAndCol(ref int Row, ref int Col)
        {
            int r = 0, c = 0;
            int tpos = 0;
            int r1 = 0;
            int i;

            // Row of Actual position
            r = CodeText.GetLineFromCharIndex(CodeText.SelectionStart) + 1;

            // Walks back from the caret until the index falls on the previous line, and the
            // distance is the 1-based column. With a first line "abcd" and the caret at index 7, i
            // stops at 4, giving column 3. On the first line the column is the index plus one. The
            // walk is linear in the column.
            i = CodeText.SelectionStart;
            r1 = CodeText.GetLineFromCharIndex(i);
            if (r1 > 0)
            {
                do
                {
                    i = i - 1;
                }
                while (r1 == CodeText.GetLineFromCharIndex(i));
                c = CodeText.SelectionStart - i;
            }
            else
            {
                c = CodeText.SelectionStart + 1;
            }

            Row = r;
            Col = c;
        }

        //
        // This method completes the code/replaces the text with the selected text
        //
        private void CodeText_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Check if the user has selected any completion-item?
            // If the user hit enter or 'special' chars, we have to complete the code.
            if ((Strings.InStr(" +-*/()=" + Constants.vbCr, (e.KeyChar.ToString()), Microsoft.VisualBasic.CompareMethod.Binary) > 0) && mCodeComplete.IsActive)
            {

                // A space, an operator, a parenthesis, '=' or Enter accepts the selected member
                // while the list is open. The partly typed name from mCodeCompleteSelectionStart
                // to the caret is replaced. e.Handled stays false, so the typed key is still
                // inserted after the completion.
                int pos1 = 0;

                // This is the position of the cursor..
                pos1 = CodeText.SelectionStart;

                // This is the full word
                CodeText.SelectionStart = mCodeCompleteSelectionStart;
                CodeText.SelectionLength = pos1 - mCodeCompleteSelectionStart;

                // append the selected text, and replace alle the 'dirty' source
                if (e.KeyChar.ToString() == Constants.vbCr)
                {
                    CodeText.SelectedText = mCodeComplete.SelectedValue + "\r";
                }
                else
                {
                    CodeText.SelectedText = mCodeComplete.SelectedValue;
                }

                {
                    var withBlock = new Point();
                    withBlock = CodeText.GetPositionFromCharIndex(CodeText.SelectionStart);

                    // Shows the Hint)
                    LabelHints.Visible = true;
                    LabelHints.Text = mCodeComplete.SelectedHint;
                    LabelHints.Left = 5;
                    LabelHints.Width = CodeText.Width - 30;
                    LabelHints.Height = CalcHeight(LabelHints.Text);
                    // The hint sits above the caret line. If that would place it within 5 pixels
                    // of the top, it moves 80 pixels below the caret instead.
                    LabelHints.Top = withBlock.Y - LabelHints.Height;
                    if (LabelHints.Top < 5)
                    {
                        LabelHints.Top = withBlock.Y + 80;
                    }

                    // No Hint, No Label show..
                    if (string.IsNullOrEmpty(LabelHints.Text))
                    {
                        LabelHints.Visible = false;
                    }
                }
                // Set the SelectionStart of the CodeComplete-Feature..
                mCodeCompleteSelectionStart = CodeText.SelectionStart + 1;

                // Hide tCodeComplete
                mCodeComplete.Hide();
            }


            // Hit tab: No CodeComplete anymore, insert 4 spaces..
            if (e.KeyChar.ToString() == "\x9")
            {
                mCodeComplete.Hide();
                // A zero length keeps any selection from being overwritten, and Handled stops the
                // tab character itself from being inserted.
                CodeText.SelectionLength = 0;
                CodeText.SelectedText = Strings.Space(4);
                e.Handled = true;
                return;
            }

            // Update CodeComplete
            if (mCodeComplete.IsActive)
            {
                char keyChar = e.KeyChar;
                // '.' is left to CodeText_KeyDown, which starts a new member list instead of
                // filtering the current one.
                if (keyChar != '.')
                {
                    mCodeComplete.Update(e.KeyChar.ToString());
                }
            }
        }

        //
        // The User pressed ENTER and wants a Codecompletion
        //
        private void mCodeComplete_ItemSelected(string value)
        {
            int pos1 = 0;

            // This is the position of the cursor..
            pos1 = CodeText.SelectionStart;

            // This is the full word
            CodeText.SelectionStart = mCodeCompleteSelectionStart;
            CodeText.SelectionLength = pos1 - mCodeCompleteSelectionStart;

            // append the selected text, and replace alle the 'dirty' source
            CodeText.SelectedText = mCodeComplete.SelectedValue;

            // Set the SelectionStart of the CodeComplete-Feature..
            mCodeCompleteSelectionStart = CodeText.SelectionStart + 1;

            // Hide tCodeComplete
            mCodeComplete.Hide();
        }

        //
        // Check the KEYCODE of the pressed key
        //
        private void CodeText_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            int row, col, p1;

            // KeyData includes modifier keys, so only unmodified presses match. Shift+Left and
            // Ctrl+. fall through, and the keypad decimal key does not start completion.
            switch (e.KeyData)
            {
                // 
                // A Word-Delimiter key deactivates CodeComplete..
                // BACKSPACE
                // LEFT ARROW
                // RIGHT ARROW
                case Keys.Back:
                case Keys.Left:
                case Keys.Right:
                    // abort codecomplete
                    mCodeComplete.Hide();
                    break;

                // ESCAPE aborts codecomplete
                case Keys.Escape:
                    mCodeComplete.Hide();
                    break;

                // A Enter deactivates the Hints
                // ENTER
                case Keys.Enter:
                    LabelHints.Visible = false;
                    break;


                //***************************************************
                // the Trigger for automatic CodeCompletition
                // The user has typed '.'
                case Keys.OemPeriod:
                    // KeyDown runs before '.' is inserted, so SelectionStart + 1 below points just
                    // after the dot, where the member name will be typed.
                    row = 0;
                    col = 0;
                    p1 = 0;

                    // add the chars that are in the codecomplete-buffer
                    if (mCodeComplete.IsActive)
                    {
                        // A list that is still open, as in "a.b.", first commits its selected
                        // value over the text typed since the previous dot.
                        p1 = CodeText.SelectionStart;
                        CodeText.SelectionStart = mCodeCompleteSelectionStart;
                        CodeText.SelectionLength = p1 - mCodeCompleteSelectionStart;
                        CodeText.SelectedText = mCodeComplete.SelectedValue;
                    }

                    // Initialize the mCodeCompleteSelectionStart-property to the current position
                    // The new text will be added at this position.
                    mCodeCompleteSelectionStart = CodeText.SelectionStart + 1;

                    // refresh the inspector
                    mClassInspector.Refresh();

                    // Calculate the row and column of the current cursor position
                    GetRowAndCol(ref row, ref col);

                    // Fetch the class-members.
                    try
                    {
                        // Row and column are 1-based and are taken before the dot is in the text.
                        // Errors from Show are reported instead of thrown.
                        mCodeComplete.Show(row, col);
                    }
                    catch (System.Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }

                    break;

                // 
                // some Up/Down
                // When the CodeComplete is active, the up/down arrows are suppressed,
                // and the Codecomplete is updated..
                // PAGE DOWN
                case Keys.PageDown:
                    if (mCodeComplete.IsActive)
                    {
                        // Handled keeps the caret from moving while these keys scroll the list.
                        e.Handled = true;
                        mCodeComplete.ListPageDown();
                    }

                    break;

                // PAGE UP
                case Keys.PageUp:
                    if (mCodeComplete.IsActive)
                    {
                        e.Handled = true;
                        mCodeComplete.ListPageUp();
                    }

                    break;

                // UP ARROW
                case Keys.Up:
                    if (mCodeComplete.IsActive)
                    {
                        e.Handled = true;
                        mCodeComplete.ListUp();
                    }
                    else
                    {
                        LabelHints.Visible = false;
                    }

                    break;

                // DOWN ARROW
                case Keys.Down:
                    if (mCodeComplete.IsActive)
                    {
                        e.Handled = true;
                        mCodeComplete.ListDown();
                    }
                    else
                    {
                        LabelHints.Visible = false;
                    }

                    break;

                // 
                // No CodeComplete with HOME/END/Crtl+Key
                // HOME                                     
                case Keys.Home:
                    // Home and End are left to the RichTextBox and do not close the list.
                    break;

                // END                                      
                case Keys.End:
                    break;
            }
        }

        // Calc hight of a text control
        private int CalcHeight(string value)
        {
            string[] t = null;
            t = Strings.Split(value, "\r\n", -1, Microsoft.VisualBasic.CompareMethod.Binary);
            // UBound equals the number of CRLF separators, so each line break adds 18 pixels:
            // "a\r\nb\r\nc" gives 36.
            return Information.UBound(t, 1) * 18;
        }

        /// <summary>
        /// This raises the class's own TextChanged, which hides Control.TextChanged, so handlers
        /// attached through a Control reference are not called. Edits made while ReadOnly are not
        /// reported.
        /// </summary>
        private void CodeText_TextChanged(object sender, EventArgs e)
        {
            if (!CodeText.ReadOnly)
            {
                if (TextChanged != null)
                {
                    TextChanged(this, e);
                }
            }
        }

        private void VbCodeTextBox_Leave(object sender, EventArgs e)
        {

            if (mCodeComplete != null)
            {
                // Closes the member list when focus leaves the control.
                mCodeComplete.Hide();
            }
        }

        private void MenutItemCut_Click(object sender, EventArgs e)
        {
            CodeText.Cut();
        }

        private void MenuItemCopy_Click(object sender, EventArgs e)
        {
            CodeText.Copy();
        }

        private void MenuItemPaste_Click(object sender, EventArgs e)
        {
            CodeText.Paste();
        }

        private void MenuItemSelectAll_Click(object sender, EventArgs e)
        {
            CodeText.SelectAll();
        }

        /// <summary>
        /// States: 0 unset, 2 initialising, 1 done. Re-entering during initialisation throws
        /// IncompleteInitialization.
        /// </summary>
        private static bool InitStaticVariableHelper(StaticLocalInitFlag flag)
        {
            if (flag.State == 0)
            {
                flag.State = 2;
                return true;
            }
            if (flag.State == 2)
            {
                throw new IncompleteInitialization();
            }
            return false;
        }

        private readonly StaticLocalInitFlag static_ShowRowCol_oldRow_Init = new StaticLocalInitFlag();
    }
}
