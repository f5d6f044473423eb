/*
 * Answers the style editor's questions about default length units for each geometry and about
 * which symbol operations are allowed. Points and lines each have a stored unit, and other
 * geometries get LengthUnit's zero value. The two Allowed flags are plain settable properties,
 * while W2D import, the separator and symbol export give fixed answers that a subclass may
 * override.
 */
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.MisaLor.Studio.UIContext
{
    public partial class StudioStyleEditorContext
    {
        private StudioStylePreviewContext m_stylePreviewContext;

        /// <summary>
        /// The units SetDefaultUnits stored for points and lines; other geometries have none.
        /// </summary>
        public virtual LengthUnit GetDefaultUnits(GeometryContextType geometryType)
        {
            switch (geometryType)
            {
                case GeometryContextType.Point:
                    return m_pointUnits;
                case GeometryContextType.Line:
                    return m_lineUnits;
                default:
                    // The zero value of LengthUnit, whichever member that is.
                    return default(LengthUnit);
            }
        }

        public virtual bool SymbolExportAllowed { get; set; }

        public virtual bool SymbolLoadAllowed { get; set; }

        public virtual bool W2DImportAllowed
        {
            // False for every instance of this class; a subclass may override it.
            get { return false; }
        }

        public virtual string Separator
        {
            // A fixed forward slash.
            get { return "/"; }
        }

        public virtual int ExportSymbolFile(string targetFileName, string[] resourceIds)
        {
            // Returns 0 for any arguments; a derived context may override it.
            return 0;
        }
    }
}
