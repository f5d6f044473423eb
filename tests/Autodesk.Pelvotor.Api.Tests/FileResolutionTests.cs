/*
 * Runs the host's native file reference resolver with the API's resolve callbacks registered. It
 * checks which of the add-in events, interactive handlers and the viewer's resolver decides each
 * reference. A second class checks the adapter that exposes a FileProtocolPlugin to the host:
 * opening and closing through returned handles, and display-name fallbacks. Each
 * FileResolutionTests instance builds its own resolver and temporary folder and undoes the
 * registrations in Dispose.
 */
extern alias native;

using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;

namespace Autodesk.Pelvotor.Api.Tests
{
    // Shares the application's GUI with ApplicationAutomationTests, whose tests set it.
    [Collection("application GUI")]
    public class FileResolutionTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "resolve-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// FileResolveCB is non-public, so it is built by reflection with its non-public
        /// constructor.
        /// </summary>
        private readonly LcOpSwigFileResolveCB m_callback = (LcOpSwigFileResolveCB)Activator.CreateInstance(
            typeof(Application).Assembly.GetType("Autodesk.Pelvotor.Internal.ApiImplementation.FileResolveCB"), true);
        private readonly FileReferenceResolver m_resolver;

        public unsafe FileResolutionTests()
        {
            Directory.CreateDirectory(m_folder);
            // The host's resolver, with the flag that asks for resolved events, and the API's
            // callbacks registered with it as the API registers them.
            m_resolver = FileReferenceResolver.InternalCreator((IntPtr)native::NativeMethods.FileResolverNew(), NativeHandleOwnership.eWRAPPER, null);
            // SetFlags is non-public and is reached through reflection.
            typeof(FileReferenceResolver).GetMethod("SetFlags", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(m_resolver, new object[] { 2048u });
            // Relative references such as "beam.ifc" are looked for beside this file, inside the
            // test folder.
            m_resolver.ReferringFileName = Path.Combine(m_folder, "site.xml");
            m_callback.RegisterAsResolveExternalCB();
            m_callback.RegisterAsResolveInteractiveCB();
            m_callback.RegisterAsResolveMonitorCB();
        }

        public void Dispose()
        {
            // The callbacks are unregistered before the resolver they serve is disposed.
            // RoamerResolveImpl is cleared so a ViewerResolver set by a test does not outlive it.
            m_callback.UnregisterAsResolveExternalCB();
            m_callback.UnregisterAsResolveInteractiveCB();
            m_callback.UnregisterAsResolveMonitorCB();
            m_resolver.Dispose();
            ApplicationImpl.RoamerResolveImpl = null;
            Directory.Delete(m_folder, true);
        }

        [Fact]
        public void AReferenceBesideTheReferringFileResolvesToItAndIsReportedResolved()
        {
            string beam = Path.Combine(m_folder, "beam.ifc");
            File.WriteAllText(beam, "beam");
            var resolving = new List<FileResolvingEventArgs>();
            FileResolvedEventArgs resolved = null;
            EventHandler<FileResolvingEventArgs> onResolving = (s, e) => resolving.Add(e);
            EventHandler<FileResolvedEventArgs> onResolved = (s, e) => resolved = e;
            Application.FileResolving += onResolving;
            Application.FileResolved += onResolved;
            try
            {
                // The file exists beside the referring file, so the reference resolves to its full
                // path, and both the file to open and the updated reference point there.
                FileReferenceResolveResult result = m_resolver.Resolve("beam.ifc");

                Assert.Equal(FileResolutionResponse.UpdateReference, result.Response);
                Assert.Equal(beam, result.FileNameToOpen);
                Assert.Equal(beam, result.ResolvedFileReference);
                // Add-ins were asked first, for a file to download and open.
                Assert.Equal("beam.ifc", Assert.Single(resolving).FileReference);
                Assert.True(resolving[0].IsDownloadFile);
                Assert.Equal("beam.ifc", resolved.FileReference);
                // The resolved event reports the local file as resolved after the download
                // request, with the beam file's full path in both path fields.
                Assert.True(resolved.IsLocalFileExternallyResolvedAfterDownload);
                Assert.Equal(beam, resolved.ResolvedFileReference);
                Assert.Equal(beam, resolved.LocalFileNameAfterDownload);
            }
            finally
            {
                Application.FileResolving -= onResolving;
                Application.FileResolved -= onResolved;
            }
        }

        [Fact]
        public void AnAddInThatResolvesAReferenceWinsAndOneThatGivesNoFileToOpenCancels()
        {
            string moved = Path.Combine(m_folder, "moved.ifc");
            string toOpen = moved;
            // The handler reads toOpen when it runs, so setting toOpen to null later changes its
            // answer without resubscribing.
            EventHandler<FileResolvingEventArgs> onResolving = (s, e) =>
            {
                // Marking the event handled makes the result carry the handler's file and
                // reference.
                e.Handled = true;
                e.FileNameToOpen = toOpen;
                e.ResolvedFileReference = "store/moved.ifc";
            };
            Application.FileResolving += onResolving;
            try
            {
                FileReferenceResolveResult result = m_resolver.Resolve("gone.ifc", false);
                Assert.Equal(FileResolutionResponse.UpdateReference, result.Response);
                Assert.Equal(moved, result.FileNameToOpen);
                Assert.Equal("store/moved.ifc", result.ResolvedFileReference);

                toOpen = null;
                // A handled event with no file to open yields Cancel.
                Assert.Equal(FileResolutionResponse.Cancel, m_resolver.Resolve("gone.ifc", false).Response);
            }
            finally
            {
                Application.FileResolving -= onResolving;
            }
        }

        private sealed class ViewerResolver : ResolveInteractiveImpl
        {
            /// <summary>
            /// Answers every reference with "chosen/" plus the file name and UpdateReference.
            /// </summary>
            public override FileResolutionResponse ResolveXRefInteractive(FileReferenceResolver resolver, string file, ref string resolved_to_open)
            {
                resolved_to_open = "chosen/" + file;
                return FileResolutionResponse.UpdateReference;
            }
        }

        [Fact]
        public void AMissingReferenceIsAskedOfAHandlerThenTheViewersResolverElseAllAreIgnored()
        {
            var answered = new List<FileInteractiveResolvedEventArgs>();
            EventHandler<FileInteractiveResolvedEventArgs> onAnswered = (s, e) => answered.Add(e);
            Application.FileInteractiveResolved += onAnswered;
            try
            {
                ApplicationImpl.SetGui(null);
                // With no GUI, no viewer resolver and no interactive handler, the missing
                // reference is answered IgnoreAll.
                Assert.Equal(FileResolutionResponse.IgnoreAll, m_resolver.Resolve("gone.ifc").Response);

                // A viewer resolver, once set, supplies the answer and the path to open.
                ApplicationImpl.RoamerResolveImpl = new ViewerResolver();
                FileReferenceResolveResult result = m_resolver.Resolve("gone.ifc");
                Assert.Equal(FileResolutionResponse.UpdateReference, result.Response);
                Assert.Equal("chosen/gone.ifc", result.FileNameToOpen);

                // A handler that marks the event handled decides the response even while the
                // viewer resolver is still set.
                EventHandler<FileInteractiveResolvingEventArgs> onAsked = (s, e) => { e.Handled = true; e.Response = FileResolutionResponse.Cancel; };
                Application.FileInteractiveResolving += onAsked;
                try
                {
                    Assert.Equal(FileResolutionResponse.Cancel, m_resolver.Resolve("gone.ifc").Response);
                }
                finally
                {
                    Application.FileInteractiveResolving -= onAsked;
                }

                // FileInteractiveResolved fires once per interactive answer, in order, and the
                // second carries the resolver's chosen path.
                Assert.Equal(new[] { FileResolutionResponse.IgnoreAll, FileResolutionResponse.UpdateReference, FileResolutionResponse.Cancel },
                    answered.ConvertAll(e => e.Response).ToArray());
                Assert.Equal("chosen/gone.ifc", answered[1].FilePathIfLocallyDownloaded);
            }
            finally
            {
                Application.FileInteractiveResolved -= onAnswered;
            }
        }

        [Fact]
        public void AResolverThatIsNotTheWrappersOwnIsReadOnly()
        {
            // A second wrapper over the same native handle with eEXTERNAL ownership is not the
            // handle's owner, so it is read-only and resolving through it throws.
            FileReferenceResolver external = FileReferenceResolver.InternalCreator(NativeHandleImpl.GetHandle(m_resolver), NativeHandleOwnership.eEXTERNAL, null);
            Assert.True(external.IsReadOnly);
            Assert.Throws<InvalidOperationException>(() => external.Resolve("beam.ifc"));
        }
    }
}

