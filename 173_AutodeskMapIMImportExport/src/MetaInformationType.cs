using System;


namespace Autodesk.Map.IM.ImportExport
{
	/// <summary>
    /// Flags indicating which meta information to create
	/// for the export XML content.
	/// </summary>
	[Flags]
	public enum MetaInformationType
	{
		/// <summary>
		/// Don't create meta information - or, if default is not specified: let the
		/// user decide
		/// </summary>
		None = 0,
		/// <summary>
		/// Creates / imports the default meta information: document name, version TBSYS version
		/// </summary>
		Default = 1,
		/// <summary>
		/// Creates / imports the oracle SRID and the minimum SDO tolerance
		/// </summary>
		Spatial = 2,
		/// <summary>
		/// Creates / imports the TBSYS unit system
		/// </summary>
		Units = 4,
		/// <summary>
		/// Creates / imports all installed module codes (including OEM and core)
		/// </summary>
		ModuleCodes = 8,
		/// <summary>
		/// Creates a complete information set (including default meta information and self-defined ones)
		/// </summary>
		All = Default | Spatial | ModuleCodes | Units
	}
}
