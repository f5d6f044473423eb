using System;
using System.Collections.Generic;
using System.Globalization;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.Collections.Generic;
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using Autodesk.Map.IM.ImportExport.Exceptions;
using Autodesk.Map.IM.ImportExport.Properties;

namespace Autodesk.Map.IM.ImportExport {
	/// <summary>
	/// Used for handling reference rows from XML data.
	/// </summary>
	public class ReferenceRowHandler : AbstractHandler {
		
		/// <summary>
		/// Computed once on first access and cached, so later changes to the table set are not seen
		/// by this handler.
		/// </summary>
		private bool? refRecordInfoAvailable = null;
		/// <summary>
		/// Per upper-cased table name, every parsed XML reference row keyed by its name; filled
		/// together with the public-only map so both always hold the same tables.
		/// </summary>
		private HashMap<string,
				MultiHashMap<string,
						XmlReferenceRow, List<XmlReferenceRow>>> allReferenceRows =
				new HashMap<string, MultiHashMap<string,
						XmlReferenceRow, List<XmlReferenceRow>>>();
		/// <summary>
		/// Same table keys as the full map, but holding only rows whose IS_PUBLIC flag is set.
		/// </summary>
		private HashMap<string,
				MultiHashMap<string,
						XmlReferenceRow, List<XmlReferenceRow>>> publicReferenceRows =
				new HashMap<string, MultiHashMap<string,
						XmlReferenceRow, List<XmlReferenceRow>>>();
		/// <summary>
		/// Keeps track of already imported reference rows via their XML-unique key.
		/// </summary>
		/// <remarks>
		/// The multi-map must be able to hold multiple entries for identical keys
		/// as it is possible to import the same reference row to multiple
		/// tables, hence different tables, and therefore multiple times.
		/// </remarks>
		private MultiHashMap<long, Autodesk.Map.IM.Data.Reference.ReferenceRow,
				List<Autodesk.Map.IM.Data.Reference.ReferenceRow>>
				importedReferenceRows =
				new MultiHashMap<long,
						Autodesk.Map.IM.Data.Reference.ReferenceRow,
						List<Autodesk.Map.IM.Data.Reference.ReferenceRow>>(
						ContainerManipulators.CollectingListManipulator<
						Autodesk.Map.IM.Data.Reference.ReferenceRow>.Instance);

		internal ReferenceRowHandler(ExportRootNodeHandler rootNodeHandler)
				: base(rootNodeHandler) {}

		/// <summary>
		/// Reference rows can only be read when both TB_REF and TB_REF_FLD were exported; without
		/// either, every lookup yields nothing or fails.
		/// </summary>
		public override bool InformationAvailable {
			get {
				if (!this.refRecordInfoAvailable.HasValue) {
					TableHandler th = this.RootHandler.TableHandler;
					bool refTableAvailable = th.ContainsTable("TB_REF");
					bool refFldTableAvailable = th.ContainsTable("TB_REF_FLD");

					this.refRecordInfoAvailable = refTableAvailable &&
							refFldTableAvailable;
				}

				return this.refRecordInfoAvailable.Value;
			}
		}

		/// <summary>
		/// Returns the reference row matching that XML ID.
		/// </summary>
		/// <param name="xmlId">The XML ID of the reference row to find.</param>
		/// <remarks>
		/// This is an internal IDs and meant to match reference rows
		/// without names, yet.
		/// </remarks>
		public XmlReferenceRow GetReferenceRow(long xmlId) {
			// Without reference record tables there is nothing to match, so null is returned
			// rather than an exception.
			if (!this.InformationAvailable) {
				return null;
			}

			bool foundMatch = false;

			TableHandler th = this.RootHandler.TableHandler;
			foreach (RowNode rn in th.GetRows("TB_REF", "ID", xmlId)) {
				// The TB_REF ID must be unique; a second row with the same ID aborts the lookup.
				if (foundMatch) {
					throw new DuplicateRowException("TB_REF");
				}
				foundMatch = true;

				CellNode tableNameCell = th.GetRequiredRowAttribute(rn, "TABLE_NAME", true);
				try {
					string tableName = Convert.ToString(tableNameCell.Value);

					// Parses and caches all rows of the owning table, non-public ones included, so
					// the search can find any row by its key.
					var rts = this.GetReferenceRows(tableName, true);
					foreach (var rt in rts.Values) {
						foreach (var rrcp in rt) {
							if (rrcp.XmlKey == xmlId) {
								return rrcp;
							}
						}
					}
				} catch (InvalidCastException) {
					// A TABLE_NAME value that cannot be converted to a string is reported as an
					// invalid attribute rather than a cast failure.
					throw new InvalidAttributeValueException("TB_REF", "TABLE_NAME");
				}
			}
			// Reached when no TB_REF row has that ID, or the table's parsed rows hold no matching
			// key.
			return null;
		}
		
