/*
 * Reads and changes sheet metal data of the root document: the active style, the K-factor and the
 * flat pattern extents. Each member first obtains the sheet metal definition. That is null unless
 * the root is a part with one specific SubType, in which case members return "", 0 or 0.0. Flat
 * extents are cached in m_currentFlatExtents against the model's ModelGeometryVersion and
 * recomputed only when the version changes. A missing flat pattern is created by unfolding, and
 * values are given in the document's length units.
 */
using System;
using System.Linq;
using Inventor;
using Autodesk.iLogic.Core;
using Autodesk.iLogic.Core.Resources;
using Autodesk.iLogic.Interfaces;

namespace iLogic
{
    public class SheetMetalInRule : ISheetMetal
    {
        private readonly Document m_rootDoc;
        private string m_currentGeomVersion;
        /// <summary>
        /// Index 0 holds the flat length and index 1 the width, both already converted to document
        /// length units.
        /// </summary>
        readonly double[] m_currentFlatExtents = new double[2];
        public SheetMetalInRule(Document rootDoc)
        {
            m_rootDoc = rootDoc;
            m_currentGeomVersion = string.Empty;
        }

        /// <summary>
        /// A part without a sheet metal definition, or any exception while reading the style,
        /// yields an empty string.
        /// </summary>
        public string GetActiveStyle()
        {
            var oDef = GetSheetMetalDef();
            if (oDef == null)
                return "";
            try {
                return oDef.ActiveSheetMetalStyle.Name;
            }
            catch (Exception) {
                return string.Empty;
            }
        }

