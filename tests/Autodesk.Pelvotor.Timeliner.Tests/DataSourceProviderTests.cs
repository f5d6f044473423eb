/*
 * Registers this test assembly as a plug-in source so that StrictSchedulerProvider becomes known.
 * It then builds native data sources that name the provider as StrictScheduler.TLTEST, the two
 * Plugin arguments joined by a dot. The tests check that SettingsValidator hands the provider's
 * verdict and texts back through its ref parameters, that the lookup by id finds the provider, and
 * that the V8 registry stays empty.
 */
using System;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Plugins;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Internal.Timeliner;
using Xunit;

namespace Autodesk.Pelvotor.Api.Timeliner.Tests
{
    [Plugin("StrictScheduler", "TLTEST")]
    public class StrictSchedulerProvider : TimelinerDataSourceProvider
    {
        public override bool IsAvailable { get { return true; } }

        public override TimelinerValidateSettingsResult TryValidateSettings(TimelinerDataSource dataSource)
        {
            bool ok = !string.IsNullOrEmpty(dataSource.ProjectIdentifier);
            // The result carries, in order, the verdict, message, caption, details and a blocking
            // flag. An empty project gives false with all three texts and blocking set; any other
            // project gives true, an empty message and no blocking.
            return new TimelinerValidateSettingsResult(ok, ok ? "" : "No project chosen", "Scheduler", "Pick a project first", !ok);
        }
    }

    public unsafe class DataSourceProviderTests
    {
        private static readonly object s_lock = new object();
        private static bool s_loaded;

        private static TimelinerDataSource SourceOf(string providerId, string project)
        {
            lock (s_lock)
            {
                // The flag is read and set under the lock, so the assembly is registered once
                // however many tests call SourceOf, even when they run on parallel threads.
                if (!s_loaded)
                {
                    Application.Plugins.AddPluginAssembly(typeof(DataSourceProviderTests).Assembly.Location);
                    s_loaded = true;
                }
            }
            // Wrapper ownership gives a writable data source; the external kind gives a read-only
            // one, as TimelinerDataSourceTests shows.
            var init = new NativeHandleInit(NativeMethods.DataSourceNew(), NativeHandleOwnership.eWRAPPER, null);
            var source = (TimelinerDataSource)TimelinerDataSource.InternalFactory(ref init);
            source.DataSourceProviderId = providerId;
            source.ProjectIdentifier = project;
            return source;
        }

        /// <summary>
        /// Adds nothing, so Validate runs SettingsValidator's own code.
        /// </summary>
        private sealed class HostValidator : SettingsValidator
        {
        }

        [Fact]
        public void TheValidatorAsksTheProviderTheDataSourceNames()
        {
            string message = null, caption = null, details = null;
            bool blocking = false;
            var validator = new HostValidator();

            Assert.False(validator.Validate(SourceOf("StrictScheduler.TLTEST", ""), ref message, ref caption, ref details, ref blocking));
            Assert.Equal("No project chosen", message);
            Assert.Equal("Scheduler", caption);
            Assert.Equal("Pick a project first", details);
            Assert.True(blocking);

            // The ref variables still hold the first call's outputs; blocking turning false shows
            // that the second call overwrites them.
            Assert.True(validator.Validate(SourceOf("StrictScheduler.TLTEST", "phase1"), ref message, ref caption, ref details, ref blocking));
            Assert.False(blocking);
        }

        [Fact]
        public void TheProviderIsFoundByTheIdItsDataSourceNamesAndTheHostHasNoOlderProviders()
        {
            TimelinerDataSource source = SourceOf("StrictScheduler.TLTEST", "");
            CustomPluginRecord record = TimelinerDataSourceProvider.FindDataSourceProvider(source);
            Assert.NotNull(record);
            Assert.Throws<ArgumentNullException>(() => TimelinerDataSourceProvider.FindDataSourceProvider(null));

            // GetEntry with an index past the empty list returns null instead of throwing.
            Assert.Equal(0, Autodesk.Pelvotor.Api.Interop.LcTlDataSourceProviderV8.GetEntryCount());
            Assert.Null(Autodesk.Pelvotor.Api.Interop.LcTlDataSourceProviderV8.GetEntry(0));
        }
    }
}
