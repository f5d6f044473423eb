/*
 * Finds a planar sketch by name, ignoring case, in a part or assembly document. It returns the
 * first match, or null if the document is another type or no sketch matches.
 */
using System;
using Inventor;

namespace iLogic.Sketch
{
	public static class SketchUtil
	{
		public static PlanarSketch FindSketch(Document doc, string sketchName)
		{
			PlanarSketches sketches = null;
			if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
				sketches = ((PartDocument)doc).ComponentDefinition.Sketches;
			else if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
				sketches = ((AssemblyDocument)doc).ComponentDefinition.Sketches;
			if (sketches == null) return null;
			foreach (PlanarSketch s in sketches)
			{
				if (string.Equals(s.Name, sketchName, StringComparison.OrdinalIgnoreCase))
					return s;
			}
			return null;
		}
	}
}
