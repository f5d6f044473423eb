/*
 * Renders a proxy plot through PltPlotRendererFactory in the Plot, Preview and EmptyDwg
 * configurations. It then checks the resulting AutoCAD state: the plot's drawing, its paper space
 * layout, the active document and the connector's model-space flag. FakePlot and FakeConnection
 * answer only the members in their switches and throw NotSupportedException for any other. A
 * renderer that starts using another member therefore fails here at once.
 */
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Data;
using Xunit;
using AcadApplication = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Autodesk.Map.IM.Plot.Components.Tests
{
    public class PltPlotRendererFactoryTests
    {
        // A plot of a connection, with no maps; it records whether it was marked in use.
        private sealed class FakePlot : RealProxy
        {
            private readonly IPlotConnection connection;
            /// <summary>
            /// Written through the set_InUse accessor and read by the test.
            /// </summary>
            public bool InUse;

            public FakePlot(IPlotConnection connection) : base(typeof(IPlot))
            {
                this.connection = connection;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result = null;
                switch (call.MethodName)
                {
                    case "get_Connection": result = connection; break;
                    case "get_MainMap": result = null; break;
                    // Each get_Maps call returns a new empty list.
                    case "get_Maps": result = new List<IPlotMap>(); break;
                    case "set_InUse": InUse = (bool)call.InArgs[0]; break;
                    // GetHashCode and Equals go by identity, so the proxy can be compared and
                    // hashed, for instance as a key.
                    case "GetHashCode": result = GetHashCode(); break;
                    case "Equals": result = ReferenceEquals(GetTransparentProxy(), call.InArgs[0]); break;
                    default: throw new System.NotSupportedException(call.MethodName);
                }
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// Supports only the identity members; any other use of the connection throws.
        /// </summary>
        private sealed class FakeConnection : RealProxy
        {
            public FakeConnection() : base(typeof(IPlotConnection)) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result;
                switch (call.MethodName)
                {
                    case "GetHashCode": result = GetHashCode(); break;
                    case "Equals": result = ReferenceEquals(GetTransparentProxy(), call.InArgs[0]); break;
                    default: throw new System.NotSupportedException(call.MethodName);
                }
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void A_plot_rendered_for_plotting_gets_its_own_drawing_whose_paper_space_layout_becomes_current()
        {
            var connection = (IPlotConnection)new FakeConnection().GetTransparentProxy();
            var fake = new FakePlot(connection);
            var plot = (IPlot)fake.GetTransparentProxy();

            PltPlotRenderer renderer = PltPlotRendererFactory.CreateRenderer(RendererConfiguration.Plot, plot);
            // Display models must pass inspection for a plot that has no maps.
            Assert.True(renderer.InspectDisplayModels());
            renderer.Render();

            // The connector for this connection holds the plot's drawing.
            PltAutoCadConnector connector = PltAutoCadConnector.GetCurrent(connection);
            Assert.NotNull(renderer.PlotDwg.GetPlotLayout(false));
            Assert.Same(renderer.PlotDwg, connector.GetPlotDwg(plot));
            // Rendering for plotting makes the plot's drawing active and leaves paper space
            // current.
            Assert.Same(renderer.PlotDwg.AcadDocument, AcadApplication.DocumentManager.MdiActiveDocument);
            Assert.False(connector.ModelSpaceActive);
            Assert.True(fake.InUse);

            // Rendering the same plot again reuses its drawing.
            PltPlotRenderer again = PltPlotRendererFactory.CreateRenderer(RendererConfiguration.Preview, plot);
            again.Render();
            // The Preview render gets the same drawing the Plot render created for this plot.
            Assert.Same(renderer.PlotDwg, again.PlotDwg);
        }

        [Fact]
        public void An_empty_drawing_gets_no_layout_and_leaves_model_space_current()
        {
            var connection = (IPlotConnection)new FakeConnection().GetTransparentProxy();
            var plot = (IPlot)new FakePlot(connection).GetTransparentProxy();

            PltPlotRenderer renderer = PltPlotRendererFactory.CreateRenderer(RendererConfiguration.EmptyDwg, plot);
            renderer.Render();

            // EmptyDwg creates no layout, so model space stays current.
            Assert.Null(renderer.PlotDwg.GetPlotLayout(false));
            Assert.True(PltAutoCadConnector.GetCurrent(connection).ModelSpaceActive);
        }
    }
}
