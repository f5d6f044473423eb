/*
 * Tests the DWG component lists and the error and event types. After the internal adds, the public
 * add, remove and clear calls throw NotSupportedException and the list reports itself read-only.
 * The internal calls still work, and each layer's Selected flag can still be changed.
 */
using System;
using Autodesk.MisaLor.Studio.Load;
using Xunit;

namespace Autodesk.MisaLor.Studio.Dwg.Load.Tests
{
    public class DwgComponentTests
    {
        [Fact]
        public void OnceTheLoaderFillsTheListsOnlyItCanChangeThemWhileLayerChoicesStayEditable()
        {
            DwgLayerComponentCollection layers = new DwgLayerComponentCollection();
            // The public Add still works here because no internal add has run yet.
            layers.Add(new DwgLayerComponent("Roads", true));
            layers.AddInternal(new DwgLayerComponent("Rivers", true));
            DwgFileComponentCollection files = new DwgFileComponentCollection();
            files.AddInternal(new DwgFileComponent("town.dwg", layers));

            // After the internal adds, the layer list reports itself read-only and refuses the
            // public add and remove calls; the file list refuses Clear.
            Assert.True(layers.IsReadOnly);
            Assert.Throws<NotSupportedException>(() => layers.Add(new DwgLayerComponent("Rail", true)));
            Assert.Throws<NotSupportedException>(() => layers.RemoveAt(0));
            Assert.Throws<NotSupportedException>(() => files.Clear());

            ((DwgLayerComponent)layers[1]).Selected = false;
            // The internal remove works where Clear did not.
            files.RemoveInternal(files[0]);
            Assert.Empty(files);
            Assert.False(((DwgLayerComponent)layers[1]).Selected);
        }

        [Fact]
        public void ALoadErrorCarriesTheExceptionAndAnyListenerCanCancelTheRun()
        {
            // The error's detail message is the exception's type name, then ": " and its message,
            // for example "System.IO.FileNotFoundException: gone".
            DwgLoadError error = new DwgLoadError(ErrorTypes.Error, ErrorCodes.FileNotFound, null, new System.IO.FileNotFoundException("gone"));
            Assert.Equal("System.IO.FileNotFoundException: gone", error.ErrorDetails.Message);
            // A null error datum reads back as an empty string, not null.
            Assert.Equal(string.Empty, error.ErrorData);

            DwgLoadEventArgs args = new DwgLoadEventArgs(Tasks.OpeningSourceData, "town.dwg");
            // A new event argument starts out not cancelled, and one Cancel call changes that.
            Assert.False(args.Cancelled());
            args.Cancel();
            Assert.True(args.Cancelled());
        }
    }
}
