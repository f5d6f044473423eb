/*
 * Tests of names given to a part's faces and edges. The constructor activates the add-in and
 * builds a fake part whose attribute manager searches the attribute sets of every entity made by
 * NewEntity. The part's definition holds the work planes YZ, XZ, XY and Base, the work point
 * Origin and no parameters. Every entity's Parent is _body, whose definition leads back to _part.
 * The tests name entities through the automation API, the entity name list and the naming helpers,
 * run a rule that places a work plane by face names, and check the VB lines that capture a drawing
 * curve.
 */
using Autodesk.iLogic.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;
using iLogic;
using iLogic.CaptureCurrentState;
using iLogic.EntityNameStorage;
using iLogic.RuleStorage;
using Autodesk.iLogic.Core.ManagedDrawing;
using Autodesk.iLogic.Core.RuleProcessing;
using Xunit;

namespace Autodesk.iLogic.Core.Tests
{
    /// <summary>
    /// Names given to a part's faces and edges: kept on the entities themselves, unique in the
    /// part without regard to case, apart from the work features' names, and found by the rules
    /// that name model entities.
    /// </summary>
    [Collection("iLogicCentral")]
    public class NamedEntityTests : IDisposable
    {
        /// <summary>
        /// Every entity made by NewEntity; FindAttributeSets searches only these.
        /// </summary>
        private readonly List<object> _entities = new List<object>();
        /// <summary>
        /// Calls made on the Base plane, other than reading its name, recorded as
        /// "Method(argName,argName)".
        /// </summary>
        private readonly List<string> _calls = new List<string>();
        private readonly PartDocument _part;
        private readonly SurfaceBody _body;
        private readonly ApplicationAddInServer _addIn;

        public NamedEntityTests()
        {
            Application app = Host.NewDesktopApplication(new HostEvents());
            var site = HostObject.Create<ApplicationAddInSite>((name, args) =>
                name == "get_Application" ? app : throw new NotSupportedException(name));
            _addIn = (ApplicationAddInServer)Activator.CreateInstance(Type.GetType("Autodesk.iLogic.Core.iLogicAddIn, Autodesk.iLogic.Core", true));
            _addIn.Activate(site, true);

            // The host's search for attribute sets: by set name and attribute name.
            var attributes = HostObject.Create<AttributeManager>((name, args) =>
            {
                // args[0] is the set name and args[1] an attribute name; a set is found when it
                // has that name and holds that attribute.
                if (name != "FindAttributeSets")
                    throw new NotSupportedException(name);
                var found = _entities.SelectMany(e => ((AttributeSets)((dynamic)e).AttributeSets).Cast<AttributeSet>())
                    .Where(set => set.Name == (string)args[0] && set.NameIsUsed[(string)args[1]]).ToList();
                return HostObject.Create<AttributeSetsEnumerator>((n, a) =>
                    n == "get_Count" ? found.Count : n == "GetEnumerator" ? (object)found.GetEnumerator() : throw new NotSupportedException(n));
            });
            // Every member except Name is recorded and returns null, so the test can see how a
            // rule redefined this plane.
            var basePlane = HostObject.Create<WorkPlane>((name, args) =>
            {
                if (name == "get_Name") return "Base";
                _calls.Add(name + "(" + string.Join(",", args.Select(EntityNameUtil.GetEntityName)) + ")");
                return null;
            });
            // Through Collection these are items 1 to 4 and can also be looked up by name; "Base"
            // is the plane that records calls.
            WorkPlane[] planes = { Named<WorkPlane>("YZ"), Named<WorkPlane>("XZ"), Named<WorkPlane>("XY"), basePlane };
            // An empty parameter list: the enumeration yields nothing.
            var parameters = HostObject.Create<Inventor.Parameters>((name, args) =>
                name == "GetEnumerator" ? new object[0].GetEnumerator() : throw new NotSupportedException(name));
            var definition = HostObject.Create<PartComponentDefinition>((name, args) =>
            {
                switch (name)
                {
                    case "get_WorkPlanes": return Collection<WorkPlanes, WorkPlane>(planes);
                    case "get_WorkAxes": return Collection<WorkAxes, WorkAxis>(new WorkAxis[0]);
                    case "get_WorkPoints": return Collection<WorkPoints, WorkPoint>(new[] { Named<WorkPoint>("Origin") });
                    // _part is read when the call comes, after the constructor has assigned it.
                    case "get_Document": return _part;
                    case "get_Parameters": return parameters;
                    // No model states, and the part is not a model-state member.
                    case "get_ModelStates": return null;
                    case "get_IsModelStateMember": return false;
                    default: throw new NotSupportedException(name);
                }
            });
            Document doc = Host.NewDocument("/parts/Block.ipt", DocumentTypeEnum.kPartDocumentObject);
            _body = HostObject.Create<SurfaceBody>((name, args) => name == "get_ComponentDefinition" ? definition : throw new NotSupportedException(name));
            // The part answers ComponentDefinition and AttributeManager itself and forwards
            // everything else to doc by reflection. It searches Document's inherited interfaces
            // and then Document itself, since GetMethod on an interface type does not search the
            // interfaces it inherits.
            _part = HostObject.Create<PartDocument>((name, args) =>
                name == "get_ComponentDefinition" ? definition : name == "get_AttributeManager" ? (object)attributes
                : typeof(Document).GetInterfaces().Concat(new[] { typeof(Document) }).Select(t => t.GetMethod(name)).First(m => m != null).Invoke(doc, args));
        }

