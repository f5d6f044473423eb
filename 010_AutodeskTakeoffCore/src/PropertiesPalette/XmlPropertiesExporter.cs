/*
 * Writes a properties TreeList to an XML file through the DevExpress exporter.
 */
using DevExpress.XtraTreeList;

namespace Autodesk.Takeoff.Core.PropertiesPalette
{
	class XmlPropertiesExporter : Common.Export.IPropertiesExporter
	{
		public void Export(string fileName , TreeList treeList)
		{
			treeList.ExportToXml(fileName);
		}
	}
}