        public void SetActiveStyle(string styleName, double kFactor)
        {
            var oDef = GetSheetMetalDef();
            if (oDef == null)
                return;
            // Matches style names case-insensitively and takes the first hit. A missing style
            // throws, and Activate is called only when the style is not already active.
            SheetMetalStyle oStyle = oDef.SheetMetalStyles.Cast<SheetMetalStyle>().FirstOrDefault(style => string.Equals(style.Name, styleName, StringComparison.OrdinalIgnoreCase));
            if (oStyle == null)
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.CurrentCulture, Autodesk.iLogic.Core.Resources.ExceptionMsgs.CouldNotFindSheetMetalStyle, styleName));
            if (oStyle != oDef.ActiveSheetMetalStyle)
                oStyle.Activate();
        }

        /// <summary>
        /// The getter returns a K-factor only for a linear unfold method, and 0 otherwise or when
        /// there is no sheet metal definition.
        /// </summary>
        public double ActiveKFactor
        {
            get {
                var oDef = GetSheetMetalDef();
                if (oDef == null)
                    return 0;
                return GetActiveKFactor(oDef);
            }
            set { }
        }

        public double FlatExtentsLength
        {
            get {
                // GetFlatExtents returns -1 when there is no sheet metal definition, which becomes
                // 0.0 here.
                if (GetFlatExtents() != 0)
                    return 0.0;
                return m_currentFlatExtents[0];
            }
        }

        public double FlatExtentsWidth 
        {
            get { 
                if (GetFlatExtents() != 0)
                    return 0.0;
                return m_currentFlatExtents[1];
            }
        }

        public double FlatExtentsArea
        {
            get { 
                if (GetFlatExtents() != 0)
                    return 0.0;
                // For example, a length of 200 and a width of 100 give 20000 in square document
                // length units.
                return m_currentFlatExtents[0] * m_currentFlatExtents[1];
            }
        }

        private int GetFlatExtents()
        {
            var oDef = GetSheetMetalDef();
            if (oDef == null)
                return -1;

            // A matching geometry version means the cached extents are still valid, so nothing is
            // unfolded or converted.
            if (oDef.ModelGeometryVersion == m_currentGeomVersion)
                return 0;

            if (!oDef.HasFlatPattern)
            {
                // With not exactly one solid body, while a sketch is being edited in another
                // document's context, the code throws instead of unfolding.
                if (EditingSketchInAssemblyContextInEmptyPart(oDef))
                    throw new InvalidOperationException(ExceptionMsgs.CreateFlatPatternSketchEditInContext);

                // Unfold creates the flat pattern on the model itself, so reading an extent can
                // change the document.
                oDef.Unfold();
            }

            var oFlatPattern = oDef.FlatPattern;
            if (oFlatPattern == null)
                throw new System.ArgumentException(ExceptionMsgs.SheetMetalNoFlatPattern);

            double internalL = oFlatPattern.Length;
            double internalW = oFlatPattern.Width;
            // Flat pattern sizes come in database length units and are converted to the document's
            // length units; for example, 25.4 cm becomes 254 when the document is in millimetres.
            m_currentFlatExtents[0] = m_rootDoc.UnitsOfMeasure.ConvertUnits(internalL, UnitsTypeEnum.kDatabaseLengthUnits, m_rootDoc.UnitsOfMeasure.LengthUnits);
            m_currentFlatExtents[1] = m_rootDoc.UnitsOfMeasure.ConvertUnits(internalW, UnitsTypeEnum.kDatabaseLengthUnits, m_rootDoc.UnitsOfMeasure.LengthUnits);
            // The version is stored only after both conversions succeed, so a failed call is
            // retried on the next read.
            m_currentGeomVersion = oDef.ModelGeometryVersion;
            return 0;
        }


        /// <summary>
        /// Returns true only when the solid-body count is not 1, the application's active edit
        /// object is a Sketch, and the edit document differs from the active document.
        /// </summary>
        private static bool EditingSketchInAssemblyContextInEmptyPart(SheetMetalComponentDefinition def)
        {
            if (NumberOfSolidBodies(def) != 1)
            {
                Inventor.Application iApp = iLogicCentral.Instance.Application;
                if ((iApp != null) && (iApp.ActiveEditObject is Inventor.Sketch))
                {
                    if (iApp.ActiveEditDocument != iApp.ActiveDocument)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static int NumberOfSolidBodies(SheetMetalComponentDefinition def) 
        {
            int solidCount = 0;
            foreach (SurfaceBody sb in def.SurfaceBodies)
            {
                if (sb.IsSolid)
                    solidCount++;
            }
            return solidCount;
        }

        private SheetMetalComponentDefinition GetSheetMetalDef()
        {
            if (m_rootDoc.DocumentType != Inventor.DocumentTypeEnum.kPartDocumentObject)
                return null;
            // currently only partDocuments can be SheetMetal

            var oPart = (Inventor.PartDocument)m_rootDoc;
            // Only a part whose SubType equals this exact constant is treated as sheet metal; any
            // other part returns null.
            if (oPart.SubType != "{9C464203-9BAE-11D3-8BAD-0060B0CE6BB4}")
                return null;

            return (SheetMetalComponentDefinition)oPart.ComponentDefinition;
        }

        private double GetActiveKFactor(object styleOrDef)
        {
            UnfoldMethod oUnfoldMethod = null;
            // UnfoldMethod is read by property name, so the same code accepts a style or a
            // definition.
            oUnfoldMethod = (Inventor.UnfoldMethod)CadObjectUtil.GetPropertyValue(styleOrDef, "UnfoldMethod");
            if (oUnfoldMethod.UnfoldMethodType == UnfoldMethodTypeEnum.kLinearUnfoldMethod)  // { Constant K-Factor Method }   
                return KFactorValue(oUnfoldMethod); 
            return 0;
        }

        private double KFactorValue(Inventor.UnfoldMethod oUnfoldMethod)
        {
            // The kFactor value is an expression string, evaluated here through the document's
            // units of measure and cast to double.
            return (double)m_rootDoc.UnitsOfMeasure.GetValueFromExpression(oUnfoldMethod.kFactor, "ul"); 
        }
    }
}
