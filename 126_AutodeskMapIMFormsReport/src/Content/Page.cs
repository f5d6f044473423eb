namespace Autodesk.Map.IM.Forms.Report.Content
{
    /// <summary>
    /// One printed page: the elements placed on it and the running vertical position. MinTop is
    /// where the page's own head and body record end, MaxTop where its foot begins.
    /// </summary>
    public class Page
    {
        private Definition.Page mDefinition;
        private Elements mElements;

        public Page(Definition.Page definition)
        {
            mDefinition = definition;
            mElements = new Elements(null);
        }

        public Definition.Page Definition => mDefinition;

        public Elements Elements => mElements;

        /// <summary>
        /// True while the page's head, body record and foot are placed.
        /// </summary>
        public bool BodyMode { get; set; }

        /// <summary>
        /// Number of elements the page holds before any group content is placed on it.
        /// </summary>
        public int BodyElementCount { get; set; }

        public int CurrentTop { get; set; }

        public int MinTop { get; set; }

        public int MaxTop { get; set; }
    }
}
