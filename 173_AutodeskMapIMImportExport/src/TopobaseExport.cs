/*
 * Serializable root node type adding no members to its XmlBaseRootNode base.
 */
using System;
using Autodesk.Map.IM.Update.Xml;

namespace Autodesk.Map.IM.ImportExport {
	[Serializable]
	public class TopobaseExport : XmlBaseRootNode {
		public TopobaseExport() {}
	}
}
