/*
 * Tests MainForm's static tree filters and the Template class: tag replacement, and rejection of a
 * component whose type differs from the template's.
 */
using Autodesk.IndustryModelEditor.ObjectToStringTemplate;
using Autodesk.Map.IM.Update.Xml;
using Xunit;

namespace Autodesk.IndustryModelEditor.Tests
{
    public class EditorRulesTests
    {
        [Fact]
        public void HideDeletedFilter_HidesOnlyItemsMarkedForDeletion()
        {
            var kept = new TopicNode { Name = "KEPT" };
            var deleted = new TopicNode { Name = "GONE", Operation = StructureOperation.Delete };

            // Only a node whose Operation is Delete is hidden. An object that is no node passes,
            // and FilterShowAllChildren lets even a deleted node through.
            Assert.True(MainForm.FilterHideDeletedChildren(kept));
            Assert.False(MainForm.FilterHideDeletedChildren(deleted));
            Assert.True(MainForm.FilterHideDeletedChildren("not an operation"));
            Assert.True(MainForm.FilterShowAllChildren(deleted));
        }

        [Fact]
        public void Template_ReplacesItsTagsWithTheComponentsValues()
        {
            // The bracketed tag [this.Name] is replaced by the component's Name, and the
            // surrounding text stays as written.
            var template = new Template(typeof(TopicNode)) { Content = "class [this.Name] {}" };

            Assert.Equal("class WATER {}", template.ToString(new TopicNode { Name = "WATER" }));
        }

        [Fact]
        public void Template_RefusesAComponentOfAnotherType()
        {
            var template = new Template(typeof(TopicNode)) { Content = "[this.Name]" };

            // A template made for TopicNode throws ArgumentException when given a TableNode.
            Assert.Throws<System.ArgumentException>(() => template.ToString(new TableNode { Name = "T" }));
        }
    }
}
