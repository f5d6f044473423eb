/*
 * Maps an XML list of long transactions for XmlSerializer: a root with a provider name and
 * repeated LongTransaction elements.
 */
namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    using System.Xml.Serialization;

    [XmlRoot(Namespace="", IsNullable=false)]
    public class FdoLongTransactionList {
        
        public string ProviderName;
        
        [XmlElement("LongTransaction")]
        public FdoLongTransactionListLongTransaction[] LongTransaction;
    }
    
    public class FdoLongTransactionListLongTransaction {

        public string Name;
        
        public string Description;
        
        public string Owner;
        
        public string CreationDate;
        
        /// <summary>
        /// These two flags are written as attributes, while the string fields become child
        /// elements. CreationDate is kept as raw text.
        /// </summary>
        [XmlAttribute]
        public bool IsActive;

        [XmlAttribute]
        public bool IsFrozen;
    }
}
