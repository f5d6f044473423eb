using System.Drawing;
using System.Text.RegularExpressions;

namespace Autodesk.Map.IM.SqlSheet
{
    /// <summary>
    /// Responsible for the flexible implementation of the syntax colouring
    /// for the Rich Text Box. 
    /// </summary>
    internal class SyntaxColoringPattern
    {
        // For what the fields mean, please see the following.
        // Define the variables.
        private string _Pattern;
        private Color _Color;
        private Regex _Regex;
        private MatchCollection _Matches;

        // For the comments hereafter:
        // ( pattern, color ) means (a regular expression, it's color ) .

        // Constructors . 
        public SyntaxColoringPattern(string pattern, RegexOptions options, Color color)
        {
            // The pattern string is kept only for the Pattern property; matching always uses the
            // compiled Regex below.
            _Pattern = pattern;
            _Color = color;
            // The regex is built once here, so an invalid pattern throws from the constructor
            // rather than during colouring.
            _Regex = new Regex(pattern, options);
        }

        // Properities.

        // Read only : pattern 
        public string Pattern
        {
            get
            {
                return _Pattern;
            }
        }

        // Read only : pattern's color.
        public Color Color
        {
            get
            {
                return _Color;
            }
        }

        // Read only : pattern 's Regular expression
        public Regex Regex
        {
            get
            {
                return _Regex;
            }
        }

        // Read / write : all the mathed results on one pattern 
        public MatchCollection Matches
        {
            get
            {
                return _Matches;
            }
            set
            {
                // Set by the text box on every colouring pass and read back when colouring; it
                // holds only the result of the latest pass.
                _Matches = value;
            }
        }
    }
}
