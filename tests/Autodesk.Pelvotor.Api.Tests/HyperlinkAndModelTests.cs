/*
 * Tests hyperlinks and the hyperlink collection, a model wrapper with nothing loaded, and affine
 * transform components. It also tests the renderer's acceleration preference and a resource
 * section's walk through its search folders. Native objects are wrapped over unmanaged blocks from
 * NewBlock, which fills each block with zeros first. Blocks that a wrapper owns use eWRAPPER, and
 * the others use eEXTERNAL.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Xunit;

namespace Autodesk.Pelvotor.Api.Tests
{
    public class HyperlinkAndModelTests
    {
        /// <summary>
        /// Marshal.AllocHGlobal does not clear the memory it returns, so each of the size bytes is
        /// written to zero before the block is handed out.
        /// </summary>
        private static IntPtr NewBlock(int size)
        {
            IntPtr block = Marshal.AllocHGlobal(size);
            for (int i = 0; i < size; i++) Marshal.WriteByte(block, i, 0);
            return block;
        }

        [Fact]
        public void AHyperlinkKeepsItsNameAndAddress()
        {
            // A link made from a Uri and one made from a string with the same address are equal.
            // Changing only the path makes them unequal.
            var link = new Hyperlink("Site plan", new Uri("http://localhost/plans/site.pdf"));
            var same = new Hyperlink("Site plan", "http://localhost/plans/site.pdf");
            var other = new Hyperlink("Site plan", "http://localhost/plans/roof.pdf");

            Assert.Equal("Site plan", link.Name);
            Assert.Equal("http://localhost/plans/site.pdf", link.URL);
            // ToString joins the name and the address with a colon and a space.
            Assert.Equal("Site plan: http://localhost/plans/site.pdf", link.ToString());
            Assert.True(link.Equals(same));
            Assert.False(link.Equals(other));
            Assert.True(link.IsReadOnly);

            // After Dispose the link prints "Disposed" and no longer equals the link it matched
            // before.
            link.Dispose();
            Assert.Equal("Disposed", link.ToString());
            Assert.False(same.Equals(link));
        }

        [Fact]
        public void AHyperlinkCollectionKeepsCopiesOfItsLinksInOrder()
        {
            // The collection wraps a zeroed block with room for three pointers and owns it through
            // wrapper ownership.
            var links = HyperlinkCollection.InternalCreator(NewBlock(3 * IntPtr.Size), NativeHandleOwnership.eWRAPPER, null);
            var first = new Hyperlink("First", "http://localhost/1");
            var second = new Hyperlink("Second", "http://localhost/2");
            var third = new Hyperlink("Third", "http://localhost/3");

            // The calls go Add first, Add third, then Insert at 1, which places second between
            // them: First, Second, Third. Disposing first afterwards still leaves its entry
            // readable, so the collection holds its own copy of each link.
            links.Add(first);
            links.Add(third);
            links.Insert(1, second);
            first.Dispose();

            Assert.Equal(3, links.Count);
            Assert.Equal(new[] { "First", "Second", "Third" }, new[] { links[0].Name, links[1].Name, links[2].Name });
            // IndexOf and Contains match by value. A new link with the same name and address is
            // found at index 2, and a link with another address is not found.
            Assert.Equal(2, links.IndexOf(new Hyperlink("Third", "http://localhost/3")));
            Assert.False(links.Contains(new Hyperlink("Third", "http://localhost/other")));

            // Setting index 0 to third gives Third, Second, Third. Removing index 1 leaves Third,
            // Third, and with two entries index 2 is out of range.
            links[0] = third;
            links.RemoveAt(1);
            Assert.Equal(new[] { "Third", "Third" }, new[] { links[0].Name, links[1].Name });
            Assert.Throws<ArgumentOutOfRangeException>(() => links.RemoveAt(2));
            Assert.Throws<ArgumentNullException>(() => links.Add(null));

            links.Clear();
            Assert.Equal(0, links.Count);
            links.Dispose();
        }

        [Fact]
        public void TheSharedEmptyHyperlinkListRefusesChanges()
        {
            // GetEmptyList hands back a read-only list that refuses Add with
            // InvalidOperationException. A later call still reports a count of 0.
            HyperlinkCollection empty = LcOpHyperlinksOverrideElement.GetEmptyList();

            Assert.Equal(0, empty.Count);
            Assert.True(empty.IsReadOnly);
            Assert.Throws<InvalidOperationException>(() => empty.Add(new Hyperlink("Site", "http://localhost/")));
            Assert.Equal(0, LcOpHyperlinksOverrideElement.GetEmptyList().Count);
        }

        [Fact]
        public unsafe void AModelWithNothingLoadedHasEmptyNamesAndAnIdentityTransformAndRefusesAMissingDirection()
        {
            // This model is built through InternalFactory with a NativeHandleInit, not through
            // InternalCreator, over a zeroed pointer-sized block with external ownership.
            var init = new NativeHandleInit((void*)NewBlock(IntPtr.Size), NativeHandleOwnership.eEXTERNAL, null);
            var model = (LcOpModel)LcOpModel.InternalFactory(ref init);

            Assert.Equal(string.Empty, model.LogicalFilename);
            Assert.Equal(string.Empty, model.DisplayName);
            // An identity transform has 1 at the first diagonal entry and a zero translation.
            Assert.Equal(1.0, model.Transform.Linear.Get(0, 0));
            Assert.Equal(0.0, model.Transform.Translation.X);

            var up = Vector3D.UnitZ;
            var disposed = Vector3D.UnitY;
            disposed.Dispose();
            // The second argument of SetOrientation must be a live vector. Null throws
            // ArgumentNullException, a disposed vector throws ArgumentException, and three live
            // vectors are accepted.
            Assert.Throws<ArgumentNullException>(() => model.SetOrientation(up, null, up));
            Assert.Throws<ArgumentException>(() => model.SetOrientation(up, disposed, up));
            model.SetOrientation(up, Vector3D.UnitY, Vector3D.UnitX);
        }

        [Fact]
        public void TransformComponentsKeepWhatIsSetAndGoBackToIdentity()
        {
            // The components wrap a zeroed block sized for 17 doubles, with wrapper ownership.
            var components = LcLComponentAffine3f.InternalCreator(NewBlock(17 * sizeof(double)), NativeHandleOwnership.eWRAPPER, null);

            // The translation (4,5,6) reads back 5 in Y. Vector3D.Zero + 2 gives a scale that
            // reads back 2 in Z.
            components.SetTranslation(4 * Vector3D.UnitX + 5 * Vector3D.UnitY + 6 * Vector3D.UnitZ);
            components.SetScale(Vector3D.Zero + 2);
            Assert.Equal(5, components.GetTranslation().Y);
            Assert.Equal(2, components.GetScale().Z);

            // MakeIdentity sets the translation back to zero and the scale back to one.
            components.MakeIdentity();
            Assert.Equal(0, components.GetTranslation().Y);
            Assert.Equal(1, components.GetScale().Z);
            Assert.Throws<ArgumentNullException>(() => components.SetCenter(null));
        }

        [Fact]
        public void TheRendererKeepsTheAccelerationPreferenceButUsesNoneWithoutHardware()
        {
            // The preference reads back as it was set, while the test expects hardware
            // acceleration not to be active even when it is preferred.
            LcOwRendererManager.SetPreferHardwareAcceleration(true);
            Assert.True(LcOwRendererManager.GetPreferHardwareAcceleration());
            Assert.False(LcOwRendererManager.IsHardwareAccelerationActive());

            LcOwRendererManager.SetPreferHardwareAcceleration(false);
            Assert.False(LcOwRendererManager.GetPreferHardwareAcceleration());
        }

        [Fact]
        public void AResourceSectionStepsThroughTheSearchFoldersInOrder()
        {
            var section = LcUResourceSectionHandle.InternalCreator(NewBlock(IntPtr.Size), NativeHandleOwnership.eEXTERNAL, null);

            // The walk starts at the user folder, and the first Next moves it to the local folder.
            Assert.Equal(LcUResourceSearchDir.eDIR_USER, section.GetCurrentSearchDir());
            section.Next();
            Assert.Equal(LcUResourceSearchDir.eDIR_LOCAL, section.GetCurrentSearchDir());
            // One Next has already run, and the loop runs eNUM_DIRS - 1 more times, checking that
            // the section is valid before each Next. After eNUM_DIRS calls in all, the section is
            // no longer valid.
            for (int i = 1; i < (int)LcUResourceSearchDir.eNUM_DIRS; i++)
            {
                Assert.True(section.IsValid());
                section.Next();
            }
            Assert.False(section.IsValid());
        }
    }
}
