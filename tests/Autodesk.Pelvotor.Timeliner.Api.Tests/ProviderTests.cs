/*
 * Checks that BaseProjectProvider.LocaliseControl walks a form and its nested controls, sending
 * string-id texts through LocaliseString.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Pelvotor.Timeliner.Api;
using Xunit;

namespace Autodesk.Pelvotor.Timeliner.Api.Tests
{
    public class ProviderTests
    {
        /// <summary>
        /// Stub provider whose LocaliseString drops the tlplug_ prefix and upper-cases the rest, so
        /// tlplug_server becomes SERVER. Its other members return null or an empty list.
        /// </summary>
        private sealed class UpperCaseProvider : BaseProjectProvider
        {
            public override BaseProject CreateProject() { return null; }
            public override string LocaliseString(string stringID) { return stringID.Substring("tlplug_".Length).ToUpperInvariant(); }
            public override bool ProviderAvailable { get { return true; } }
            public override List<BaseProjectField> DefaultFields { get { return new List<BaseProjectField>(); } }
            public override PluginParentWindow ParentWindow { get { return null; } }
        }

        [Fact]
        public void LocaliseControlTranslatesStringIdsThroughTheWholeTree()
        {
            using (var form = new Form { Text = "tlplug_title" })
            {
                var panel = new Panel { Text = "Literal" };
                var label = new Label { Text = "tlplug_server" };
                panel.Controls.Add(label);
                form.Controls.Add(panel);

                // The panel's text comes back as Literal, so it was not passed to LocaliseString,
                // which would have turned it into an empty string. The label nested inside the
                // panel is still reached and translated.
                new UpperCaseProvider().LocaliseControl(form);

                Assert.Equal("TITLE", form.Text);
                Assert.Equal("Literal", panel.Text);
                Assert.Equal("SERVER", label.Text);
            }
        }
    }
}
