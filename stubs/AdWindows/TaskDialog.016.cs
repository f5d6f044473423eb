// Stand-in for the CAD host's task dialog API (Autodesk.Windows.TaskDialog): the members that the
// forms framework's task dialog wrapper (016 Desktop/TaskDialog) sets. The content text is shown
// above the expanded text; the expander captions and the verification handler have no effect here.
namespace Autodesk.Windows
{
    public partial class TaskDialogButton
    {
        public TaskDialogButton()
        {
        }

        public int ButtonId
        {
            get { return Id; }
            set { Id = value; }
        }

        public string ButtonText
        {
            get { return Text; }
            set { Text = value; }
        }
    }

    public partial class TaskDialog
    {
        public string ContentText { get; set; }

        public bool EnableVerificationHandler { get; set; }

        public string ExpandedControlText { get; set; }

        public string CollapsedControlText { get; set; }

        public string VerificationHandlerData { get; set; }

        public string VerificationText { get; set; }

        private string ShownText()
        {
            if (string.IsNullOrEmpty(ContentText))
            {
                return ExpandedText ?? string.Empty;
            }
            return string.IsNullOrEmpty(ExpandedText) ? ContentText : ContentText + "\r\n\r\n" + ExpandedText;
        }
    }
}
