using Autodesk.Map.IM.Forms.Desktop;
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;


namespace Autodesk.Map.IM.Forms.Desktop.Scripting
{
    //
    // The SyntaxColoring class colors the text control
    //
    internal class SyntaxColoring
    {
        private RichTextBox mTextControl;  // The text-control that will be colored
        private bool mChangeFlag;          // Color Info: The info change-flag

        /// <summary>
        /// LockWindowUpdate freezes painting of one window, and passing 0 releases it. Each lock
        /// taken in ColorLine has to be followed by LockWindowUpdate(0).
        /// </summary>
        [DllImport("user32.dll", SetLastError=true)] 
        private static extern bool LockWindowUpdate(int hwnd);

        // Table of KeyWords
        private Hashtable mKeyWords = new Hashtable();

        // Constructor
        public SyntaxColoring(RichTextBox textControl)
        {
            // Set the TextBox reference
            mTextControl = textControl;

            // Whenever the contents of the textbox change, the syntax colors must be updated
            // (with the exception of the color-change itself)
            // So we register the TextControl_TextChanged Method to the EventHandler
            // (For the EventHandler to be an AddressOf TextControl_TextChanged changed)
            mTextControl.TextChanged += TextControl_TextChanged;

            // KeyWords
            // will be displayed BLUE
            mKeyWords.Add("PUBLIC", "PUBLIC");
            // Keys have to stay upper case and unique. Lookups upper-case the word first, and
            // Hashtable.Add throws on a duplicate key, which would make this constructor fail.
            mKeyWords.Add("SHARED", "SHARED");
            mKeyWords.Add("DIM", "DIM");
            mKeyWords.Add("AS", "AS");
            mKeyWords.Add("NEW", "NEW");
            mKeyWords.Add("INTEGER", "INTEGER");
            mKeyWords.Add("STRING", "STRING");
            mKeyWords.Add("LONG", "LONG");
            mKeyWords.Add("DOUBLE", "DOUBLE");
            mKeyWords.Add("BOOLEAN", "BOOLEAN");
            mKeyWords.Add("BYVAL", "BYVAL");
            mKeyWords.Add("BYREF", "BYREF");
            mKeyWords.Add("FOR", "FOR");
            mKeyWords.Add("EACH", "EACH");
            mKeyWords.Add("NEXT", "NEXT");
            mKeyWords.Add("IN", "IN");
            mKeyWords.Add("IF", "IF");
            mKeyWords.Add("THEN", "THEN");
            mKeyWords.Add("ELSE", "ELSE");
            mKeyWords.Add("END", "END");
            mKeyWords.Add("ELSEIF", "ELSEIF");
            mKeyWords.Add("WITHEVENTS", "WITHEVENTS");
            mKeyWords.Add("HANDLES", "HANDLES");
            mKeyWords.Add("SUB", "SUB");
            mKeyWords.Add("FUNCTION", "FUNCTION");
            mKeyWords.Add("PROPERTY", "PROPERTY");
            mKeyWords.Add("READONLY", "READONLY");
            mKeyWords.Add("WRITEONLY", "WRITEONLY");
            mKeyWords.Add("EVENT", "EVENT");
            mKeyWords.Add("CLASS", "CLASS");
            mKeyWords.Add("PRIVATE", "PRIVATE");
            mKeyWords.Add("INHERITS", "INHERITS");
            mKeyWords.Add("ME", "ME");
            mKeyWords.Add("PROTECTED", "PROTECTED");
            mKeyWords.Add("OVERLOADS", "OVERLOADS");
            mKeyWords.Add("OVERRIDES", "OVERRIDES");
            mKeyWords.Add("FRIEND", "FRIEND");
            mKeyWords.Add("IMPORTS", "IMPORTS");
            mKeyWords.Add("#REGION", "#REGION");
            mKeyWords.Add("REGION", "REGION");
            mKeyWords.Add("#END", "#END");
            mKeyWords.Add("TO", "TO");
            mKeyWords.Add("REFERENCE", "REFERENCE");
        }