		/// <summary>
		/// Tests whether a reference row matching the reference with the specified XML key
		/// already has been imported.
		/// </summary>
		/// <param name="xmlReferenceId">The XML ID for the reference row to test for.</param>
		/// <param name="importedReferenceRow">The imported reference row if the specified XML reference
		/// row has been imported yet.</param>
		/// <returns>True if an imported reference row could be found.</returns>
		/// <remarks>
		/// The XML ID passed is actually the internal ID of the reference row.
		/// </remarks>
		public bool IsReferenceRowImported(long xmlReferenceId,
				out ICollection<Autodesk.Map.IM.Data.Reference.ReferenceRow>
				importedReferenceRow) {
			return this.importedReferenceRows.TryGetValue(xmlReferenceId, out importedReferenceRow);
		}

		/// <summary>
		/// Gets the set of already imported reference rows, collected by XML key.
		/// </summary>
		/// <param name="xmlReferenceId">The XML key of the reference row to fetch
		/// reference rows for.</param>
		/// <returns>The collection of already imported reference rows matching
		/// the specified XML key (which is the internal ID) - or null if there
		/// has not been a match yet.</returns>
		public ICollection<Autodesk.Map.IM.Data.Reference.ReferenceRow>
				GetImportedReferenceRows(long xmlReferenceId) {
			ICollection<Autodesk.Map.IM.Data.Reference.ReferenceRow> rrs;
			// Only rows created by this handler's import are tracked; rows that existed in the
			// document beforehand are never found here.
			if (this.IsReferenceRowImported(xmlReferenceId, out rrs)) {
				return rrs;
			}

			return null;
		}

		/// <summary>
		/// Determines (and parses) all reference rows for the specified table name and
		/// returns them in a map structure.
		/// </summary>
		/// <param name="tableName">The table name to return the set of reference rows for.</param>
		/// <param name="includeNonPublic">True if non-public reference rows should be included, too.</param>
		public MultiHashMap<string, XmlReferenceRow, List<XmlReferenceRow>>
				GetReferenceRows(string tableName, bool includeNonPublic) {
			if (tableName == null) {
				throw new ArgumentNullException("tableName");
			}
			if (tableName.Length == 0) {
				throw new ArgumentException("tableName");
			}

			// XML data without (correct) record definition support =>
			// return just an empty map.
			if (!this.InformationAvailable) {
				// Fake to a table name which shouldn't exist anyway.
				return GetRefRecordsCollection(null, includeNonPublic, true);
			}

			// Upper-casing makes cache keys and the TB_REF lookup case-insensitive, e.g. "tb_x"
			// and "TB_X" share one entry.
			tableName = tableName.ToUpperInvariant();

			MultiHashMap<string, XmlReferenceRow, List<XmlReferenceRow>> existingMap =
					GetRefRecordsCollection(tableName, includeNonPublic, false);
			// Both maps are filled in one pass, so a hit in either means the table was already
			// parsed.
			if (existingMap != null) {
				return existingMap;
			}

			var manipulator = ContainerManipulators.ListManipulator<XmlReferenceRow>.Instance;
			var result = new MultiHashMap<string,
					XmlReferenceRow, List<XmlReferenceRow>>(manipulator);
			var publicOnlyResult = new MultiHashMap<string,
					XmlReferenceRow, List<XmlReferenceRow>>(manipulator);

			TableHandler th = this.RootHandler.TableHandler;
			Autodesk.Map.IM.Collections.Generic.HashSet<long> xmlKeys =
					new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
			foreach (RowNode rn in th.GetRows("TB_REF", "TABLE_NAME", tableName)) {
				// IS_PUBLIC is only validated here; the parsed value is read again through
				// XmlReferenceRow.IsPublic.
				CellNode isPublicCell = th.GetRequiredRowAttribute(rn, "IS_PUBLIC", true);
				try {
					// Perform the parse...
					Convert.ToBoolean(isPublicCell.Value);
				} catch (InvalidCastException) {
					throw new InvalidAttributeValueException("TB_REF", "IS_PUBLIC");
				}

				XmlReferenceRow xmlRefRow = new XmlReferenceRow(tableName, rn, this);
				// Two TB_REF rows for one table with the same XML key abort the whole parse, and
				// nothing is cached for that table.
				if (!xmlKeys.Put(xmlRefRow.XmlKey)) {
					throw new DuplicateRowException("TB_REF");
				}

				// Names may repeat, so each name maps to a list of rows.
				result.AddValue(xmlRefRow.Name, xmlRefRow);

				if (xmlRefRow.IsPublic) {
					publicOnlyResult.AddValue(xmlRefRow.Name, xmlRefRow);
				}
			}

			// Add rather than an overwrite; the earlier cache check guarantees the key is not yet
			// present.
			this.allReferenceRows.Add(tableName, result);
			this.publicReferenceRows.Add(tableName, publicOnlyResult);

			if (!includeNonPublic) {
				return publicOnlyResult;
			}
			return result;
		}

