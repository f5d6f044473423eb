using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;

namespace Autodesk.MisaLor.Studio.Site
{
    /// <summary>
    /// A spatial reference system a map is published in over WMS, with the map's bounds in it.
    /// </summary>
    public class SRS
    {
        public string EPSGCode;
        public double minx;
        public double miny;
        public double maxx;
        public double maxy;
    }

    /// <summary>
    /// The WMS bounds property (Bounds): one Bounds element for each reference system,
    /// &lt;Bounds SRS="EPSG:4326" west=".." south=".." east=".." north=".."/&gt;.
    /// </summary>
    public partial class ServiceProperties
    {
        private const string EpsgPrefix = "EPSG:";

        /// <summary>The reference systems that a bounds property names, in its order.</summary>
        public static List<SRS> GetBoundsList(string bounds)
        {
            List<SRS> list = new List<SRS>();
            if (string.IsNullOrEmpty(bounds))
            {
                return list;
            }
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<BoundsList>" + bounds + "</BoundsList>");
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null || element.LocalName != "Bounds")
                {
                    continue;
                }
                string code = element.GetAttribute("SRS");
                SRS srs = new SRS();
                srs.EPSGCode = code.StartsWith(EpsgPrefix) ? code.Substring(EpsgPrefix.Length) : code;
                srs.minx = Number(element, "west");
                srs.miny = Number(element, "south");
                srs.maxx = Number(element, "east");
                srs.maxy = Number(element, "north");
                list.Add(srs);
            }
            return list;
        }

        /// <summary>The bounds property for the reference systems, one element after another.</summary>
        public static string GetBoundsXML(List<SRS> list, bool multiline)
        {
            StringBuilder text = new StringBuilder();
            foreach (SRS srs in list)
            {
                text.Append(GetBoundsXML(srs, multiline));
            }
            return text.ToString();
        }

        /// <summary>The Bounds element of one reference system; multiline puts each value on its own line, for display.</summary>
        public static string GetBoundsXML(SRS srs, bool multiline)
        {
            string separator = multiline ? "\r\n  " : " ";
            return "<Bounds SRS=\"" + EpsgPrefix + srs.EPSGCode + "\""
                + separator + "west=\"" + ToText(srs.minx) + "\""
                + separator + "south=\"" + ToText(srs.miny) + "\""
                + separator + "east=\"" + ToText(srs.maxx) + "\""
                + separator + "north=\"" + ToText(srs.maxy) + "\"/>";
        }

        private static double Number(XmlElement element, string name)
        {
            double value;
            return double.TryParse(element.GetAttribute(name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0.0;
        }

        private static string ToText(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }
    }
}
