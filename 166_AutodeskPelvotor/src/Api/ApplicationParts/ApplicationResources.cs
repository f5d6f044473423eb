using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Autodesk.Pelvotor.Api.ApplicationParts
{
    /// <summary>
    /// The strings of the application by key, such as "Tool.ACME.DisplayName". Plugins bring theirs
    /// in strings files beside their assemblies:
    /// &lt;strings&gt;&lt;string name="key"&gt;text&lt;/string&gt;&lt;/strings&gt;.
    /// </summary>
    public sealed class ApplicationResources
    {
        private readonly Dictionary<string, string> m_strings = new Dictionary<string, string>( StringComparer.Ordinal );

        internal ApplicationResources()
        {
        }

        /// <summary>
        /// The string at the key; throws when there is none.
        /// </summary>
        public string GetString( string name )
        {
            string value;
            if ( !m_strings.TryGetValue( name, out value ) )
            {
                throw new KeyNotFoundException( "No string named " + name );
            }
            return value;
        }

        /// <summary>
        /// The string at the key, or "Missing [name]" when there is none.
        /// </summary>
        public string GetStringSafe( string name )
        {
            string value;
            if ( !m_strings.TryGetValue( name, out value ) )
            {
                return "Missing [" + name + "]";
            }
            return value;
        }

        /// <summary>
        /// The string at the key, or an empty string when there is none.
        /// </summary>
        public string TryGetString( string name )
        {
            string value;
            if ( !m_strings.TryGetValue( name, out value ) )
            {
                return string.Empty;
            }
            return value;
        }

        /// <summary>
        /// Reads a strings file; a later file's string replaces an earlier one of the same key.
        /// </summary>
        internal void AddResourcesFile( string fileName )
        {
            XmlDocument document = new XmlDocument();
            document.Load( fileName );
            foreach ( XmlElement element in document.DocumentElement.GetElementsByTagName( "string" ) )
            {
                m_strings[element.GetAttribute( "name" )] = element.InnerText;
            }
        }
    }
}
