using System;
using System.Collections.Generic;
using Autodesk.Windows;
using AcImpEx=Autodesk.Map.IM.ImportExport;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.ImportExport
{
    using TaskDialogResult = Autodesk.Windows.TaskDialogResult;
    using TaskDialog = Autodesk.Windows.TaskDialog;

	///<summary>Gives you the option to show a task dialog to select what to do on a naming conflict with table templates.</summary>
    public class NamingConflictDialog
    {
        TaskDialogResult dialogResult = TaskDialogResult.None;
        private ConflictHandling conflictHandling = ConflictHandling.Fail;
        private string taskName = "No name specified";
        private string title = "No title specified";
        private readonly IList<MyButton> buttons = new List<MyButton>();

        ///<summary>Adds a button to the dialog.</summary>
        ///<param name="buttonId">The button identifier to be used on button click. If you want to use one of the default button identifiers use the theses constants.</param>
		///<param name="text">The text to be displayed on the button.</param>
        public void AddButton(int buttonId, string text)
        {
            buttons.Add(new MyButton() { Id = buttonId, Text = text });
        }

        ///<summary>Gets and sets the main task description of the dialog.</summary>
        public string MainTask
        {
            get { return taskName; }
            set { taskName = value; }
        }

        ///<summary>Gets and sets the title of the dialog.</summary>
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        private bool applyToAllChecked = false;

        ///<summary>Shows the task dialog and waits for the user input.</summary>
        public TaskDialogResult ShowDialog(IntPtr owner)
        {
            // A window owner is required; IntPtr.Zero is rejected with ArgumentNullException.
            if (IntPtr.Zero == owner)
            {
                throw new ArgumentNullException("owner");
            }
            TaskDialog td = new TaskDialog()
            {
                MainInstruction = taskName,
                WindowTitle = title,
                
                Id = "TempId",
                ContentText = AcImpEx.Properties.Resources.NamingConflictSelectOption,
                VerificationText = AcImpEx.Properties.Resources.NamingConflictDotThisForAll,
                EnableHyperlinks = true,
                AllowDialogCancellation = true,
                UseCommandLinks = true,
                Width = 0,
                WidthInXP = 0,
                CommonButtons = TaskDialogCommonButtons.Cancel,
                MainIcon = TaskDialogIcon.Warning
            };

            foreach(MyButton button in buttons)
            {
                  td.Buttons.Add(new TaskDialogButton(button.Id,button.Text));
            }
            // The verification checkbox is shown, but its changes are handled only through the
            // callback.
            td.EnableVerificationHandler = false;
            // Combined with any existing callback so both are invoked; this handler tracks the
            // verification checkbox.
            td.Callback =(TaskDialogCallback)Delegate.Combine(td.Callback,new TaskDialogCallback(TaskDialogCallback));
            // Reset on every show so results of a previous call never leak into this one.
            dialogResult = TaskDialogResult.OK;
            applyToAllChecked = false;
            int result = td.Show(owner);
            switch (result)
            {
                case NamingConflictDialog.ImportAndReplaceId:
                    conflictHandling = ConflictHandling.Overwrite;
                    break;
                case NamingConflictDialog.SkipTemplateId:
                    conflictHandling = ConflictHandling.Skip;
                    break;
                case NamingConflictDialog.CreateNewId:
                    conflictHandling = ConflictHandling.CreateNew;
                    break;
                // Anything other than the three default ids, including Cancel and custom buttons,
                // counts as cancel, and conflictHandling keeps its previous value.
                default:
                    dialogResult = TaskDialogResult.Cancel;
                    break;
            }
            return dialogResult;
        }

        ///<summary>Gets the selected conflict handling.</summary>
        public ConflictHandling SelectedConflictHandling
        {
            get
            {
                // Valid only after a ShowDialog call that ended with one of the three default
                // buttons.
                if(TaskDialogResult.OK != dialogResult)
                {
                    throw new InvalidOperationException("Property cannot be accessed, if ShowDialog hasn't been called yet or if the dialog has been cancelled");                    
                }
                return conflictHandling;
            }
        }

        ///<summary>Gets the value of the applytoAll checkbox.</summary>
        public bool ApplyToAll
        {
            get
            {
                if (TaskDialogResult.OK != dialogResult)
                {
                    throw new InvalidOperationException("Property cannot be accessed, if ShowDialog hasn't been called yet or if the dialog has been cancelled");
                }
                return applyToAllChecked;
            }
        }

        private bool TaskDialogCallback(ActiveTaskDialog taskDialog, TaskDialogCallbackArgs args, object mpCallbackData)
        {
            if (TaskDialogNotification.VerificationClicked == args.Notification)
            {
                // The checkbox value is recorded as it changes, because only the button id is
                // returned by Show.
                applyToAllChecked = args.VerificationFlagChecked;
            }
            //Always returns false to close the dialog upon clicking any button
            return false;
        }

        private class MyButton
        {
            public int Id;
            public string Text;
        }
        /// <summary>
        /// Mirrors the Windows Forms Cancel value, 2, so that custom ids must not collide with it.
        /// </summary>
        private const int CancelButtonId = (int)System.Windows.Forms.DialogResult.Cancel;

        ///<summary>Default button identifier for the import button</summary>
        public const int ImportAndReplaceId = 1001;

        ///<summary>Default button identifier for the skip template button</summary>
        public const int SkipTemplateId = 1002;

        ///<summary>Default button identifier for the import as new template button</summary>
        public const int CreateNewId = 1003;
    }
}
