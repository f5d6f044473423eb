using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Update.Xml;

namespace Autodesk.Map.IM.ImportExport
{
	/// <summary>
	/// Represents a XML export that is based off a Topobase database.
	///
	/// This may be used to create an XML export that exports, e.g., the whole
	/// configuration of a cadastral database or even the data held within.
	/// </summary>
	/// <typeparam name="T">
	/// Must denote a type that's compatible with both XmlSerializer and implements
	/// IExportRootNode.
	/// </typeparam>
	public class XmlTopobaseWriter<T> where T : class, IExportRootNode, new()
	{
		#region Fields

		/// <summary>
		/// Set by the first export; after that, every Add and Export method throws.
		/// </summary>
		private Boolean exhausted;

		private readonly TBConnection tbConnection;
		/// <summary>
		/// Each export is keyed by name without regard to case, so entries for "Parcel" and
		/// "PARCEL" are merged into one export.
		/// </summary>
		private readonly IDictionary<String, XmlTableExport> tablesToExport = new HashMap<String, XmlTableExport>(StringComparer.InvariantCultureIgnoreCase);
		private readonly IDictionary<String, XmlDomainExport> domainsToExport = new HashMap<String, XmlDomainExport>(StringComparer.InvariantCultureIgnoreCase);
		private readonly IDictionary<String, XmlFeatureClassExport> featureClassesToExport = new HashMap<String, XmlFeatureClassExport>(StringComparer.InvariantCultureIgnoreCase);

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of XmlTopobaseWriter.
		/// </summary>
		/// <param name="tbConnection">
		/// An open TBConnection instance. The connection is being kept open because
		/// the database structure is being queried to check for dependent data when
		/// export methods are being called later on.
		/// Thus, the passed-in instance must stay open during the lifetime of this
		/// XmlTopobaseWriter instance.
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// ArgumentNullException is thrown when the 'tbConnection' parameter is null.
		/// </exception>
		public XmlTopobaseWriter(TBConnection tbConnection)
		{
			if (null == tbConnection)
			{
				throw new ArgumentNullException("tbConnection");
			}

			this.tbConnection = tbConnection;
		}

		#endregion

		#region Methods

		public void AddTable(XmlTableExport tableExport)
		{
			VerifyNotExhausted();

			if (null == tableExport)
			{
				throw new ArgumentNullException("tableExport");
			}
			// Every export must share this writer's connection, because the collected exports are
			// all run against that single database.
			if (!tableExport.TBConnection.Equals(this.tbConnection))
			{
				throw new ArgumentException(
					"The TBConnection of the parameter does not match that of this exporter instance",
					"tableExport");
			}

			String tableName = tableExport.TableName;
			XmlTableExport existingTableExport;

			// The first export for a table is cloned, so later changes to the caller's object do
			// not affect it. Later exports for the same table are merged into the stored clone.
			if (!tablesToExport.TryGetValue(tableName, out existingTableExport))
			{
				existingTableExport = (XmlTableExport)tableExport.Clone();
				tablesToExport.Add(tableName, existingTableExport);
			}
			else
			{
				existingTableExport.Merge(tableExport);
			}
		}

		/// <summary>
		/// Null is checked before the used state, so a null argument is reported first.
		/// </summary>
		public void AddTables<V>(IEnumerable<V> tables) where V : XmlTableExport
		{
			if (null == tables)
			{
				throw new ArgumentNullException("tables");
			}

			VerifyNotExhausted();

			foreach (V table in tables)
			{
				AddTable(table);
			}
		}

		public void AddFeatureClass(XmlFeatureClassExport featureClassExport)
		{
			VerifyNotExhausted();

			if (null == featureClassExport)
			{
				throw new ArgumentNullException("featureClassExport");
			}
			if (!featureClassExport.TBConnection.Equals(this.tbConnection))
			{
				throw new ArgumentException(
					"The TBConnection of the parameter does not match that of this exporter instance",
					"featureClassExport");
			}

			GetOrAddFeatureClassExport(featureClassExport.FeatureClass, featureClassExport);
		}

