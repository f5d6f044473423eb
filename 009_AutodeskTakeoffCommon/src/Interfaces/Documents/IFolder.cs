/*
 * Extends a document element with child elements, read through Children and changed through Add
 * and Delete.
 */
using System.Collections.Generic;

using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Common.Interfaces.Documents
{
    public interface IFolder : IDocumentElement
    {
        IEnumerable<IDocumentElement> Children { get; }
       
        void Add(IDocumentElement element);
        void Delete(IDocumentElement element);
    }
}
