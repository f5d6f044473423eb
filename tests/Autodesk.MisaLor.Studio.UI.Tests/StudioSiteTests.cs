/*
 * Drives the whole studio end to end against a local site server. The studio's entry point runs on
 * the test thread, and a timer on its message loop plays the user. The user logs in through the
 * sign-in form, then picks File, New, Layer, and the timer records whether a layer editor appeared
 * before closing the studio.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Site.UI;
using MisaLor.MapAgent;
using Xunit;

namespace Autodesk.MisaLor.Studio.UI.Tests
{
    public class StudioSiteTests
    {
        /// <summary>
        /// Yields every control under parent depth first, each before its own children, so controls
        /// nested in panels can be found by name.
        /// </summary>
        static IEnumerable<Control> All(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control inner in All(child))
                    yield return inner;
            }
        }

        [Fact]
        public void LogIn_ThenFileNewLayer_OpensTheLayerEditor()
        {
            using (var site = new SiteServer("localhost", 0, "Administrator", "admin"))
            {
                // The server is started before Main runs, since the studio asks for a site on its
                // first idle pass.
                site.Start();
                bool tried = false, loggedIn = false, editorOpened = false;
                var timer = new Timer { Interval = 500 };
                timer.Tick += delegate
                {
                    // The studio asks for a site on its first idle pass: the user logs in to the site.
                    var logOn = Application.OpenForms.OfType<AuthenticationForm>().FirstOrDefault();
                    if (logOn != null)
                    {
                        // The form can be found before it is shown; its fields are filled only
                        // once it is visible.
                        if (!logOn.Visible) return;
                        // A sign-in form seen again after one try means the login did not take, so
                        // it is closed rather than retried.
                        if (tried) { logOn.Close(); return; }
                        tried = true;
                        All(logOn).First(c => c.Name == "comboBoxSite").Text = site.Url;
                        logOn.UserName = "Administrator";
                        logOn.Password = "admin";
                        ((Button)logOn.AcceptButton).PerformClick();
                        return;
                    }
                    var studio = Application.OpenForms.OfType<MisaLorStudio>().FirstOrDefault();
                    // Nothing more is done until the main form exists and holds a connection.
                    if (studio == null || studio.SiteConnection == null) return;
                    // The timer stops before the menu click, so no later tick acts on the studio
                    // while it closes.
                    timer.Stop();
                    loggedIn = true;
                    // File > New > Layer, as the user picks it once connected.
                    var newLayer = (MenuItem)typeof(MisaLorStudio).GetField("menuItemNewLayer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(studio);
                    // A disabled item is not clicked, and editorOpened then stays false.
                    if (newLayer.Enabled)
                        newLayer.PerformClick();
                    editorOpened = All(studio).OfType<LayerEditor.LayerEditor>().Any();
                    studio.Close();
                };
                timer.Start();

                // Program is reached by name through reflection. The timer's handler does its work
                // while Main runs, and the asserts read what it recorded.
                typeof(MisaLorStudio).Assembly.GetType("Autodesk.MisaLor.Studio.UI.Program")
                    .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Invoke(null, null);

                Assert.True(loggedIn);
                Assert.True(editorOpened);
            }
        }
    }
}
