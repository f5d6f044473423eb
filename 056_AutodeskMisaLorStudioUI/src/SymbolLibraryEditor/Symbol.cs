/*
 * Holds a symbol's name, resource string and owning library in plain mutable fields; the
 * parameterless constructor leaves all three null, and the other fills them in one call.
 */
namespace Autodesk.MisaLor.Studio.UI.SymbolLibraryEditor
{
    public class Symbol
    {
        private string name;
        private string resource;
        /// <summary>
        /// Set only through the constructor or the property; nothing here adds the symbol to that
        /// library's contents.
        /// </summary>
        private SymbolLibrary library;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Resource
        {
            get { return resource; }
            set { resource = value; }
        }

        public SymbolLibrary Library
        {
            get { return library; }
            set { library = value; }
        }

        public Symbol()
        {
            name = null;
            resource = null;
            library = null;
        }

        public Symbol(string name, string resource, SymbolLibrary library)
        {
            this.name = name;
            this.resource = resource;
            this.library = library;
        }
    }
}
