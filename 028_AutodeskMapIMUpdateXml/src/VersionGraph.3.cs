using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Update.Xml.Properties;
using Autodesk.Map.IM.Update.Xml.Utils;
using JetBrains.Annotations;
using log4net;

// ReSharper disable once CheckNamespace
namespace Autodesk.Map.IM.Update.Xml {
	/// <summary>
	/// Represents a single update version that can be serialized to a file.
	/// <remarks>One instance can hold more than one HistoryGraph</remarks>
	/// </summary>
	[Serializable]
	[DebuggerDisplay( "VersionGraph: DMC = {DataModelCode.ToString(),nq}; Description = {Description.Text}" )]
	[XmlRoot( "StructureVersioning" )]
	// ReSharper disable once PossibleInterfaceMemberAmbiguity
	public sealed partial class VersionGraph : XmlUpdateNode, IWithChildren, IDataModelInfo, IDisposable {
		/// <summary>
		/// LatestXmlFileVersion is written into every new or loaded graph, so saving always stamps
		/// the latest format regardless of the version read.
		/// </summary>
		static VersionGraph() {
			LatestXmlFileVersion = new Version( 1, 4, 0, 0 );
			DefaultFileExtension = "genx";
			NewLine = "\r\n";
			logger = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );
		}

		/// <summary>
		/// Create a new version graph.
		/// </summary>
		public VersionGraph() : this( false ) {
		}

		/// <summary>
		/// Create a new version graph.
		/// </summary>
		/// <param name="automaticUpdateEnabled">Specifies whether automatic updates should be generated for this property or not</param>
		public VersionGraph( bool automaticUpdateEnabled ) {
			version = LatestXmlFileVersion;
			modifiedDate = DateTime.Now;
			RequiredDataModelCodes = new System.Collections.ObjectModel.ObservableCollection<DMCodeNumber>();
			UpdateVersions = new ObservableCollection<UpdateVersionNode>( this );
			AutomaticUpdateEnabled = automaticUpdateEnabled;
		}

		/// <summary>
		/// Deserialization also resets version and modified date, so the file's Version element is
		/// not kept.
		/// </summary>
		private VersionGraph( [NotNull] SerializationInfo info, StreamingContext context )
			: base( info, context ) {
			version = LatestXmlFileVersion;
			modifiedDate = DateTime.Now;
		}

		#region IDisposable Members

		void IDisposable.Dispose() {
		}

		#endregion // IDisposable Members

		#region Events

		/// <summary>
		/// Raised when the collection of update versions changes.
		/// </summary>
		public event NotifyCollectionChangedEventHandler UpdateVersionsCollectionChanged;

		/// <summary>
		/// Invokes the <see cref="UpdateVersionsCollectionChanged" /> event.
		/// </summary>
		private void OnUpdateVersionsCollectionChanged( [NotNull] NotifyCollectionChangedEventArgs e ) {
			UpdateVersionsCollectionChanged?.Invoke( this, e );
		}

		#endregion // Events

		#region Properties / Members / XML Elements

		/// <summary>
		/// Gets the version of the model.
		/// </summary>
		[ReadOnly( true )]
		[NotNull]
		[XmlIgnore]
		public Version Version => version;

		/// <exclude />
		[SuppressMessage( "ReSharper", "ValueParameterNotUsed" )]
		[NotNull]
		[XmlElement( "Version" )]
		[DiffIgnore]
		[Browsable( false )]
		public string VersionElement { get { return version.ToString(); } set {} }

		/// <exclude />
		[CanBeNull]
		[XmlElement( "DataModelCode" )]
		public DMCodeNumber DataModelCode {
			get { return dataModelCode; }
			set { ReplaceValue( ref dataModelCode, value, DATA_MODEL_CODE_ELEMENT_NAME ); }
		}

		[NotNull]
		[XmlArray( "RequiredDataModelCodes" )]
		[XmlArrayItem( "DataModelCode", typeof(DMCodeNumber) )]
		public System.Collections.ObjectModel.ObservableCollection<DMCodeNumber> RequiredDataModelCodes {
			get { return requiredDataModelCodes; }
			[DelegationMethod]
			set {
				ReplaceCollection( ref requiredDataModelCodes, value,
					// ReSharper disable UnusedParameter.Local
					( sender, args ) => {
						OnPropertyChanged( REQUIRED_DATA_MODEL_CODES_ELEMENT_NAME );
					}, REQUIRED_DATA_MODEL_CODES_ELEMENT_NAME );
			}
		}

		/// <exclude />
		[Obsolete( "Only for XML serializer" )]
		[DiffIgnore]
		[XmlIgnore]
		[Browsable( false )]
		public bool RequiredDataModelCodesSpecified { get { return RequiredDataModelCodes.Count > 0; } set {} }

		/// <summary>
		/// The fallback caption prefix for all captions and other elements inside this version graph.
		/// </summary>
		[XmlElement( "CaptionPrefixFallback" )]
		[CanBeNull]
		public string CaptionPrefixFallback {
			get { return captionPrefixFallback; }
			set { ReplaceValue( ref captionPrefixFallback, value, CAPTION_PREFIX_FALLBACK_ELEMENT_NAME ); }
		}

		/// <exclude />
		[Obsolete( "Only for XML serializer" )]
		[Browsable( false )]
		[XmlIgnore]
		[DiffIgnore]
		public bool DescriptionSpecified { get { return Description.RequiresSerialization; } set {} }

