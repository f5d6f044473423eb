using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.ImportExport {
	/// <summary>
	/// Base class for all exports being used for performing several exports of 
	/// XML-based data in one export run.
	/// </summary>
	/// <seealso cref="XmlRoleExport"/>
	/// <seealso cref="XmlAbstractExport{T}"/>
	/// <seealso cref="XmlRelation"/>
	/// <seealso cref="XmlTableAttributeExport"/>
	/// <seealso cref="XmlAttributeExport"/>
	public abstract class XmlAbstractMultiExport<T, U> : IEnumerable<T> 
			where T : XmlAbstractExport<U> where U : StructureNode {
		private TBConnection tbConnection;
		private List<T> toExport = new List<T>();
		
		/// <summary>
		/// Performs the XML data export for all exports being set up in 
		/// an implementation of this class.
		/// </summary>
		/// <returns>The enumerable structure nodes requested via this objects.</returns>
		public IEnumerable<U> Export() {
			// Deferred: each export runs only when the result is enumerated, and again on every
			// enumeration.
			foreach (T export in this.toExport) {
				yield return export.Export();
			}
			yield break;
		}

		protected XmlAbstractMultiExport(TBConnection tbConnection) {
			if (tbConnection == null) {
				throw new ArgumentNullException("tbConnection");
			}
			this.tbConnection = tbConnection;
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

		protected void AddExport(T export) {
			// The flag is copied when the export is added, so changing StripOnExport later does
			// not affect exports already added.
			export.StripOnExport = this.StripOnExport;
			this.toExport.Add(export);
		}	

		IEnumerator<T> IEnumerable<T>.GetEnumerator() {
			return this.toExport.GetEnumerator();
		}
		
		IEnumerator IEnumerable.GetEnumerator() {
			return ((IEnumerable<T>) this).GetEnumerator();
		}
	}
}
