/*
 * Checks that the log-on form lists recent sites and fills in the user name last used for the
 * chosen site. Private controls are reached through reflection, and typing is simulated by setting
 * the text and raising TextChanged by hand.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.MisaLor.Studio.Site.UI;
using Xunit;

namespace Autodesk.MisaLor.Studio.Site.UI.Tests
{
    public class LogOnTests
    {
        /// <summary>
        /// Reads a private control field of the form by name.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        // Mono's combo box does not raise TextChanged when its text is set in code; Windows does.
        private static void Type(ComboBox box, string text)
        {
            box.Text = text;
            typeof(Control).GetMethod("OnTextChanged", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { EventArgs.Empty });
        }

        [Fact]
        public void TheLogOnDialogOffersTheRecentSitesAndFillsInTheUserLastSignedInThere()
        {
            // Each entry holds a site URL and a user name joined by a bar. The combo lists only
            // the URL part.
            SiteExplorer.RecentSites = new ArrayList { new SiteEntry("http://first/site|anna"), new SiteEntry("http://second/site|bob") };
            try
            {
                using (AuthenticationForm form = new AuthenticationForm())
                {
                    // Clears the preset site name so that the form's choice comes only from what
                    // is typed below.
                    form.SiteName = "";
                    form.Show();
                    // Lets queued window messages run so that the form's load handling has filled
                    // the combo before it is read.
                    Application.DoEvents();
                    ComboBox site = Find<ComboBox>(form, "comboBoxSite");

                    Assert.Equal(new object[] { "http://first/site", "http://second/site" }, new ArrayList(site.Items).ToArray());
                    Type(site, "http://first/site");
                    Assert.Equal("anna", form.UserName);
                    // The URL differs from the stored one only in letter case and still selects
                    // bob, so the match ignores case.
                    Type(site, "HTTP://SECOND/site");
                    Assert.Equal("bob", form.UserName);
                }
            }
            finally
            {
                // RecentSites is static, so it is reset here to keep it from leaking into other
                // tests.
                SiteExplorer.RecentSites = null;
            }
        }
    }
}