		/// <summary>
		/// The description for the model.
		/// </summary>
		/// <remarks>
		/// The resource element also allows to revert autmatic updates on renamed data models.
		/// The following ID keywords are recognized:
		/// <list type="bullet">
		/// <item>
		/// <term>DOCUMENT</term>
		/// <description>to revert automatic updates it is mandatory to use this identificator</description>
		/// </item>
		/// </list>
		/// </remarks>
		[XmlElement( "Description" )]
		[NotNull]
		public ResourceElement Description {
			get {
				if ( description == null )
					ReplaceResourceElement( ref description, new ResourceElement(), Description_PropertyChanged, null, null );

				return description;
			}
			set { ReplaceResourceElement( ref description, value, Description_PropertyChanged, null, DESCRIPTION_ELEMENT_NAME ); }
		}

		/// <summary>
		/// Name of the localization resource that defines some captions within a data model.
		/// </summary>
		/// <remarks>The localization resource that is referenced by name will always be in the same directory as the Xml file.</remarks>
		[BlameCallerForException( typeof( ArgumentException ), MatchInheriting = false )]
		[CanBeNull]
		[ReadOnly( true )]
		[XmlElement( "LocalizationResourceFileName" )]
		public string LocalizationResourceFileName {
			get { return localizationResourceFileName; }
			set {
				// Null or empty clears the name; anything else must be a relative path that ends
				// in a file name.
				if ( !System.String.IsNullOrEmpty( value ) ) {
					if ( System.IO.Path.IsPathRooted( value ) )
						throw new ArgumentException( "Only relative paths are allowed.", nameof(value) );

					if ( System.String.IsNullOrEmpty( System.IO.Path.GetFileName( value ) ) )
						throw new ArgumentException( "No file name found in the path.", nameof(value) );
				}

				ReplaceValue( ref localizationResourceFileName, value, LOCALIZATION_RESOURCE_FILE_NAME );
			}
		}

		[XmlElement]
		[CanBeNull]
		public string TemplateFileName {
			get { return templateFileName; }
			// Substring(4) strips the "set_" prefix of the setter name to get the property name
			// used for change notification.
			set { ReplaceValue( ref templateFileName, value, MethodBase.GetCurrentMethod().Name.Substring( 4 ) ); }
		}

		/// <summary>
		/// Person who made the lastest modification.
		/// </summary>
		[XmlElement]
		[CanBeNull]
		[ReadOnly( true )]
		public string ModifiedBy {
			get { return modifiedBy; }
			set { ReplaceValue( ref modifiedBy, value, MethodBase.GetCurrentMethod().Name.Substring( 4 ) ); }
		}

		/// <summary>
		/// Date when the data model was lastest modified 
		/// </summary>
		[ReadOnly( true )]
		[XmlElement]
		public DateTime ModifiedDate {
			get { return modifiedDate; }
			set { ReplaceValue( ref modifiedDate, value, MethodBase.GetCurrentMethod().Name.Substring( 4 ) ); }
		}

		/// <exclude />
		[CanBeNull]
		[XmlElement( "MaxUpdateVersion" )]
		[Browsable( false )]
		public string MaxUpdateVersion {
			// Written to the file for readers, taken from the highest entry version; the setter
			// ignores the value on load.
			get {
				Version version = ( (IDataModelInfo)this ).MaxVersion;
				if ( version != null )
					return version.ToString();

				return null;
			}
			set {}
		}

		[Browsable( false )]
		[XmlArray( "UpdateVersions" )]
		[NotNull]
		public ObservableCollection<UpdateVersionNode> UpdateVersions {
			get { return updateVersions; }
			[DelegationMethod]
			set {
				ReplaceCollection( ref updateVersions, value,
					// ReSharper disable UnusedParameter.Local
					( sender, args ) => {
						OnUpdateVersionsCollectionChanged( args );
					}, UPDATE_VERSION_COLLECTION_ELEMENT_NAME );
			}
		}

		/// <summary>
		/// Generates the full version of the model.
		/// </summary>
		/// <param name="enableAutomaticUpdates">When renaming nodes they will automatically renamed in all other nodes</param>
		/// <param name="cleanUpGraph">When true, duplicate diff enries will be removed from the UpdateVersions property</param>
		/// <param name="copyCommonNodeAttributes">CommonNodes will reference attributes from the common node they refer to</param>
		[CanBeNull]
		public UpdateVersionNode GetFullVersion(
			bool enableAutomaticUpdates, bool cleanUpGraph = false, bool copyCommonNodeAttributes = false
		) {
			logger.DebugFormat( "Called GetFullVersion({0}) with UpdateVersions.Count = {1}.",
				enableAutomaticUpdates, UpdateVersions.Count );

			if ( UpdateVersions.Count == 0 )
				return null;

			// Cleanup here may replace entries in UpdateVersions, so it changes what is later
			// saved.
			UpdateVersionNode fullVersion = GetMergedVersion( null, cleanUpGraph );

			if ( copyCommonNodeAttributes )
				CopyCommonNodeAttributesToIndividualNodes( fullVersion );
			
			if ( enableAutomaticUpdates ) {
				fullVersion.AutomaticUpdateEnabled = true;
				fullVersion.PropertyChanged += CopyOldIdentificationToHistoryOnVersionChanged;
			}

			return fullVersion;
		}

		/// <summary>
		/// Unsubscribes itself on the first version change, so old identifications are moved into
		/// history only once per returned full version.
		/// </summary>
		private void CopyOldIdentificationToHistoryOnVersionChanged( [NotNull] object sender, [NotNull] PropertyChangedEventArgs e ) {
			UpdateVersionNode updateRoot = (UpdateVersionNode)sender;

			if ( String.Equals( VERSION_ELEMENT_NAME, e.PropertyName ) ) {
				updateRoot.PropertyChanged -= CopyOldIdentificationToHistoryOnVersionChanged;

				RecursiveHelper.EnumerateOverItem<IRenamable>(
					updateRoot,
					( item, parameters ) => {
						if ( item.OldIdentification != null ) {
							item.IdentificationHistory.Add( item.OldIdentification );
							item.OldIdentification = null;
						}
					} );
			}
		}