		public void AddReferenceRecords(XmlReferenceRecordExport refRecordExport)
		{
			if (null == refRecordExport)
			{
				throw new ArgumentNullException("refRecordExport");
			}

			VerifyNotExhausted();

			if (!refRecordExport.TBConnection.Equals(this.tbConnection))
			{
				throw new ArgumentException(
					"The TBConnection of the parameter does not match that of this exporter instance",
					"refRecordExport");
			}

			// A reference record export supplies one table export per table, and each goes through
			// AddTable, so tables it shares with earlier exports are merged.
			foreach (XmlTableExport tableExport in refRecordExport)
			{
				AddTable(tableExport);
			}
		}

		public void AddDomain(XmlDomainExport domainExport)
		{
			VerifyNotExhausted();

			if (null == domainExport)
			{
				throw new ArgumentNullException("domainExport");
			}
			if (!domainExport.TBConnection.Equals(this.tbConnection))
			{
				throw new ArgumentException(
					"The TBConnection of the parameter does not match that of this exporter instance",
					"domainExport");
			}

			GetOrAddDomainExport(domainExport.Domain, domainExport);
		}

		public void AddDictionaryEntry(XmlDictionaryExport dictionaryExport)
		{
			VerifyNotExhausted();

			if (null == dictionaryExport)
			{
				throw new ArgumentNullException("dictionaryExport");
			}
			if (!dictionaryExport.TBConnection.Equals(this.tbConnection))
			{
				throw new ArgumentException(
					"The TBConnection of the parameter does not match that of this exporter instance",
					"dictionaryExport");
			}

			// Dictionary entries are stored as table exports, so they are merged with any export
			// of the same table.
			AddTable(dictionaryExport);
		}

		public void AddFeature(Feature feature)
		{
			VerifyNotExhausted();

			if (null == feature)
			{
				throw new ArgumentNullException("feature");
			}

			FeatureClass featureClass = feature.FeatureClass;
			TBConnection conn = featureClass.Connection;
			if (!conn.Equals(this.TBConnection))
			{
				throw new ArgumentException("The feature's TBConnection instance doesn't equal that of this XmlTopobaseWriter", "feature");
			}

			// Creates an empty export for the feature class if none exists yet, then adds this
			// feature's FID to it.
			XmlFeatureClassExport featureClassExport = GetOrAddFeatureClassExport(featureClass, null);
			featureClassExport.Merge(new Int64[] { feature.FID });
		}

		public void AddDomainValue(Domain domain, DomainEntry domainEntry)
		{
			VerifyNotExhausted();

			if (null == domain)
			{
				throw new ArgumentNullException("domain");
			}
			if (null == domainEntry)
			{
				throw new ArgumentNullException("domainEntry");
			}

			// No connection check is made here; a new domain export uses this writer's connection.
			XmlDomainExport domainExport = GetOrAddDomainExport(domain, null);
			domainExport.Merge(new Int64[] { domainEntry.ID });
		}

		/// <summary>
		/// Get the TBConnection instance that was passed to this instance's constructor.
		/// </summary>
		public TBConnection TBConnection
		{
			get { return tbConnection; }
		}

		/// <summary>
		/// When null, each export keeps its own strip setting. When set, it overrides the setting
		/// on every collected export at export time.
		/// </summary>
		public Nullable<Boolean> StripOnExport
		{
			get;
			set;
		}

		/// <summary>
		/// Export streams the topobase data served with the call of
		/// this method into the passed-in stream. An instance of type T
		/// is being created for this once a call has been made to any
		/// of the versions of "AddXYZ" that has been provided on this type.
		/// If not instance of type T, none of those methods have been called,
		/// then a new instance of T is being created.
		///
		/// Refer to the other export methods on how to handle records that
		/// passed to dependent tables.
		/// </summary>
		/// <param name="xmlWriter">
		/// The output stream to serialize out to.
		/// </param>
		public void Export(XmlWriter xmlWriter)
		{
			Export(xmlWriter, true);
		}

