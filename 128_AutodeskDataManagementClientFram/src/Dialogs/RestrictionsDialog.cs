/*
 * Builds the whole restrictions window in the constructor from one settings object. The only thing
 * written back is the override check box state, copied into settings.OverrideEnabled on every
 * change. Each button carries a DialogResult, which is how the caller reads the answer.
 * Description, List, Override and Buttons expose the built controls.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Forms.Settings;

namespace Autodesk.DataManagement.Client.Framework.Forms.Dialogs
{
    /// <summary>
    /// The dialog of Library.ShowRestrictions: the description (naming the object when all
    /// restrictions are on one), the restrictions in a list, the continuation question with
    /// Yes/No(/Cancel) buttons or a Close button, and the override check box where allowed.
    /// </summary>
    internal class RestrictionsDialog : Form
    {
        readonly ShowRestrictionsSettings m_settings;

        public RestrictionsDialog(ShowRestrictionsSettings settings)
        {
            m_settings = settings;
            Text = settings.Caption ?? string.Empty;
            Width = 560;
            Height = 380;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;

            Description = new Label { Dock = DockStyle.Top, Height = 40, AutoSize = false };
            // The chosen description is a format string. Its {0} gets the single object's name, or
            // the number of restrictions; for example, "{0} objects are restricted" with three
            // restrictions reads "3 objects are restricted". A null description leaves the label
            // empty.
            string description = settings.SingleRestrictedObject
                ? settings.SingleObjectDescription
                : settings.MultipleObjectDescription;
            Description.Text = description == null ? string.Empty : string.Format(description,
                settings.SingleRestrictedObject ? settings.SingleRestrictedObjectName : settings.Restrictions.Count().ToString());

            List = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
            List.Columns.Add(settings.RestrictedObjectNameColumnCaption ?? string.Empty, 160);
            List.Columns.Add(settings.RestrictionColumnCaption ?? string.Empty, 220);
            // The Reason column and its cells are added under the same condition, so each row has
            // as many sub-items as there are columns.
            if (settings.ShowDetailsArea)
            {
                List.Columns.Add(settings.ReasonColumnCaption ?? string.Empty, 160);
            }
            foreach (var restriction in settings.Restrictions)
            {
                var item = new ListViewItem(restriction.RestrictedObjectName);
                item.SubItems.Add(restriction.RestrictionText);
                if (settings.ShowDetailsArea)
                {
                    item.SubItems.Add(restriction.RestrictionReason ?? string.Empty);
                }
                List.Items.Add(item);
            }

            // With right-to-left flow, the first control added sits at the right edge: Cancel,
            // then No, then Yes, then the question, then the check box further left.
            var bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 64, FlowDirection = FlowDirection.RightToLeft };
            switch (settings.Buttons)
            {
                case ShowRestrictionsSettings.ButtonConfiguration.YesNoCancel:
                    bottom.Controls.Add(button(Resource.CancelButtonText, DialogResult.Cancel));
                    // YesNoCancel adds its Cancel button, then falls through to add No and Yes.
                    goto case ShowRestrictionsSettings.ButtonConfiguration.YesNo;
                case ShowRestrictionsSettings.ButtonConfiguration.YesNo:
                    bottom.Controls.Add(button(Resource.NoButtonText, DialogResult.No));
                    bottom.Controls.Add(button(Resource.YesButtonText, DialogResult.Yes));
                    break;
                // Any other configuration, Close included, gets a single Close button that returns
                // Cancel.
                default:
                    bottom.Controls.Add(button(Resource.restrictionsClose, DialogResult.Cancel));
                    break;
            }
            if (!string.IsNullOrEmpty(settings.ContinuationQuestion))
            {
                bottom.Controls.Add(new Label { Text = settings.ContinuationQuestion, AutoSize = true });
            }
            if (settings.OverrideAllowed)
            {
                Override = new CheckBox { Text = settings.OverrideCheckboxLabel, Checked = settings.OverrideEnabled, AutoSize = true };
                // The value is written back on each change, so settings reflect the box even when
                // the dialog ends with No or Cancel.
                Override.CheckedChanged += (s, e) => m_settings.OverrideEnabled = Override.Checked;
                bottom.Controls.Add(Override);
            }

            // Docked controls are laid out from the last added to the first. The bottom panel and
            // Description therefore claim their edges, the grid label goes under Description, and
            // the list fills what remains.
            Controls.Add(List);
            if (!string.IsNullOrEmpty(settings.GridLabel))
            {
                Controls.Add(new Label { Text = settings.GridLabel, Dock = DockStyle.Top, AutoSize = false, Height = 20 });
            }
            Controls.Add(Description);
            Controls.Add(bottom);
        }

        internal Label Description { get; }

        internal ListView List { get; }

        /// <summary>
        /// Null when OverrideAllowed is false.
        /// </summary>
        internal CheckBox Override { get; }

        /// <summary>
        /// Collects the flow panel's buttons in the order they were added.
        /// </summary>
        internal Button[] Buttons => Controls.OfType<FlowLayoutPanel>().SelectMany(p => p.Controls.OfType<Button>()).ToArray();

        Button button(string text, DialogResult result)
        {
            var b = new Button { Text = text, DialogResult = result };
            // Yes becomes the accept button; in the Close configuration the single Close button is
            // both the accept and the cancel button.
            if (result == DialogResult.Yes || (result == DialogResult.Cancel && m_settings.Buttons == ShowRestrictionsSettings.ButtonConfiguration.Close))
            {
                AcceptButton = b;
            }
            // Because && binds tighter, Cancel always becomes the cancel button, while No does so
            // only if none is set yet. In YesNoCancel the Cancel button is added first and keeps
            // the role; in YesNo, Escape answers No.
            if (result == DialogResult.Cancel || result == DialogResult.No && CancelButton == null)
            {
                CancelButton = b;
            }
            return b;
        }
    }
}
