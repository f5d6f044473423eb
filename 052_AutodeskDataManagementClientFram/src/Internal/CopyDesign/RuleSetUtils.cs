using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign
{
    /// <summary>
    /// Helpers of the copy-design rule sets.
    /// </summary>
    internal static partial class RuleSetUtils
    {
        /// <summary>
        /// The behaviors a rule starts from: every property a rule can act on (the copyable ones,
        /// then the mappable system ones) keeps its value in the copy.
        /// </summary>
        internal static List<PropertyBehavior> CreateDefaultPropertyBehaviorFromDictionary(PropertyDefinitionDictionary propDefs)
        {
            return propDefs.Values.Where(CopyDesignPropertyUtils.ValidCopyableProperty)
                .Concat(CopyDesignPropertyUtils.MappableSystemPropertyPropDefs(propDefs))
                .Select(p => new PropertyBehavior(p, PropertyBehavior.ActionEnum.Copy, PropertyBehavior.PropertyValue.None))
                .ToList();
        }

        /// <summary>
        /// The proposed name, or, where one of the existing names already holds it, the first of
        /// "name (2)", "name (3)", ... that none holds.
        /// </summary>
        internal static string GetInitialName(string initialName, IEnumerable<string> existingNames, bool ignoreCase)
        {
            StringComparer comparer = ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;
            var names = new HashSet<string>(existingNames ?? Enumerable.Empty<string>(), comparer);
            string name = initialName;
            for (int i = 2; names.Contains(name); i++)
            {
                name = string.Format("{0} ({1})", initialName, i);
            }
            return name;
        }

        /// <summary>
        /// Asks the user for a name under the given title, starting from the initial one. OK is
        /// taken only for a name that is not empty, has no character a file name can't hold and
        /// that none of the existing names holds, except the original name that is being edited;
        /// otherwise the error is shown and the prompt stays. False when the user cancels.
        /// </summary>
        internal static bool GetNameInput(string title, string initialName, string originalName, IEnumerable<string> existingNames,
            out string inputName, bool ignoreCase, int maxLength)
        {
            StringComparer comparer = ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal;
            var names = new HashSet<string>(existingNames ?? Enumerable.Empty<string>(), comparer);
            using (var form = new NameInputForm(title, initialName, maxLength))
            {
                form.Validate = name =>
                {
                    if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                    {
                        Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(Resource.CopyDesignInvalidCharacterErrorInInputName, Resource.CopyDesignInvalidCharacterInputNameTitle);
                        return false;
                    }
                    if (names.Contains(name) && (originalName == null || !comparer.Equals(name, originalName)))
                    {
                        Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(Resource.CopyDesignDuplicateInputNameError, Resource.CopyDesignDuplicateInputNameTitle);
                        return false;
                    }
                    return true;
                };
                bool ok = form.ShowDialog() == DialogResult.OK;
                inputName = ok ? form.InputName : null;
                return ok;
            }
        }

        /// <summary>The name prompt: a text box of at most the given length, OK and Cancel.</summary>
        internal sealed class NameInputForm : DevExpress.XtraEditors.XtraForm
        {
            private readonly TextBox m_nameTextBox;

            public NameInputForm(string title, string initialName, int maxLength)
            {
                Text = title;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                MinimizeBox = false;
                MaximizeBox = false;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.CenterParent;
                ClientSize = new System.Drawing.Size(320, 70);
                m_nameTextBox = new TextBox { Name = "m_nameTextBox", MaxLength = maxLength, Text = initialName ?? string.Empty, Dock = DockStyle.Top };
                var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true };
                var cancel = new Button { Name = "m_cancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel };
                var ok = new Button { Name = "m_okButton", Text = "OK" };
                ok.Click += (s, e) =>
                {
                    if (Validate == null || Validate(InputName))
                    {
                        DialogResult = DialogResult.OK;
                    }
                };
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                Controls.Add(m_nameTextBox);
                Controls.Add(buttons);
                AcceptButton = ok;
                CancelButton = cancel;
            }

            public new Func<string, bool> Validate { get; set; }

            public string InputName
            {
                get { return m_nameTextBox.Text.Trim(); }
            }

            /// <summary>The text as typed, spaces kept (a prefix may end in one).</summary>
            public string InputText
            {
                get { return m_nameTextBox.Text; }
            }
        }
    }
}
