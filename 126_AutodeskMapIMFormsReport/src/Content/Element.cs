namespace Autodesk.Map.IM.Forms.Report.Content
{
    /// <summary>
    /// One laid-out control: the definition it comes from, its place in tenths of a millimetre
    /// and the text, colours and chart filled in for one record.
    /// </summary>
    public class Element : IElement
    {
        private Definition.Control mDefinition;

        public Element(Definition.Control definition)
        {
            mDefinition = definition;
            Left = definition.Left;
            Top = definition.Top;
            Height = definition.Height;
            Text = "";
        }

        public Definition.Control Definition => mDefinition;

        public int Left { get; set; }

        public int Top { get; set; }

        public int Height { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// True while the text still holds REPORT.* placeholders that are filled once the pages exist.
        /// </summary>
        public bool Parameter { get; set; }

        public string ForeColor { get; set; }

        public string FillColor { get; set; }

        public Autodesk.Map.IM.Chart.Chart ChartControl { get; set; }
    }

    /// <summary>
    /// The elements of a zone or of a page, in the order they were placed.
    /// </summary>
    public class Elements : System.Collections.IEnumerable
    {
        private System.Collections.ArrayList mItems = new System.Collections.ArrayList();
        private Zone mZone;

        public Elements(Zone zone)
        {
            mZone = zone;
        }

        public Zone Zone => mZone;

        public void Add(Element element)
        {
            mItems.Add(element);
        }

        public Element Item(int index)
        {
            return (Element)mItems[index];
        }

        public int Count => mItems.Count;

        public System.Collections.IEnumerator GetEnumerator()
        {
            return mItems.GetEnumerator();
        }
    }
}
