using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings
{
    /// <summary>
    /// Options of the dialog that selects entities from the Vault: which entity classes its action
    /// button acts on, and how the dialog starts.
    /// </summary>
    public class SelectEntitySettings
    {
        /// <summary>
        /// When the action button may be pressed.
        /// </summary>
        public enum ActionButtonEnablementRules
        {
            /// <summary>Only for an entity that exists in the Vault.</summary>
            MustExist
        }

        /// <summary>
        /// A filter the dialog offers; the results name the one in use.
        /// </summary>
        public class EntityFilter
        {
        }

        /// <summary>
        /// An action button of the dialog; the results name the one pressed.
        /// </summary>
        public class ActionButtonOption
        {
        }

        public SelectEntitySettings()
        {
            ActionableEntityClassIds = new List<string>();
            OptionsWindow = new WindowSettings();
        }

        public List<string> ActionableEntityClassIds { get; private set; }

        public ActionButtonEnablementRules ActionButtonEnablementRule { get; set; }

        public bool ActionButtonNavigatesContainers { get; set; }

        public bool ClearTextBoxOnNonActionableEntity { get; set; }

        public string DialogCaption { get; set; }

        public bool MultipleSelect { get; set; }

        public string HelpContext { get; set; }

        public string PersistenceKey { get; set; }

        public bool ShowRevisions { get; set; }

        public Folder InitialBrowseLocation { get; set; }

        public WindowSettings OptionsWindow { get; private set; }
    }
}