		/// <summary>
		/// Attempts to add a new full version to the version graph by substracting the diff
		/// from the already existing data.
		/// </summary>
		/// <param name="fullVersion">The version that is going to be merged.</param>
		/// <returns>True if a new graph could be generated, false if the graph cannot be changed.</returns>
		/// <exception cref="ArgumentException">Thrown when the version of the new update is inconsistent</exception>
		/// <exception cref="ArgumentNullException"><paramref name="fullVersion" /> is null.</exception>
		public bool SaveFullVersionAsDiff( [NotNull] UpdateVersionNode fullVersion ) {
			if ( fullVersion == null )
				throw new ArgumentNullException( nameof(fullVersion) );

			if ( null == fullVersion.Version )
				throw new ArgumentException( "The given version doesn't have set a Version", nameof(fullVersion) );

			logger.DebugFormat( "Called SaveFullVersionAsDiff({0}), UpdateVersions.Count = {1}", fullVersion.Version, UpdateVersions.Count );

			// Clone attributes
			fullVersion = (UpdateVersionNode)fullVersion.Clone();

			// Common node attribute copies added by GetFullVersion are folded back so they are not
			// stored as changes on every table.
			RemoveCommonNodeAttributeCopiesFromIndividualNodes( fullVersion );

			if ( UpdateVersions.Count == 0 ) {
				UpdateVersions.Add( fullVersion );
				return true;
			}

			Version lastVersion = UpdateVersions[UpdateVersions.Count - 1].Version;
			if ( fullVersion.Version < lastVersion )
				throw new ArgumentException(
					"The new full version version needs equal or higher to the last update version in the list.", nameof(fullVersion) );

			if ( fullVersion.Version > lastVersion ) {
				// Merges all entries, including the last, so the diff holds only the changes since
				// the latest stored version.
				UpdateVersionNode currentVersion = GetMergedVersion( null, false );
				RemoveCommonNodeAttributeCopiesFromIndividualNodes( currentVersion );

				var newVersion = (UpdateVersionNode)currentVersion.Diff( fullVersion );
				if ( newVersion == null )
					return false;

				RemoveCommonNodeAttributeCopiesFromIndividualNodes( newVersion );

				UpdateVersions.Add( newVersion );
				return true;
			}

			// Equal version: the last entry is rebuilt from the merge of everything before it, so
			// repeated saves under one version overwrite a single step.
			UpdateVersionNode lastUpdate;
			if ( UpdateVersions.Count == 1 ) {
				lastUpdate = fullVersion;

				// With a single entry the new model becomes the base itself; pending renames
				// relative to nothing are cleared.
				RecursiveHelper.EnumerateOverItem<IRenamable>( lastUpdate, ( item, parameters ) => item.OldIdentification = null, null );
			} else {
				// Excludes the last entry itself, so its replacement is the full difference from
				// the previous step.
				UpdateVersionNode currentVersion = GetMergedVersion( lastVersion, false );
				RemoveCommonNodeAttributeCopiesFromIndividualNodes( currentVersion );

				lastUpdate = (UpdateVersionNode)currentVersion.Diff( fullVersion );
				if ( lastUpdate == null )
					return false;

				RemoveCommonNodeAttributeCopiesFromIndividualNodes( lastUpdate );
			}

			UpdateVersions[UpdateVersions.Count - 1] = lastUpdate;
			return true;
		}

		/// <summary>
		/// Gets the merged version of all update versions, excluding all diff entries from and including the next version after <paramref name="firstVersionToExclude"/>.
		/// </summary>
		/// <param name="firstVersionToExclude">Update version which diff entry as well as all following will not be taken into account.</param>
		/// <param name="cleanUpGraph">Whether to clean up the <see cref="VersionGraph"/>. Difference entries that contain no changes will be removed.</param>
		/// <returns>The merged update version node.</returns>
		/// <exception cref="ArgumentException">Thrown when the first version to exclude is less or equal to the first version.</exception>
		[NotNull]
		private UpdateVersionNode GetMergedVersion( [CanBeNull] Version firstVersionToExclude, bool cleanUpGraph ) {
			logger.DebugFormat( "Called GetMergedVersion({0})", firstVersionToExclude );

			// The base entry can never be excluded: with base 1.0 and firstVersionToExclude 1.0
			// this throws, while 1.1 returns at least the base.
			if ( firstVersionToExclude != null && UpdateVersions[0].Version >= firstVersionToExclude )
				throw new ArgumentException( "The first version to exclude is less or equal to the first version.", nameof(firstVersionToExclude) );

			// Work on a clone so MergeWith never alters the stored base entry.
			var lastVersion = (UpdateVersionNode)UpdateVersions[0].Clone();
			// Automatic updates are turned off on the working copy so merging change sets does not
			// trigger rename propagation inside the result.
			lastVersion.AutomaticUpdateEnabled = false;

			// Cleanup runs at most once per instance; later calls merge without rewriting the
			// entries.
			if ( graphAlreadyCleanedUp )
				cleanUpGraph = false;

			UpdateVersionNode originalMerged = null;

			if ( cleanUpGraph ) {
				logger.InfoFormat( "The data model file will be cleaned up." );

				// originalMerged tracks the model as rebuilt from the already rewritten entries,
				// so each entry can be recomputed as the real difference against it.
				originalMerged = (UpdateVersionNode)lastVersion.Clone();
			}

			for ( int i = 1; i < UpdateVersions.Count; ++i ) {
				UpdateVersionNode currentVersion = UpdateVersions[i];

				// Entries are assumed to be in ascending version order; the first entry at or
				// above the limit stops merging, and everything after it is ignored too.
				if ( firstVersionToExclude != null && currentVersion.Version >= firstVersionToExclude ) {
					return lastVersion;
				}

				logger.DebugFormat( "GetMergedVersion(): Call UpdateVersionNode(version = {0}).MergeWith({1})", lastVersion.Version, currentVersion.Version );

				lastVersion.MergeWith( currentVersion );

				if ( cleanUpGraph ) {
					// ReSharper disable once PossibleNullReferenceException
					var nulledCurrentVersion = (UpdateVersionNode)originalMerged.Diff( lastVersion );

					if ( nulledCurrentVersion == null ) {
						logger.WarnFormat( "Invalid version {0} found in the data model. Check especially the version numbers of the different steps.",
							lastVersion.Version );

						// A null diff is replaced by an empty node so the step, its version and
						// description stay in the chain.
						nulledCurrentVersion = new UpdateVersionNode();
					}
					
					// The diff does not carry the step's own identity, so version and description
					// are copied back from the original entry.
					nulledCurrentVersion.Description = currentVersion.Description.Clone();
					nulledCurrentVersion.Version = (Version)currentVersion.Version.Clone();

					UpdateVersions[i] = nulledCurrentVersion;

					// Advances originalMerged with the rewritten entry, not the original, so the
					// next diff compares against what the file will now produce.
					originalMerged.MergeWith( nulledCurrentVersion );
				}
			}

			if ( cleanUpGraph ) {
				graphAlreadyCleanedUp = true;
			}

			return lastVersion;
		}

