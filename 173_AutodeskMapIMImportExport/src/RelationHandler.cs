using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Collections.Generic;
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.ImportExport.Exceptions;
using Autodesk.Map.IM.ImportExport.Properties;
using Autodesk.Map.IM.Update.Xml;

namespace Autodesk.Map.IM.ImportExport {

	/// <summary>
	/// Used for handling relations between tables from XML data.
	/// </summary>
	public class RelationHandler : AbstractHandler {
		
		/// <summary>
		/// Cached on first access; relation data exists only when TB_RELATIONS was exported.
		/// </summary>
		private bool? relationInfoAvailable = null;
		private IDictionary<long, XmlRelation> xmlRelations;
		private MultiHashMap<string, XmlRelation, List<XmlRelation>> parentTableRelationMapping;
		private MultiHashMap<string, XmlRelation, List<XmlRelation>> childTableRelationMapping;

		internal RelationHandler(ExportRootNodeHandler rootNodeHandler) : base(rootNodeHandler) {}

		/// <summary>
		/// Tries to find a relation (relation data) matching the XML-based relation data
		/// as passed in.
		/// </summary>
		/// <param name="xmlRelationNode">The table attribute used for storing the
		/// table's relation data.</param>
		/// <returns>Null if no matching relation could be found.</returns>
		/// <see cref="RelationSupport.CheckCompatibility"/>
		/// <see cref="XmlRelation.GetMatchingRelation"/>
		public Relation GetMatchingRelation(CellNode xmlRelationNode) {
			if (xmlRelationNode == null) {
				throw new ArgumentNullException("xmlRelationNode");
			}

			if (!this.InformationAvailable) {
				return null;
			}

			ExportRootNodeHandler root = this.RootHandler;

			TableHandler th = root.TableHandler;
			long newRelationId;
			// Cells that hold no key value cannot refer to a relation, so they yield null rather
			// than an error.
			if (!th.IsKeyValueCell(xmlRelationNode, out newRelationId)) {
				return null;
			}

			// Lazy, one-time parse of TB_RELATIONS; later calls reuse the maps built here.
			this.ReadXmlRelations(false);
			XmlRelation xmlRelation;
			if (!this.xmlRelations.TryGetValue(newRelationId, out xmlRelation)) {
				return null;
			}

			return xmlRelation.GetMatchingRelation();
		}

		/// <summary>
		/// Returns the set of parent relations for the specified child table name
		/// which can be found in the XML data and for which there is a matching
		/// relation in the underlying document.
		/// </summary>
		/// <param name="xmlChildTableName">The name of the child table to retrieve
		/// the set of matching parent relations for.</param>
		/// <returns>The enumerable of matching parent relations, may be empty.</returns>
		/// <seealso cref="GetParentRelations(string, string)"/>
		public IEnumerable<XmlRelation> GetParentRelations(string xmlChildTableName) {
			return this.GetParentRelations(xmlChildTableName, null);
		}

		/// <summary>
		/// Returns the set of parent relations for the specified child table name
		/// (and the optional specified child column name) which can be found in the
		/// XML data and for which there is a matching relation in the underlying document.
		/// </summary>
		/// <param name="xmlChildTableName">The name of the child table to retrieve
		/// the set of matching parent relations for.</param>
		/// <param name="childColumnName">If defined all parent relations are restricted
		/// to the one relation targeting the child column name in addition to it's
		/// parent's table name.</param>
		/// <returns>The enumerable of matching parent relations, may be empty.</returns>
		public IEnumerable<XmlRelation> GetParentRelations(string xmlChildTableName,
				string childColumnName) {
			if (xmlChildTableName == null) {
				throw new ArgumentNullException("xmlChildTableName");
			}
			if (xmlChildTableName.Length == 0) {
				throw new ArgumentException("Parameter must not be an empty string",
						"xmlChildTableName");
			}

			// Iterator method: argument checks run on the first MoveNext, not at the call, and
			// without relation data the sequence is empty.
			if (this.InformationAvailable) {
				this.ReadXmlRelations(false);
				ICollection<XmlRelation> matchingRelations;
				if (this.childTableRelationMapping.TryGetValue(xmlChildTableName,
						out matchingRelations)) {
					// A null or empty column name disables the column filter, so all relations of
					// the child table are returned.
					bool checkChildColumn = !string.IsNullOrEmpty(childColumnName);
					foreach (XmlRelation mr in matchingRelations) {
						if (checkChildColumn) {
							if (!StringComparer.InvariantCultureIgnoreCase.Equals(
									mr.ChildColumnName, childColumnName)) {
								continue;
							}
						}

						yield return mr;
					}
				}
			}
		}

