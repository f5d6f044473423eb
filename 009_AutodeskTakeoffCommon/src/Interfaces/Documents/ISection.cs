/*
 * Extends a document element with section data: author, thumbnail, href and size, plus a settable
 * takeoff count and visited flag.
 */
using System.Drawing;

using Autodesk.Takeoff.Utilities.Parsers;

namespace Autodesk.Takeoff.Common.Interfaces.Documents
{
    public interface ISection : IDocumentElement
    {
        string Author { get; }

        Image Thumbnail { get; }

        string Href { get; }

        SectionSizeProperties Size { get; }

        int TakeoffCount { get; set;}
        
        bool Visited { get; set;}
    }
}
