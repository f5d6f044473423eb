using System;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqLite.Tests;
using Autodesk.Map.IM.TbpReader;
using Xunit;

namespace Autodesk.Map.IM.Plot.Data.Tests
{
    public class PlotDataExtensionsTests
    {
        static PlotDataExtensionsTests()
        {
            TbpFile.DefaultDirectories = new[] { new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory) };
        }

        // A plot entity or connection that answers only its connection, its rotation and Valid.
        internal sealed class Entity<T> : RealProxy where T : class
        {
            private readonly object connection;

            private Entity(object connection) : base(typeof(T))
            {
                this.connection = connection;
            }

            public static T Make(object connection)
            {
                return (T)new Entity<T>(connection).GetTransparentProxy();
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result;
                switch (call.MethodName)
                {
                    case "get_Connection": result = connection; break;
                    case "get_Rotation": result = 0.0; break;
                    case "get_Valid": result = true; break;
                    default: throw new NotSupportedException(call.MethodName);
                }
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void AnUnrotatedPlotGetsAZeroAbsoluteTextOrientation()
        {
            using (var document = new NewDocument())
            {
                var plot = Entity<IPlotBase>.Make(Entity<IPlotConnection>.Make(document.Connection));

                Assert.Equal(0.0, plot.CalculateAbsoluteTextOrientation(), 9);
            }
        }
    }
}