		/// <summary>
		/// Gives each table and feature class a copy of the attributes of its common nodes, tagged
		/// with the common node owner, so the full model shows them in place.
		/// </summary>
		private void CopyCommonNodeAttributesToIndividualNodes( [NotNull] UpdateVersionNode versionNode ) {

			var helper = new CommonNodeHelper();
			helper.RegisterDataModelInfo( this );

			RecursiveHelper.EnumerateOverItem<FeatureClassNode>(
				versionNode.Topics, CopyCommonNodeAttributesToNode, helper, nameof(FeatureClassNode.Attributes) );

			RecursiveHelper.EnumerateOverItem<TableNode>(
				versionNode.Tables, CopyCommonNodeAttributesToNode, helper, nameof(TableNode.Attributes) );
		}

		/// <summary>
		/// Local attributes with the same name as a common attribute keep their caption,
		/// description and relations, but otherwise take on the common definition. Names are
		/// compared ignoring case; empty and repeated common names are logged and skipped, so the
		/// first one wins.
		/// </summary>
		private static void CopyCommonNodeAttributesToNode<TNode>(
			[NotNull] TNode currentNode, [NotNull] object[] parameters )
			where TNode : StructureNode, IWithChildren<TableAttributeNode>, new() {
			var helper = (CommonNodeHelper)parameters[0];
			string prop = (string)parameters[1];

			IEnumerable<TableAttributeNode> commonAttributes;
			if ( currentNode is FeatureClassNode ) {
				commonAttributes = helper.GetCommonAttributes( currentNode as FeatureClassNode );
			} else if ( currentNode is TableNode ) {
				commonAttributes = helper.GetCommonAttributes( currentNode as TableNode );
			} else
				throw new InvalidOperationException( string.Format( "Not supported node type: {0}", typeof(TNode).FullName ) );

			var comAttrs = commonAttributes.Select( attr => new { attr, parent = (CommonNode)attr.Parent } )
				.Select( e => new { CommonNodeName = e.parent.Name, Attr = (TableAttributeNode)e.attr.Clone() } ).ToList();

			if ( comAttrs.Count == 0 )
				return;

			PropertyInfo property = currentNode.GetType().GetProperty( prop );
			var nodeAttributes = (IList<TableAttributeNode>)property.GetValue( currentNode, null );
			int index = 0;
			var nodesByName = nodeAttributes.Select( attr => new { Index = index++, Attr = attr } )
				.GroupBy( e => e.Attr.Name, StringComparer.InvariantCultureIgnoreCase )
				.ToDictionary( g => g.Key, g => g.First(), StringComparer.InvariantCultureIgnoreCase );
			var createdNames = new Autodesk.Map.IM.Collections.Generic.HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

			foreach ( var o in comAttrs ) {
				TableAttributeNode commonAttr = o.Attr;
				commonAttr.Owner = commonNodeOwnerTag + o.CommonNodeName;

				if ( String.IsNullOrEmpty( commonAttr.Name ) ) {
					logger.WarnFormat( "Empty attribute name found in common node '{0}'", o.CommonNodeName );
					continue;
				}

				if ( !createdNames.Put( commonAttr.Name ) ) {
					logger.WarnFormat( "Duplicated attribute names found in common node '{0}'", o.CommonNodeName );
					continue;
				}

				var tableAttributeNodeHashMap = nodesByName.DefaultValue();

				if ( !nodesByName.TryGetValue( commonAttr.Name, out tableAttributeNodeHashMap ) ) {
					nodeAttributes.Add( commonAttr );
				} else {
					if ( tableAttributeNodeHashMap.Attr.Caption != null )
						commonAttr.Caption = tableAttributeNodeHashMap.Attr.Caption.Clone();

					if ( tableAttributeNodeHashMap.Attr.Description != null )
						commonAttr.Description = tableAttributeNodeHashMap.Attr.Description.Clone();

					commonAttr.Relations = CloneCollection<ObservableCollection<RelationNode>, RelationNode>( tableAttributeNodeHashMap.Attr.Relations );

					nodeAttributes[tableAttributeNodeHashMap.Index] = commonAttr;
				}
			}

		}

