/*
 * Models a targeted search command: the layer to search, a prompt, a filter, a match limit and a
 * collection of result columns. All of it maps to and from SearchCommandType. Scalar fields change
 * through SetProperty under the PROP_ names, while the result column collection is registered as a
 * child and carried through XML as a list. The XML methods handle the base part first and then
 * this command's own fields.
 */
using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// Command that searches one layer with a filter built from the user's answer to a prompt, and
    /// lists at most MatchLimit matches in the result columns.
    /// </summary>
    public class WebLayoutSearchCommand : WebLayoutTargetedCommand
    {
        public static string PROP_LAYER = "Layer";
        public static string PROP_PROMPT = "Prompt";
        public static string PROP_FILTER = "Filter";
        public static string PROP_MATCHLIMIT = "MatchLimit";

        private string layer;
        private string prompt;
        private string filter;
        /// <summary>
        /// A new command starts with a limit of 100. Loading from XML replaces this with whatever
        /// the XML holds.
        /// </summary>
        private int matchLimit = 100;
        private WebLayoutResultColumnCollection resultColumns = new WebLayoutResultColumnCollection();

        public WebLayoutSearchCommand()
            : base()
        {
            // The result column collection is registered before Initialize runs, so it is already
            // a registered child when Initialize is called.
            RegisterChild(resultColumns);
            Initialize();
        }

        public override string GetActionString()
        {
            return "Search";
        }

        public string Layer
        {
            get { return layer; }
            set { SetProperty(ref layer, value, PROP_LAYER); }
        }

        public string Prompt
        {
            get { return prompt; }
            set { SetProperty(ref prompt, value, PROP_PROMPT); }
        }

        public string Filter
        {
            get { return filter; }
            set { SetProperty(ref filter, value, PROP_FILTER); }
        }

        public int MatchLimit
        {
            get { return matchLimit; }
            set { SetProperty(ref matchLimit, value, PROP_MATCHLIMIT); }
        }

        public WebLayoutResultColumnCollection ResultColumns
        {
            get { return resultColumns; }
        }

        public override object GetXMLObject()
        {
            SearchCommandType xmlObject = new SearchCommandType();
            GetXMLParams(xmlObject);
            return xmlObject;
        }

        protected override void GetXMLParams(object xmlObject)
        {
            // The base fields are written first, and then the search fields and the result column
            // list.
            base.GetXMLParams(xmlObject);
            if (xmlObject is SearchCommandType)
            {
                SearchCommandType search = (SearchCommandType)xmlObject;
                search.Layer = layer;
                search.Prompt = prompt;
                search.Filter = filter;
                search.MatchLimit = matchLimit;
                search.ResultColumns = resultColumns.GetXMLItems();
            }
        }

        public override void SetXMLObject(object xmlObject)
        {
            // The base part is always read. The search fields are assigned directly only from a
            // SearchCommandType, and the result columns are refilled from its list.
            base.SetXMLObject(xmlObject);
            if (xmlObject is SearchCommandType)
            {
                SearchCommandType search = (SearchCommandType)xmlObject;
                layer = search.Layer;
                prompt = search.Prompt;
                filter = search.Filter;
                matchLimit = search.MatchLimit;
                resultColumns.SetFromXML(search.ResultColumns);
            }
        }
    }
}
