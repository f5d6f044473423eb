// Stand-in for the CAD host's task dialog API (Autodesk.Windows.TaskDialog.CreateFromFile), which
// reads a dialog by its id from a XAML file of task dialog definitions. The stand-in reads no file:
// it gives a dialog with that id (shown as its instruction), which the wizard (120) and the
// waste-water import (122) then show.
using System;

namespace Autodesk.Windows
{
    public partial class TaskDialog
    {
        public static TaskDialog CreateFromFile(Uri fileUri, string dialogId, object callbackData)
        {
            return new TaskDialog { Id = dialogId, MainInstruction = dialogId, CallbackData = callbackData, AllowDialogCancellation = true };
        }
    }
}