		/// <summary>
		/// Imports a reference row specified via its table name and its name into the
		/// document handled by this handler.
		/// </summary>
		/// <param name="tableName">The name of the table matching the reference
		/// row to import.</param>
		/// <param name="refName">The name of the reference row to import.</param>
		/// <param name="newRefName">The name to save the reference row with. If
		/// null is being passed the XML reference row name is used, or, if that
		/// name is already taken, a new free reference row name is derived from it.
		/// An empty string is not allowed.</param>
		/// <returns>The imported reference row.</returns>
		/// <remarks>
		/// XML ID here means <code>&lt;TB_REF&gt;</code> reference rows and NOT table
		/// rows which technically have their own IDs too but one which should
		/// not be used here (the <code>&lt;TB_REF&gt;</code> ID is more robust
		/// to version changes as no values such as tables IDs depend on it).
		/// </remarks>
		public Autodesk.Map.IM.Data.Reference.ReferenceRow ImportReferenceRow(
				string tableName, string refName, string newRefName) {
			return this.ImportReferenceRow(tableName, refName, newRefName, true);
		}
		
		public Autodesk.Map.IM.Data.Reference.ReferenceRow ImportReferenceRow(
				string tableName, string refName, string newRefName,
				bool lenientOnMissingAttributes) {
			// Null asks for automatic renaming, while an empty string is reserved internally to
			// mean "no renaming", so callers may not pass it.
			if ((newRefName != null) && (newRefName.Length == 0)) {
				throw new ArgumentException(
						"Parameter must either be null or a non-empty string",
						"newRefName");
			}

			XmlReferenceRow xmlReferenceRow = this.VerifyImportPrerequisites(
					tableName, refName);

			return this.ImportReferenceRow(xmlReferenceRow, newRefName,
					lenientOnMissingAttributes);
		}
		
		public Autodesk.Map.IM.Data.Reference.ReferenceRow ImportReferenceRow(
				string tableName, string refName) {
			return this.ImportReferenceRow(tableName, refName, true);
		}

		public Autodesk.Map.IM.Data.Reference.ReferenceRow ImportReferenceRow(
				string tableName, string refName, bool lenientOnMissingAttributes) {


			XmlReferenceRow xmlReferenceRow = this.VerifyImportPrerequisites(
					tableName, refName);

			// Passing an empty string forbids renaming, so an existing row of the same name makes
			// this overload throw.
			return this.ImportReferenceRow(xmlReferenceRow, string.Empty,
					lenientOnMissingAttributes);
		}

