using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Utilities.App.Properties;
using DialogResult = System.Windows.Forms.DialogResult;
using WinForms = System.Windows.Forms;

namespace Autodesk.Map.IM.Utilities.App.Forms
{
    /// <summary>
    /// Asks which of the two lines that meet at a point being extracted keeps its attributes (listed
    /// by attribute class caption and FID). The caller sets Title and, after the form is closed
    /// (modeless through Show and the Closed event), reads DialogResult, PointToExtract, the
    /// SelectedFeature and the NotSelectedFeature.
    /// </summary>
    public class ChooseFeatureForm : DocumentForm
    {
        private readonly WinForms.Label mInstruction = new WinForms.Label();
        private readonly WinForms.ListBox mList = new WinForms.ListBox();
        private readonly WinForms.Button mOk = new WinForms.Button();
        private readonly WinForms.Button mCancel = new WinForms.Button();
        private readonly UtilityFeature[] mFeatures;
        private readonly UtilityPoint mPointToExtract;
        private DialogResult mDialogResult = DialogResult.Cancel;
        private int mSelected = -1;

        public ChooseFeatureForm(Document document, UtilityPoint pointToExtract, UtilityFeature feature1, UtilityFeature feature2) : base(document)
        {
            mPointToExtract = pointToExtract;
            mFeatures = new[] { feature1, feature2 };
            foreach (UtilityFeature feature in mFeatures)
            {
                mList.Items.Add(string.Format(CultureInfo.CurrentCulture, "{0} ({1})", feature.AttrFeature.FeatureClass.Caption, feature.AttrFeature.FID));
            }
            mList.SelectedIndex = 0;
            mInstruction.Text = Resources.Help_ChooseFeatureForm;
            if (IsDesktop)
            {
                InitializeDesktop();
            }
        }

        private void InitializeDesktop()
        {
            mInstruction.SetBounds(12, 9, 300, 40);
            mList.SetBounds(12, 52, 300, 80);
            mList.DoubleClick += (s, e) => Choose(DialogResult.OK);
            mOk.Text = "OK";
            mOk.SetBounds(156, 140, 75, 23);
            mOk.Click += (s, e) => Choose(DialogResult.OK);
            mCancel.Text = "Cancel";
            mCancel.SetBounds(237, 140, 75, 23);
            mCancel.Click += (s, e) => Choose(DialogResult.Cancel);

            Desktop.ClientSize = new Size(324, 175);
            Desktop.MinimizeBox = false;
            Desktop.MaximizeBox = false;
            Desktop.ShowInTaskbar = false;
            Desktop.StartPosition = WinForms.FormStartPosition.CenterParent;
            Desktop.AcceptButton = mOk;
            Desktop.CancelButton = mCancel;
            Desktop.Controls.AddRange(new WinForms.Control[] { mInstruction, mList, mOk, mCancel });
        }

        /// <summary>The window's caption.</summary>
        [Browsable(false)]
        public string Title
        {
            get { return IsDesktop ? Desktop.Text : Text; }
            set
            {
                if (IsDesktop)
                    Desktop.Text = value;
                else
                    Text = value;
            }
        }

        /// <summary>The point whose lines are offered.</summary>
        [Browsable(false)]
        public UtilityPoint PointToExtract
        {
            get { return mPointToExtract; }
        }

        /// <summary>The line chosen with OK, whose attributes are kept; null before that.</summary>
        [Browsable(false)]
        public UtilityFeature SelectedFeature
        {
            get { return mSelected < 0 ? null : mFeatures[mSelected]; }
        }

        /// <summary>The other line, which is joined into the chosen one; null before OK.</summary>
        [Browsable(false)]
        public UtilityFeature NotSelectedFeature
        {
            get { return mSelected < 0 ? null : mFeatures[1 - mSelected]; }
        }

        /// <summary>OK when the user chose a line, Cancel when the form was closed otherwise.</summary>
        [Browsable(false)]
        public DialogResult DialogResult
        {
            get { return mDialogResult; }
        }

        /// <summary>Closes the form with the given result; OK takes the line selected in the list.</summary>
        internal void Choose(DialogResult result)
        {
            mDialogResult = result;
            mSelected = result == DialogResult.OK ? mList.SelectedIndex : -1;
            Close(result);
        }
    }
}
