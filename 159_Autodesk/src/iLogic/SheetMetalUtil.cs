/*
 * Collects the sheet metal parameters of a part document, separates them from the document's other
 * reference parameters, and finds the flat pattern behind the object activated in a document.
 * GetSheetMetalParameters builds the list that GetReferenceParameters uses as its exclusion set,
 * so callers get the sheet metal list first and then the remaining reference parameters.
 * ActiveFlatPattern returns null when the activated object is neither a flat pattern nor a 2D or
 * 3D sketch owned by one.
 */
using Inventor;
using System;
using System.Collections.Generic;

namespace iLogic
{
    static class SheetMetalUtil
    {
        internal static ICollection<Parameter> GetSheetMetalParameters(Inventor.Document doc)
        {
            var sheetMetalParams = new List<Parameter>();

            // A document that is not a part, or a part whose definition is not sheet metal, yields
            // an empty list rather than null.
            var partDoc = doc as PartDocument;
            if (partDoc != null)
            {
                var sheetMetalDef = partDoc.ComponentDefinition as SheetMetalComponentDefinition;
                if (sheetMetalDef != null)
                {
                    sheetMetalParams.Add(sheetMetalDef.Thickness);
                    sheetMetalParams.Add(sheetMetalDef.BendRadius);
                    sheetMetalParams.Add(sheetMetalDef.BendReliefWidth);
                    sheetMetalParams.Add(sheetMetalDef.BendReliefDepth);
                    sheetMetalParams.Add(sheetMetalDef.CornerReliefSize);
                    sheetMetalParams.Add(sheetMetalDef.MinimumRemnant);
                    sheetMetalParams.Add(sheetMetalDef.TransitionRadius);
                    sheetMetalParams.Add(sheetMetalDef.JacobiRadiusSize);
                    sheetMetalParams.Add(sheetMetalDef.GapSize);
                }
            }

            return sheetMetalParams;
        }

        internal static ICollection<Parameter> GetReferenceParameters(Parameters docParams, ICollection<Parameter> sheetMetalParams)
        {
            var referenceParams = new List<Parameter>();

            // A null reference parameter collection gives an empty list.
            if (docParams.ReferenceParameters == null)
            {
                return referenceParams;
            }
            foreach (Parameter param in docParams.ReferenceParameters)
            {
                // Parameters found in the sheet metal list are left out; with an empty exclusion
                // list every reference parameter is returned.
                if (!sheetMetalParams.Contains(param))
                {
                    referenceParams.Add(param);
                }
            }

            return referenceParams;
        }

        //Potentionally any object might be activated. We will support sketch and flat pattern
        internal static FlatPattern ActiveFlatPattern(Inventor.Document doc)
        {
            FlatPattern flatPatternDef = null;
            try
            {
                var flatPattern = doc.ActivatedObject;
                if (flatPattern != null)
                {
                    var fp = flatPattern as FlatPattern;
                    if (fp != null)
                    {
                        return fp;
                    }
                    var sketch = flatPattern as PlanarSketch;
                    if (sketch != null)
                    {
                        // A sketch whose parent is not a flat pattern gives null through the as
                        // cast.
                        return sketch.Parent as FlatPattern;
                    }
                    var sketch3d = flatPattern as Sketch3D;
                    if (sketch3d != null)
                    {
                        return sketch3d.Parent as FlatPattern;
                    }
                }
            } catch {}
            // An exception while reading the activated object is swallowed and ends here with
            // null.
            return flatPatternDef;
        }
    }
}
