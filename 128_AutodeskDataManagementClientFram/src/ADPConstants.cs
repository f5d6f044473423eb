/*
 * Holds shared string constants: find-and-replace dialog command identifiers and message-box
 * prompt key names.
 */
namespace Autodesk.DataManagement.Client.Framework.Forms
{
   internal class ADPConstants
   {
      public ADPConstants()
      {
      }

      /// <summary>
      /// All three command identifiers share one dotted prefix and differ only in the last segment.
      /// </summary>
      internal const string FRDialogReplaceCommand = "CopyDesign.ContextMenu.FindAndReplaceDialog.Replace";
      internal const string FRDialogReplaceAllCommand = "CopyDesign.ContextMenu.FindAndReplaceDialog.ReplaceAll";
      internal const string FRDialogFindNextCommand = "CopyDesign.ContextMenu.FindAndReplaceDialog.FindNext";

      // message box constants
      internal const string PromptID = "PromptID";
      internal const string PromptAnswer = "PromptAnswer";
      internal const string PromptFrequency = "PromptFrequency";
   }
}
