using System;
using JetBrains.Annotations;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Xml;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Update.Xml.Properties;
using System.Globalization;

namespace Autodesk.Map.IM.Update.Xml
{
    #region Class NoVersionFoundInVersionGraphException
    /// <summary>
    /// Thrown if a specified version can not be found in a version graph.
    /// </summary>
    [Serializable]
    public sealed class NoVersionFoundInVersionGraphException : UpdateXmlException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NoVersionFoundInVersionGraphException"/> class.
        /// </summary>
        public NoVersionFoundInVersionGraphException()
            : base(Resources.ExceptionTextNoVersionFoundInVersionGraph)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NoVersionFoundInVersionGraphException"/> class.
        /// </summary>
        /// <param name="versionGraph">The version graph.</param>
        /// <exception cref="ArgumentNullException">Thrown if the parameter <paramref name="versionGraph"/> is <code>null</code>.</exception>
        public NoVersionFoundInVersionGraphException([NotNull] VersionGraph versionGraph)
            : base(GetErrorMessage(versionGraph))
        {
            // The base constructor has already run with the fallback message by this point,
            // because GetErrorMessage accepts null.
            if (versionGraph == null)
                throw new ArgumentNullException("versionGraph");
        }

        [NotNull]
        private static string GetErrorMessage([CanBeNull] VersionGraph graph)
        {
            // Without description text, the generic message is used.
            if (graph == null || !graph.Description.ContainsText)
                return Resources.ExceptionTextNoVersionFoundInVersionGraph;

            // The current culture formats the message, since the message is meant for the user.
            return string.Format(CultureInfo.CurrentCulture,
                                 Resources.ExceptionTextNoVersionFoundInVersionGraphIncludingDescription,
                                 graph.Description.Text);
        }

        #region Deserialization.

        /// <summary>
        /// Initializes a new instance of the <see cref="NoVersionFoundInVersionGraphException"/> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> object that holds the serialized object data.</param>
        /// <param name="context">The <see cref="StreamingContext"/> structure that contains the source and destination of the serialized stream associated with the object.</param>
        private NoVersionFoundInVersionGraphException(
            [NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
    #endregion
}
