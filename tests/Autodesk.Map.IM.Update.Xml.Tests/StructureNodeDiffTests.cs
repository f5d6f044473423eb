using Xunit;

namespace Autodesk.Map.IM.Update.Xml.Tests
{
    public class StructureNodeDiffTests
    {
        [Fact]
        public void AnAttributeAddedToAFeatureClassIsInTheDiff()
        {
            var before = new FeatureClassNode { Name = "PIPE" };
            var after = new FeatureClassNode { Name = "PIPE" };
            after.Attributes.Add(new TableAttributeNode { Name = "OWNER" });

            var diff = (FeatureClassNode)before.Diff(after);

            Assert.Equal("OWNER", Assert.Single(diff.Attributes).Name);
        }
    }
}
