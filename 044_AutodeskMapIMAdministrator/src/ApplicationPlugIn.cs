/*
 * Overrides the host plug-in's menu and toolbar initialization hooks with empty bodies, so neither
 * calls the base behavior or adds anything.
 */
using System.Windows.Forms;

using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms;


namespace Autodesk.Map.IM.Administrator
{
    public class ApplicationPlugIn : Autodesk.Map.IM.Forms.ApplicationPlugIn
    {
        public override void OnInitMenus(object sender, MenusEventArgs e)
        {
        }

        public override void OnInitToolBars(object sender, ToolBarsEventArgs e)
        {
        }
    }
}
