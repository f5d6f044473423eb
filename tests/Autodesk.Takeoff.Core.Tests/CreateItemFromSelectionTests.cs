/*
 * Runs the "create item from selection" command handler on a selection that holds an item together
 * with that item's own object. It checks which entity type the handler offers in the dialog it
 * opens, and that the selection is left as it was. The instance, core, project, settings and
 * selection set are Fake objects built from dictionaries of member values. The instance and the
 * core refer to each other, and the project refers to the processor. A real TakeoffEntityProcessor
 * holds the item and its line object. A Windows Forms timer answers the modal dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Common.Events;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.CommandHandlers;
using Autodesk.Takeoff.Core.Entities;
using Autodesk.Takeoff.Core.Entities.UI;
using Autodesk.Takeoff.DataModel.Processor;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // "Create item from selection" takes the selected objects; other selected entities are left out.
    public class CreateItemFromSelectionTests
    {
        [Fact]
        public void AnItemSelectedAlongWithItsObjectsIsLeftOut()
        {
            // The selection set's SelectedEntity returns a read-only view of this list, so the
            // entities added to it later are what the handler sees.
            List<ITakeoffEntity> selected = new List<ITakeoffEntity>();
            Dictionary<string, object> project = new Dictionary<string, object> { { "ProjectSettings", Fake<ITakeoffProjectSettings>.Of() } };
            Dictionary<string, object> core = new Dictionary<string, object>
            {
                { "TakeoffEventManager", Fake<ITakeoffEventManager>.Of() },
                { "TakeoffInstanceEditor", Fake<ITakeoffInstanceEditor>.Of() },
                { "SelectionSet", Fake<ITakeoffSelectionSet>.Of(new Dictionary<string, object> { { "SelectedEntity", (Func<object[], object>)(a => selected.AsReadOnly()) } }) },
            };
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object> { { "TakeoffCore", Fake<ITakeoffCore>.Of(core) }, { "ActiveProject", Fake<ITakeoffProject>.Of(project) }, { "TakeoffSettings", Fake<ITakeoffSettings>.Of() } });
            // The core needs the instance and the instance needs the core, so this entry is added
            // once both exist.
            core["TakeoffInstance"] = instance;
            TakeoffEntityProcessor processor = new TakeoffEntityProcessor(instance);
            // The processor needs the instance, so it is put into the project's dictionary after
            // it is built.
            project["EntityProcessor"] = processor;
            ITakeoffItem baseboard = TakeoffEntityBuilder.CreateTakeoffItem(instance, TakeoffEntityType.Linear, "Baseboard");
            // A null parent adds the item at the top of the tree.
            Assert.True(processor.AddEntity(null, baseboard));
            ITakeoffObject line = TakeoffEntityBuilder.CreateTakeoffObject(instance, TakeoffEntityType.Linear, EntitySource.Manual);
            // The line object goes under the item, so the selection holds an item and one of its
            // own objects.
            Assert.True(processor.AddEntity(baseboard, line));
            selected.Add(baseboard);
            selected.Add(line);
            TakeoffEntityType offered = TakeoffEntityType.None;
            // OnCommand shows a modal TakeoffObjectDlg and does not return until it closes. A
            // Forms timer ticks on the UI thread while the dialog pumps messages, so the tick can
            // find the dialog among the open forms.
            Timer user = new Timer { Interval = 100 };
            user.Tick += (s, e) =>
            {
                TakeoffObjectDlg dialog = Application.OpenForms.OfType<TakeoffObjectDlg>().FirstOrDefault();
                if (dialog != null)
                {
                    // The timer stops before the dialog closes, so no later tick acts on another
                    // form.
                    user.Stop();
                    // Records the type the dialog was opened with before closing it.
                    offered = dialog.InitialEntityType;
                    dialog.Close();
                }
            };
            user.Start();

            // Blocks until the timer has closed the dialog.
            new CreateItemFromSelectionCmdHandler(instance).OnCommand(null);
            user.Dispose();

            // Linear is the type of the selected line object, which is what the dialog is offered.
            Assert.Equal(TakeoffEntityType.Linear, offered);
            // The handler does not change the selection list: both entities are still there, in
            // the same order.
            Assert.Equal(new ITakeoffEntity[] { baseboard, line }, selected);
        }
    }
}