		/// <summary>
		/// Reverses CopyCommonNodeAttributesToIndividualNodes before diffing or storing, so common
		/// attributes are kept only on their common node.
		/// </summary>
		private void RemoveCommonNodeAttributeCopiesFromIndividualNodes( [NotNull] UpdateVersionNode versionNode ) {
			var helper = new CommonNodeHelper();
			helper.RegisterDataModelInfo( this );

			RecursiveHelper.EnumerateOverItem<FeatureClassNode>(
				versionNode.Topics, RemoveCommonNodeAttributesFromNode, helper, nameof(FeatureClassNode.Attributes) );

			RecursiveHelper.EnumerateOverItem<TableNode>(
				versionNode.Tables, RemoveCommonNodeAttributesFromNode, helper, nameof(TableNode.Attributes) );

		}

		/// <summary>
		/// For each attribute that matches a common attribute by name, keeps only the difference
		/// between the common definition and the local attribute with its local caption,
		/// description and relations. A null diff drops the attribute entirely.
		/// </summary>
		private static void RemoveCommonNodeAttributesFromNode<TNode>(
			[NotNull] TNode currentNode, [NotNull] object[] parameters )
			where TNode : StructureNode, IWithChildren<TableAttributeNode>, new() {

			var helper = (CommonNodeHelper)parameters[0];
			string prop = (string)parameters[1];

			IEnumerable<TableAttributeNode> commonAttributes;
			if ( currentNode is FeatureClassNode ) {
				commonAttributes = helper.GetCommonAttributes( currentNode as FeatureClassNode );
			} else if ( currentNode is TableNode ) {
				commonAttributes = helper.GetCommonAttributes( currentNode as TableNode );
			} else
				throw new InvalidOperationException( string.Format( "Not supported node type: {0}", typeof(TNode).FullName ) );

			var comAttrs =  commonAttributes.Select( attr => new { attr, parent = (CommonNode)attr.Parent } )
				.Select( e => new { CommonNodeName = e.parent.Name, Attr = (TableAttributeNode)e.attr.Clone() } ).ToList();

			if ( comAttrs.Count == 0 )
				return;

			var commonAttributesByName = new HashMap<string, TableAttributeNode>(StringComparer.InvariantCultureIgnoreCase);

			foreach ( var o in comAttrs ) {
				o.Attr.Owner = commonNodeOwnerTag + o.CommonNodeName;

				if ( String.IsNullOrEmpty( o.Attr.Name ) ) {
					logger.WarnFormat( "Empty attribute name found in common node '{0}'", o.CommonNodeName );
					continue;
				}

				// On a duplicate name the later attribute is reported; whether it replaces the
				// earlier one depends on HashMap.Put.
				if ( !commonAttributesByName.Put( o.Attr.Name, o.Attr ) ) {
					logger.WarnFormat( "Duplicated attribute names found in common node {0}", o.CommonNodeName );
				}
			}

			PropertyInfo property = currentNode.GetType().GetProperty( prop );
			var nodeAttributes = (IList<TableAttributeNode>)property.GetValue( currentNode, null );
			var nulledNode = new TNode();
			var clonedNodeAttributes = (IList<TableAttributeNode>)property.GetValue( nulledNode, null );

			TableAttributeNode comAttr;

			foreach ( TableAttributeNode nodeAttribute in nodeAttributes ) {
				// Attributes without a name or without a common match are copied unchanged.
				if ( nodeAttribute.Name == null || !commonAttributesByName.TryGetValue( nodeAttribute.Name, out comAttr ) ) {
					clonedNodeAttributes.Add( (TableAttributeNode)nodeAttribute.Clone() );
					continue;
				}
				TableAttributeNode clonedAttr = (TableAttributeNode)comAttr.Clone();
				if ( nodeAttribute.Caption != null ) {
					clonedAttr.Caption = nodeAttribute.Caption.Clone();
				}
				if ( nodeAttribute.Description != null ) {
					clonedAttr.Description = nodeAttribute.Description.Clone();
				}
				
				clonedAttr.Relations = CloneCollection<ObservableCollection<RelationNode>, RelationNode>( nodeAttribute.Relations );
				
				TableAttributeNode diffAttr = (TableAttributeNode)comAttr.Diff( clonedAttr );
				if ( diffAttr != null )
					clonedNodeAttributes.Add( diffAttr );
			}

			property.SetValue( currentNode, clonedNodeAttributes, null );
		}

		/// <summary>
		/// Clones all properties of this version graph, but not the update version collection.
		/// </summary>
		[NotNull]
		public VersionGraph CloneProperties() {
			var cloned = new VersionGraph {
				BelongsToExternalDataModel = BelongsToExternalDataModel,
				CaptionPrefixFallback = CaptionPrefixFallback,
				DataModelCode = DataModelCode == null ? null : (DMCodeNumber)DataModelCode.Clone(),
				Description = Description.Clone(),
				LocalizationResourceFileName = LocalizationResourceFileName,
				ModifiedBy = ModifiedBy,
				ModifiedDate = ModifiedDate,
				RequiredDataModelCodes = CloneCollection<System.Collections.ObjectModel.ObservableCollection<DMCodeNumber>, DMCodeNumber>( RequiredDataModelCodes ),
				TemplateFileName = TemplateFileName,
				UnknownAttributes = CloneCollection<List<XmlAttribute>, XmlAttribute>( UnknownAttributes ),
				UnknownElements = CloneCollection<List<XmlElement>, XmlElement>( UnknownElements )
			};
			// Set after the initializer, which always calls the parameterless constructor with
			// automatic updates off.
			cloned.AutomaticUpdateEnabled = AutomaticUpdateEnabled;

			return cloned;
		}

