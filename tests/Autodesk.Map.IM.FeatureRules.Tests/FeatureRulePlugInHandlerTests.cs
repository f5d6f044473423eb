/*
 * Checks that a connection accepts only one feature rule plug-in handler. The static constructor
 * writes a temporary tbp that registers ClosedFactory as the database plug-in and points the
 * default tbp lookup at it. That lets a TBConnection be built over ClosedIdentifier with no real
 * database behind it. The test then creates handlers on one connection and on a second one.
 */
using System;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.FeatureRules.Tests
{
    public class FeatureRulePlugInHandlerTests
    {
        /// <summary>
        /// Runs once before the class's tests, and a fresh GUID names the directory.
        /// </summary>
        static FeatureRulePlugInHandlerTests()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            File.WriteAllText(Path.Combine(dir.FullName, "db.tbp"), string.Format(
                "<PlugIn><F Type='Type_Database' Assembly='{0}' Namespace='{1}' Class='{2}' /></PlugIn>",
                typeof(ClosedFactory).Assembly.Location, typeof(ClosedFactory).Namespace, nameof(ClosedFactory)));
            // From here on the default tbp lookup sees only this directory.
            TbpFile.DefaultDirectories = new[] { dir };
        }

        private static TBConnection CreateConnection()
        {
            var identifier = new ClosedIdentifier { FileName = "rules.sqlite" };
            return new TBConnection(identifier, new SysConnection(identifier));
        }

        [Fact]
        public void SecondHandlerOnAConnectionIsRefusedAndTheFirstStays()
        {
            var connection = CreateConnection();
            Assert.Null(connection.GetFeatureRulesPlugInHandler());
            var first = new FeatureRulePlugInHandler(connection, null);
            Assert.Same(first, connection.GetFeatureRulesPlugInHandler());
            Assert.Same(connection, first.Engine.Connection);

            // The refused constructor must leave the first handler registered and attach no
            // plug-in.
            Assert.Throws<InvalidOperationException>(() => new FeatureRulePlugInHandler(connection, null));
            Assert.Same(first, connection.GetFeatureRulesPlugInHandler());
            Assert.Null(connection.GetFeatureRulePlugIn<FeatureRulePlugIn>());

            // A second connection gets its own handler, so the refusal applies per connection.
            var other = CreateConnection();
            Assert.NotSame(first, new FeatureRulePlugInHandler(other, null));
        }
    }
}