		/// <summary>
		/// Export streams the topobase data served with the call of
		/// this method into the passed-in stream. An instance of type T
		/// is being created for this once a call has been made to any
		/// of the versions of "AddXYZ" that has been provided on this type.
		/// If not instance of type T, none of those methods have been called,
		/// then a new instance of T is being created.
		///
		/// Refer to the other export methods on how to handle records that
		/// passed to dependent tables.
		/// </summary>
		/// <param name="xmlWriter">
		/// The output stream to serialize out to.
		/// </param>
		public void Export(XmlWriter xmlWriter, Boolean writePrerequisites)
		{
			if (null == xmlWriter)
			{
				throw new ArgumentNullException("xmlWriter");
			}

			T rootNode = new T();
			ExportPrivate(xmlWriter, rootNode, writePrerequisites);
		}

		/// <summary>
		/// Export streams the topobase data served with the call of
		/// this method into the passed-in stream. An instance of type T
		/// is being created for this once a call has been made to any
		/// of the versions of "AddXYZ" that has been provided on this type.
		/// If not instance of type T, none of those methods have been called,
		/// then a new instance of T is being created.
		///
		/// Refer to the other export methods on how to handle records that
		/// passed to dependent tables.
		/// </summary>
		/// <param name="xmlWriter">
		/// The output stream to serialize out to.
		/// </param>
		public void Export(XmlWriter xmlWriter, T rootNode, Boolean writePrerequisites)
		{
			if (null == xmlWriter)
			{
				throw new ArgumentNullException("xmlWriter");
			}
			if (null == rootNode)
			{
				throw new ArgumentNullException("rootNode");
			}

			ExportPrivate(xmlWriter, rootNode, writePrerequisites);
		}

		private void VerifyNotExhausted()
		{
			if (exhausted)
			{
				throw new InvalidOperationException("This XmlTopobaseWriter instance has already been used");
			}
		}

		/// <summary>
		/// Marks the writer as used before any work starts, so an export that fails part way still
		/// prevents reuse.
		/// </summary>
		private void ExportPrivate(XmlWriter xmlWriter, IExportRootNode rootNode, Boolean writePrerequisites)
		{
			VerifyNotExhausted();
			exhausted = true;

			if (writePrerequisites)
			{
				ApplyMetaInformation(rootNode);
			}

			// The order of the structure list is feature classes first, then tables, then domains.
			List<StructureNode> structure = new List<StructureNode>();

			foreach (KeyValuePair<String, XmlFeatureClassExport> pair in featureClassesToExport)
			{
				if (StripOnExport.HasValue)
				{
					pair.Value.StripOnExport = StripOnExport.Value;
				}

				structure.Add(pair.Value.Export());
			}

			foreach (KeyValuePair<String, XmlTableExport> pair in tablesToExport)
			{
				if (StripOnExport.HasValue)
				{
					pair.Value.StripOnExport = StripOnExport.Value;
				}

				structure.Add(pair.Value.Export());
			}

			foreach (KeyValuePair<String, XmlDomainExport> pair in domainsToExport)
			{
				if (StripOnExport.HasValue)
				{
					pair.Value.StripOnExport = StripOnExport.Value;
				}

				structure.Add(pair.Value.Export());
			}

			rootNode.Structure = structure;

			// The serializer is built for the runtime type, so a rootNode of a type derived from T
			// is written with all its members.
			Type actualDynamicType = rootNode.GetType();
			XmlSerializer serializer = new XmlSerializer(actualDynamicType);
			serializer.Serialize(xmlWriter, rootNode);
		}

