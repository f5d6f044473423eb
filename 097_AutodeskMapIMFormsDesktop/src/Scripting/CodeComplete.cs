using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace Autodesk.Map.IM.Forms.Desktop.Scripting
{
    /// <summary>
    /// Drives the pop-up list. Show fills it from the word before the caret, Update moves the
    /// selection as the user types, and the List methods move it from the keyboard. SelectedValue
    /// and SelectedHint read the result.
    /// </summary>
    class CodeComplete
    {
        
        private RichTextBox mTextControl;
        /// <summary>
        /// One pop-up form is reused for every Show and Hide.
        /// </summary>
        private CodeCompleteForm mForm = new CodeCompleteForm();
        /// <summary>
        /// Holds the characters typed since the last Show, upper-cased, which Update matches
        /// against the list.
        /// </summary>
        private string mBuffer = "";
        /// <summary>
        /// True while Show runs, so a Hide call made during it does nothing.
        /// </summary>
        private bool mIgnoreHide;
        private bool mIsActive;
        /// <summary>
        /// Used when the word starts with "ME". It is looked up in ClassNamesList, so it must be a
        /// full type name, though its case does not matter.
        /// </summary>
        private string mMeType = "";
        /// <summary>
        /// Null while the list holds namespace entries, and SelectedHint then gives "".
        /// </summary>
        private Type mSelectedType;
        private ClassInspector mClassInspector;


        public delegate void ItemSelectedEventHandler(string value);
        public event ItemSelectedEventHandler ItemSelected;

        public CodeComplete(RichTextBox textControl, ClassInspector cInspector)
        {
            mForm.ItemSelected += new CodeCompleteForm.ItemSelectedEventHandler(mForm_ItemSelected);
            mClassInspector = cInspector;
            mTextControl = textControl;
            // The form needs the text box so it can hand focus back after a click.
            mForm.Init(mTextControl);

        }



        //' sets the classtype of the control that has the focus
        public string SelfType
        {
            get
            {
                return mMeType;
            }
            set
            {
                mMeType = value;
            }
        }

        //' parses a line of code returning a word
        private string GetKeyWord(int row, int col)
        {
            string result = null;
            int i = 0;
            string lin_Word = "";
            int P = 0;

            result = mTextControl.Lines[row - 1];
            result = result.Substring(0, col - 1);
            result = result.ToUpper().Trim();

            P = 0;
            for (i = result.Length - 1; i >= 0; i += -1)
            {
                // dont return keywords inside parenthesis
                // for example say EventLog(eventBuffer, logId)
                // eventbuffer and logid are considerd keywords
                if (result[i] == ')')
                {
                    // A ')' is counted before the test and a '(' after it, so both brackets fall
                    // inside the skipped span. An unmatched '(' at depth 0 acts as a separator.
                    P += 1;
                }
                if (P == 0)
                {
                    // check for blank and stop there
                    if ((Strings.InStr(" (,+-*/&=", result[i].ToString(), Microsoft.VisualBasic.CompareMethod.Binary)) > 0)
                    {
                        break;
                    }
                    lin_Word = result[i] + lin_Word;
                }
                if (result[i] == '(')
                {
                    P -= 1;
                }
            }
            return lin_Word.ToUpper().Trim();
        }

        //' show the controls with the auto word list.
        public void Show(int row, int col)
        {
            mIgnoreHide = true;
            mBuffer = "";
            Point pt = default(Point);
            pt = mTextControl.GetPositionFromCharIndex(mTextControl.SelectionStart);
            // Places the list 18 pixels below the top of the caret's character.
            pt.Y = pt.Y + 18;
            pt = mTextControl.PointToScreen(pt);
            // If the list would run past the bottom of the primary screen's working area, it goes
            // above the caret instead. With a form 208 high, a screen Y of 900 and a working area
            // 1040 high, 900 + 208 exceeds 1040, so Y becomes 900 - 208 - 20 = 672.
            if (pt.Y + mForm.Height > Screen.PrimaryScreen.WorkingArea.Height)
            {
                pt.Y = pt.Y - mForm.Height - 20;
            }
            mForm.TopMost = true;
            mForm.Location = pt;
            // finds the type for this control or class
            string keyWord = null;
            keyWord = GetKeyWord(row, col);
            Type theType = null;
            theType = GetTypeFromName(row, keyWord);
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            // A resolved type lists its members. Otherwise the word is treated as a namespace
            // prefix such as "SYSTEM".
            if (theType != null)
            {
                mSelectedType = theType;
                // some sort of Control
                mForm.ListMembers.Items.Clear();
                mClassInspector.AddListMembers(theType, mForm.ListMembers);

            }
            else
            {
                mSelectedType = null;
                // someting like "system."
                mForm.ListMembers.Items.Clear();
                mClassInspector.FindNamespace(keyWord, mForm.ListMembers);
            }
            System.Windows.Forms.Cursor.Current = Cursors.Default;
            // The form is shown only when something matched, with the first item selected. With
            // nothing to offer it is hidden and IsActive is false.
            if (mForm.ListMembers.Items.Count > 0)
            {
                mForm.ListMembers.SelectedIndex = 0;
                mForm.Show();
                mIsActive = true;
            }
            else
            {
                mForm.Hide();
                mIsActive = false;
            }
            // Focus goes back to the editor so typing continues there while the list stays
            // visible.
            mTextControl.Focus();
            mIgnoreHide = false;
        }

        // The fun part: traces object type
        private Type GetTypeFromName(int row, string name)
        {
            Type result = null;
            Type lastType = null;
            Type theType = null;
            string[] nameParts = null;
            int ctr = 0;
            string part = null;
            string className = null;
            string nameSpace = null;

            // this method is going to return the type of the object THAT THIS LINE
            // it is going to get the keyword on this line (such as button1.forecolor)
            // and figure out which type button1 is.

            // "button1.ForeColor"
            // would be broken down into 2 parts
            // "button1" and "ForeColor"
            // this bit of code figures out what type button1 is (System.Windows.Forms.Button)
            // and what to return with ForeColor (System.Drawing.Color)

            // the idea is to get the starting point of the object. In this case its button1.
            // now we have the class type of button1. Then we can check it for its method names
            // properties and member names. These are added to the CodeCompleteList to be viewed.
            // in the case of button1.ForeColor the name of Color gets returned.

            // object.property1.Property2/method2().Property3/method3()
            string orgName = name;
            nameParts = name.Split('.');
            ctr = 0;
            name = nameParts[ctr];

            // look for a "me", which stands for this control object.
            if (name == "ME")
            {
                // get the SelfType (the type of this control)
                className = mMeType;
            }
            else
            {
                // find the Object with the name of this variable like "button1"
                className = FindType(row, name);
            }


            // if no type is found then stop.
            if (string.IsNullOrEmpty(className))
            {
                result = null;
                return result;
            }

            // get the ClassInfo for this object so you know what its class/ type is.
            theType = FindType(className);

            do
            {
                if (theType == null)
                {
                    result = null;
                    return result;
                }
                ctr++;

                // get the part "ForeColor"
                if (ctr > Information.UBound(nameParts, 1))
                {
                    // return this ClassInfo_ In the case of Forecolor, System.Drawing.Color
                    result = theType;
                    return result;
                }
                part = nameParts[ctr];
                // FindMemberType never matches methods, so a method part yields null and ends the
                // chain.
                lastType = mClassInspector.FindMemberType(theType, part);
                theType = lastType;
            } while (theType != null);

            result = null;
            return result;
        }

        // look for the type declared, if it is not found then return null
        private Type FindType(string className)
        {
            className = className.ToUpper().Trim();
            Type result = null;
            mClassInspector.ClassNamesList.TryGetValue(className, out result);
            return result;
        }

        // Find in the txtbox a line that declares a name
        //For example
        //dim mClass
        //LETS FIND MCLASS
        private string FindType(int vlin_Row, string name)
        {
            string result = null;
            int rowFound = 0;
            string theLine = null;
            string oLine = "";

            // Searching backwards makes the closest declaration above the caret win when a name is
            // declared more than once.
            rowFound = FindLine(name, "AS", 1, vlin_Row, false);

            if (rowFound > 0)
            {
                // find the type of this dim
                // for example: Dim button2 As Button
                theLine = mTextControl.Lines[rowFound - 1].ToUpper();
                // Keeps the text after "NAME AS ", then the text after "NEW " if there is one, so
                // "Dim a As New ArrayList" yields "ARRAYLIST".
                StrSplit(ref theLine, ref oLine, name.ToUpper() + " AS ");
                theLine = oLine;
                StrSplit(ref theLine, ref oLine, "NEW ");

                //  for example dim a as new arrayList
                if (!string.IsNullOrEmpty(oLine))
                {
                    theLine = oLine;
                }
                theLine = theLine.Replace("()", "");
                // Cuts at the first comma and the first closing bracket, which end a parameter in
                // a Sub or Function header.
                StrSplit(ref theLine, ref oLine, ",");
                StrSplit(ref theLine, ref oLine, ")");
                theLine = theLine.Trim().ToUpper();
                // Only these short names are expanded. Any other type must be written as its full
                // name, since ClassNamesList is keyed by full names.
                switch (theLine)
                {
                    case "STRING":
                        theLine = "SYSTEM.STRING";
                        break;
                    case "HASHTABLE":
                        theLine = "SYSTEM.COLLECTIONS.HASHTABLE";
                        break;
                    case "ARRAYLIST":
                        theLine = "SYSTEM.COLLECTIONS.ARRAYLIST";
                        break;
                    case "ARRAY":
                        theLine = "SYSTEM.ARRAY";
                        break;
                    case "OBJECT":
                        theLine = "SYSTEM.OBJECT";
                        break;
                    case "BOOLEAN":
                        theLine = "SYSTEM.BOOLEAN";
                        break;
                    case "INTEGER":
                        theLine = "SYSTEM.INT32";
                        break;
                    case "LONG":
                        theLine = "SYSTEM.INT64";
                        break;
                    case "FLOAT":
                        theLine = "SYSTEM.SINGLE";
                        break;
                    case "DOUBLE":
                        theLine = "SYSTEM.DOUBLE";
                        break;
                    case "DECIMAL":
                        theLine = "SYSTEM.DECIMAL";
                        break;
                }
                result = theLine;
            }
            else
            {
                result = "";
            }
            return result;
        }

        /// <summary>
        /// Splits part1 at the first match of key, ignoring case. part1 keeps the text before the
        /// match and part2 gets the text after it. For "BUTTON2 AS BUTTON" and " AS ", InStr gives
        /// 8, so part2 is Mid from 12 = "BUTTON" and part1 is Left 7 = "BUTTON2". Without a match,
        /// part1 is unchanged and part2 is "".
        /// </summary>
        private void StrSplit(ref string part1, ref string part2, string key)
        {
            //function to split string into two parts - useful for manipulation
            int find = 0;
            find = Strings.InStr(part1.ToUpper(), key.ToUpper(), Microsoft.VisualBasic.CompareMethod.Binary);

            if (find == 0)
            {
                part2 = "";
                return;
            }
            part2 = Strings.Mid(part1, find + key.Length);
            part1 = Strings.Left(part1, find - 1);
        }

        //' Add a new char to the buffer and look for a match
        public void Update(string ch)
        {
            mBuffer += ch.ToUpper();
            string item = null;
            foreach (string item_loopVariable in mForm.ListMembers.Items)
            {
                item = item_loopVariable;
                if (item.ToUpper().Contains(mBuffer))
                {
                    mForm.ListMembers.SelectedItem = item;
                    return;
                }
            }
        }

        public void Hide()
        {
            if (mIgnoreHide) return;
            mIsActive = false;
            mForm.Hide();

        }

        //' active if showing on the textbox
        public bool IsActive
        {
            get
            {
                return mIsActive;
            }
        }

        //' remote controls to the LISTBOX_______________________
        public void ListPageUp()
        {
            if (mForm.ListMembers.Items.Count == 0) return;
            int i = 0;
            i = mForm.ListMembers.SelectedIndex - 10;
            if (i < 0)
            {
                i = 0;
            }
            mForm.ListMembers.SelectedIndex = i;
        }

        public void ListPageDown()
        {
            if (mForm.ListMembers.Items.Count == 0) return;
            int i = 0;
            i = mForm.ListMembers.SelectedIndex + 10;
            if (i >= mForm.ListMembers.Items.Count)
            {
                i = mForm.ListMembers.Items.Count - 1;
            }
            mForm.ListMembers.SelectedIndex = i;
        }

        public void ListUp()
        {
            if (mForm.ListMembers.Items.Count == 0) return;
            if (mForm.ListMembers.SelectedIndex == 0) return;
            mForm.ListMembers.SelectedIndex = mForm.ListMembers.SelectedIndex - 1;
        }

        public void ListDown()
        {
            if (mForm.ListMembers.Items.Count == 0) return;
            if (mForm.ListMembers.SelectedIndex == mForm.ListMembers.Items.Count - 1) return;
            mForm.ListMembers.SelectedIndex = mForm.ListMembers.SelectedIndex + 1;
        }

        /// <summary>
        /// Gives parameter hints for the selected method, or "" for an empty list or a namespace
        /// list.
        /// </summary>
        public string SelectedHint
        {
            get
            {
                string result = null;
                if (mForm.ListMembers.Items.Count == 0)
                {
                    result = "";
                    return result;
                }

                // make sure the control is a class type not a Namespace)
                if ((mSelectedType == null))
                {
                    result = "";
                    return result;
                }

                result = mClassInspector.GetHint(mSelectedType, mForm.ListMembers.SelectedItem.ToString());
                return result;
            }
        }

        public string SelectedValue
        {
            get
            {
                string result = null;
                if (mForm.ListMembers.Items.Count == 0)
                {
                    result = "";
                    return result;
                }
                result = mForm.ListMembers.SelectedItem.ToString();
                return result;
            }
        }


        private void mForm_ItemSelected(string value)
        {
            if (ItemSelected != null)
                ItemSelected(value);
        }


        /// <summary>
        /// Returns the 1-based number of the first line in the range that holds both words as whole
        /// words, ignoring case, or 0 if none does. With searchDirectionForward false, the range is
        /// scanned from endLine down to startLine.
        /// </summary>
        public int FindLine(string Word1, string Word2, int startLine, int endLine, bool searchDirectionForward = true)
        {
            int result = 0;
            int i = 0;
            string lin_Line = null;
            bool w1Found = false;
            bool w2Found = false;
            int direction = 0;

            Word1 = Word1.Trim().ToUpper();
            Word2 = Word2.Trim().ToUpper();

            if (endLine == 0) endLine = Information.UBound(mTextControl.Lines, 1);
            if (endLine > Information.UBound(mTextControl.Lines, 1)) endLine = Information.UBound(mTextControl.Lines, 1);

            if (searchDirectionForward == false)
            {
                // from the end up to the start
                // swap the entries
                int rstLong = 0;
                rstLong = startLine;
                startLine = endLine;
                endLine = rstLong;
                direction = -1;
            }
            else
            {
                direction = 1;
            }

            for (i = startLine; direction > 0 ? i <= endLine : i >= endLine; i += direction)
            {
                // get line of text
                lin_Line = mTextControl.Lines[i - 1].ToUpper();
                if (Strings.InStr(lin_Line, Word1, Microsoft.VisualBasic.CompareMethod.Binary) > 0 & Strings.InStr(lin_Line, Word2, Microsoft.VisualBasic.CompareMethod.Binary) > 0)
                {
                    w1Found = false;
                    w2Found = false;
                    lin_Line = ReplaceSignsWithBlanks(lin_Line);
                    // break line in parts
                    string[] all = null;
                    // Tokens are split on single spaces, so the extra trailing space and runs of
                    // spaces only add empty tokens, which can match only an empty word.
                    all = Strings.Split(lin_Line + " ", " ", -1, Microsoft.VisualBasic.CompareMethod.Binary);
                    string part = null;
                    foreach (string part_loopVariable in all)
                    {
                        part = part_loopVariable;
                        if (part == Word1)
                        {
                            w1Found = true;
                        }
                        if (part == Word2)
                        {
                            w2Found = true;
                        }
                    }
                    // words should be on this line as whole words,
                    // since above they may only have been found as parts of longer words
                    if (w1Found & w2Found)
                    {
                        result = i;
                        return result;
                    }
                }
            }
            result = 0;
            return result;
        }

        /// <summary>
        /// Commas and brackets become blanks so "Sub F(ByVal x As Integer)" splits into tokens that
        /// include "X" and "AS".
        /// </summary>
        private string ReplaceSignsWithBlanks(string Line)
        {
            Line = Line.Replace(",", " ");
            Line = Line.Replace("(", " ");
            Line = Line.Replace(")", " ");
            return Line;
        }
    }
}
