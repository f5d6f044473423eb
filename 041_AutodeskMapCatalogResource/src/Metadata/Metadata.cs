using System.Xml;

namespace Autodesk.Map.Metadata
{
    /// <summary>
    /// One metadata instance of a resource: the content element written under the named
    /// metadata standard.
    /// </summary>
    public class Metadata
    {
        private readonly string _standard;
        private readonly XmlElement _content;

        public Metadata(string standard, XmlElement content)
        {
            _standard = standard;
            _content = content;
        }

        public string Standard
        {
            get { return _standard; }
        }

        public XmlElement Content
        {
            get { return _content; }
        }
    }
}
