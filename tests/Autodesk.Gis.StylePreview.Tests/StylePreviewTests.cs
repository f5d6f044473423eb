/*
 * Tests the bitmap previews by drawing into real Bitmaps and scanning a pixel row for anything
 * that is not white. NewPreview builds a preview with a Context that returns no resources, so the
 * styles drawn here must need none. The rule tests use a 100 by 20 bitmap and read row 10, where
 * each rule's image, the dots and the blank gaps can be told apart by their x ranges. The PNG test
 * writes files into a temporary folder of its own and reads them back.
 */
using System.Drawing;
using System.IO;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Xunit;
using Preview = Autodesk.Gis.StylePreview.StylePreview;

public class StylePreviewTests
{
    // The host program hands the preview its resource access; these styles name no resources.
    private class Context : Autodesk.Gis.StylePreview.IStylePreviewContext
    {
        public override MemoryStream GetSymbolDefinition(string resourceId) { return null; }
        public override MemoryStream GetResourceData(string resourceId, string dataName) { return null; }
        public override MemoryStream GetSymbolLibrary(string resourceId) { return null; }
    }

    private static Preview NewPreview()
    {
        var preview = new Preview(new Context(), "", "", 96);
        preview.UseFont("Arial");
        preview.SetErrorText("Error");
        return preview;
    }

    /// <summary>
    /// Scans x from x0 up to, but not including, x1 on row y. Colours are compared as ARGB numbers
    /// because Color equality also compares names, so a pixel read back never equals Color.White
    /// itself.
    /// </summary>
    private static bool IsDrawn(Bitmap bitmap, int x0, int x1, int y)
    {
        for (int x = x0; x < x1; x++)
            if (bitmap.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
                return true;
        return false;
    }

    /// <summary>
    /// Builds a line style of empty rules; only the number of rules matters to the preview tests.
    /// </summary>
    private static LineTypeStyle Style(int rules)
    {
        var style = new LineTypeStyle();
        for (int i = 0; i < rules; i++)
            style.LineRules.Add(new LineRule());
        return style;
    }

    [Fact]
    public void StrokePreviewIsDrawnAndCachedPerSize()
    {
        using (Preview preview = NewPreview())
        {
            var stroke = new Stroke();
            Bitmap first = preview.CreateBitmap(stroke, 40, 20, Color.White);
            Assert.Equal(new Size(40, 20), first.Size);
            Assert.True(IsDrawn(first, 0, 40, 10));
            // The same stroke at the same size gives back the very same Bitmap object, while a new
            // width draws a new one.
            Assert.Same(first, preview.CreateBitmap(stroke, 40, 20, Color.White));
            Assert.NotSame(first, preview.CreateBitmap(stroke, 60, 20, Color.White));
        }
    }

    [Fact]
    public void RulesThatFitAreDrawnSideBySide()
    {
        using (Preview preview = NewPreview())
        {
            // All three rules fit. The images at 0–20 and 40–60 are drawn and nothing appears
            // after x 60, so the rules sit side by side, 20 pixels each.
            Bitmap bitmap = preview.CreateBitmap(Style(3), 100, 20, Color.White, 16, Autodesk.Gis.StylePreview.ShowSymbolsFor.Style);
            Assert.True(IsDrawn(bitmap, 0, 20, 10));
            Assert.True(IsDrawn(bitmap, 40, 60, 10));
            Assert.False(IsDrawn(bitmap, 60, 100, 10));
        }
    }

    [Fact]
    public void RulesThatDoNotFitShowTheFirstOnesDotsAndTheLast()
    {
        using (Preview preview = NewPreview())
        {
            Bitmap bitmap = preview.CreateBitmap(Style(10), 100, 20, Color.White, 16, Autodesk.Gis.StylePreview.ShowSymbolsFor.Style);
            // Three left images 20 wide, the dots after them, the last rule 2 pixels from the right.
            Assert.True(IsDrawn(bitmap, 40, 60, 10));
            // The dots are single black pixels three apart, just right of the third image.
            foreach (int x in new[] { 61, 64, 67 })
                Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(x, 10).ToArgb());
            // Nothing is drawn between the last dot and the last rule's image.
            Assert.False(IsDrawn(bitmap, 68, 78, 10));
            Assert.True(IsDrawn(bitmap, 78, 98, 10));
        }
    }

    [Fact]
    public void EmptyStyleGivesABlankPreview()
    {
        using (Preview preview = NewPreview())
        {
            // With no rules, the whole row stays white.
            Bitmap bitmap = preview.CreateBitmap(Style(0), 100, 20, Color.White, 16, Autodesk.Gis.StylePreview.ShowSymbolsFor.Style);
            Assert.False(IsDrawn(bitmap, 0, 100, 10));
        }
    }
    /// <summary>
    /// The symbol library editor's thumbnail: the symbol file rendered into a PNG of the asked
    /// size; a file that is not there gives the error text instead of a symbol.
    /// </summary>
    [Fact]
    public void SymbolThumbnailIsSavedAsPng()
    {
        // A GUID in the folder name keeps separate runs from sharing a folder.
        string folder = Path.Combine(Path.GetTempPath(), "SavePng_" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        try
        {
            string symbols = Path.Combine(folder, "one.dwf");
            // A one-byte file is enough for the preview to draw a thumbnail into the PNG, as
            // asserted below.
            File.WriteAllBytes(symbols, new byte[] { 1 });
            string png = Path.Combine(folder, "one.png");
            using (Preview preview = new Preview(new Context(), "", "", 3, 96))
            {
                preview.SavePng(symbols, 60, 60, png, "Tree");
                // The missing file still produces a PNG, which is opened below.
                preview.SavePng(Path.Combine(folder, "missing.dwf"), 60, 60, Path.Combine(folder, "missing.png"), "Tree");
            }
            // Each Bitmap is disposed before the finally block, because a Bitmap opened from a
            // file keeps that file locked and would stop the folder from being deleted.
            using (Bitmap drawn = new Bitmap(png))
            {
                Assert.Equal(new Size(60, 60), drawn.Size);
                Assert.True(IsDrawn(drawn, 0, 60, 30));
            }
            using (Bitmap error = new Bitmap(Path.Combine(folder, "missing.png")))
                Assert.False(IsDrawn(error, 0, 60, 30));
        }
        finally
        {
            // The folder and its contents are deleted even when an assertion fails.
            Directory.Delete(folder, true);
        }
    }
}
