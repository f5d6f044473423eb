/*
 * Enum with two values that separate multiple-document from single-document application modes.
 */
namespace Autodesk.Pelvotor.Api.Controls
{

public enum ApplicationType
{
    MultipleDocument = 0,
    SingleDocument = 1,
}

}
