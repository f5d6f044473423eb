/*
 * Reads the header of a data-model XML document from a stream. Nothing is parsed until a member
 * first needs it. The first parse walks the root "StructureVersioning" element once and fills the
 * code, caption prefix fallback, required codes, description, localization file name and maximum
 * version. GetVersions may parse again to collect the update version list. Every public member
 * first defers to a loaded VersionGraph if one exists. GetVersionGraph builds that graph from the
 * same buffered stream and then disposes the stream, so from then on only the graph supplies data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Update.Xml.Utils;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Update.Xml {
	/// <summary>
	/// A light class containing a subset of information of a data model. This subset is about the version
	/// numbers of the data model, the required data models and, if needed, a lazy parsing of the
	/// whole data model xml file.
	/// </summary>
	/// <remarks>
	/// The content of a data model can be read by class <see cref="VersionGraph"/>,
	/// which is a heavy class. <see cref="DataModelInfo"/> provides the common information without the overhead
	/// of building a deep graph of the data model. Moreover, <see cref="DataModelInfo"/> offers parsing the
	/// remaining parts on request by calling <see cref="GetVersionGraph"/>.
	/// </remarks>
	[Serializable]
	[DebuggerDisplay("Light Version Graph: DMC = {DataModelCode.ToString(),nq}; Description = {DataModelDescription.Text}")]
	public class DataModelInfo : IDataModelInfo, IDisposable {
		/// <summary>
		/// Builds an instance and parses once at once. An XmlException (wrong root, DTD, malformed
		/// code or version) means the input is not a readable data model: the instance is disposed
		/// and false is returned. Any other exception also disposes it but propagates. Argument
		/// checks in the constructor are not caught.
		/// </summary>
		[BlameCallerForException(typeof(ArgumentException), MatchInheriting = false)]
		internal static bool TryGetDataModelInfo([NotNull] Stream xmlStream, [CanBeNull] out IDataModelInfo dataModelInfo) {
			if (xmlStream == null) {
				throw new ArgumentNullException("xmlStream");
			}

			// The constructor may already have disposed xmlStream (non-seekable or FileStream
			// input), so the caller must not rely on it afterwards.
			var dataModelInfoClass = new DataModelInfo(xmlStream);
			try {
				dataModelInfoClass.ReadDataModelInfo(false);
				dataModelInfo = dataModelInfoClass;
				return true;
			}
			catch (XmlException) {
				dataModelInfoClass.Dispose();
				dataModelInfo = null;
				return false;
			}
			catch {
				dataModelInfoClass.Dispose();
				throw;
			}
		}

		/// <summary>
		/// Parsing needs to rewind to position 0 for every pass. A seekable stream that is not a
		/// FileStream is kept and owned as-is. Any other stream is passed to CopyStream into a new
		/// MemoryStream and disposed in the finally block, even when copying throws.
		/// </summary>
		[BlameCallerForException(typeof(ArgumentException), MatchInheriting = false)]
		protected DataModelInfo([NotNull] Stream stream) {
			if (stream == null) {
				throw new ArgumentNullException("stream");
			}

			if (!stream.CanRead) {
                throw new ArgumentException("The stream can't be read.");
			}

			if (stream.CanSeek && !(stream is FileStream)) {
				dataModelStream = stream;
			}
			else {
				var memoryStream = new MemoryStream();
				try {
					stream.CopyStream(memoryStream);
					dataModelStream = memoryStream;
				}
				finally {
					stream.Dispose();
				}
			}
		}

		/// <summary>
		/// Owned by this instance; set to null after GetVersionGraph or Dispose, after which
		/// GetPreparedDataModelStream throws.
		/// </summary>
		private Stream dataModelStream;
		/// <summary>
		/// Set before the first parse starts, so if that parse throws, later getters do not retry
		/// it and return whatever fields were filled.
		/// </summary>
		private bool streamParsed;
		[NotNull]
		private List<DMCodeNumber> requiredDataModelCodes = new List<DMCodeNumber>();
		private DMCodeNumber dataModelCode;
		private string captionPrefixFallback;
		private ResourceElement dataModelDescription;
		private string localizationResourceFileName;
		/// <summary>
		/// Taken from a MaxUpdateVersion element, or computed and cached from the update version
		/// list by the MaxVersion getter.
		/// </summary>
		private Version maxVersion;
		/// <summary>
		/// Null means the UpdateVersions element has not been read yet; an empty list means it was
		/// read and had no usable entries.
		/// </summary>
		private IList<KeyValuePair<Version, ResourceElement>> versions;
		private VersionGraph versionGraph;

		[NotNull] protected static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Returns the DMC of the data model represented by this instance.
		/// </summary>
		[NotNull]
		public DMCodeNumber DataModelCode {
			get {
				// Once a VersionGraph exists the stream is gone, so the graph must answer instead
				// of a new parse.
				if (IsVersionGraphAvailable) {
					return ((IDataModelInfo)versionGraph).DataModelCode;
				}

				ReadDataModelInfo(false);
				return dataModelCode;
			}
			private set { dataModelCode = value; }
		}

		/// <summary>
		/// The caption prefix fallback of the data model.
		/// </summary>
		public string CaptionPrefixFallback {
			get {
				if (IsVersionGraphAvailable) {
					return versionGraph.CaptionPrefixFallback;
				}

				ReadDataModelInfo(false);
				return captionPrefixFallback;
			}
			private set { captionPrefixFallback = value; }
		}

		/// <summary>
		/// The required data model codes.
		/// </summary>
		[CanBeNull]
		public ICollection<DMCodeNumber> RequiredDataModelCodes {
			get {
				if (IsVersionGraphAvailable) {
					return ((IDataModelInfo)versionGraph).RequiredDataModelCodes;
				}

				ReadDataModelInfo(false);
				// The read-only wrapper stops callers from changing the stored list.
				var storedCodes = requiredDataModelCodes;
				return storedCodes.AsReadOnly();
			}
			protected set {
				if (value == null) {
					throw new ArgumentNullException("value");
				}

				// Copies the input so later changes to the caller's collection do not reach this
				// instance.
				requiredDataModelCodes = new List<DMCodeNumber>(value);
			}
		}

		/// <summary>
		/// The description of the data model.
		/// </summary>
		[NotNull]
		public ResourceElement DataModelDescription {
			get {
				if (IsVersionGraphAvailable) {
					return ((IDataModelInfo)versionGraph).DataModelDescription;
				}

				ReadDataModelInfo(false);
				return dataModelDescription;
			}
			private set { dataModelDescription = value; }
		}

		/// <summary>
		/// The file name for additional translations.
		/// </summary>
		[CanBeNull]
		public string LocalizationResourceFileName {
			get {
				if (IsVersionGraphAvailable) {
					return versionGraph.LocalizationResourceFileName;
				}

				ReadDataModelInfo(false);
				return localizationResourceFileName;
			}
			private set { localizationResourceFileName = value; }
		}

		/// <summary>
		/// The data model's maximal version.
		/// </summary>
		[CanBeNull]
		public Version MaxVersion {
			get {
				if (IsVersionGraphAvailable) {
					return ((IDataModelInfo)versionGraph).MaxVersion;
				}

				ReadDataModelInfo(false);
				// With no MaxUpdateVersion value, the maximum comes from the version list, which
				// GetVersions may parse for. For versions 1.0, 2.1 and 2.0, Max compares component
				// by component and yields 2.1. An empty list returns null without caching, so the
				// next call computes again.
				if (maxVersion == null) {
					var versions = GetVersions().Select(pair => pair.Key);
					if (!versions.Any()) {
						return null;
					}

					maxVersion = versions.Max();
				}

				return maxVersion;
			}
			private set { maxVersion = value; }
		}

		/// <summary>
		/// Returns the update versions with their descriptions, forcing a parse of UpdateVersions
		/// even when the first pass stopped before it.
		/// </summary>
		[NotNull]
		public IEnumerable<KeyValuePair<Version, ResourceElement>> GetVersions() {
			if (IsVersionGraphAvailable) {
				return ((IDataModelInfo)versionGraph).GetVersions();
			}

			ReadDataModelInfo(true);
			// If the document has no UpdateVersions element, an empty list is cached so later
			// calls do not parse again.
			return versions ?? (versions = new List<KeyValuePair<Version, ResourceElement>>(0));
		}

		/// <summary>
		/// Loads the full graph from the rewound stream and then releases the stream. If Load
		/// throws, the stream stays open and no graph is stored, so a later call tries again.
		/// </summary>
		[NotNull]
		public VersionGraph GetVersionGraph() {
			if (!IsVersionGraphAvailable) {
				versionGraph = VersionGraph.Load(GetPreparedDataModelStream());
				DisposeDataModelStream();
			}

			return versionGraph;
		}

		protected bool IsVersionGraphAvailable { get { return !ReferenceEquals(null, versionGraph); } }

		/// <summary>
		/// A comparer used for string in the xml files. It was chosen to use
		/// a constant as the texts are parsed by a machine and not a human.
		/// </summary>
		[NotNull]
		protected static IEqualityComparer<string> NodeComparer { get { return StringComparer.OrdinalIgnoreCase; } }

		/// <summary>
		/// Dispose this instance and release all resources.
		/// </summary>
		/// <seealso cref="Dispose"/>
		public void Dispose() {
			Dispose(true);
		}

		/// <summary>
		/// Dispose this instance and release all resources.
		/// </summary>
		/// <param name="disposing">Whether to dispose unmanaged resources.</param>
		/// <seealso cref="Dispose()"/>
		protected virtual void Dispose(bool disposing) {
			// Only managed resources are held, so nothing is released when disposing is false.
			if (disposing) {
				DisposeDataModelStream();
			}
		}

		/// <summary>
		/// The field is cleared before Dispose is called, so a second call finds null and does
		/// nothing.
		/// </summary>
		private void DisposeDataModelStream() {
			var instance = dataModelStream;
			if (instance != null) {
				dataModelStream = null;
				instance.Dispose();
			}
		}

		[NotNull]
		protected Stream GetPreparedDataModelStream() {
			// The stream is null after GetVersionGraph or Dispose; a parse attempted then fails
			// here instead of on a null reference.
			if (dataModelStream == null) {
				string message =
						"The internal data model stream is not available anymore. Once GetVersionGraph() is called " +
							"the stream gets closed. All information should be get from the VersionGraph instance.";
				throw new InvalidOperationException(message);
			}

			try {
				// Each parse must start at the document start. A kept caller stream that the
				// caller has already disposed throws ObjectDisposedException here, which is turned
				// into InvalidOperationException.
				dataModelStream.Seek(0, SeekOrigin.Begin);
			}
			catch (ObjectDisposedException exception) {
				string message =
						"The internal data model stream got disposed. Users of this class shouldn't close the given stream.";
				throw new InvalidOperationException(message, exception);
			}

			return dataModelStream;
		}

		[NotNull]
		protected XmlReader GetXmlReader() {
			var stream = GetPreparedDataModelStream();

			// CloseInput stays false because the same stream is reused for later parses and for
			// GetVersionGraph. With DtdProcessing.Prohibit, any DOCTYPE raises XmlException.
			var settings = new XmlReaderSettings {
				CloseInput = false, // Must be false, as the stream is disposed by this class.
				IgnoreProcessingInstructions = true,
				IgnoreWhitespace = true,
				IgnoreComments = true,
				DtdProcessing = DtdProcessing.Prohibit
			};

			// For a CachedReadingStream, seeking is switched off only while the reader is created
			// and back on in the finally block, even if Create throws.
			var cachedReadingStream = stream as CachedReadingStream;
			if (cachedReadingStream != null) {
				try {
					cachedReadingStream.SeekEnabled = false;
					return XmlReader.Create(stream, settings);
				}
				finally {
					cachedReadingStream.SeekEnabled = true;
				}
			}

			return XmlReader.Create(stream, settings);
		}

		/// <summary>
		/// Hook for subclasses that need the non-forced header parse.
		/// </summary>
		protected virtual void ReadDataModelInfo() {
			ReadDataModelInfo(false);
		}

		/// <summary>
		/// Returns early once a parse has run, unless the caller forces the version list and it is
		/// still null. Example: a getter parses with false and stops at UpdateVersions; GetVersions
		/// then calls with true, finds versions null, and parses the whole stream again.
		/// </summary>
		private void ReadDataModelInfo(bool forceReadUpdateVersions) {
			if (streamParsed) {
				if (!forceReadUpdateVersions || versions != null) {
					return;
				}
			}

			streamParsed = true;
			using (var xmlReader = GetXmlReader()) {
				// ReadStartElement matches the root name exactly, unlike the case-insensitive
				// NodeComparer. Any other root throws XmlException, which makes
				// TryGetDataModelInfo return false.
				xmlReader.ReadStartElement("StructureVersioning");
				xmlReader.MoveToContent();
				// Stops at the root end tag or at end of input.
				while (xmlReader.NodeType != XmlNodeType.EndElement && xmlReader.NodeType != XmlNodeType.None) {
					if (xmlReader.NodeType == XmlNodeType.Element) {
						if (NodeComparer.Equals(xmlReader.LocalName, "DataModelCode")) {
							TryReadDataModelCode(xmlReader);
						}
						else if (NodeComparer.Equals(xmlReader.LocalName, "CaptionPrefixFallback")) {
							TryReadCaptionPrefixFallback(xmlReader);
						}
						else if (NodeComparer.Equals(xmlReader.LocalName, "RequiredDataModelCodes")) {
							TryReadRequiredDataModelCodes(xmlReader);
						}
						else if (NodeComparer.Equals(xmlReader.LocalName, "Description")) {
							TryReadDescription(xmlReader);
						}
						else if (NodeComparer.Equals(xmlReader.LocalName, "LocalizationResourceFileName")) {
							TryReadLocalizedResourceFileName(xmlReader);
						}
						else if (NodeComparer.Equals(xmlReader.LocalName, "MaxUpdateVersion")) {
							if (forceReadUpdateVersions) {
								// This should only occur if we are force parsing the version info. We can't have this script
								// executed on normal usage! MaxUpdateVersion is an older Element Name => new name is "UpdateVersions"
								MaxVersion = null;
								ProcessNotNeededNode(xmlReader, false);
							}
							else {
								// Normal pass: the version list is cleared so a later GetVersions
								// parses it afresh, and the maximum is read from this element
								// instead.
								versions = null;
								TryReadMaxUpdateVersion(xmlReader);
							}
						}
						else if (NodeComparer.Equals(xmlReader.LocalName, "UpdateVersions")) {
							// UpdateVersions is read on a forced pass or when no maximum is known
							// yet. Otherwise parsing ends here, so elements after it are not read,
							// versions stays null, and GetVersions later forces a full pass.
							if (forceReadUpdateVersions || maxVersion == null) {
								TryReadUpdateVersions(xmlReader);
							}
							else {
								return;
							}
						}
						else if (!ProcessUnknownNode(xmlReader)) {
							ProcessNotNeededNode(xmlReader, false);
						}
					}
					else {
						// Text or other non-element nodes at root level are consumed one at a
						// time.
						ProcessNotNeededNode(xmlReader, false);
					}

					xmlReader.MoveToContent();
				}
			}
		}

		/// <returns>True, if the node has gracefully been read/ignored.</returns>
		protected virtual bool ProcessUnknownNode([NotNull] XmlReader xmlReader) {
			return false;
		}

		/// <summary>
		/// Consumes the current node: Skip moves past an element and its whole subtree, while any
		/// other node type advances by one Read. With doLog set, a warning is written, including
		/// line and position when the reader supplies them.
		/// </summary>
		protected static void ProcessNotNeededNode([NotNull] XmlReader xmlReader, bool doLog) {
			if (xmlReader == null) {
				throw new ArgumentNullException("xmlReader");
			}

			if (doLog) {
				var xmlLineInfo = xmlReader as IXmlLineInfo;
				if (xmlLineInfo != null && xmlLineInfo.HasLineInfo()) {
					logger.WarnFormat(
						"Unexpected node: name = {0}; type = {1}; Position: ({2},{3})",
						xmlReader.LocalName,
						xmlReader.NodeType,
						xmlLineInfo.LineNumber,
						xmlLineInfo.LinePosition);
				}
				else {
					logger.WarnFormat("Unexpected node: name = {0}; type = {1}; Position: unknown)", xmlReader.LocalName, xmlReader.NodeType);
				}
			}

			if (xmlReader.NodeType == XmlNodeType.Element) {
				xmlReader.Skip();
			}
			else {
				xmlReader.Read();
			}
		}

		[NotNull]
		[StringFormatMethod("message")]
		protected static XmlException CreateXmlException([NotNull] XmlReader xmlReader, [NotNull] string message, [CanBeNull] params object[] args) {
			return CreateXmlException(xmlReader, null, message, args);
		}

		[StringFormatMethod("message")]
		[NotNull]
		protected static XmlException CreateXmlException(
				[NotNull] XmlReader xmlReader,
				[CanBeNull] Exception innerException,
				[NotNull] string message,
				[CanBeNull] params object[] args) {
			// The message is formatted only when arguments are given, so a message passed without
			// arguments, such as an inner exception's text, is used verbatim even if it contains
			// braces.
			if (args != null && args.Length > 0) {
				message = string.Format(CultureInfo.CurrentCulture, message, args);
			}

			logger.Error(message, innerException);

			var xmlLineInfo = xmlReader as IXmlLineInfo;
			if (xmlLineInfo != null && xmlLineInfo.HasLineInfo()) {
				return new XmlException(message, innerException, xmlLineInfo.LineNumber, xmlLineInfo.LinePosition);
			}

			return new XmlException(message, innerException);
		}

		/// <summary>
		/// Expects the reader on the start tag of elementName and leaves it after the end tag. Key
		/// and UserDefinedKey attributes are matched case-insensitively, and the last text or CDATA
		/// run wins. Example: &lt;Description Key="k"&gt;Text&lt;/Description&gt; yields Text
		/// "Text" and Key "k". An empty element or empty text yields false and null.
		/// </summary>
		protected static bool TryReadResourceElement([NotNull] XmlReader xmlReader, [NotNull] string elementName, [CanBeNull] out ResourceElement resourceElement) {
			if (xmlReader.IsEmptyElement) {
				xmlReader.Skip();
				resourceElement = null;
				return false;
			}

			string key = null;
			string userDefinedKey = null;
			if (xmlReader.HasAttributes) {
				while (xmlReader.MoveToNextAttribute()) {
					if (NodeComparer.Equals(xmlReader.LocalName, "Key")) {
						key = xmlReader.Value;
					}
					else if (NodeComparer.Equals(xmlReader.LocalName, "UserDefinedKey")) {
						userDefinedKey = xmlReader.Value;
					}
				}

				// Returns from the attributes to the element so ReadStartElement can consume it.
				xmlReader.MoveToElement();
			}

			xmlReader.ReadStartElement(elementName);
			xmlReader.MoveToContent();

			string description = null;
			while (xmlReader.NodeType != XmlNodeType.EndElement && xmlReader.NodeType != XmlNodeType.None) {
				if (xmlReader.NodeType == XmlNodeType.Text || xmlReader.NodeType == XmlNodeType.CDATA) {
					description = xmlReader.ReadString(); // move to next node
				}
				else {
					ProcessNotNeededNode(xmlReader, true);
				}

				xmlReader.MoveToContent();
			}
			xmlReader.ReadEndElement();

			if (string.IsNullOrEmpty(description)) {
				resourceElement = null;
				return false;
			}

			var result = new ResourceElement {
				Text = description
			};

			// Keys are set only when present, so absent attributes leave the ResourceElement
			// defaults.
			if (userDefinedKey != null) {
				result.UserDefinedKeyElement = userDefinedKey;
			}

			if (key != null) {
				result.Key = key;
			}

			resourceElement = result;
			return true;
		}

		[BlameCallerForException(typeof(XmlException))]
		[NotNull]
		protected static Version ConvertStringToVersion([NotNull] XmlReader xmlReader, [NotNull] string versionString, [NotNull] string currentNodeName) {
			try {
				return new Version(versionString);
			}
			catch (Exception exception) {
				if (exception is ArgumentException || exception is FormatException || exception is OverflowException) {
					string message = "Unable to parse a the version number out of the element <{0}>";
					throw CreateXmlException(xmlReader, exception, message, currentNodeName);
				}

				logger.Fatal(string.Format("Invalid data found in element '{0}'", xmlReader.LocalName), exception);
				throw;
			}
		}

		/// <summary>
		/// An empty element leaves the previous code in place. A malformed code becomes an
		/// XmlException, which makes TryGetDataModelInfo report failure.
		/// </summary>
		private void TryReadDataModelCode([NotNull] XmlReader xmlReader) {
			if (xmlReader.IsEmptyElement) {
				xmlReader.Skip();
				return;
			}

			xmlReader.ReadStartElement("DataModelCode");
			xmlReader.MoveToContent();

			try {
				var number = new DMCodeNumber();
				((IXmlSerializable)number).ReadXml(xmlReader);
				DataModelCode = number;
			}
			catch (DataModelCodeMalformedException e) {
				throw CreateXmlException(xmlReader, e, e.Message);
			}
		}

		private void TryReadCaptionPrefixFallback([NotNull] XmlReader xmlReader) {
			if (xmlReader.IsEmptyElement) {
				xmlReader.Skip();
				return;
			}

			xmlReader.ReadStartElement("CaptionPrefixFallback");
			xmlReader.MoveToContent();
			// When several text runs are separated by other nodes, the last one is kept; the other
			// nodes are logged and skipped.
			while (xmlReader.NodeType != XmlNodeType.EndElement && xmlReader.NodeType != XmlNodeType.None) {
				if (xmlReader.NodeType == XmlNodeType.Text || xmlReader.NodeType == XmlNodeType.CDATA) {
					CaptionPrefixFallback = xmlReader.ReadString();
				}
				else {
					ProcessNotNeededNode(xmlReader, true);
				}

				xmlReader.MoveToContent();
			}

			xmlReader.ReadEndElement();
		}

		/// <summary>
		/// Codes are collected into a local list and stored only after the end tag is read. A
		/// malformed code therefore throws without changing the stored list, and an empty element
		/// keeps the earlier list.
		/// </summary>
		private void TryReadRequiredDataModelCodes([NotNull] XmlReader xmlReader) {
			if (xmlReader.IsEmptyElement) {
				xmlReader.Skip();
				return;
			}

			xmlReader.ReadStartElement("RequiredDataModelCodes");
			xmlReader.MoveToContent();
			var loadedCodes = new List<DMCodeNumber>();

			while (xmlReader.NodeType != XmlNodeType.EndElement && xmlReader.NodeType != XmlNodeType.None) {
				if (xmlReader.NodeType == XmlNodeType.Element) {
					if (NodeComparer.Equals(xmlReader.LocalName, "DataModelCode")) {
						try {
							var number = new DMCodeNumber();
							((IXmlSerializable)number).ReadXml(xmlReader);
							loadedCodes.Add(number);
						}
						catch (DataModelCodeMalformedException e) {
							throw CreateXmlException(xmlReader, e, e.Message);
						}
					}
					else {
						ProcessNotNeededNode(xmlReader, true);
					}
				}
				else {
					ProcessNotNeededNode(xmlReader, false);
				}

				xmlReader.MoveToContent();
			}

			xmlReader.ReadEndElement();
			RequiredDataModelCodes = loadedCodes;
		}

		/// <summary>
		/// The description is replaced only when the element has non-empty text.
		/// </summary>
		private void TryReadDescription([NotNull] XmlReader xmlReader) {
			ResourceElement description;
			if (TryReadResourceElement(xmlReader, "Description", out description)) {
				DataModelDescription = description;
			}
		}

		private void TryReadLocalizedResourceFileName([NotNull] XmlReader xmlReader) {
			if (xmlReader.IsEmptyElement) {
				xmlReader.Skip();
				return;
			}

			xmlReader.ReadStartElement("LocalizationResourceFileName");
			xmlReader.MoveToContent();
			while (xmlReader.NodeType != XmlNodeType.EndElement && xmlReader.NodeType != XmlNodeType.None) {
				if (xmlReader.NodeType == XmlNodeType.Text || xmlReader.NodeType == XmlNodeType.CDATA) {
					LocalizationResourceFileName = xmlReader.ReadString();
				}
				else {
					ProcessNotNeededNode(xmlReader, true);
				}

				xmlReader.MoveToContent();
			}

			xmlReader.ReadEndElement();
		}

		/// <summary>
		/// An empty element leaves MaxVersion unchanged; text that is not a valid version throws an
		/// XmlException.
		/// </summary>
		private void TryReadMaxUpdateVersion([NotNull] XmlReader xmlReader) {
			if (xmlReader.IsEmptyElement) {
				xmlReader.Skip();
				return;
			}

			xmlReader.ReadStartElement("MaxUpdateVersion");
			xmlReader.MoveToContent();
			while (xmlReader.NodeType != XmlNodeType.EndElement && xmlReader.NodeType != XmlNodeType.None) {
				if (xmlReader.NodeType == XmlNodeType.Text || xmlReader.NodeType == XmlNodeType.CDATA) {
					MaxVersion = ConvertStringToVersion(xmlReader, xmlReader.ReadString(), "MaxUpdateVersion"); // move to next node
				}
				else {
					ProcessNotNeededNode(xmlReader, true);
				}

				xmlReader.MoveToContent();
			}

			xmlReader.ReadEndElement();
		}

		private void TryReadUpdateVersions([NotNull] XmlReader xmlReader) {
			if (xmlReader.IsEmptyElement) {
				// An empty UpdateVersions counts as read, so GetVersions returns an empty list
				// without parsing again.
				versions = new List<KeyValuePair<Version, ResourceElement>>(0);
				xmlReader.Skip();
				return;
			}

			xmlReader.ReadStartElement("UpdateVersions");
			xmlReader.MoveToContent();
			var loadedVersions = new List<KeyValuePair<Version, ResourceElement>>();

			while (xmlReader.NodeType != XmlNodeType.EndElement && xmlReader.NodeType != XmlNodeType.None) {
				if (xmlReader.NodeType == XmlNodeType.Element) {
					if (NodeComparer.Equals(xmlReader.LocalName, "UpdateVersion")) {
						KeyValuePair<Version, ResourceElement>? singleVersion;
						// Empty UpdateVersion elements are skipped instead of added.
						if (TryReadSingleUpdateVersion(xmlReader, out singleVersion)) {
							loadedVersions.Add(singleVersion.Value);
						}
					}
					else {
						ProcessNotNeededNode(xmlReader, false);
					}
				}
				else {
					ProcessNotNeededNode(xmlReader, false);
				}

				xmlReader.MoveToContent();
			}

			xmlReader.ReadEndElement();
			// Assigned only after the end tag, so a failing entry leaves versions unchanged.
			versions = loadedVersions;
		}

		/// <summary>
		/// An empty element returns false even when it carries a Version attribute, because
		/// emptiness is checked first. A non-empty element without a Version attribute throws.
		/// Example: &lt;UpdateVersion
		/// Version="3.2"&gt;&lt;Description&gt;x&lt;/Description&gt;&lt;/UpdateVersion&gt; yields
		/// (3.2, "x").
		/// </summary>
		private static bool TryReadSingleUpdateVersion(
				[NotNull] XmlReader xmlReader, out KeyValuePair<Version, ResourceElement>? singleVersion) {
			if (xmlReader.IsEmptyElement) {
				xmlReader.Skip();
				singleVersion = null;
				return false;
			}

			Version version = null;
			if (xmlReader.HasAttributes) {
				while (xmlReader.MoveToNextAttribute()) {
					if (NodeComparer.Equals(xmlReader.LocalName, "Version")) {
						version = ConvertStringToVersion(xmlReader, xmlReader.Value, "UpdateVersion");
					}
				}

				xmlReader.MoveToElement();
			}

			if (version == null) {
				throw CreateXmlException(xmlReader, "<{0}> does not contain a version attribute", "UpdateVersion");
			}

			xmlReader.ReadStartElement("UpdateVersion");
			xmlReader.MoveToContent();

			ResourceElement description = null;
			while (xmlReader.NodeType != XmlNodeType.EndElement && xmlReader.NodeType != XmlNodeType.None) {
				if (xmlReader.NodeType == XmlNodeType.Element) {
					if (NodeComparer.Equals(xmlReader.LocalName, "Description")) {
						TryReadResourceElement(xmlReader, "Description", out description);
					}
					else {
						ProcessNotNeededNode(xmlReader, false);
					}
				}
				else {
					ProcessNotNeededNode(xmlReader, false);
				}

				xmlReader.MoveToContent();
			}

			xmlReader.ReadEndElement();

			// Without a usable Description child, an empty ResourceElement is paired with the
			// version, so the value is never null.
			singleVersion = new KeyValuePair<Version, ResourceElement>(version, description ?? new ResourceElement());
			return true;
		}
	}
}
