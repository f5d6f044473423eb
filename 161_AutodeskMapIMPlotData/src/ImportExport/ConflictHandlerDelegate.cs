namespace Autodesk.Map.IM.Plot.Data.ImportExport {
	using Autodesk.Map.IM.ImportExport;

	/// <summary>
	/// Delegate for the importers conflict handler;
	/// </summary>
	/// <param name="args">the argument class describing the occured conflict</param>
	/// <returns>the resolve strategy</returns>
	public delegate ConflictHandling ConflictHandlerDelegate(XmlPlotLibraryImporter.ConflictHandlerArgs args);
}
