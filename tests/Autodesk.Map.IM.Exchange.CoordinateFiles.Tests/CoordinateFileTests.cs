/*
 * Imports coordinate files through a format definition and the generic parser, and exports them
 * through the GSI exporter and converter. Each test instance works in its own temporary folder:
 * Write puts input files there, and SavedSeparatorDefinition saves a definition there and loads it
 * back. Dispose removes the folder and everything the test wrote. The parse tests check the points
 * returned and the line, file and value that parse exceptions carry. The export tests check the
 * result flag and the log instead of an exception when the target file cannot be created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Common;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Common.Generic;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Common.Gsi;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Export;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Export.Gsi;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Import.Generic;
using Autodesk.Map.IM.Utilities;
using Xunit;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Tests
{
    /// <summary>
    /// The coordinate-file import through a saved format definition and the generic parser, and
    /// the GSI export, with their error paths.
    /// </summary>
    public class CoordinateFileTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh folder. The GUID
        /// in "N" format is 32 hex digits without dashes.
        /// </summary>
        private readonly DirectoryInfo dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "w048-" + Guid.NewGuid().ToString("N")));

        /// <summary>
        /// A recursive delete is needed because the tests leave files behind.
        /// </summary>
        public void Dispose() => dir.Delete(true);

        private FileInfo Write(string name, string text)
        {
            var file = new FileInfo(Path.Combine(dir.FullName, name));
            File.WriteAllText(file.FullName, text);
            return file;
        }

        /// <summary>A semicolon definition (id;north;east;height;code) saved to disk and read back, as the import wizard does.</summary>
        private FormatDefinition SavedSeparatorDefinition()
        {
            // Lines starting with "#" are treated as comments. With ExcludeCommentLinesMode those
            // lines are skipped, as the header in the import test shows.
            var def = new FormatDefinition { Path = Path.Combine(dir.FullName, "points.xml"), Separator = ';', ExcludeCommentLinesMode = true, CommentLines = "#" };
            // Column indexes are zero-based in the order id;north;east;height;code, so the code
            // column is the fifth field.
            def.Identifier = new ValueDefinition { Active = true, Index = 0 };
            def.Northing = new ValueDefinition { Active = true, Index = 1 };
            def.Easting = new ValueDefinition { Active = true, Index = 2 };
            def.Height = new ValueDefinition { Active = true, Index = 3 };
            def.FieldCode = new ValueDefinition { Active = true, Index = 4 };
            // The definition is saved and loaded again so the tests parse with what came back from
            // disk. The loaded Name is the file name, "points.xml".
            def.Save();
            return FormatDefinition.Load(def.Path);
        }

        [Fact]
        public void ImportParsesEachCoordinateLineOfTheFileSkippingCommentsAndBlanks()
        {
            var definition = SavedSeparatorDefinition();
            // Holds a comment line, a full point, a blank line, and P2 whose height and code
            // fields are empty.
            var file = Write("survey.csv", "# header\nP1;5000.5;2000.25;12.5;TREE\n\nP2;5001;2001;;\n");

            var points = new GenericFileParser(file, definition).Parse();

            // Only two points result: the comment and the blank line yield nothing.
            Assert.Equal(2, points.Count);
            Assert.Equal("P1", points[0].Identifier);
            Assert.Equal(5000.5, points[0].Northing);
            Assert.Equal(2000.25, points[0].Easting);
            Assert.Equal(12.5, points[0].Height);
            Assert.Equal("TREE", points[0].FieldCode);
            // An empty optional field becomes null, not zero.
            Assert.Null(points[1].Height);
            Assert.Null(points[1].FieldCode);
            Assert.Equal("points.xml", definition.Name);
        }

        [Fact]
        public void CoordinateLineModeKeepsOnlyMarkedLinesAndColumnsAreReadByPosition()
        {
            // Without comment exclusion, only lines starting with "K" are kept, so the "x" line is
            // dropped.
            var def = new FormatDefinition { ParsingByPosition = true, ExcludeCommentLinesMode = false, CoordinateLines = "K" };
            // Traced on "KP1 100.5 200.5": Start 1 to End 4 reads "P1 ", 4 to 10 reads "100.5 ",
            // and 10 to 15 reads "200.5". The asserted values only fit if End is exclusive and
            // surrounding spaces are ignored.
            def.Identifier = new ValueDefinition { Active = true, Start = 1, End = 4 };
            def.Easting = new ValueDefinition { Active = true, Start = 4, End = 10 };
            def.Northing = new ValueDefinition { Active = true, Start = 10, End = 15 };
            var file = Write("fixed.txt", "KP1 100.5 200.5\nxP2 999.0 999.0\n");

            var points = new GenericFileParser(file, def).Parse();

            var point = Assert.Single(points);
            Assert.Equal("P1", point.Identifier);
            Assert.Equal(100.5, point.Easting);
            Assert.Equal(200.5, point.Northing);
        }

        [Fact]
        public void BadLineNamesItsFileAndLineAndBadValue()
        {
            // The second line has the word "north" in the northing column.
            var file = Write("bad.csv", "P1;1;2;3;A\nP2;north;2;3;A\n");

            var ex = Assert.Throws<ParseValueException>(() => new GenericFileParser(file, SavedSeparatorDefinition()).Parse());

            // Line numbers count from 1, so the bad second line reports 2.
            Assert.Equal(2, ex.LineNumber);
            Assert.Equal(file.FullName, ex.File.FullName);
            Assert.Equal("north", ex.ValueToParse);
            Assert.Contains("bad.csv", ex.Message);
        }

        [Fact]
        public void LineShorterThanTheDefinitionIsADefinitionErrorAndAMissingCoordinateANullValue()
        {
            // Only three fields while the definition reads up to index 4, so this is a definition
            // error rather than a value error.
            var shortLine = Write("short.csv", "P1;1;2\n");
            Assert.Throws<ParseDefinitionException>(() => new GenericFileParser(shortLine, SavedSeparatorDefinition()).Parse());

            var emptyNorthing = Write("empty.csv", "P1;;2;3;A\n");
            var ex = Assert.Throws<ParseException>(() => new GenericFileParser(emptyNorthing, SavedSeparatorDefinition()).Parse());
            Assert.Equal(1, ex.LineNumber);
        }

        [Fact]
        public void UnknownFormatFileIsNoDefinition()
        {
            var notADefinition = Write("unknown.xml", "<SomethingElse><A/></SomethingElse>");

            // A file whose root is not a format definition and a file that does not exist both end
            // in FormatDefinitionException.
            Assert.Throws<FormatDefinitionException>(() => FormatDefinition.Load(notADefinition.FullName));
            Assert.Throws<FormatDefinitionException>(() => FormatDefinition.Load(Path.Combine(dir.FullName, "missing.xml")));
        }

        [Fact]
        public void GsiExportWritesTheFileAndReportsAFileThatCannotBeCreated()
        {
            var exporter = new GsiExporter { ExportFile = new FileInfo(Path.Combine(dir.FullName, "out.gsi")), ExportFieldCodes = true };

            // Empty feature lists still produce the file and an error-free log.
            Assert.True(exporter.Export(new List<KeyValuePair<Feature, string>>(), new List<KeyValuePair<UtilityFeature, string>>(), new StatusDisplay(), out var log));
            // FileInfo.Exists caches its first answer, so File.Exists checks the disk again.
            Assert.True(exporter.ExportFile.Exists || File.Exists(exporter.ExportFile.FullName));
            Assert.False(log.HasErrors);
            Assert.True(exporter.SupportsFileExpanding);
            Assert.Equal("gsi", exporter.DefaultFileExtension);

            exporter.ExportFile = new FileInfo(Path.Combine(dir.FullName, "no-such-dir", "out.gsi"));
            // A missing parent folder makes Export return false with one fatal error in the log
            // instead of throwing.
            Assert.False(exporter.Export(new List<KeyValuePair<Feature, string>>(), new List<KeyValuePair<UtilityFeature, string>>(), new StatusDisplay(), out log));
            Assert.Single(log.FatalErrors);

            // An exporter with no ExportFile throws InvalidOperationException even with null
            // arguments.
            Assert.Throws<InvalidOperationException>(() => new GsiExporter().Export(null, null, null, out log));
        }

        [Fact]
        public void GsiFieldCodeLineUsesThePlaceholderAndRejectsOverlongCodesAndLineNumbers()
        {
            var converter = new GsiConverter(GsiFormatDefinition.GsiFormat.SixteenChars, GsiFormatDefinition.MeasurementUnit.Meter1_10MMPrecisition);

            // 12 is the line number. The field-code line starts with "*" and carries the code.
            Assert.True(converter.TryGetFieldCodeLine("TREE", 12, out var line, out var error));
            Assert.Null(error);
            Assert.StartsWith("*", line);
            Assert.Contains("TREE", line);

            // A null code is written as the placeholder instead.
            Assert.True(converter.TryGetFieldCodeLine(null, 13, out line, out _));
            Assert.Contains(GsiFormatDefinition.UndefinedFieldCodePlaceHolder, line);

            // A 17-character code does not fit the sixteen-character format: no line is produced
            // and the error names the code.
            Assert.False(converter.TryGetFieldCodeLine(new string('C', 17), 14, out line, out error));
            Assert.Null(line);
            Assert.Contains(new string('C', 17), error);

            // Unlike 12 to 14, line number 10000 is rejected with an ArgumentException.
            Assert.Throws<ArgumentException>(() => converter.TryGetFieldCodeLine("A", 10000, out _, out _));
        }

        /// <summary>
        /// In-memory progress display: it only counts steps and keeps a cancel flag that nothing
        /// here sets.
        /// </summary>
        private sealed class StatusDisplay : IStatusDisplay
        {
            public int UpdateInterval { get; set; }
            public int Minimum { get; set; }
            public int Maximum { get; set; }
            public int Value { get; set; }
            public string Status { get; set; }
            public bool CancelRequested { get; private set; }
            public void PerformStep() => Value++;
            public bool IsCancelRequested() => CancelRequested;
            public void RequestCancel() => CancelRequested = true;
            public void ResetCancelRequest() => CancelRequested = false;
        }
    }
}
