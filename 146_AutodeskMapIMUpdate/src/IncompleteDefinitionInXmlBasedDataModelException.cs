using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using Autodesk.Map.IM.Update.Properties;
using Autodesk.Map.IM.Update.Xml;

namespace Autodesk.Map.IM.Update {
	/// <summary>
	/// Exception thrown when the information defined in the XML-based data model on a specific node is insufficient to continue a FDO operation.
	/// </summary>
	[Serializable]
	public sealed class IncompleteDefinitionInXmlBasedDataModelException : StructureUpdateException {
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="node">The node that doesn't contain definitions for a required Information.</param>
		/// <param name="missingInformation">The missing information in terms of the data model structure (i.e. tables, columns, indexes, primary keys, etc.).</param>
		/// <exception cref="ArgumentNullException">Thrown when the node or the missing information are empty.</exception>
		/// <add key="public">internal</add>
		/// <exclude accessor="all"/>
		[BlameCallerForException(typeof(ArgumentNullException))]
		public IncompleteDefinitionInXmlBasedDataModelException([NotNull] XmlUpdateNode node, [NotNull] string missingInformation)
			: this(GetMessage(node, null, null, missingInformation))
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="node">The node that doesn't contain definitions for a required Information.</param>
		/// <param name="attributeName">The name of the attribute identifying the node. This may for example be the name for a table, but it may also be a primary key.</param>
		/// <param name="attributeValue">The value of <paramref name="attributeName"/> for the missing element. This can both be empty and null.</param>
		/// <param name="missingInformation">The missing information in terms of the data model structure (i.e. tables, columns, indexes, primary keys, etc.).</param>
		/// <exception cref="ArgumentNullException">Thrown when the node or the missing information are empty.</exception>
		/// <add key="public">internal</add>
		/// <exclude accessor="all"/>
		[BlameCallerForException(typeof(ArgumentNullException))]
		public IncompleteDefinitionInXmlBasedDataModelException([NotNull] XmlUpdateNode node, [CanBeNull]string attributeName, [CanBeNull] string attributeValue, [NotNull]string missingInformation)
			: this(GetMessage(node, attributeName, attributeValue, missingInformation))
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="message">The message, which should be thrown.</param>
		/// <add key="public">internal</add>
		/// <exclude accessor="all"/>
		public IncompleteDefinitionInXmlBasedDataModelException([NotNull] String message)
			: base(message)
		{
		}

		/// <summary>
		/// Restores only the base state. Node name, attribute and missing information exist only
		/// inside the message built by GetMessage.
		/// </summary>
		private IncompleteDefinitionInXmlBasedDataModelException([NotNull] SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// Builds the message for both node-based constructors. It runs before the base
		/// constructor, so argument checks here throw ArgumentNullException before any exception
		/// object exists.
		/// </summary>
		[NotNull]
		private static string GetMessage([NotNull] XmlUpdateNode node, [CanBeNull] string attributeName, [CanBeNull] string attributeValue, [NotNull]string missingInformation)
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}

			// An empty string is rejected too, not only null, because the message would otherwise
			// name nothing as missing.
			if (String.IsNullOrEmpty(missingInformation))
			{
				throw new ArgumentNullException("missingInformation");
			}

			// The runtime type name identifies the node, so a subclass of XmlUpdateNode reports
			// its own class name.
			string nodeName = node.GetType().Name;

			// The identifier is used only when both attribute name and value are non-empty; a name
			// without a value falls back to the shorter message.
			if (String.IsNullOrEmpty(attributeName)
				|| String.IsNullOrEmpty(attributeValue))
			{
				return string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextXmlNodeDoesntDefineRequiredInformation, nodeName, missingInformation);
			}
			return string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextXmlNodeDoesntDefineRequiredInformationWithIdentifiedBy, nodeName, attributeName, attributeValue, missingInformation);
		}
	}
}
