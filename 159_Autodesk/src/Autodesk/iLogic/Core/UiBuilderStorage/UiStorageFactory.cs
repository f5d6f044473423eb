using Autodesk.iLogic.UiBuilder;
using Autodesk.iLogic.UiBuilderCore.Storage;

using Inventor;

namespace Autodesk.iLogic.Core.UiBuilderStorage
{
	/// <summary>
	/// Creates the storage for forms, either within a document or per project.
	/// </summary>
	public static class UiStorageFactory
	{
		/// <summary>
		/// Forms stored inside the given document.
		/// </summary>
		public static UiStorage GetDocumentStorage( Document document )
		{
			return new UiAttributeStorage( document );
		}

		/// <summary>
		/// Forms stored as files in the active project's folder.
		/// </summary>
		public static UiStorage GetPerProjectStorage( Application app )
		{
			return new UiFileStorage( app );
		}
	}
}
