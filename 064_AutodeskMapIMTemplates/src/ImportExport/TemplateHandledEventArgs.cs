/*
 * Immutable event payload pairing the name of an XML template with the RecordUpdateResult of
 * handling it; the constructor rejects null or empty names, and the two getters return the stored
 * values.
 */
namespace Autodesk.Map.IM.Templates.ImportExport
{
    /// <summary>
    /// It just new EventArgs was lame.
    /// </summary>
    public class TemplateHandledEventArgs : System.EventArgs
    {
        private string xmlTemplateName;
        private RecordUpdateResult updateResult;

        public TemplateHandledEventArgs(string xmlTemplateName, RecordUpdateResult updateResult)
        {
            // Null is checked first because the Length test below would dereference it; both
            // checks throw before any field is set.
            if (xmlTemplateName == null)
            {
                throw new System.ArgumentNullException("xmlTemplateName");
            }
            
            if (xmlTemplateName.Length == 0)
            {
                throw new System.ArgumentException("Parameter must not be an empty string", "xmlTemplateName");
            }

            this.xmlTemplateName = xmlTemplateName;
            this.updateResult = updateResult;
        }

        public string XmlTemplateName
        {
            get
            {
                return xmlTemplateName;
            }
        }

        public RecordUpdateResult UpdateResult
        {
            get
            {
                return updateResult;
            }
        }
    }
}
