using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.iLogic.Core.RuleStorage
{
    /// <summary>
    /// Handles codeblock ids embedded in the compile source.
    /// The ids are embedded as follows:
    /// beginning tag = \x0010 ('data link escape' control code)
    /// ending tag = \x0011 ('device control 1' control code)
    /// embedded text = beginning tag + id + ending tag
    /// Example: \x0010 1 \x0011
    /// </summary>
    internal class EmbeddedCodeblocksIds
    {
        private const char startOfText = '\x0010';
        private const char endOfText = '\x0011';

        /// <summary>
        /// Returns the input unchanged when it has no complete start/end marker pair.
        /// </summary>
        internal static string RemoveBlockIds(string code)
        {
            List<BlockIdPosition> locations = GetBlockIdPositions(code);
            int locationCount = locations.Count;

            if (locationCount == 0) return code;

            // Algorithm: Copy the substrings out of code except for the ones bounded by
            // the ids. (The ubounded substrings are outside of the ids.)
            var sb = new System.Text.StringBuilder(code.Length);
            int sourceStartLoc = 0;

            foreach (BlockIdPosition loc in locations)
            {
                // 'loc.Start - sourceStartLoc' should be >= 0
                sb.Append(code.Substring(sourceStartLoc, loc.Start - sourceStartLoc));
                // Skipping past End drops the closing marker too, so both markers and the id
                // between them are removed.
                sourceStartLoc = loc.End + 1;
            }

            // Copy the rest.
            if (sourceStartLoc < code.Length)
            {
                sb.Append(code.Substring(sourceStartLoc));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns a list of BlockIdPosition 
        /// in the Source code.  If there are no ids then an empty list is returned.
        /// </summary>
        /// <returns>The block ids.</returns>
        /// <param name="code">Code.</param>
        private static List<BlockIdPosition> GetBlockIdPositions(string code)
        {
            List<BlockIdPosition> result = new List<BlockIdPosition>();
            bool gotStartOfEmbeddedId = false;
            bool endOfSearch = false;
            int currentIndex = 0;
            int sourceLength = code.Length;

            do
            { 
                int startIndex = code.IndexOf(startOfText, currentIndex);
                if (startIndex >= 0)
                {
                    // The end marker is searched for only after the start, so an end marker
                    // without a start before it is kept as text.
                    int endIndex = code.IndexOf(endOfText, startIndex + 1);
                    if (endIndex > 0)
                    {
                        result.Add(new BlockIdPosition(startIndex, endIndex));
                        // Searching resumes after the end marker, so pairs never overlap and
                        // positions come out ascending.
                        currentIndex = endIndex + 1;
                        if (currentIndex >= sourceLength)
                        {
                            endOfSearch = true;
                        }
                        continue;
                    }
                    // A start marker with no end marker stops the search; that trailing fragment
                    // is left in the code.
                    endOfSearch = true;
                }
                else
                {
                    endOfSearch = true;
                    continue;
                }            
            }
            while (!endOfSearch);

            return result;
        }
    }

    /// <summary>
    /// Block id position, from which BlockIds are extracted.  
    /// End index of '\x0011' trails.
    /// The range is:   index (3)          end index(4)
    ///                 |                  |
    ///             |(3)|(4)|              |
    ///             \x0010 id \x0011
    /// </summary> 
    internal class BlockIdPosition
    {
        /// <summary>
        /// Start and End are both inclusive indexes of the two markers; for "a\x0010 1\x0011b",
        /// Start is 1 and End is 4.
        /// </summary>
        public int Start { get; private set; }
        public int End { get; private set; }

        internal BlockIdPosition(int start, int end)
        {
            Start = start;
            End = end;
        }
    }
}
