/*
 * Exercises LoadConfig, which reads the attributes and child elements of a configuration file's
 * Data element into the public properties of a Client subclass. It also covers Server.Run
 * reporting each missing setting. SampleJob declares one property of each kind the loader fills,
 * plus one the file never names, to show what is left alone.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Map.IM.Data;
using Xunit;

namespace Autodesk.Map.IM.Batch.Tests
{
    public class ServerTests
    {
        [Fact]
        public void LoadConfig_FillsTheJobsPropertiesFromTheDataNode()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file,
                "<Batch><Data Name='Pipes' count='12abc' Enabled='true' Day='3'>" +
                "<Items><I Value='a' /><I Value='b' /></Items>" +
                "<Pairs><P Key='k1' Value='v1' /><P Key='k2' /></Pairs>" +
                "<Nodes><N Id='1' Kind='Valve' /><N Id='2' /></Nodes></Data></Batch>");
            // A null connection is enough here, since LoadConfig is given only the file.
            var job = new SampleJob(null);
            job.LoadConfig(file);

            Assert.Equal("Pipes", job.Name);
            Assert.Equal(12, job.Count);
            Assert.True(job.Enabled);
            Assert.Equal(DayOfWeek.Wednesday, job.Day);
            Assert.Equal(new[] { "a", "b" }, job.Items.Cast<string>());
            Assert.Equal("v1", job.Pairs.Item("k1"));
            // A pair element without a Value attribute stores an empty string, not null.
            Assert.Equal("", job.Pairs.Item("k2"));
            Assert.Equal(2, job.Nodes.Count());
            // The node's field is found as "kind" although the file spells it Kind.
            Assert.Equal("Valve", job.Nodes.Cast<DataNode>().First().Item("kind"));
            // A property with no matching attribute keeps the value the constructor gave it.
            Assert.Equal("Unchanged", job.Untouched);
        }

        [Fact]
        public void LoadConfig_SkipsCommentsInCollectionsAndAFileWithoutADataNode()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file,
                "<Batch><Data><Items><!-- a --><I Value='a' /></Items>" +
                "<Pairs><!-- b --><!-- c --><P Key='k1' Value='v1' /></Pairs>" +
                "<Nodes><!-- d --><N Id='1' /></Nodes></Data></Batch>");
            var job = new SampleJob(null);
            job.LoadConfig(file);

            Assert.Equal(new[] { "a" }, job.Items.Cast<string>());
            Assert.Equal("v1", job.Pairs.Item("k1"));
            Assert.Equal(1, job.Nodes.Count());

            // Without a Data element nothing is assigned, so Items stays null and Untouched keeps
            // its constructor value.
            File.WriteAllText(file, "<Batch />");
            job = new SampleJob(null);
            job.LoadConfig(file);
            Assert.Null(job.Items);
            Assert.Equal("Unchanged", job.Untouched);
        }

        [Fact]
        public void Run_WithoutSettingsNamesEveryMissingOneAndTheUsage()
        {
            var output = new StringWriter();
            var previous = Console.Out;
            // Run writes to the console, so output is captured here and restored in finally to
            // keep later tests writing to the real console.
            Console.SetOut(output);
            try
            {
                new Server().Run();
            }
            finally
            {
                Console.SetOut(previous);
            }
            var lines = output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            // Ten lines: nine missing-parameter messages, from AssemblyName first to
            // tbsysDataSource ninth, then the usage line.
            Assert.Equal(10, lines.Length);
            Assert.Equal("Parameter AssemblyName is missing.", lines[0]);
            Assert.Equal("Parameter tbsysDataSource is missing.", lines[8]);
            Assert.StartsWith("Usage: ConfigFile=", lines[9]);
        }
    }

    public class SampleJob : Client
    {
        public SampleJob(TBConnection connection) : base(connection)
        {
            // Set before loading, so a test can tell which properties LoadConfig leaves untouched.
            Untouched = "Unchanged";
        }

        public string Name { get; set; }
        public int Count { get; set; }
        public bool Enabled { get; set; }
        public DayOfWeek Day { get; set; }
        public StringCollection Items { get; set; }
        public KeyValueCollection Pairs { get; set; }
        public DataNodes Nodes { get; set; }
        public string Untouched { get; set; }
    }
}
