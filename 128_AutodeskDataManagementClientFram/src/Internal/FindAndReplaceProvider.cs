namespace Autodesk.DataManagement.Client.Framework.Forms.Internal
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Base class for a Find and Replace provider.
    /// Provides helper services.
    /// </summary>
    public abstract class FindAndReplaceProvider : Interfaces.IFindAndReplaceProvider
    {
        #region Fields

        /// <summary>
        /// Text used when calling 'Find' for every column in a block.
        /// </summary>
        protected const string FindInAllColumns = "*";
        /// <summary>
        /// This column is always checked.
        /// </summary>
        protected const string NameColumn = "Name";
        /// <summary>
        /// Option to match case.
        /// </summary>
        protected string MatchCaseOptionText = Resource.FindAndReplaceMatchCaseOption;
        /// <summary>
        /// Match the case for the iterations. 
        /// </summary>
        protected bool m_matchCase;
        /// <summary>
        /// The search term. Used for 'FindNext'.
        /// </summary>
        protected string m_searchTerm;
        /// <summary>
        /// Current/default find option.
        /// </summary>
        protected ColumnAdapter m_lookInOption = null;

        #endregion

        #region Properties

        /// <summary>
        /// When true then a Replace operation is supported by this provider.
        /// </summary>
        public abstract bool IsReplaceSupported { get; }

        /// <summary>
        /// Gets options to be displayed in container.
        /// </summary>
        public IEnumerable<Currency.Option> Options
        {
            // Builds a fresh list on every read, so callers can change it without affecting the
            // provider; the match-case option always starts unselected.
            get
            {
                return new List<Currency.Option>()
                {
                    new Currency.Option(this.MatchCaseOptionText, false),
                };
            }
        }

        /// <summary>
        /// Selectable options for searching.
        /// </summary>
        public abstract IEnumerable<ColumnAdapter> LookInOptions { get; }


        #endregion

        #region Methods

        /// <summary>
        /// Begins the find and replace operation.
        /// </summary>
        public abstract void BeginFindAndReplace();

        /// <summary>
        /// Ends the find and replace operation.
        /// </summary>
        /// <remarks>This will completely reset and state and remove the highlight for the search results.</remarks>
        public abstract void ClearFind();

        /// <summary>
        /// Performs the find and replace operation.
        /// </summary>
        /// <param name="searchTerm">The text to search for.</param>
        /// <param name="selectedOptions">Selected options.</param>
        /// <param name="lookInOption">Select column to 'Find' in.</param>
        public abstract void Find(string searchTerm, IEnumerable<Currency.Option> selectedOptions, ColumnAdapter lookInOption);

        /// <summary>
        /// Ends the find and replace operation.
        /// </summary>
        public abstract void EndFindAndReplace();

        /// <summary>
        /// Finds and highlights the next occurrence of text in form data.
        /// </summary>
        /// <param name="searchTerm">The text to search for.</param>
        /// <param name="selectedOptions">Selected options.</param>
        /// <param name="lookInOption">Select column to 'Find' in.</param>
        public abstract void FindNext(string searchTerm, IEnumerable<Currency.Option> selectedOptions, ColumnAdapter lookInOption);

        /// <summary>
        /// Finds and highlights the next occurrence of text in form data.
        /// </summary>
        /// <param name="searchTerm">Text to search for.</param>
        /// <param name="replaceWith">The text to replace with.</param>
        /// <param name="selectedOptions">Selected options.</param>
        /// <param name="lookInOption">Select column to 'Find' in.</param>
        public abstract void Replace(string searchTerm, string replaceWith, IEnumerable<Currency.Option> selectedOptions, ColumnAdapter lookInOption);

        /// <summary>
        /// Replace all occurrences of text in form data.
        /// </summary>
        /// <param name="searchTerm">Text to search for.</param>
        /// <param name="replaceWith">The text to replace with.</param>
        /// <param name="selectedOptions">Selected options.</param>
        /// <param name="lookInOption">Select column to 'Find' in.</param>
        public abstract void ReplaceAll(string searchTerm, string replaceWith, IEnumerable<Currency.Option> selectedOptions, ColumnAdapter lookInOption);

        /// <summary>
        /// Gets a value indicating whether the match case options has been selected.
        /// </summary>
        /// <param name="selectedOptions">Available options.</param>
        /// <returns>True if selected.</returns>
        protected bool isMatchCaseOptionSelected(IEnumerable<Currency.Option> selectedOptions)
        {
            // Null or empty options mean match case is off. The loop keeps going after a match, so
            // duplicate options give the same result.
            var isMatchCase = false;

            if (selectedOptions != null)
            {
                foreach (var option in selectedOptions)
                {
                    // Options are compared by their identifier against the localized option text,
                    // so an identifier that is not a string never matches.
                    if (option.Identifier as string == this.MatchCaseOptionText)
                    {
                        isMatchCase = true;
                    }
                }
            }

            return isMatchCase;
        }

        /// <summary>
        /// Perform the ignore case replace.
        /// </summary>
        /// <param name="source">Source.</param>
        /// <param name="oldVale">Old value.</param>
        /// <param name="newVale">New value.</param>
        /// <returns>Result.</returns>
        protected string ReplaceIgnoreCase(string source, string oldVale, string newVale)
        {
            // A null replacement or an empty search text returns the source unchanged. An empty
            // search text would otherwise match at every position and never advance. A null source
            // is not guarded and throws.
            if (null == newVale || string.IsNullOrEmpty(oldVale))
            {
                return source;
            }

            // Invariant-culture comparison, unlike the ordinal comparison in GetSearhIndex, so the
            // two helpers can disagree on culture-sensitive characters.
            var index = source.IndexOf(oldVale, StringComparison.InvariantCultureIgnoreCase);

            if (index < 0)
            {
                return source;
            }

            // startIndex marks the start of the text not yet copied. Each match is copied over as
            // newVale and the scan resumes after it, so matches never overlap. For example,
            // replacing "ab" with "X" in "aBcAb" gives "XcX".
            var startIndex = 0;

            var result = new StringBuilder();

            // The scan always moves forward by oldVale.Length, which is at least 1, so the loop
            // ends. Text already replaced is never searched again, even if newVale contains
            // oldVale.
            while (index >= 0)
            {
                // Get the unchanged section of the source text
                result.Append(source.Substring(startIndex, index - startIndex));

                // now add in the new text
                result.Append(newVale);

                // calculate the start index for the next bit of unchanged text
                startIndex = index + oldVale.Length;

                // update the search index
                index = source.IndexOf(oldVale, startIndex, StringComparison.InvariantCultureIgnoreCase);
            }

            // get up the last piece of text from the source
            result.Append(source.Substring(startIndex));

            return result.ToString();
        }

        /// <summary>
        /// Get the index for the search text.
        /// </summary>
        /// <param name="text">Text from which to get index.</param>
        /// <returns>Index.</returns>
        protected int GetSearhIndex(string text)
        {
            // Uses the m_matchCase and m_searchTerm fields, which derived classes must set first.
            // Case-insensitive matching is ordinal, but case-sensitive matching uses the current
            // culture. The result is -1 when there is no match and 0 for an empty search term.
            return !this.m_matchCase ? text.IndexOf(this.m_searchTerm, StringComparison.OrdinalIgnoreCase) : text.IndexOf(this.m_searchTerm);
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when 'ReplaceAll' starts.
        /// </summary>
        public abstract event EventHandler ReplaceAllStart;

        /// <summary>
        /// Raised when 'ReplaceAll' ends.
        /// </summary>
        public abstract event EventHandler ReplaceAllEnd;

        #endregion
    }
}
