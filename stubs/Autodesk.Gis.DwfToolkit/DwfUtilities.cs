// Stands in for the drawing publishing toolkit's DWF reader (Autodesk.Gis.DwfToolkit): a DWF package
// is a ZIP archive behind a short text header; its manifest.xml names the sections and each section's
// descriptor gives the paper size, which is taken as the section's extent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Xml;

namespace Autodesk.Gis.DwfToolkit
{
    public partial struct DwfExtent
    {
        public double MinX;
        public double MinY;
        public double MaxX;
        public double MaxY;
    }

    public static partial class DwfUtilities
    {
        /// <summary>The titles of the package's sections, in manifest order.</summary>
        public static string[] GetDwfSections(string filePath)
        {
            List<string> names = new List<string>();
            using (ZipArchive zip = OpenPackage(filePath))
            {
                foreach (XmlElement section in Sections(zip))
                    names.Add(SectionTitle(section));
            }
            return names.ToArray();
        }

        /// <summary>The extent of a section: its paper from the origin; empty when the section gives none.</summary>
        public static DwfExtent GetDwfExtents(string filePath, string section)
        {
            DwfExtent extent = new DwfExtent();
            using (ZipArchive zip = OpenPackage(filePath))
            {
                foreach (XmlElement element in Sections(zip))
                {
                    if (SectionTitle(element) != section)
                        continue;
                    foreach (XmlElement resource in element.GetElementsByTagName("*"))
                    {
                        if (resource.LocalName != "Resource" || resource.GetAttribute("role") != "descriptor")
                            continue;
                        ZipArchiveEntry entry = zip.GetEntry(resource.GetAttribute("href"));
                        if (entry == null)
                            continue;
                        XmlDocument descriptor = Load(entry);
                        foreach (XmlElement paper in descriptor.GetElementsByTagName("*"))
                        {
                            if (paper.LocalName != "Paper")
                                continue;
                            extent.MaxX = double.Parse(paper.GetAttribute("width"), CultureInfo.InvariantCulture);
                            extent.MaxY = double.Parse(paper.GetAttribute("height"), CultureInfo.InvariantCulture);
                            return extent;
                        }
                    }
                    break;
                }
            }
            return extent;
        }

        private static string SectionTitle(XmlElement section)
        {
            string title = section.GetAttribute("title");
            return title.Length > 0 ? title : section.GetAttribute("name");
        }

        private static IEnumerable<XmlElement> Sections(ZipArchive zip)
        {
            ZipArchiveEntry manifest = zip.GetEntry("manifest.xml");
            if (manifest == null)
                throw new InvalidDataException("The DWF package has no manifest.");
            List<XmlElement> sections = new List<XmlElement>();
            foreach (XmlElement element in Load(manifest).GetElementsByTagName("*"))
            {
                if (element.LocalName == "Section")
                    sections.Add(element);
            }
            return sections;
        }

        private static XmlDocument Load(ZipArchiveEntry entry)
        {
            XmlDocument document = new XmlDocument();
            using (Stream stream = entry.Open())
                document.Load(stream);
            return document;
        }

        /// <summary>Reads the archive behind the "(DWF V06.00)" header.</summary>
        private static ZipArchive OpenPackage(string filePath)
        {
            byte[] bytes = File.ReadAllBytes(filePath);
            int start = 0;
            if (bytes.Length > 12 && bytes[0] == '(' && bytes[11] == ')')
                start = 12;
            return new ZipArchive(new MemoryStream(bytes, start, bytes.Length - start), ZipArchiveMode.Read);
        }
    }
}
