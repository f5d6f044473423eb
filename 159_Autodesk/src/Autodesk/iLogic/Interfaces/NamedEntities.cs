using System.Runtime.InteropServices;

namespace Autodesk.iLogic.Interfaces
{
    /// <summary>
    /// The names given to a document's entities (faces, edges, work features, drawing items),
    /// stored in the document.
    /// </summary>
    [ComVisible(true)]
    public interface NamedEntities
    {
        Inventor.NameValueMap Entities { get; }

        object FindEntity(string name);

        object TryGetEntity(string name);

        string GetName(object entity);

        void DeleteName(object entity);

        bool NameExists(string name);

        void SetName(object entity, string name);
    }
}