        //
        // Color all words in the text control
        //
        public void ColorAll()
        {
            int i = 0;
            int n = 0;

            Cursor.Current = Cursors.WaitCursor;
            // While the control is hidden, TextControl_TextChanged ignores changes, so colouring
            // done in this pass never sets mChangeFlag.
            mTextControl.Visible = false; // Avoid the flickering

            // Position calculated
            n = 1;
            // n is the 1-based position of the start of line i, advanced by the line length plus
            // one for the line break. Lines "ab" and "cde" give 1, then 4, then 8.
            for (i = 0; i <= Information.UBound(mTextControl.Lines, 1); i++)
            {
                ColorLine(i, n, false);
                n = n + mTextControl.Lines[i].Length + 1;
            }

            mTextControl.Visible = true;
            Cursor.Current = Cursors.Default;
        }

        //
        // Color the word-part of the text
        //
        public void ColorWord()
        {
            int line = 0;
            line = mTextControl.GetLineFromCharIndex(mTextControl.SelectionStart);
            ColorLine(line, 0, false);
        }

        //
        // Color a Line
        //
        public void ColorLine(int row, int rowstart, bool avoidRefresh)
        {
            // rowstart is the 1-based position of the line's first character, or 0 to have it
            // computed here. A real start is never 0, which lets 0 act as the marker. avoidRefresh
            // locks window painting while the line is recoloured.
            if(avoidRefresh)
            {
                LockWindowUpdate(mTextControl.Handle.ToInt32());
            }

            try
            {
            string line = null; // The content of the line
            int n = 0;          // Count the chars
            int i = 0;

            // A row past the last line is ignored, for example a remembered row after lines were
            // deleted.
            if (row >= mTextControl.Lines.Length)
            {
                return;
            }

            line = mTextControl.Lines[row];

            // calculation of the position of the line
            if (rowstart == 0)
            {
                // Calculate the position.
                // In the content of the textbox, lines are terminated by a line-break,
                // so we have to add 1 for each line-length, the line-break-char is not included in the
                // length of the lines-array entries.
                i = 1;
                // For row 2 with lines "ab" and "cde", i = 1 + 3 + 4 = 8, the 1-based start of
                // that row.
                for (n = 1; n <= row; n++)
                {
                    i = i + Strings.Len(mTextControl.Lines[n - 1]) + 1;
                }
            }
            else
            {
                i = rowstart;
            }

            int selstart_old = 0;
            int sellength_old = 0;

            // save the textbox-cursor position
            selstart_old = mTextControl.SelectionStart;
            // Colouring moves the selection word by word, so the user's caret and selection are
            // saved here and restored at the end.
            sellength_old = mTextControl.SelectionLength;

            int wordstart = 0;      // TextBox.SelectionStart Position
            int wordlength = 0;     // TextBox.SelectionLength
            int j = 0;
            string wordbuffer = null;        // the Buffer
            string linebuilder = null;      // the row with a space appended

            // Set the selection to the compete line..
            mTextControl.SelectionStart = i;
            mTextControl.SelectionLength = line.Length;
            mTextControl.SelectionColor = Color.Black;

            wordstart = 1;
            wordlength = 0;
            wordbuffer = "";
            // The appended space is a delimiter, so the last word of the line is also flushed and
            // coloured.
            linebuilder = line + " ";

         
            for (j = 1; j <= linebuilder.Length; j++)
            {

                // To identify a word we have to look for one of the delimiter-chars
                string @sChars = ".()+ -*/&,";
                // Characters outside this set, such as '=', quotes or tabs, count as part of a
                // word, so "a=b" is checked as one word.
                if (Strings.InStr(sChars, linebuilder[j - 1].ToString(), CompareMethod.Binary) > 0)
                {
                    // diese Zeile markiert das ENDE eines Wortes
                    if (!string.IsNullOrEmpty(wordbuffer))
                    {
                        // wordstart and i are both 1-based, so subtracting 2 gives the 0-based
                        // index. With i = 8 and a word at column 1, the selection starts at 7.
                        mTextControl.SelectionStart = (wordstart) + i - 2;
                        mTextControl.SelectionLength = wordlength;

                        // check if the word is a keyword
                        if (mTextControl.SelectedText == wordbuffer)
                        {
                            // Keywords are stored upper case, so matching ignores case: "Dim",
                            // "dim" and "DIM" all turn blue.
                            if (mKeyWords.ContainsKey(wordbuffer.ToUpper()))
                            {
                                mTextControl.SelectionColor = Color.Blue;
                            }
                            else
                            {
                                mTextControl.SelectionColor = Color.Black;
                            }
                        }
                    }

                    // The next word starts at the character after the delimiter.
                    wordstart = j + 1;
                    wordlength = 0;
                    wordbuffer = "";
                }
                else
                {
                    // This path accumulates the chars of the word
                    wordlength = wordlength + 1;
                    wordbuffer = wordbuffer + linebuilder[j - 1];
                }
            }

            int spos = 0;

            // Colorize Comments in green
            spos = Strings.InStr(line, "'", CompareMethod.Binary);
            // Everything from the first apostrophe to the end of the line turns green, including
            // an apostrophe inside a string literal. For the line "x 'c", spos is 3, so 2
            // characters are selected.
            if (spos > 0)
            {
                mTextControl.SelectionStart = (i) + spos - 2;
                mTextControl.SelectionLength = (line.Length) - spos + 1;
                mTextControl.SelectionColor = Color.Green;
            }

            // Negative saved values are clamped to 0 before being written back to the control.
            if(selstart_old < 0)
            {
                selstart_old = 0;
            }
            if(sellength_old < 0)
            {
                sellength_old = 0;
            }
            
            // and set the selection back to the "word"
            mTextControl.SelectionStart = selstart_old;
            mTextControl.SelectionLength = sellength_old;

            }
            finally
            {
                // Releases the painting lock taken at the start of this method.
                if (avoidRefresh)
                {
                    LockWindowUpdate(0);
                }
            }
           
        }

        
        /// <summary>
        /// Acts as a VB static local: it holds the 1-based row from the previous Update call, where
        /// 0 means no row yet.
        /// </summary>
        private int static_Update_oldRow;

