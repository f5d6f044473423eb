using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Update.Properties;
using Autodesk.Map.IM.Update.Xml.Utils;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Update
{
	/// <summary>
	/// Interface for Document-Structure-Update Module<br/>
	/// All DocumentStructureUpdatePlugIns can be found and instantiated in the implementing assembly
	/// </summary>
	public abstract class DocumentStructureUpdatePlugIn : IDisposable
	{
		private TBConnection connection;
		private DocumentStructure documentStructure;
		private List<DocumentStructureUpdateVersionBase> versionStepCache;

		private static readonly ILog logger = LogManager.GetLogger(
			System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Returns the Data Model Code of the Data Model which is handled by this DocumentStructureUpdatePlugIn.
		/// Every DataModel which is inserted into the Database has such a Data Model Code
		/// </summary>
		[CanBeNull]
		public abstract DMCodeNumber DataModelCode { get; }

		/// <summary>
		/// Returns human readable description of the Data Model code which is handled by the DocumentStructureUpdatePlugIns.
		/// Preferred language is English. If null is returned then the Data Model Code should be displayed
		/// </summary>
		[CanBeNull]
		public abstract string DataModelCodeText { get; }

		/// <summary>
		/// Performs an initialization of the DocumentStructureUpdatePlugIn instance.<br/>
		/// This method is called right after an instance of the DocumentStructureUpdatePlugIn was instantiated
		/// </summary>
		public virtual void Init()
		{
		}

		/// <summary>
		/// Gets (and sets) the TBConnection instance of the TerraBuild document that has to be updated.
		/// <para/>
		/// Derived DocumentStructureUpdatePlugIn subtypes can get the TBConnection with the inherited GetTBConnection() function.
		/// <para/>
		/// The value can only be set once and the value needs to be non-null.
		/// </summary>
		/// <exception cref="ArgumentNullException">Throws an exception if the value is set to null.</exception>
		/// <exception cref="ArgumentException">Throws an exception if a different value is already set.</exception>
		[CanBeNull]
		public TBConnection TBConnection
		{
			get { return connection; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				// Setting the same instance again is allowed. Only a different connection is
				// rejected, so the document cannot change once set.
				if (connection != null && connection != value)
				{
					throw new ArgumentException(
						"A different document is already set. Can't set another document instance.",
						"value");
				}
				connection = value;
			}
		}

		/// <summary>
		/// Returns an instance of a class which provides a method to create common document nodes like Layer
		/// or DataModel, which may be used in a DocumentStructure Update Version to set the same values in
		/// all future and existing FubDe Documents.
		/// </summary>
		[CanBeNull]
		public virtual CommonNodeHelper CommonNodeHelper { get; set; }

		/// <summary>
		/// Returns a fallback to Resource CaptionPrefixWhenExists if the caption prefix can't be found
		/// </summary>
		[CanBeNull]
		public virtual string CaptionPrefixFallback
		{
			get { return Resources.CaptionPrefixWhenExists; }
		}

		/// <summary>
		/// Returns assembly directory of the current type
		/// </summary>
		[NotNull]
		public DirectoryInfo AssemblyDirectory
		{
			get
			{
				// Assembly.Location is empty for assemblies loaded from bytes, so Uri construction
				// or the IsFile check fails in that case.
				var assemblyUri = new Uri(GetType().Assembly.Location);
				if (!assemblyUri.IsFile)
				{
					throw new NotSupportedException();
				}
				
				var result = new FileInfo(assemblyUri.LocalPath).Directory;
				return result;
			}
		}

		/// <summary>
		/// Gets the document structure representing the Document this PlugIn is operating on.
		/// </summary>
		[NotNull]
		protected DocumentStructure DocumentStructure
		{
			get
			{
				// This is built lazily on first use and then kept. CaptionPrefixFallback and
				// CommonNodeHelper are read only at that moment, so changing them later has no
				// effect here.
				if (documentStructure == null)
				{
					if (TBConnection == null)
					{
						throw new InvalidOperationException(
							"The TBConnection property has to be assigned before this property can be get.");
					}
					var result = new DocumentStructure();
					result.Init(TBConnection, CaptionPrefixFallback, CommonNodeHelper);
					documentStructure = result;
				}
				return documentStructure;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the visibility of the PlugIn.<br/>
		/// Default is true
		/// </summary>
		public virtual bool IsVisible
		{
			get { return true; }
		}

		/// <summary>
		/// Occurs before a structure update is applied.
		/// </summary>
		/// <remarks>
		/// This event is called from the <see cref="UpdateDocumentStructure"/> method
		/// in between the <see cref="FireBeforeAllVersionsUpdating"/> and
		/// the <see cref="FireAfterAllVersionsUpdated"/> calls and before
		/// each update version step.
		/// </remarks>
		/// <seealso cref="BeforeAllVersionsUpdating"/>
		/// <seealso cref="AfterVersionUpdated"/>
		/// <seealso cref="UpdateDocumentStructure"/>
		public event EventHandler<UpdateVersionEventArgs> BeforeVersionUpdating;

		/// <summary>
		/// Occurs after a structure update has been applied.
		/// </summary>
		/// <remarks>
		/// This event is called from the <see cref="UpdateDocumentStructure"/> method
		/// in between the <see cref="FireBeforeAllVersionsUpdating"/> and
		/// the <see cref="FireAfterAllVersionsUpdated"/> calls and after
		/// each update version step.
		/// </remarks>
		/// <seealso cref="AfterAllVersionsUpdated"/>
		/// <seealso cref="BeforeVersionUpdating"/>
		/// <seealso cref="UpdateDocumentStructure"/>
		public event EventHandler<UpdateVersionEventArgs> AfterVersionUpdated;

		/// <summary>
		/// Occurs before multiple structure updates are applied.
		/// </summary>
		/// <remarks>
		/// This event is called from the <see cref="UpdateDocumentStructure"/> method
		/// before the individual steps are applied.
		/// </remarks>
		/// <seealso cref="BeforeVersionUpdating"/>
		/// <seealso cref="AfterAllVersionsUpdated"/>
		/// <seealso cref="UpdateDocumentStructure"/>
		public event EventHandler<UpdateVersionEventArgs> BeforeAllVersionsUpdating;

		/// <summary>
		/// Occurs after multiple structure updates have been applied.
		/// </summary>
		/// <remarks>
		/// This event is called from the <see cref="UpdateDocumentStructure"/> method
		/// at the end of the update process.
		/// </remarks>
		/// <seealso cref="AfterVersionUpdated"/>
		/// <seealso cref="BeforeAllVersionsUpdating"/>
		/// <seealso cref="UpdateDocumentStructure"/>
		public event EventHandler<UpdateVersionEventArgs> AfterAllVersionsUpdated;

		/// <summary>
		/// Fires the <see cref="BeforeVersionUpdating"/> event.
		/// </summary>
		/// <param name="oldVersion">The previous list entry, or 0.0.0 if none exists.</param>
		/// <param name="newVersion">The current list entry to update to.</param>
		/// <exception cref="ArgumentNullException">
		/// <para>Throws an exception if <paramref name="oldVersion"/> is <see langword="null"/>.</para>
		/// <para>Throws an exception if <paramref name="newVersion"/> is <see langword="null"/>.</para>
		/// </exception>
		[BlameCallerForException(typeof(ArgumentNullException))]
		protected void FireBeforeVersionUpdating([NotNull] VersionNumber oldVersion, [NotNull] VersionNumber newVersion)
		{
			if (BeforeVersionUpdating != null)
			{
				BeforeVersionUpdating(this, new UpdateVersionEventArgs(oldVersion, newVersion));
			}
		}

		/// <summary>
		/// Fires the <see cref="AfterVersionUpdated"/> event.
		/// </summary>
		/// <param name="oldVersion">The previous list entry, or 0.0.0 if none exists.</param>
		/// <param name="newVersion">The current list entry to update to.</param>
		/// <exception cref="ArgumentNullException">
		/// <para>Throws an exception if <paramref name="oldVersion"/> is <see langword="null"/>.</para>
		/// <para>Throws an exception if <paramref name="newVersion"/> is <see langword="null"/>.</para>
		/// </exception>
		[BlameCallerForException(typeof(ArgumentNullException))]
		protected void FireAfterVersionUpdated([NotNull] VersionNumber oldVersion, [NotNull] VersionNumber newVersion)
		{
			if (AfterVersionUpdated != null)
			{
				AfterVersionUpdated(this, new UpdateVersionEventArgs(oldVersion, newVersion));
			}
		}

		/// <summary>
		/// Fires the <see cref="BeforeAllVersionsUpdating"/> event.
		/// </summary>
		/// <param name="firstVersion">The current version before the update.</param>
		/// <param name="lastVersion">The latest version to update to.</param>
		/// <exception cref="ArgumentNullException">
		/// <para>Throws an exception if <paramref name="firstVersion"/> is <see langword="null"/>.</para>
		/// <para>Throws an exception if <paramref name="lastVersion"/> is <see langword="null"/>.</para>
		/// </exception>
		[BlameCallerForException(typeof(ArgumentNullException))]
		protected void FireBeforeAllVersionsUpdating([NotNull] VersionNumber firstVersion, [NotNull] VersionNumber lastVersion)
		{
			if (BeforeAllVersionsUpdating != null)
			{
				BeforeAllVersionsUpdating(this, new UpdateVersionEventArgs(firstVersion, lastVersion));
			}
		}

		/// <summary>
		/// Fires the <see cref="AfterAllVersionsUpdated"/> event.
		/// </summary>
		/// <param name="firstVersion">The version before the update.</param>
		/// <param name="lastVersion">The version after the update.</param>
		/// <exception cref="ArgumentNullException">
		/// <para>Throws an exception if <paramref name="firstVersion"/> is <see langword="null"/>.</para>
		/// <para>Throws an exception if <paramref name="lastVersion"/> is <see langword="null"/>.</para>
		/// </exception>
		[BlameCallerForException(typeof(ArgumentNullException))]
		protected void FireAfterAllVersionsUpdated([NotNull] VersionNumber firstVersion, [NotNull] VersionNumber lastVersion)
		{
			if (AfterAllVersionsUpdated != null)
			{
				AfterAllVersionsUpdated(this, new UpdateVersionEventArgs(firstVersion, lastVersion));
			}
		}

		/// <summary>
		/// Returns a value indicating whether the license of the PlugIn is available or not.
		/// </summary>
		public virtual bool LicenseAvailable()
		{
			return true;
		}

		/// <summary>
		/// Returns a value indicating whether the PlugIn or Module is available for the specified connection.
		/// <para/>
		/// For example a Report Module may react on this method and use it to return true or false depending
		/// on whether the connection contains the specific report template or not.
		/// </summary>
		/// <param name="connectionIdentifier">The connection identifier to use when checking the availability.</param>
		public virtual bool IsModuleAvailable([NotNull] ConnectionIdentifier connectionIdentifier)
		{
			return true;
		}

		/// <summary>
		/// Returns a value indicating whether the Module represented by this PlugIn instance
		/// is compatible with the modules passed into this method
		/// </summary>
		/// <param name="updatePlugIns">
		/// All Update PlugIn instances from loaded Modules (including the PlugIn instance this method is called on)
		/// <para/>
		/// Order does not have any meaning. The PlugIns are ordinary ordered by creation anyway.
		/// <para>
		/// NULL must not be passed!
		/// </para>
		/// </param>
		/// <param name="errorMessage">
		/// Is filled with a helpful message if the method returns false (optional)
		/// </param>
		/// <exception cref="ArgumentNullException">Throws an exception if the argument is <see langword="null"/>.</exception>
		public virtual bool IsCompatible([NotNull] List<DocumentStructureUpdatePlugIn> updatePlugIns, [CanBeNull] out string errorMessage)
		{
			if (updatePlugIns == null)
			{
				throw new ArgumentNullException("updatePlugIns");
			}
			errorMessage = null;
			return IsCompatible(updatePlugIns);
		}

		/// <summary>
		/// Returns a value indicating whether the Module represented by this PlugIn instance
		/// is compatible with the modules passed into this method
		/// </summary>
		/// <param name="updatePlugIns">
		/// All Update PlugIn instances from loaded Modules (including the PlugIn instance this method is called on)
		/// <para/>
		/// Order does not have any meaning. The PlugIns are ordinary ordered by creation anyway.
		/// <para>
		/// NULL must not be passed!
		/// </para>
		/// </param>
		/// <exception cref="ArgumentNullException">Throws an exception if the argument is <see langword="null"/>.</exception>
		public virtual bool IsCompatible([NotNull] List<DocumentStructureUpdatePlugIn> updatePlugIns)
		{
			if (updatePlugIns == null)
			{
				throw new ArgumentNullException("updatePlugIns");
			}
			return true;
		}

		/// <summary>
		/// Category of PlugIn<br/>
		/// Used for sorting modules depending by category
		/// </summary>
		public virtual CategoryType Category()
		{
			return CategoryType.Module;
		}

		/// <summary>
		/// Returns a value indicating whether the structure updates are applied by default.
		/// <para/>
		/// This is true for data model plugins but false for module plugins
		/// and any other plugins which are not applied by default.
		/// </summary>
		public virtual bool IsAppliedByDefault { get { return false; } }

		/// <summary>
		/// Returns a version number representing the current structure version of the corresponding Data Model in a TerraBuild document 
		/// </summary>
		/// <returns>
		/// Returns 0.0.0 if the version number can't be determined
		/// </returns>
		/// <exception cref="InvalidOperationException">
		/// <para>Throws an exception if the <see cref="TBConnection"/> property has not been set.</para>
		/// <para>Throws an exception if no <see cref="DataModelCode"/> is set.</para>
		/// </exception>
		[NotNull]
		public virtual VersionNumber GetCurrentVersion()
		{
			if (TBConnection == null)
			{
				throw new InvalidOperationException("The connection has to be assigned before current version can be get.");
			}
			Autodesk.Map.IM.Data.Version version;
			// If the plugin handles a TerraBuild data-model, then the version information is looked up in the [Versions] table
			if (DataModelCode != null)
			{
				// Try to get version from Versions collection
				Versions versions;
				// The cached collection on the connection is preferred. Otherwise building one
				// reads the database each call.
				if (TBConnection.Versions != null)
				{
					versions = TBConnection.Versions;
				}
				else
				{
					// This creates a new Versions collection and takes some time (must read database)
					versions = new Versions(TBConnection);
				}
				// A document with no row for this code yields null here, which becomes 0.0.0
				// below. The first step then applies, since any step above 0.0.0 counts as newer.
				version = versions[DataModelCode];
			}
			else
			{
				throw new InvalidOperationException(Resources.msgNoDataModelCode);
			}

			// If the [Versions] table was empty, the first structure update has to be 0.0.0 to be 1.0.0
			return version != null ? version.VersionNumber : new VersionNumber(0, 0, 0);
		}

		/// <summary>
		/// Returns the current version date as displayed in the Versions Dialog.
		/// </summary>
		/// <exception cref="InvalidOperationException">
		/// <para>Throws an exception if the <see cref="TBConnection"/> property has not been set.</para>
		/// <para>Throws an exception if no <see cref="DataModelCode"/> is set.</para>
		/// </exception>
		public virtual DateTime GetCurrentVersionDate()
		{
			if (TBConnection == null)
			{
				throw new InvalidOperationException(
					"The connection has to be assigned before current version date can be get.");
			}
			if (DataModelCode != null)
			{
				// Like GetCurrentVersion, this prefers TBConnection.Versions and builds a new
				// collection when it is null.
				var version = (TBConnection.Versions ?? new Versions(TBConnection))[DataModelCode];
				if (version == null)
				{
					throw new InvalidOperationException(Resources.msgNoDataModelCodeInTable);
				}
				return version.VersionDate;
			}
			throw new InvalidOperationException(Resources.msgNoDataModelCode);
		}

		/// <summary>
		/// Returns a version number representing the latest DocumentstructureUpdateVersion of the DataModel plugin.
		/// If there are no version steps, this method returns null.
		/// </summary>
		[CanBeNull]
		public virtual VersionNumber GetLatestVersion()
		{
			var versions = GetRawVersionSteps();
			// GetRawVersionSteps is called again here, so the steps are fresh, uninitialised
			// instances that are never cached. This sort affects only this local list.
			versions.Sort((v1, v2) => v1.Version.CompareTo(v2.Version));
			// An empty step list gives null, which is the documented result.
			var latestVersion = versions.LastOrDefault();
			if (latestVersion == null)
			{
				return null;
			}
			return latestVersion.Version;
		}

		/// <summary>
		/// Returns a human readable text representing this elements.<br/>
		/// Default: returns <code>PlugIn.DataModelCodeText</code> property if there is a text<br/>
		/// otherwise returns <code>PlugIn.DataModelCode</code> property
		/// </summary>
		[NotNull]
		public override string ToString()
		{
			return !String.IsNullOrEmpty(DataModelCodeText)
					   ? String.Concat(DataModelCodeText, " (", DataModelCode, ")")
				 : DataModelCode != null ? DataModelCode.ToString() : base.ToString();
		}

		/// <summary>
		/// Compares DocumentStructureUpdatePlugIns with respect to their DataModelCode
		/// </summary>
		[Obsolete("Use the extension method Autodesk.Map.IM.Update.Extensions.Order() instead.")]
		public class Comparer : IComparer<DocumentStructureUpdatePlugIn>
		{
			private static Comparer instance;

			private Comparer()
			{
			}

			/// <summary>
			/// Returns an instance of the comparer of DocumentStructureUpdatePlugIns
			/// </summary>
			[NotNull]
			[Obsolete("Use the extension method Autodesk.Map.IM.Update.Extensions.Order() instead.")]
			public static Comparer Instance
			{
				get
				{
					if (instance == null)
					{
						instance = new Comparer();
					}
					return instance;
				}
			}

			/// <summary>
			/// Compares two DocumentStructureUpdatePlugIns based on their category and DataModelCode
			/// </summary>
			public int Compare([CanBeNull] DocumentStructureUpdatePlugIn x, [CanBeNull] DocumentStructureUpdatePlugIn y)
			{
				// Reference equality, so two null arguments also give 0.
				if (x == y)
				{
					return 0;
				}
				if (x == null)
				{
					return -1;
				}
				if (y == null)
				{
					return 1;
				}
				// Extensions sort before every other category. Two extensions, or two
				// non-extensions, fall through to the DataModelCode comparison.
				if (x.Category() == CategoryType.Extension)
				{
					// extensions go before other categories
					if (y.Category() != CategoryType.Extension)
					{
						return -1;
					}
				}
				else
				{
					if (y.Category() == CategoryType.Extension)
					{
						// other categories go after extensions
						return 1;
					}
				}
				if (null != x.DataModelCode)
				{
					// When only x has a code, this relies on DMCodeNumber.CompareTo handling a
					// null y.
					return x.DataModelCode.CompareTo(y.DataModelCode);
				}
				// module goes to the end!!
				if (null != y.DataModelCode)
				{
					// A plugin without a code sorts after one that has a code.
					return 1;
				}
				return 0;
			}
		} //Comparer

		/// <summary>
		/// Returns a DocumentStructureUpdateVersions object containing all DocumentStructureUpdateVersion methods to be applied on the connection.
		/// <para/>
		/// Derived classes usually override <see cref="GetRawVersionSteps"/> and don't use this method directly.
		/// </summary>
		/// <seealso cref="GetVersionSteps"/>
		/// <seealso cref="GetRawVersionSteps"/>
		[NotNull]
		[Obsolete("Use GetVersionSteps() instead. Subclasses should overwrite GetRawVersionSteps() instead.")]
		public virtual DocumentStructureUpdateVersions GetVersions()
		{
			var versions = new DocumentStructureUpdateVersions(this);
			foreach (var versionStep in GetVersionSteps())
			{
				versions.Add(versionStep);
			}
			return versions;
		}

		/// <summary>
		/// Returns the update version steps required to update the connected document to the latest version.
		/// <para/>
		/// Unlike <see cref="GetRawVersionSteps"/> the VersionStep Init() method is called on each returned element exactly once.
		/// </summary>
		/// <seealso cref="GetRawVersionSteps"/>
		[NotNull]
		public List<DocumentStructureUpdateVersionBase> GetVersionSteps()
		{
			// double-check locking
			var versions = versionStepCache;
			if (versions == null)
			{
				versions = GetRawVersionSteps();
				// Initialize the version steps
				versions.ForEach(versionStep => versionStep.Init(this));
				// Sort the version list
				versions.Sort((v1, v2) => v1.Version.CompareTo(v2.Version));

				// Of two threads filling the cache at once, only the first list is stored and both
				// return that one. Init is run on each discovered step before publishing, but a
				// lost race discards its own initialised copies.
				var read = Interlocked.CompareExchange(ref versionStepCache, versions, null);
				versions = read ?? versions;
			}
			return versions;
		}

		/// <summary>
		/// Returns all DocumentStructureUpdateVersions supported by the DataModelPlugin.
		/// <para/>
		/// The default implementation discovers DocumentStructureUpdateVersions implemented in the same assembly as the DataModelPlugin.
		/// </summary>
		[NotNull]
		protected virtual List<DocumentStructureUpdateVersionBase> GetRawVersionSteps()
		{
			return CollectAllStructureUpdateClasses();
		}

		/// <summary>
		/// Collects all document structure update classes
		/// that are in the same assembly as the PlugIn.
		/// </summary>
		/// <returns>A list of documentStructureUpdateVersionType instances.</returns>
		[NotNull]
		protected virtual List<DocumentStructureUpdateVersionBase> CollectAllStructureUpdateClasses()
		{
			return CollectAllStructureUpdateClasses(GetType().Assembly);
		}

		/// <summary>
		/// Collects all document structure update classes
		/// that are defined in the given assembly.
		/// </summary>
		/// <returns>A list of documentStructureUpdateVersionType instances.</returns>
		[NotNull]
		protected virtual List<DocumentStructureUpdateVersionBase> CollectAllStructureUpdateClasses([NotNull] System.Reflection.Assembly assembly)
		{
			if (assembly == null)
			{
				throw new ArgumentNullException("assembly");
			}

			var versionSteps = new List<DocumentStructureUpdateVersionBase>();
			// GetTypes throws ReflectionTypeLoadException if any type in the assembly cannot load,
			// and that aborts discovery.
			var types = assembly.GetTypes();
			foreach (var type in types)
			{
				if (!type.IsAbstract && type.IsSubclassOf(typeof(DocumentStructureUpdateVersionBase)))
				{
					// Non-public step types are skipped rather than created, and are only logged
					// at debug level.
					if (!type.IsVisible)
					{
						logger.DebugFormat("Type '{0}' can't be accessed from outside of the assembly.", type.FullName);
						continue;
					}
					// Only types with a public parameterless constructor become steps; others are
					// skipped with an info log.
					var ci = type.GetConstructor(new Type[] { });
					if (null == ci)
					{
						logger.InfoFormat("No constructor found with 0 parameters for '{0}'", type.FullName);
						continue;
					}
					var dsuv = (DocumentStructureUpdateVersionBase)ci.Invoke(new object[] { });
					versionSteps.Add(dsuv);
				}
			}
			return versionSteps;
		}

		/// <summary>
		/// Updates the document structure in all steps if neccessary
		/// </summary>
		/// <param name="status">
		/// A status display object that displays the progress of the current update.
		/// </param>
		/// <exception cref="ArgumentNullException">Throws an exception if <paramref name="status"/> is <see langword="null"/>.</exception>
		/// <exception cref="InvalidOperationException">Throws an exception if no <see cref="DataModelCode"/> is set.</exception>
		public virtual void UpdateDocumentStructure([NotNull] IStatusDisplay status)
		{
			if (status == null)
			{
				throw new ArgumentNullException("status");
			}
			if (DataModelCode == null)
			{
				throw new InvalidOperationException(Resources.msgNoDataModelCode);
			}
			// UPDATE DOCUMENT STRUCTURE
			var currentVersion = GetCurrentVersion();
			// Just override when we set the data-model version inside the versions
			var lastVersion = currentVersion;

			var statusDisplaySequence = new StatusDisplaySequence(status)
			{
				// If we maintain an internal set of steps, we can calculate our Maximum
				Maximum = 100
			};

			// The step list is sorted ascending by version, so the loops below visit older steps
			// first and lastVersion ends up as the highest version found.
			var versions = GetVersionSteps();
			for (var i = 0; i < versions.Count; i++)
			{
				// This pass only finds the target version for the early exit and for the
				// BeforeAllVersionsUpdating event; nothing is applied here.
				if (versions[i].Version > lastVersion)
				{
					lastVersion = versions[i].Version;
				}
			}

			// Nothing is newer than the stored version, so no events fire at all. With no steps,
			// lastVersion stays equal to currentVersion and we return here.
			if (!(lastVersion > currentVersion))
			{
				return;
			}
			FireBeforeAllVersionsUpdating(currentVersion, lastVersion);
			// Restore override
			lastVersion = currentVersion;

			for (var i = 0; i < versions.Count; i++)
			{
				// Cancelling between steps returns without firing AfterAllVersionsUpdated. Steps
				// already applied keep their recorded versions.
				if (statusDisplaySequence.CancelRequested)
				{
					return;
				}
				var versionStep = versions[i];
				// Only update versions steps that are younger than the current version
				if (currentVersion >= versionStep.Version)
				{
					continue;
				}
				// Just override when we set the data-model version inside the versions
				if (versionStep.Version > lastVersion)
				{
					lastVersion = versionStep.Version;
				}
				// Add task when we don't maintain a set of steps, and thus don't have a Maximum set above
				if (statusDisplaySequence.NumberOfTasks == 0)
				{
					statusDisplaySequence.AddEqualWeighedTasks(versions.Count - i, 1.0);
				}
				// The old version passed to the events is the previous list entry, not the stored
				// version, so it can be lower than currentVersion. The first list entry gets
				// 0.0.0.
				var prevVersion = i == 0 ? new VersionNumber(0, 0, 0) : versions[i - 1].Version;
				statusDisplaySequence.NextTask();
				// Check if we have to apply this version
				if (versionStep.UpdateCondition)
				{
					FireBeforeVersionUpdating(prevVersion, versionStep.Version);
					versionStep.UpdateStructure(statusDisplaySequence);
					// A cancel during the step returns before AfterVersionUpdated and before its
					// version is recorded, so that step is not written as applied.
					if (statusDisplaySequence.CancelRequested)
					{
						return;
					}
					FireAfterVersionUpdated(prevVersion, versionStep.Version);
				}
				// make sure the data-model row is present and set correctly otherwise (TBUpdater)
				versionStep.SetDataModelCodeVersion(DataModelCode);
			}
			// We've updated the structure data-model version inside the versions otherwise (TBUpdater)
			if (lastVersion > currentVersion)
			{
				// no need to log the update to the Versions dialog, this has been done when updating the version
				this.FireAfterAllVersionsUpdated(currentVersion, lastVersion);
			}
		}

		/// <summary>
		/// Used to query the preferred unit for a certain <paramref name="unitType"/>.
		/// </summary>
		/// <param name="unitType">The unit type to query the preferred unit for.</param>
		///	<returns>
		/// The preferred unit from this plugin or null if this plugin does not suggest a unit.
		/// </returns>
		public virtual MeasuringUnit? GetPreferredUnit(MeasuringUnitType unitType)
		{
			return null;
		}

		/// <summary>
		/// Add a DataModelCode Instance in the [DataModels] table
		/// Ensure that you are logged in the correct TerraBuilder-Document which you want to work in
		/// </summary>
		/// <param name="versionNumber">ie: This is also the DocStructureVersion (the current version number of the corresponding structure update class)</param>
		/// <param name="code">New DataModelCode</param>
		[Obsolete("Use other overload without the code parameter")]
		[DelegationMethod]
		public void AddDataModelCodeInformation([NotNull] VersionNumber versionNumber, [NotNull] DMCodeNumber code)
		{
			this.DocumentStructure.AddDataModelCodeInformation(
				versionNumber: versionNumber,
				code: code,
				dataModelName: null);
		}

		/// <summary>
		/// Add a DataModelCode Instance in the [DataModels] table.<br/>
		/// Ensure that you are logged in the correct TerraBuilder-Document which you want to work in
		/// </summary>
		/// <param name="versionNumber">ie: This is also the DocStructureVersion (the current version number of the corresponding structure update class)</param>
		/// <param name="dataModelName">The DataModelName to set in the DataModels table or null if the default data model name should be used</param>
		/// <exception cref="InvalidOperationException">Throws an exception if no <see cref="DataModelCode"/> is set.</exception>
		[DelegationMethod]
		public void AddDataModelCodeInformation([NotNull] VersionNumber versionNumber, [CanBeNull] string dataModelName = null)
		{
			if (this.DataModelCode == null)
			{
				throw new InvalidOperationException("The property DataModelCode must not return null when this method is called.");
			}
			if (string.IsNullOrEmpty(dataModelName))
			{
				// When DataModelCodeText is also null, the name falls back to an empty string, not
				// null.
				dataModelName = this.DataModelCodeText ?? String.Empty;
				// For file XML models, the file name is appended to the name. It is used only if
				// the result fits in 255 characters, otherwise the plain text is kept.
				if (this is FileXMLDocumentStructureUpdatePlugIn)
				{
					var fileName = Path.GetFileName(((FileXMLDocumentStructureUpdatePlugIn)this).FileName);
					var fileXMLDataModelName = String.Format(Resources.DataModelNameTemplateForFileXmlDataModels, dataModelName, fileName);
					if (fileXMLDataModelName.Length <= 255)
					{
						dataModelName = fileXMLDataModelName;
					}
				}
			}
			this.DocumentStructure.AddDataModelCodeInformation(
				versionNumber: versionNumber,
				code: this.DataModelCode,
				dataModelName: dataModelName);
		}

		/// <summary>
		/// Delete the DataModelCode - Instance from the [DataModels] Table
		/// </summary>
		/// <param name="code">DataModelCode</param>
		[Obsolete("Use other overload without the code parameter")]
		[DelegationMethod]
		public void DeleteDataModelCodeInformation([NotNull] DMCodeNumber code)
		{
			this.DocumentStructure.DeleteDataModelCodeInformation(code);
		}

		/// <summary>
		/// Delete the DataModelCode - Instance from the [DataModels] Table
		/// </summary>
		[DelegationMethod]
		public void DeleteDataModelCodeInformation()
		{
			// Unlike the add overload, a missing code is only logged and ignored here, not thrown.
			if (this.DataModelCode == null)
			{
				logger.DebugFormat("The property DataModelCode must not return null when this method is called. Type: '{0}'", this.GetType().FullName);
				return;
			}
			this.DocumentStructure.DeleteDataModelCodeInformation(this.DataModelCode);
		}

		#region Implementation of IDisposable

		/// <summary>
		/// Can be implemented to free resources
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Can be implemented to free resources
		/// </summary>
		/// <param name="disposing">
		/// TRUE if called within a 'using' block<br/>
		/// FALSE if called from the destructor
		/// </param>
		protected virtual void Dispose(bool disposing)
		{
		}

		#endregion Implementation of IDisposable

		/// <summary>
		/// Used as EventArgs for events raised from within the <see cref="DocumentStructureUpdatePlugIn"/> related to updating the structure.
		/// </summary>
		public class UpdateVersionEventArgs : EventArgs
		{
			private readonly VersionNumber oldVersion;
			private readonly VersionNumber newVersion;

			/// <summary>
			/// Initializes a new instance of the <see cref="UpdateVersionEventArgs"/> class.
			/// </summary>
			/// <param name="oldVersion">The previous version that the structure was on.</param>
			/// <param name="newVersion">The new version that the structure got upgraded to.</param>
			/// <exception cref="ArgumentNullException">
			/// <para>Throws an exception if <paramref name="oldVersion"/> is <see langword="null"/></para>
			/// <para>Throws an exception if <paramref name="newVersion"/> is <see langword="null"/></para>
			/// </exception>
			public UpdateVersionEventArgs([NotNull] VersionNumber oldVersion, [NotNull] VersionNumber newVersion)
			{
				if (null == oldVersion)
				{
					throw new ArgumentNullException("oldVersion");
				}
				if (null == newVersion)
				{
					throw new ArgumentNullException("newVersion");
				}
				this.oldVersion = oldVersion;
				this.newVersion = newVersion;
			}

			/// <summary>
			/// Gets the previous version.
			/// </summary>
			[NotNull]
			public VersionNumber OldVersion
			{
				get { return oldVersion; }
			}

			/// <summary>
			/// Gets the new version.
			/// </summary>
			[NotNull]
			public VersionNumber NewVersion
			{
				get { return newVersion; }
			}
		} //UpdateVersionEventArgs
	} //DocumentStructureUpdatePlugIn
} //Autodesk.Map.IM.Update
