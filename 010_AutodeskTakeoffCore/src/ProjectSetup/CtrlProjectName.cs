using System.IO;
using System.Windows.Forms;

using Autodesk.Takeoff.Core.ProjectSetup.UI.Resources;
using Autodesk.Takeoff.Utilities.Controls;

namespace Autodesk.Takeoff.Core.ProjectSetup
{
    /// <summary>
    /// The wizard page of the SetProjectNameFileSystem step: the project's name and the folder it is
    /// saved in. The project file is the folder, the name and the project extension.
    /// </summary>
    internal class CtrlProjectName : StepControl
    {
        internal const string ProjectExtension = ".d2p";
        private const int MaxPathLength = 255;

        private Label lblName;
        private Label lblLocation;
        private TextBox txtProjectName;
        private TextBox txtLocation;

        public CtrlProjectName(StepCommand stepCmd)
            : base(stepCmd)
        {
            lblName = new Label { Text = ProjectSetupRes.STR_SETPROJECTNAMETITLE, Left = 8, Top = 8, AutoSize = true };
            txtProjectName = new TextBox { Name = "txtProjectName", Left = 8, Top = 28, Width = 360 };
            lblLocation = new Label { Text = ProjectSetupRes.STR_ERRORPATH, Left = 8, Top = 60, AutoSize = true };
            txtLocation = new TextBox { Name = "txtLocation", Left = 8, Top = 80, Width = 360 };
            Controls.AddRange(new Control[] { lblName, txtProjectName, lblLocation, txtLocation });
        }

        /// <summary>
        /// Refuses an empty name or folder, a name with characters a file name cannot hold, a path
        /// too long, and a file that already exists; each with its message.
        /// </summary>
        public override bool CollectSetupinfo()
        {
            string name = txtProjectName.Text.Trim();
            string folder = txtLocation.Text.Trim();
            string error = null;
            if (name.Length == 0)
            {
                error = ProjectSetupRes.STR_ERRORPROJECTNAME;
            }
            else if (folder.Length == 0)
            {
                error = ProjectSetupRes.STR_ERRORPATH;
            }
            else if (name.IndexOfAny(new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|', '{' }) >= 0)
            {
                error = ProjectSetupRes.STR_ILLEGAL_CHARACTERS;
            }
            else if (Path.Combine(folder, name + ProjectExtension).Length >= MaxPathLength)
            {
                error = ProjectSetupRes.STR_FILENAMETOOLONG;
            }
            else if (File.Exists(Path.Combine(folder, name + ProjectExtension)))
            {
                error = ProjectSetupRes.STR_EXISTFILENAME1 + " " + ProjectSetupRes.STR_EXISTFILENAME2;
            }

            if (error != null)
            {
                ErrMsgReporter.ShowExcliamMsgBox(error);
                return false;
            }
            StepCommands.TakeoffProjectSetup.ProjectFile = Path.Combine(folder, name + ProjectExtension);
            return true;
        }
    }
}