        public void Dispose()
        {
            _addIn.Deactivate();
        }

        /// <summary>
        /// An object that answers only Name; any other member throws.
        /// </summary>
        private static T Named<T>(string featureName) where T : class
        {
            return HostObject.Create<T>((name, args) => name == "get_Name" ? featureName : throw new NotSupportedException(name));
        }

        /// <summary>
        /// A host collection: Item takes a 1-based int index or a name, and an unknown name throws
        /// ArgumentException; Count and enumeration come from the array.
        /// </summary>
        private static TList Collection<TList, T>(T[] items)
        {
            return HostObject.Create<TList>((name, args) =>
            {
                switch (name)
                {
                    case "get_Item":
                        if (args[0] is int i) return items[i - 1];
                        object found = items.FirstOrDefault(f => ((dynamic)f).Name == (string)args[0]);
                        return found ?? throw new ArgumentException((string)args[0]);
                    case "get_Count": return items.Length;
                    case "GetEnumerator": return items.GetEnumerator();
                    default: throw new NotSupportedException(name);
                }
            });
        }

        private T NewEntity<T>() where T : class
        {
            // The lambda captures sets, which is assigned only after the entity exists, because
            // NewAttributeSets needs the entity.
            AttributeSets sets = null;
            T entity = HostObject.Create<T>((name, args) =>
                name == "get_AttributeSets" ? sets : name == "get_Parent" ? (object)_body : throw new NotSupportedException(name));
            sets = Host.NewAttributeSets(entity);
            // Registering the entity makes its attribute sets visible to FindAttributeSets.
            _entities.Add(entity);
            return entity;
        }

        [Fact]
        public void NamedEntitiesOfTheAutomationApiNameFindAndUnnameAFace()
        {
            Face face = NewEntity<Face>();
            NamedEntities names = ((iLogicExternalApi)_addIn.Automation).GetNamedEntities(_part);

            names.SetName(face, "Top");

            Assert.Same(face, names.FindEntity("Top"));
            Assert.Equal("Top", names.GetName(face));
            Assert.True(names.NameExists("Top"));
            // After DeleteName, TryGetEntity returns null while FindEntity throws
            // ArgumentException for the same name.
            names.DeleteName(face);
            Assert.Null(names.TryGetEntity("Top"));
            Assert.Throws<ArgumentException>(() => names.FindEntity("Top"));
        }

        [Fact]
        public void AFaceNamedInThePartIsFoundByTheRulesThatNameEntities()
        {
            Face face = NewEntity<Face>();
            new EntityNameUtil(_part).NameEntity(face, "Top");

            // The lookup uses "top" and still finds "Top", so matching ignores case; an unknown
            // name gives null instead of throwing.
            object found = CadMeasure.GetEntityByNameInCompDef(new CadComponentDefinition(_part), "top");

            Assert.Same(face, found);
            Assert.Equal("Top", EntityNameUtil.GetEntityName(face));
            Assert.Null(CadMeasure.GetEntityByNameInCompDef(new CadComponentDefinition(_part), "Bottom"));
        }

