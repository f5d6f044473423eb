using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Autodesk.Map.IM.Data;
using Xunit;

namespace Autodesk.Map.IM.Update.Xml.Tests
{
    public class SerializationTests
    {
        private static T RoundTrip<T>(T node)
        {
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, node);
                stream.Position = 0;
                return (T)formatter.Deserialize(stream);
            }
        }

        [Fact]
        public void ALabelDefinitionKeepsItsValuesThroughSerialization()
        {
            var labelDef = new LabelDefNode
            {
                Id = 7,
                Active = false,
                HorizontalAlignment = LabelDefHorizontalAlignment.Right,
                VerticalAlignment = LabelDefVerticalAlignment.Bottom
            };

            var copy = RoundTrip(labelDef);

            Assert.Equal(7, copy.Id);
            Assert.False(copy.Active);
            Assert.Equal(LabelDefHorizontalAlignment.Right, copy.HorizontalAlignment);
            Assert.Equal(LabelDefVerticalAlignment.Bottom, copy.VerticalAlignment);
        }

    }
}
