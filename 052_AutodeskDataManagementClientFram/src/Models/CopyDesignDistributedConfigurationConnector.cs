/*
 * Defines the Copy Design group of distributed settings: five boolean copy options and a
 * prefix/postfix numbering pair. Each setting is read from the local application preferences and
 * shown for display under one group. The base class reads the values, keeps the defaults, and
 * handles resetting and applying them locally. This class only sets the group identity, the
 * entries and their defaults, and a sync prompt that all instances share.
 */
using System.Collections.Generic;

using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using static Autodesk.DataManagement.Client.Framework.Forms.Library;
using PromptStyle = Autodesk.DataManagement.Client.Framework.Forms.Currency.PromptStyle;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Models
{
    public class CopyDesignDistributedConfigurationConnector: DistributedConfigurationConnectorBase
    {
        /// <summary>
        /// Category names passed to the application preferences, so they decide where each entry is
        /// read and written locally.
        /// </summary>
        private const string COPY_DESIGN_CATEGORY = "CopyDesignCopyDesignSettings";
        private const string NUMBERING_CATEGORY = "NoneNumberingScheme";

        public override PromptDefinition SyncPrompt => m_copyDesignClientConfigurationPrompt;

        #region CopyDesignClientConfigurationPrompt

        /// <summary>
        /// Static, so every instance shares one prompt; the static constructor registers it with
        /// the prompt service once, before the type is first used.
        /// </summary>
        static PromptDefinition m_copyDesignClientConfigurationPrompt = new PromptDefinition ("CopyDesignClientConfigurationPrompt", Resource.CopyDesignDistributedConfigsPromptMsg, Resource.CopyDesignDistributedConfigsPromptCommand,
            PromptStyle.SimpleNoPicture, PromptAnswer.AcceptSimple, Resource.CopyDesignDistributedConfigsPromptTitle, PromptAnswer.NoTyped, PromptInstruction.CopyDesignDistributedConfigsPromptInstruction);

        static CopyDesignDistributedConfigurationConnector()
        {
            PromptService.RegisterPrompt(m_copyDesignClientConfigurationPrompt, false);
        }

        public static void RegisterCopyDesignClientConfigurationPrompt()
        {
        }
        #endregion
        public CopyDesignDistributedConfigurationConnector()
        {
            Init();
        }

        private void Init()
        {
            // The group id, group object, display name and display list must all be set before the
            // first AddDistributedConfiguration call. That call writes into m_group and
            // m_displayDataList and stamps each row with m_groupId and m_GroupDisplayName.
            m_groupId = "CopyDesign";
            m_group = new DistributedConfigurationGroup(m_groupId, "DistributedSetting.CopyDesign");
            m_GroupDisplayName = Resource.CopyDesignPreferencesProviderDisplayName;
            m_displayDataList = new List<Currency.DistributedConfigurationDataToDisplayBase>();
            // The boolean defaults also make each item's Type bool, which is later used to parse
            // its stored string back.
            AddDistributedConfiguration(COPY_DESIGN_CATEGORY, "AlwaysReuseLibraries", Resource.DCReuseLibraryFiles, false, "AlwaysReuseLibraryFiles");
            AddDistributedConfiguration(COPY_DESIGN_CATEGORY, "AutomaticallyCopyParentsOption", Resource.DCAutomaticallyCopyParents, true, "AutomaticallyCopyParents");
            AddDistributedConfiguration(COPY_DESIGN_CATEGORY, "LinkDrawingsAndModelOption", Resource.DCLinkDrawings, true, "LinkDrawingAndModel");
            AddDistributedConfiguration(COPY_DESIGN_CATEGORY, "RemoveAllAttchmentsEnabled", Resource.DCRemoveAttachments, false, "RemoveAllAttachments");
            AddDistributedConfiguration(COPY_DESIGN_CATEGORY, "RemoveBomObjectEnabled", Resource.DCRemoveBOM, false, "RemoveBomObject");

            // Numbering scheme category
            AddDistributedConfiguration(NUMBERING_CATEGORY, "DefaultPrefix", Resource.PrefixMenuText,  Resource.CopyDesignDefaultPrefix, "DefaultPrefix");
            // An empty-string default gives the postfix a string type, like the prefix.
            AddDistributedConfiguration(NUMBERING_CATEGORY, "DefaultPostfix", Resource.PostfixMenuText, string.Empty, "DefaultPostfix");
        }
    }
}