		private void Description_PropertyChanged( [CanBeNull] object sender, [CanBeNull] PropertyChangedEventArgs e ) {
			OnPropertyChanged( new PropertyChangedEventArgs( DESCRIPTION_ELEMENT_NAME ) );
		}

		#endregion // Properties

		#region Public Methods (Static and Serializing)

		[NotNull]
		private static XmlSerializer GetXmlSerializer() {
			var xmlSerializer = new XmlSerializer( typeof(VersionGraph), "" );

			return xmlSerializer;
		}

		/// <summary>
		/// Loads a <see cref="VersionGraph" /> instance from file and updates it to the latest Xml format.
		/// </summary>
		/// <param name="fileName">The Xml file in the current Xml format.</param>
		/// <returns>The version model as loaded from the Xml file.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="fileName"/> is null.</exception>
		[NotNull]
		[DelegationMethod]
		public static VersionGraph Load( [NotNull] string fileName ) {
			if ( String.IsNullOrEmpty( fileName ) )
				throw new ArgumentNullException( nameof(fileName) );

			// FileShare.ReadWrite allows opening a file that another process keeps open for
			// writing.
			using ( var reader = new FileStream( fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite ) ) {
				return Load( reader );
			}
		}

		/// <summary>
		/// Loads a <see cref="VersionGraph" /> instance from an <see cref="XDocument" /> and updates it to the latest Xml format.
		/// </summary>
		/// <param name="xmlDocument">The Xml document in the current Xml format.</param>
		/// <returns>The version model as loaded from the Xml document.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="xmlDocument" /> is null.</exception>
		[NotNull]
		[DelegationMethod]
		public static VersionGraph Load( [NotNull] XDocument xmlDocument ) {
			if ( xmlDocument == null )
				throw new ArgumentNullException( nameof(xmlDocument) );

			return Load( new VersionGraphUpdater.CreateXmlReader( xmlDocument.CreateReader ) );
		}

		/// <summary>
		/// Loads a <see cref="VersionGraph" /> instance from a <see cref="Stream" /> and updates it to the latest Xml format.
		/// </summary>
		/// <param name="stream">The stream to read from.</param>
		/// <returns>The version model as loaded from the Xml file.</returns>
		/// <exception cref="System.ArgumentNullException"><paramref name="stream"/> is null.</exception>
		[NotNull]
		[DelegationMethod]
		public static VersionGraph Load( [NotNull] Stream stream ) {
			if ( stream == null ) {
				throw new ArgumentNullException( nameof(stream) );
			}
			List<string> temp;
			return Load( stream, out temp );
		}


		/// <summary>
		/// Loads a <see cref="VersionGraph" /> instance from a <see cref="Stream" /> and updates it to the latest Xml format.
		/// </summary>
		/// <param name="stream">The stream to read from.</param>
		/// <param name="serializationErrors">Contains any errors that occurred during deserialization.</param>
		/// <returns>The version model as loaded from the Xml file.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="stream" /> is null.</exception>
		/// <exception cref="ArgumentException">The stream must allow seeking and reading.</exception>
		/// <exception cref="IOException">
		/// I/O error such as <see cref="IOException"/> occured.
		/// </exception>
		[NotNull]
		[DelegationMethod]
		public static VersionGraph Load( [NotNull] Stream stream, [NotNull] out List<string> serializationErrors ) {
			if ( stream == null )
				throw new ArgumentNullException( nameof(stream) );

			if ( !stream.CanSeek || !stream.CanRead )
				throw new ArgumentException( "The stream must allow seeking and reading.", nameof(stream) );

			// The updater may create several readers, so each call rewinds the stream to its
			// start; this is why seeking is required.
			var xmlReaderCreator = new VersionGraphUpdater.CreateXmlReader(
					() => {
						stream.Seek( 0, SeekOrigin.Begin );
						// Seeking is switched off on a CachedReadingStream only while the reader
						// is being created.
						if ( stream is CachedReadingStream ) {
							try {
								((CachedReadingStream)stream).SeekEnabled = false;
								return XmlReader.Create( stream );
							} finally {
								((CachedReadingStream)stream).SeekEnabled = true;
							}
						}
						return XmlReader.Create( stream );
					} );

			return Load( xmlReaderCreator, out serializationErrors );
		}

		/// <summary>
		/// Loads a <see cref="VersionGraph" /> instance using an Xml reader factory and updates it to the latest Xml format.
		/// </summary>
		/// <param name="xmlReaderCreator">Creates the reader to read from.</param>
		/// <returns>The version model as loaded from the Xml file.</returns>
		/// <exception cref="System.ArgumentNullException"><paramref name="xmlReaderCreator"/> is null.</exception>
		[NotNull]
		[DelegationMethod]
		private static VersionGraph Load( [NotNull] VersionGraphUpdater.CreateXmlReader xmlReaderCreator ) {
			if ( xmlReaderCreator == null )
				throw new ArgumentNullException( nameof(xmlReaderCreator) );

			List<string> dummy;
			return Load( xmlReaderCreator, out dummy );
		}

		[NotNull]
		private static VersionGraph Load( [NotNull] VersionGraphUpdater.CreateXmlReader xmlReaderCreator, [NotNull] out List<string> serializationErrors ) {
			if ( xmlReaderCreator == null )
				throw new ArgumentNullException( nameof(xmlReaderCreator) );

			// Every failure, including I/O and format errors, reaches the caller as
			// InvalidXmlDataModelException.
			try {
				var updater = new VersionGraphUpdater( xmlReaderCreator );
				XmlReader upToDateXml = updater.GetUpToDateXmlReader();
				XmlSerializer xmlSerializer = GetXmlSerializer();

				using ( var errorCatcher = new SerializationErrorCatcher( xmlSerializer ) ) {
					var graph = (VersionGraph)xmlSerializer.Deserialize( upToDateXml );
					// Errors are read before the catcher is disposed so handlers stay attached
					// during deserialization.
					serializationErrors = errorCatcher.errorMessages;

					return graph;
				}
			} catch ( InvalidXmlDataModelException ) {
				throw; // Already the desired exception type
			} catch ( System.Exception ex ) {
				throw new InvalidXmlDataModelException( ex );
			}
		}

