/*
 * Describes a fly-in by its category, picture file and settable name.
 */
namespace Autodesk.Map.IM.Forms.Interfaces;

public interface IDocumentFlyIn
{
    DocumentFlyInCategory Category();
    string PictureFile();
    string Name { get; set; }
}
