using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls
{
    // The link menu's close handler, which InitializeComponent wires and no part held, written as
    // the child and parent menus close theirs.
    internal partial class RelationshipGatheringSettingsControl
    {
        /// <summary>
        /// Writes the checked link types back only when the user changed the list during this
        /// pop-up: links are gathered when any type is checked, and only of the checked types.
        /// </summary>
        private void popupControlContainerLinks_CloseUp(object sender, EventArgs e)
        {
            if (!m_linkOptionDirty)
            {
                return;
            }

            LinkGatheringSettings linkSettings = this.m_settingsPersist.IncludeLinksSettings;
            List<string> checkedTypes = linksCheckedListBoxControl.CheckedItems.Cast<EntityClass>().Select(ec => ec.Id).ToList();
            linkSettings.IncludeLinks = checkedTypes.Count > 0;
            linkSettings.LinkTypesToInclude = checkedTypes;

            OnLinkOptionsChanged(true);
            setIncludeLinksToolTips();
        }
    }
}
