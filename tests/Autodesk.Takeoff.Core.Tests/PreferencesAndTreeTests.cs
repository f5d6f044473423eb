/*
 * Runs the preferences command against fake settings and a real event manager, and fills a report
 * tree from a source tree built with factory entities. Settings backs the fake settings with a
 * plain dictionary, so a test can read afterwards what the dialog stored and count the saves.
 * RunPreferences starts a polling timer before the command runs; the timer hands the open dialog
 * to the test's user actions, which end by pressing OK or Cancel. The tree test adds a child
 * before its parent, then hides and shows the child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Events;
using Autodesk.Takeoff.Core.Framework;
using Autodesk.Takeoff.Core.Framework.UI;
using Autodesk.Takeoff.Core.Reports.UI;
using Autodesk.Takeoff.DataModel.Entities;
using DevExpress.XtraTreeList.Nodes;
using Xunit;

#pragma warning disable 618 // the factory is marked for builders only

namespace Autodesk.Takeoff.Core.Tests
{
    // The preferences command's dialog shows the user's settings and the alerts' show/hide checks as stored; OK stores them
    // (an "...Invisible" alert in the opposite sense) and saves the local settings, Cancel stores nothing; either way the
    // preference change is announced. The report tree places an added node under its entity's parent, moving a child added
    // before its parent, and hides a parent left with no shown child.
    public class PreferencesAndTreeTests
    {
        /// <summary>
        /// Each key of values gets a getter that reads the dictionary when it is called, and a set_
        /// setter that writes back to it, so a value the dialog stores is seen by later reads and
        /// by the test. SaveLocalSettings only appends one entry to saves per call.
        /// </summary>
        private static ITakeoffSettings Settings(Dictionary<string, object> values, List<string> saves)
        {
            Dictionary<string, object> answers = new Dictionary<string, object> { { "SaveLocalSettings", (Func<object[], object>)(a => { saves.Add("save"); return null; }) } };
            foreach (string name in values.Keys.ToList())
            {
                // foreach gives every pass its own name variable, so each handler stays bound to
                // its own key.
                answers[name] = (Func<object[], object>)(a => values[name]);
                answers["set_" + name] = (Func<object[], object>)(a => { values[name] = a[0]; return null; });
            }
            return Fake<ITakeoffSettings>.Of(answers);
        }

        /// <summary>
        /// Returns how many times PreferenceChanged was raised while the command ran; the fake
        /// instance reaches the real event manager through its fake core.
        /// </summary>
        private static int RunPreferences(ITakeoffSettings settings, Action<PreferenceDlg> user)
        {
            CoreEventManager events = new CoreEventManager();
            int changes = 0;
            events.PreferenceChanged += (s, e) => changes++;
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object>
            {
                { "TakeoffSettings", settings },
                { "TakeoffForm", Fake<ITakeoffForm>.Of() },
                { "TakeoffCore", Fake<ITakeoffCore>.Of(new Dictionary<string, object> { { "CoreEventManager", events } }) },
            });
            // A Windows Forms timer ticks on the message loop that runs while the dialog is open,
            // so the user actions run from inside Execute; every 100 ms it looks again until the
            // dialog appears.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                PreferenceDlg dlg = Application.OpenForms.OfType<PreferenceDlg>().FirstOrDefault();
                if (dlg != null)
                {
                    // Stopped before the actions so they run once and not again on later ticks.
                    timer.Stop();
                    user(dlg);
                }
            };
            try
            {
                timer.Start();
                new PreferencesCommand(instance).Execute();
            }
            finally
            {
                timer.Dispose();
            }
            return changes;
        }

        /// <summary>
        /// Searches only the children of the tree's first root; Single throws unless exactly one
        /// child shows that text, and the node's Tag must hold its NodeExtraProperties.
        /// </summary>
        private static PreferencesTreeList.NodeExtraProperties Alert(PreferenceDlg dlg, string name)
        {
            PreferencesTreeList list = dlg.Controls.OfType<PreferencesTreeList>().Single();
            return (PreferencesTreeList.NodeExtraProperties)list.Nodes[0].Nodes.Single(n => n.GetDisplayText(0) == name).Tag;
        }

        [Fact]
        public void PreferencesAreShownAsStoredAndOkStoresAndSavesThem()
        {
            Dictionary<string, object> values = new Dictionary<string, object>
            {
                { "UserName", "Ann" }, { "Company", "Builders" }, { "ShowAlertForDeletingInstance", true }, { "TLPAlertTakeoffObjectConflictDlgInvisible", true },
            };
            List<string> saves = new List<string>();
            // These start opposite to the expected readings, so the assertions cannot pass unless
            // the callback ran.
            bool conflictShown = true, deletingShown = false;
            string shownName = null;
            int changes = RunPreferences(Settings(values, saves), dlg =>
            {
                shownName = dlg.Controls.OfType<TextBox>().First().Text;
                // The conflict alert is stored under an Invisible key set to true, so it should
                // show unchecked; the deleting alert is stored as shown.
                conflictShown = Alert(dlg, "Item and object type conflict").Show;
                deletingShown = Alert(dlg, "Deleting instances").Show;
                dlg.Controls.OfType<TextBox>().First().Text = "Bob";
                Alert(dlg, "Item and object type conflict").Show = true;
                Alert(dlg, "Deleting instances").Show = false;
                ((Button)dlg.AcceptButton).PerformClick();
            });

            Assert.Equal("Ann", shownName);
            Assert.False(conflictShown);
            Assert.True(deletingShown);
            Assert.Equal("Bob", values["UserName"]);
            // Checking the conflict alert stores its Invisible key as false, the opposite sense of
            // Show.
            Assert.Equal(false, values["TLPAlertTakeoffObjectConflictDlgInvisible"]);
            Assert.Equal(false, values["ShowAlertForDeletingInstance"]);
            Assert.Single(saves);
            Assert.Equal(1, changes);
        }

        [Fact]
        public void CancelledPreferencesStoreNothingButAreAnnounced()
        {
            // The name edit below must not reach the store once Cancel is pressed.
            Dictionary<string, object> values = new Dictionary<string, object> { { "UserName", "Ann" }, { "Company", "" } };
            List<string> saves = new List<string>();
            int changes = RunPreferences(Settings(values, saves), dlg =>
            {
                dlg.Controls.OfType<TextBox>().First().Text = "Bob";
                ((Button)dlg.CancelButton).PerformClick();
            });

            Assert.Equal("Ann", values["UserName"]);
            Assert.Empty(saves);
            Assert.Equal(1, changes);
        }

        [Fact]
        public void ChildAddedBeforeItsParentMovesUnderItAndHidingItHidesTheEmptyParent()
        {
            ILinearTakeoffItem item = TakeoffEntityFactory.CreateLinearItemEntity("Baseboard");
            ILinearTakeoffObject line = TakeoffEntityFactory.CreateLinearObjectEntity("Line 1", Guid.NewGuid().ToString());
            ((TakeoffEntity)item).AppendChild(line);
            using (ReportTreeList source = new ReportTreeList())
            using (ReportTreeList report = new ReportTreeList())
            {
                TreeListNode itemNode = source.AppendNode(new object[] { "Baseboard" }, null);
                itemNode.Tag = item;
                TreeListNode lineNode = source.AppendNode(new object[] { "Line 1" }, itemNode);
                lineNode.Tag = line;

                // The item is not yet in the report, so the line's node goes in at the root.
                report.AddNode(lineNode);
                Assert.Null(report.GetNodeByEntity(line).ParentNode);
                // Adding the item moves the existing line node under it rather than adding a
                // second copy, as the node count of two shows.
                report.AddNode(itemNode);
                TreeListNode reportItem = report.GetNodeByEntity(item);
                TreeListNode reportLine = report.GetNodeByEntity(line);
                Assert.Same(reportItem, Assert.Single(report.Nodes));
                Assert.Same(reportItem, reportLine.ParentNode);
                Assert.Equal(2, report.AllNodes.Count);

                // Hiding the only child leaves the item with no shown child, so the item is hidden
                // too.
                report.DisplayNode(reportLine, false, true, null, null, false, false);
                Assert.False(reportLine.Visible);
                Assert.False(reportItem.Visible);
                // Showing the child by its node Id brings its parent back.
                report.DisplayNodes(new List<int> { reportLine.Id }, true, true, null, null, false, false);
                Assert.True(reportLine.Visible);
                Assert.True(reportItem.Visible);
            }
        }
    }
}
