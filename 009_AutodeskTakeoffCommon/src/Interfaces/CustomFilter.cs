namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// A value type, so copies are independent; changing a copy does not change the filter it came
    /// from.
    /// </summary>
    public struct CustomFilter
    {
        /// <summary>
        /// enter keys words or part of words to be searched separated by spaces
        /// </summary>
        public string Words;

        /// <summary>
        /// searchType definition is unknown
        /// </summary>
        public int SearchType;

        /// <summary>
        /// objectType definition is unknown
        /// </summary>
        public int ObjectType;

        /// <summary>
        /// specify to search Organization properties or specific value(s) in Value Fields properties only
        /// </summary>
        public string Mapping;

        /// <summary>
        /// searches for takeoff items created on this date or after
        /// </summary>
        public int DateModified;

        /// <summary>
        /// include or exclude takeoff item(s) in the search results with the keyword specified Contains/Does Not Contain)
        /// </summary>
        public int Filter;

        /// <summary>
        /// position of the search and/or filtered condition in the print dialog
        /// </summary>
        public int Position;

        /// <summary>
        /// index of the cbobox control selected in the print dialog
        /// </summary>
        public int CboBoxSelectedIndex;

        /// <summary>
        /// Every field is set here; the default struct constructor leaves strings null and numbers
        /// zero.
        /// </summary>
        public CustomFilter(string words, int searchType, int objectType, string mapping, int dateModified, int filter, int position, int cboBoxSelectedIndex)
        {
            Words = words;
            SearchType = searchType;
            ObjectType = objectType;
            Mapping = mapping;
            DateModified = dateModified;
            Filter = filter;
            Position = position;
            CboBoxSelectedIndex = cboBoxSelectedIndex;
        }
    }
}
