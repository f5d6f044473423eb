/*
 * Reads the header of a StructureVersioning XML document: data model code, caption prefix
 * fallback, required data model codes, description, localization resource file name, maximum
 * update version and the list of update versions. The constructor takes over the stream. It
 * buffers the stream in memory when it is not seekable or is a file stream, and each parse rewinds
 * it and opens a new XmlReader that leaves it open. ReadDataModelInfo walks the root's children
 * once, handing each known element to a TryRead helper, and runs a second pass when GetVersions
 * needs the UpdateVersions list that the first pass skipped. GetVersionGraph loads a VersionGraph
 * from the same stream and then disposes the stream, after which every getter answers from the
 * graph. Malformed content surfaces as XmlException, which TryGetDataModelInfo turns into a false
 * result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Update.Xml.Utils;
using JetBrains.Annotations;
using Version = System.Version;
using log4net;

namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Provides version numbers, descriptions and kind of document (stand alone or structure)
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Light Version Graph: DMC = {DataModelCode.ToString(),nq}; Description = {DataModelDescription.Text}")]
    public class DataModelInfo : IDataModelInfo, IDisposable
    {
        /// <summary>
        /// Owned by this instance from construction on; set to null by Dispose or once
        /// GetVersionGraph has loaded the graph, after which GetPreparedDataModelStream throws.
        /// </summary>
        [CanBeNull]
        private System.IO.Stream dataModelStream;

        [CanBeNull]
        private DMCodeNumber dataModelCode;

        [CanBeNull]
        private string captionPrefixFallback;

        /// <summary>
        /// Never null: the RequiredDataModelCodes setter replaces it with a copy, and the getter
        /// hands out a read-only view of it.
        /// </summary>
        [NotNull]
        private List<DMCodeNumber> requiredDataModelCodes = new List<DMCodeNumber>();

        [CanBeNull]
        private ResourceElement dataModelDescription;

        [CanBeNull]
        private string localizationResourceFileName;

        /// <summary>
        /// Either read from MaxUpdateVersion in a non-forced pass, or computed and cached by the
        /// MaxVersion getter from the update versions; null while neither has happened.
        /// </summary>
        [CanBeNull]
        private Version maxVersion;

        /// <summary>
        /// Null means UpdateVersions has not been read; a non-forced pass that meets
        /// MaxUpdateVersion resets it to null, and an empty UpdateVersions element gives an empty
        /// list rather than null.
        /// </summary>
        [CanBeNull]
        private List<KeyValuePair<Version, ResourceElement>> versions;

        /// <summary>
        /// Set before parsing starts, so a parse that throws part way still counts as done, and
        /// later non-forced getters return whatever was read up to the failure.
        /// </summary>
        private bool streamParsed;

        /// <summary>
        /// Once assigned by GetVersionGraph, every public getter answers from it instead of the
        /// stream.
        /// </summary>
        [CanBeNull]
        private VersionGraph versionGraph;

        /// <summary>
        /// Created on first use, keyed to the type that declares the lambda as found by reflection
        /// at that moment.
        /// </summary>
        [NotNull]
        private static readonly Lazy<ILog> logger = new Lazy<ILog>(() => LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType));

        /// <inheritdoc />
        [BlameCallerForException(typeof(ArgumentException), MatchInheriting = false)]
        protected DataModelInfo([NotNull] Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException(nameof(stream));
            }

            // Checked before the try block, so an unreadable stream is rejected without being
            // disposed here.
            if (!stream.CanRead)
            {
                throw new ArgumentException(@"The stream can't be read.");
            }

            // Streams that cannot seek, and file streams, go to a MemoryStream because every parse
            // rewinds to the start; the caller's stream is disposed in this branch even when
            // CopyStream throws. In the other branch the caller's stream itself is kept and later
            // disposed by this instance, so the caller must not close it.
            if (!stream.CanSeek || stream is FileStream)
            {
                try
                {
                    dataModelStream = new MemoryStream();
                    // No rewind is needed after the copy, since GetPreparedDataModelStream seeks
                    // to the start before every read.
                    stream.CopyStream(dataModelStream);
                }
                finally
                {
                    stream.Dispose();
                }
            }
            else
            {
                dataModelStream = stream;
            }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // No finalizer is declared, so the stream is released only through an explicit Dispose
            // or GetVersionGraph.
            Dispose(true);
        }

        /// <inheritdoc />
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeDataModelStream();
            }
        }

        private void DisposeDataModelStream()
        {
            // The field is cleared before disposing, so a second call finds null and does nothing.
            var currentStream = dataModelStream;
            if (currentStream != null)
            {
                dataModelStream = null;
                currentStream.Dispose();
            }
        }

        /// <summary>
        /// Probes the stream by running a non-forced parse at once. On success the caller owns the
        /// returned instance, with the header values already cached. Any XmlException yields false:
        /// a root element other than StructureVersioning, a DTD, a bad version string or a
        /// malformed data model code. The stream is disposed on every failing path after
        /// construction.
        /// </summary>
        [BlameCallerForException(typeof(ArgumentException), MatchInheriting = false)]
        internal static bool TryGetDataModelInfo([NotNull] Stream xmlStream, [CanBeNull] out IDataModelInfo dataModelInfo)
        {
            if (xmlStream == null)
            {
                throw new ArgumentNullException(nameof(xmlStream));
            }

            // create empty kind of instance. We don't know whether we really find the information we're looking for
            var result = new DataModelInfo(xmlStream);

            try
            {
                // just try to read the structure information. Don't throw any exception. Return only if something useful is read from the stream.
                result.ReadDataModelInfo(false);

                dataModelInfo = result;
                return true;
            }
            catch (XmlException)
            {
                // Because this instance is temporary we should dispose it. Usually it will be disposed by the caller but this can happen only if 
                // we return true. So we need to dispose it here.
                result.Dispose();

                dataModelInfo = null;
                return false;
            }
            catch
            {
                // Other exceptions also dispose the instance, and with it the stream, before
                // propagating unchanged.
                result.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a version graph will be created
        /// </summary>
        protected bool IsVersionGraphAvailable => versionGraph != null;

        /// <summary>
        /// Gets the current node comparer to use comparing node names
        /// </summary>
        [NotNull]
        protected static IEqualityComparer<string> NodeComparer => StringComparer.OrdinalIgnoreCase;

        /// <summary>
        /// Gets the ready for reading data model stream
        /// </summary>
        [NotNull]
        protected Stream GetPreparedDataModelStream()
        {
            // Null after Dispose or after GetVersionGraph.
            var currentStream = dataModelStream;
            if (currentStream == null)
            {
                throw new InvalidOperationException("The internal data model stream is not available anymore. Once GetVersionGraph() is called the stream gets closed. All information should be get from the VersionGraph instance.");
            }

            try
            {
                // Every reader starts at the document root, which lets ReadDataModelInfo run a
                // second pass and VersionGraph.Load read from the beginning.
                currentStream.Seek(0, SeekOrigin.Begin);
            }
            catch (ObjectDisposedException ex)
            {
                // Reached when a seekable stream kept by the constructor was closed by its caller.
                throw new InvalidOperationException("The internal data model stream got disposed. Users of this class shouldn't close the given stream.", ex);
            }

            return currentStream;
        }

        /// <summary>
        /// Gets an <see cref="XmlReader"/> to parse the <see cref="dataModelStream"/>
        /// </summary>
        [NotNull]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Value will be disposed in ReadDataModelInfo() / code is used for [XmlSerializer, the code was generated in a similar way." )]
        protected XmlReader GetXmlReader()
        {
            var currentStream = GetPreparedDataModelStream();

            // With DtdProcessing.Prohibit, a document containing a DOCTYPE makes the reader throw
            // an XmlException. CloseInput false lets the using block in ReadDataModelInfo dispose
            // the reader while the stream stays usable for later passes and for GetVersionGraph.
            var xmlReaderSettings = new XmlReaderSettings
                                        {
                                            // We own the stream passed into this constructor. So we need to close it ourselves
                                            CloseInput = false,

                                            // Ignore processing instructions, whitespaces and comments.
                                            IgnoreProcessingInstructions = true,
                                            IgnoreWhitespace = true,
                                            IgnoreComments = true,

                                            // We don't need any feature of DTDs
                                            DtdProcessing = DtdProcessing.Prohibit
                                        };

            // if we are working with a CachedReadingStream we're temporary locking modifying the stream position.
            if (currentStream is CachedReadingStream)
            {
                // Seeking is turned off only while XmlReader.Create runs. The finally block turns
                // it back on even if Create throws, so the returned reader reads with seeking
                // enabled.
                try
                {
                    ((CachedReadingStream)currentStream).SeekEnabled = false;
                    return XmlReader.Create(currentStream, xmlReaderSettings);
                }
                finally
                {
                    ((CachedReadingStream)currentStream).SeekEnabled = true;
                }
            }

            return XmlReader.Create(currentStream, xmlReaderSettings);
        }

        /// <summary>
        /// Reads the structure stream from start and stores all found information
        /// </summary>
        protected virtual void ReadDataModelInfo()
        {
            // The public getters call the private overload directly, so overriding this method
            // does not change the parsing they trigger.
            ReadDataModelInfo(false);
        }

        /// <summary>
        /// Runs at most one non-forced pass; a forced pass, requested by GetVersions, runs again
        /// only while versions is still null. Example: take a document with MaxUpdateVersion 3.0
        /// followed by UpdateVersions. Reading DataModelCode parses up to UpdateVersions and stops
        /// there, leaving versions null. GetVersions then forces a second pass that rereads the
        /// header, skips MaxUpdateVersion and fills versions; later calls return at once.
        /// </summary>
        private void ReadDataModelInfo(bool forceReadUpdateVersions)
        {
            if (streamParsed)
            {
                // A document without an UpdateVersions element leaves versions null, so every
                // GetVersions call parses the stream again.
                if (!forceReadUpdateVersions || versions != null)
                {
                    return;
                }
            }

            streamParsed = true;

            using (var xmlReader = GetXmlReader())
            {
                // Throws an XmlException unless the first element is StructureVersioning, which is
                // how TryGetDataModelInfo rejects other documents. The loop below stops at the
                // root's end tag without consuming it, since the reader is disposed right after.
                xmlReader.ReadStartElement("StructureVersioning");
                xmlReader.MoveToContent();

                // loop over nodes
                while (!(xmlReader.NodeType == XmlNodeType.EndElement || xmlReader.NodeType == XmlNodeType.None))
                {
                    // just check the element/node type nothing else
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        // Names are compared ignoring case. Each helper consumes its whole
                        // element, so the MoveToContent at the end of the loop lands on the next
                        // sibling.
                        if (NodeComparer.Equals(xmlReader.LocalName, "DataModelCode"))
                        {
                            TryReadDataModelCode(xmlReader);
                        }
                        else if (NodeComparer.Equals(xmlReader.LocalName, "CaptionPrefixFallback"))
                        {
                            TryReadCaptionPrefixFallback(xmlReader);
                        }
                        else if (NodeComparer.Equals(xmlReader.LocalName, "RequiredDataModelCodes"))
                        {
                            TryReadRequiredDataModelCodes(xmlReader);
                        }
                        else if (NodeComparer.Equals(xmlReader.LocalName, "Description"))
                        {
                            TryReadDescription(xmlReader);
                        }
                        else if (NodeComparer.Equals(xmlReader.LocalName, "LocalizationResourceFileName"))
                        {
                            TryReadLocalizedResourceFileName(xmlReader);
                        }
                        else if (NodeComparer.Equals(xmlReader.LocalName, "MaxUpdateVersion"))
                        {
                            // Having the stated maximum makes the update list unneeded for this
                            // pass, so versions is dropped. A forced pass skips the element and
                            // clears MaxVersion, so the getter recomputes the maximum from the
                            // list read in that pass.
                            if (!forceReadUpdateVersions)
                            {
                                versions = null;
                                TryReadMaxUpdateVersion(xmlReader);
                            }
                            else
                            {
                                MaxVersion = null;
                                ProcessNotNeededNode(xmlReader, false);
                            }
                        }
                        else if (NodeComparer.Equals(xmlReader.LocalName, "UpdateVersions"))
                        {
                            // Read when forced, or when no MaxUpdateVersion came before it.
                            // Otherwise parsing ends here, so elements placed after UpdateVersions
                            // are not read in that pass.
                            if (forceReadUpdateVersions || maxVersion == null)
                            {
                                TryReadUpdateVersions(xmlReader);
                            }
                            else
                            {
                                // we just have forceReadUpdateVersions == false and have already read the version graph.
                                return;
                            }
                        }
                        else if (!ProcessUnknownNode(xmlReader))
                        {
                            // not known element => skip/read it
                            ProcessNotNeededNode(xmlReader, false);
                        }
                    }
                    else
                    {
                        // we should process only element node types
                        ProcessNotNeededNode(xmlReader, false);
                    }

                    // Moves past non-content nodes so the loop condition sees the next element or
                    // the end tag.
                    xmlReader.MoveToContent();
                }
            }
        }

        /// <summary>
        /// allow sub classes to process unknown nodes and don't skip/read them
        /// </summary>
        /// <returns>Retrun true if the node was handled by the sub class. False if not.</returns>
        protected virtual bool ProcessUnknownNode([NotNull] XmlReader xmlReader)
        {
            // An override returning true must already have moved the reader past the element,
            // because the caller follows with only MoveToContent and would otherwise meet the same
            // node again.
            return false;
        }

        /// <summary>
        /// Process a node we don't expect. (just Skip() if it has children otherwise Read())
        /// </summary>
        protected static void ProcessNotNeededNode([NotNull] XmlReader xmlReader, bool doLog)
        {
            if (xmlReader == null)
            {
                throw new ArgumentNullException(nameof(xmlReader));
            }

            // Warnings are requested by the helpers that expect only text or specific children:
            // resource elements, caption prefix, localization file name, maximum version, and
            // foreign elements inside RequiredDataModelCodes. The root loop and the update version
            // readers skip silently.
            if (doLog)
            {
                var lineInfo = xmlReader as IXmlLineInfo;
                if (lineInfo != null && lineInfo.HasLineInfo())
                {
                    logger.Value.WarnFormat("Unexpected node: name = {0}; type = {1}; Position: ({2},{3})", xmlReader.LocalName, xmlReader.NodeType, lineInfo.LineNumber, lineInfo.LinePosition);
                }
                else
                {
                    logger.Value.WarnFormat("Unexpected node: name = {0}; type = {1}; Position: unknown)", xmlReader.LocalName, xmlReader.NodeType);
                }
            }

            if (xmlReader.NodeType == XmlNodeType.Element)
            {
                // read everything up to the matching end element or the next (start) element
                // .Skip() is alike .Read() up to a end tag. It does the same with sub-elements as .Read() but the last end tag (or the next (not child) start tag is NOT read
                // => .Read() is the next call after .Skip().
                xmlReader.Skip();
            }
            else
            {
                // just read the content/no element
                xmlReader.Read();
            }
        }

        /// <summary>
        /// Creates an exception based on <paramref name="xmlReader"/> information.
        /// </summary>
        [NotNull]
        [StringFormatMethod("message")]
        protected static XmlException CreateXmlException([NotNull] XmlReader xmlReader, [NotNull] string message, [CanBeNull] params object[] args)
        {
            // Passes no inner exception; with no extra arguments args is an empty array, so the
            // message is used unformatted.
            return CreateXmlException(xmlReader, null, message, args);
        }

        /// <summary>
        /// Creates an exception based on <paramref name="xmlReader"/> and <paramref name="innerException"/> information.
        /// </summary>
        [NotNull]
        [StringFormatMethod("message")]
        protected static XmlException CreateXmlException([NotNull] XmlReader xmlReader, [CanBeNull] System.Exception innerException, [NotNull] string message, [CanBeNull] params object[] args)
        {
            // Formatting happens only when arguments are given, so a message taken from another
            // exception, as in TryReadDataModelCode, may contain braces without breaking
            // string.Format. Example: the format "<{0}> does not contain a version attribute" with
            // "UpdateVersionNode" gives "<UpdateVersionNode> does not contain a version
            // attribute".
            if (args != null && args.Length > 0)
            {
                message = string.Format(System.Globalization.CultureInfo.CurrentCulture, message, args);
            }

            // Every created exception is logged as an error here, even when a caller such as
            // TryGetDataModelInfo later catches it and returns false.
            logger.Value.Error(message, innerException);

            var lineInfo = xmlReader as IXmlLineInfo;
            // Line and position are attached only when the reader implements IXmlLineInfo and has
            // that information.
            if (lineInfo != null && lineInfo.HasLineInfo())
            {
                return new XmlException(message, innerException, lineInfo.LineNumber, lineInfo.LinePosition);
            }

            return new XmlException(message, innerException);
        }

        /// <summary>
        /// Tries to read a resource element
        /// </summary>
        /// <param name="xmlReader">The XmlReader currently reading the current node</param>
        /// <param name="resourceElement">Will contain the resource if one is found. Otherwise null.</param>
        /// <returns>true if a resource was found/instanciated. false otherwise.</returns>
        protected static bool TryReadResourceElement([NotNull] XmlReader xmlReader, [NotNull] string elementName, [CanBeNull] out ResourceElement resourceElement)
        {
            // An empty element is consumed but yields no resource, even if it carries Key or
            // UserDefinedKey attributes.
            if (xmlReader.IsEmptyElement)
            {
                xmlReader.Skip();
                resourceElement = null;
                return false;
            }

            // some nodes may have an optional "Key" attribute
            string keyAttributeValue = null;
            string userDefinedKey = null;
            // Attribute names match ignoring case, so when two attributes differ only in case the
            // later one wins.
            if (xmlReader.HasAttributes)
            {
                // search for an "Key" attribute. There can be more than this attribute
                while (xmlReader.MoveToNextAttribute())
                {
                    if (NodeComparer.Equals(xmlReader.LocalName, "Key"))
                    {
                        keyAttributeValue = xmlReader.Value;
                    }
                    else if (NodeComparer.Equals(xmlReader.LocalName, "UserDefinedKey"))
                    {
                        userDefinedKey = xmlReader.Value;
                    }
                }

                // move back to the element
                xmlReader.MoveToElement();
            }

            // first action: read start element
            xmlReader.ReadStartElement(elementName);
            xmlReader.MoveToContent();

            // loop over sub nodes/elements
            string currentText = null;
            // When several text or CDATA runs are separated by other nodes, only the last one is
            // kept; other children are skipped with a warning.
            while (!(xmlReader.NodeType == XmlNodeType.EndElement || xmlReader.NodeType == XmlNodeType.None))
            {
                if (xmlReader.NodeType == XmlNodeType.Text || xmlReader.NodeType == XmlNodeType.CDATA)
                {
                    currentText = xmlReader.ReadString();
                }
                else
                {
                    ProcessNotNeededNode(xmlReader, true);
                }

                xmlReader.MoveToContent();
            }

            // read end element
            xmlReader.ReadEndElement();

            // create the element and return it
            resourceElement = null;

            // Null or empty text gives no resource even though the element has been consumed; the
            // keys are applied only to a resource that exists.
            if (!string.IsNullOrEmpty(currentText))
            {
                resourceElement = new ResourceElement { Text = currentText };
                if (userDefinedKey != null)
                {
                    resourceElement.UserDefinedKeyElement = userDefinedKey;
                }

                if (keyAttributeValue != null)
                {
                    resourceElement.Key = keyAttributeValue;
                }
            }

            return resourceElement != null;
        }

        [NotNull]
        [BlameCallerForException(typeof(XmlException))]
        protected static Version ConvertStringToVersion([NotNull] XmlReader xmlReader, [NotNull] string versionString, [NotNull] string currentNodeName)
        {
            try
            {
                return new Version(versionString);
            }
            catch (System.Exception ex)
            {
                if ((ex is ArgumentException || ex is FormatException || ex is OverflowException))
                {
                    throw CreateXmlException(xmlReader, ex, "Unable to parse a the version number out of the element <{0}>", currentNodeName);
                }

                // Any other exception is logged as fatal with the reader's current local name and
                // rethrown unchanged.
                logger.Value.Fatal(string.Format("Invalid data found in element '{0}'", xmlReader.LocalName), ex);
                throw;
            }
        }

        /// <summary>
        /// An empty element leaves DataModelCode untouched. DMCodeNumber.ReadXml is called with the
        /// reader already past the start tag and on its content. No end tag is read here, so the
        /// main loop continues from wherever ReadXml leaves the reader.
        /// </summary>
        private void TryReadDataModelCode([NotNull] XmlReader xmlReader)
        {
            if (xmlReader.IsEmptyElement)
            {
                xmlReader.Skip();
                return;
            }

            xmlReader.ReadStartElement("DataModelCode");
            xmlReader.MoveToContent();

            try
            {
                var dataModelCodeNumber = new DMCodeNumber();
                ((IXmlSerializable)dataModelCodeNumber).ReadXml(xmlReader);
                DataModelCode = dataModelCodeNumber;
            }
            catch (DataModelCodeMalformedException ex)
            {
                // Turning a malformed code into an XmlException makes TryGetDataModelInfo report
                // such a document as false instead of throwing.
                throw CreateXmlException(xmlReader, ex, ex.Message);
            }
        }

        /// <summary>
        /// The last text run becomes the fallback; an empty element leaves any earlier value in
        /// place, and other children are skipped with a warning.
        /// </summary>
        private void TryReadCaptionPrefixFallback([NotNull] XmlReader xmlReader)
        {
            if (xmlReader.IsEmptyElement)
            {
                xmlReader.Skip();
                return;
            }

            xmlReader.ReadStartElement("CaptionPrefixFallback");
            xmlReader.MoveToContent();

            // loop over sub nodes/elements
            while (!(xmlReader.NodeType == XmlNodeType.EndElement || xmlReader.NodeType == XmlNodeType.None))
            {
                if (xmlReader.NodeType == XmlNodeType.Text || xmlReader.NodeType == XmlNodeType.CDATA)
                {
                    CaptionPrefixFallback = xmlReader.ReadString();
                }
                else
                {
                    ProcessNotNeededNode(xmlReader, true);
                }

                xmlReader.MoveToContent();
            }

            xmlReader.ReadEndElement();
        }

        /// <summary>
        /// A fresh list is built and assigned only after the end tag is read, so an empty element
        /// or an exception part way leaves the existing list unchanged. Unlike
        /// TryReadDataModelCode, each ReadXml here starts with the reader on the DataModelCode
        /// element itself. Duplicate codes are all kept.
        /// </summary>
        private void TryReadRequiredDataModelCodes([NotNull] XmlReader xmlReader)
        {
            if (xmlReader.IsEmptyElement)
            {
                xmlReader.Skip();
                return;
            }

            xmlReader.ReadStartElement("RequiredDataModelCodes");
            xmlReader.MoveToContent();

            var list = new List<DMCodeNumber>();

            while (!(xmlReader.NodeType == XmlNodeType.EndElement || xmlReader.NodeType == XmlNodeType.None))
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (NodeComparer.Equals(xmlReader.LocalName, "DataModelCode"))
                    {
                        try
                        {
                            var dataModelCode = new DMCodeNumber();
                            ((IXmlSerializable)dataModelCode).ReadXml(xmlReader);
                            list.Add(dataModelCode);
                        }
                        catch (DataModelCodeMalformedException ex)
                        {
                            // Same conversion as for the single data model code.
                            throw CreateXmlException(xmlReader, ex, ex.Message);
                        }
                    }
                    else
                    {
                        ProcessNotNeededNode(xmlReader, true);
                    }
                }
                else
                {
                    ProcessNotNeededNode(xmlReader, false);
                }

                xmlReader.MoveToContent();
            }

            xmlReader.ReadEndElement();

            RequiredDataModelCodes = list;
        }

        private void TryReadDescription([NotNull] XmlReader xmlReader)
        {
            ResourceElement description;
            if (TryReadResourceElement(xmlReader, "Description", out description))
            {
                // A Description without text leaves the earlier description in place.
                DataModelDescription = description;
            }
        }

        /// <summary>
        /// Follows the same text rules as the caption prefix fallback: the last text run wins, and
        /// an empty element changes nothing.
        /// </summary>
        private void TryReadLocalizedResourceFileName([NotNull] XmlReader xmlReader)
        {
            if (xmlReader.IsEmptyElement)
            {
                xmlReader.Skip();
                return;
            }

            xmlReader.ReadStartElement("LocalizationResourceFileName");
            xmlReader.MoveToContent();

            // loop over sub nodes/elements
            while (!(xmlReader.NodeType == XmlNodeType.EndElement || xmlReader.NodeType == XmlNodeType.None))
            {
                if (xmlReader.NodeType == XmlNodeType.Text || xmlReader.NodeType == XmlNodeType.CDATA)
                {
                    LocalizationResourceFileName = xmlReader.ReadString();
                }
                else
                {
                    ProcessNotNeededNode(xmlReader, true);
                }

                xmlReader.MoveToContent();
            }

            xmlReader.ReadEndElement();
        }

        /// <summary>
        /// The setter is called for each text run, so the last one wins; a string Version cannot
        /// parse raises an XmlException.
        /// </summary>
        private void TryReadMaxUpdateVersion([NotNull] XmlReader xmlReader)
        {
            if (xmlReader.IsEmptyElement)
            {
                xmlReader.Skip();
                return;
            }

            xmlReader.ReadStartElement("MaxUpdateVersion");
            xmlReader.MoveToContent();

            while (!(xmlReader.NodeType == XmlNodeType.EndElement || xmlReader.NodeType == XmlNodeType.None))
            {
                if (xmlReader.NodeType == XmlNodeType.Text || xmlReader.NodeType == XmlNodeType.CDATA)
                {
                    MaxVersion = ConvertStringToVersion(xmlReader, xmlReader.ReadString(), "MaxUpdateVersion");
                }
                else
                {
                    ProcessNotNeededNode(xmlReader, true);
                }

                xmlReader.MoveToContent();
            }

            xmlReader.ReadEndElement();
        }

        /// <summary>
        /// An empty UpdateVersions element yields an empty list, not null, so GetVersions returns
        /// an empty sequence and no further forced pass runs. Children other than
        /// UpdateVersionNode, and non-element nodes, are skipped without logging.
        /// </summary>
        private void TryReadUpdateVersions([NotNull] XmlReader xmlReader)
        {
            if (xmlReader.IsEmptyElement)
            {
                versions = new List<KeyValuePair<Version, ResourceElement>>(0);
                xmlReader.Skip();
                return;
            }

            xmlReader.ReadStartElement("UpdateVersions");
            xmlReader.MoveToContent();

            var list = new List<KeyValuePair<Version, ResourceElement>>();

            while (!(xmlReader.NodeType == XmlNodeType.EndElement || xmlReader.NodeType == XmlNodeType.None))
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (NodeComparer.Equals(xmlReader.LocalName, "UpdateVersionNode"))
                    {
                        KeyValuePair<Version, ResourceElement>? pair;
                        // Empty UpdateVersionNode elements are dropped. Duplicate versions are kept in
                        // the order they appear in the document.
                        if (TryReadSingleUpdateVersion(xmlReader, out pair))
                        {
                            list.Add(pair.Value);
                        }
                    }
                    else
                    {
                        ProcessNotNeededNode(xmlReader, false);
                    }
                }
                else
                {
                    ProcessNotNeededNode(xmlReader, false);
                }

                xmlReader.MoveToContent();
            }

            xmlReader.ReadEndElement();

            // Assigned only after the whole element has parsed, so a failing version leaves
            // versions as it was.
            versions = list;
        }

        /// <summary>
        /// An empty UpdateVersionNode is dropped even when it has a Version attribute. Example:
        /// &lt;UpdateVersionNode
        /// Version="2.1"&gt;&lt;Description&gt;x&lt;/Description&gt;&lt;/UpdateVersionNode&gt;
        /// yields the version 2.1 paired with a resource whose Text is "x".
        /// </summary>
        private static bool TryReadSingleUpdateVersion([NotNull] XmlReader xmlReader, [CanBeNull] out KeyValuePair<Version, ResourceElement>? singleVersion)
        {
            if (xmlReader.IsEmptyElement)
            {
                xmlReader.Skip();
                singleVersion = null;
                return false;
            }

            // the node needs a "Version" attribute
            Version versionAttributeValue = null;
            if (xmlReader.HasAttributes)
            {
                // search for the "Version" attribute
                while (xmlReader.MoveToNextAttribute())
                {
                    if (NodeComparer.Equals(xmlReader.LocalName, "Version"))
                    {
                        versionAttributeValue = ConvertStringToVersion(xmlReader, xmlReader.Value, "UpdateVersionNode");
                    }
                }

                // move back to the element
                xmlReader.MoveToElement();
            }

            // The Version attribute is required and parsed before the body; a missing or
            // unparsable value throws an XmlException.
            if (versionAttributeValue == null)
            {
                throw CreateXmlException(xmlReader, @"<{0}> does not contain a version attribute", "UpdateVersionNode");
            }

            // first action: read start element
            xmlReader.ReadStartElement("UpdateVersionNode");
            xmlReader.MoveToContent();

            // loop over sub nodes/elements
            ResourceElement description = null;
            while (!(xmlReader.NodeType == XmlNodeType.EndElement || xmlReader.NodeType == XmlNodeType.None))
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (NodeComparer.Equals(xmlReader.LocalName, "Description"))
                    {
                        // The last Description read wins, and an empty one resets it to null; the
                        // pair then gets a new ResourceElement, so its value is never null.
                        TryReadResourceElement(xmlReader, "Description", out description);
                    }
                    else
                    {
                        ProcessNotNeededNode(xmlReader, false);
                    }
                }
                else
                {
                    ProcessNotNeededNode(xmlReader, false);
                }

                xmlReader.MoveToContent();
            }

            // read end element
            xmlReader.ReadEndElement();

            // create the element and return it
            singleVersion = new KeyValuePair<Version, ResourceElement>(versionAttributeValue, description ?? new ResourceElement());
            return true;
        }

        /// <summary>
        /// see <see cref="IDataModelInfo.DataModelCode"/>
        /// </summary>
        [CanBeNull]
        public DMCodeNumber DataModelCode
        {
            // Every getter follows the same order: answer from the version graph when it is
            // loaded; otherwise run the non-forced pass, which does nothing after the first, and
            // return the field.
            get
            {
                if (IsVersionGraphAvailable)
                {
                    return ((IDataModelInfo)versionGraph).DataModelCode;
                }

                ReadDataModelInfo(false);
                return dataModelCode;
            }

            private set
            {
                dataModelCode = value;
            }
        }

        /// <summary>
        /// see <see cref="IDataModelInfo.CaptionPrefixFallback"/>
        /// </summary>
        [CanBeNull]
        public string CaptionPrefixFallback
        {
            get
            {
                if (IsVersionGraphAvailable)
                {
                    return versionGraph.CaptionPrefixFallback;
                }

                ReadDataModelInfo(false);
                return captionPrefixFallback;
            }

            private set
            {
                captionPrefixFallback = value;
            }
        }

        /// <summary>
        /// see <see cref="IDataModelInfo.RequiredDataModelCodes"/>
        /// </summary>
        [CanBeNull]
        public ICollection<DMCodeNumber> RequiredDataModelCodes
        {
            get
            {
                if (IsVersionGraphAvailable)
                {
                    return ((IDataModelInfo)versionGraph).RequiredDataModelCodes;
                }

                ReadDataModelInfo(false);
                // AsReadOnly wraps the current list without copying, while the setter swaps in a
                // new list, so a collection returned earlier keeps showing the list it was taken
                // from.
                return requiredDataModelCodes.AsReadOnly();
            }

            protected set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }

                // The copy keeps later changes to the caller's collection from reaching this
                // instance.
                requiredDataModelCodes = new List<DMCodeNumber>(value);
            }
        }

        /// <summary>
        /// see <see cref="IDataModelInfo.DataModelDescription"/>
        /// </summary>
        [CanBeNull]
        public ResourceElement DataModelDescription
        {
            get
            {
                if (IsVersionGraphAvailable)
                {
                    return ((IDataModelInfo)versionGraph).DataModelDescription;
                }

                ReadDataModelInfo(false);
                return dataModelDescription;
            }

            private set
            {
                dataModelDescription = value;
            }
        }

        /// <summary>
        /// see <see cref="IDataModelInfo.LocalizationResourceFileName"/>
        /// </summary>
        [CanBeNull]
        public string LocalizationResourceFileName
        {
            get
            {
                if (IsVersionGraphAvailable)
                {
                    return versionGraph.LocalizationResourceFileName;
                }

                ReadDataModelInfo(false);
                return localizationResourceFileName;
            }

            private set
            {
                localizationResourceFileName = value;
            }
        }

        /// <summary>
        /// see <see cref="IDataModelInfo.MaxVersion"/>
        /// </summary>
        [CanBeNull]
        public Version MaxVersion
        {
            get
            {
                if (IsVersionGraphAvailable)
                {
                    return ((IDataModelInfo)versionGraph).MaxVersion;
                }

                ReadDataModelInfo(false);
                // With no MaxUpdateVersion, or after a forced pass cleared it, the maximum is
                // taken over the update versions, which may itself trigger a forced pass. Example:
                // versions 1.0, 2.0.5 and 2.1 give 2.1 by Version comparison, cached for later
                // calls. An empty list or a missing UpdateVersions element gives null, and nothing
                // is cached.
                if (maxVersion == null)
                {
                    // try to get the version information be iterating over all versions
                    var keys = GetVersions()?.Select(pair => pair.Key);
                    if (keys == null || !keys.Any())
                    {
                        return null;
                    }

                    maxVersion = keys.Max();
                }

                return maxVersion;
            }

            private set
            {
                maxVersion = value;
            }
        }

        /// <summary>
        /// see <see cref="IDataModelInfo.GetVersions"/>
        /// </summary>
        public IEnumerable<KeyValuePair<Version, ResourceElement>> GetVersions()
        {
            // Returns the internal list itself, not a copy, or null when the document has no
            // UpdateVersions element.
            if (IsVersionGraphAvailable)
            {
                return ((IDataModelInfo)versionGraph).GetVersions();
            }

            // The forced pass reads UpdateVersions even when a MaxUpdateVersion element came
            // first.
            ReadDataModelInfo(true);
            return versions;
        }

        /// <summary>
        /// see <see cref="IDataModelInfo.GetVersionGraph"/>
        /// </summary>
        public VersionGraph GetVersionGraph()
        {
            // Loads only once; later calls return the cached graph.
            if (!IsVersionGraphAvailable)
            {
                // If Load throws, versionGraph stays null and the stream is kept, so the getters
                // keep reading from the stream.
                versionGraph = VersionGraph.Load(GetPreparedDataModelStream());

                // dispose the stream, to free memory/resources because the version graph won't read the stream again
                DisposeDataModelStream();
            }

            return versionGraph;
        }
    }
}
