namespace Autodesk.Map.Metadata.Common.Collections
{
}