        [Fact]
        public void ARulesWorkPlaneIsPlacedOnFacesByTheirNames()
        {
            var names = new EntityNameListAttributeSet(_part, null, null);
            names.Update("Top", NewEntity<Face>());
            names.Update("Bottom", NewEntity<Face>());
            // The rule looks up the plane "Base" by name and redefines it from the faces named Top
            // and Bottom.
            DocumentRuleListUtil.AddRuleWithoutRunning(_part, "Place", "WorkPlane.Redefine(\"Base\", \"Top\", \"Bottom\", Nothing)\r\n", "", new RuleOptions(), true);

            int status = new RuleRunManager(_part, iLogicCentral.Instance).RunRule("Place", null);

            Assert.Equal(0, status);
            // Status 0 and a single recorded call: Base was set by two planes, passed as the two
            // named faces.
            Assert.Equal(new[] { "SetByTwoPlanes(Top,Bottom)" }, _calls);
        }

        [Fact]
        public void NamesAreUniqueApartFromWorkFeaturesAndWithoutControlCharacters()
        {
            Face face = NewEntity<Face>();
            Edge edge = NewEntity<Edge>();
            var names = new EntityNameListAttributeSet(_part, null, null);
            // Changed means a new name was stored.
            Assert.Equal(EntityNameListAttributeSet.UpdateStatus.Changed, names.Update("Top", face));

            // "TOP" clashes with "Top" without regard to case, so the edge cannot take it.
            Assert.Equal(EntityNameListAttributeSet.UpdateStatus.Error, names.Update("TOP", edge));
            // "base" clashes with the work plane Base.
            Assert.Equal(EntityNameListAttributeSet.UpdateStatus.Error, names.Update("base", edge));
            // A name holding a double quote is refused.
            Assert.Equal(EntityNameListAttributeSet.UpdateStatus.Error, names.Update("A\"B", edge));
            // An object that is not an entity cannot be named.
            Assert.Equal(EntityNameListAttributeSet.UpdateStatus.Error, names.Update("Rim", new object()));
            // Giving the same entity its own name again stores nothing.
            Assert.Equal(EntityNameListAttributeSet.UpdateStatus.Unchanged, names.Update("Top", face));
            // Changing only the case on the same entity is a real change.
            Assert.Equal(EntityNameListAttributeSet.UpdateStatus.Changed, names.Update("TOP", face));
            // A fresh list reads the names back from the entities and finds only "TOP", so the
            // case change replaced the name rather than adding one.
            Assert.Equal(new[] { "TOP" }, new EntityNameListAttributeSet(_part, null, null).GetNames());
        }

        [Fact]
        public void AnEmptyNameTakesTheNameAwaySoAnotherEntityMayHaveIt()
        {
            Face face = NewEntity<Face>();
            Edge edge = NewEntity<Edge>();
            var names = new EntityNameListAttributeSet(_part, null, null);
            names.Update("Rim", face);

            // An empty name removes the face's name.
            Assert.Equal(EntityNameListAttributeSet.UpdateStatus.Changed, names.Update("", face));

            Assert.Null(names.GetEntity("Rim"));
            Assert.Equal(string.Empty, names.GetEntityName(face));
            Assert.Equal(EntityNameListAttributeSet.UpdateStatus.Changed, names.Update("Rim", edge));
            // The freed name can go to another entity and is still found without regard to case.
            Assert.Same(edge, names.GetEntity("rim"));
        }

        [Fact]
        public void AutoNamesTakeTheLowestFreeIndexAndKeepAnExistingName()
        {
            Face named = NewEntity<Face>();
            Face other = NewEntity<Face>();
            var names = new EntityNameListAttributeSet(_part, null, null);
            names.Update("Face0", named);

            // A named entity keeps its name; the other face gets Face1 because Face0 is taken.
            Assert.Equal("Face0", new EntityNaming(names, named).AutoName());
            Assert.Equal("Face1", new EntityNaming(names, other).AutoName());
        }

