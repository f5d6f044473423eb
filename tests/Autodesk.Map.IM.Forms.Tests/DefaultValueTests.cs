/*
 * Checks the DefaultValueAdorner attributes on the AttributeDefaultValueType members: splitting a
 * stored default into its user value and back again, and the data types each member applies to.
 */
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Xunit;

namespace Autodesk.Map.IM.Forms.Tests
{
    public class DefaultValueTests
    {
        private static DefaultValueAdornerAttribute AdornerOf(AttributeDefaultValueType type)
        {
            // The attribute sits on the enum member's field; Single throws if the member has none
            // or more than one.
            return typeof(AttributeDefaultValueType).GetField(type.ToString())
                .GetCustomAttributes(typeof(DefaultValueAdornerAttribute), false)
                .Cast<DefaultValueAdornerAttribute>().Single();
        }

        [Fact]
        public void SequenceDefaultValueSplitsIntoItsNameAndBack()
        {
            DefaultValueAdornerAttribute adorner = AdornerOf(AttributeDefaultValueType.Sequence);
            string name = null;
            Assert.True(FormsSystemExtensions.TryExtractUserValue(adorner, "{Sequence(SEQ_FID)}", ref name));
            Assert.Equal("SEQ_FID", name);

            string value = null;
            Assert.True(FormsSystemExtensions.TryOverlay(adorner, "SEQ_FID", ref value));
            Assert.Equal("{Sequence(SEQ_FID)}", value);

            // Empty parentheses carry no name, so extraction fails and also resets name from
            // SEQ_FID to null.
            Assert.False(FormsSystemExtensions.TryExtractUserValue(adorner, "{Sequence()}", ref name));
            Assert.Null(name);
        }

        [Fact]
        public void KeysWithoutAUserValueCannotBeSplit()
        {
            string name = null;
            // "{AutoGuid}" has no parenthesised part, so there is nothing to extract and name
            // stays null.
            Assert.False(FormsSystemExtensions.TryExtractUserValue(AdornerOf(AttributeDefaultValueType.AutoGuid), "{AutoGuid}", ref name));
            Assert.Null(name);
        }

        [Fact]
        public void AutoIncrementAppliesToIntegersOnlyAndTheOthersToTheRest()
        {
            Assert.Equal(new[] { DataType.Long }, AdornerOf(AttributeDefaultValueType.AutoIncrement).TargetDataTypes);

            DefaultValueAdornerAttribute date = AdornerOf(AttributeDefaultValueType.SystemDate);
            Assert.DoesNotContain(DataType.Long, date.TargetDataTypes);
            Assert.Contains(DataType.Date, date.TargetDataTypes);
            // SystemDate lists its types, so AllDataTypes is false; Sequence applies to every
            // type.
            Assert.False(date.AllDataTypes);
            Assert.True(AdornerOf(AttributeDefaultValueType.Sequence).AllDataTypes);
        }
    }
}
