using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs;
using Xunit;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Tests
{
    /// <summary>The copy-design dialog's None naming scheme: prefix, base name and postfix, the prefix and postfix kept in the preferences.</summary>
    public class CopyDesignNoneNamingSchemeTests
    {
        [Fact]
        public void PrefixAndPostfix_AreKeptForTheNextDialog()
        {
            var files = new EntityClass("FILE", "FILE", "File", true, true, true, true, true, true, true, true, true, true);
            var scheme = new CopyDesignDialog.NoneNumberingScheme(files);
            try
            {
                scheme.DefaultPrefix = "New-";
                scheme.DefaultPostfix = "-2";

                var next = new CopyDesignDialog.NoneNumberingScheme(files);
                var defaults = next.GetFieldDefaultValues();
                // the base name is the copied file's own name, between the kept prefix and postfix
                Assert.Equal(new[] { "New-", "|BaseName|", "-2" }, next.Fields.Select(f => defaults[f]).ToArray());
                Assert.Equal(-1L, next.ID);
            }
            finally
            {
                scheme.DefaultPrefix = Resource.CopyDesignDefaultPrefix;
                scheme.DefaultPostfix = string.Empty;
            }
        }
    }
}