        [Fact]
        public void CapturingGivesAnUnnamedFaceTheNextFreeNameAndKeepsAFacesName()
        {
            Face named = NewEntity<Face>();
            Face unnamed = NewEntity<Face>();
            new EntityNameListAttributeSet(_part, null, null).Update("Face0", named);

            // Capturing behaves like AutoName: the named face keeps Face0 and the unnamed one gets
            // Face1.
            Assert.Equal("Face0", CaptureDrawingCurveState.AddDefaultNameToEntity(named));
            Assert.Equal("Face1", CaptureDrawingCurveState.AddDefaultNameToEntity(unnamed));
            // The new name is stored on the entity, so a later lookup by name finds it.
            Assert.Equal("Face1", EntityNameUtil.GetEntityName(unnamed));
            Assert.Same(unnamed, new EntityNameUtil(_part).FindEntity("Face1"));
        }

        [Fact]
        public void CapturedOccurrencePathsQuoteEachOccurrenceFromTheTopAssembly()
        {
            // The occurrence path from the top assembly: Frame:1, then a name with quotes in it.
            var path = new[] { Named<ComponentOccurrence>("Frame:1"), Named<ComponentOccurrence>("Plate \"A\":2") };
            var occurrence = HostObject.Create<ComponentOccurrence>((name, args) =>
                name == "get_OccurrencePath" ? HostObject.Create<ComponentOccurrencesEnumerator>((n, a) =>
                    n == "GetEnumerator" ? path.GetEnumerator() : throw new NotSupportedException(n)) : throw new NotSupportedException(name));
            // Every member of the assembly throws, so building the path needs only the occurrence.
            var assembly = HostObject.Create<AssemblyDocument>((name, args) => throw new NotSupportedException(name));

            string captured = new CaptureDrawingCurveState(assembly, 0).GetCompOccPath(occurrence);

            // Each name is quoted with inner quotes doubled, and every one, including the last, is
            // followed by ", ".
            Assert.Equal("\"Frame:1\", \"Plate \"\"A\"\":2\", ", captured);
        }

        [Fact]
        public void CapturingADrawingCurveWritesTheLinesThatFindItsSheetViewAndNamedFace()
        {
            Face face = NewEntity<Face>();
            new EntityNameUtil(_part).NameEntity(face, "Top");
            var sheet = Named<Sheet>("Sheet:1");
            var descriptor = HostObject.Create<DocumentDescriptor>((name, args) =>
                name == "get_ReferencedDocument" ? _part : throw new NotSupportedException(name));
            var view = HostObject.Create<DrawingView>((name, args) =>
                name == "get_Name" ? "Front View" : name == "get_Parent" ? sheet
                : name == "get_ReferencedDocumentDescriptor" ? (object)descriptor : throw new NotSupportedException(name));
            var curve = HostObject.Create<DrawingCurve>((name, args) =>
                name == "get_Parent" ? view : name == "get_ModelGeometry" ? (object)face : throw new NotSupportedException(name));
            var segment = HostObject.Create<DrawingCurveSegment>((name, args) =>
                name == "get_Parent" ? curve : throw new NotSupportedException(name));

            // The finder climbs from the segment through the curve to the view and its sheet, and
            // from the view's descriptor to the part and the face's name.
            var finder = new ModelEntityFinder(segment);
            var (sheetLine, sheetVariable) = CaptureStateUtils.GetSheetStatement(finder.Sheet.Name);
            // Each statement's variable feeds the next, so the view is found on Sheet_1 and the
            // intent on Front_View.
            var (viewLine, viewVariable) = CaptureStateUtils.GetDrawingViewStatement(finder.DrawingView.Name, sheetVariable);
            var (intentLine, _) = CaptureStateUtils.GetIntentStatement(finder, viewVariable);

            Assert.Same(face, finder.ModelNativeEntity);
            // The variable name replaces ':' and spaces with '_': "Sheet:1" becomes Sheet_1 and
            // "Front View" becomes Front_View.
            Assert.Equal("Dim Sheet_1 = ThisDrawing.Sheets.ItemByName(\"Sheet:1\")", sheetLine);
            Assert.Equal("Dim Front_View = Sheet_1.DrawingViews.ItemByName(\"Front View\")", viewLine);
            Assert.Equal("Dim Top = Front_View.GetIntent(\"Top\")", intentLine);
        }
    }
}
