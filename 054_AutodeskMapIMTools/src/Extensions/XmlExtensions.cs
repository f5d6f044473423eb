using JetBrains.Annotations;
using System;
using System.Xml;

namespace Autodesk.Map.IM.Tools.Extensions
{
    /// <summary>
    /// XPath helpers returning a found flag instead of making callers test the node for null.
    /// </summary>
    public static class XmlExtensions
    {
        /// <summary>
        /// Selects the specified <see cref="XmlNode"/> node in an XML document.
        /// </summary>
        /// <param name="source">
        /// Current <see cref="XmlNode"/>.
        /// </param>
        /// <param name="xpath">
        /// The XPath expression.
        /// </param>
        /// <param name="node">
        /// When this method returns, contains selected <see cref="XmlNode"/> if it was found; otherwise - <see langword="null"/>.
        /// </param>
        /// <returns>
        /// <see langword="true"/> if node was found; otherwise - <see langword="false"/>.
        /// </returns>
        /// <exception cref="System.InvalidOperationException">
        /// Unknown node type found for xpath in XML document.
        /// </exception>
        [CanBeNull]
        public static bool TrySelectSingleNode([NotNull] this XmlNode source, string xpath, out XmlNode node)
        {
            if (source == null) { throw new ArgumentNullException(nameof(source)); }

            // A null or invalid xpath is passed straight to SelectSingleNode, which raises its own
            // exception.
            node = source.SelectSingleNode(xpath);
            return node != null;
        }

        /// <summary>
        /// Selects the specified <see cref="XmlNode"/> node in an XML document using a 
        /// <see cref="XmlNamespaceManager"/> with namespace information.
        /// </summary>
        /// <param name="source">
        /// Current <see cref="XmlNode"/>.
        /// </param>
        /// <param name="xpath">
        /// The XPath expression.
        /// </param>
        /// <param name="nsmgr">
        /// The <see cref="XmlNamespaceManager"/> used for namespace resolution.
        /// </param>
        /// <param name="node">
        /// When this method returns, contains selected <see cref="XmlNode"/> if it was found; otherwise - <see langword="null"/>.
        /// </param>
        /// <returns>
        /// <see langword="true"/> if node was found; otherwise - <see langword="false"/>.
        /// </returns>
        /// <exception cref="System.InvalidOperationException">
        /// Unknown node type found for xpath in XML document.
        /// </exception>
        public static bool TrySelectSingleNode([NotNull] this XmlNode source, string xpath, XmlNamespaceManager nsmgr, out XmlNode node)
        {
            if (source == null) { throw new ArgumentNullException(nameof(source)); }

            // Prefixes used in xpath must be declared in nsmgr; SelectSingleNode rejects
            // undeclared ones.
            node = source.SelectSingleNode(xpath, nsmgr);
            return node != null;
        }
    }
}