		/// <summary>
		/// This <strong>very</strong> dangerous method can be used for updating existing, writeable
		/// reference rows, coming from an imported XML structure, with new values, but shouldn't be
		/// used with any none-system reference rows.
		/// </summary>
		/// <param name="tableName">The name of the table holding the reference row to update.</param>
		/// <param name="refName">The name of the reference row to be updated.</param>
		/// <returns>The updated reference row.</returns>
		public Autodesk.Map.IM.Data.Reference.ReferenceRow UpdateReferenceRow(string tableName,
				string refName) {
			XmlReferenceRow xmlReferenceRow = this.VerifyImportPrerequisites(
					tableName, refName);

			TBConnection tbConn = this.RootHandler.TBConnection;
			// Targets the existing document row by the caller's name; only the field values come
			// from the XML row.
			DBTable dbTable = new DBTable(tbConn, tableName);

			Autodesk.Map.IM.Data.Reference.ReferenceRow alreadyExistingReferenceRow =
					tbConn.ReferenceRows.GetReferenceRow(dbTable, refName);
			if (alreadyExistingReferenceRow == null) {
				// Not existing anymore...
				throw new ReferenceRowNotFoundException(tableName, refName);
			}

			if (!alreadyExistingReferenceRow.WriteAccess) {
				throw new ReferenceRowNotWriteableException(tableName, refName);
			}

			ReferenceAttributes refAttributes =
					alreadyExistingReferenceRow.ReferenceAttributes;

			foreach (var fieldEntry in xmlReferenceRow.Fields) {
				// Unlike import, a field missing from the existing row is always an error here,
				// with no lenient mode.
				Autodesk.Map.IM.Data.Attribute dbAttribute = refAttributes[fieldEntry.Key];
				if (dbAttribute == null) {
					throw new ReferenceRowAttributeMissingException(refName, tableName, fieldEntry.Key);
				}

				dbAttribute.Value = fieldEntry.Value;
			}

			// All values are assigned before the single Update call, so a missing attribute throws
			// before anything is written.
			alreadyExistingReferenceRow.Update();

			return alreadyExistingReferenceRow;
		}

		private XmlReferenceRow VerifyImportPrerequisites(string tableName,
				string refName) {
			if (tableName == null) {
				throw new ArgumentNullException("tableName");
			}
			if (tableName.Length == 0) {
				throw new ArgumentException("Parameter must not be an empty string", "tableName");
			}

			if (refName == null) {
				throw new ArgumentNullException("refName");
			}
			if (refName.Length == 0) {
				throw new ArgumentException("Parameter must not be an empty string", "refName");
			}

			if (!this.InformationAvailable) {
				throw new InvalidOperationException(
						"This method must not be called if no reference row information is available in the XML content");
			}

			var referenceRows = this.GetReferenceRows(tableName, true);
			// Access the reference rows coming with our XML export...
			if (referenceRows.Count == 0) {
				throw new ArgumentException(string.Format(
						"No reference row information is available for the table '{0}'",
						tableName), "tableName");
			}
			ICollection<XmlReferenceRow> xmlReferenceRows;
			if (!referenceRows.TryGetValue(refName, out xmlReferenceRows)
					|| (xmlReferenceRows == null) || (xmlReferenceRows.Count == 0)) {
				throw new ArgumentException(string.Format(
						"No reference row with the name '{0}' has been found in the XML import content",
						refName), "refName");
			}

			TBConnection tbConn = this.RootHandler.TBConnection;
			DBTable dbTable = new DBTable(tbConn, tableName);
			// All tables need to have been imported successfully (or at least be
			// properly aware of it being really missing together with the table).
			if (!dbTable.Exists()) {
				throw new ArgumentException(string.Format(
						"A table with the name '{0}' couldn't be found in the document '{1}'",
						tableName, tbConn.DocumentName), "tableName");
			}

			XmlReferenceRow result = null;
			// Take the first one...
			foreach (XmlReferenceRow xrr in xmlReferenceRows) {
				result = xrr;
				break;
			}
			return result;
		}

