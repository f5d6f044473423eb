/*
 * Makes a plot entity as a fake on a new document and checks that a plot with rotation 0 gets an
 * absolute text orientation of 0.
 */
using System;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.Plot.Components.Tests;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Plot.Data.Tests
{
    public class PlotDataExtensionsTests
    {
        static PlotDataExtensionsTests()
        {
            // Points tbp lookup at the test output directory, so the plug-in files copied there
            // are found.
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        // A plot entity or connection that answers its connection, its rotation 0 and Valid.
        internal static T Entity<T>(object connection) where T : class
        {
            return new Fake<T>().On("get_Connection", connection).On("get_Rotation", 0.0).On("get_Valid", true).Object;
        }

        [Fact]
        public void AnUnrotatedPlotGetsAZeroAbsoluteTextOrientation()
        {
            using (var document = new NewDocument())
            {
                // The plot's connection is itself a fake plot connection that hands out the
                // document's real connection.
                var plot = Entity<IPlotBase>(Entity<IPlotConnection>(document.Connection));

                Assert.Equal(0.0, plot.CalculateAbsoluteTextOrientation(), 9);
            }
        }
    }
}