        //
        // Color the text in the textbox if a new line is selected
        //
        public void Update(int row)
        {
            // This overload locks painting while the left row is recoloured.
            Update(row, true);
        }

        public void Update(int row, bool avoidRefresh)
        {
            // The flag goes from 0 (unset) to 2 (initialising) to 1 (done). Finding state 2 on
            // entry means a re-entrant initialisation, and IncompleteInitialization is thrown.
            lock (static_Update_oldRow_Init)
            {
                try
                {
                    if (InitStaticVariableHelper(static_Update_oldRow_Init))
                    {
                        static_Update_oldRow = 0;
                    }
                }
                finally
                {
                    static_Update_oldRow_Init.State = 1;
                }
            }
            // Work is only done when the row changes. Only the row just left is recoloured, and
            // only if the text changed since. Rows arrive 1-based, hence the -1.
            if (static_Update_oldRow != row)
            {
                if (mChangeFlag)
                {
                    if (static_Update_oldRow > 0)
                    {
                        try
                        {
                            ColorLine(static_Update_oldRow - 1, 0, avoidRefresh);
                        }
                        catch (System.Exception ex)
                        {
                            // Colouring errors are shown to the user instead of propagating out of
                            // the UI event.
                            System.Windows.Forms.MessageBox.Show(ex.Message);
                        }
                    }
                    mChangeFlag = false;
                }
                static_Update_oldRow = row;
            }
        }

        //
        // UI-Events
        //
        private void TextControl_TextChanged(object sender, EventArgs e)
        {
            // Changes made while the control is hidden are ignored, which keeps ColorAll's own
            // colouring from setting the flag.
            if (!mTextControl.Visible)
            {
                return;
            }
            mChangeFlag = true;
        }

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

        private readonly StaticLocalInitFlag static_Update_oldRow_Init = new StaticLocalInitFlag();
    }

}
