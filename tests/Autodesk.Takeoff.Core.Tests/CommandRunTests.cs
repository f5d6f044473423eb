/*
 * Runs three undoable commands against fakes that record their calls. Entity creation is checked
 * for the order of its tree, database, event and selection steps on both Execute and Undo. Adding
 * a template is checked for the folder offered, the arguments passed on and the folder remembered
 * afterwards. Deleting a zone from a real ZoneProcessor is checked for its removal and its return.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Commands.Undoable;
using Autodesk.Takeoff.DataModel.Entities;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // Commands run through ACommand.Execute, as the command stack runs them, which passes the diagnostics monitor.
    public class CommandRunTests
    {
        [Fact]
        public void CreatedEntityIsAddedStoredAnnouncedAndSelectedUntilUndone()
        {
            ILinearTakeoffItem item = TakeoffEntityFactory.CreateLinearItemEntity("Baseboard");
            ILinearTakeoffObject line = TakeoffEntityFactory.CreateLinearObjectEntity("Line 1", Guid.NewGuid().ToString());
            List<string> calls = new List<string>();
            // The fake AddEntity and RemoveEntity really change the tree, so the parent link can
            // be asserted afterwards.
            ITakeoffEntityProcessor processor = Fake<ITakeoffEntityProcessor>.Of(new Dictionary<string, object>
            {
                { "AddEntity", (Func<object[], object>)(a => { ((TakeoffEntity)a[0]).AppendChild((ITakeoffEntity)a[1]); calls.Add("add"); return true; }) },
                { "RemoveEntity", (Func<object[], object>)(a => { ((TakeoffEntity)item).RemoveChild((ITakeoffEntity)a[0]); calls.Add("remove"); return null; }) },
            });
            ITakeoffEntityDBHelper db = Fake<ITakeoffEntityDBHelper>.Of(new Dictionary<string, object>
            {
                { "Store", (Func<object[], object>)(a => { calls.Add("store " + ((ITakeoffEntity)a[0]).Name); return true; }) },
                { "Delete", (Func<object[], object>)(a => { calls.Add("delete " + ((ITakeoffEntity)a[0]).Name); return true; }) },
            });
            // Each Notify call records its event name in the same list as the tree and database
            // calls, so their relative order can be checked.
            ITakeoffEventManager events = Fake<ITakeoffEventManager>.Of(new Dictionary<string, object> { { "Notify", (Func<object[], object>)(a => { calls.Add((string)a[0]); return null; }) } });
            List<object> selected = new List<object>();
            ITakeoffSelectionSet selection = Fake<ITakeoffSelectionSet>.Of(new Dictionary<string, object> { { "Select", (Func<object[], object>)(a => { selected.Add(a[0]); return null; }) } });
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object> { { "TakeoffEntityDbHelper", db }, { "TakeoffEventManager", events }, { "SelectionSet", selection } });
            ITakeoffProject project = Fake<ITakeoffProject>.Of(new Dictionary<string, object> { { "EntityProcessor", processor } });
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core }, { "ActiveProject", project } });

            CreateTakeoffEntityCmd command = new CreateTakeoffEntityCmd(instance, line, item, true);
            command.Execute();
            Assert.Same(item, line.Parent);
            // Execute attaches in the tree, stores in the database, announces CreateEntity, then
            // sets the last-modified time; Undo below runs the mirror steps in the same order.
            Assert.Equal(new[] { "add", "store Line 1", "CreateEntity", "SetLastModifiedTime" }, calls);
            Assert.Same(line, Assert.Single(selected));

            calls.Clear();
            command.Undo();
            Assert.Equal(new[] { "remove", "delete Line 1", "DeleteEntity", "SetLastModifiedTime" }, calls);
            // Undo calls Select a second time, with null.
            Assert.Null(selected[1]);
        }

        [Fact]
        public void AddedTemplateKeepsWhatTheProjectHoldsAndItsFolderIsRemembered()
        {
            // The file need not exist: SelectTemplate is faked to return this path, and only its
            // folder is checked afterwards.
            string file = Path.Combine(Path.GetTempPath(), "catalogs", "walls.tkt");
            Dictionary<string, object> settingValues = new Dictionary<string, object> { { "RecentBrowseTemplatePath", "/templates" } };
            // The getter and setter share one dictionary entry, so the value the command stores
            // can be read back.
            ITakeoffSettings settings = Fake<ITakeoffSettings>.Of(new Dictionary<string, object>
            {
                { "RecentBrowseTemplatePath", (Func<object[], object>)(a => settingValues["RecentBrowseTemplatePath"]) },
                { "set_RecentBrowseTemplatePath", (Func<object[], object>)(a => { settingValues["RecentBrowseTemplatePath"] = a[0]; return null; }) },
            });
            List<object[]> applied = new List<object[]>();
            string offered = null;
            ITakeoffCore core = Fake<ITakeoffCore>.Of(new Dictionary<string, object>
            {
                { "SelectTemplate", (Func<object[], object>)(a => { offered = (string)a[0]; return file; }) },
                { "ApplyTemplate", (Func<object[], object>)(a => { applied.Add(a); return null; }) },
            });
            // No project is faked, because adding a template goes only through the core and the
            // settings.
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", core }, { "TakeoffSettings", settings } });

            new AddTemplateCommand(instance).Execute();
            Assert.Equal("/templates", offered);
            object[] args = Assert.Single(applied);
            // The template is applied with false and MergeChoice.LeaveExisting, which is what
            // leaves entries the project already holds as they are.
            Assert.Equal(new object[] { file, false, MergeChoice.LeaveExisting }, args);
            // For example, a pick of <temp>/catalogs/walls.tkt makes <temp>/catalogs the
            // remembered folder, replacing /templates.
            Assert.Equal(Path.GetDirectoryName(file), settingValues["RecentBrowseTemplatePath"]);
        }

        [Fact]
        public void DeletedZoneIsBackAfterUndo()
        {
            List<string> notices = new List<string>();
            Dictionary<string, object> core = new Dictionary<string, object>
            {
                { "TakeoffEventManager", Fake<ITakeoffEventManager>.Of(new Dictionary<string, object> { { "Notify", (Func<object[], object>)(a => { notices.Add((string)a[0]); return null; }) } }) },
            };
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", Fake<ITakeoffCore>.Of(core) } });
            ZoneProcessor zones = new ZoneProcessor(instance);
            // Registered on the core after construction, because the processor takes the instance
            // in its constructor; the delete command reaches it through the core.
            core["ZoneProcessor"] = zones;
            // GetZone finds a zone by its section href and name.
            Zone zone = new Zone(7, "sheet-1.dwf", "Zone_1", new List<int>());
            zones.AddZone(zone);

            DeleteZoneCommand command = new DeleteZoneCommand(instance, zone);
            command.Execute();
            Assert.Null(zones.GetZone("sheet-1.dwf", "Zone_1"));

            command.Undo();
            Assert.Same(zone, zones.GetZone("sheet-1.dwf", "Zone_1"));
            // Delete and then undo announce DeleteZone and then CreateZone, so the restored zone
            // is announced as newly created.
            Assert.Equal(new[] { "DeleteZone", "CreateZone" }, notices);
        }
    }
}
