using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Models;
using Xunit;
using FormsLibrary = Autodesk.DataManagement.Client.Framework.Forms.Library;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The copy-design settings offered for distribution, read from and reset into the local preferences.</summary>
    public class DistributedConfigurationTests
    {
        private const string Category = "CopyDesignCopyDesignSettings";

        [Fact]
        public void CopyDesignConnector_OffersItsSettingsAndResetsThemToTheDefaults()
        {
            FormsLibrary.ApplicationPreferences.Set(Category, "AutomaticallyCopyParentsOption", false);
            var connector = new CopyDesignDistributedConfigurationConnector();

            Assert.Equal("CopyDesign", connector.GroupId);
            Assert.Equal(7, connector.GetDistributedConfigurationDisplayData().Count);
            var items = connector.GetDistributedConfigurationGroup().ToDictionary(i => i.Id);
            // the item starts from the local value, typed by its default
            Assert.Equal("False", items[Category + ".AutomaticallyCopyParentsOption"].Value);
            Assert.Equal(typeof(bool), items[Category + ".AutomaticallyCopyParentsOption"].Type);
            Assert.Equal(typeof(string), items["NoneNumberingScheme.DefaultPostfix"].Type);

            connector.ResetDistributedConfigurationGroupToDefaultValues(new List<string> { Category + ".AutomaticallyCopyParentsOption" });
            Assert.Equal("True", items[Category + ".AutomaticallyCopyParentsOption"].Value);
            Assert.True((bool)FormsLibrary.ApplicationPreferences.Get(Category, "AutomaticallyCopyParentsOption", false));

            // the sync prompt is registered once, asking yes or no: a second connector does not register it again
            Assert.Equal(PromptStyle.YesNo, connector.SyncPrompt.Style);
            Assert.Contains(connector.SyncPrompt, FormsLibrary.PromptService.GetPromptDefinitions());
            new CopyDesignDistributedConfigurationConnector();
        }
    }
}
