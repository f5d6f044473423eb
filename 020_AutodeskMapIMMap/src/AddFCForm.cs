using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Map
{
    /// <summary>
    /// Lets the user choose the feature classes the vicinity search looks in (the map options' class
    /// list). It offers the document's point classes, and keeps any class of the current list that is
    /// not one, checked as before. After OK, NewSelection holds the checked classes.
    /// </summary>
    internal class AddFCForm : Form
    {
        private readonly CheckedListBox listClasses = new CheckedListBox();
        private readonly Button btnOK = new Button();
        private readonly Button btnCancel = new Button();
        private readonly List<FeatureClass> classes = new List<FeatureClass>();

        public AddFCForm(Autodesk.Map.IM.Forms.Document document, IList<FeatureClass> selection)
        {
            var chosen = new HashSet<string>(selection.Select(fc => fc.Name), System.StringComparer.OrdinalIgnoreCase);
            if (document != null && document.Connection != null)
            {
                classes.AddRange(document.Connection.FeatureClasses.Cast<FeatureClass>()
                    .Where(fc => fc.Type == FeatureClassType.Point));
            }
            classes.AddRange(selection.Where(fc => !classes.Any(c => string.Equals(c.Name, fc.Name, System.StringComparison.OrdinalIgnoreCase))));
            classes.Sort((a, b) => string.Compare(a.Caption, b.Caption, System.StringComparison.CurrentCultureIgnoreCase));

            foreach (FeatureClass fc in classes)
            {
                listClasses.Items.Add(fc.Caption + " (" + fc.Name + ")", chosen.Contains(fc.Name));
            }

            Text = Properties.Resources.MapOptions_Text;
            listClasses.CheckOnClick = true;
            listClasses.SetBounds(12, 12, 300, 200);
            listClasses.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.SetBounds(156, 220, 75, 23);
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(237, 220, 75, 23);
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            ClientSize = new Size(324, 255);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { listClasses, btnOK, btnCancel });
        }

        /// <summary>
        /// The checked classes, in the order of the list.
        /// </summary>
        public List<FeatureClass> NewSelection
        {
            get { return listClasses.CheckedIndices.Cast<int>().Select(i => classes[i]).ToList(); }
        }
    }
}
