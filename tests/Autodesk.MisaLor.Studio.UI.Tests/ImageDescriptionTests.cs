/*
 * Tests ImageDescription on small PNG files written to the temp folder. It reads name, size,
 * format and georeference state, marks missing or non-image files as invalid, and checks that the
 * reset-extents command can be undone.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Autodesk.MisaLor.Studio.Fdo;
using Autodesk.MisaLor.Studio.ImageEngine;
using Autodesk.MisaLor.Studio.UI.LoadProcedureEditors;
using Xunit;

namespace Autodesk.MisaLor.Studio.UI.Tests
{
    public class ImageDescriptionTests
    {
        /// <summary>
        /// Saves an 8 by 4 pixel 24-bit PNG under the temp folder and returns its path. The caller
        /// deletes it.
        /// </summary>
        private static string WriteImage(string name)
        {
            string path = Path.Combine(Path.GetTempPath(), name);
            using (var bitmap = new Bitmap(8, 4, PixelFormat.Format24bppRgb))
                bitmap.Save(path, ImageFormat.Png);
            return path;
        }

        [Fact]
        public void DescribesTheRasterFile()
        {
            string path = WriteImage("imagedescription-test.png");
            try
            {
                var description = new ImageDescription(path);
                Assert.True(description.valid);
                // The image name is the file name without its extension.
                Assert.Equal("imagedescription-test", description.ImageName);
                Assert.Equal(8, description.PixelWidth);
                Assert.Equal(4, description.PixelHeight);
                Assert.Equal("PNG", description.imageFormat);
                // A plain PNG written here carries no georeference.
                Assert.False(description.HasGeoreferences);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void MissingOrUnreadableFile_IsNotValid()
        {
            // A missing file and a file holding only text both give valid false instead of
            // throwing.
            Assert.False(new ImageDescription(Path.Combine(Path.GetTempPath(), "no-such-image.png")).valid);
            string path = Path.Combine(Path.GetTempPath(), "imagedescription-not-an-image.png");
            File.WriteAllText(path, "not an image");
            try
            {
                Assert.False(new ImageDescription(path).valid);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ResetExtentsCommand_ResetsOverridesAndUndoRestoresThem()
        {
            string path = WriteImage("imagedescription-reset.png");
            try
            {
                var description = new ImageDescription(path);
                // From the checks below, the first argument becomes Left, the second Bottom and
                // the fourth ScaleY.
                description.SetOverrides(new GeoReference(100, 200, 2, 3, 0).GeoRefString);
                Assert.True(description.HasGeoreferences);

                var command = new ImageDescription.ResetExtentsCommand(description, "reset");
                command.Execute();
                // Reset sets Left back to 0 and drops the georeference flag.
                Assert.Equal(0, description.Left);
                Assert.False(description.HasGeoreferences);

                // Undo brings back all the override values, not just the flag.
                command.Undo();
                Assert.Equal(100, description.Left);
                Assert.Equal(200, description.Bottom);
                Assert.Equal(3, description.ScaleY);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
