using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Update;
using Version50004Resx = Autodesk.Map.IM.Modules.WasteWater.Properties.Resources;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    /// <summary>
    /// Updates the structure of the document.
    /// </summary>
    /// <remarks>
    /// Updates the caption of the folder Inspection Editor.
    /// </remarks>
    [StructureUpdateDocument(StructureUpdateDocumentType.MainDocument)]
    public class Version50004 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets the version of the update step.
        /// </summary>
        /// <value></value>
        public override VersionNumber Version
        {
            get { return new VersionNumber(5, 0, 4); }
        }

        /// <summary>
        /// Gets the description what this update step is changing.
        /// </summary>
        /// <value></value>
        public override string Commentary
        {
            get { return Version50004Resx.Version50004Description; }
        }

        /// <summary>
        /// Updates the structure of the document.
        /// </summary>
        public override void UpdateStructure(IStatusDisplay status)
        {
            DialogList dialogList = TBConnection.DialogList;
            // Only WW_SECTION dialogs are changed; other classes keep their tab names.
            if (dialogList["WW_SECTION"] != null)
            {
                foreach (Dialog dialog in dialogList["WW_SECTION"])
                {
                    // Only dialogs that hold the inspection editor control and still carry the
                    // English tab name are renamed, so running this again changes nothing.
                    if (dialog.Controls["$INSPECTIONEDITORCONTROL"] != null && dialog.RegisterNames.Contains("Inspection Editor;"))
                    {
                        // The ';' separator is kept so the register name list stays well formed.
                        string registerText = string.Format("{0};", Version50004Resx.InspectionEditorTabName);
                        dialog.RegisterNames = dialog.RegisterNames.Replace("Inspection Editor;", registerText);
                        dialog.Update();
                    }
                }
            }
        }
    }
}
