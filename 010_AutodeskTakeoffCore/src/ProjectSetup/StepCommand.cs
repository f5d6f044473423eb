using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.ProjectSetup.UI.Resources;
using Autodesk.Takeoff.Utilities.Controls;

namespace Autodesk.Takeoff.Core.ProjectSetup
{
    /// <summary>
    /// The project-setup wizard. The first GoNext shows the wizard with its first page; each
    /// further GoNext (the Next button) lets the page collect its entry and moves to the next
    /// step. Past the last page the project file is created by the core's file importer, the
    /// chosen template is handed to the core as the one the new project starts from, and the
    /// wizard closes. Cancel closes it with nothing created.
    /// </summary>
    internal class StepCommand
    {
        private readonly ITakeoffInstance mTakeoffInstance;
        private readonly TakeoffProjectSetup mSetup = new TakeoffProjectSetup();
        private readonly List<KeyValuePair<EnumStep, StepControl>> mPages = new List<KeyValuePair<EnumStep, StepControl>>();
        private int mPageIndex = -1;
        private EnumStep mCurrentStep = EnumStep.ProjectSetupBegin;
        private string mError;
        private Form mWizard;
        private Panel mPagePanel;
        private Button mBack;
        private Button mNext;

        public StepCommand(ITakeoffInstance takeoffInstance)
        {
            mTakeoffInstance = takeoffInstance;
        }

        public ITakeoffInstance TakeoffInstance
        {
            get { return mTakeoffInstance; }
        }

        public TakeoffProjectSetup TakeoffProjectSetup
        {
            get { return mSetup; }
        }

        public EnumStep CurrentStep
        {
            get { return mCurrentStep; }
        }

        public void GoNext()
        {
            if (mCurrentStep == EnumStep.ProjectSetupBegin)
            {
                ShowWizard();
                return;
            }
            if (mCurrentStep == EnumStep.ProjectSetupFinish || !mPages[mPageIndex].Value.CollectSetupinfo())
            {
                return;
            }
            if (mPageIndex == mPages.Count - 1)
            {
                Finish();
                mWizard.Close();
                return;
            }
            ShowPage(mPageIndex + 1);
        }

        public void GoBack()
        {
            if (mPageIndex > 0)
            {
                ShowPage(mPageIndex - 1);
            }
        }

        /// <summary>
        /// Tells what went wrong while the project was created, if anything did.
        /// </summary>
        public void ShowImportErrorDialog()
        {
            if (mError != null)
            {
                ErrMsgReporter.ShowExcliamMsgBox(ProjectSetupRes.STR_IMPORTERROR_PREFIX + Environment.NewLine + mError);
            }
        }

        private void ShowWizard()
        {
            mPages.Add(new KeyValuePair<EnumStep, StepControl>(EnumStep.SetProjectNameFileSystem, new CtrlProjectName(this)));
            mPages.Add(new KeyValuePair<EnumStep, StepControl>(EnumStep.SetTemplate, new CtrlTemplate(this)));
            mPages.Add(new KeyValuePair<EnumStep, StepControl>(EnumStep.FinishCongratulation, new CtrlFinish(this)));

            using (mWizard = new Form())
            {
                mWizard.Text = ProjectSetupRes.STR_PROJECTSETUPWIZARD;
                mWizard.Name = "ProjectSetupWizard";
                mWizard.FormBorderStyle = FormBorderStyle.FixedDialog;
                mWizard.StartPosition = FormStartPosition.CenterParent;
                mWizard.ClientSize = new System.Drawing.Size(420, 260);
                mWizard.BackColor = System.Drawing.SystemColors.ControlDark;
                mPagePanel = new Panel { Dock = DockStyle.Top, Height = 210 };
                mBack = new Button { Name = ButtonType.Back.ToString(), Text = "< " + ButtonType.Back, Left = 170, Top = 222 };
                mNext = new Button { Name = ButtonType.Next.ToString(), Text = ProjectSetupRes.STR_BUTTONNEXTCAPTION, Left = 250, Top = 222 };
                Button cancel = new Button { Name = ButtonType.Cancel.ToString(), Text = ButtonType.Cancel.ToString(), Left = 330, Top = 222, DialogResult = DialogResult.Cancel };
                mBack.Click += delegate { GoBack(); };
                mNext.Click += delegate { GoNext(); };
                mWizard.Controls.AddRange(new Control[] { mPagePanel, mBack, mNext, cancel });
                mWizard.CancelButton = cancel;
                ShowPage(0);
                mWizard.ShowDialog();
                foreach (KeyValuePair<EnumStep, StepControl> page in mPages)
                {
                    page.Value.Dispose();
                }
            }
        }

        private void ShowPage(int index)
        {
            mPageIndex = index;
            mCurrentStep = mPages[index].Key;
            StepControl page = mPages[index].Value;
            page.Init_Status();
            page.Dock = DockStyle.Fill;
            mPagePanel.Controls.Clear();
            mPagePanel.Controls.Add(page);
            mBack.Enabled = index > 0;
            mNext.Text = index == mPages.Count - 1 ? ProjectSetupRes.STR_BUTTONCLOSEWINDOWS : ProjectSetupRes.STR_BUTTONNEXTCAPTION;
        }

        /// <summary>
        /// Creates the project file the setup names through the core's importer, which then holds
        /// it as its ProjectFile; the template goes to the core as the new project's initial one.
        /// </summary>
        private void Finish()
        {
            mCurrentStep = EnumStep.ProjectSetupFinish;
            ITakeoffCore core = mTakeoffInstance.TakeoffCore;
            ITakeoffFileImport import = core.TakeoffFileImport;
            if (import == null || !import.Init()
                || !import.CreateProjectFile(mSetup.ProjectFile, mSetup.Password, mSetup.ProjectFile, mSetup.UseMetric))
            {
                mError = ProjectSetupRes.STR_NEWPROJECT_FAILED;
                return;
            }
            core.InitialTemplate = mSetup.TemplateName;
        }
    }
}
