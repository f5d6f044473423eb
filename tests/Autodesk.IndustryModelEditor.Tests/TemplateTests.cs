/*
 * Tests Template expressions against Holder: a method call given a null argument, and dictionary
 * lookup by a literal or a computed key. It also tests that a cancelled child removal keeps the
 * child attached, and that TopicsTreeNode applies its filter to items added later.
 */
using System.Collections.Generic;
using Autodesk.IndustryModelEditor.ObjectToStringTemplate;
using Autodesk.IndustryModelEditor.Representation.Versioning;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using Autodesk.Map.IM.Update.Xml;
using Xunit;

namespace Autodesk.IndustryModelEditor.Tests
{
    public class TemplateTests
    {
        /// <summary>
        /// A target type offering a string, a number, two dictionaries and a one-argument method
        /// for expressions.
        /// </summary>
        public class Holder
        {
            public string Name { get; set; }
            public int Number { get; set; }
            public Dictionary<string, TopicNode> Topics { get; } = new Dictionary<string, TopicNode>();
            public Dictionary<string, string> Texts { get; } = new Dictionary<string, string>();
            public string Label(string suffix) => "L" + suffix;
        }

        [Fact]
        public void AFunctionArgumentThatIsNullIsPassedOn()
        {
            // Name is null, so Label receives null, and "L" plus null gives "L".
            var template = new Template(typeof(Holder)) { Content = "[this.Label(this.Name)]" };

            Assert.Equal("L", template.ToString(new Holder()));
        }

        [Fact]
        public void AMemberAfterALiteralOrComputedKeyIsRead()
        {
            var holder = new Holder();
            holder.Topics["a"] = new TopicNode { Name = "WATER" };
            // A quoted key is used as literal text, so this reads Topics["a"].
            var template = new Template(typeof(Holder)) { Content = "[this.Topics.\"a\".Name]" };
            holder.Name = "a";
            // The quoted text is itself an expression: this.Name gives "a" when ToString runs, so
            // the lookup matches the literal one.
            var computed = new Template(typeof(Holder)) { Content = "[this.Topics.\"this.Name\".Name]" };

            Assert.Equal("WATER", template.ToString(holder));
            Assert.Equal("WATER", computed.ToString(holder));
        }

        [Fact]
        public void AComputedNumberKeyIsLookedUpByItsText()
        {
            var holder = new Holder { Number = 5 };
            holder.Texts["5"] = "five";
            // Number 5 becomes the text "5" to look up the string-keyed dictionary.
            var template = new Template(typeof(Holder)) { Content = "[this.Texts.\"this.Number\"]" };

            Assert.Equal("five", template.ToString(holder));
        }

        [Fact]
        public void ACancelledRemovalKeepsTheChildTemplatesParent()
        {
            var parent = new Template(typeof(TopicNode));
            var child = new Template(typeof(TopicNode));
            parent.ChildTemplates.Add(child);
            // The Deleting handler cancels, so Remove must leave the child in the collection and
            // its Parent unchanged.
            child.Deleting += (sender, e) => e.Cancel = true;

            parent.ChildTemplates.Remove(child);

            Assert.Contains(child, parent.ChildTemplates);
            Assert.Same(parent, child.Parent);
        }

        [Fact]
        public void AnAddedItemThatTheFilterHidesGetsNoNode()
        {
            // Registering the tree node providers lets the topics node build nodes for its
            // children.
            new CustomTreeNodeFactory().RegisterCustomTreeNodeProvider(typeof(TopicsTreeNode).Assembly);
            var version = new UpdateVersionNode();
            // The node uses the hide-deleted filter. Of the two topics added after it exists, only
            // the one not marked Delete gets a node.
            var node = new TopicsTreeNode(version.Topics, MainForm.FilterHideDeletedChildren);

            version.Topics.Add(new TopicNode { Name = "KEPT" });
            version.Topics.Add(new TopicNode { Name = "GONE", Operation = StructureOperation.Delete });

            Assert.Equal(1, node.Nodes.Count);
        }
    }
}
