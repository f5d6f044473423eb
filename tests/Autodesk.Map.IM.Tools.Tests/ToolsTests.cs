/*
 * Exercises the tools library one helper per test: AES text round trips, enum descriptions, string
 * joins, value ranges, file checks, a flag controller, memoized functions, an object-graph text
 * export and a producer-consumer queue. The only state the tests share is the Shade enum and the
 * Texts resource stub, which together drive every path of the enum description lookup. Each test
 * builds its own inputs, so the tests can run in any order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Resources;
using System.Security.Cryptography;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Cryptography;
using Autodesk.Map.IM.Tools.Delegates;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Tools.Threading;
using Xunit;

namespace Autodesk.Map.IM.Tools.Tests
{
    /// <summary>
    /// Each member takes one lookup path: Dark has a resource key that Texts answers, Missing has a
    /// key that Texts does not answer, Light has a plain Description, and Plain has no attribute at
    /// all.
    /// </summary>
    public enum Shade
    {
        [LRKeyDescription("ShadeDark")] Dark,
        [LRKeyDescription("ShadeMissing")] Missing,
        [Description("Light shade")] Light,
        Plain
    }

    public class ToolsTests
    {
        /// <summary>
        /// Answers exactly two names and returns null for all others. The second name is the
        /// member's full type path with dots turned into underscores, and the test at 71 shows that
        /// this key is tried for a member without an attribute.
        /// </summary>
        private sealed class Texts : ResourceManager
        {
            public override string GetString(string name) =>
                name == "ShadeDark" ? "dark" : name == "Autodesk_Map_IM_Tools_Tests_Shade_Plain" ? "plain" : null;
        }

        [Fact]
        public void AesEncodedTextDecodesOnlyWithTheSameKey()
        {
            // Bytes 1 to 32 give a 32-byte key, which is a valid AES-256 key length.
            byte[] key = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray();
            // The text contains non-ASCII letters, so the round trip must keep them intact through
            // the string encoding.
            new AesEncoder(key).Encode("Map text ünïcode", out string encoded);
            new AesDecoder(key).Decode(encoded, out string decoded);

            Assert.Equal("Map text ünïcode", decoded);
            Assert.NotEqual("Map text ünïcode", encoded);
            byte[] other = Enumerable.Range(2, 32).Select(i => (byte)i).ToArray();
            // A key that differs in every byte must make decoding throw a CryptographicException
            // or a subclass of it, not return some other text.
            Assert.ThrowsAny<CryptographicException>(() => new AesDecoder(other).Decode(encoded, out string _));
        }

        [Fact]
        public void EnumDescriptionsComeFromResourcesThenAttributesThenNames()
        {
            var texts = new Texts();
            Assert.Equal("dark", Shade.Dark.GetEnumDescription(texts));
            Assert.Equal("plain", Shade.Plain.GetEnumDescription(texts));
            // Without resources, Light falls back to its Description attribute and Plain (73)
            // falls back to its member name.
            Assert.Equal("Light shade", Shade.Light.GetEnumDescription(null));
            Assert.Equal("Plain", Shade.Plain.GetEnumDescription(null));

            // A resource key that the resources do not answer throws an exception naming that key,
            // instead of falling back to the name.
            var missing = Assert.Throws<ResourceKeyMissingException>(() => Shade.Missing.GetEnumDescription(texts));
            Assert.Contains("ShadeMissing", missing.Message);
            // GetList yields one pair per member in declaration order. With no resources, the
            // members that carry resource keys show their names, not their keys.
            Assert.Equal(new[] { "Dark", "Missing", "Light shade", "Plain" }, EnumLocalize.GetList(typeof(Shade), null).Select(p => p.Value));
            Assert.Throws<ArgumentException>(() => EnumLocalize.GetList(typeof(int), texts));
        }

        [Fact]
        public void StringsJoinInRanges()
        {
            string[] words = { "a", "b", "c", "d" };
            // Join starts at index 1 and takes 2 items, which gives b and c.
            Assert.Equal("b-c", words.Join("-", 1, 2));
            Assert.Equal("1, 2, 3", new[] { 1, 2, 3 }.JoinToString(", "));
            // The limit of 3 does not count items, since five items come out in chunks of 2, 2 and
            // 1. Each resulting text here is at most 3 characters long.
            Assert.Equal(new[] { "1;2", "3;4", "5" }, new[] { 1, 2, 3, 4, 5 }.JoinToString(";", 3).ToArray());
        }

        /// <summary>
        /// A value equal to either bound counts as EqualsFirstSecond, not Inside, and the order of
        /// the bounds does not matter: 9 against the bounds 9 and 1 still matches.
        /// </summary>
        [Theory]
        [InlineData(5, 1, 9, ValueLocation.Inside)]
        [InlineData(1, 1, 9, ValueLocation.EqualsFirstSecond)]
        [InlineData(9, 9, 1, ValueLocation.EqualsFirstSecond)]
        [InlineData(0, 1, 9, ValueLocation.Smaller)]
        [InlineData(10, 1, 9, ValueLocation.Bigger)]
        public void ValuesAreLocatedAgainstARange(int value, int first, int second, ValueLocation expected)
        {
            Assert.Equal(expected, value.Location(first, second));
            // Inside on a double is true only for the Inside rows, so the bounds themselves are
            // outside.
            Assert.Equal(expected == ValueLocation.Inside, ((double)value).Inside(first, second));
        }

        [Fact]
        public void FileNamesAreCheckedWithAMessage()
        {
            // GetTempFileName creates an empty file, so the existence checks pass, and the finally
            // block removes it.
            string path = Path.GetTempFileName();
            try
            {
                Assert.NotNull(path.ToFileInfo(true, true, out string error));
                Assert.Null(error);
                // An empty name returns null and puts the message in error instead of throwing.
                Assert.Null("".ToFileInfo(true, true, out error));
                Assert.Equal("Error msg the file name is required", error);
                Assert.Null("".ToDirectoryInfo(false, false, out error));
                Assert.Equal("Error msg the directory path is required", error);
                // A file two levels below the temp folder yields a plain relative path, and the
                // space in its name is kept as it is.
                Assert.Equal(Path.Combine("x", "y z.txt"), new DirectoryInfo(Path.GetTempPath()).GetRelativePath(new FileInfo(Path.Combine(Path.GetTempPath(), "x", "y z.txt"))));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void AStateControllerRestoresTheFlagWhenDisposed()
        {
            // BoolFlag converts to bool, as the asserts show. The controller holds it at true for
            // the using scope and sets it back to false on dispose.
            var busy = new BoolFlag();
            using (busy.GetController(true))
            {
                Assert.True(busy);
            }
            Assert.False(busy);
        }

        [Fact]
        public void CachedFunctionsComputeEachArgumentOnce()
        {
            int calls = 0;
            // The counter records real invocations, so the cache can be checked apart from the
            // results.
            Func<int, int> square = i => { calls++; return i * i; };
            Func<int, int> cached = square.GetCached();

            Assert.Equal(9, cached(3));
            Assert.Equal(9, cached(3));
            Assert.Equal(16, cached(4));
            // Two calls with 3 and one call with 4 run the underlying function only twice.
            Assert.Equal(2, calls);
        }

        /// <summary>
        /// CompareTo is public but the class does not implement IComparable, yet the export still
        /// sorts by it.
        /// </summary>
        private sealed class Ranked
        {
            public int Rank { get; set; }
            public int CompareTo(object other) => Rank.CompareTo(((Ranked)other).Rank);
        }

        /// <summary>
        /// The indexer needs an argument, so the export has to skip it rather than read it.
        /// </summary>
        private sealed class Sheet
        {
            public List<Ranked> Rows { get; } = new List<Ranked>();
            public string this[int column] => "cell";
        }

        private static string[] Export(object item)
        {
            var writer = new StringWriter();
            item.ExportToStream(new Stack<object>(), writer, null, null, null);
            // Splits the written text into lines and drops empty ones, so the tests compare whole
            // lines.
            return writer.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void ObjectGraphWalksSkipIndexersAndSortByAPublicCompareTo()
        {
            var sheet = new Sheet { Rows = { new Ranked { Rank = 2 }, new Ranked { Rank = 1 } } };
            // Rows is written as a name, then its items follow sorted by Rank, 1 before 2,
            // although they were added as 2 then 1. The indexer adds no lines.
            Assert.Equal(new[] { "Rows", "1", "2" }, Export(sheet));
            Assert.Equal(new[] { "4|1" }, Export(new List<List<int>> { new List<int> { 3 } }));
            // This lookup returns the Ranked items in list order (2 then 1), unsorted.
            Assert.Equal(sheet.Rows, sheet.EnumeratePropertiesOfType<Ranked>());
        }

        [Fact]
        public void AnEnumValueWithoutANameIsDescribedByItsNumber()
        {
            // 99 has no member name, so the description falls back to the number's text.
            Assert.Equal("99", ((Shade)99).GetEnumDescription(null));
        }

        [Fact]
        public void ProducedItemsReachTheConsumers()
        {
            var consumed = new List<string>();
            using (var pc = new ProducerConsumer<string>(4))
            {
                // The producer pushes 50 items through the callback on a background thread.
                pc.RunProducerInBackgroundThread((callback, state) =>
                {
                    for (int i = 0; i < 50; i++) callback.Produced("item" + i);
                }, null);
                pc.RunConsumerInBackgroundThread((callback, state) =>
                {
                    while (callback.Consume(out string item)) lock (consumed) consumed.Add(item);
                }, null);
                // WaitForAll is true only if both threads finish within 20 seconds.
                Assert.True(pc.WaitForAll(TimeSpan.FromSeconds(20)));
            }
            // With a single consumer, the items arrive in the order they were produced.
            Assert.Equal(Enumerable.Range(0, 50).Select(i => "item" + i), consumed);
        }
    }
}