		/// <summary>
		/// Returns the set of child relations for the specified parent table name
		/// (and the optional specified parent column name) which can be found in the
		/// XML data and for which there is a matching relation in the underlying document.
		/// </summary>
		/// <param name="xmlParentTableName">The name of the parent table to retrieve
		/// the set of matching child relations for.</param>
		/// <param name="parentColumnName">If defined all child relations are restricted
		/// to the one relation targeting the parent column name in addition to its
		/// child's table name.</param>
		/// <returns>The enumerable of matching child relations, may be empty.</returns>
		public IEnumerable<XmlRelation> GetChildRelations(string xmlParentTableName,
				string parentColumnName) {
			if (xmlParentTableName == null) {
				throw new ArgumentNullException("xmlParentTableName");
			}
			if (xmlParentTableName.Length == 0) {
				throw new ArgumentException("Parameter must not be an empty string",
						"xmlParentTableName");
			}

			// Deferred like GetParentRelations; an unknown parent table yields an empty sequence
			// rather than null.
			if (this.InformationAvailable) {
				this.ReadXmlRelations(false);
				ICollection<XmlRelation> matchingRelations;
				if (this.parentTableRelationMapping.TryGetValue(xmlParentTableName,
						out matchingRelations)) {
					// Column names are compared case-insensitively, matching the table-name keys
					// of the maps.
					bool checkParentColumn = !string.IsNullOrEmpty(parentColumnName);
					foreach (XmlRelation mr in matchingRelations) {
						if (checkParentColumn) {
							if (!StringComparer.InvariantCultureIgnoreCase.Equals(
									mr.ParentColumnName, parentColumnName)) {
								continue;
							}
						}
						
						yield return mr;
					}
				}
			}
		}
		
		public override bool InformationAvailable {
			get {
				if (!this.relationInfoAvailable.HasValue) {
					TableHandler th = this.RootHandler.TableHandler;
					this.relationInfoAvailable = th.ContainsTable("TB_RELATIONS");
				}

				return this.relationInfoAvailable.Value;
			}
		}

		private void ReadXmlRelations(bool forceReread) {
			// All three maps are replaced together, so the ID map and both direction maps always
			// describe the same parse.
			if (forceReread || (this.xmlRelations == null)) {
				var relationMap = new Dictionary<long, XmlRelation>();
				// Table-name keys are case-insensitive, so lookups need not match the XML casing.
				var pDirMap = new MultiHashMap<string, XmlRelation, List<XmlRelation>>(
						StringComparer.InvariantCultureIgnoreCase,
						ContainerManipulators.ListManipulator<XmlRelation>.Instance);
				var cDirMap = new MultiHashMap<string, XmlRelation, List<XmlRelation>>(
						StringComparer.InvariantCultureIgnoreCase,
						ContainerManipulators.ListManipulator<XmlRelation>.Instance);

				if (this.InformationAvailable) {
					TableHandler th = this.RootHandler.TableHandler;
					foreach (RowNode row in th.GetRows("TB_RELATIONS")) {
						XmlRelation xmlRelation = new XmlRelation(row, th);
						// Relation XML keys must be unique; a duplicate aborts parsing before any
						// map is stored.
						if (relationMap.ContainsKey(xmlRelation.XmlKey)) {
							throw new DuplicateRowException("TB_RELATIONS");
						}

						relationMap.Add(xmlRelation.XmlKey, xmlRelation);

						string parentTable = xmlRelation.ParentTableName;
						string childTable = xmlRelation.ChildTableName;

						// Lenient on duplicate column names as some applications
						// do create multiple entries in TB_RELATIONS with the same
						// table no matter whether it's the child's or parent's
						// name (whereas the column ID will differ).
						// This is why it doesn't make any sense to address this
						// table with the same table in a role (which is done at the
						// by the user) anyway...
						pDirMap.AddValue(parentTable, xmlRelation);
						cDirMap.AddValue(childTable, xmlRelation);
					}
				}

				// Assigned only after the loop completes, so a failed parse leaves earlier maps
				// (or null) in place and the next call retries.
				this.xmlRelations = relationMap;
				this.parentTableRelationMapping = pDirMap;
				this.childTableRelationMapping = cDirMap;
			}
		}
	}
}
