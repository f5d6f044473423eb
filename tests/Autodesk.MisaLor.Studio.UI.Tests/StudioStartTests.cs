/*
 * Starts the studio through its entry point and, from a timer on its message loop, cancels the
 * site sign-in and then inspects the main window. The checks are that the window is visible, that
 * its site explorer is shown with a width, and the names and order of the top-level menus.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Site.UI;
using Xunit;

namespace Autodesk.MisaLor.Studio.UI.Tests
{
    public class StudioStartTests
    {
        [Fact]
        public void Start_ShowsMainWindowWithMenusAndSiteExplorer()
        {
            string[] menus = null;
            bool shown = false, explorerShown = false, connectAsked = false;
            var timer = new Timer { Interval = 500 };
            timer.Tick += delegate
            {
                // The studio asks for a site on its first idle pass; the user cancels, then closes the studio.
                var logOn = Application.OpenForms.OfType<AuthenticationForm>().FirstOrDefault();
                // Each tick that finds the sign-in form closes it and does nothing else.
                if (logOn != null) { connectAsked = true; logOn.Close(); return; }
                var studio = Application.OpenForms.OfType<MisaLorStudio>().FirstOrDefault();
                // The window is inspected only after the sign-in form was seen, so the checks see
                // the studio as the user finds it after cancelling.
                if (studio == null || !connectAsked) return;
                timer.Stop();
                shown = studio.Visible;
                menus = studio.Menu.MenuItems.Cast<MenuItem>().Select(m => m.Text).ToArray();
                // An explorer with zero width counts as not shown.
                explorerShown = studio.Controls.OfType<SiteExplorer>().Any(s => s.Visible && s.Width > 0);
                studio.Close();
            };
            timer.Start();

            typeof(MisaLorStudio).Assembly.GetType("Autodesk.MisaLor.Studio.UI.Program")
                .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Invoke(null, null);

            Assert.True(connectAsked);
            Assert.True(shown);
            Assert.True(explorerShown);
            // The menus must appear in exactly this order.
            Assert.Equal(new[] { "File", "Edit", "View", "Tools", "Window", "Help" }, menus);
        }
    }
}
