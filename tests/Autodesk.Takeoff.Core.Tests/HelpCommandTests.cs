using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Core.Commands;
using Xunit;

namespace Autodesk.Takeoff.Core.Tests
{
    // The help commands open the help file of their kind from the program's help folder; where there is none the user is told which file is missing.
    public class HelpCommandTests
    {
        [Fact]
        public void HelpCommandsLookForTheirOwnHelpFileAndTellTheUserWhenItIsMissing()
        {
            string help = Path.Combine(Path.GetDirectoryName(typeof(HelpProductCommand).Assembly.Location), "Help", "en-US");
            List<string> told = new List<string>();
            // Closes each message box as it comes up, noting what it said.
            Timer closer = new Timer { Interval = 100 };
            closer.Tick += (s, e) =>
            {
                foreach (Form form in new List<Form>(Application.OpenForms.Count > 0 ? Application.OpenForms.Cast() : new Form[0]))
                {
                    // Mono's message box draws its text itself and keeps it in this field.
                    told.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                    form.Close();
                }
            };
            closer.Start();
            ITakeoffInstance instance = Fake<ITakeoffInstance>.Of();
            new HelpProductCommand(instance).Execute();
            new GettingStartedCommand(instance).Execute();
            closer.Stop();

            Assert.Contains(told, t => t.Contains("Help file not found") && t.Contains(Path.Combine(help, "UserManual.chm")));
            Assert.Contains(told, t => t.Contains("Help file not found") && t.Contains(Path.Combine(help, "WelcomeGuide.chm")));
        }
    }

    internal static class FormCollectionExtensions
    {
        public static IEnumerable<Form> Cast(this FormCollection forms)
        {
            foreach (Form form in forms)
            {
                yield return form;
            }
        }
    }
}