namespace Autodesk.Pelvotor.Api.Tests
{
    using System.Reflection;
    using Autodesk.Pelvotor.Api.Plugins;

    public class FileProtocolPluginTests
    {
        /// <summary>
        /// Closed records whether the host's CloseFile reached this handle. Reads and writes report
        /// failure.
        /// </summary>
        private sealed class Handle : FileProtocolHandle
        {
            public bool Closed;
            public override bool Read(byte[] data, ulong offset, ulong count) { return false; }
            public override bool Write(byte[] data, ulong offset, ulong count) { return false; }
            public override bool Close() { Closed = true; return true; }
        }

        private sealed class Protocol : FileProtocolPlugin
        {
            public readonly List<string> Opened = new List<string>();
            public Handle Last;
            public override bool GetFileInfo(Uri uri, FileMetadata info) { return false; }
            /// <summary>
            /// Logs the mode and the URI's path, for example "Write /site.ifc", and keeps the
            /// handle it returns in Last.
            /// </summary>
            public override FileProtocolHandle OpenFile(Uri uri, FileProtocolOpenMode mode) { Opened.Add(mode + " " + uri.AbsolutePath); return Last = new Handle(); }
            /// <summary>
            /// Gives a name only for the host "named". Returning false for any other URI lets the
            /// host fall back to its own name.
            /// </summary>
            public override bool TryGetDisplayName(Uri uri, out string displayName) { displayName = uri.Host == "named" ? "Named file" : null; return displayName != null; }
        }

