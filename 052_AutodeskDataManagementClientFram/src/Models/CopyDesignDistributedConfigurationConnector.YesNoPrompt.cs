/*
 * Defines the copy-design connector: one class-wide yes/no prompt registered with the prompt
 * service, and, for each instance, seven preferences exposed as a distributed configuration group.
 * The static constructor builds and registers the prompt. Each new instance fills the inherited
 * group, default map and display list through the base class's AddDistributedConfiguration.
 */
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using static Autodesk.DataManagement.Client.Framework.Forms.Library;
using Autodesk.DataManagement.Client.Framework.Vault.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using System.Collections.Generic;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Models
{
    public class CopyDesignDistributedConfigurationConnector : DistributedConfigurationConnectorBase
    {
        #region Members
        /// <summary>
        /// Category for the five boolean copy options below; together with each property name it
        /// gives the category and name read from and written to ApplicationPreferences.
        /// </summary>
        private const string COPY_DESIGN_CATEGORY = "CopyDesignCopyDesignSettings";
        private const string NUMBERING_CATEGORY = "NoneNumberingScheme";
        /// <summary>
        /// Shared by every instance and assigned only in the static constructor, so SyncPrompt
        /// returns the same definition for all connectors.
        /// </summary>
        private static PromptDefinition m_copyDesignClientConfigurationPrompt;
        #endregion

        #region  Properties
        public override PromptDefinition SyncPrompt
        {
            get { return m_copyDesignClientConfigurationPrompt; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Runs once, before the first instance is created or any static member is used, so the
        /// prompt is registered a single time.
        /// </summary>
        static CopyDesignDistributedConfigurationConnector()
        {
            // Create the prompt definition.
            m_copyDesignClientConfigurationPrompt = new PromptDefinition(
                 "CopyDesignClientConfigurationPrompt", Resource.CopyDesignDistributedConfigsPromptMsg,
                 Resource.CopyDesignDistributedConfigsPromptCommand, PromptStyle.YesNo, PromptAnswer.Yes,
                 Resource.CopyDesignDistributedConfigsPromptTitle, PromptAnswer.No, PromptInstruction.PromptAlways);

            // register the prompt with the Forms.Library.PromptService
            PromptService.RegisterPrompt(m_copyDesignClientConfigurationPrompt, false);
        }

        /// <summary>
        /// A method to make the static constructor invoke by outside consumers
        /// </summary>
        public static void RegisterCopyDesignClientConfigurationPrompt()
        {
            // This method does nothing, but a static constructor will be called
        }

        public CopyDesignDistributedConfigurationConnector()
        {
            Init();
        }

        private void Init()
        {
            // All four fields must be set before the first AddDistributedConfiguration call,
            // because it reads the group, the group id, the display name and the display list.
            m_groupId = "CopyDesign";
            m_group = new DistributedConfigurationGroup(m_groupId);
            m_GroupDisplayName = Autodesk.DataManagement.Client.Framework.Vault.Forms.Resource.CopyDesignPreferencesProviderDisplayName;
            m_displayDataList = new List<DistributedConfigurationDataToDisplayBase>();

            // The default's runtime type becomes the item's Type, so false makes these boolean
            // items, and resets later parse the stored string back to bool.
            AddDistributedConfiguration(COPY_DESIGN_CATEGORY, "AlwaysReuseLibraries", Resource.DCReuseLibraryFiles, false);
            AddDistributedConfiguration(COPY_DESIGN_CATEGORY, "AutomaticallyCopyParentsOption", Resource.DCAutomaticallyCopyParents, true);
            AddDistributedConfiguration(COPY_DESIGN_CATEGORY, "LinkDrawingsAndModelOption", Resource.DCLinkDrawings, true);
            AddDistributedConfiguration(COPY_DESIGN_CATEGORY, "RemoveAllAttchmentsEnabled", Resource.DCRemoveAttachments, false);
            AddDistributedConfiguration(COPY_DESIGN_CATEGORY, "RemoveBomObjectEnabled", Resource.DCRemoveBOM, false);

            // Two string items. string.Empty as a default still gives a string Type, whereas a
            // null default would fail in GetType.
            AddDistributedConfiguration(NUMBERING_CATEGORY, "DefaultPrefix", Resource.PrefixMenuText, Resource.CopyDesignDefaultPrefix);
            AddDistributedConfiguration(NUMBERING_CATEGORY, "DefaultPostfix", Resource.PostfixMenuText, string.Empty);
        }

        #endregion
    }
}
