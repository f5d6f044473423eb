/*
 * Supplies two nested helpers for the copy design dialog. ChildOptions holds two flags that choose
 * which kinds of child content go with a copy. NoneNumberingScheme is a numbering scheme built on
 * the client with three free-text fields: prefix, base name and postfix. The default prefix and
 * postfix are read from application preferences under one category, and setting them writes them
 * back there, so they carry over to later instances.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Forms.SkinUtils;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using AF = Autodesk.DataManagement.Client.Framework;
using DMGRCLIENT = Autodesk.DataManagement.Client.Framework.Forms;
namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs
{
    internal partial class CopyDesignDialog : ThemedXtraForm
    {
        /// <summary>
        /// IncludeLibraryContents starts true and IncludeAttachments starts false, so a new
        /// instance reports AreAnyOptionsSet as true. After Clear it reports false until a flag is
        /// set again.
        /// </summary>
        private class ChildOptions
        {
            public bool IncludeLibraryContents { get; set; } = true;
            public bool IncludeAttachments { get; set; }

            public bool AreAnyOptionsSet()
            {
                return IncludeAttachments || IncludeLibraryContents;
            }

            public void Clear()
            {
                IncludeLibraryContents = false;
                IncludeAttachments = false;
            }

            /// <summary>
            /// Overwrites both flags with the values from src. A null src throws a
            /// NullReferenceException.
            /// </summary>
            public void Copy(ChildOptions src)
            {
                IncludeLibraryContents = src.IncludeLibraryContents;
                IncludeAttachments = src.IncludeAttachments;
            }
        }
        internal sealed class NoneNumberingScheme : AF.Vault.Currency.NumberingScheme
        {
            private readonly AF.Vault.Currency.Entities.EntityClass m_entityClass;
            private readonly List<AF.Vault.Currency.ServerNumberingSchemeField> m_fields;
            private readonly Autodesk.Connectivity.WebServices.FreeTxtField m_prefixField;
            private readonly Autodesk.Connectivity.WebServices.FreeTxtField m_baseNameField;
            private readonly Autodesk.Connectivity.WebServices.FreeTxtField m_postfixField;

            public const string NoneNumberingSchemeCategory = @"NoneNumberingScheme";
            public const string DefaultPrefixProp = @"DefaultPrefix";
            public const string DefaultPostfixProp = @"DefaultPostfix";

            /// <summary>
            /// Builds the fields in the order prefix, base name, postfix, and that order is kept in
            /// the Fields list. The base name needs at least one character and the other two may be
            /// empty. All three allow at most 255 characters.
            /// </summary>
            public NoneNumberingScheme(AF.Vault.Currency.Entities.EntityClass entityClass)
            {
                m_entityClass = entityClass;

                m_prefixField = createFreeTextField(Resource.PrefixMenuText);
                // If no prefix preference is stored, the resource default prefix is used, while
                // the postfix falls back to an empty string.
                m_prefixField.DfltVal = DMGRCLIENT.Library.ApplicationPreferences.Get(NoneNumberingSchemeCategory, DefaultPrefixProp, Resource.CopyDesignDefaultPrefix);

                m_baseNameField = createFreeTextField(Resource.BaseNameMenuText, 1);
                // The base name default is the copy-design base-name macro rather than a literal
                // name.
                m_baseNameField.DfltVal = CopyDesignEntityDefinition.DefinitionCopyInfo.NumberingSchemeMacro_BaseName;

                m_postfixField = createFreeTextField(Resource.PostfixMenuText);
                m_postfixField.DfltVal = DMGRCLIENT.Library.ApplicationPreferences.Get(NoneNumberingSchemeCategory, DefaultPostfixProp, string.Empty);

                // Each raw field is wrapped once here, and Fields returns these same wrappers on
                // every call.
                m_fields = new Autodesk.Connectivity.WebServices.NumSchmField[] { m_prefixField, m_baseNameField, m_postfixField }
                    .Select(AF.Vault.Currency.ServerNumberingSchemeField.CreateServerNumberingSchemeField).ToList();
            }

            public string DefaultPrefix
            {
                get => m_prefixField.DfltVal;

                // Sets the default on the field and persists it, so ReloadDefaultValues and any
                // NoneNumberingScheme created later read the same value.
                set
                {
                    m_prefixField.DfltVal = value;
                    DMGRCLIENT.Library.ApplicationPreferences.Set(NoneNumberingSchemeCategory, DefaultPrefixProp, value);
                }
            }

            public string DefaultPostfix
            {
                get => m_postfixField.DfltVal;

                set
                {
                    m_postfixField.DfltVal = value;
                    DMGRCLIENT.Library.ApplicationPreferences.Set(NoneNumberingSchemeCategory, DefaultPostfixProp, value);
                }
            }

            #region Overrides of NumberingScheme

            public override IEnumerable<AF.Vault.Currency.NumberingSchemeField> Fields => m_fields;

            public override AF.Vault.Currency.Entities.EntityClass EntityClass => m_entityClass;

            public override long ID => -1L;

            public override string Name => Resource.CopyDesignNoneNamingScheme;

            public override bool IsActive => true;

            #endregion

            /// <summary>
            /// Reads the prefix and postfix defaults again with the same fallbacks as the
            /// constructor, picking up changes made elsewhere. The base name default is left
            /// unchanged.
            /// </summary>
            public void ReloadDefaultValues()
            {
                m_prefixField.DfltVal = DMGRCLIENT.Library.ApplicationPreferences.Get(NoneNumberingSchemeCategory, DefaultPrefixProp, Resource.CopyDesignDefaultPrefix);
                m_postfixField.DfltVal = DMGRCLIENT.Library.ApplicationPreferences.Get(NoneNumberingSchemeCategory, DefaultPostfixProp, string.Empty);
            }

            /// <summary>
            /// Both the default and the current free-text value start empty. Callers then assign
            /// DfltVal themselves.
            /// </summary>
            private Autodesk.Connectivity.WebServices.FreeTxtField createFreeTextField(string fieldName, int minLen = 0, int maxLen = 255)
            {
                return new Autodesk.Connectivity.WebServices.FreeTxtField
                {
                    Name = fieldName,
                    FieldTyp = Connectivity.WebServices.FieldType.FreeText,
                    DfltVal = string.Empty,
                    FreeTxtVal = string.Empty,
                    MinLen = minLen,
                    MaxLen = maxLen,
                };
            }
        }
    }
}
