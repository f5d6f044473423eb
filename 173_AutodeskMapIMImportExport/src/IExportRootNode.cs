using System.Collections.Generic;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.Data.UnitSupport;

namespace Autodesk.Map.IM.ImportExport
{
    /// <summary>
    /// A root export node in the XML context
    /// </summary>
    /// <remarks>This interface defines read/write properties by intention
    /// so that the client needs to guarantee that all required
    /// information (such as document version, tbsys version) is passed
    /// to the import class.</remarks>
    public interface IExportRootNode
	{
		/// <summary>
		/// The XML Structure node
		/// </summary>
		IEnumerable<StructureNode> Structure { get; set; }

		/// <summary>
		/// The source document name
		/// </summary>
		string DocumentName { get; set; }

		/// <summary>
		/// The source document version
		/// </summary>
		string DocumentVersion { get; set; }

		/// <summary>
		/// The source document's TBSYS version
		/// </summary>
		string TbsysVersion { get; set; }

		/// <summary>
		/// The source document's library version
		/// </summary>
		string LibraryVersion { get; set; }

		/// <summary>
		/// The source document's SRID (Oracle-based SRS)
		/// </summary>
		long? OracleSrid { get; set; }

		/// <summary>
		/// The source document's Sdo Tolerance
		/// </summary>
		double? SDOTolerance { get; set; }

		/// <summary>
		/// The source document's module code version collection
		/// The dictionary key reflects the pure module code, i.e. no additional variables,
		/// parameters, whatever
		/// </summary>
		IDictionary<string, string> ModuleCodes { get; set; }

		/// <summary>
		/// The source document's unit system
		/// </summary>
		IDictionary<MeasuringUnitType, MeasuringUnit> Units { get; set; }
	}
}
