using System.Collections.Generic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update
{
	/// <summary>
	/// The version steps a <see cref="DocumentStructureUpdatePlugIn"/> applies to its connection.
	/// </summary>
	public class DocumentStructureUpdateVersions : List<DocumentStructureUpdateVersionBase>
	{
		public DocumentStructureUpdateVersions([NotNull] DocumentStructureUpdatePlugIn plugIn)
		{
			PlugIn = plugIn;
		}

		/// <summary>
		/// Gets the plug-in whose steps these are.
		/// </summary>
		[NotNull]
		public DocumentStructureUpdatePlugIn PlugIn { get; }
	}
}
