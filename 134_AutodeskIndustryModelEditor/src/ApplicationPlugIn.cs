#region Usings

using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using JetBrains.Annotations;
using System.Diagnostics;
using System.IO;
using Autodesk.Map.IM.Config;
using Autodesk.IndustryModelEditor.Properties;

#endregion

namespace Autodesk.IndustryModelEditor
{
    /// <summary>
    /// This class implements the basic Industry Model Editor ApplicationPlugIn for non IM applications.
    /// </summary>
    /// <remarks>
    /// It serves as a base class for <see cref="Autodesk.IndustryModelEditor.EmbeddedApplicationPlugIn"/>
    /// and must not contain and IM functionality that requires a running connection.
    /// </remarks>
    public class ApplicationPlugIn : Autodesk.Map.IM.Forms.ApplicationPlugIn
    {
        /// <summary>
        /// Occurs when the menus need to be initialized.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">The <see cref="Autodesk.Map.IM.Forms.Events.MenusEventArgs"/> instance containing the event data.</param>
        public override void OnInitMenus([NotNull] object sender, [NotNull] MenusEventArgs e)
        {
            // The base call runs first so the inherited menu setup happens even when this plug-in
            // adds nothing.
            base.OnInitMenus(sender, e);

            // Do nothing if we are not running in the same process as the desktop application:
            if (Product.Desktop != ProductInfo.CurrentlyRunning)
                return;

            // The editor entry goes only into the system tools menu, and only in the desktop
            // process, as checked above.
            Map.IM.Forms.Menu systemToolsMenu = e.Menus.Item(ApplicationMenuType.ToolsAdmin);

            // Each call adds the same item instance and another Click handler, so it should run
            // once per plug-in instance; a second call would fire the handler twice.
            systemToolsMenu.MenuItems.Add(menuItemStructureEditor, Resources.AdministratorMenuItem_StructureEditor);
            menuItemStructureEditor.Click += menuItemStructureEditor_Click;
        }

        /// <summary>
        /// Menu item in the system tools menu that opens the Industry Model Editor.
        /// </summary>
        public MenuItem menuItemStructureEditor = new MenuItem();

        /// <summary>
        /// Handles Structure Editor Menu controls Click eventhandler
        /// </summary>
        private void menuItemStructureEditor_Click([NotNull] object sender, [NotNull] MenuItemClickEventArgs e)
        {
            // Without an assembly location on disk there is no sibling executable to start, so the
            // editor opens in-process instead.
            if ((null == this.GetType().Assembly) || string.IsNullOrEmpty(this.GetType().Assembly.Location))
            {
                var formMain = new MainForm();

                formMain.Show();
                return;
            }

            // The editor executable is expected next to this assembly with the same base name,
            // e.g. "Editor.dll" becomes "Editor.exe".
            string exePath = Path.ChangeExtension(Path.GetFullPath(this.GetType().Assembly.Location), @"exe");
            Process.Start(exePath);
        }
    }
}
