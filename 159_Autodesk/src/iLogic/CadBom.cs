/*
 * Reads and changes the bill of materials of the Inventor document held by the class. Each
 * operation first resolves a BOM view by a loose match on its name. Quantity work then finds the
 * row whose Part Number property equals the given string, preferring a non-reference row. Export
 * writes a view to a file whose path is resolved against the document's location. For a document
 * that is not an assembly, no view is found, so Export and OverrideQuantity do nothing and
 * CalculateQuantity returns "0".
 */
using System;
using System.Globalization;
using Autodesk.iLogic.Interfaces;
using Inventor;
using Autodesk.iLogic.Runtime;
using Autodesk.iLogic.Common;
using Autodesk.iLogic.Core.Resources;

namespace iLogic
{
    public class CadBom : ICadBom
    {
        /// <summary>
        /// The document every lookup runs against; the constructor sets it and nothing replaces it.
        /// </summary>
        private Document m_doc;

        public CadBom(Document doc)
        {
            m_doc = doc;
        }

        public void Export(string viewName, string fileName, FileFormatEnum fileFormat, string sheetName)
        {
            var iView = GetBomView(viewName);

            if (iView == null)
                return;

            // Make the file relative from the path of the current document
            fileName = FileUtil.NewFileNameRelativeToDoc(fileName, m_doc);

            if (string.IsNullOrEmpty(sheetName))
            {
                // A null or empty sheet name is passed on as null, so both behave the same.
                iView.Export(fileName, fileFormat, null);
            }
            else
            {
                iView.Export(fileName, fileFormat, sheetName);
            }
        }

        internal void OverrideQuantity(string viewName, string partNumber, string quantity)
        {
            var iView = GetBomView(viewName);

            if (iView == null)
                return;

            var iRow = FindBomRow(iView, partNumber);
            if (iRow == null)
            {
                throw new ArgumentException(string.Format(
                    CultureInfo.CurrentCulture, ExceptionMsgs.BomCouldNotFindPartNumber, "ThisBOM", partNumber));
            }
            // The override is stored as text; the public int overload and the double variant reach
            // this method through Convert.ToString.
            iRow.TotalQuantity = quantity;
        }

        public void OverrideQuantity(string viewName, string partNumber, int quantity)
        {
            OverrideQuantity(viewName, partNumber, Convert.ToString(quantity));
        }

        internal void OverrideQuantityDouble(string viewName, string partNumber, double quantity)
        {
            // Convert.ToString of a double follows the current culture, so 2.5 may be written as
            // "2,5" on some systems.
            OverrideQuantity(viewName, partNumber, Convert.ToString(quantity));
        }

        public string CalculateQuantity(string viewName, string partNumber)
        {
            var iView = GetBomView(viewName);

            if (iView == null)
                return "0";

            var iRow = FindBomRow(iView, partNumber);

            if (iRow == null)
            {
                throw new ArgumentException(string.Format(
                    CultureInfo.CurrentCulture, ExceptionMsgs.BomCouldNotFindPartNumber, "ThisBOM", partNumber));
            }

            // Zero out Reference parts
            if (iRow.BOMStructure == BOMStructureEnum.kReferenceBOMStructure)
            {
                // A reference row is reached only when no non-reference row has the part number,
                // and it counts as zero.
                return "0";
            }

            if (iRow.TotalQuantityOverridden)
            {
                // Clearing the override makes TotalQuantity return the computed count rather than
                // a value set by OverrideQuantity; the row stays un-overridden after the call.
                iRow.TotalQuantityOverridden = false;
            }

            return iRow.TotalQuantity;
        }

        private BOMView GetBomView(string viewName)
        {
            // Only assembly documents are searched here; any other type returns null, which the
            // callers treat as nothing to do.
            if (m_doc.DocumentType != DocumentTypeEnum.kAssemblyDocumentObject)
                return null;

            BOM bom = ((AssemblyDocument)m_doc).ComponentDefinition.BOM;

            // Find the view by its type
            foreach (BOMView view in bom.BOMViews)
            {
                // Matching is by case-sensitive substring, and the first view in collection order
                // that fits any rule wins. For example, "Structured Parts" returns whichever of
                // the Parts Only or Structured views comes first.
                if (view.ViewType == BOMViewTypeEnum.kModelDataBOMViewType && viewName.Contains("Model"))
                {
                    return view;
                }

                if (view.ViewType == BOMViewTypeEnum.kPartsOnlyBOMViewType && viewName.Contains("Part"))
                {
                    return view;
                }

                if (view.ViewType == BOMViewTypeEnum.kStructuredBOMViewType && viewName.Contains("Struct"))
                {
                    return view;
                }
            }

            try
            {
                // A name that fits none of the rules falls back to a direct lookup by name. If
                // that lookup fails, the error is rethrown as an ArgumentException that keeps the
                // original as its inner exception.
                return bom.BOMViews[viewName];
            }
            catch (Exception exception)
            {
                throw new ArgumentException(string.Format(
                    CultureInfo.CurrentCulture, ExceptionMsgs.BomCouldNotFindBomView1, "ThisBOM", viewName)
                    + Environment.NewLine + ExceptionMsgs.BomCouldNotFindBomView2, exception);
            }
        }

        /// <summary>
        /// Part numbers are compared ordinally, ignoring case. A matching non-reference row is
        /// returned at once. A matching reference row is only remembered, with the last one found
        /// kept, and is returned when the scan finds nothing better. The result is null when
        /// nothing matches.
        /// </summary>
        public static BOMRow FindBomRow(BOMView oBOMView, string partNumber)
        {
            BOMRow referenceRow = null;

            foreach (BOMRow row in oBOMView.BOMRows)
            {
                // Any exception while reading a row, such as a missing property set, abandons that
                // row and moves on to the next.
                try
                {
                    if (row.ComponentDefinitions == null)
                    {
                        continue;
                    }

                    foreach (ComponentDefinition docDef in row.ComponentDefinitions)
                    {
                        PropertySets propertySets = null;

                        //Check if this is a virtual component (virtual components don't have a place to reference a file on disk like a typical component does - so we need to check on the actual component definition).
                        VirtualComponentDefinition virtualCompDef = docDef as VirtualComponentDefinition;		// See if the definition is a virtual component

                        if (virtualCompDef != null)
                        {
                            propertySets = virtualCompDef.PropertySets;
                        }
                        else
                        {
                            Document doc = docDef.Document as Document;
                            // A definition without a Document is skipped, and the search moves to
                            // the row's next definition.
                            if (doc == null)
                            {
                                continue;
                            }

                            propertySets = doc.PropertySets;
                        }

                        if (propertySets != null)
                        {
                            if (string.Equals(Convert.ToString(propertySets["Design Tracking Properties"]["Part Number"].Value), partNumber, StringComparison.OrdinalIgnoreCase))
                            {
                                // Find the non-reference one.
                                if (row.BOMStructure == BOMStructureEnum.kReferenceBOMStructure)
                                {
                                    referenceRow = row;
                                }
                                else
                                {
                                    return row;
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
            }

            return referenceRow;
        }
    }
}
