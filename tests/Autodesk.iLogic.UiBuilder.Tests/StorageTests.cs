/*
 * Round-trips the serializable helper types through XmlSerializer to check what each one stores
 * for fonts, pictures and colours.
 */
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using Autodesk.iLogic.UiBuilder;
using Xunit;

public class StorageTests
{
    private static T RoundTrip<T>(T value)
    {
        var serializer = new XmlSerializer(typeof(T));
        using (var stream = new MemoryStream())
        {
            serializer.Serialize(stream, value);
            // Rewinds the stream so that deserializing reads from the start of what was just
            // written.
            stream.Position = 0;
            return (T)serializer.Deserialize(stream);
        }
    }

    [Fact]
    public void FontIsStoredAsItsFourFields()
    {
        // A generic family is used so that the font exists on the test machine.
        var family = FontFamily.GenericSansSerif.Name;
        var description = new FontDescription { Font = new Font(family, 12f, FontStyle.Bold | FontStyle.Italic) };

        var restored = RoundTrip(description);

        Assert.False(restored.IsDefault);
        Assert.Equal(family, restored.Font.FontFamily.Name);
        Assert.Equal(12f, restored.Font.Size);
        Assert.True(restored.Font.Bold && restored.Font.Italic);
    }

    [Fact]
    public void DefaultFontIsStoredAsDefault()
    {
        var description = new FontDescription { Font = new Font(FontFamily.GenericSerif, 20f) };
        // Setting DefaultFont after a custom font must turn the description back to default.
        description.Font = FontDescription.DefaultFont;

        var restored = RoundTrip(description);

        Assert.True(restored.IsDefault);
        // A default font restores as the shared DefaultFont instance itself, not as an equal copy.
        Assert.Same(FontDescription.DefaultFont, restored.Font);
    }

    [Fact]
    public void PictureTravelsAsBytes()
    {
        var bitmap = new Bitmap(3, 2);
        bitmap.SetPixel(1, 1, Color.Red);
        var picture = new BitmapSerializable { FileName = "logo.png", Bitmap = bitmap };

        var restored = RoundTrip(picture);

        Assert.Equal("logo.png", restored.FileName);
        Assert.Equal(new Size(3, 2), restored.Bitmap.Size);
        // Pixels are compared by ARGB because Color equality also compares names, and a pixel read
        // back from a bitmap is unnamed.
        Assert.Equal(Color.Red.ToArgb(), restored.Bitmap.GetPixel(1, 1).ToArgb());
    }

    [Fact]
    public void MissingPictureIsStoredEmpty()
    {
        var picture = new BitmapSerializable { FileName = "none.png" };
        // With no bitmap, the byte form is an empty array, and it restores to a null Bitmap.
        Assert.Empty(picture.BitmapByteArray);
        Assert.Null(RoundTrip(picture).Bitmap);
    }

    [Fact]
    public void ColorIsStoredByName()
    {
        Assert.Equal(Color.Red.ToArgb(), RoundTrip(new ColorDescription { Color = Color.Red }).Color.ToArgb());
        // Compared by ARGB for the same reason. A new description defaults to White.
        Assert.Equal(Color.White, new ColorDescription().Color);
    }
}
