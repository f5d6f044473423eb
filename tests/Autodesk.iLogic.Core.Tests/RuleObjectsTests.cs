/*
 * Runs small VB rules through the add-in against host objects built from callbacks, and checks
 * what the rule objects read and change. The constructor activates the add-in over a site, and
 * Dispose deactivates it after each test. Extend answers some members itself and passes the rest
 * by reflection to a real host object. List serves get_Item by 1-based index or by name, get_Count
 * and enumeration. Property values live in a dictionary keyed "internalName.propName", and setter
 * calls are logged in _calls, so tests assert on those rather than on the mocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.iLogic.Core.RuleProcessing;
using Inventor;
using iLogic;
using iLogic.RuleStorage;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    /// <summary>
    /// The objects a rule names (iProperties, Feature, SheetMetal, iFeature, iPart, ThisBOM), used
    /// by rules that the add-in runs in a document of the host.
    /// </summary>
    [Collection("iLogicCentral")]
    public class RuleObjectsTests : IDisposable
    {
        /// <summary>
        /// Internal names of the two property sets; NewPropertySets prefixes every value key with
        /// one of them, so a test reads a property as values[ProjectSet + ".Part Number"].
        /// </summary>
        private const string ProjectSet = "{32853F0F-3444-11D1-9E93-0060B03C1CA6}";
        private const string UserSet = "{D5CDD505-2E9C-101B-9397-08002B2CF9AE}";
        /// <summary>
        /// Sub type a part reports when a test wants it read as sheet metal; NewPart's default sub
        /// type is a different string, so a plain part is not sheet metal.
        /// </summary>
        private const string SheetMetalSubType = "{9C464203-9BAE-11D3-8BAD-0060B0CE6BB4}";

        /// <summary>
        /// Held so Dispose deactivates the same add-in instance the constructor activated.
        /// </summary>
        private readonly ApplicationAddInServer _addIn;
        /// <summary>
        /// Log of setter calls made by mocks, as "Hole1.Suppressed=True" or as joined argument
        /// lists; xUnit builds a new class instance per test, so each test starts with an empty
        /// log.
        /// </summary>
        private readonly List<string> _calls = new List<string>();

        public RuleObjectsTests()
        {
            Application app = Host.NewDesktopApplication(new HostEvents());
            // The site answers only get_Application; any other member the add-in asks of it throws
            // NotSupportedException naming the member.
            var site = HostObject.Create<ApplicationAddInSite>((name, args) =>
                name == "get_Application" ? app : throw new NotSupportedException(name));
            // The type is loaded by name with throwOnError true, so a missing type fails the
            // constructor instead of yielding null.
            _addIn = (ApplicationAddInServer)Activator.CreateInstance(Type.GetType("Autodesk.iLogic.Core.iLogicAddIn, Autodesk.iLogic.Core", true));
            _addIn.Activate(site, true);
        }

        public void Dispose()
        {
            _addIn.Deactivate();
        }

        /// <summary>
        /// Marks a member that the object wrapped by Extend answers itself.
        /// </summary>
        private static readonly object Pass = new object();

        /// <summary>
        /// A host object of type T that answers some members itself and hands the others to inner.
        /// </summary>
        private static T Extend<T>(object inner, Func<string, object[], object> own)
        {
            return HostObject.Create<T>((name, args) =>
            {
                // own answers first; any result other than the Pass object, null included, is the
                // answer, so own can give null for a real member.
                object result = own(name, args);
                if (result != Pass)
                    return result;
                // Looks the member up by name on inner's runtime type first, then on T's
                // interfaces and on T, taking the first that has it.
                var method = new[] { inner.GetType() }.Concat(typeof(T).GetInterfaces()).Concat(new[] { typeof(T) })
                    .Select(t => t.GetMethod(name)).FirstOrDefault(m => m != null);
                try
                {
                    return method.Invoke(inner, args);
                }
                catch (System.Reflection.TargetInvocationException ex)
                {
                    // Rethrows inner's own exception with its stack trace, so a rule sees the
                    // host's COMException or NotSupportedException rather than a
                    // TargetInvocationException.
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                    // Never reached, as the line before always throws; it gives the catch block an
                    // ending the lambda needs.
                    throw;
                }
            });
        }

        /// <summary>
        /// Host collection of type TList over items: get_Item, get_Count and GetEnumerator are
        /// served, and every other member throws NotSupportedException.
        /// </summary>
        private static TList List<TList, T>(IList<T> items, Func<T, string> nameOf)
        {
            return HostObject.Create<TList>((name, args) =>
            {
                switch (name)
                {
                    case "get_Item":
                        // Host collections count from 1, so get_Item(1) returns items[0].
                        if (args[0] is int i) return items[i - 1];
                        // String == is ordinal and case-sensitive, so "hole1" does not find
                        // "Hole1" here.
                        T found = items.FirstOrDefault(f => nameOf(f) == (string)args[0]);
                        // A missing name throws COMException naming it, rather than returning
                        // null.
                        return found != null ? (object)found : throw new COMException("not found: " + args[0]);
                    case "get_Count": return items.Count;
                    // Enumerates a copy, so an item added later, such as a property created by
                    // Add, is not seen by an enumeration already taken.
                    case "GetEnumerator": return items.ToList().GetEnumerator();
                    default: throw new NotSupportedException(name);
                }
            });
        }

        /// <summary>
        /// The host's property sets of a document: the project set and the user-defined set, whose
        /// properties are kept in values by "set.name".
        /// </summary>
        private static PropertySets NewPropertySets(Dictionary<string, object> values)
        {
            var sets = new List<PropertySet>();
            // Only these two sets exist; a key whose prefix matches neither internal name gets no
            // property.
            foreach (var (setName, internalName) in new[] { ("Design Tracking Properties", ProjectSet), ("Inventor User Defined Properties", UserSet) })
            {
                var properties = new List<Property>();
                // Each property reads and writes values[key] live, so a test sees a rule's change
                // in the dictionary it passed in.
                Property NewProperty(string propName)
                {
                    string key = internalName + "." + propName;
                    return HostObject.Create<Property>((name, args) =>
                    {
                        switch (name)
                        {
                            case "get_Name":
                            case "get_DisplayName": return propName;
                            case "get_Value": return values[key];
                            case "set_Value": values[key] = args[0]; return null;
                            default: throw new NotSupportedException(name);
                        }
                    });
                }
                // One property per existing key of this set, named by the text after
                // "internalName.".
                foreach (string key in values.Keys.Where(k => k.StartsWith(internalName + ".")).ToList())
                    properties.Add(NewProperty(key.Substring(internalName.Length + 1)));
                var items = List<PropertySet, Property>(properties, p => p.Name);
                // The set answers Name, InternalName and Add itself and hands get_Item, get_Count
                // and enumeration to the list.
                sets.Add(Extend<PropertySet>(items, (name, args) =>
                {
                    switch (name)
                    {
                        case "get_Name": return setName;
                        case "get_InternalName": return internalName;
                        case "Add":
                            // Add takes the value first and the name second; the value is stored
                            // before the property is made, so the new property's get_Value finds
                            // its key.
                            values[internalName + "." + args[1]] = args[0];
                            Property added = NewProperty((string)args[1]);
                            properties.Add(added);
                            return added;
                        default: return Pass;
                    }
                }));
            }
            // Finds a set by display name or by internal name; an unknown one throws COMException,
            // and any member other than get_Item throws NotSupportedException.
            return HostObject.Create<PropertySets>((name, args) =>
                name == "get_Item" ? sets.FirstOrDefault(s => s.Name == (string)args[0] || s.InternalName == (string)args[0])
                    ?? throw new COMException("no set " + args[0]) : throw new NotSupportedException(name));
        }

        /// <summary>
        /// A part of the host with property sets, features, and the parts of a definition the rule
        /// run reads; ownDefinition and ownPart answer further members.
        /// </summary>
        private PartDocument NewPart(Dictionary<string, object> properties, PartFeature[] features,
            Func<string, object[], object> ownDefinition = null, Func<string, object[], object> ownPart = null,
            Func<string, object[], object> ownFeatures = null)
        {
            PartDocument basePart = Host.NewPart("/parts/Bracket.ipt", new HostEvents());
            PropertySets sets = NewPropertySets(properties);
            // ownFeatures answers first; anything it passes goes to the plain list of features.
            var featureList = Extend<PartFeatures>(List<PartFeatures, PartFeature>(features, f => f.Name),
                (name, args) => ownFeatures != null ? ownFeatures(name, args) : Pass);
            // The definition is typed as a sheet metal definition over the base part's definition,
            // so ownDefinition can answer sheet metal members whatever the part's sub type.
            var definition = Extend<SheetMetalComponentDefinition>(basePart.ComponentDefinition, (name, args) =>
                name == "get_Features" ? featureList : ownDefinition != null ? ownDefinition(name, args) : Pass);
            // Order matters: property sets and definition are fixed, ownPart comes before the
            // default sub type so a test can override it, and the rest goes to basePart; a null
            // from ownPart fails the is-object test and falls through, so ownPart cannot answer
            // null.
            return Extend<PartDocument>(basePart, (name, args) =>
                name == "get_PropertySets" ? sets
                : name == "get_ComponentDefinition" ? definition
                : ownPart != null && ownPart(name, args) is object own && own != Pass ? own
                : name == "get_SubType" ? "{4D29B490-49B2-11D0-93C3-7E0706000000}" : Pass);
        }

        private PartFeature NewFeature(string featureName)
        {
            // Starts unsuppressed; set_Suppressed updates it and logs, for example,
            // "Hole1.Suppressed=True", as a bool prints True or False.
            bool suppressed = false;
            return HostObject.Create<PartFeature>((name, args) =>
            {
                switch (name)
                {
                    case "get_Name": return featureName;
                    case "get_Suppressed": return suppressed;
                    case "set_Suppressed": suppressed = (bool)args[0]; _calls.Add(featureName + ".Suppressed=" + suppressed); return null;
                    default: throw new NotSupportedException(name);
                }
            });
        }

        private static int Run(Document doc, string ruleName, string ruleText)
        {
            // Stores the rule in the document without running it, then a run manager over the same
            // document runs it by name; these tests read status 0 as success and
            // RuleVisitorRunner.RuleRuntimeError as a failed rule.
            DocumentRuleListUtil.AddRuleWithoutRunning(doc, ruleName, ruleText, "", new RuleOptions(), true);
            return new RuleRunManager(doc, iLogicCentral.Instance).RunRule(ruleName, null);
        }

        [Fact]
        public void ARuleReadsAndSetsTheDocumentsPropertiesAndCreatesMissingCustomOnes()
        {
            // Part Number starts empty and Batch holds "7", so the rule writes "P-" & "7" = "P-7";
            // Checked is in no set and must be created.
            var values = new Dictionary<string, object> { { ProjectSet + ".Part Number", "" }, { UserSet + ".Batch", "7" } };
            PartDocument part = NewPart(values, new PartFeature[0]);

            int status = Run(part, "Number",
                "iProperties.set_Value(\"Project\", \"Part Number\", \"P-\" & iProperties.get_Value(\"Custom\", \"Batch\"))\r\n" +
                "iProperties.set_Value(\"Custom\", \"Checked\", True)\r\n");

            Assert.Equal(0, status);
            Assert.Equal("P-7", values[ProjectSet + ".Part Number"]);
            // Checked reached the user set's key, so setting a missing Custom property goes
            // through that set's Add.
            Assert.Equal(true, values[UserSet + ".Checked"]);
        }

        [Fact]
        public void APropertyMissingOutsideTheCustomSetFailsTheRule()
        {
            var values = new Dictionary<string, object> { { ProjectSet + ".Part Number", "P-1" } };
            PartDocument part = NewPart(values, new PartFeature[0]);

            // Stock Number is not in the project set, and unlike a Custom one the rule does not
            // create it.
            int status = Run(part, "Stock", "iProperties.set_Value(\"Project\", \"Stock Number\", \"S-1\")\r\n");

            Assert.Equal(RuleVisitorRunner.RuleRuntimeError, status);
            // The dictionary still holds only Part Number, so nothing was added.
            Assert.Single(values);
            Assert.Contains("Stock Number", iLogicCentral.Instance.RuleExceptionsLog.Exceptions.Last().Message);
        }

        [Fact]
        public void ARuleSuppressesAFeatureByNameAndFailsOnAnUnknownOne()
        {
            PartDocument part = NewPart(new Dictionary<string, object>(), new[] { NewFeature("Hole1"), NewFeature("Fillet1") });

            // Hole1 starts active, so the first run suppresses it.
            Assert.Equal(0, Run(part, "Holes", "If Feature.get_IsActive(\"Hole1\") Then Feature.set_IsActive(\"Hole1\", False)\r\n"));
            // The three-argument form with an empty first argument reaches the same feature; Hole1
            // is already suppressed, and the log below shows no second set_Suppressed call.
            Assert.Equal(0, Run(part, "Again", "Feature.set_IsActive(\"\", \"Hole1\", False)\r\n"));
            // Hole9 is not in the feature list, whose get_Item throws COMException for it.
            Assert.Equal(RuleVisitorRunner.RuleRuntimeError, Run(part, "Unknown", "Feature.set_IsActive(\"Hole9\", False)\r\n"));

            Assert.Equal(new[] { "Hole1.Suppressed=True" }, _calls);
        }

        [Fact]
        public void ARuleChangesAThreadsDesignationKeepingItsTypeAndDroppingAClassTheNewSizeLacks()
        {
            // Assigned after the thread mock is built; get_Parent reads it when called, which
            // happens only during a run.
            PartDocument part = null;
            ThreadInfo info = NewThreadInfo("ISO Metric profile", "M8x1.25", "6g");
            var thread = HostObject.Create<ThreadFeature>((name, args) =>
            {
                switch (name)
                {
                    case "get_Name": return "Thread1";
                    case "get_ThreadInfoType": return ThreadInfoTypeEnum.kStandardThreadInfo;
                    case "get_ThreadInfo": return info;
                    case "set_ThreadInfo": info = (ThreadInfo)args[0]; return null;
                    case "get_Parent": return part.ComponentDefinition;
                    default: throw new NotSupportedException(name);
                }
            });
            var threads = HostObject.Create<ThreadFeatures>((name, args) =>
            {
                switch (name)
                {
                    case "GetEnumerator": return new[] { thread }.GetEnumerator();
                    case "CreateStandardThreadInfo":
                        // Logs the arguments in order: the first two, False and True, match the
                        // old info's Internal and RightHanded, then type, designation and class.
                        _calls.Add(string.Join(",", args));
                        // The host knows only M10x1.5 threads, of no class.
                        if ((string)args[3] != "M10x1.5" || (string)args[4] != "") throw new COMException("invalid thread");
                        return NewThreadInfo((string)args[2], (string)args[3], (string)args[4]);
                    default: throw new NotSupportedException(name);
                }
            });
            // The part's feature list holds the thread; ownFeatures adds an empty hole list and
            // the thread collection.
            part = NewPart(new Dictionary<string, object>(), new PartFeature[] { thread }, ownFeatures: (name, args) =>
                name == "get_HoleFeatures" ? List<HoleFeatures, HoleFeature>(new HoleFeature[0], h => h.Name)
                : name == "get_ThreadFeatures" ? threads : Pass);

            // The rule names "thread1", yet the run succeeds although the feature list's get_Item
            // matches case exactly.
            Assert.Equal(0, Run(part, "Size", "Feature.set_ThreadDesignation(\"thread1\", \"M10x1.5\")\r\n"));
            // The first try keeps class "6g" and is refused; the second drops the class, so the
            // info ends as M10x1.5 with class "" and the same thread type.
            Assert.Equal(new[] { "ISO Metric profile", "M10x1.5", "" },
                new[] { info.ThreadType, info.ThreadDesignation, ((StandardThreadInfo)info).Class });
            // M99 is refused with the class already empty, so both tries in the log below carry
            // the same arguments and the run fails.
            Assert.Equal(RuleVisitorRunner.RuleRuntimeError, Run(part, "Wrong", "Feature.set_ThreadDesignation(\"Thread1\", \"M99\")\r\n"));
            Assert.Contains("M99", iLogicCentral.Instance.RuleExceptionsLog.Exceptions.Last().Message);
            Assert.Equal(new[]
            {
                "False,True,ISO Metric profile,M10x1.5,6g", "False,True,ISO Metric profile,M10x1.5,",
                "False,True,ISO Metric profile,M99,", "False,True,ISO Metric profile,M99,",
            }, _calls);
        }

        /// <summary>
        /// Answers the members a rule reads from a thread info; Internal false and RightHanded true
        /// are the values seen again in the CreateStandardThreadInfo log.
        /// </summary>
        private static StandardThreadInfo NewThreadInfo(string type, string designation, string threadClass)
        {
            return Answer<StandardThreadInfo>(new Dictionary<string, object>
            {
                { "get_ThreadType", type }, { "get_ThreadDesignation", designation }, { "get_Class", threadClass },
                { "get_Internal", false }, { "get_RightHanded", true },
            });
        }

        [Fact]
        public void SheetMetalFlatExtentsUnfoldOnceAndComeInTheDocumentsLengthUnits()
        {
            // False until Unfold is called, after which the flat pattern exists.
            bool hasFlat = false;
            var flat = HostObject.Create<FlatPattern>((name, args) =>
                name == "get_Length" ? 20.0 : name == "get_Width" ? (object)5.0 : throw new NotSupportedException(name));
            var solid = HostObject.Create<SurfaceBody>((name, args) => name == "get_IsSolid" ? (object)true : throw new NotSupportedException(name));
            var bodies = HostObject.Create<SurfaceBodies>((name, args) => name == "GetEnumerator" ? new[] { solid }.GetEnumerator() : throw new NotSupportedException(name));
            // Document length units are millimeters, and ConvertUnits multiplies by 10 whatever
            // units are asked for, so 20 reads as 200 and 5 as 50.
            var units = HostObject.Create<UnitsOfMeasure>((name, args) =>
                name == "get_LengthUnits" ? UnitsTypeEnum.kMillimeterLengthUnits
                : name == "ConvertUnits" ? (object)((double)args[0] * 10) : throw new NotSupportedException(name));
            var values = new Dictionary<string, object>();
            PartDocument part = NewPart(values, new PartFeature[0],
                (name, args) =>
                {
                    switch (name)
                    {
                        case "get_ModelGeometryVersion": return "v1";
                        case "get_HasFlatPattern": return hasFlat;
                        // Logged so the test can check how many times it ran.
                        case "Unfold": _calls.Add("Unfold"); hasFlat = true; return null;
                        // No flat pattern before unfolding.
                        case "get_FlatPattern": return hasFlat ? flat : null;
                        case "get_SurfaceBodies": return bodies;
                        default: return Pass;
                    }
                },
                (name, args) => name == "get_SubType" ? SheetMetalSubType : name == "get_UnitsOfMeasure" ? units : Pass);

            int status = Run(part, "Flat",
                "iProperties.set_Value(\"Custom\", \"Flat\", SheetMetal.FlatExtentsLength & \" x \" & SheetMetal.FlatExtentsWidth & \" = \" & SheetMetal.FlatExtentsArea)\r\n");

            Assert.Equal(0, status);
            // Length 200 and width 50 after conversion, and area 10000 = 200 × 50.
            Assert.Equal("200 x 50 = 10000", values[UserSet + ".Flat"]);
            // Three extents were read yet Unfold ran once, as HasFlatPattern is true after the
            // first.
            Assert.Equal(new[] { "Unfold" }, _calls);
        }

        [Fact]
        public void SheetMetalOfAPartThatIsNoSheetMetalReadsZero()
        {
            var values = new Dictionary<string, object>();
            // No ownPart, so the part reports NewPart's default sub type, not SheetMetalSubType.
            PartDocument part = NewPart(values, new PartFeature[0]);

            Assert.Equal(0, Run(part, "Flat", "iProperties.set_Value(\"Custom\", \"Flat\", SheetMetal.FlatExtentsArea & \"/\" & SheetMetal.GetActiveStyle())\r\n"));

            // Area reads 0 and the active style an empty string, giving "0/".
            Assert.Equal("0/", values[UserSet + ".Flat"]);
        }

        /// <summary>
        /// Host object of type T whose members have fixed answers looked up by member name; any
        /// other member throws NotSupportedException naming it.
        /// </summary>
        private static T Answer<T>(Dictionary<string, object> members)
        {
            return HostObject.Create<T>((name, args) =>
                members.TryGetValue(name, out object value) ? value : throw new NotSupportedException(name));
        }

        private iFeatureTableRow NewTableRow(int index, string memberName, params string[] cells)
        {
            // get_Item takes a 1-based column index into cells; MemberName is also the name the
            // rows list finds a row by.
            return HostObject.Create<iFeatureTableRow>((name, args) =>
                name == "get_Index" ? index : name == "get_MemberName" ? memberName
                : name == "get_Item" ? (object)Answer<iFeatureTableCell>(new Dictionary<string, object> { { "get_Value", cells[(int)args[0] - 1] } })
                : throw new NotSupportedException(name));
        }

        [Fact]
        public void ARuleChangesTheRowOfATableDrivenFeatureAndReadsItsValues()
        {
            // Two rows whose Width cell holds "20" and "40"; the first starts active.
            iFeatureTableRow[] rows = { NewTableRow(1, "Size A", "20"), NewTableRow(2, "Size B", "40") };
            iFeatureTableRow active = rows[0];
            // One column, Width, at index 1, so its value is cell 1 of the active row.
            var columns = HostObject.Create<iFeatureTableColumns>((name, args) => name == "GetEnumerator"
                ? new[] { Answer<iFeatureTableColumn>(new Dictionary<string, object> { { "get_Heading", "Width" }, { "get_Index", 1 } }) }.GetEnumerator()
                : throw new NotSupportedException(name));
            var table = Answer<iFeatureTable>(new Dictionary<string, object>
            {
                { "get_iFeatureTableRows", List<iFeatureTableRows, iFeatureTableRow>(rows, r => r.MemberName) },
                { "get_iFeatureTableColumns", columns },
            });
            // Switched off later to check that ChangeRow by index fails on a feature that is not
            // table driven.
            bool tableDriven = true;
            var definition = HostObject.Create<iFeatureDefinition>((name, args) =>
            {
                switch (name)
                {
                    case "get_IsTableDriven": return tableDriven;
                    case "get_iFeatureTable": return table;
                    case "get_ActiveTableRow": return active;
                    case "set_ActiveTableRow": active = (iFeatureTableRow)args[0]; return null;
                    default: throw new NotSupportedException(name);
                }
            });
            // The iFeature sits in the part's feature list under the name "Slot".
            var slot = HostObject.Create<iFeature>((name, args) =>
                name == "get_Name" ? "Slot" : name == "get_iFeatureDefinition" ? (object)definition : throw new NotSupportedException(name));
            var values = new Dictionary<string, object>();
            PartDocument part = NewPart(values, new PartFeature[] { slot });

            int status = Run(part, "Size",
                "iFeature.ChangeRow(\"Slot\", \"Size B\")\r\niProperties.set_Value(\"Custom\", \"Width\", iFeature.CurrentRowValue(\"Width\"))\r\n");

            Assert.Equal(0, status);
            Assert.Same(rows[1], active);
            // After the change the row is "Size B", whose Width cell "40" comes back as the number
            // 40.0.
            Assert.Equal(40.0, values[UserSet + ".Width"]);
            // Size C is no member name of any row.
            Assert.Equal(RuleVisitorRunner.RuleRuntimeError, Run(part, "Missing", "iFeature.ChangeRow(\"Slot\", \"Size C\")\r\n"));
            tableDriven = false;
            Assert.Equal(RuleVisitorRunner.RuleRuntimeError, Run(part, "Plain", "iFeature.ChangeRow(\"Slot\", 1)\r\n"));
            // Neither failing run moved the active row.
            Assert.Same(rows[1], active);
        }

        /// <summary>
        /// An assembly of the host with one part occurrence "Bolt:1" (an iPart member whose rows
        /// are those of rowNames) and a structured BOM with a row for it.
        /// </summary>
        private AssemblyDocument NewAssembly(Dictionary<string, object> values, string[] rowNames, Dictionary<string, object> bomRow)
        {
            // The bolt document reports only Part Number "B-8" in its project set; a new set is
            // built at each get_PropertySets.
            Document boltDoc = Extend<Document>(Host.NewDocument("/parts/Bolt.ipt", DocumentTypeEnum.kPartDocumentObject),
                (name, args) => name == "get_PropertySets" ? NewPropertySets(new Dictionary<string, object> { { ProjectSet + ".Part Number", "B-8" } }) : Pass);
            var boltDefinition = HostObject.Create<PartComponentDefinition>((name, args) =>
                name == "get_Document" ? boltDoc : throw new NotSupportedException(name));
            var bolt = HostObject.Create<ComponentOccurrence>((name, args) =>
            {
                switch (name)
                {
                    case "get_Name": return "Bolt:1";
                    case "get_Suppressed": return false;
                    case "get_DefinitionDocumentType": return DocumentTypeEnum.kPartDocumentObject;
                    case "get_IsiPartMember": return true;
                    case "get_Definition": return boltDefinition;
                    case "ChangeRowOfiPartMember":
                        // An unknown row throws COMException before the log line, so the log holds
                        // only rows the mock accepted.
                        if (!rowNames.Contains(args[0])) throw new COMException("no row " + args[0]);
                        _calls.Add("Bolt:1 row " + args[0]);
                        return null;
                    default: throw new NotSupportedException(name);
                }
            });
            // The only occurrence, found by the exact name "Bolt:1".
            var occurrences = List<ComponentOccurrences, ComponentOccurrence>(new[] { bolt }, o => o.Name);
            var row = HostObject.Create<BOMRow>((name, args) =>
            {
                switch (name)
                {
                    // The row's one definition is the bolt's, whose document holds Part Number
                    // "B-8".
                    case "get_ComponentDefinitions": return List<ComponentDefinitionsEnumerator, ComponentDefinition>(new[] { boltDefinition }, d => "");
                    case "get_BOMStructure": return BOMStructureEnum.kNormalBOMStructure;
                    default:
                        // Every other member maps to bomRow by the name after its 4-character get_
                        // or set_ prefix, so set_TotalQuantity writes bomRow["TotalQuantity"]; a
                        // get_ of a key not in bomRow throws KeyNotFoundException.
                        if (name.StartsWith("set_")) { bomRow[name.Substring(4)] = args[0]; return null; }
                        return bomRow[name.Substring(4)];
                }
            });
            var structured = Answer<BOMView>(new Dictionary<string, object>
            {
                { "get_ViewType", BOMViewTypeEnum.kStructuredBOMViewType },
                { "get_BOMRows", List<BOMRowsEnumerator, BOMRow>(new[] { row }, r => "") },
            });
            // One view, the structured one, named "Structured" in the views list.
            var bom = Answer<BOM>(new Dictionary<string, object> { { "get_BOMViews", List<BOMViews, BOMView>(new[] { structured }, v => "Structured") } });
            var parameters = HostObject.Create<Inventor.Parameters>((name, args) =>
                name == "GetEnumerator" ? new object[0].GetEnumerator() : throw new NotSupportedException(name));
            // ModelStates answers null; the constraint Mate:1 starts suppressed and the joint
            // Rotational:1 does not.
            var definition = Answer<AssemblyComponentDefinition>(new Dictionary<string, object>
            {
                { "get_Occurrences", occurrences }, { "get_BOM", bom }, { "get_Parameters", parameters }, { "get_ModelStates", null },
                { "get_Constraints", List<AssemblyConstraints, AssemblyConstraint>(new[] { NewSuppressible<AssemblyConstraint>("Mate:1", true) }, c => c.Name) },
                { "get_iMateResults", List<iMateResults, iMateResult>(new iMateResult[0], r => r.Name) },
                { "get_Joints", List<AssemblyJoints, AssemblyJoint>(new[] { NewSuppressible<AssemblyJoint>("Rotational:1", false) }, j => j.Name) },
            });
            PropertySets sets = NewPropertySets(values);
            return Extend<AssemblyDocument>(Host.NewDocument("/assemblies/Frame.iam", DocumentTypeEnum.kAssemblyDocumentObject),
                (name, args) => name == "get_ComponentDefinition" ? definition : name == "get_PropertySets" ? sets : Pass);
        }

        /// <summary>
        /// A constraint or joint of the host, which records its suppression in the calls. (The
        /// host's constraints are set through late binding, which only the host's own objects
        /// answer; a rule here reads them.)
        /// </summary>
        private T NewSuppressible<T>(string itemName, bool suppressed)
        {
            return HostObject.Create<T>((name, args) =>
            {
                switch (name)
                {
                    case "get_Name": return itemName;
                    case "get_Suppressed": return suppressed;
                    case "set_Suppressed": suppressed = (bool)args[0]; _calls.Add(itemName + ".Suppressed=" + suppressed); return null;
                    default: throw new NotSupportedException(name);
                }
            });
        }

        [Fact]
        public void ARuleReadsAssemblyConstraintsAndSuppressesJointsByName()
        {
            AssemblyDocument assembly = NewAssembly(new Dictionary<string, object>(), new string[0], new Dictionary<string, object>());
            PartDocument part = NewPart(new Dictionary<string, object>(), new PartFeature[0]);

            // Mate:1 is suppressed, so Not get_IsActive is True, and Rotational:1 is not, so the
            // rule suppresses the joint.
            Assert.Equal(0, Run(assembly, "Follow",
                "If Not Constraint.get_IsActive(\"Mate:1\") And Not Joint.get_Suppressed(\"Rotational:1\") Then Joint.set_SuppressedInSubassembly(\"\", \"Rotational:1\", True)\r\n"));
            // An unknown constraint fails the rule and its name reaches the log.
            Assert.Equal(RuleVisitorRunner.RuleRuntimeError, Run(assembly, "Unknown", "Constraint.set_IsActive(\"Flush:9\", False)\r\n"));
            Assert.Contains("Flush:9", iLogicCentral.Instance.RuleExceptionsLog.Exceptions.Last().Message);
            // There is no joint Slider:1.
            Assert.Equal(RuleVisitorRunner.RuleRuntimeError, Run(assembly, "NoJoint", "Joint.set_IsActive(\"Slider:1\", False)\r\n"));
            // A part has no assembly constraints, so Constraint fails there.
            Assert.Equal(RuleVisitorRunner.RuleRuntimeError, Run(part, "InPart", "Constraint.set_IsActive(\"Mate:1\", False)\r\n"));

            // Only the joint's change reached a setter.
            Assert.Equal(new[] { "Rotational:1.Suppressed=True" }, _calls);
        }

        [Fact]
        public void ARuleChangesTheMemberRowOfAnIPartComponent()
        {
            AssemblyDocument assembly = NewAssembly(new Dictionary<string, object>(), new[] { "Bolt-M8", "Bolt-M10" }, new Dictionary<string, object>());

            Assert.Equal(0, Run(assembly, "Size", "iPart.ChangeRow(\"Bolt:1\", \"Bolt-M8\")\r\n"));
            // The mock refuses rows not in rowNames.
            Assert.Equal(RuleVisitorRunner.RuleRuntimeError, Run(assembly, "NoRow", "iPart.ChangeRow(\"Bolt:1\", \"Bolt-M99\")\r\n"));
            // There is no occurrence Nut:1.
            Assert.Equal(RuleVisitorRunner.RuleRuntimeError, Run(assembly, "NoPart", "iPart.ChangeRow(\"Nut:1\", \"Bolt-M8\")\r\n"));

            Assert.Equal(new[] { "Bolt:1 row Bolt-M8" }, _calls);
            // NoPart's failure was logged last, so the second-to-last entry belongs to the refused
            // row.
            Assert.Contains("Bolt-M99", iLogicCentral.Instance.RuleExceptionsLog.Exceptions.Reverse().Skip(1).First().Message);
        }

        [Fact]
        public void ARuleOverridesTheBomQuantityOfAPartNumberAndCalculatingItClearsTheOverride()
        {
            var values = new Dictionary<string, object>();
            // The BOM row holds strings; the quantity starts as "2" and not overridden.
            var bomRow = new Dictionary<string, object> { { "TotalQuantity", "2" }, { "TotalQuantityOverridden", false } };
            AssemblyDocument assembly = NewAssembly(values, new string[0], bomRow);

            // Part number "b-8" matches "B-8", and the quantity 6 is written as the string "6".
            Assert.Equal(0, Run(assembly, "Override", "ThisBOM.OverrideQuantity(\"Structured\", \"b-8\", 6)\r\n"));
            Assert.Equal("6", bomRow["TotalQuantity"]);

            // Marked overridden by hand to check that CalculateQuantity clears the flag.
            bomRow["TotalQuantityOverridden"] = true;
            Assert.Equal(0, Run(assembly, "Count", "iProperties.set_Value(\"Custom\", \"Bolts\", ThisBOM.CalculateQuantity(\"Structured\", \"B-8\"))\r\n"));
            Assert.Equal(false, bomRow["TotalQuantityOverridden"]);
            // The mock does not recompute, so the quantity read back is the "6" set before.
            Assert.Equal("6", values[UserSet + ".Bolts"]);

            // No row's part number is N-1.
            Assert.Equal(RuleVisitorRunner.RuleRuntimeError, Run(assembly, "Unknown", "ThisBOM.OverrideQuantity(\"Structured\", \"N-1\", 1)\r\n"));
        }
    }
}
