using System.Drawing;
using System.IO;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Models;
using DevExpress.XtraEditors.Controls;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign
{
    /// <summary>
    /// The row and cell styles and the edit checks of the copy-design definition views (written
    /// from the folder view, their caller).
    /// </summary>
    internal static partial class CopyDesignPropertyUtils
    {
        /// <summary>The Action column of definition rows.</summary>
        internal static PropertyDefinition ActionPropDef
        {
            get { return DefinitionCustomPropDefs.First(p => p.SystemName == "CopyDesign:Action"); }
        }

        /// <summary>The row of a removed reference is greyed.</summary>
        internal static void SetRowStyle(CopyDesignReference reference, Style style)
        {
            if (reference.Status == CopyDesignReference.StatusEnum.Remove)
            {
                style.ForeColor = SystemColors.GrayText;
            }
        }

        /// <summary>An entity that the user added to the copy is shown in italics.</summary>
        internal static void ConfigureRowStyle(CopyDesignModel model, Style style, IEntity entity)
        {
            IEntity source = entity is DefinitionEntity ? ((DefinitionEntity)entity).Definition.Entity : entity;
            if (model != null && source != null && model.IsAddedEntity(source))
            {
                Font font = style.Font ?? style.Original_Font;
                if (font != null)
                {
                    style.Font = new Font(font, font.Style | FontStyle.Italic);
                }
            }
        }

        /// <summary>The Action cell is coloured by the reference's action: copy, replace or remove.</summary>
        internal static void SetCellColor(CopyDesignReference reference, Style style)
        {
            switch (reference.Status)
            {
                case CopyDesignReference.StatusEnum.Copy:
                    style.BackColor = Color.FromArgb(0xD8, 0xF0, 0xD8);
                    break;
                case CopyDesignReference.StatusEnum.Replace:
                    style.BackColor = Color.FromArgb(0xD8, 0xE4, 0xF8);
                    break;
                case CopyDesignReference.StatusEnum.Remove:
                    style.BackColor = Color.FromArgb(0xF8, 0xD8, 0xD8);
                    break;
            }
        }

        /// <summary>
        /// A new name must be a file name (not blank, no character a file name can't hold); a
        /// destination path must be a vault path ("$" or under "$/") without such characters. An
        /// invalid value is put back to the last valid one and the edit fails with the error text;
        /// a valid one becomes the last valid one.
        /// </summary>
        internal static bool ValidatePropertyEdit(ref object editValue, PropertyDefinition propDef, ref string lastValidName,
            ref string lastValidDestinationFolder, BaseContainerValidateEditorEventArgs e)
        {
            string value = editValue == null ? null : editValue.ToString().Trim();
            if (propDef.SystemName == "Name")
            {
                if (string.IsNullOrEmpty(value) || value.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                {
                    e.ErrorText = Resource.CopyDesignInvalidCharacterErrorInInputName;
                    editValue = lastValidName;
                    return false;
                }
                lastValidName = value;
                editValue = value;
            }
            else if (propDef.SystemName == "CopyDesign:DestinationPath")
            {
                bool vaultPath = value == "$" || value != null && value.StartsWith("$/");
                if (!vaultPath || value.Split('/').Skip(1).Any(name => name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0))
                {
                    e.ErrorText = Resource.CopyDesignFolderIllegalChars;
                    editValue = lastValidDestinationFolder;
                    return false;
                }
                lastValidDestinationFolder = value;
                editValue = value;
            }
            return true;
        }

        /// <summary>
        /// Selects what an edit of the property replaces. The stand-in's text editor has no text
        /// selection, so its whole text is edited.
        /// </summary>
        internal static void SetPropertySelection(PropertyDefinition propDef, DevExpress.XtraEditors.TextEdit edit)
        {
        }
    }
}
