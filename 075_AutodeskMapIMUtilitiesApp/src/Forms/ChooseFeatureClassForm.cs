using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using DialogResult = System.Windows.Forms.DialogResult;
using WinForms = System.Windows.Forms;

namespace Autodesk.Map.IM.Utilities.App.Forms
{
    /// <summary>
    /// Asks the user for one of the given feature classes (listed by caption). The caller sets
    /// Title, Instruction and HelpContext, keeps its own data in Tag, and after the form is closed
    /// (modal through Desktop.ShowDialog, or modeless through Show and the Closed event) reads
    /// DialogResult and SelectedFeatureClass.
    /// </summary>
    public class ChooseFeatureClassForm : DocumentForm
    {
        private readonly WinForms.Label mInstruction = new WinForms.Label();
        private readonly WinForms.ListBox mList = new WinForms.ListBox();
        private readonly WinForms.Button mOk = new WinForms.Button();
        private readonly WinForms.Button mCancel = new WinForms.Button();
        private readonly List<FeatureClass> mFeatureClasses;
        private DialogResult mDialogResult = DialogResult.Cancel;
        private FeatureClass mSelected;

        public ChooseFeatureClassForm(Document document, IEnumerable<FeatureClass> featureClasses) : base(document)
        {
            mFeatureClasses = new List<FeatureClass>(featureClasses ?? new FeatureClass[0]);
            foreach (FeatureClass fc in mFeatureClasses)
            {
                mList.Items.Add(fc.Caption);
            }
            if (mList.Items.Count > 0)
            {
                mList.SelectedIndex = 0;
            }
            if (IsDesktop)
            {
                InitializeDesktop();
            }
        }

        private void InitializeDesktop()
        {
            mInstruction.SetBounds(12, 9, 300, 40);
            mList.SetBounds(12, 52, 300, 160);
            mList.Anchor = WinForms.AnchorStyles.Top | WinForms.AnchorStyles.Bottom | WinForms.AnchorStyles.Left | WinForms.AnchorStyles.Right;
            mList.DoubleClick += (s, e) => Choose(DialogResult.OK);
            mOk.Text = "OK";
            mOk.SetBounds(156, 220, 75, 23);
            mOk.Anchor = WinForms.AnchorStyles.Bottom | WinForms.AnchorStyles.Right;
            mOk.Click += (s, e) => Choose(DialogResult.OK);
            mCancel.Text = "Cancel";
            mCancel.SetBounds(237, 220, 75, 23);
            mCancel.Anchor = WinForms.AnchorStyles.Bottom | WinForms.AnchorStyles.Right;
            mCancel.Click += (s, e) => Choose(DialogResult.Cancel);

            Desktop.ClientSize = new Size(324, 255);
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

        /// <summary>What the user is asked, shown above the list.</summary>
        [Browsable(false)]
        public string Instruction
        {
            get { return mInstruction.Text; }
            set { mInstruction.Text = value; }
        }

        /// <summary>The class selected when the form opens; one not in the list is ignored.</summary>
        [Browsable(false)]
        public FeatureClass DefaultFeatureClass
        {
            get { return SelectedIndexClass(); }
            set
            {
                int index = mFeatureClasses.IndexOf(value);
                if (index >= 0)
                    mList.SelectedIndex = index;
            }
        }

        /// <summary>The class chosen with OK; null before that or when none was selected.</summary>
        [Browsable(false)]
        public FeatureClass SelectedFeatureClass
        {
            get { return mSelected; }
        }

        /// <summary>OK when the user chose a class, Cancel when the form was closed otherwise.</summary>
        [Browsable(false)]
        public DialogResult DialogResult
        {
            get { return mDialogResult; }
        }

        /// <summary>Closes the form with the given result; OK takes the class selected in the list.</summary>
        internal void Choose(DialogResult result)
        {
            mDialogResult = result;
            mSelected = result == DialogResult.OK ? SelectedIndexClass() : null;
            Close(result);
        }

        private FeatureClass SelectedIndexClass()
        {
            int index = mList.SelectedIndex;
            return index >= 0 && index < mFeatureClasses.Count ? mFeatureClasses[index] : null;
        }
    }
}
