using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal;
using FindAndReplaceSettings = Autodesk.DataManagement.Client.Framework.Forms.Settings.FindAndReplaceSettings;
using MenuItem = Autodesk.DataManagement.Client.Framework.Forms.Currency.MenuItem;
using NoneNumberingScheme = Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs.CopyDesignDialog.NoneNumberingScheme;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign
{
    /// <summary>
    /// The naming view's items (in no part; written from their caller, the naming view): find
    /// and replace, set a scheme field's value, the None scheme's default prefix and suffix,
    /// change scheme and go to the references.
    /// </summary>
    internal partial class CopyDesignContextMenus
    {
        /// <summary>The window that asks for the values (the view's top-level control).</summary>
        private Control m_owner;

        /// <summary>The definitions the view shows: what a click in white space acts on.</summary>
        private List<CopyDesignEntityDefinition> m_content;

        /// <summary>
        /// Opens the find-and-replace window on the view. The window belongs to the dialog's main
        /// part, which no part holds, so the item is shown but stays disabled.
        /// </summary>
        public MenuItem CreateFindAndReplaceMenuItem(FindAndReplaceSettings.SearchTypes searchType)
        {
            var item = new MenuItem(Resource.FindAndReplaceMenuText, VaultFormsImages.GetImage(VaultFormsImages.ImageIds16.FindAndReplace),
                (menuItem, state) =>
                {
                    state.IsVisible = true;
                    state.IsEnabled = false;
                });
            item.ID = ADPConstants.FindAndReplaceDlgCommand;
            item.Tag = searchType;
            return item;
        }

        /// <summary>
        /// One sub-item per editable field of the scheme: it asks for a value and gives it to the
        /// field of each selected copy in that scheme (in white space, of each copy shown), so
        /// their new names follow.
        /// </summary>
        public MenuItem CreateNamingSchemeSetValuesMenuItem(NumberingScheme scheme)
        {
            List<CopyDesignEntityDefinition> targets = (m_definitions.Count > 0 ? m_definitions : m_content ?? new List<CopyDesignEntityDefinition>())
                .Where(d => d.CopyInfo != null && d.CopyInfo.NumberingScheme.Equals(scheme)).ToList();

            var setValues = new MenuItem(Resource.SetValuesMenuText, (menuItem, state) =>
            {
                state.IsVisible = true;
                state.IsEnabled = targets.Count > 0;
            });
            setValues.ID = ADPConstants.SetValuesCommand;
            foreach (NumberingSchemeField field in scheme.Fields.Where(f => f.IsEditable))
            {
                NumberingSchemeField theField = field;
                var fieldItem = new MenuItem(field.Name,
                    (menuItem, state) =>
                    {
                        state.IsVisible = true;
                        state.IsEnabled = targets.Count > 0;
                    },
                    (menuItem, state) => run(() =>
                    {
                        string current;
                        if (!targets[0].CopyInfo.NumberingSchemeFieldValues.TryGetValue(theField, out current))
                        {
                            current = theField.DefaultValue;
                        }
                        string value;
                        if (askFieldValue(theField, current, out value))
                        {
                            m_model.SetCopiedDefinitionsNumberingSchemeFieldValue(targets, theField, value);
                        }
                    }));
                // the None scheme's prefix, base name and suffix have their own command ids
                fieldItem.ID = scheme is NoneNumberingScheme
                    ? new[] { ADPConstants.PrefixCommand, ADPConstants.BaseNameCommand, ADPConstants.PostfixCommand }[scheme.Fields.ToList().IndexOf(field)]
                    : ADPConstants.SetValuesCommand + "." + field.Name;
                setValues.SubMenuItems.Add(fieldItem);
            }
            return setValues;
        }

        /// <summary>
        /// Asks for the None scheme's default prefix, then its default suffix; the values are kept
        /// for the copies named from then on.
        /// </summary>
        public MenuItem CreateNoneNamingSchemeDefaultsMenuItem(NoneNumberingScheme scheme)
        {
            NumberingSchemeField[] fields = scheme.Fields.ToArray();
            var item = new MenuItem(Resource.CopyDesignNoneNamingSchemeDefaultsMenuItem, null,
                (menuItem, state) => run(() =>
                {
                    string prefix;
                    string postfix;
                    if (askFieldValue(fields[0], scheme.DefaultPrefix, out prefix) &&
                        askFieldValue(fields[2], scheme.DefaultPostfix, out postfix))
                    {
                        scheme.DefaultPrefix = prefix;
                        scheme.DefaultPostfix = postfix;
                    }
                }));
            item.ID = ADPConstants.SetDefaultPrePostfixCommand;
            return item;
        }

        /// <summary>
        /// One sub-item per scheme: it moves the selected copies to that scheme. The scheme that
        /// all of them use already is checked and disabled.
        /// </summary>
        public MenuItem CreateChangeSchemeMenuItem(IEnumerable<NumberingScheme> schemes)
        {
            List<CopyDesignEntityDefinition> copies = m_definitions.Where(d => d.CopyInfo != null).ToList();
            var changeScheme = new MenuItem(Resource.ChangeSchemeMenuText, (menuItem, state) =>
            {
                state.IsVisible = true;
                state.IsEnabled = copies.Count > 0;
            });
            changeScheme.ID = ADPConstants.ChangeSchemeCommand;
            foreach (NumberingScheme scheme in schemes.ToList())
            {
                NumberingScheme theScheme = scheme;
                var schemeItem = new MenuItem(scheme.Name, scheme,
                    (menuItem, state) =>
                    {
                        bool current = copies.Count > 0 && copies.All(d => d.CopyInfo.NumberingScheme.Equals(theScheme));
                        state.IsVisible = true;
                        state.IsChecked = current;
                        state.IsEnabled = copies.Count > 0 && !current;
                    },
                    (menuItem, state) => run(() => m_model.SetCopiedDefinitionsNumberingScheme(copies, theScheme)));
                schemeItem.ID = ADPConstants.ChangeSchemeCommand + "." + scheme.ID;
                changeScheme.SubMenuItems.Add(schemeItem);
            }
            return changeScheme;
        }

        /// <summary>
        /// Selects, in the dialog's shared selection, the references that use the selected
        /// definitions.
        /// </summary>
        public MenuItem CreateGoToMenuItem(Autodesk.DataManagement.Client.Framework.Forms.Currency.ObservableProperty<IEnumerable<ReferenceEntity>> selectedReferences)
        {
            var item = new MenuItem(Resource.CopyDesignGoToMenuItemText,
                (menuItem, state) =>
                {
                    state.IsVisible = true;
                    state.IsEnabled = selectedReferences != null && m_definitions.Count > 0;
                },
                (menuItem, state) => run(() =>
                {
                    List<ReferenceEntity> references = m_definitions
                        .SelectMany(d => m_model.GetReferencesWithChildDefinition(d))
                        .Distinct().Select(r => new ReferenceEntity(r)).ToList();
                    selectedReferences.SetValue(this, references);
                }));
            item.ID = ADPConstants.GoToCommand;
            return item;
        }

        /// <summary>
        /// Asks for a field's value under the field's name; OK is taken only for a value that the
        /// field accepts, otherwise its error is shown and the prompt stays. False when the user
        /// cancels.
        /// </summary>
        private bool askFieldValue(NumberingSchemeField field, string initialValue, out string value)
        {
            using (var form = new RuleSetUtils.NameInputForm(field.Name, initialValue, 255))
            {
                form.Validate = trimmed =>
                {
                    string error;
                    if (!field.IsValidValue(form.InputText, out error))
                    {
                        Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(error, field.Name);
                        return false;
                    }
                    return true;
                };
                bool ok = form.ShowDialog(m_owner) == DialogResult.OK;
                value = ok ? form.InputText : null;
                return ok;
            }
        }

        /// <summary>Runs an item's action; an error of the model is shown.</summary>
        private static void run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(ex);
            }
        }
    }
}
