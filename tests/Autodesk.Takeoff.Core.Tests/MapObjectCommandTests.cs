/*
 * Runs a map command through execute, undo and redo on one faked object with two dimension
 * mappings, of which only the length mapping succeeds. The fake records each value written to the
 * object's length mapping, so the order of that list shows what undo put back and what redo
 * applied.
 */
using System;
using System.Collections.Generic;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Data;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.Utilities.Common;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // Mapping an object's dimensions to drawing properties: undo puts back the mappings that were applied,
    // and redo applies them again.
    public class MapObjectCommandTests
    {
        // The object maps its length but not its area.
        [Fact]
        public void RedoAppliesTheDimensionThatMappedWhenAnotherFailed()
        {
            List<string> lengthMappings = new List<string>();
            // Declared first so that the Equals lambda can refer to the proxy it belongs to.
            ITakeoffObject line = null;
            line = Fake<ITakeoffObject>.Of(new Dictionary<string, object>
            {
                // A dictionary key: the proxy answers Equals and GetHashCode like the object it stands for.
                { "Equals", (Func<object[], object>)(a => ReferenceEquals(a[0], line)) },
                { "GetHashCode", 1 },
                { "EntityHelper", Fake<IEntityHelper>.Of(new Dictionary<string, object> { { "GetMapItem", "Old length" } }) },
                { "DoMapping", (Func<object[], object>)(a => (string)a[0] == "Length") },
                { "set_MapLength", (Func<object[], object>)(a => { lengthMappings.Add((string)a[0]); return null; }) },
                { "LastModifiedTime", new LastModifiedTime(DateTime.Now) },
            });
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object>
            {
                { "TakeoffItemTypeHistory", Fake<ITakeoffItemTypeHistory>.Of() },
                { "TakeoffEventManager", Fake<ITakeoffEventManager>.Of() },
                { "TakeoffEntityDbHelper", Fake<ITakeoffEntityDBHelper>.Of(new Dictionary<string, object>
                    {
                        { "GetMappableObjectProperties", new Dictionary<ITakeoffObject, IList<InstanceDwfProperty>> { { line, new List<InstanceDwfProperty>() } } },
                    }) },
            });
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core } });
            MapObjectCommand map = new MapObjectCommand(instance, new Dictionary<ITakeoffObject, IList<TeltaTro>>
            {
                { line, new List<TeltaTro> { new TeltaTro { DimensionName = "Length", MappingPropertyName = "Width" }, new TeltaTro { DimensionName = "Area", MappingPropertyName = "Size" } } },
            });

            map.Execute();
            map.Undo();
            map.Redo();

            // Trace: execute maps Length through DoMapping and records nothing, undo writes 'Old
            // length', and redo writes 'Width'. No value for Area appears.
            Assert.Equal(new[] { "Old length", "Width" }, lengthMappings);
        }
    }
}
