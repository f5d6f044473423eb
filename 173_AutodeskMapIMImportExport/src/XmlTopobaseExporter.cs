using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update.Xml;

namespace Autodesk.Map.IM.ImportExport
{
	/// <summary>
	/// Represents an XML export that's based off a cadastral database.
	/// Dependent tables that are being referenced or are required to be present
	/// for whatever reason are gathered automatically and are being exported,
	/// too.
	/// </summary>
	public class XmlTopobaseExporter : XmlTopobaseWriter<TopobaseExport>
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of XmlTopobaseExporter.
		/// </summary>
		/// <param name="tbConnection">
		/// An open TBConnection instance. The connection is being kept open because
		/// the database structure is being queried to check for dependent data when
		/// export methods are being called later on.
		/// Thus, the passed-in instance must stay open during the lifetime of this
		/// XmlTopobaseExporter instance.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// ArgumentNullException is thrown when the 'tbConnection' parameter is null.
		/// </exception>
		public XmlTopobaseExporter(TBConnection tbConnection)
			: base(tbConnection)
		{
		}

		#endregion
	}
}
