using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.Update.Xml.Utils;
using Version = System.Version;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update
{
	/// <summary>
	/// A base implementation of a plug-in that updates a data model from one version to another.
	/// </summary>
	/// <remarks>
	/// This updater will be provided by data model owners and needs to stick to the bits provided
	/// by the data model owners.
	/// </remarks>
	public abstract class XmlBasedDocumentStructureUpdatePlugIn : DocumentStructureUpdatePlugIn
	{
		private ResourceTranslator _dataModelResourceTranslator;
		private IDataModelInfo _dataModelInfo;


		/// <summary>
		/// Standard constructor
		/// </summary>
		/// <remarks>
		/// In order to work properly (e.g. get version information from the XML definition file for
		/// version we have to initialize the <see cref="_dataModelInfo"/> field with the information
		/// from the actual definition XML. To this method those informations are loaded directly from
		/// the XML but you can access them later by accessing <see cref="DataModelInfo"/>.
		/// </remarks>
		protected XmlBasedDocumentStructureUpdatePlugIn()
		{ }


		/// <summary>
		/// Constructor giving the general data model information.
		/// </summary>
		/// <param name="dataModelInfo">the general data model information.</param>
		protected XmlBasedDocumentStructureUpdatePlugIn([NotNull] IDataModelInfo dataModelInfo)
		{
			if (dataModelInfo == null)
			{
				throw new ArgumentNullException("dataModelInfo");
			}

			_dataModelInfo = dataModelInfo;
		}


		/// <summary>
		/// Constructor giving the XML version graph.
		/// </summary>
		/// <param name="versionGraph">the XML version graph</param>
		protected XmlBasedDocumentStructureUpdatePlugIn([NotNull] VersionGraph versionGraph)
		{
			if (versionGraph == null)
			{
				throw new ArgumentNullException("versionGraph");
			}

			_dataModelInfo = versionGraph;
		}


		/// <inheritdoc/>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					// The field is cleared before disposal, so a second Dispose call finds null
					// and does nothing.
					IDataModelInfo dataModelInfo = this._dataModelInfo;
					this._dataModelInfo = null;
					if (dataModelInfo != null)
					{
						CommonNodeHelper commonNodeHelper = CommonNodeHelper;
						if (commonNodeHelper != null)
						{
							commonNodeHelper.UnRegisterDataModelInfo(dataModelInfo);
						}

						((IDisposable)dataModelInfo).Dispose();
					}
				}
			}
			finally
			{
				// The base dispose runs even if unregistering or disposing the info throws.
				base.Dispose(disposing);
			}
		}


		#region Base class overrides

		/// <inheritdoc/>
		public override string CaptionPrefixFallback => DataModelInfo.CaptionPrefixFallback;

		/// <inheritdoc/>
		public override CommonNodeHelper CommonNodeHelper
		{
			get
			{
				return base.CommonNodeHelper;
			}
			set
			{
				// The data model info is unregistered from the old helper before it is registered
				// with the new one, so it is never registered with both.
				if (base.CommonNodeHelper != null)
				{
					base.CommonNodeHelper.UnRegisterDataModelInfo(DataModelInfo);
				}

				if (value != null)
				{
					value.RegisterDataModelInfo(DataModelInfo);
				}

				base.CommonNodeHelper = value;
			}
		}

		/// <inheritdoc/>
		public override DMCodeNumber DataModelCode => DataModelInfo.DataModelCode;


		/// <inheritdoc/>
		public override string DataModelCodeText
		{
			get
			{
				// This reads the field directly and does not load the XML, so it can fail if
				// DataModelInfo has not been loaded yet.
				ResourceElement descr = _dataModelInfo.DataModelDescription;
				if (descr == null)
				{
					return null;
				}


				return DataModelResourceTranslator.GetLocalizedString(descr);
			}
		}

		#endregion

		#region Public Properties


		/// <summary>
		/// Collection of data model codes that need to be present when this plug-in is loaded.
		/// </summary>
		[NotNull]
		public ICollection<DMCodeNumber> RequiredDataModelCodes => DataModelInfo.RequiredDataModelCodes;


		/// <summary>
		/// Returns the resource translator that will give me the localizations for the
		/// service area update plug-in.
		/// </summary>
		[NotNull]
		protected internal ResourceTranslator DataModelResourceTranslator
		{
			get
			{
				// The translator is created once, on first access. GetDataModelResourceManager may
				// return null, and that null is passed to the translator unchanged.
				if (_dataModelResourceTranslator == null)
				{
					CultureInfo resourceCulture;
					ResourceManager rM = GetDataModelResourceManager(out resourceCulture);

					_dataModelResourceTranslator = new ResourceTranslator(rM, resourceCulture);
				}

				return _dataModelResourceTranslator;
			}
		}


		/// <summary>
		/// Has information that are common to every data model.
		/// </summary>
		[NotNull]
		public IDataModelInfo DataModelInfo
		{
			get
			{
				// The XML is loaded lazily on first access. If loading fails, the field stays
				// unset, so the next access tries again.
				if (_dataModelInfo == null)
				{
					// note that we don't map the class instances here because in the later mapped nodes
					// the information about virtual nodes would be deleted because those are non-persisted
					// fields.

					if (!VersionGraph.TryLoadSimple(GetXmlStream(), out _dataModelInfo))
					{
						throw new InvalidOperationException("Cannot read an XML based data model out of the returned XML resource stream " +
															"(see return value of GetXmlStructurePath).");
					}
				}

				return _dataModelInfo;
			}
		}


		/// <summary>
		/// Direct access to the XML version graph
		/// </summary>
		[NotNull]
		protected VersionGraph VersionGraph => DataModelInfo.GetVersionGraph();


		/// <summary>
		/// Switches off the doPreAfterEventCalling algorithm, so it's everything to each step.
		/// should only be used for the data model update plug-in (development tool) because faster
		/// version step times will occur when the algorithm is turned off.
		/// </summary>
		public bool SwitchOffCondensingVersionSteps { get; set; }
		#endregion

		#region Public methods

		/// <inheritdoc/>
		public override VersionNumber GetLatestVersion()
		{
			VersionNumber latestVer = (VersionNumber)DataModelInfo.MaxVersion;
			VersionNumber maxVer = null;

			ICollection<DocumentStructureUpdateVersionBase> conventionalSteps = GetConventionalStructureVersions();
			if (conventionalSteps != null && conventionalSteps.Count > 0)
			{
				// The result combines the XML maximum with the code-defined steps. Whichever is
				// higher wins, and at least one of them must exist.
				maxVer = conventionalSteps.Select(step => step.Version).Max();
			}

			if (latestVer == null && maxVer == null)
			{
				throw new InvalidOperationException("The data model needs to contain at least one update version.");
			}

			if (latestVer == null)
			{
				return maxVer;
			}

			if (maxVer == null)
			{
				return latestVer;
			}

			if (latestVer > maxVer)
			{
				return latestVer;
			}

			return maxVer;
		}


		/// <inheritdoc/>
		protected override List<DocumentStructureUpdateVersionBase> GetRawVersionSteps()
		{
			// The version steps are created against the connection, so it must be assigned before
			// they can be built.
			if (TBConnection == null)
			{
				throw new InvalidOperationException("The connection has to be assigned before versions can be get.");
			}

			List<XmlBasedDocumentStructureVersion> xmlBasedVersions = new List<XmlBasedDocumentStructureVersion>();
			foreach (UpdateVersionNode verNode in VersionGraph.UpdateVersions)
			{
				xmlBasedVersions.Add(XmlBasedDocumentStructureVersion.Create(verNode, this));
			}

			ICollection<DocumentStructureUpdateVersionBase> conventionalVersions = GetConventionalStructureVersions() ??
												new List<DocumentStructureUpdateVersionBase>(0);
			List<DocumentStructureUpdateVersionBase> updVersions = AssembleUpdateVersions(xmlBasedVersions, conventionalVersions);

			return updVersions;
		}

		/// <inheritdoc />
		public override void UpdateDocumentStructure([NotNull] IStatusDisplay status)
		{
			if (status == null)
			{
				throw new ArgumentNullException("status");
			}

			List<DocumentStructureUpdateVersionBase> allStructureUpdateVersions = GetVersionSteps();

			// This takes the first step without a count check. An empty step list throws here.
			allStructureUpdateVersions[0].SendUpdateInfoMessage(Autodesk.Map.IM.Update.Properties.Resources.LoadingXmlDataModel);

			VersionNumber currentVersion = GetCurrentVersion();
			// This starts equal to the installed version, so the check below fires the
			// all-versions events only if some step is actually newer.
			VersionNumber latestVersion = currentVersion;
			List<DocumentStructureUpdateVersionBase> updateVersions = PrepareVersionsForUpdate(currentVersion);
			if (updateVersions.Count == 0)
			{ // version is up to date
				return;
			}

			for (int i = 0; i < updateVersions.Count; i++)
			{
				if (updateVersions[i].Version > latestVersion)
				{
					latestVersion = updateVersions[i].Version;
				}
			}

			// call the before all updating event
			if (latestVersion > currentVersion)
			{
				FireBeforeAllVersionsUpdating(currentVersion, latestVersion);
				// This is reset so the loop can track the highest version actually reached. A
				// cancel leaves it unused, because the after-all event is then skipped.
				latestVersion = currentVersion;
			}
			else
			{
				return;
			}

			//==============================================================================
			// Go through all required update steps
			//==============================================================================

			StatusDisplaySequence tasks = new StatusDisplaySequence(status);
			tasks.Maximum = 100;
			// Each step gets an equal share of the 100-unit progress range. For example, 4 steps
			// get 25 units each.
			tasks.AddEqualWeighedTasks(updateVersions.Count, 1);

			for (int i = 0; i < updateVersions.Count; i++)
			{
				// Cancellation is checked before each step and again after the step runs. A
				// cancelled update skips the remaining after events and the version write.
				if (tasks.CancelRequested)
				{
					return;
				}

				DocumentStructureUpdateVersionBase versionStep = updateVersions[i];

				if (versionStep.Version > latestVersion)
				{
					latestVersion = versionStep.Version;
				}

				VersionNumber predecessorVersion;
				// The first step starts from the installed version. Later steps start from the
				// previous step's version, which after merging may skip intermediate versions.
				if (i == 0)
				{
					predecessorVersion = currentVersion;
				}
				else
				{
					predecessorVersion = updateVersions[i - 1].Version;
				}

				tasks.NextTask();

				FireBeforeVersionUpdating(predecessorVersion, versionStep.Version);

				versionStep.UpdateStructure(tasks);


				if (tasks.CancelRequested)
				{ // no error is shown because it can be cancelled on purpose
					return;
				}

				FireAfterVersionUpdated(predecessorVersion, versionStep.Version);

				// The version is saved after each completed step, so an interrupted update resumes
				// after the last finished step.
				SetDataModelCodeVersion(versionStep, versionStep.Version); // set version, if not already done in an account plug-in.
			}

			//==============================================================================
			// Call the after all updating event
			//==============================================================================
			if (latestVersion > currentVersion)
			{
				FireAfterAllVersionsUpdated(currentVersion, latestVersion);
			}
		}


		/// <inheritdoc/>
		public override bool IsCompatible([NotNull] List<DocumentStructureUpdatePlugIn> updatePlugIns, [CanBeNull] out string errorMessage)
		{
			if (updatePlugIns == null)
			{
				throw new ArgumentNullException("updatePlugIns");
			}

			// This is a copy, so removing entries does not touch RequiredDataModelCodes. Remove
			// drops one occurrence per plug-in.
			List<DMCodeNumber> missingModels = new List<DMCodeNumber>(RequiredDataModelCodes);

			foreach (DocumentStructureUpdatePlugIn updatePlugIn in updatePlugIns)
			{
				missingModels.Remove(updatePlugIn.DataModelCode);
			}

			if (missingModels.Count > 0)
			{
				StringBuilder payloadComponent = new StringBuilder();
				foreach (DMCodeNumber missingModel in missingModels)
				{
					payloadComponent.Append(missingModel).Append(", ");
				}

				// This is only reached with at least one missing code, so the trailing separator
				// always exists.
				payloadComponent.Length -= 2;// remove last ", "
				errorMessage = string.Format(CultureInfo.CurrentCulture,
					Autodesk.Map.IM.Update.Properties.Resources.ErrorMessageRequiredDataModelMissing,
												DataModelCodeText, DataModelCode, payloadComponent);
			}
			else
			{
				errorMessage = null;
			}

			return missingModels.Count == 0;
		}

		#endregion

		#region Protected properties and methods

		/// <summary>
		/// Gets the <see cref="ResourceManager"/> for the specific data model solution.
		/// 
		/// </summary>
		/// <param name="resourceCulture">the <see cref="CultureInfo"/> for the data model solution or null,
		/// if the data model solution uses the invariant culture (english US). The reference culture of the
		/// resources is set to the current UI culture, if resources are available for that culture. Otherwise
		/// english US is used.</param>
		/// <returns>
		/// a <see cref="ResourceManager"/> or null, if <paramref name="resourceCulture"/> was set to null
		/// (meaning that the data model solution doesn't use localization resources).
		/// </returns>
		/// <remarks>
		/// This method uses the data model information from the XML to guess in which manifest
		/// resource file the data model solution's specific resources are. It returns null or iterates
		/// over all manifest files: That's not as elegant as referencing the specific assembly but does
		/// not force the plug-in to reference v. v. On the other hand: Realize that once you have found
		/// the correct assembly you might be at the wrong end:
		/// Not every data model solution compiles all its resources into a single static Resources class...
		/// </remarks>
		[CanBeNull]
		protected virtual ResourceManager GetDataModelResourceManager([CanBeNull] out CultureInfo resourceCulture)
		{
			resourceCulture = null;
			string rESXName = DataModelInfo.LocalizationResourceFileName;

			// Translate a *.RESX filename from the schema definition into a *.RESOURCES filename:
			if (!string.IsNullOrEmpty(rESXName) && rESXName.EndsWith(".resx", StringComparison.Ordinal))
			{
				rESXName = Path.GetFileName(rESXName);
				rESXName = "." + rESXName.Substring(0, rESXName.LastIndexOf(".resx", StringComparison.OrdinalIgnoreCase)) + ".resources";
			}
			else
			{
				rESXName = ".DBResources.resources";
			}

			Assembly main = GetType().Assembly;
			foreach (string rsName in main.GetManifestResourceNames())
			{
				if (rsName.EndsWith(rESXName, StringComparison.OrdinalIgnoreCase))
				{
					// translate from the full manifest name to the root namespace without the resource file name at all:
					string rM = rsName.Substring(0, rsName.LastIndexOf(".resources", StringComparison.OrdinalIgnoreCase));
					return new ResourceManager(rM, main);
				}
			}

			// found no manifest resource, it seems that the data model does not use localized resources:
			return null;
		}


		/// <summary>
		/// Gets the path to the complete XML structure information.
		/// </summary>
		/// <param name="xmlStructureUpdateFile">is going to be assigned with the <see cref="FileInfo"/> to the full qualified
		/// xml structure update file.</param>
		/// <param name="fullQualifiedXmlStructureUpdateResourceName">[out] is going to be assigned with the full qualified resource name
		/// of the xml structure. This value will not be used if <paramref name="xmlStructureUpdateFile"/> has been set.</param>
		/// <remarks>
		/// There are several ways to work with variant data models:
		/// <list type="bullet">
		///		<item><description>all data models (a version might span over many data models, depending on which components a
		///		customer uses), are kept within a single XML file. This requires to dynamically load the XML
		///		when GetXmlStructurePath is called. It is proposed to either save the complete XML definition within the
		///		dll or the plug-in using the XML to a directory that has no special privileges. This can be up to 2 MB
		///		of XML information.</description></item>
		///		<item><description>the full structure information is loaded lazily</description></item>
		///		</list>
		///		If you want to load conventional updates (if there are some) you may override GetConventionalStructureVersions().
		///		v. v. if you override the AssembleUpdateVersions method: the ordering is in some parts performance critical.
		/// </remarks>
		protected virtual void GetXmlStructurePath([CanBeNull] out FileInfo xmlStructureUpdateFile,
			[CanBeNull] out string fullQualifiedXmlStructureUpdateResourceName)
		{
			xmlStructureUpdateFile = null;
			fullQualifiedXmlStructureUpdateResourceName = null;
		}

		/// <summary>
		/// Gets the version steps that are defined in code instead of the XML definition.
		/// </summary>
		/// <returns>the conventional version steps or null, if there are none.</returns>
		[CanBeNull]
		protected virtual ICollection<DocumentStructureUpdateVersionBase> GetConventionalStructureVersions()
		{
			return null;
		}

		/// <summary>
		/// Use this x-method to add the <see cref="XmlBasedStructureVersionEvents.BeforeStructureUpdate"/>/
		/// <see cref="XmlBasedStructureVersionEvents.AfterStructureUpdate"/> events to create special before/after updating
		/// calls for specific versions.
		/// </summary>
		/// <param name="versionEvents">method caller</param>
		/// <remarks>
		/// Do not write over an existing key inside this method, that will cause an exception ("duplicate key exception").
		/// The call of add (if the key already exists) is safe against null refernce exceptions.
		/// </remarks>
		protected virtual void AttachVersionEvents([NotNull] IDictionary<Version, XmlBasedStructureVersionEvents> versionEvents)
		{
		}

		/// <summary>
		/// Sets (by default <see cref="DocumentStructure.SetDataModelCodeVersion"/>) the current version number.
		/// This method will be called after every update version. If the data model version is stored somewhere
		/// else (via some special mechanism) this method can be overriden.
		/// </summary>
		/// <param name="documentStructure">the method caller</param>
		/// <param name="completedVersion">the version that has just been completed</param>
		protected virtual void SetDataModelCodeVersion([NotNull] DocumentStructure documentStructure, [NotNull] VersionNumber completedVersion)
		{
			documentStructure.SetDataModelCodeVersion(completedVersion, DataModelCode);
		}

		#endregion

		#region Private Implementation

		/// <summary>
		/// Gets the full <see cref="Stream"/> to the XML data model definition.
		/// </summary>
		/// <returns>the stream to the data model XML definition</returns>
		[NotNull]
		private Stream GetXmlStream()
		{
			FileInfo xmlStructureUpdateFile;
			string fullQualifiedXmlStructureUpdateResourceName;
			GetXmlStructurePath(out xmlStructureUpdateFile, out fullQualifiedXmlStructureUpdateResourceName);

			Stream result;
			// A file takes precedence over a resource name. If neither is set, an exception is
			// thrown.
			if (xmlStructureUpdateFile != null)
			{
				result = new FileStream(xmlStructureUpdateFile.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
			}
			else if (!string.IsNullOrEmpty(fullQualifiedXmlStructureUpdateResourceName))
			{
				// This returns null when no such resource exists, which is caught by the check
				// below.
				result = GetType().Assembly.GetManifestResourceStream(fullQualifiedXmlStructureUpdateResourceName);
			}
			else
			{
				throw new InvalidOperationException("The method GetXmlStructurePath has to set either 'xmlStructureUpdateFileName' " +
													"or 'fullQualifiedXmlStructureUpdateResourceName' in order to work.");
			}

			if (result == null)
			{
				throw new InvalidOperationException("Can't get a stream from the output parameters of the method GetXmlStructurePath.");
			}

			// Every stream goes through decompression, whichever source it came from.
			return CompressionHelper.DecompressStream(result);
		}


		/// <summary>
		/// Assembles the structure version steps.
		/// </summary>
		/// <param name="xmlBasedVersions">version steps defined in the XML</param>
		/// <param name="conventionalVersions">version steps defined in code</param>
		/// <returns>a list of found versions.</returns>
		[NotNull]
		private static List<DocumentStructureUpdateVersionBase> AssembleUpdateVersions([NotNull] IEnumerable<XmlBasedDocumentStructureVersion> xmlBasedVersions,
			[NotNull] IEnumerable<DocumentStructureUpdateVersionBase> conventionalVersions)
		{
			// XML steps come first, but that order is dropped by the sort below.
			List<DocumentStructureUpdateVersionBase> result = xmlBasedVersions.Cast<DocumentStructureUpdateVersionBase>().ToList();
			result.AddRange(conventionalVersions);

			// short cut for an empty list:
			if (result.Count == 0)
			{
				return result;
			}

			// The sort is ascending by version. The merging and the predecessor logic in
			// UpdateDocumentStructure both rely on this order.
			result.Sort((x, y) => x.Version.CompareTo(y.Version));


			// test the hypothesis that the sort did not produce any element that has a smaller or equal predecessor element:
			VersionNumber before = result[0].Version;
			for (int i = 1; i < result.Count; i++)
			{
				VersionNumber current = result[i].Version;

				// After sorting, a step that is not greater than the one before it means the same
				// version is defined twice, in XML, in code, or in both.
				if (before.CompareTo(current) >= 0)
				{
					throw new InvalidOperationException(
						string.Format("Found version {0} twice or more.", before));
				}

				before = current;
			}

			return result;
		}


		/// <summary>
		/// Prepares the update versions for update.
		/// 
		/// </summary>
		/// <param name="excludeVersionsSmallerOrEqual">The exclude versions smaller or equal.</param>
		/// <returns>a sorted by version information of update versions</returns>
		///<remarks>
		/// This method optimizes the updating by searching for XML based updates that can be condensed because
		/// they are designed consecutive. This condensing is important when e.g.:
		/// 2 structure changes are consecutive: VersionA-Change; VersionB-Change; and VersionC comes afterwards.
		/// If this method works properly the VersionA and VersionB are merged together, so that before performing
		/// the VersionA-Change the events are called before VersionC and NOT before and after VersionB and afterwards
		/// before and after VersionC. See the sequenceDiagram for more details.
		///
		/// The algorithm works right now that way: for example:
		///
		///		[VersionA-Change; Events x]; VersionB-Change; [VersionC - Change; Events y] - This is the default
		///		workflow: for every version there are 2 procedure calls: one for the structure-change, one for the
		///		event calling (events x/y). Events x/y are not analyzed. The condensing only works for plain structure
		///		changes: When VersionB is PreX or PostX no step is made and VersionB is removed from the update list.
		///
		///
		///		[VersionA- - Change]; VersionB-Change; [VersionC - Change; Events y] - The data model requires that
		///		VersionA and VersionB need to be merged because data model A expects VersionC to be available (in order
		///		to run the event y for example).
		///
		///		Conditions: Does VersionB have a PreX or a PostX version (anyways B has to be void of any events)?
		///		If this is false, B's steps are merged into A's steps.
		///
		///		[VersionA-Change; Events x]; VersionB - - Change; VersionC-Change; Events y] - This is the counter-
		///		part to the above example: events y can only be run before VersionB and not at VersionB.
		/// 
		/// Condensing is not possible in the following cases:
		/// - there are events at A and/or B and/or C versions. In that case it's unclear what has to be called when
		///   and the events could be called multiple times just in the wrong environment
		/// - B has n conditionals that match Event coverage in A and n conditionals that match event coverage in C.
		///   In order to condense the algorithm needs to be taught in what order to arrange conditional versions.
		/// </remarks>
		[NotNull]
		private List<DocumentStructureUpdateVersionBase> PrepareVersionsForUpdate([NotNull] VersionNumber excludeVersionsSmallerOrEqual)
		{
			// The full step list is fetched again here, so steps at or below the excluded version
			// are filtered inside the loop instead of up front.
			List<DocumentStructureUpdateVersionBase> defaultWorkflow = GetVersionSteps();
			HashMap<Version, XmlBasedStructureVersionEvents> versionEvents = GetVersionEvents(defaultWorkflow);

			var updateVersions = new List<DocumentStructureUpdateVersionBase>(defaultWorkflow.Count);

			// try to move as many structure changes as possible into a single update version:
			bool mustBeClonedBeforeChange = false;
			UpdateVersionNode currentNode = null;
			for (int i = 0; i < defaultWorkflow.Count; i++)
			{
				// Steps at or below the installed version are skipped. A step of exactly the
				// installed version is also skipped, because it has already run.
				if (excludeVersionsSmallerOrEqual.CompareTo(defaultWorkflow[i].Version) >= 0)
				{
					continue; // only get newer versions!
				}

				XmlBasedDocumentStructureVersion step = defaultWorkflow[i] as XmlBasedDocumentStructureVersion;

				// A step defined in code is never merged. Any pending XML node is flushed first,
				// so the ascending version order is kept.
				if (step == null)
				{ // default version: add as is:
					DocumentStructureUpdateVersionBase convStep = defaultWorkflow[i];
					if (currentNode != null)
					{
						updateVersions.Add(XmlBasedDocumentStructureVersion.Create(currentNode, this));
						currentNode = null;
						mustBeClonedBeforeChange = false;
					}

					updateVersions.Add(convStep);

					continue;
				}

				UpdateVersionNode verNode = step.VersionNode;

				if (currentNode == null)
				{ // it's not yet initialized with a valid value:
					// Without an after event the node stays open, so the following XML steps can
					// be folded into it. With one it runs alone.
					if (HasAfterEvent(verNode, versionEvents))
					{ // xml update does not provide conditionals, so it's one to one version update matching:
						updateVersions.Add(XmlBasedDocumentStructureVersion.Create(verNode, this));
					}
					else
					{ // needs to be assigned for another loop, I have to call UpdateStructure upfront:
						currentNode = verNode;
					}

					continue;
				}

				//
				// The next xsu is considered for being put into current. It will then be marked for summary later:
				//
				// new nodes are not merged, start over with next version(normal behavior per version!):
				if (HasBeforeEvent(verNode, versionEvents))
				{
					updateVersions.Add(XmlBasedDocumentStructureVersion.Create(currentNode, this));
					currentNode = verNode;
					mustBeClonedBeforeChange = false; // start new setup
				}
				else
				{ // merge it:
					// The first merge works on a clone, so the node shared with the version graph
					// is never altered. Later merges reuse that clone.
					if (!mustBeClonedBeforeChange)
					{
						currentNode = (UpdateVersionNode)currentNode.Clone();
						mustBeClonedBeforeChange = true;
					}

					currentNode.MergeWith(verNode);
				}

				// test for absolute ending (after normal is possible: x1 -> x2 (no merge) -> Pre-x2 and x1 should be called)
				if (HasAfterEvent(currentNode, versionEvents))
				{ // didn't get a new one: merging is finally over: add the current node
					updateVersions.Add(XmlBasedDocumentStructureVersion.Create(currentNode, this));
					currentNode = null;
					mustBeClonedBeforeChange = false; // start new setup
				}
			}

			// A run can still be open at the end of the loop when the last XML steps had no after
			// event, so it is added here.
			if (currentNode != null)
			{ // left-over: it's impossible that it is always null because x1 -> x2 -> x3
				// if you'll ever change this algo don't forget to check for remains in the loop
				// in this case the loop would throw an exception because currentNode will already be set again
				updateVersions.Add(XmlBasedDocumentStructureVersion.Create(currentNode, this));
			}


			// assign structure update events:
			AssignStructureUpdateEvents(updateVersions, versionEvents);

			// END: summary of structure changes
			return updateVersions;
		}


		/// <summary>
		/// Gets the version events.
		/// </summary>
		/// <param name="structureUpdateVersions">The update versions, maybe including none-xml-based version steps.</param>
		/// <returns>a list of version events</returns>
		[NotNull]
		private HashMap<Version, XmlBasedStructureVersionEvents> GetVersionEvents([NotNull] IEnumerable<DocumentStructureUpdateVersionBase> structureUpdateVersions)
		{
			var result = new HashMap<Version, XmlBasedStructureVersionEvents>();

			foreach (DocumentStructureUpdateVersionBase updVer in structureUpdateVersions)
			{
				// Only XML steps get an event holder. Steps defined in code never receive these
				// events.
				if (updVer is XmlBasedDocumentStructureVersion)
				{
					Version xsuVer = (Version)updVer.Version;
					result.Add(xsuVer, new XmlBasedStructureVersionEvents());
				}
			}

			// This runs after pre-filling, so subclasses can attach handlers to existing entries.
			// Adding a key that already exists throws.
			AttachVersionEvents(result);

			return result;
		}


		/// <summary>
		/// Assigns those events that may come with the conventional code steps.
		/// </summary>
		/// <param name="versionList">the list of version steps.</param>
		/// <param name="versionEvents">the event objects to the xml version steps keyed by the xml version steps.</param>
		private static void AssignStructureUpdateEvents([NotNull] IList<DocumentStructureUpdateVersionBase> versionList,
			[NotNull] IDictionary<Version, XmlBasedStructureVersionEvents> versionEvents)
		{
			for (int i = 0; i < versionList.Count; i++)
			{
				XmlBasedDocumentStructureVersion xsuv = versionList[i] as XmlBasedDocumentStructureVersion;
				if (xsuv != null)
				{
					UpdateVersionNode verNode = xsuv.VersionNode;

					// With merged versions, the before events come from the first merged key and
					// the after events from the node's own version. For example, 2.0 merged with
					// 2.1 fires the before events of 2.0 and the after events of 2.1.
					Version calledEvents = verNode.Version;
					if (verNode.MergedVersions.Count > 0)
					{
						calledEvents = verNode.MergedVersions[0].Key;
					}

					XmlBasedStructureVersionEvents xMlVerEvents;
					if (versionEvents.TryGetValue(calledEvents, out xMlVerEvents))
					{
						xsuv.BeforeStructureUpdateDelegate += xMlVerEvents.BeforeStructureUpdateDelegate;
					}

					if (versionEvents.TryGetValue(verNode.Version, out xMlVerEvents))
					{
						xsuv.AfterStructureUpdateDelegate += xMlVerEvents.AfterStructureUpdateDelegate;
					}
				}
			}
		}


		/// <summary>
		/// Determines whether the events of the versionnode has a before event.
		/// </summary>
		/// <param name="versionNode">The version node.</param>
		/// <param name="versionEvents">Version events.</param>
		/// <returns>
		/// 	<c>true</c> if the specified versionNode has a before event; otherwise, <c>false</c>.
		/// </returns>
		private bool HasBeforeEvent([NotNull] UpdateVersionNode versionNode, [NotNull] IDictionary<Version, XmlBasedStructureVersionEvents> versionEvents)
		{
			// doPreAfterEventCalling switched off: all Pre events should be called if there's a failure:
			return this.SwitchOffCondensingVersionSteps ||
				   versionEvents[versionNode.Version].BeforeStructureUpdateDelegate != null;
		}

		/// <summary>
		/// Determines whether the specified version node has an after event.
		/// </summary>
		/// <param name="versionNode">The version node.</param>
		/// <param name="versionEvents">The version events.</param>
		/// <returns>
		/// 	<c>true</c> if the specified version node has an after event; otherwise, <c>false</c>.
		/// </returns>
		private bool HasAfterEvent([NotNull] UpdateVersionNode versionNode, [NotNull] IDictionary<Version, XmlBasedStructureVersionEvents> versionEvents)
		{
			// doPreAfterEventCalling switched off: all post events should be called if there's a failure:
			return this.SwitchOffCondensingVersionSteps ||
				   versionEvents[versionNode.Version].AfterStructureUpdateDelegate != null;
		}

		#endregion
	}
}
