using Autodesk.iLogic.Interfaces;
using Inventor;

namespace Autodesk.iLogic.Runtime
{
    /// <summary>
    /// The ThisDoc object of a rule: the rule's document and the parts of its file name.
    /// </summary>
    public class CadDoc : ICadDoc
    {
        private readonly Document _document;
        private readonly InventorServerObject _server;

        public CadDoc(Document document, InventorServerObject server)
        {
            _document = document;
            _server = server;
        }

        public Document Document { get { return _document; } }

        /// <summary>
        /// The folder of the document's file, without a closing separator.
        /// </summary>
        public string Path { get { return System.IO.Path.GetDirectoryName(_document.FullFileName); } }

        public string FileName(bool withExtension)
        {
            return withExtension
                ? System.IO.Path.GetFileName(_document.FullFileName)
                : System.IO.Path.GetFileNameWithoutExtension(_document.FullFileName);
        }

        public string PathAndFileName(bool withExtension)
        {
            return System.IO.Path.Combine(Path, FileName(withExtension));
        }
    }
}
