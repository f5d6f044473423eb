// Stands in for the drawing publishing toolkit's DWF symbol library (Autodesk.Gis.DwfToolkit.DwfSymbolLibrary
// and DwfSymbol), used by the studio's symbol library editor and symbol picker. Plain stand-in: a symbol is
// a name, an insertion offset and a PNG picture; a library is written as a ZIP package holding symbols.xml
// (name and offsets of each symbol) and one <n>.png per symbol, and read back from such a package.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Xml;

namespace Autodesk.Gis.DwfToolkit
{
    public class DwfSymbol
    {
        private static readonly string[] imageExtensions = { ".bmp", ".png", ".jpg", ".jpeg", ".gif", ".tif", ".tiff" };

        internal byte[] png;

        public string Name { get; set; }
        public double XOffset { get; set; }
        public double YOffset { get; set; }
        /// <summary>A PNG file showing the symbol (written to the temp folder when the symbol is made or read).</summary>
        public string ThumbnailFilename { get; set; }

        internal DwfSymbol(string name, byte[] png)
        {
            Name = name;
            this.png = png;
            ThumbnailFilename = Path.Combine(Path.GetTempPath(), "dwfsym_" + Guid.NewGuid().ToString("N") + ".png");
            File.WriteAllBytes(ThumbnailFilename, png);
        }

        public static bool IsSupportedImageFile(string path)
        {
            return Array.IndexOf(imageExtensions, Path.GetExtension(path).ToLowerInvariant()) >= 0;
        }

        public static DwfSymbol FromCopy(DwfSymbol symbol)
        {
            if (symbol == null)
                return null;
            DwfSymbol copy = new DwfSymbol(symbol.Name, symbol.png);
            copy.XOffset = symbol.XOffset;
            copy.YOffset = symbol.YOffset;
            return copy;
        }

        public static DwfSymbol FromImage(string path)
        {
            using (Image image = Image.FromFile(path))
                return new DwfSymbol(Path.GetFileNameWithoutExtension(path), ToPng(image));
        }

        public static DwfSymbol FromMetafile(string path)
        {
            using (Metafile metafile = new Metafile(path))
                return new DwfSymbol(Path.GetFileNameWithoutExtension(path), ToPng(metafile));
        }

        /// <summary>One glyph of a font drawn in the given colour; bgMode 0 leaves the background clear, else fills it with bgColor.</summary>
        public static DwfSymbol FromFont(Font font, Color color, int bgMode, Color bgColor, int glyph)
        {
            string text = char.ConvertFromUtf32(glyph);
            using (Bitmap bitmap = new Bitmap(64, 64))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                using (Font drawFont = new Font(font.FontFamily, 40f, font.Style, GraphicsUnit.Pixel))
                using (Brush brush = new SolidBrush(color))
                {
                    g.Clear(bgMode == 0 ? Color.Transparent : bgColor);
                    StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
                    g.DrawString(text, drawFont, brush, new RectangleF(0, 0, 64, 64), format);
                }
                return new DwfSymbol(font.Name + " " + glyph.ToString(CultureInfo.InvariantCulture), ToPng(bitmap));
            }
        }

        private static byte[] ToPng(Image image)
        {
            using (Bitmap bitmap = new Bitmap(image))
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        internal void DeleteThumbnail()
        {
            if (ThumbnailFilename != null && ThumbnailFilename.StartsWith(Path.GetTempPath(), StringComparison.Ordinal) && File.Exists(ThumbnailFilename))
                File.Delete(ThumbnailFilename);
        }
    }

    public class DwfSymbolLibrary
    {
        private readonly List<DwfSymbol> symbols = new List<DwfSymbol>();

        public DwfSymbolLibrary()
        {
        }

        /// <summary>Reads the named symbols from a package written by Write; names the package lacks are skipped.</summary>
        public DwfSymbolLibrary(string filename, string[] names)
        {
            using (ZipArchive zip = ZipFile.OpenRead(filename))
            {
                ZipArchiveEntry manifest = zip.GetEntry("symbols.xml");
                if (manifest == null)
                    return;
                XmlDocument doc = new XmlDocument();
                using (Stream s = manifest.Open())
                    doc.Load(s);
                int index = 0;
                foreach (XmlElement e in doc.DocumentElement.SelectNodes("Symbol"))
                {
                    string name = e.GetAttribute("Name");
                    ZipArchiveEntry picture = zip.GetEntry(index++.ToString(CultureInfo.InvariantCulture) + ".png");
                    if (Array.IndexOf(names, name) < 0 || picture == null)
                        continue;
                    using (Stream s = picture.Open())
                    using (MemoryStream m = new MemoryStream())
                    {
                        s.CopyTo(m);
                        DwfSymbol symbol = new DwfSymbol(name, m.ToArray());
                        symbol.XOffset = double.Parse(e.GetAttribute("XOffset"), CultureInfo.InvariantCulture);
                        symbol.YOffset = double.Parse(e.GetAttribute("YOffset"), CultureInfo.InvariantCulture);
                        symbols.Add(symbol);
                    }
                }
            }
        }

        public DwfSymbol GetSymbol(string name)
        {
            return symbols.Find(s => s.Name == name);
        }

        public void AddSymbol(DwfSymbol symbol)
        {
            symbols.Add(symbol);
        }

        public void RemoveSymbol(string name)
        {
            symbols.RemoveAll(s => s.Name == name);
        }

        public void RenameSymbol(string oldName, string newName)
        {
            DwfSymbol symbol = GetSymbol(oldName);
            if (symbol != null)
                symbol.Name = newName;
        }

        public void Write(string filename)
        {
            if (File.Exists(filename))
                File.Delete(filename);
            using (ZipArchive zip = ZipFile.Open(filename, ZipArchiveMode.Create))
            {
                XmlDocument doc = new XmlDocument();
                XmlElement root = doc.CreateElement("Symbols");
                doc.AppendChild(root);
                for (int i = 0; i < symbols.Count; i++)
                {
                    XmlElement e = doc.CreateElement("Symbol");
                    e.SetAttribute("Name", symbols[i].Name);
                    e.SetAttribute("XOffset", symbols[i].XOffset.ToString("R", CultureInfo.InvariantCulture));
                    e.SetAttribute("YOffset", symbols[i].YOffset.ToString("R", CultureInfo.InvariantCulture));
                    root.AppendChild(e);
                    using (Stream s = zip.CreateEntry(i.ToString(CultureInfo.InvariantCulture) + ".png").Open())
                        s.Write(symbols[i].png, 0, symbols[i].png.Length);
                }
                using (Stream s = zip.CreateEntry("symbols.xml").Open())
                    doc.Save(s);
            }
        }

        /// <summary>Releases the library: the thumbnails it made are deleted.</summary>
        public void Close()
        {
            foreach (DwfSymbol symbol in symbols)
                symbol.DeleteThumbnail();
            symbols.Clear();
        }
    }
}
