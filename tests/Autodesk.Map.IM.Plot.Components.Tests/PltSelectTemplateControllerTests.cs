/*
 * Runs the template selection controller against Fake proxies. The last-used list holds FID 7, the
 * library resolves 7 to a template named A3, and each pushed FID is recorded. The control sits on
 * a shown form, so its combo box is live. Choosing combo items then drives the controller: a
 * template is selected and pushed, and a non-template item falls back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Autodesk.Map.IM.Plot.Data;
using Xunit;

namespace Autodesk.Map.IM.Plot.Components.Tests
{
    public class PltSelectTemplateControllerTests
    {
        // A feature whose FID is already read: no feature class behind it.
        private static Feature FeatureWithFid(long fid)
        {
            // Uninitialized objects skip their constructors; only _value and _fid are set, so the
            // feature carries a FID and nothing else.
            var attribute = (Attribute)FormatterServices.GetUninitializedObject(typeof(Attribute));
            typeof(Attribute).GetField("_value", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(attribute, fid);
            var feature = (Feature)FormatterServices.GetUninitializedObject(typeof(Feature));
            typeof(Feature).GetField("_fid", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(feature, attribute);
            return feature;
        }

        [Fact]
        public void Picking_a_template_selects_it_and_a_separator_falls_back_to_the_last_accepted_choice()
        {
            var pushed = new List<long>();
            var lastUsed = new Fake<IPlotLastUsedPlotTemplates>()
                .On("TemplateFIDs", new List<long> { 7 })
                .On("PushTemplateFID", a => { pushed.Add((long)a[0]); return null; });
            var settings = new Fake<IPlotSettings>().On("get_LastUsedPlotTemplates", lastUsed.Object);
            var template = new Fake<IPlotTemplate>().On("get_Name", "A3").On("get_Feature", FeatureWithFid(7));
            // Only FID 7 resolves; any other FID gives null.
            var library = new Fake<IPlotLibrary>().On("FindPlotTemplate", a => (long)a[0] == 7 ? template.Object : null);
            var connection = new Fake<IPlotConnection>().On("get_Valid", true)
                .On("get_Settings", settings.Object).On("get_Library", library.Object);

            var control = new PltSelectTemplateControl();
            var controller = new PltSelectTemplateController(connection.Object, control);
            // The dialog shows the control; its Load lets the controller attach to it.
            var form = new System.Windows.Forms.Form();
            form.Controls.Add(control);
            form.Show();
            var combo = (System.Windows.Forms.ComboBox)control.Controls.Find("cbxTemplates", true).Single();
            var selected = new List<IPlotTemplate>();
            controller.TemplateSelected += (s, e) => selected.Add(e.Template);
            controller.LoadTemplates();

            // The recent template, then blank layout; separators and the library action are no templates.
            Assert.Equal(new IPlotTemplate[] { template.Object, null }, controller.Templates.ToArray());
            var items = combo.Items;
            // The blank layout is the last item.
            int blank = items.Count - 1;

            // A separator can not stay selected: with nothing accepted yet the blank layout is taken.
            combo.SelectedIndex = 1;
            Assert.Equal(blank, combo.SelectedIndex);
            Assert.Null(controller.CurrentTemplate);

            // Choosing item 0 selects A3, raises TemplateSelected and pushes its FID 7 to the
            // last-used list.
            combo.SelectedIndex = 0;
            Assert.Same(template.Object, controller.CurrentTemplate);
            Assert.Same(template.Object, selected.Last());
            Assert.Equal(new long[] { 7 }, pushed);

            // Index 3 is not a template either, so the selection returns to index 0, the last
            // accepted choice, and CurrentTemplate stays A3.
            combo.SelectedIndex = 3;
            Assert.Equal(0, combo.SelectedIndex);
            Assert.Same(template.Object, controller.CurrentTemplate);
            form.Close();
        }
    }
}
