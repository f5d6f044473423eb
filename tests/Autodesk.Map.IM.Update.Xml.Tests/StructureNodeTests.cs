/*
 * Checks two things on structure nodes: a Diff of feature classes reports the attribute added on
 * the newer side, and a common class set up by InitWithValidatingValues passes validation.
 */
using Xunit;

namespace Autodesk.Map.IM.Update.Xml.Tests
{
    public class StructureNodeTests
    {
        [Fact]
        public void AnAttributeAddedToAFeatureClassIsInTheDiff()
        {
            var before = new FeatureClassNode { Name = "PIPE" };
            var after = new FeatureClassNode { Name = "PIPE" };
            after.Attributes.Add(new TableAttributeNode { Name = "OWNER" });

            // Diff is called on the older node with the newer one, and the result is cast back to
            // a feature class node.
            var diff = (FeatureClassNode)before.Diff(after);

            // Only the added attribute appears in the diff.
            Assert.Equal("OWNER", Assert.Single(diff.Attributes).Name);
        }

        [Fact]
        public void ANewCommonClassIsNamedSoThatItValidates()
        {
            var common = new CommonClassNode();
            // The generated name starts with COMMON_, and validation with a null argument reports
            // no failure.
            common.InitWithValidatingValues();

            Assert.StartsWith("COMMON_", common.Name);
            Assert.False(common.ValidateNode(null).ValidationFailed);
        }
    }
}