		private Autodesk.Map.IM.Data.Reference.ReferenceRow
				ImportReferenceRow(XmlReferenceRow xmlReferenceRow, string newRefName,
				bool lenientOnMissingAttributes) {
			// Find the table this reference row belongs to...
			TBConnection tbConn = this.RootHandler.TBConnection;
			DBTable dbTable = new DBTable(tbConn, xmlReferenceRow.TableName);

			Autodesk.Map.IM.Data.Reference.ReferenceRows refRows = tbConn.ReferenceRows;

			// Check whether the row with that name exists already...
			if (refRows.ExistsReferenceRow(dbTable, xmlReferenceRow.Name)) {
				// Name clash: a non-empty new name must itself be free, null derives a free name,
				// and an empty string forbids renaming.
				if (!string.IsNullOrEmpty(newRefName)) {
					if (refRows.ExistsReferenceRow(dbTable, newRefName)) {
						throw new ReferenceRowExistsException(xmlReferenceRow.TableName,
								newRefName);
					}
				} else if (newRefName == null) {
					// Try to find another name not yet used...
					int index = 2;
					do {
						newRefName = string.Format(CultureInfo.InvariantCulture,
								"{0}_{1}", xmlReferenceRow.Name, index++);
					} while (refRows.ExistsReferenceRow(dbTable, newRefName));
				} else {
					// An empty name means no renaming is allowed.
					throw new ReferenceRowExistsException(
							xmlReferenceRow.TableName, xmlReferenceRow.Name);
				}
			} else {
				// No clash, so any requested new name is ignored and the XML name is kept.
				newRefName = xmlReferenceRow.Name;
			}

			Autodesk.Map.IM.Data.Reference.ReferenceRow result =
					new Autodesk.Map.IM.Data.Reference.ReferenceRow(dbTable);
			result.Name = newRefName;

			result.IsPublic = xmlReferenceRow.IsPublic;
			result.SetLastValue = xmlReferenceRow.SetLastValue;

			// Now set the attributes (ReferenceAttributes.Add will throw an exception if
			// the attribute isn't defined in the target document)...
			ReferenceAttributes refAttributes = result.ReferenceAttributes;
			foreach (var fieldEntry in xmlReferenceRow.Fields) {
				// The attribute is looked up in the target table's definition, so fields absent
				// from the document are skipped or rejected according to the lenient flag.
				Autodesk.Map.IM.Data.Attribute dbAttribute =
						dbTable.Attributes[fieldEntry.Key];
				if (dbAttribute == null) {
					if (!lenientOnMissingAttributes) {
						throw new ReferenceRowAttributeMissingException(
								xmlReferenceRow.Name, dbTable.Name, fieldEntry.Key);
					}

					// Else: Ignore missing attributes.
					continue;
				}

				// This call would throw an exception if the attribute
				// hadn't been defined.
				refAttributes.Add(dbAttribute);

				// Fill with the new value...
				Autodesk.Map.IM.Data.Attribute refAttribute =
						refAttributes[dbAttribute];
				refAttribute.Value = fieldEntry.Value;
			}

			// The row is created only after all attributes are set; an exception before this
			// leaves the document unchanged.
			result.Create();

			// Recorded only after a successful Create; repeated imports of one XML row add further
			// entries under the same key.
			this.importedReferenceRows.AddValue(xmlReferenceRow.XmlKey, result);

			return result;
		}

		private MultiHashMap<string, XmlReferenceRow, List<XmlReferenceRow>>
				GetRefRecordsCollection(string tableName,
				bool nonPublicInclusive, bool createEntryIfNoExisting) {
			// Chooses the cache matching the visibility requested; both caches share the same
			// table keys.
			var lookupMap = nonPublicInclusive ? this.allReferenceRows :
					this.publicReferenceRows;

			MultiHashMap<string, XmlReferenceRow, List<XmlReferenceRow>> existingMap;
			if (lookupMap.TryGetValue(tableName, out existingMap)) {
				return existingMap;
			}

			// Callers that parse themselves pass false to learn about a cache miss; only the
			// no-information fallback creates an empty entry.
			if (!createEntryIfNoExisting) {
				return null;
			}
			var manipulator = ContainerManipulators.ListManipulator<XmlReferenceRow>.Instance;
			existingMap = new MultiHashMap<string, XmlReferenceRow, List<XmlReferenceRow>>(manipulator);
			lookupMap.Add(tableName, existingMap);
			
			return existingMap;
		}
	}
}
