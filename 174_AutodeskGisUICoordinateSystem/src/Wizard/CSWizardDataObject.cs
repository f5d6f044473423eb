using Autodesk.Gis.UI.CoordinateSystem.ViewModel;
using Autodesk.Gis.UI.CoordinateSystem.Wizard.Data;
using Autodesk.Gis.UI.WizardFramework.Wizard;

namespace Autodesk.Gis.UI.CoordinateSystem.Wizard
{
    /// <summary>
    /// The data of a definition wizard: the user's choices and the view model of each definition
    /// the wizard builds or edits.
    /// </summary>
    internal class CSWizardDataObject : WizardDataObject
    {
        public CSWizardDataObject()
        {
            CSWizardUIData = new CSWizardUIData();
        }

        public CSWizardUIData CSWizardUIData { get; private set; }

        public CoordinateSystemDefinition CSDefinitionModel { get; set; }

        public DatumDefinition DatumDefinitionModel { get; set; }

        public EllipsoidDefinition EllipsoidDefinitionModel { get; set; }

        public GeodeticTransformDefinition TransDefinitionModel { get; set; }

        public GeodeticPathDefinition PathDefinitionModel { get; set; }

        /// <summary>
        /// The definition an edit wizard started from, as it was.
        /// </summary>
        public CoordSysDefinitionBase OriginalViewModel { get; set; }

        /// <summary>
        /// The code of the definition the wizard saved; null until it saves.
        /// </summary>
        public string UpdatedDefinitionName { get; set; }
    }
}
