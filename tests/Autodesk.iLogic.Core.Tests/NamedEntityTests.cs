using Autodesk.iLogic.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using Inventor;
using iLogic;
using iLogic.EntityNameStorage;
using iLogic.RuleStorage;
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
        private readonly List<object> _entities = new List<object>();
        private readonly List<string> _calls = new List<string>();
        private readonly PartDocument _part;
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
                if (name != "FindAttributeSets")
                    throw new NotSupportedException(name);
                var found = _entities.SelectMany(e => ((AttributeSets)((dynamic)e).AttributeSets).Cast<AttributeSet>())
                    .Where(set => set.Name == (string)args[0] && set.NameIsUsed[(string)args[1]]).ToList();
                return HostObject.Create<AttributeSetsEnumerator>((n, a) =>
                    n == "get_Count" ? found.Count : n == "GetEnumerator" ? (object)found.GetEnumerator() : throw new NotSupportedException(n));
            });
            var basePlane = HostObject.Create<WorkPlane>((name, args) =>
            {
                if (name == "get_Name") return "Base";
                _calls.Add(name + "(" + string.Join(",", args.Select(EntityNameUtil.GetEntityName)) + ")");
                return null;
            });
            WorkPlane[] planes = { Named<WorkPlane>("YZ"), Named<WorkPlane>("XZ"), Named<WorkPlane>("XY"), basePlane };
            var parameters = HostObject.Create<Inventor.Parameters>((name, args) =>
                name == "GetEnumerator" ? new object[0].GetEnumerator() : throw new NotSupportedException(name));
            var definition = HostObject.Create<PartComponentDefinition>((name, args) =>
            {
                switch (name)
                {
                    case "get_WorkPlanes": return Collection<WorkPlanes, WorkPlane>(planes);
                    case "get_WorkAxes": return Collection<WorkAxes, WorkAxis>(new WorkAxis[0]);
                    case "get_WorkPoints": return Collection<WorkPoints, WorkPoint>(new[] { Named<WorkPoint>("Origin") });
                    case "get_Document": return _part;
                    case "get_Parameters": return parameters;
                    case "get_ModelStates": return null;
                    default: throw new NotSupportedException(name);
                }
            });
            Document doc = Host.NewDocument("/parts/Block.ipt", DocumentTypeEnum.kPartDocumentObject);
            _part = HostObject.Create<PartDocument>((name, args) =>
                name == "get_ComponentDefinition" ? definition : name == "get_AttributeManager" ? (object)attributes
                : typeof(Document).GetInterfaces().Concat(new[] { typeof(Document) }).Select(t => t.GetMethod(name)).First(m => m != null).Invoke(doc, args));
        }

        public void Dispose()
        {
            _addIn.Deactivate();
        }

        private static T Named<T>(string featureName) where T : class
        {
            return HostObject.Create<T>((name, args) => name == "get_Name" ? featureName : throw new NotSupportedException(name));
        }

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
            AttributeSets sets = null;
            T entity = HostObject.Create<T>((name, args) => name == "get_AttributeSets" ? sets : throw new NotSupportedException(name));
            sets = Host.NewAttributeSets(entity);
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
            names.DeleteName(face);
            Assert.Null(names.TryGetEntity("Top"));
            Assert.Throws<ArgumentException>(() => names.FindEntity("Top"));
        }

        [Fact]
        public void AFaceNamedInThePartIsFoundByTheRulesThatNameEntities()
        {
            Face face = NewEntity<Face>();
            new EntityNameUtil(_part).NameEntity(face, "Top");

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
            DocumentRuleListUtil.AddRuleWithoutRunning(_part, "Place", "WorkPlane.Redefine(\"Base\", \"Top\", \"Bottom\", Nothing)\r\n", "", new RuleOptions(), true);

            int status = new RuleRunManager(_part, iLogicCentral.Instance).RunRule("Place", null);

            Assert.Equal(0, status);
            Assert.Equal(new[] { "SetByTwoPlanes(Top,Bottom)" }, _calls);
        }

        [Fact]
        public void NamesAreUniqueApartFromWorkFeaturesAndWithoutControlCharacters()
        {
            Face face = NewEntity<Face>();
            Edge edge = NewEntity<Edge>();
            var names = new EntityNameListAttributeSet(_part, null, null);
            Assert.Equal(EntityNameListAttributeSet.UpdateStatus.Changed, names.Update("Top", face));

            Assert.Equal(EntityNameListAttributeSet.UpdateStatus.Error, names.Update("TOP", edge));
            Assert.Equal(EntityNameListAttributeSet.UpdateStatus.Error, names.Update("base", edge));
            Assert.Equal(EntityNameListAttributeSet.UpdateStatus.Error, names.Update("A\"B", edge));
            Assert.Equal(EntityNameListAttributeSet.UpdateStatus.Error, names.Update("Rim", new object()));
            Assert.Equal(EntityNameListAttributeSet.UpdateStatus.Unchanged, names.Update("Top", face));
            Assert.Equal(EntityNameListAttributeSet.UpdateStatus.Changed, names.Update("TOP", face));
            Assert.Equal(new[] { "TOP" }, new EntityNameListAttributeSet(_part, null, null).GetNames());
        }

        [Fact]
        public void AnEmptyNameTakesTheNameAwaySoAnotherEntityMayHaveIt()
        {
            Face face = NewEntity<Face>();
            Edge edge = NewEntity<Edge>();
            var names = new EntityNameListAttributeSet(_part, null, null);
            names.Update("Rim", face);

            Assert.Equal(EntityNameListAttributeSet.UpdateStatus.Changed, names.Update("", face));

            Assert.Null(names.GetEntity("Rim"));
            Assert.Equal(string.Empty, names.GetEntityName(face));
            Assert.Equal(EntityNameListAttributeSet.UpdateStatus.Changed, names.Update("Rim", edge));
            Assert.Same(edge, names.GetEntity("rim"));
        }

        [Fact]
        public void AutoNamesTakeTheLowestFreeIndexAndKeepAnExistingName()
        {
            Face named = NewEntity<Face>();
            Face other = NewEntity<Face>();
            var names = new EntityNameListAttributeSet(_part, null, null);
            names.Update("Face0", named);

            Assert.Equal("Face0", new EntityNaming(names, named).AutoName());
            Assert.Equal("Face1", new EntityNaming(names, other).AutoName());
        }
    }
}
