/*
 * Checks the three text-backed collections of the batch library: a list split on bars, key/value
 * pairs read from alternating bar-separated parts, and a node of named fields whose lookup ignores
 * case and surrounding spaces.
 */
using System;
using System.Linq;
using Xunit;

namespace Autodesk.Map.IM.Batch.Tests
{
    public class BatchTests
    {
        [Theory]
        [InlineData("a|b", "a,b")]
        [InlineData("", "")]
        public void StringCollection_SplitsTheBarJoinedText(string text, string expected)
        {
            var collection = new StringCollection(text);
            Assert.Equal(expected, string.Join(",", collection.Cast<string>()));
            // For the empty case the expected count is "".Split(',').Length, which is one, so an
            // empty text must yield a single empty item rather than none.
            Assert.Equal(expected.Split(',').Length, collection.Count);
        }

        [Fact]
        public void KeyValueCollection_PairsAlternatingPartsAndDropsAnOddLastPart()
        {
            var pairs = new KeyValueCollection("k1|v1|k2|v2|k3");
            Assert.Equal(2, pairs.Count);
            Assert.Equal("v2", pairs.Item("k2"));
            Assert.False(pairs.ContainsKey("k3"));
            // A key that appears twice makes the constructor throw instead of overwriting the
            // first value.
            Assert.Throws<ArgumentException>(() => new KeyValueCollection("k|1|k|2"));
        }

        [Fact]
        public void DataNode_FindsFieldsWhateverTheirCaseAndKeepsTheLastValue()
        {
            var node = new DataNode();
            node.Add(" name", "Pipe");
            node.Add("NAME", "Valve");
            // " name" and "NAME" land on the same field, so the second Add replaces "Pipe".
            Assert.Equal("Valve", node.Item("Name "));
            Assert.Null(node.Item("Length"));
        }
    }
}
