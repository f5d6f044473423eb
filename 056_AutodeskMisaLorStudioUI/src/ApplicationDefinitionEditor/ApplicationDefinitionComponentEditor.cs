using System.Windows.Forms;

using Autodesk.Gis.ObjectModels.ApplicationDefinition;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    /// <summary>
    /// The base of the editors that ApplicationDefinitionComponentEditorBuilder shows for one
    /// widget or container type: each loads the component it edits in SetModelObject.
    /// </summary>
    public abstract class ApplicationDefinitionComponentEditor : UserControl
    {
        public abstract void SetModelObject(ApplicationDefinition applicationDefinition, ApplicationDefinitionComponent modelObject);
    }
}
