// Stand-in for the CAD host's application services (acmgd): the host's help viewer is not here, so a
// help request opens nothing.
namespace Autodesk.AutoCAD.ApplicationServices
{
    public static partial class Application
    {
        public static DocumentCollection DocumentManager
        {
            get { return Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager; }
        }

        /// <summary>Asks the host to show a help topic; with no host there is no viewer to open.</summary>
        public static void InvokeHelp(string helpFile, string helpTopic)
        {
        }

        /// <summary>Shows a form modally over the host's main window (none here) and returns its result.</summary>
        public static System.Windows.Forms.DialogResult ShowModalDialog(System.Windows.Forms.Form formToShow)
        {
            return formToShow.ShowDialog();
        }
    }
}