		/// <summary>
		/// Tries to load a <see cref="VersionGraph"/>'s generating data from an Xml file in a simple manner.
		/// </summary>
		/// <param name="fileName">The Xml file to load the data from.</param>
		/// <param name="dataModelInfo">The loaded data. Null if the file doesn't allow such operation.</param>
		/// <returns>True if the operation is allowed (no errors) false otherwise.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="fileName"/> is null.</exception>
		[DelegationMethod]
		public static bool TryLoadSimple( [NotNull] string fileName, [CanBeNull] out IDataModelInfo dataModelInfo ) {
			if ( String.IsNullOrEmpty( fileName ) )
				throw new ArgumentNullException( nameof(fileName) );

			// The stream is not disposed on success; it stays open for whatever uses the returned
			// data model info and must be disposed by that user.
			var stream = new FileStream( fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite );
			return TryLoadSimple( stream, out dataModelInfo );
		}

		/// <summary>
		/// Tries to load a <see cref="VersionGraph"/>'s generating data from an Xml file in a simple manner.
		/// </summary>
		/// <param name="stream">The Xml file to load the data from.</param>
		/// <param name="dataModelInfo">The loaded data. Null if the file doesn't allow such operation.</param>
		/// <returns>True if the operation is allowed (no errors) false otherwise.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="stream"/> is null.</exception>
		[DelegationMethod]
		public static bool TryLoadSimple( [NotNull] Stream stream, [CanBeNull] out IDataModelInfo dataModelInfo ) {
			if ( stream == null )
				throw new ArgumentNullException( nameof(stream) );

			try {
				if ( !DataModelInfo.TryGetDataModelInfo( stream, out dataModelInfo ) ) {
					stream.Dispose();
					return false;
				}

				return true;
			} catch {
				stream.Dispose();
				throw;
			}
		}

		/// <summary>
		/// Save the graph to an Xml file.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="fileName"/> is null.</exception>
		public void Save( [NotNull] string fileName ) {
			if ( String.IsNullOrEmpty( fileName ) )
				throw new ArgumentNullException( nameof(fileName) );

			// FileMode.Create truncates an existing file before writing.
			using ( var writer = new FileStream( fileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite ) ) {
				Save( writer );
			}
		}

		/// <summary>
		/// Save the graph to a <see cref="Stream" />.
		/// </summary>
		/// <exception cref="ArgumentNullException"><paramref name="stream"/> is null.</exception>
		[DelegationMethod]
		public void Save( [NotNull] Stream stream ) {
			List<string> temp;
			Save( stream, out temp );
		}

		/// <summary>
		/// Save the graph to a <see cref="Stream" />.
		/// </summary>
		/// <param name="stream">The target stream.</param>
		/// <param name="serializationErrors">Contains any errors that occurred during serialization.</param>
		/// <exception cref="ArgumentNullException"><paramref name="stream" /> is null.</exception>
		public void Save( [NotNull] Stream stream, [NotNull] out List<string> serializationErrors ) {
			if ( stream == null )
				throw new ArgumentNullException( nameof(stream) );

			// CloseOutput is false, so the caller's stream remains open after the writer closes.
			var settings = new XmlWriterSettings {
				CloseOutput = false,
				Encoding = Encoding.UTF8,
				NewLineChars = NewLine,
				NewLineHandling = NewLineHandling.Replace,
				Indent = true,
				IndentChars = "\t"
			};

			using ( XmlWriter writer = XmlWriter.Create( stream, settings ) ) {
				writer.WriteStartDocument();
				// The banner is written as a comment before the root element, so deserialization
				// never sees it.
				writer.WriteComment( Resources.WarningBannerInXmlFile );

				XmlSerializer xmlSerializer = GetXmlSerializer();

				using ( var errorCatcher = new SerializationErrorCatcher( xmlSerializer ) ) {
					// Children are sorted before serializing, which changes the in-memory order of
					// each node.
					foreach ( UpdateVersionNode node in UpdateVersions ) {
						node.SortChildren();
					}

					xmlSerializer.Serialize( writer, this );
					serializationErrors = errorCatcher.errorMessages;
				}

				writer.WriteEndDocument();
			}
		}

		/// <summary>
		/// Subscribes to the serializer's events for its lifetime and detaches them on Dispose, so
		/// a serializer is never left with handlers from an earlier load.
		/// </summary>
		private class SerializationErrorCatcher : IDisposable {
			[NotNull]
			internal readonly List<string> errorMessages;

			[NotNull]
			private readonly XmlSerializer serializer;

			internal SerializationErrorCatcher( [NotNull] XmlSerializer serializer ) {
				errorMessages = new List<string>();
				this.serializer = serializer;

				this.serializer.UnknownAttribute += Serializer_UnknownAttribute;
				this.serializer.UnknownElement += Serializer_UnknownElement;
				this.serializer.UnknownNode += Serializer_UnknownNode;
				this.serializer.UnreferencedObject += Serializer_UnreferencedObject;
			}

			public void Dispose() {
				serializer.UnknownAttribute -= Serializer_UnknownAttribute;
				serializer.UnknownElement -= Serializer_UnknownElement;
				serializer.UnknownNode -= Serializer_UnknownNode;
				serializer.UnreferencedObject -= Serializer_UnreferencedObject;
			}

