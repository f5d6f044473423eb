using Autodesk.Infrastructure.SpatialReferenceMgd;

namespace Autodesk.Gis.UI.CoordinateSystem.Wizard.Data
{
    /// <summary>
    /// What the user chose on the wizard's specify pages: for each kind of definition, whether a
    /// new one is created or an existing one is started from, and the existing one chosen.
    /// </summary>
    internal class CSWizardUIData
    {
        public bool CWCreateCSNew { get; set; } = true;

        public bool CWCreateCSFromExsit { get; set; }

        public bool CWCreateDatumNew { get; set; } = true;

        public bool CWCreateDatumFromExsit { get; set; }

        public bool CWCreateEllipsoidNew { get; set; } = true;

        public bool CWCreateEllipsoidFromExsit { get; set; }

        public bool CWCreateTransNew { get; set; } = true;

        public bool CWCreateTransFromExsit { get; set; }

        public bool CWCreateTransPathNew { get; set; } = true;

        public bool CWCreateTransPathFromExsit { get; set; }

        /// <summary>
        /// The kind of a new coordinate system: 0 projected, 1 geographic, 2 arbitrary.
        /// </summary>
        public int CSCreationType { get; set; }

        /// <summary>
        /// Whether a coordinate system started from an ellipsoid refers to the ellipsoid alone
        /// rather than to a datum on it.
        /// </summary>
        public bool? CBReference2Ellipsoid { get; set; }

        public CoordinateReferenceSystemDefinition SelectedCS { get; set; }

        public DatumDefinition SelectedDatum { get; set; }

        public EllipsoidDefinition SelectedEllipsoid { get; set; }

        public GeodeticTransformationDefinition SelectedTrans { get; set; }

        public GeodeticPathDefinition SelectedPath { get; set; }
    }
}
