using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// Indicates, that no <see cref="UpdateProject.LatestVersion"/> is found in a <see cref="UpdateProject"/>.
	/// </summary>
	[Serializable]
	public sealed class NoVersionFoundInVersionGraphException : UpdateXmlException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NoVersionFoundInVersionGraphException"/> class.
		/// </summary>
		public NoVersionFoundInVersionGraphException() :
			base(Properties.Resources.ExceptionTextNoVersionFoundInVersionGraph) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="NoVersionFoundInVersionGraphException"/> class.
		/// </summary>
		/// <param name="versionGraph">The <see cref="VersionGraph"/> that does not contain a <see cref="UpdateVersionNode"/>.</param>
		public NoVersionFoundInVersionGraphException([NotNull] VersionGraph versionGraph) :
			base(GetErrorMessage(versionGraph))
		{
			// The base constructor has already run with the generic message by the time this check
			// throws, because GetErrorMessage accepts null.
			if (versionGraph == null)
				throw new ArgumentNullException("versionGraph");
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="NoVersionFoundInVersionGraphException"/> class.
		/// </summary>
		/// <param name="info">The object that holds the serialized object data.</param>
		/// <param name="context">The contextual information about the source or destination.</param>
		/// <exception cref="ArgumentNullException">The <paramref name="info"/> parameter is null.</exception>
		/// <exception cref="SerializationException">The class name is null or <see cref="Exception.HResult"/> is zero (0).</exception>
		private NoVersionFoundInVersionGraphException(
			[NotNull] SerializationInfo info,
			StreamingContext context)
			: base(info, context)
		{ }

		[NotNull]
		private static string GetErrorMessage([CanBeNull] VersionGraph graph)
		{
			// A graph with no description text falls back to the plain message, so the formatted
			// variant is used only when there is text to insert.
			if (graph == null || !graph.Description.ContainsText)
				return Properties.Resources.ExceptionTextNoVersionFoundInVersionGraph;
			
			// Uses the current culture because the result is a user-facing message.
			return string.Format(
				CultureInfo.CurrentCulture,
				Properties.Resources.ExceptionTextNoVersionFoundInVersionGraphIncludingDescription,
				graph.Description.Text);
		}
	}
}