			private void Serializer_UnknownAttribute( [NotNull] object sender, [NotNull] XmlAttributeEventArgs e ) {
				errorMessages.Add( $"XML Unknown Element: {e.Attr.Name} ({e.LineNumber}, {e.LinePosition})" );
			}

			private void Serializer_UnknownElement( [NotNull] object sender, [NotNull] XmlElementEventArgs e ) {
				errorMessages.Add( $"XML Unknown Element: {e.Element.Name} ({e.LineNumber}, {e.LinePosition})" );
			}

			/// <summary>
			/// Whitespace-only text, such as indentation, is not reported.
			/// </summary>
			private void Serializer_UnknownNode( [NotNull] object sender, [NotNull] XmlNodeEventArgs e ) {
				if ( e.NodeType == XmlNodeType.Text ) {
					bool isWhiteSpaceOnly = true;
					foreach ( char c in e.Text )
						if ( !char.IsWhiteSpace( c ) )
							isWhiteSpaceOnly = false;
					if ( isWhiteSpaceOnly ) {
						return;
					}
				}
				errorMessages.Add( $"XML Unknown Node of Type: {e.NodeType}, {e.Name} ({e.LineNumber}, {e.LinePosition}): {e.Text} " );
			}

			private void Serializer_UnreferencedObject( [NotNull] object sender, [NotNull] UnreferencedObjectEventArgs e ) {
				errorMessages.Add( $"Unreferenced object: {e.UnreferencedId} - {e.UnreferencedObject}" );
			}
		}

		#endregion // Public Methods

		#region Public Methods (Collections / IWithChildren)

		/// <exclude />
		public bool Contains( IWithParent item ) {
			if ( item == null )
				throw new ArgumentNullException( nameof(item) );

			// Any item other than an UpdateVersionNode is never contained.
			return item is UpdateVersionNode && Contains( (UpdateVersionNode)item );
		}

		/// <exclude />
		// ReSharper disable once RedundantNameQualifier
		public ICollection GetCollectionFromType( [NotNull] Type itemType ) {
			if ( itemType == null )
				throw new ArgumentNullException( nameof(itemType) );

			if ( typeof(UpdateVersionNode).IsAssignableFrom( itemType ) ) {
				return UpdateVersions;
			}

			// Other item types get an empty collection instead of null.
			return new IWithParent[0];
		}

		/// <exclude />
		public bool DeleteChild( IWithParent item ) {
			if ( item == null )
				throw new ArgumentNullException( nameof(item) );

			if ( item is UpdateVersionNode ) {
				return DeleteChild( (UpdateVersionNode)item );
			} else
				throw new NotSupportedException();
		}

		#endregion // IWithChildren Members

		#region Collection of UpdateVersionNode

		/// <summary>
		/// Determines whether a child item is present in the collection.
		/// </summary>
		/// <param name="item">The child item to search for.</param>
		/// <returns>True if the item was found.</returns>
		/// <seealso cref="UpdateVersions"/>
		public bool Contains( UpdateVersionNode item ) {
			if ( item == null )
				throw new ArgumentNullException( nameof(item) );

			return UpdateVersions.Contains( item );
		}

		/// <summary>
		/// Delete a child item from the collection.
		/// </summary>
		/// <param name="item">The child item to delete.</param>
		/// <returns>True if the item was deleted.</returns>
		/// <seealso cref="UpdateVersions"/>
		/// <exception cref="ArgumentNullException"><paramref name="item"/> is null.</exception>
		public bool DeleteChild( UpdateVersionNode item ) {
			if ( item == null )
				throw new ArgumentNullException( nameof(item) );

			return UpdateVersions.Remove( item );
		}

		/// <exclude />
		[XmlIgnore]
		[DiffIgnore]
		[Browsable( false )]
		// ReSharper disable once UnusedMember.Local, InconsistentNaming
		DMCodeNumber IDataModelInfo.DataModelCode { get { return DataModelCode; } }

		/// <exclude />
		[XmlIgnore]
		[DiffIgnore]
		[Browsable( false )]
		// ReSharper disable once UnusedMember.Local, InconsistentNaming
		string IDataModelInfo.CaptionPrefixFallback { get { return CaptionPrefixFallback; } }

		/// <exclude />
		[XmlIgnore]
		[DiffIgnore]
		[Browsable( false )]
		// ReSharper disable once UnusedMember.Local, InconsistentNaming
		ICollection<DMCodeNumber> IDataModelInfo.RequiredDataModelCodes { get { return RequiredDataModelCodes; } }

		/// <exclude />
		[XmlIgnore]
		[DiffIgnore]
		[Browsable( false )]
		// ReSharper disable once UnusedMember.Local, InconsistentNaming
		ResourceElement IDataModelInfo.DataModelDescription { get { return Description; } }

		/// <exclude />
		[XmlIgnore]
		[DiffIgnore]
		[Browsable( false )]
		// ReSharper disable once UnusedMember.Local, InconsistentNaming
		Version IDataModelInfo.MaxVersion {
			// Takes the highest version rather than the last entry, so it does not rely on entries
			// being sorted.
			get { return UpdateVersions.Count == 0 ? null : UpdateVersions.Select( node => node.Version ).Max(); }
		}

		// ReSharper disable once UnusedMember.Local, InconsistentNaming
		IEnumerable<KeyValuePair<Version, ResourceElement>> IDataModelInfo.GetVersions() {
			return UpdateVersions.Select( node => new KeyValuePair<Version, ResourceElement>( node.Version, node.Description ) );
		}

		// ReSharper disable once UnusedMember.Local, InconsistentNaming
		VersionGraph IDataModelInfo.GetVersionGraph() {
			return this;
		}

		#endregion // Collection of UpdateVersionNode
	}
}
