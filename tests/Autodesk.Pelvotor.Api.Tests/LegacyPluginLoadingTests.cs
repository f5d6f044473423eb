/*
 * Checks that LegacyManager.LoadPlugins finds the factory marked with the given loading attribute
 * in a plugin assembly and records what that factory creates. The marker attribute, the sample
 * plugin and the sample factory are defined here so that the assembly resolver can serve this test
 * assembly as the plugin assembly. The factory returns one real plugin and one plain string. The
 * test expects two entries, with the string's entry holding no plugin interface.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Interop.Plugins;
using Xunit;

namespace Autodesk.Pelvotor.Api.Tests
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class LegacyLoadingAttribute : Attribute
    {
    }

    public sealed class SampleTestPlugin : ITestPlugin
    {
        public void Run()
        {
        }
    }

    [LegacyLoading]
    public sealed class SamplePluginFactory : IPluginFactory
    {
        public IList<object> CreatePlugins(Attribute attribLoading)
        {
            // The string is not an ITestPlugin. The test expects it to be counted, with a null
            // PluginInterface.
            return new List<object> { new SampleTestPlugin(), "not a plugin" };
        }
    }

    public class LegacyPluginLoadingTests
    {
        [Fact]
        public void TheHostLoadsTheFactoriesOfThePluginAssembliesItFindsAndSkipsTheOthers()
        {
            // The animator assembly is served by this test assembly; the scripter one is not there.
            ResolveEventHandler resolve = (sender, args) =>
                new AssemblyName(args.Name).Name == "pelvotor.animator.plugin" ? typeof(SamplePluginFactory).Assembly : null;
            // Only the animator plugin's assembly name resolves, to this test assembly; every
            // other name gets null. The handler is removed in the finally block, so it does not
            // stay attached after the test.
            AppDomain.CurrentDomain.AssemblyResolve += resolve;
            try
            {
                // The count of 2 is the two objects returned by this one factory.
                int count = LegacyManager.LoadPlugins(new LegacyLoadingAttribute());

                Assert.Equal(2, count);
                Assert.IsType<SampleTestPlugin>(LegacyManager.Plugins[0].PluginInterface);
                Assert.Null(LegacyManager.Plugins[1].PluginInterface);
            }
            finally
            {
                AppDomain.CurrentDomain.AssemblyResolve -= resolve;
            }
        }
    }
}
