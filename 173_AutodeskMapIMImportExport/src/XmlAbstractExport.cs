using System;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.ImportExport {
	/// <summary>
	/// Base class for all exports which are used in order to perform exports of 
	/// XML-based data during an export.
	/// </summary>
	/// <typeparam name="T">The XML structure node type created when performing
	/// an export on one instance of an exporter of this type.</typeparam>
	/// <seealso cref="XmlRoleExport"/>
	/// <seealso cref="XmlAbstractMultiExport"/>
	/// <seealso cref="XmlRelation"/>
	/// <seealso cref="XmlTableAttributeExport"/>
	/// <seealso cref="XmlAttributeExport"/>
	public abstract class XmlAbstractExport<T> : IEquatable<XmlAbstractExport<T>>, ICloneable
			where T : StructureNode {
		private TBConnection tbConnection;

		/// <summary>
		/// Performs the export of structured data for the API-native structures
		/// being a derived types of this base class.
		/// </summary>
		/// <returns>The structure nodes requested by performing the export.</returns>
		/// <remarks>
		/// The set of returned nodes should only contain publicly exportable nodes the Topobase
		/// APIs support.
		/// </remarks>
		public abstract T Export();
		
		/// <summary>
		/// Compares this export against another. 
		/// </summary>
		/// <param name="other">The object to compare this object to.</param>
		/// <returns>True if the instances are considered being equivalent.</returns>
		public abstract bool Equals(XmlAbstractExport<T> other);

		protected XmlAbstractExport(TBConnection tbConnection) {
			if (tbConnection == null) {
				throw new ArgumentNullException("tbConnection");
			}
			this.tbConnection = tbConnection;
			// Stripping is off by default, so exported values stay tied to their source document
			// until a caller enables it.
			this.StripOnExport = false;
		}
		
		/// <summary>
		/// Gets the connection object held for this export.
		/// </summary>
		public TBConnection TBConnection {
			get { return this.tbConnection; }
		}

		/// <summary>
		/// True to strip attributes which may have values only valid in their context in a given
		/// document and which may be generated later again in another (importing) document.
		/// </summary>
		/// <remarks>
		/// Values being stripped are extended toggles and coordinates for texts as well as cell
		/// values. 
		/// </remarks>
		public bool StripOnExport {
			get;
			set;
		}

		public virtual object Clone() {
			// Shallow copy: the clone shares the same TBConnection instance.
			return this.MemberwiseClone();
		}
	}
}
