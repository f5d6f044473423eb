/*
 * Keeps name/value pairs in a dictionary and writes them out as one string: for each pair, the
 * name, the connector, an optional pair of quotes around the value, and the separator. Callers
 * fill it through the indexer and turn it into text with ToString. Connector, Separator and
 * QuoteValue only change how that text is built, and they can be changed at any time before it is
 * built.
 */
using System.Collections.Generic;
using System.Text;

namespace Autodesk.Map.IM.Forms.UserControls.GridView.Matrix
{
    public class HtmlAttributes
    {
        /// <summary>
        /// Keys are unique, and a null key makes the dictionary calls in the indexer and Remove
        /// throw.
        /// </summary>
        private Dictionary<string, string> attributes;
        private string separatorField;
        private string connectorField;
        private bool quoteValueField;
        public HtmlAttributes()
        {
            attributes = new Dictionary<string, string>();
            separatorField = " ";
            connectorField = "=";
            quoteValueField = true;
        }

        /// <summary>
        /// Calls the default constructor first so the dictionary exists, then replaces its defaults
        /// of "=", a single space and quoting on.
        /// </summary>
        public HtmlAttributes(string connector,string separator,bool quoteValue):this()
        {
            connectorField = connector;
            separatorField = separator;
            quoteValueField = quoteValue;
        }

        public string Connector
        {
            get { return connectorField; }
            set { connectorField = value; }
        }
        public string Separator
        {
            get { return separatorField; }
            set { separatorField = value; }
        }
        public bool QuoteValue
        {
            get { return quoteValueField; }
            set { quoteValueField = value; }
        }
        public string this[string key]
        {
            get
            {
                // A missing key reads as an empty string instead of throwing, so an absent
                // attribute looks the same as one set to an empty value.
                if (!attributes.ContainsKey(key))
                {
                    return "";
                }

                return attributes[key];
            }
            set
            {
                // Setting an existing key replaces its value, so each name appears at most once in
                // the output.
                if (attributes.ContainsKey(key))
                {
                    attributes[key] = value;
                }
                else
                {
                    attributes.Add(key, value);
                }
            }
        }

        public void Clear()
        {
            attributes.Clear();
        }

        public void Remove(string key)
        {
            // Removing a key that is not present does nothing.
            if (attributes.ContainsKey(key))
            {
                attributes.Remove(key);
            }
        }

        public override string ToString()
        {
            StringBuilder attributeText = new StringBuilder();
            // Pairs come out in dictionary enumeration order, which is not defined as insertion
            // order. Every pair, including the last, is followed by the separator. With the
            // defaults, class=a and id=b render as class="a" id="b" followed by a trailing space.
            foreach (KeyValuePair<string, string> pair in attributes)
            {
                attributeText.Append(pair.Key).Append(this.Connector);
                if (quoteValueField)
                {
                    attributeText.Append("\"");
                }
                attributeText.Append(pair.Value);
                if (quoteValueField)
                {
                    attributeText.Append("\"");
                }
                attributeText.Append(this.Separator);
            }

            return attributeText.ToString();
        }
    }
}
