using System;
using System.Text;
using System.Xml;

namespace Autodesk.Takeoff.Plugin
{
    /// <summary>
    /// Path look-ups in plug-in XML files: each step of a path such as "Award/DP" matches an
    /// element by its local name, so documents with a default namespace need no prefixes; "*"
    /// matches any element. A path whose first step names the node itself is also read from that
    /// node, so a caller holding the element may pass its own name.
    /// </summary>
    internal static class TakeoffPluginXml
    {
        internal static string ToLocalNamePath(string path)
        {
            StringBuilder xpath = new StringBuilder();
            foreach (string step in path.Split('/'))
            {
                if (xpath.Length > 0)
                {
                    xpath.Append('/');
                }
                if (step == "*" || step == "." || step == "..")
                {
                    xpath.Append(step);
                }
                else
                {
                    xpath.Append("*[local-name()='").Append(step).Append("']");
                }
            }
            return xpath.ToString();
        }

        internal static XmlNode SelectSingleNode(XmlNode parent, string path)
        {
            if (parent == null)
            {
                return null;
            }
            XmlNode node = parent.SelectSingleNode(ToLocalNamePath(path));
            if (node == null)
            {
                string[] steps = path.Split(new[] { '/' }, 2);
                if (steps[0] == parent.LocalName)
                {
                    node = steps.Length == 1 ? parent : parent.SelectSingleNode(ToLocalNamePath(steps[1]));
                }
            }
            return node;
        }

        internal static XmlNodeList SelectNodes(XmlNode parent, string path)
        {
            return parent.SelectNodes(ToLocalNamePath(path));
        }
    }
}