		/// <summary>
		/// Fills in meta information only when the root type carries
		/// ExportMetaInformationAttribute. Each flag of the attribute adds its own group of values.
		/// </summary>
		private void ApplyMetaInformation(IExportRootNode rootNode)
		{
			IDictionary<Type, IList<Object>> annotations = XmlExportUtils.GetCustomAttributes(rootNode);
			ExportMetaInformationAttribute emi;

			if (!XmlExportUtils.HasAttribute(annotations, out emi))
			{
				return;
			}

			MetaInformationType metaInfoType = emi.MetaInformation;
			if (MetaInformationType.None == metaInfoType)
			{
				return;
			}

			if ((metaInfoType & MetaInformationType.Default) != 0)
			{
				rootNode.DocumentName = tbConnection.DocumentName;
				rootNode.DocumentVersion = tbConnection.CurrentDataModelVersion.ToString();
				rootNode.TbsysVersion = tbConnection.TBSysConnection.LatestDataModelVersion.ToString();
				rootNode.LibraryVersion = XmlExportUtils.GetXmlExportVersion();
			}

			if ((metaInfoType & MetaInformationType.ModuleCodes) != 0)
			{
				Data.Versions versions = tbConnection.Versions;
				foreach (Data.Version version in versions)
				{
					DMCodeNumber dmCodeNumber = version.DataModelCode;
					// Versions that have no data model code are left out of the module code list.
					if (null == dmCodeNumber)
					{
						continue;
					}

					String dmCode = version.DataModelCode.ToString();
					String dmVersion = version.VersionNumber.ToString();
					rootNode.ModuleCodes.Add(dmCode, dmVersion);
				}
			}

			if ((metaInfoType & MetaInformationType.Spatial) != 0)
			{
				ICsDescription coordSystemDescription = tbConnection.DefaultCoordinateSystem;
				// When no default coordinate system is set, 0 is written as the SRID.
				rootNode.OracleSrid = (null == coordSystemDescription ? 0 : coordSystemDescription.Id);
				rootNode.SDOTolerance = tbConnection.DefaultSpatialTolerance;
			}

			if ((metaInfoType & MetaInformationType.Units) != 0)
			{
				foreach (MeasuringUnitType muType in Enum.GetValues(typeof(MeasuringUnitType)))
				{
					// Units that are already present on the root node are kept as they are; only
					// missing unit types are filled in from the connection.
					if (rootNode.Units.ContainsKey(muType))
					{
						continue;
					}
					MeasuringUnit mu = tbConnection.GetUnit(muType);
					rootNode.Units.Add(muType, mu);
				}
			}
		}

		/// <summary>
		/// A null newFeatureClassExport means "get or create": a missing entry is created with no
		/// rows, and an existing entry is returned unchanged.
		/// </summary>
		private XmlFeatureClassExport GetOrAddFeatureClassExport(FeatureClass featureClass, XmlFeatureClassExport newFeatureClassExport)
		{
			String featureClassName = featureClass.Name;
			XmlFeatureClassExport featureClassExport;

			if (!featureClassesToExport.TryGetValue(featureClassName, out featureClassExport))
			{
				featureClassExport =
					(null == newFeatureClassExport ?
					new XmlFeatureClassExport(tbConnection, featureClass, new Int64[0]) :
					(XmlFeatureClassExport)newFeatureClassExport.Clone());
				featureClassesToExport.Add(featureClassName, featureClassExport);
			}
			else if (null != newFeatureClassExport)
			{
				featureClassExport.Merge(newFeatureClassExport);
			}

			return featureClassExport;
		}

		/// <summary>
		/// Works the same way for domains: a null newDomainExport creates an empty export if
		/// needed, otherwise it clones or merges the given export.
		/// </summary>
		private XmlDomainExport GetOrAddDomainExport(Domain domain, XmlDomainExport newDomainExport)
		{
			String domainName = domain.Name;
			XmlDomainExport domainExport;

			if (!domainsToExport.TryGetValue(domainName, out domainExport))
			{
				domainExport =
					(null == newDomainExport ?
					 new XmlDomainExport(tbConnection, domain, new Int64[0]) :
					 (XmlDomainExport)newDomainExport.Clone());
				domainsToExport.Add(domainName, domainExport);
			}
			else if (null != newDomainExport)
			{
				domainExport.Merge(newDomainExport);
			}

			return domainExport;
		}

		#endregion
	}
}
