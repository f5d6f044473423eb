/*
 * Immutable event payload naming an XML domain and one of its value ids, together with the
 * RecordUpdateResult of handling it; the constructor validates the name, and the getters return
 * the stored values unchanged.
 */
namespace Autodesk.Map.IM.Templates.ImportExport
{
    public class DomainHandledEventArgs : System.EventArgs
    {
        private string xmlDomainName;
        private long xmlDomainValueId;
        private RecordUpdateResult updateResult;

        public DomainHandledEventArgs(string xmlDomainName, long xmlDomainValueId, RecordUpdateResult updateResult)
        {
            // Null is rejected before the Length check, which would otherwise throw a
            // NullReferenceException instead of a named ArgumentNullException.
            if (xmlDomainName == null)
            {
                throw new System.ArgumentNullException("xmlDomainName");
            }
            
            if (xmlDomainName.Length == 0)
            {
                throw new System.ArgumentException("Parameter must not be an empty string", "xmlDomainName");
            }

            this.xmlDomainName = xmlDomainName;
            // The id is stored as given; zero or negative values are not checked.
            this.xmlDomainValueId = xmlDomainValueId;
            this.updateResult = updateResult;
        }

        public string XmlDomainName
        {
            get
            {
                return xmlDomainName;
            }
        }

        public long XmlDomainValueId
        {
            get
            {
                return xmlDomainValueId;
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
