/*
 * Converts a SymbolLibrary to and from the XML-serializable SymbolLibraryType and moves it through
 * a stream with XmlSerializer. Write maps the library with GetXmlSymbolLibrary and serializes the
 * result. Read returns null for a null stream and an empty library for a zero-length stream. Any
 * other stream goes to ReadStream, which deserializes and rebuilds the library through
 * GetSymbolLibrary.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using Autodesk.MisaLor.Studio.Load.Xml;

namespace Autodesk.MisaLor.Studio.UI.SymbolLibraryEditor
{
    /// <summary>
    /// Reads and Writes Resources for styling including SymbolSet, etc.
    /// </summary>
    public class SymbolSetResourceParser
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SymbolSetResourceParser()
        {
        }

        /// <summary>
        /// Gets the Xml-Serializable Symbol Library from the Symbol Library
        /// </summary>
        public static SymbolLibraryType GetXmlSymbolLibrary(SymbolLibrary library)
        {
            SymbolLibraryType xmlLib = null;

            // A null library yields null instead of an empty SymbolLibraryType.
            if (library != null)
            {
                xmlLib = new SymbolLibraryType();
                xmlLib.Description = library.Description;

                // The array is sized from library.Count and filled by index, so library.Values
                // must enumerate exactly Count symbols. Entries keep the enumeration order.
                xmlLib.Symbol = new SymbolType[library.Count];
                int index = 0;

                foreach (Symbol symbol in library.Values)
                {
                    xmlLib.Symbol[index] = new SymbolType();
                    xmlLib.Symbol[index].Name = symbol.Name;
                    xmlLib.Symbol[index].Resource = symbol.Resource;
                    index++;
                }
            }

            return xmlLib;
        }

        /// <summary>
        /// Writes to the specified stream
        /// </summary>
        public static void Write(SymbolLibrary library, Stream stream)
        {
            XmlSerializer x = new XmlSerializer(typeof(SymbolLibraryType));

            // The writer is flushed but not disposed, so the caller's stream stays open and the
            // caller still owns it.
            TextWriter writer = new StreamWriter(stream);

            x.Serialize(writer, GetXmlSymbolLibrary(library));

            writer.Flush();
        }

        /// <summary>
        /// Load from a Stream
        /// </summary>
        public static SymbolLibrary Read(Stream stream)
        {
            SymbolLibrary library = null;

            if (stream != null)
            {
                // Checking Length needs a stream that supports it. With three bytes the stream
                // goes to ReadStream, and with zero bytes no parsing happens at all.
                if (stream.Length == 0)
                {
                    library = new SymbolLibrary();
                }
                else
                {
                    library = ReadStream(stream);
                }
            }

            return library;
        }

        /// <summary>
        /// Read from an XML Stream
        /// </summary>
        public static SymbolLibrary ReadStream(Stream stream)
        {
            SymbolLibrary library = null;

            XmlSerializer x = new XmlSerializer(typeof(SymbolLibraryType));
            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs are skipped and no resolver is set, so no external entities or documents are
            // fetched while reading.
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            SymbolLibraryType xmlLibrary;
            using (XmlReader reader = XmlReader.Create(stream, settings))
            {
                xmlLibrary = (SymbolLibraryType)x.Deserialize(reader);
            }
            // If deserialization produces null, GetSymbolLibrary returns null as well.
            library = GetSymbolLibrary(xmlLibrary);

            return library;
        }

        /// <summary>
        /// Gets the SymbolLibrary from an XML
        /// </summary>
        private static SymbolLibrary GetSymbolLibrary(SymbolLibraryType xmlSymbolLibrary)
        {
            SymbolLibrary library = null;

            if (xmlSymbolLibrary != null)
            {
                library = new SymbolLibrary();
                library.Description = xmlSymbolLibrary.Description;

                // A file with no Symbol elements still gives a library, holding only its
                // description.
                if (xmlSymbolLibrary.Symbol != null)
                {
                    foreach (SymbolType xmlSym in xmlSymbolLibrary.Symbol)
                    {
                        // Each symbol is built with the new library as its owner and added in file
                        // order.
                        library.Add(new Symbol(xmlSym.Name, xmlSym.Resource, library));
                    }
                }
            }

            return library;
        }

    } // SymbolSetResourceParser
} // Autodesk.MisaLor.Studio.UI.SymbolLibraryEditor
