/*
 * Checks the automation API and the security options against host objects built with HostObject.
 * One test activates the add-in on a host whose client operations raise their event before and
 * after. It then runs a rule through the API and sets a parameter through the standard object
 * provider. Another deletes all rules of a document whose custom properties can be enumerated and
 * deleted. The last switches the security modes and trusted folders and classifies AddReference
 * paths, then resets those static settings in a finally block so they don't carry into other
 * tests.
 */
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
        /// <summary>
        /// A central instance of its own, on a bare host application with fresh settings, for the
        /// tests that don't start the add-in.
        /// </summary>
        private readonly iLogicCentral _central = new iLogicCentral(Host.NewApplication(), new CommonSettingsImplementation(), null);

        /// <summary>
        /// A document of the host whose custom iProperties hold the vault's rule status.
        /// </summary>
        private static Document DocumentWithVaultStatus(List<string> customNames)
        {
            // Every member other than PropertySets is forwarded by reflection to this plain part
            // document.
            Document inner = Host.NewDocument("/parts/Bracket.ipt", DocumentTypeEnum.kPartDocumentObject);
            PropertySet custom = HostObject.Create<PropertySet>((name, args) =>
            {
                if (name != "GetEnumerator")
                    throw new NotSupportedException(name);
                // Each enumeration works on a ToList snapshot, so a Delete during it doesn't
                // disturb it. Delete removes the name from the caller's list, which is how the
                // test sees which properties went, and it throws for a name that is already gone.
                return customNames.ToList().Select(n => HostObject.Create<Property>((pname, pargs) =>
                    pname == "get_Name" ? n : pname == "Delete" && customNames.Remove(n) ? null : throw new NotSupportedException(pname))).GetEnumerator();
            });
            PropertySets sets = HostObject.Create<PropertySets>((name, args) =>
                name == "get_Item" && (string)args[0] == CadPropertiesInRule.UserDefinedPropertiesGuid ? custom : throw new NotSupportedException(name));
            return HostObject.Create<Document>((name, args) =>
            {
                if (name == "get_PropertySets")
                    return sets;
                // The method is looked up on Document first and then on its interfaces.
                var method = new[] { typeof(Document) }.Concat(typeof(Document).GetInterfaces())
                    .Select(t => t.GetMethod(name)).First(m => m != null);
                return method.Invoke(inner, args);
            });
        }

        /// <summary>
        /// The desktop host with what the automation API's rule run asks of it: transient name-value
        /// maps, and client operations that raise OnClientOperation before and after.
        /// </summary>
        private static Application HostRunningClientOperations(HostEvents events)
        {
            Application inner = Host.NewDesktopApplication(events);
            // The handlers the add-in attaches to OnClientOperation are combined here.
            // RunClientOperation invokes them with the caller's arguments at the before and then
            // the after timing, and does nothing if none are attached.
            ClientOperationEventsSink_OnClientOperationEventHandler handlers = null;
            ClientOperationEvents operations = HostObject.Create<ClientOperationEvents>((name, args) =>
            {
                switch (name)
                {
                    case "add_OnClientOperation": handlers += (ClientOperationEventsSink_OnClientOperationEventHandler)args[0]; return null;
                    case "remove_OnClientOperation": handlers -= (ClientOperationEventsSink_OnClientOperationEventHandler)args[0]; return null;
                    case "RunClientOperation":
                        foreach (EventTimingEnum timing in new[] { EventTimingEnum.kBefore, EventTimingEnum.kAfter })
                            handlers?.Invoke((string)args[0], (string)args[1], timing, (NameValueMap)args[2], out HandlingCodeEnum _);
                        return null;
                    default: throw new NotSupportedException(name);
                }
            });
            TransientObjects transients = HostObject.Create<TransientObjects>((name, args) =>
                name == "CreateNameValueMap" ? NewNameValueMap() : throw new NotSupportedException(name));
            return HostObject.Create<Application>((name, args) =>
            {
                switch (name)
                {
                    case "get_ClientOperationEvents": return operations;
                    case "get_TransientObjects": return transients;
                    // Every other member is forwarded by reflection to the desktop host made on
                    // the same events.
                    default: return typeof(Application).GetInterfaces().Concat(new[] { typeof(Application) })
                        .Select(t => t.GetMethod(name)).First(m => m != null).Invoke(inner, args);
                }
            });
        }

        /// <summary>
        /// A name-value map over a dictionary: Add throws on a duplicate name, the Value object
        /// reads and writes by name, and a missing name reads as null.
        /// </summary>
        private static NameValueMap NewNameValueMap()
        {
            var values = new Dictionary<string, object>();
            NameValueMapValues byName = HostObject.Create<NameValueMapValues>((name, args) =>
            {
                switch (name)
                {
                    case "get_Item": return values.TryGetValue((string)args[0], out object v) ? v : null;
                    case "set_Item": values[(string)args[0]] = args[1]; return null;
                    default: throw new NotSupportedException(name);
                }
            });
            return HostObject.Create<NameValueMap>((name, args) =>
            {
                switch (name)
                {
                    case "Add": values.Add((string)args[0], args[1]); return null;
                    case "get_Count": return values.Count;
                    case "get_Value": return byName;
                    default: throw new NotSupportedException(name);
                }
            });
        }

        [Fact]
        public void RuleRunsThroughTheAutomationApiOfTheStartedAddIn()
        {
            var events = new HostEvents();
            var store = new Dictionary<string, object>();
            PartDocument part = Host.NewPart("/parts/Plate.ipt", events, Host.WithReferenceKey(RuleParameterTests.NewParameter("Width", "ul", 3.0, store)));
            Application app = HostRunningClientOperations(events);
            var site = HostObject.Create<ApplicationAddInSite>((name, args) => name == "get_Application" ? app : throw new NotSupportedException(name));
            var addIn = (ApplicationAddInServer)Activator.CreateInstance(Type.GetType("Autodesk.iLogic.Core.iLogicAddIn, Autodesk.iLogic.Core", true));
            addIn.Activate(site, true);
            try
            {
                // Automation has to be the external API type, and IsType also gives it back cast
                // to that type.
                var api = Assert.IsType<iLogicExternalApi>(addIn.Automation);
                // The rule is stored without running, so Width stays 3 until RunRule.
                api.AddRuleWithoutRunning(part, "Size", "Width = Width * 4\r\n");

                // RunRule gives 0 when it succeeds, and the rule multiplies 3 by 4, so the
                // expression reads "12 ul".
                Assert.Equal(0, api.RunRule(part, "Size"));
                Assert.Equal("12 ul", store["Width.Expression"]);
                // Deleting a rule the part doesn't have gives -1 instead of throwing.
                Assert.Equal(-1, api.DeleteRule(part, "NoSuchRule"));

                // Assigning through the provider's Parameter indexer sets the parameter, so 5.0
                // becomes "5 ul", and the provider is disposed right after.
                using (IStandardObjectProvider objects = StandardObjectFactory.Create(part))
                    objects.Parameter["Width"] = 5.0;
                Assert.Equal("5 ul", store["Width.Expression"]);
            }
            finally
            {
                addIn.Deactivate();
            }
        }

        [Fact]
        public void DeletingAllRulesEmptiesTheDocumentAndItsVaultStatus()
        {
            var customNames = new List<string> { "Designer", "iLogicRuleStatus" };
            Document doc = DocumentWithVaultStatus(customNames);
            // Two rules are added, so deleting all of them has more than one to remove.
            DocumentRuleListUtil.AddRuleWithoutRunning(doc, "Size", "d0 = 10 mm\r\n", "", new RuleOptions(), true);
            DocumentRuleListUtil.AddRuleWithoutRunning(doc, "Color", "x = 1\r\n", "", new RuleOptions(), true);

            RuleDeleter.DeleteAllRules(doc, _central, false);

            Assert.False(new DocumentRuleList(doc).HasRules);
            // Only the rule status property is deleted, and the other custom property stays.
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
                // With no policy mode and the user in Normal mode, classifying throws, since the
                // next steps classify only under high security.
                SecurityModeSite.PolicyMode = null;
                SecurityModeSite.UserMode = iLogicSecurityMode.Normal;
                Assert.Throws<InvalidOperationException>(() => options.ClassifyAddReference(doc, Path.Combine(trusted, "Acme.Tools")));

                SecurityModeSite.PolicyMode = iLogicSecurityMode.HighSecurity;
                // The policy forces high security and names one trusted folder, so the options
                // report policy control and a count of 1.
                TrustedAssemblyPolicyApi.SetTrustedAssemblyFolders(new[] { trusted });
                Assert.True(options.SecurityModeControlledByPolicy);
                Assert.Equal(1, options.TrustedAssemblyFolderCount);

                // A quoted name without extension inside the trusted folder is unquoted and
                // resolved to the .dll file in that folder.
                DllReferenceClassification inFolder = options.ClassifyAddReference(doc, "\"" + Path.Combine(trusted, "Acme.Tools") + "\"");
                Assert.Equal(DllReferenceTrust.TrustedFolder, inFolder.Trust);
                Assert.Equal(Path.Combine(trusted, "Acme.Tools.dll"), inFolder.ResolvedPath);

                // A sibling folder whose path merely begins with the trusted folder's path isn't
                // inside it, so the reference is untrusted.
                string outside = Path.Combine(trusted + "-not", "Acme.dll");
                Assert.Equal(DllReferenceTrust.Untrusted, options.ClassifyAddReference(doc, outside).Trust);
                // A blank path is rejected with an ArgumentException.
                Assert.Throws<ArgumentException>(() => options.ClassifyAddReference(doc, " "));
            }
            finally
            {
                SecurityModeSite.PolicyMode = null;
                SecurityModeSite.UserMode = iLogicSecurityMode.Normal;
                // These settings are static, so they are put back to no policy, Normal mode and no
                // trusted folders for the tests that follow.
                TrustedAssemblyPolicyApi.SetTrustedAssemblyFolders(new string[0]);
            }
        }
    }
}
