/*
 * Drives the real new-project wizard with a window timer while the command runs, against a faked
 * core and instance that record what happens. The core's importer creates a real database at the
 * path it is given and reports that path as the project file. The instance opens that path as a
 * TakeoffProject and keeps it as the active project. One test finishes the wizard and checks the
 * file and the opened project; the other checks that bad names are refused with a message and that
 * cancelling creates nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Interfaces.Projects;
using Autodesk.Takeoff.Core.Commands;
using Autodesk.Takeoff.Core.Events;
using Autodesk.Takeoff.Core.Projects;
using Autodesk.Takeoff.DbService;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // The new-project command runs the setup wizard: a name and folder, a template, the finish page.
    // Finishing has the core's importer create the project file, which the command then opens.
    public class NewProjectWizardTests : IDisposable
    {
        /// <summary>
        /// A fresh temporary folder for each test instance, deleted on dispose.
        /// </summary>
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), "wizard-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Members of the core by name. The template setter writes back into this same dictionary,
        /// which is where the test reads the template that was chosen.
        /// </summary>
        private readonly Dictionary<string, object> mCore = new Dictionary<string, object>();
        /// <summary>
        /// Each path the importer was asked to create.
        /// </summary>
        private readonly List<string> mCreated = new List<string>();
        /// <summary>
        /// The text of every message box shown while the wizard ran.
        /// </summary>
        private readonly List<string> mTold = new List<string>();
        private readonly ITakeoffInstance mInstance;
        private ITakeoffProject mActive;
        /// <summary>
        /// Stays empty until a project file is created; the importer's ProjectFile returns whatever
        /// it holds at the moment it is read.
        /// </summary>
        private string mProjectFile = string.Empty;

        public NewProjectWizardTests()
        {
            Directory.CreateDirectory(mFolder);
            CommandStack stack = new CommandStack();
            mCore["ProjectEventManager"] = new ProjectEventManager();
            mCore["TakeoffEntityDbHelper"] = Fake<ITakeoffEntityDBHelper>.Of();
            // Undoable blocks go through a real command stack.
            mCore["OnCommandEvent"] = (Func<object[], object>)(a => { stack.OnCommandEvent((UndoableCommandBlock)a[0]); return null; });
            // No templates are found, so the template page offers none.
            mCore["GetTemplatesInDirectory"] = (Func<object[], object>)(a => new string[0]);
            // The program's importer makes the project database and holds its file.
            mCore["TakeoffFileImport"] = Fake<ITakeoffFileImport>.Of(new Dictionary<string, object>
            {
                { "Init", true },
                { "CreateProjectFile", (Func<object[], object>)(a =>
                    {
                        DbConnection db = new DbConnection();
                        bool made = db.CreateDatabase((string)a[0]);
                        // The database is created and its connection closed; opening the project
                        // later reads the file again.
                        db.Close();
                        mCreated.Add((string)a[0]);
                        mProjectFile = (string)a[0];
                        return made;
                    }) },
                { "ProjectFile", (Func<object[], object>)(a => mProjectFile) },
            });
            mCore["set_InitialTemplate"] = (Func<object[], object>)(a => mCore["InitialTemplate"] = a[0]);
            mInstance = Fake<ITakeoffInstance>.Of(new Dictionary<string, object>
            {
                { "TakeoffCore", Fake<ITakeoffCore>.Of(mCore) },
                { "ActiveProject", (Func<object[], object>)(a => mActive) },
                { "OpenProject", (Func<object[], object>)(a => { mActive = new TakeoffProject(mInstance, (string)a[0]); mActive.Load(); return null; }) },
                { "TakeoffSettings", Fake<ITakeoffSettings>.Of(new Dictionary<string, object> { { "RecentTemplateList", new ArrayList() }, { "RecentFileList", new ArrayList() } }) },
                { "TakeoffForm", Fake<ITakeoffForm>.Of() },
                { "TakeoffApplication", Fake<ITakeoffApplication>.Of(new Dictionary<string, object> { { "SetFileName", true } }) },
            });
            // Set only after the instance exists, because the instance is built from this core.
            mCore["TakeoffInstance"] = mInstance;
        }

        public void Dispose()
        {
            // Stays null when the wizard was cancelled.
            if (mActive != null)
            {
                mActive.Dispose();
            }
            // The project is disposed before its folder is deleted.
            Directory.Delete(mFolder, true);
        }

        // Each tick takes one step: a message box is noted and closed; on the wizard the name page
        // gets the given name, and Next is pressed.
        private void RunWizard(string name, int nextClicks)
        {
            int clicks = 0;
            // A WinForms timer, so its ticks run on the UI thread while the wizard is shown.
            Timer driver = new Timer { Interval = 100 };
            driver.Tick += (s, e) =>
            {
                // Works on a copy because closing a form changes the open-forms collection.
                foreach (Form form in new List<Form>(Application.OpenForms.Cast()))
                {
                    // A form with a private msgbox_text field is taken as a message box. Its text
                    // is kept, it is closed, and the tick ends there.
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                    {
                        mTold.Add((string)text.GetValue(form));
                        form.Close();
                        return;
                    }
                }
                foreach (Form form in new List<Form>(Application.OpenForms.Cast()))
                {
                    if (form.Name != "ProjectSetupWizard")
                    {
                        continue;
                    }
                    // Once Next has been pressed nextClicks times, the wizard is closed.
                    if (clicks == nextClicks)
                    {
                        form.Close();
                        return;
                    }
                    Control[] nameBox = form.Controls.Find("txtProjectName", true);
                    // The name and folder are filled in only while the name page shows its name
                    // box.
                    if (nameBox.Length > 0 && nameBox[0].Visible)
                    {
                        nameBox[0].Text = name;
                        form.Controls.Find("txtLocation", true)[0].Text = mFolder;
                    }
                    clicks++;
                    // Pressed once this tick is over: Mono fires no tick while one is running,
                    // and a refused name opens a message box.
                    Button next = (Button)form.Controls.Find("Next", true)[0];
                    form.BeginInvoke((Action)next.PerformClick);
                    return;
                }
            };
            driver.Start();
            // The command runs the wizard while the timer does the clicking; the timer is stopped
            // once the command returns.
            new NewProjectCommand(mInstance).Execute();
            driver.Stop();
        }

        [Fact]
        public void FinishingTheWizardCreatesTheProjectFileAndOpensIt()
        {
            // Three presses: the name page, the template page and the finish page.
            RunWizard("Tower", 3);

            // The file is named after the project, placed in the chosen folder, with the .d2p
            // extension.
            string file = Path.Combine(mFolder, "Tower.d2p");
            Assert.Equal(new[] { file }, mCreated);
            TakeoffProject project = Assert.IsType<TakeoffProject>(mActive);
            Assert.Equal(TakeoffProjectState.Loaded, project.State);
            Assert.Equal(file, project.FilePath);
            // No template chosen: the project starts from none.
            Assert.Equal(string.Empty, mCore["InitialTemplate"]);
            Assert.Empty(mTold);
        }

        [Fact]
        public void NameWithIllegalCharactersOrAnExistingFileIsRefusedAndCancelCreatesNothing()
        {
            // One press: the name is refused with a message box, the next tick closes that box,
            // and the tick after closes the wizard.
            RunWizard("a|b", 1);
            // An empty file with the wanted name already exists in the folder.
            File.WriteAllText(Path.Combine(mFolder, "Taken.d2p"), string.Empty);
            RunWizard("Taken", 1);

            Assert.Empty(mCreated);
            Assert.Null(mActive);
            // One message for each refused name, in the order the two runs happened.
            Assert.Equal(2, mTold.Count);
            Assert.Contains("can not contain", mTold[0]);
            Assert.Contains("already exists", mTold[1]);
        }
    }
}
