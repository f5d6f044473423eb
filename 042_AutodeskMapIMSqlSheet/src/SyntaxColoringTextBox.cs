using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Autodesk.Map.IM.SqlSheet
{
    /// <summary>
    /// Rich text box with syntax coloring.
    /// </summary>
    public class SyntaxColoringTextBox : RichTextBox
    {
        // Only need to care about WM_PAINT .
        private const short WM_PAINT = 0x000F;

        // The Patterns to test.
        private List<SyntaxColoringPattern> _Patterns = new List<SyntaxColoringPattern>();

        // Sends a message to a window.
        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hwndLock, int wMsg, int wParam, ref Point pt);

        /// <summary>
        /// BOOLEAN : Is the syntax coloring enabled ?
        /// </summary>
        private bool _SyntaxColoring;

        /// <summary>
        /// Messages to get and set the scroll position.
        /// </summary>
        private const int WM_USER = 1024;
        /// <summary>
        /// Rich edit scroll messages; the scroll point is saved and restored because selecting text
        /// to colour it scrolls the box.
        /// </summary>
        private const int EM_GETSCROLLPOS = WM_USER + 0xDD;
        private const int EM_SETSCROLLPOS = WM_USER + 0xDE;

        /// <summary>
        /// BOOLEAN: Can this component be painted already ?
        /// </summary>
        private bool _EnablePaint = true;

        /// <summary>
        /// Avoiding invokation during painting syntax coloring.
        /// </summary>
        private bool _RefreshRunning = false;

        /// <summary>
        /// Total matches of the last colouring pass; recolouring is skipped while this total stays
        /// the same.
        /// </summary>
        private int _LastMatchCount = 0;

        public SyntaxColoringTextBox()
        {
            // Setting the property subscribes to TextChanged and colours the current text.
            SyntaxColoring = true;
            // Adds the built-in SQL keyword, function, variable and comment patterns.
            AddPattern(SyntaxColoringPatternType.Sql);
        }


        // The coloring text length limit . ( 0 = no limit )
        private int _TextLengthLimit = 2000;

        /// <summary>
        /// Texts of this length or longer are only coloured up to this number of characters; 0
        /// colours the whole text.
        /// </summary>
        public int SyntaxColorLimit
        {
            get
            {
                return _TextLengthLimit;
            }
            set
            {
                _TextLengthLimit = value;
            }
        }

        private Point GetScrollPos()
        {
            Point scrollPos = new Point();
            SendMessage(Handle, EM_GETSCROLLPOS, 0, ref scrollPos);
            return scrollPos;
        }
        private void SetScrollPos(Point pt)
        {
            SendMessage(Handle, EM_SETSCROLLPOS, 0, ref pt);
        }

        /// <summary>
        /// This component's own Windows Process procedure -
        /// So that during the whole painting procedure , we can disable paint.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_PAINT)
            {
                if (_EnablePaint)
                {
                    base.WndProc(ref m);
                }
                else
                {
                    // While colouring runs, paint messages are swallowed so the many selection
                    // changes do not flicker on screen.
                    m.Result = IntPtr.Zero;
                }
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// Set this component enable to syntax coloring.
        /// OR disable to syntax coloring.
        /// </summary>
        public bool SyntaxColoring
        {
            get
            {
                return _SyntaxColoring;
            }
            set
            {
                // The guard keeps the handler from being added twice, which would colour twice per
                // change.
                if (_SyntaxColoring != value)
                {
                    _SyntaxColoring = value;
                    if (value)
                    {
                        TextChanged += TextControlTextChanged;
                        RefreshSyntaxColoring();
                    }
                    else
                    {
                        TextChanged -= TextControlTextChanged;
                        ClearSyntaxColoring();
                    }
                }
            }
        }

        private void TextControlTextChanged(object sender, EventArgs e)
        {
            UpdateSyntaxColoring();
        }

        /// <summary>
        /// Delete all syntax pattterns in this component.
        /// </summary>
        public void ClearPatterns()
        {
            _Patterns.Clear();
        }
        /// <summary>
        /// Add one synx colouring pattern to the pattern array.
        /// </summary>
        public void AddPattern(string pattern, RegexOptions options, Color color)
        {
            SyntaxColoringPattern pat = new SyntaxColoringPattern(pattern, options, color);
            _Patterns.Add(pat);
        }

        /// <summary>
        /// Add the predefined syntax colouring patterns of the given type
        /// to the pattern array.
        /// </summary>
        public void AddPattern(SyntaxColoringPatternType patternType)
        {
            if (patternType == SyntaxColoringPatternType.Sql)
            {
                // Normal expressions 
                AddPattern(@"\b(SELECT|INSERT|UPDATE|MERGE|DELETE|FROM|WHERE|GROUP BY|HAVING|ORDER BY|UNION|JOIN|REPEAT|FOR|AND|OR|IS|NOT|NULL|AS|CREATE|REPLACE|TABLE|TRIGGER|VIEW|USER|IN|SET|ALTER|DROP|COMPILE|PRAGMA)\b", RegexOptions.IgnoreCase, Color.Blue);
                // Functions 
                AddPattern(@"(COUNT|DISTINCT|UPPER|LOWER|SUBSTR|INSTR|LTRIM|RTRIM|RPAD|LPAD|LENGTH|REPLACE|ROUND|MAX|MIN|SUM|DECODE|TRANSLATE)\(+", RegexOptions.IgnoreCase, Color.DarkBlue);
                // Variables 
                AddPattern(@"(\$.*?)\s", RegexOptions.None, Color.BlueViolet);
                // Comments 
                AddPattern(@"^(--.*)$", RegexOptions.Multiline, Color.Green);
            }
        }
        /// <summary>
        /// Clear the syntax coloring ...
        /// </summary>
        private void ClearSyntaxColoring()
        {
            _LastMatchCount = 0;
            int i = SelectionStart;
            int n = SelectionLength;
            SelectAll();
            SelectionColor = Color.Black;
            SelectionStart = i;
            SelectionLength = n;
        }

        /// <summary>
        /// Refresh the syntax coloring.
        /// </summary>

        public void RefreshSyntaxColoring()
        {
            _LastMatchCount = 0;
            UpdateSyntaxColoring();
        }
        /// <summary>
        /// Update the syntax coloring when TextChanged event is inkoved.
        /// </summary>
        private void UpdateSyntaxColoring()
        {
            if (!_RefreshRunning)
            {
                _RefreshRunning = true;

                if (_SyntaxColoring)
                {
                    Point scrollPos = GetScrollPos();                                  
                    string text;
                    // For example with the limit 2000, a 5000-character text is matched only on
                    // its first 2000 characters.
                    if (_TextLengthLimit == 0 | TextLength < _TextLengthLimit)
                    {
                        //For normal editing
                        text = Text;
                    }
                    else
                    {
                        //Only the text up to the limit is colored
                        text = Text.Substring(0, _TextLengthLimit);
                    }

                    _EnablePaint = false;

                    // Run through each pattern and color as needed.
                    int matchCount = 0;
                    foreach (SyntaxColoringPattern pattern in _Patterns)
                    {
                        pattern.Matches = pattern.Regex.Matches(text);

                        matchCount += pattern.Matches.Count;
                    }

                    // Only a changed match total triggers the full recolour, so edits that keep
                    // the total do not reset colours.
                    if (matchCount != _LastMatchCount)
                    {
                        // Colouring works by moving the selection, so the user's caret and
                        // selection are saved and restored around it.
                        int tempSelectionStart = SelectionStart;
                        int tempSelectionLength = SelectionLength;
                        SelectAll();
                        SelectionColor = Color.Black;
                        foreach (SyntaxColoringPattern pattern in _Patterns)
                        {
                            ColorMatches(pattern.Matches, pattern.Color);
                        }
                        SelectionStart = tempSelectionStart;
                        SelectionLength = tempSelectionLength;

                        // Patterns are applied in list order, so a later pattern overrides an
                        // earlier one on overlapping text, as comments do over keywords.
                        _LastMatchCount = matchCount;
                    }

                    // The value starts false and is combined with AND, so it always stays false
                    // and the selection colour is always reset to black.
                    bool cursorWasInMatches = false;
                    foreach (SyntaxColoringPattern pattern in _Patterns)
                    {
                        cursorWasInMatches = cursorWasInMatches && CursorIsInMatchCollection(pattern.Matches);
                    }

                    if (!cursorWasInMatches)
                    {
                        // This sets the colour for text typed next, so new characters do not
                        // inherit the colour of a neighbouring match.
                        SelectionColor = Color.Black;
                    }

                    _EnablePaint = true;           

                    // The scroll position is restored after painting is re-enabled.
                    SetScrollPos(scrollPos);
                }
                _RefreshRunning = false;
            }
        }
        /// <summary>
        /// Color the matching expression.
        /// </summary>
        private void ColorMatches(MatchCollection matches, Color color)
        {
            foreach (Match match in matches)
            {
                GroupCollection groups = match.Groups;
                // Only capture groups from 1 up are coloured, so each pattern must wrap the part
                // to colour in parentheses.
                for (int i = 1; i < groups.Count; i++)
                {
                    SelectionStart = groups[i].Index;
                    SelectionLength = groups[i].Length;
                    SelectionColor = color;
                }
            }
        }
        /// <summary>
        /// Is the cursor in the match collection?
        /// </summary>
        /// <param name="matchCollection"></param>
        /// <returns></returns>
        private bool CursorIsInMatchCollection(MatchCollection matchCollection)
        {
            foreach (Match match in matchCollection)
            {
                GroupCollection groups = match.Groups;
                for (int i = 1; i < groups.Count; i++)
                {
                    // The caret counts as inside when it is after the first character and up to
                    // just past the last one.
                    if (SelectionStart > groups[i].Index &&
                        SelectionStart <= groups[i].Index + groups[i].Length)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