        private readonly Protocol m_protocol = new Protocol();
        private readonly LcOpSwigFileProtocol m_host;

        /// <summary>
        /// The adapter type is non-public, so it is built by reflection, passing the plug-in as its
        /// only constructor argument.
        /// </summary>
        public FileProtocolPluginTests()
        {
            // The host's protocol over the plug-in, as the API hands the plug-in to the host.
            m_host = (LcOpSwigFileProtocol)Activator.CreateInstance(
                typeof(Application).Assembly.GetType("Autodesk.Pelvotor.Internal.ApiImplementation.FileProtocolPluginImpl"),
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { m_protocol }, null);
        }

        [Fact]
        public void TheHostOpensAPluginsFileAndClosesItThroughTheHandleItWasGiven()
        {
            // The host receives an IntPtr rather than the Handle object, and CloseFile with that
            // pointer reaches the same Handle.
            IntPtr handle = m_host.OpenFile("mem://store/site.ifc", FileProtocolOpenMode.Write);
            Assert.Equal("Write /site.ifc", Assert.Single(m_protocol.Opened));
            Assert.False(m_protocol.Last.Closed);
            Assert.True(m_host.CloseFile(handle));
            Assert.True(m_protocol.Last.Closed);
        }

        [Fact]
        public void NamesThePluginDeclinesFallBackToTheHostsAndAMalformedUriIsRefused()
        {
            string name;
            m_host.GetDisplayName("mem://named/a.ifc", out name);
            Assert.Equal("Named file", name);
            // When the plug-in declines, the display name is the last path segment unescaped, so
            // site%20plan.ifc becomes "site plan.ifc".
            m_host.GetDisplayName("mem://store/dir/site%20plan.ifc", out name);
            Assert.Equal("site plan.ifc", name);
            // The verbose name is the whole URI as given.
            m_host.GetVerboseDisplayName("mem://store/a.ifc", out name);
            Assert.Equal("mem://store/a.ifc", name);
            Assert.False(m_host.SupportsGetPut());
            // A string that does not parse as a URI throws UriFormatException.
            Assert.Throws<UriFormatException>(() => m_host.GetPhysicalPath("not a uri", out name));
        }
    }
}
