/*
 * Contract for writing the contents of a TreeList to a named file.
 */
using DevExpress.XtraTreeList;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.PropertiesPalette.Common.Export
{
	public interface IPropertiesExporter
	{
		// Methods
		void Export(string fileName, TreeList treeList);
	}
}
