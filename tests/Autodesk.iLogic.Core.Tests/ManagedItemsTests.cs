/*
 * Builds a fake assembly from stubs and activates the add-in against a desktop application, so
 * AssemblyManager and the rule-deletion path run on it. The assembly forwards to a real test
 * document, except for its component definition, which lists only the occurrences in _occurrences.
 * The attribute search also looks only at those occurrences. _occurrences is shared state. The
 * assembly enumerates it, the attribute search reads it, and each occurrence's Delete removes
 * itself from it. Its contents after a run therefore show what was deleted. Each test gets its own
 * add-in activation, and Dispose deactivates it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;
using iLogic;
using iLogic.RuleStorage;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    /// <summary>
    /// The items that an assembly's rules manage: a run deletes the items of its group that it
    /// no longer adds; when a rule is deleted, the items it manages are released (their tags
    /// removed), those of other rules stay managed.
    /// </summary>
    [Collection("iLogicCentral")]
    public class ManagedItemsTests : IDisposable
    {
        /// <summary>
        /// The live list of the assembly's occurrences. Tests compare it in insertion order, so a
        /// deleted item simply drops out.
        /// </summary>
        private readonly List<ComponentOccurrence> _occurrences = new List<ComponentOccurrence>();
        private readonly AssemblyDocument _assembly;
        private readonly ApplicationAddInServer _addIn;

        public ManagedItemsTests()
        {
            // The host's search for tagged items: set names by a trailing wildcard, and an
            // attribute with a given value (any value when none is given).
            var attributes = HostObject.Create<AttributeManager>((name, args) =>
            {
                if (name != "FindAttributeSets")
                    throw new NotSupportedException(name);
                // args[0] is the set name pattern, args[1] the attribute name and args[2] the
                // wanted value. A pattern "abc*" becomes the prefix "abc" and matches any set name
                // starting with it.
                string prefix = ((string)args[0]).TrimEnd('*');
                // The search runs over the occurrences present at the time of the call, and ToList
                // fixes the result before it is returned.
                var found = _occurrences.SelectMany(o => o.AttributeSets.Cast<AttributeSet>())
                    .Where(set => set.Name.StartsWith(prefix) && set.NameIsUsed[(string)args[1]]
                        && (args[2] == Type.Missing || Equals(set[(string)args[1]].Value, args[2])))
                    .ToList();
                // The result stub answers only Count and enumeration, and throws for any other
                // member.
                return HostObject.Create<AttributeSetsEnumerator>((n, a) =>
                    n == "get_Count" ? found.Count : n == "GetEnumerator" ? (object)found.GetEnumerator() : throw new NotSupportedException(n));
            });
            Document doc = AssemblyEventsTests.NewAssembly("/assemblies/Frame.iam", attributes);
            var definition = HostObject.Create<AssemblyComponentDefinition>((name, args) =>
            {
                switch (name)
                {
                    case "get_iMateResults": return HostObject.Create<iMateResults>((n, a) => n == "GetEnumerator" ? new object[0].GetEnumerator() : throw new NotSupportedException(n));
                    case "get_Constraints": return HostObject.Create<AssemblyConstraints>((n, a) => n == "GetEnumerator" ? new object[0].GetEnumerator() : throw new NotSupportedException(n));
                    case "get_OccurrencePatterns": return HostObject.Create<OccurrencePatterns>((n, a) => n == "GetEnumerator" ? new object[0].GetEnumerator() : throw new NotSupportedException(n));
                    // Enumerating a ToList copy lets a caller delete occurrences while iterating;
                    // deleting from the list being enumerated would throw
                    // InvalidOperationException.
                    case "get_Occurrences": return HostObject.Create<ComponentOccurrences>((n, a) => n == "GetEnumerator" ? _occurrences.ToList().GetEnumerator() : throw new NotSupportedException(n));
                    default: throw new NotSupportedException(name);
                }
            });
            // Every member other than get_ComponentDefinition is forwarded by reflection to the
            // real document. The first method of that name found on Document's base interfaces, or
            // on Document itself, is invoked with the same arguments.
            _assembly = HostObject.Create<AssemblyDocument>((name, args) => name == "get_ComponentDefinition" ? definition
                : typeof(Document).GetInterfaces().Concat(new[] { typeof(Document) }).Select(t => t.GetMethod(name)).First(m => m != null).Invoke(doc, args));
            Application app = Host.NewDesktopApplication(new HostEvents());
            var site = HostObject.Create<ApplicationAddInSite>((name, args) =>
                name == "get_Application" ? app : throw new NotSupportedException(name));
            // The add-in type is loaded by name, and the true argument makes a missing type throw
            // rather than return null.
            Type addInType = Type.GetType("Autodesk.iLogic.Core.iLogicAddIn, Autodesk.iLogic.Core", true);
            _addIn = (ApplicationAddInServer)Activator.CreateInstance(addInType);
            // The true argument is the Activate flag passed to the add-in.
            _addIn.Activate(site, true);
        }

        public void Dispose()
        {
            _addIn.Deactivate();
        }

        private ComponentOccurrence NewOccurrence(string occurrenceName)
        {
            // Declared before the stub is created, because the closure reads them later. The
            // occurrence is needed to build its own attribute sets, and the stub needs the
            // occurrence to remove itself on Delete.
            AttributeSets sets = null;
            ComponentOccurrence occurrence = null;
            // The occurrence's referenced document is reported as missing.
            var descriptor = HostObject.Create<DocumentDescriptor>((name, args) => name == "get_ReferenceMissing" ? (object)true : throw new NotSupportedException(name));
            occurrence = HostObject.Create<ComponentOccurrence>((name, args) =>
            {
                switch (name)
                {
                    case "get_Name": return occurrenceName;
                    case "get_AttributeSets": return sets;
                    case "get_ReferencedDocumentDescriptor": return descriptor;
                    case "Delete": _occurrences.Remove(occurrence); return null;
                    default: throw new NotSupportedException(name);
                }
            });
            sets = Host.NewAttributeSets(occurrence);
            _occurrences.Add(occurrence);
            return occurrence;
        }

        [Fact]
        public void RuleRunDeletesTheManagedItemsItNoLongerAdds()
        {
            RuleInDocument place = DocumentRuleListUtil.AddRuleWithoutRunning(_assembly, "Place", "x = 1\r\n", "", new RuleOptions(), true);
            ComponentOccurrence bolt = NewOccurrence("Bolt:1");
            ComponentOccurrence nut = NewOccurrence("Nut:1");
            ComponentOccurrence plate = NewOccurrence("Plate:1");
            // Each run gets its own AssemblyManager, keyed by the rule's internal name.
            var firstRun = new AssemblyManager(place.InternalName, _assembly);
            firstRun.BeginManage("Fasteners");
            firstRun.AddedOcc(bolt);
            firstRun.AddedOcc(nut);
            firstRun.EndManage();
            // The first run only adds, so all three occurrences remain; Plate:1 was never part of
            // the group.
            firstRun.CleanManagedItems(_assembly);
            Assert.Equal(3, _occurrences.Count);

            var secondRun = new AssemblyManager(place.InternalName, _assembly);
            secondRun.BeginManage("Fasteners");
            secondRun.AddedOcc(bolt);
            secondRun.EndManage();
            // Nut:1 was in "Fasteners" after the first run but is not added this time, so it is
            // deleted. Bolt:1 stays, and the unmanaged Plate:1 is left alone.
            secondRun.CleanManagedItems(_assembly);

            Assert.Equal(new[] { bolt, plate }, _occurrences);
        }

        [Fact]
        public void DeletedRuleReleasesTheItemsItManages()
        {
            RuleInDocument place = DocumentRuleListUtil.AddRuleWithoutRunning(_assembly, "Place", "x = 1\r\n", "", new RuleOptions(), true);
            RuleInDocument other = DocumentRuleListUtil.AddRuleWithoutRunning(_assembly, "Other", "x = 2\r\n", "", new RuleOptions(), true);
            ComponentOccurrence bolt = NewOccurrence("Bolt:1");
            ComponentOccurrence nut = NewOccurrence("Nut:1");
            // Both items are in the same "Fasteners" group but tagged for different rules, so the
            // release must go by rule and not by group.
            ManagedComponentsUtil.AddManageAttributes(bolt, "Fasteners", place.InternalName, _assembly);
            ManagedComponentsUtil.AddManageAttributes(nut, "Fasteners", other.InternalName, _assembly);
            // Confirms the internal name resolves to the rule before the deletion event is raised.
            Assert.Equal("Place", new DocumentRuleList(_assembly).GetRuleNameFromInternalName(place.InternalName));

            IlogicBrowserNodeOperations.RaiseInternalRuleDeleted(place, false);

            // The deleted rule's tag is gone from Bolt:1, while Nut:1, managed by the other rule,
            // keeps its tag.
            Assert.Null(ManagedComponentsUtil.GetManageAttributeSet(bolt));
            Assert.NotNull(ManagedComponentsUtil.GetManageAttributeSet(nut));
        }
    }
}
