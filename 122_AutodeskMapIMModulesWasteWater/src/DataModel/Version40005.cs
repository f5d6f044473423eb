using System;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Update;
using Version40005Resx = Autodesk.Map.IM.Modules.WasteWater.Properties.Resources;
using System.Linq;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
    /// <summary>
    /// Updates the structure of the document
    /// </summary>
    /// <remarks>
    /// Adds an <see cref="Autodesk.Map.IM.Data.Doc.Forms.DialogDetail"/> to the <see cref="Autodesk.Map.IM.Data.Doc.Forms.DialogList"/> for selected feature classes.
    /// </remarks>
    public class Version40005 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets the version of the update step.
        /// </summary>
        /// <value></value>
        public override VersionNumber Version
        {
            get { return new VersionNumber(4, 0, 5); }
        }

        /// <summary>
        /// Gets the description what this update step is changing.
        /// </summary>
        /// <value></value>
        public override string Commentary
        {
            get { return Version40005Resx.Version40005Description; }
        }

        /// <summary>
        /// Gets a boolean value which indicates if the update condition is true or false.
        /// </summary>
        public override bool UpdateCondition => true;

        /// <summary>
        /// Updates the structure of the document.
        /// </summary>
        public override void UpdateStructure()
        {
            if (TBConnection.FeatureClasses.Contains("WW_MANHOLE"))
            {
                DialogList dialogList = TBConnection.DialogList;
                // A dialog is only added when the class has none, so existing, possibly customised
                // dialogs stay as they are.
                if (dialogList["WW_MANHOLE"] == null)
                {
                    Autodesk.Map.IM.Data.Doc.Forms.Dialog newDialog = dialogList.CreateDialog("WW_MANHOLE", null);
                    StringBuilder sb = new StringBuilder();
                    // The detail key is the parent class and the child class joined by '#', which
                    // links the observation list as a tab of the dialog.
                    sb.Append("WW_MANHOLE");
                    sb.Append("#");
                    sb.Append("WW_MANHOLE_OBSERVE");
                    DialogDetail newCTVDetail = new DialogDetail(newDialog, sb.ToString());
                    newDialog.DialogDetails.Add(newCTVDetail);
                }
            }

            // Same handling as for manholes, with section observations as the detail.
            if (TBConnection.FeatureClasses.Contains("WW_SECTION"))
            {
                DialogList dialogList = TBConnection.DialogList;
                if (dialogList["WW_SECTION"] == null)
                {
                    Autodesk.Map.IM.Data.Doc.Forms.Dialog newDialog = dialogList.CreateDialog("WW_SECTION", null);
                    StringBuilder sb = new StringBuilder();
                    sb.Append("WW_SECTION");
                    sb.Append("#");
                    sb.Append("WW_SECTION_OBSERVE");
                    DialogDetail newCTVDetail = new DialogDetail(newDialog, sb.ToString());
                    newDialog.DialogDetails.Add(newCTVDetail);
                }
            }
        }
    }
}
