using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.iLogic.Common.Configuration;
using Autodesk.iLogic.Core.Automation;
using Autodesk.iLogic.Exec.Security;
using Autodesk.iLogic.Interfaces;
using Inventor;
using iLogic;
using iLogic.RuleStorage;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    /// <summary>
    /// The pieces of the automation API that stand on their own: deleting a document's rules, and
    /// the security options that classify a rule's AddReference.
    /// </summary>
    [Collection("iLogicCentral")]
    public class AutomationApiTests
    {
        private readonly iLogicCentral _central = new iLogicCentral(Host.NewApplication(), new CommonSettingsImplementation(), null);

        /// <summary>
        /// A document of the host whose custom iProperties hold the vault's rule status.
        /// </summary>
        private static Document DocumentWithVaultStatus(List<string> customNames)
        {
            Document inner = Host.NewDocument("/parts/Bracket.ipt", DocumentTypeEnum.kPartDocumentObject);
            PropertySet custom = HostObject.Create<PropertySet>((name, args) =>
            {
                if (name != "GetEnumerator")
                    throw new NotSupportedException(name);
                return customNames.ToList().Select(n => HostObject.Create<Property>((pname, pargs) =>
                    pname == "get_Name" ? n : pname == "Delete" && customNames.Remove(n) ? null : throw new NotSupportedException(pname))).GetEnumerator();
            });
            PropertySets sets = HostObject.Create<PropertySets>((name, args) =>
                name == "get_Item" && (string)args[0] == CadPropertiesInRule.UserDefinedPropertiesGuid ? custom : throw new NotSupportedException(name));
            return HostObject.Create<Document>((name, args) =>
            {
                if (name == "get_PropertySets")
                    return sets;
                var method = new[] { typeof(Document) }.Concat(typeof(Document).GetInterfaces())
                    .Select(t => t.GetMethod(name)).First(m => m != null);
                return method.Invoke(inner, args);
            });
        }

        [Fact]
        public void DeletingAllRulesEmptiesTheDocumentAndItsVaultStatus()
        {
            var customNames = new List<string> { "Designer", "iLogicRuleStatus" };
            Document doc = DocumentWithVaultStatus(customNames);
            DocumentRuleListUtil.AddRuleWithoutRunning(doc, "Size", "d0 = 10 mm\r\n", "", new RuleOptions(), true);
            DocumentRuleListUtil.AddRuleWithoutRunning(doc, "Color", "x = 1\r\n", "", new RuleOptions(), true);

            RuleDeleter.DeleteAllRules(doc, _central, false);

            Assert.False(new DocumentRuleList(doc).HasRules);
            Assert.Equal(new[] { "Designer" }, customNames);
        }

        [Fact]
        public void AddReferenceIsClassifiedByTheTrustedFoldersInHighSecurityOnly()
        {
            string trusted = Path.Combine(Path.GetTempPath(), "trusted-" + Guid.NewGuid().ToString("N"));
            var options = new iLogicSecurityOptionsImplementation(_central);
            Document doc = Host.NewDocument("/parts/Bracket.ipt", DocumentTypeEnum.kPartDocumentObject);
            try
            {
                SecurityModeSite.PolicyMode = null;
                SecurityModeSite.UserMode = iLogicSecurityMode.Normal;
                Assert.Throws<InvalidOperationException>(() => options.ClassifyAddReference(doc, Path.Combine(trusted, "Acme.Tools")));

                SecurityModeSite.PolicyMode = iLogicSecurityMode.HighSecurity;
                TrustedAssemblyPolicyApi.SetTrustedAssemblyFolders(new[] { trusted });
                Assert.True(options.SecurityModeControlledByPolicy);
                Assert.Equal(1, options.TrustedAssemblyFolderCount);

                DllReferenceClassification inFolder = options.ClassifyAddReference(doc, "\"" + Path.Combine(trusted, "Acme.Tools") + "\"");
                Assert.Equal(DllReferenceTrust.TrustedFolder, inFolder.Trust);
                Assert.Equal(Path.Combine(trusted, "Acme.Tools.dll"), inFolder.ResolvedPath);

                string outside = Path.Combine(trusted + "-not", "Acme.dll");
                Assert.Equal(DllReferenceTrust.Untrusted, options.ClassifyAddReference(doc, outside).Trust);
                Assert.Throws<ArgumentException>(() => options.ClassifyAddReference(doc, " "));
            }
            finally
            {
                SecurityModeSite.PolicyMode = null;
                SecurityModeSite.UserMode = iLogicSecurityMode.Normal;
                TrustedAssemblyPolicyApi.SetTrustedAssemblyFolders(new string[0]);
            }
        }
    }
}
