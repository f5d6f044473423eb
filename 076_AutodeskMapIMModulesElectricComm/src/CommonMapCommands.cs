/*
 * Exposes the electric module's map console commands as methods tagged with TBCommand. Each method
 * turns user prompts (keywords, typed FIDs, feature picks) into calls on the shared
 * ElectricExplorerFunctions instance and the lazily created ElectricHelper. Most commands first
 * pass CheckActionStartConditions, then run inside an ElectricExplorerCommand scope, prompt for a
 * class, container or features, and hand the result to a Functions method. Keyword prompts share
 * one convention: the first keyword added is index 0 and a negative result is handled as cancel;
 * container prompts put ALL at index 0, so container i is found at position i − 1 in the container
 * query. Subclasses extend device, structure and duplicate creation through three virtual hooks
 * that do nothing here, and the split and join commands remember the last chosen feature type
 * between calls on the same instance.
 */
namespace Autodesk.Map.IM.Modules.Electric.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.Map.IM.Collections.Generic;
    using Autodesk.Map.IM.CommandRegistry.API;
    using Autodesk.Map.IM.CommandRegistry.API.Util;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Data.Doc.FeatureContainers;
    using Autodesk.Map.IM.Data.UnitSupport;
    using Autodesk.Map.IM.Exception;
    using Autodesk.Map.IM.Forms;
    using Autodesk.Map.IM.LogicalTopology;
    using Autodesk.Map.IM.Map.PromptResults;
    using Autodesk.Map.IM.Modules.Common;
    using Autodesk.Map.IM.Modules.Common.API;
    using Autodesk.Map.IM.Modules.Electric.Common.API;
    using Autodesk.Map.IM.Modules.Electric.Common.Forms;
    using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
    using Autodesk.Map.IM.Tools.Localization;
    using JetBrains.Annotations;

    /// <summary>
    ///   Handles all commands for the Autodesk.Map EL imlementations.
    /// </summary>
    public abstract class CommonMapCommands : DocumentMapCommands
    {
        #region Fields

        /// <summary>
        /// Receives every feature-editing action the commands trigger. The constructor sets it and
        /// rejects null; the Functions property can replace it later.
        /// </summary>
        private ElectricExplorerFunctions functions;
        /// <summary>
        /// Cached helper for the document's connection, filled on the first read of the
        /// ElectricHelper property. Several commands read this field directly and depend on
        /// ElectricHelper having been read earlier in the same call, which the start-condition
        /// check always does first.
        /// </summary>
        private ElectricHelper helper;
        /// <summary>
        /// Name of the connection info entry whose numeric value, when above zero, makes
        /// ELCreateDevice digitize through the generic path with the forbid-duplicate-device rule
        /// suspended.
        /// </summary>
        private const string ALLOW_DUPLICATE_DEVICE_KEY = "ALLOW_DUPLICATE_DEVICE";
        /// <summary>
        /// Backing value for IsAllowDuplicateDevice. The only assignment in the class sets it to
        /// true, so once a positive info value has been seen it stays true for the rest of this
        /// instance's life.
        /// </summary>
        private bool isAllowDuplicateDevice;

        /// <summary>
        /// Command names; each one equals the first argument of the TBCommand attribute on its
        /// handler. MapCommandELCreateDevice and MapCommandELCreateStructure are also passed to
        /// PromptForFeatureClass as the prompt key.
        /// </summary>
        public const string MapCommandELCreateDevice = "ELCreateDevice";
        public const string MapCommandELCreateStructure = "ELCreateStructure";
        public const string MapCommandELCreateSegment = "ELCreateSegment";
        public const string MapCommandELAddByFID = "ELAddByFID";
        public const string MapCommandELAddFromMap = "ELAddFromMap";
        public const string MapCommandELAddFromTrace = "ELAddFromTrace";
        public const string MapCommandELClearContainers = "ELClearContainer";
        /// <summary>
        /// Keyword token placed first in every container prompt. Choosing it returns index 0, which
        /// each container command handles before it indexes into its list of container names.
        /// </summary>
        public const string CLI_Global_KeyWord_AllContainer = "ALL";
        public const string MapCommandELAutoZoom = "ELAutoZoom";
        public const string MapCommandELAutoHighlight = "ELAutoHighlight";
        /// <summary>
        /// ON and OFF tokens for the toggle commands. ON is always added first, so index 0 means
        /// enable and index 1 means disable.
        /// </summary>
        public const string CLI_Global_KeyWord_ON = "ON";
        public const string CLI_Global_KeyWord_OFF = "OFF";
        public const string MapCommandELShowStructureInternal = "ELShowStructureInternal";
        public const string MapCommandELDeleteStructureInternal = "ELDeleteStructureInternal";
        public const string MapCommandELCrossSection = "ELCrossSection";
        /// <summary>
        /// Cross-section action tokens. ELCrossSection adds them in the order NEW, DELETE, MIRROR,
        /// ROTATE, SCALE, so keyword indexes 0 to 4 follow that order rather than the order of
        /// these declarations.
        /// </summary>
        public const string CLI_Global_KeyWord_Crosssection_Mirror = "MIRROR";
        public const string CLI_Global_KeyWord_Crosssection_New = "NEW";
        public const string CLI_Global_KeyWord_Crosssection_Delete = "DELETE";
        public const string CLI_Global_KeyWord_Crosssection_Rotate = "ROTATE";
        public const string CLI_Global_KeyWord_Crosssection_Scale = "SCALE";
        public const string MapCommandELCreateDuct = "ELCreateDuct";
        public const string MapCommandELSwapDucts = "ELSwapDucts";
        public const string MapCommandELAddUndergroundConductor = "ELAddUndergroundConductor";
        public const string MapCommandELCreateLinestringConductor = "ELCreateLinestringConductor";
        public const string MapCommandELProfile = "ELProfile";
        public const string MapCommandELCreateCircuitFromSelection = "ELCreateCircuitFromSelection";
        public const string MapCommandELCreateCircuitFromTrace = "ELCreateCircuitFromTrace";
        public const string MapCommandELCreateFiber = "ELCreateFiber";
        public const string MapCommandELDuplicateFeature = "ELDuplicateFeature";
        public const string MapCommandELSplit = "ELSplit";
        /// <summary>
        /// Type tokens for ELSplit and ELJoin. They are matched case-sensitively against the first
        /// command argument and added to the prompt as SEGMENT, DUCT, CONDUCTOR, giving choices 0,
        /// 1 and 2.
        /// </summary>
        public const string CLI_Global_KeyWord_JoinSplit_Segment = "SEGMENT";
        public const string CLI_Global_KeyWord_JoinSplit_Duct = "DUCT";
        public const string CLI_Global_KeyWord_JoinSplit_Conductor = "CONDUCTOR";
        /// <summary>
        /// Choice index (0 segment, 1 duct, 2 conductor) of the last split whose feature pick
        /// succeeded. It becomes the prompt default on the next split and is 0 until then.
        /// </summary>
        private int lastSplitFeatureType;
        public const string MapCommandELJoin = "ELJoin";
        /// <summary>
        /// Join counterpart of lastSplitFeatureType. It is stored once the join selection returns
        /// at least one feature, before the features are checked.
        /// </summary>
        private int lastJoinFeatureType;
        public const string MapCommandELContinuousCreate = "ELContinuousCreate";

        #endregion Fields

        #region Properties

        /// <summary>
        ///   Handles the Functions
        /// </summary>
        [NotNull]
        public ElectricExplorerFunctions Functions
        {
            get
            {
                return this.functions;
            }

            set
            {
                this.functions = value;
            }
        }

        /// <summary>
        ///   Used to access the ElectricHelper. The ElectricHelper is created on the first call to this property.
        /// </summary>
        /// <value>
        ///   The electric helper.
        /// </value>
        [NotNull]
        public ElectricHelper ElectricHelper
        {
            get
            {
                // The helper is created once from the connection and cast to the concrete
                // ElectricHelper type. Later reads return the cached instance, which is the same
                // object the helper field holds for commands that read the field directly.
                if (helper == null)
                {
                    helper = (ElectricHelper)ElectricHelperExtension.GetElectricHelper(this.Document.Connection);
                }

                return helper;
            }
        }

        /// <summary>
        /// Reads the connection info on every access. A missing entry or a value of zero or below
        /// does not reset the result, so the previous value is returned.
        /// </summary>
        private bool IsAllowDuplicateDevice
        {
            get
            {
                Info info = this.Document.Connection.Infos[ALLOW_DUPLICATE_DEVICE_KEY];

                if (info != null && info.ValueNumber > 0)
                {
                    this.isAllowDuplicateDevice = true;
                }

                return this.isAllowDuplicateDevice;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="CommonMapCommands" /> class.
        /// </summary>
        /// <param name="document"> The document. </param>
        /// <param name="functions"> The functionality. </param>
        protected CommonMapCommands([NotNull]Document document, [NotNull] ElectricExplorerFunctions functions)
          : base(document)
        {
            // Rejects a null functions argument up front, so command methods call Functions
            // without null checks. The base class has already received the document by this point.
            if (functions == null)
            {
                throw new System.ArgumentNullException("functions");
            }

            this.functions = functions;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        ///   Handles all unhandled exceptions in this class.
        /// </summary>
        /// <param name="args">Provides a mapping from args to the message arguments passed to the callback.</param>
        protected override void UnhandledException(Autodesk.Map.IM.CommandRegistry.API.UnhandledExceptionEventArgs args)
        {
            // Returning early for an exception that is already marked handled keeps
            // HandleException from running a second time for it.
            if (args.Handled)
            {
                return;
            }

            // Delegates to the HandleException extension, passing the document, the module name
            // and the helper's custom handler. Its boolean result becomes Handled, so a false
            // return leaves the exception unhandled.
            args.Handled = args.Exception.HandleException(this.Document, Properties.Resources.ModuleName, this.ElectricHelper.CustomExceptionHandler);
        }

        /// <summary>
        ///   TB Command registration method "ELCreateDevice"
        /// </summary>
        /// <param name="parameters"> Parameters from Map Console </param>
        [UsedImplicitly]
        [TBCommand("ELCreateDevice", "MapCommandELCreateDevice", TBCommandFlags.CMD_APPLEVEL, "{0E269CD3-1857-4cf9-B080-050AEF8F427A}", MapCommandFlags.Modal, false)]
        public void ELCreateDevice([CanBeNull]params object[] parameters)
        {
            // A false start-condition check ends the command before any prompt is shown or any
            // explorer scope is opened. The check also reads ElectricHelper, which fills the
            // helper field used further down.
            if (!this.ElectricHelper.CheckActionStartConditions(true))
            {
                return;
            }

            // The using block disposes the ElectricExplorerCommand on every way out. That includes
            // the early return taken when the hook handles creation and any exception thrown while
            // digitizing.
            using (var command = new ElectricExplorerCommand(this.ElectricHelper.ElectricExplorer, Properties.Resources.CommandNameCreateDevice))
            {
                // Only electrical feature classes are offered. The chosen class then drives the
                // FID prompt, the duplicate-rule lookup and the digitizing call.
                var featureClasses = this.ElectricHelper.GetElectricalFeatureClasses();
            	FeatureClass selectedFc = this.ElectricHelper.PromptForFeatureClass(
            		MapCommandELCreateDevice, Properties.Resources.CLI_DefineTypeToDigitize, featureClasses);

				Feature historyFeatureOrNull = null;
				// The prompt result is held in historyFeatureOrNull and passed to digitizing as
				// the history feature. The hook below receives it by ref and may replace it before
				// digitizing runs.
				historyFeatureOrNull = this.ElectricHelper.PromptForFeatureFID(selectedFc);
            	// New devices are digitized into the explorer's Devices container, which is looked
            	// up by its name key.
            	IFeatureContainer container = this.ElectricHelper.ElectricExplorer.Containers["Devices"];
            	
            	// A subclass returning true from the hook takes over device creation completely,
            	// and none of the digitizing below runs.
            	if (CreateDeviceSpecificImplementation(selectedFc, ref historyFeatureOrNull, container))
            	{
        			return;
            	}

				// ContinuousCreate is read once here, before either digitizing path starts, and
				// the same value is passed to both paths.
				bool continuousEnabled = this.ElectricHelper.ElectricSettings.ContinuousCreate;	
            	
            	// When duplicates are allowed, the device goes through the generic
            	// DigitizeNewFeature with the forbid-duplicate rule suspended. Otherwise the
            	// device-specific DigitizeNew_Device path is used.
            	if (IsAllowDuplicateDevice)
            	{
            		CommonFeatureRules commonFeatureRules = CommonFeatureRules.GetFeatureRules(selectedFc.Connection);
            		
	            	//suspend forbid duplicates
	            	bool value = commonFeatureRules.SuspendForbidDuplicateDevice();
	            	
	            	// The value returned by SuspendForbidDuplicateDevice is handed back to
	            	// ResumeForbidDuplicateDevice in finally. The rule is therefore resumed even
	            	// when digitizing throws.
	            	try
	            	{
		            		this.functions.DigitizeNewFeature<IDevice>(
		            			selectedFc,
								container,
								historyFeatureOrNull,
								this.ElectricHelper.DisplayFormForNewFeatures,
		            			continuousEnabled);
	            	}
		            finally
		            {
		            	commonFeatureRules.ResumeForbidDuplicateDevice(value);
		            }
            		
            	}
            	else
            	{
					this.functions.DigitizeNew_Device(
	            		selectedFc,
						container,
						historyFeatureOrNull,
						this.ElectricHelper.DisplayFormForNewFeatures,
	            		continuousEnabled);
            	}
            }
        }

        /// <summary>
        /// Extension hook for subclasses. Returning true means the subclass created the device
        /// itself, and ELCreateDevice ends. The history feature is passed by ref so an override can
        /// substitute it. The base returns false, so the default digitizing runs.
        /// </summary>
        protected virtual bool CreateDeviceSpecificImplementation(FeatureClass selectedFc, ref Feature historyFeatureOrNull, IFeatureContainer container)
        {
        	return false;
        }

        /// <summary>
        ///   TB command for creating a new structure
        /// </summary>
        /// <param name="parameters">The command parameters</param>
        [UsedImplicitly]
        [TBCommand("ELCreateStructure", "MapCommandELCreateStructure", TBCommandFlags.CMD_DOCLEVEL, "{25DB2147-602E-42ac-A7D5-90513AD52E12}", MapCommandFlags.Modal, false)]
        public void ELCreateStructure([CanBeNull]params object[] parameters)
        {
            if (!this.ElectricHelper.CheckActionStartConditions(true))
            {
                return;
            }

            using (var command = new ElectricExplorerCommand(this.ElectricHelper.ElectricExplorer, Properties.Resources.CommandNameCreateStructure))
            {
                // Only structural classes are offered. The history prompt and hook follow the
                // ELCreateDevice pattern, but this hook may swap the target container instead of
                // the history feature.
                var featureClasses = this.ElectricHelper.GetStructuralFeatureClasses();
                FeatureClass selectedFeatClass = this.ElectricHelper.PromptForFeatureClass(MapCommandELCreateStructure, Properties.Resources.CLI_DefineTypeToDigitize, featureClasses);

                Feature historyFeatureOrNull = null;
                historyFeatureOrNull = this.ElectricHelper.PromptForFeatureFID(selectedFeatClass);
                // Reads the helper field directly. The field is already set because ElectricHelper
                // was read by the start-condition check, and that read fills it lazily.
                IFeatureContainer container = this.helper.ElectricExplorer.Containers["Structural"];
                
            	// A true result ends the command. Otherwise digitizing uses whichever container
            	// the hook left in the ref variable, which is still Structural in the base class.
            	if (CreateStructureSpecificImplementation(selectedFeatClass, historyFeatureOrNull, ref container))
            	{
			        return;
            	}
            	
                try
                {
	                this.functions.DigitizeNewFeature<IStructuralNode>(
	                		selectedFeatClass, 
		                	container,
							historyFeatureOrNull,
	                		this.ElectricHelper.DisplayFormForNewFeatures, 
	                		this.ElectricHelper.ElectricSettings.ContinuousCreate);
                }
				catch (System.NotSupportedException)
                {
                    // A NotSupportedException from digitizing is turned into a user message that
                    // names the class caption instead of propagating, so the explorer scope closes
                    // through the normal path.
                    string message = string.Format(Properties.Resources.FeatureClassNotSupportedAsNewStructure, selectedFeatClass.Caption);
                    this.ElectricHelper.ShowMessageToUser(message, true, false);
                }
            }
        }

        /// <summary>
        /// Hook for subclasses. The container is passed by ref so an override can send the new
        /// structure elsewhere, and returning true ends ELCreateStructure before the default
        /// digitizing. The base changes nothing and returns false.
        /// </summary>
        protected virtual bool CreateStructureSpecificImplementation(FeatureClass selectedFc, Feature historyFeatureOrNull, ref IFeatureContainer container)
        {
        	return false;
        }

        /// <summary>
        ///   TB command for creating a new segment
        /// </summary>
        /// <param name="parameters">The command parameters</param>
        [UsedImplicitly]
        [TBCommand("ELCreateSegment", "MapCommandELCreateSegment", TBCommandFlags.CMD_DOCLEVEL, "{45B9D2B5-C068-49cf-9310-F5B99E28BA19}", MapCommandFlags.Modal, false)]
        public void ELCreateSegment([CanBeNull]params object[] parameters)
        {
            if (!this.ElectricHelper.CheckActionStartConditions(true))
            {
                return;
            }

            using (new ElectricExplorerCommand(this.ElectricHelper.ElectricExplorer, Properties.Resources.CommandNameCreateStructure))
            {
                // The segment class is fixed by its table name, so no class prompt is shown. Only
                // the history FID prompt comes before digitizing.
                FeatureClass segmentClass = this.Document.Connection.FeatureClasses.Get("EL_SEGMENT");
                Feature historyFeatureOrNull = null;
                historyFeatureOrNull = this.ElectricHelper.PromptForFeatureFID(segmentClass);
                // Reads the helper field, which was filled when the start-condition check first
                // read ElectricHelper.
                IFeatureContainer container = helper.ElectricExplorer.Containers["Segment"];

                try
                {
                    this.functions.DigitizeNewFeature<ISegment>(segmentClass, container, historyFeatureOrNull, this.ElectricHelper.DisplayFormForNewFeatures, this.ElectricHelper.ElectricSettings.ContinuousCreate);
                }
                catch (System.NotSupportedException)
                {
                    // As in ELCreateStructure, a NotSupportedException becomes a message naming
                    // the segment class instead of leaving the command.
                    string message = string.Format(Properties.Resources.FeatureClassNotSupportedAsNewSegment, segmentClass.Caption);
                    this.ElectricHelper.ShowMessageToUser(message, true, false);
                }
            }
        }

        /// <summary>
        ///   TB Command to load Electric Objects by fid
        /// </summary>
        /// <param name="args"> command args </param>
        [UsedImplicitly]
        [TBCommand("ELAddByFID", "MapCommandELAddByFID", TBCommandFlags.CMD_DOCLEVEL, "{4515C6C5-C6E8-4194-8A19-B566D4F5B2B7}", MapCommandFlags.Modal, false)]
        public void ELAddByFID([CanBeNull]params object[] args)
        {
            if (!this.ElectricHelper.CheckActionStartConditions(true))
            {
                return;
            }

            using (new ElectricExplorerCommand(this.ElectricHelper.ElectricExplorer, Properties.Resources.SelectFeaturesFromMapCommandName))
            {
                MapPromptStringResult result = this.Document.Map.GetString(new MapPromptStringOptions(Properties.Resources.CLI_Prompt_EnterFIDS, true));

                // A cancel, a null result or an empty string ends the command before any lookup.
                // Nothing is added to the explorer and no message is written.
                if (result == null || result.Status == MapPromptStatus.Cancel || string.IsNullOrEmpty(result.StringResult))
                {
                    return;
                }

                // Commas, semicolons, pipes and spaces all separate ids, and empty pieces are
                // dropped. For example, "12, 34;;x" yields 12, 34 and x.
                string[] ids = result.StringResult.Split(new[] { ',', ';', '|', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                var features = new List<Feature>();
                var unsuccessfulNumbers = new List<string>();
                var nonExistingFids = new List<string>();
                // Groups parsed FIDs by feature class, with one HashSet per class, so a FID typed
                // twice is fetched and reported once. The initial capacity is the token count.
                var ecFeatures = new MultiHashMap<FeatureClass, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>>(ids.Length, ContainerManipulators.HashSetManipulator<long>.Instance);

                foreach (string id in ids)
                {
                    if (string.IsNullOrEmpty(id))
                    {
                        continue;
                    }

                    long fid;

                    // Tokens that are not valid longs, such as x in the example above, are
                    // collected for the invalid-entries message and never looked up.
                    if (!long.TryParse(id.Trim(), out fid))
                    {
                        unsuccessfulNumbers.Add(id);
                        continue;
                    }

                    FeatureClass fc = null;

                    // A FID that cannot be placed in a class is reported as not found, whether the
                    // lookup returns null or throws InvalidFIDException. Such a FID never reaches
                    // the grouping map.
                    try
                    {
                        fc = this.Document.Connection.FeatureClasses.GetFeatureClassWithFID(fid);
                        if (fc == null)
                        {
                            nonExistingFids.Add(fid.ToString());
                        }
                    }
                    catch (InvalidFIDException)
                    {
                        nonExistingFids.Add(fid.ToString());
                    }

                    if (fc != null)
                    {
                        ecFeatures.PutValue(fc, fid);
                    }
                }

                // One GetFeatures call per class loads all of that class's requested FIDs
                // together. Any requested FID missing from the returned list joins the not-found
                // report.
                foreach (var item in ecFeatures)
                {
                    FeatureList givenFeatures = item.Key.GetFeatures(false, item.Value);

                    foreach (var fid in item.Value)
                    {
                        if (!givenFeatures.Contains(fid))
                        {
                            nonExistingFids.Add(fid.ToString());
                        }
                    }

                    if (givenFeatures.Count > 0)
                    {
                        features.AddRange(givenFeatures);
                    }
                }

                // Features from every class are added to the explorer in a single call after all
                // lookups, even when some ids failed.
                this.ElectricHelper.AddFeaturesToElectricExplorer(features, this.ElectricHelper.ElectricExplorer);

                // Both reports are written after the add, each as a comma-joined list. For
                // "12,x,99" where 99 belongs to no class, x is listed as invalid and 99 as not
                // found.
                if (unsuccessfulNumbers.Count > 0)
                {
                    this.Document.Map.WriteMessage(string.Format(Properties.Resources.CLI_Message_InvalidEntries0, string.Join(",", unsuccessfulNumbers.ToArray())));
                }

                if (nonExistingFids.Count > 0)
                {
                    this.Document.Map.WriteMessage(string.Format(Properties.Resources.CLI_Message_FeaturesNotFound0, string.Join(",", nonExistingFids.ToArray())));
                }
            }
        }

        /// <summary>
        ///   TB Command to load selected Electric Objects
        /// </summary>
        /// <param name="args"> command args </param>
        [UsedImplicitly]
        [TBCommand("ELAddFromMap", "MapCommandELAddFromMap", TBCommandFlags.CMD_DOCLEVEL, "{4D19D6FA-E3B3-42ED-861D-E1D855D17230}", MapCommandFlags.Modal, false)]
        public void ELAddFromMap([CanBeNull]params object[] args)
        {
            if (!this.ElectricHelper.CheckActionStartConditions(true))
            {
                return;
            }

            using (new ElectricExplorerCommand(this.ElectricHelper.ElectricExplorer, Properties.Resources.SelectFeaturesFromMapCommandName))
            {
                //get selected features on the map
                FeatureList selectedFeatures = this.Document.Map.GetUserPickSetFeatures(false);

                // A deferred LINQ query over the visible containers, sorted by DisplayIndex. It is
                // enumerated once to build the keywords and again by ElementAt, so both uses rely
                // on the same visible set and order.
                var containerNamePairs = from container in this.ElectricHelper.ElectricExplorer.Containers.Values
                                         where container.Visible
                                         orderby container.DisplayIndex
                                         select new { container.Title, container.Name };
                var options = new MapPromptKeywordOptions(Properties.Resources.CLI_FeatureContainer, null);

                // ALL is added first, so it takes index 0. Each container's keyword index is
                // therefore its position in the query plus one.
                options.KeyWordList.Add(CLI_Global_KeyWord_AllContainer, Properties.Resources.CLI_KeyWord_AllContainer);

                foreach (var pair in containerNamePairs)
                {
                    options.KeyWordList.Add(pair.Name, pair.Title);
                }

                options.DefaultKeyword = 0;
                options.ReFormatKeyWords();

                int result = this.Document.Map.GetKeyword(options);

                if (result < 0)
                {
                    //canceled
                    return;
                }

                // With ALL chosen, an empty pick set sends the whole explorer to SelectFromMap. A
                // non-empty pick set is added to the explorer directly without asking for more.
                if (result == 0)
                {
                    if (selectedFeatures.Count == 0)
                    {
                        //add all featurecontainer to the electric explorer
                        this.Functions.SelectFromMap(this.ElectricHelper.ElectricExplorer);
                    }
                    else
                    {
                        this.ElectricHelper.AddFeaturesToElectricExplorer(selectedFeatures, this.ElectricHelper.ElectricExplorer);
                    }

                    return;
                }

                // Subtracting one removes the ALL offset. With visible containers Conductor then
                // Duct, keyword index 2 maps to ElementAt(1), which is Duct.
                string containerName = containerNamePairs.ElementAt(result - 1).Name;
                IFeatureContainer selectedContainer = helper.ElectricExplorer.Containers[containerName];

                // Each line container has its own selection method that receives the pick set.
                // Pole, Tower, Devices and Structural share SelectFromMap_GenericPoint with their
                // own container. Any other container only gets a not-supported message with its
                // title.
                switch (containerName)
                {
                    case "Conductor":
                        this.Functions.SelectFromMap_Conductor(selectedFeatures);
                        break;
                    case "Duct":
                        this.Functions.SelectFromMap_Duct(selectedFeatures);
                        break;
                    case "Fiber":
                        this.Functions.SelectFromMap_Fiber(selectedFeatures);
                        break;
                    case "Circuit":
                        this.Functions.SelectFromMap_Circuit(selectedFeatures);
                        break;
                        case "Segment":
                            this.Functions.SelectFromMap_Segment(selectedFeatures);
                            break;
                    case "Pole":
                    case "Tower":
                    case "Devices":
                    case "Structural":
                        selectedContainer = this.ElectricHelper.ElectricExplorer.Containers[containerName];
                        this.Functions.SelectFromMap_GenericPoint(selectedContainer, selectedFeatures);
                        break;
                    default:
                        selectedContainer = helper.ElectricExplorer.Containers[containerName];
                        this.Document.Map.WriteMessage(string.Format(Properties.Resources.TheContainer0IsNotSupportedByThisCommand, selectedContainer.Title));
                        break;
                }
            }
        }

        /// <summary>
        ///   TB Command to load selected Electric Objects
        /// </summary>
        /// <param name="args"> command args </param>
        [UsedImplicitly]
        [TBCommand("ELAddFromTrace", "MapCommandELAddFromTrace", TBCommandFlags.CMD_DOCLEVEL, "{7FF5F018-421A-4DEB-A8B7-65E3072F20C3}", MapCommandFlags.Modal, false)]
        public void ELAddFromTrace([CanBeNull]params object[] args)
        {
            if (!this.ElectricHelper.CheckActionStartConditions(true))
            {
                return;
            }

            using (new ElectricExplorerCommand(this.ElectricHelper.ElectricExplorer, Properties.Resources.CommandNameCreateStructure))
            {
            	// Only these container names can be offered as keywords. A visible container
            	// outside this list is filtered out of the prompt.
            	string[] supportedContainers =
            		new []
            	{
            		"Conductor", "Fiber", "Circuit", "Segment", "Pole", "Tower", "Devices", "Structural",
            	};
            	
                // Same deferred query as ELAddFromMap, narrowed to the supported names. ElementAt
                // re-runs it, so result − 1 matches the keyword order.
                var containerNamePairs = from container in this.ElectricHelper.ElectricExplorer.Containers.Values
                                         where container.Visible && supportedContainers.Contains(container.Name)
                                         orderby container.DisplayIndex
                                         select new { container.Title, container.Name };
                var options = new MapPromptKeywordOptions(Properties.Resources.CLI_FeatureContainer, null);
                
                options.KeyWordList.Add(CLI_Global_KeyWord_AllContainer, Properties.Resources.CLI_KeyWord_AllContainer);
                
                foreach (var pair in containerNamePairs)
                {
                	options.KeyWordList.Add(pair.Name, pair.Title);
                }

                options.DefaultKeyword = 0;
                options.ReFormatKeyWords();

                int result = this.Document.Map.GetKeyword(options);

                if (result < 0)
                {
                    //canceled
                    return;
                }
                
                if (result == 0)
                {
                    // ALL traces into the whole explorer. The per-container trace methods below
                    // take no arguments, unlike the map variants, which receive the pick set.
                    this.Functions.SelectFromTrace(this.ElectricHelper.ElectricExplorer);
                    return;
                }

                string containerName = containerNamePairs.ElementAt(result - 1).Name;

                switch (containerName)
                {
                    case "Conductor":
                        this.Functions.SelectFromTrace_Conductor();
                        break;
                    
                    case "Fiber":
                        this.Functions.SelectFromTrace_Fiber();
                        break;
                    
                    case "Circuit":
                        this.Functions.SelectFromTrace_Circuit();
                        break;
                    
                    case "Segment":
                        this.Functions.SelectFromTrace_Segment();
                        break;
                    
                    // Poles and towers share one trace method.
                    case "Tower":
                    case "Pole":
                        this.Functions.SelectFromTrace_PoleTower();
                        break;

                    case "Devices":
                        this.Functions.SelectFromTrace_Devices();
                        break;
                        
                    case "Structural":
                        this.Functions.SelectFromTrace_Structures();
                        break;
                    
                    default:
                        var selectedContainer = helper.ElectricExplorer.Containers[containerName];
                        this.Document.Map.WriteMessage(string.Format(Properties.Resources.TheContainer0IsNotSupportedByThisCommand, selectedContainer.Title));
                        break;
                }
            }
        }

        /// <summary>
        ///   TB Command to clear Electric Containers
        /// </summary>
        /// <param name="args"> command args </param>
        [UsedImplicitly]
        [TBCommand("ELClearContainer", "MapCommandELClearContainer", TBCommandFlags.CMD_DOCLEVEL, "{E8511120-ADC7-4C7D-9054-68D6F0D96A42}", MapCommandFlags.Modal, false)]
        public void ELClearContainers([CanBeNull]params object[] args)
        {
            bool canceled;
            // The yes/no question comes before the container choice, and this command has no
            // start-condition check. A yes answer sends each clear through Functions.ClearSelected
            // instead of emptying Items.
            bool onlySelected = this.Document.Map.GetYesNo(Properties.Resources.CLI_ClearOnlySelected, out canceled);

            if (canceled)
            {
                return;
            }

            var containerNamePairs = from container in this.ElectricHelper.ElectricExplorer.Containers.Values
                                     where container.Visible
                                     orderby container.DisplayIndex
                                     select new { container.Title, container.Name };

            var options = new MapPromptKeywordOptions(Properties.Resources.CLI_FeatureContainer, null);

            options.KeyWordList.Add(CLI_Global_KeyWord_AllContainer, Properties.Resources.CLI_KeyWord_AllContainer);

            foreach (var pair in containerNamePairs)
            {
                options.KeyWordList.Add(pair.Name, pair.Title);
            }

            options.DefaultKeyword = 0;
            options.ReFormatKeyWords();

            int result = this.Document.Map.GetKeyword(options);

            if (result < 0)
            {
                //canceled
                return;
            }

            // The explorer scope is opened only after both prompts succeed, and it receives null
            // as its name.
            using (new ElectricExplorerCommand(this.ElectricHelper.ElectricExplorer, null))
            {
                if (result == 0)
                {
                    //clear all containers
                    foreach (IFeatureContainer container in this.ElectricHelper.ElectricExplorer.Containers.Values)
                    {
                        // ALL walks Containers.Values without the Visible filter, so containers
                        // that were not offered as keywords are cleared as well.
                        if (onlySelected)
                        {
                            this.Functions.ClearSelected(container);
                        }
                        else
                        {
                            container.Items.Clear();
                        }
                    }

                    return;
                }

                // Subtracting one skips the ALL entry. The ContainsKey check runs before the
                // container is indexed and cleared.
                string containerName = containerNamePairs.ElementAt(result - 1).Name;

                if (this.ElectricHelper.ElectricExplorer.Containers.ContainsKey(containerName))
                {
                    if (onlySelected)
                    {
                        this.Functions.ClearSelected(this.ElectricHelper.ElectricExplorer.Containers[containerName]);
                    }
                    else
                    {
                        this.ElectricHelper.ElectricExplorer.Containers[containerName].Items.Clear();
                    }
                }
            }
        }

        /// <summary>
        ///   TB Command to toggle AutoZoom flag at Electric Explorer
        /// </summary>
        /// <param name="args"> command args </param>
        [UsedImplicitly]
        [TBCommand("ELAutoZoom", "MapCommandELAutoZoom", TBCommandFlags.CMD_DOCLEVEL, "{1ECE5F41-37EA-4905-B305-45B4D052C746}", MapCommandFlags.Modal, false)]
        public void ELAutoZoom([CanBeNull]params object[] args)
        {
            // Holds the opposite of the current flag so that the default answer toggles it. With
            // AutoZoom on, currentValue is false and OFF (index 1) becomes the default.
            bool currentValue = !this.ElectricHelper.ElectricExplorer.AutoZoom;

            var options = new MapPromptKeywordOptions(Properties.Resources.CLI_DefineTheState, null);
            options.KeyWordList.Add(CLI_Global_KeyWord_ON, Properties.Resources.CLI_KeyWord_On);
            options.KeyWordList.Add(CLI_Global_KeyWord_OFF, Properties.Resources.CLI_KeyWord_Off);
            options.DefaultKeyword = currentValue ? 0 : 1;

            int result = this.Document.Map.GetKeyword(options);

            if (result < 0)
            {
                // canceled
                return;
            }

            // ON is index 0, so any other non-negative answer turns AutoZoom off.
            this.ElectricHelper.ElectricExplorer.AutoZoom = result == 0;
        }

        /// <summary>
        ///   TB Command to toggle Highlight flag at Electric Explorer
        /// </summary>
        /// <param name="args"> command args </param>
        [UsedImplicitly]
        [TBCommand("ELAutoHighlight", "MapCommandELAutoHighlight", TBCommandFlags.CMD_DOCLEVEL, "{DAAEC1E8-93D7-4107-AC71-D3ABC04D3D33}", MapCommandFlags.Modal, false)]
        public void ELAutoHighlight([CanBeNull]params object[] args)
        {
            // Same toggling default as ELAutoZoom. With AutoHighlight off, currentValue is true
            // and ON (index 0) is offered as the default.
            bool currentValue = !this.ElectricHelper.ElectricExplorer.AutoHighlight;

            var options = new MapPromptKeywordOptions(Properties.Resources.CLI_DefineTheState, null);

            options.KeyWordList.Add(CLI_Global_KeyWord_ON, Properties.Resources.CLI_KeyWord_On);
            options.KeyWordList.Add(CLI_Global_KeyWord_OFF, Properties.Resources.CLI_KeyWord_Off);
            options.DefaultKeyword = currentValue ? 0 : 1;

            int result = this.Document.Map.GetKeyword(options);

            if (result < 0)
            {
                // canceled
                return;
            }

            this.ElectricHelper.ElectricExplorer.AutoHighlight = result == 0;
        }

        /// <summary>
        ///   TB Command to open the Electric Structure Internal form
        /// </summary>
        /// <param name="args"> parameter </param>
        [UsedImplicitly]
        [TBCommand("ELShowStructureInternal", "MapCommandELShowStructureInternal", TBCommandFlags.CMD_DOCLEVEL, "{5759260C-BF7A-49FD-B84C-3012D7C840AD}", MapCommandFlags.Modal, false)]
        public void ELShowStructureInternal([CanBeNull]params object[] args)
        {
            if (!this.ElectricHelper.CheckActionStartConditions(true))
            {
                return;
            }

            // The pick is limited to structure classes. Unlike the split and cross-section
            // commands, null is passed in place of a pre-selected feature list.
            IList<FeatureClass> structureClasses = StructuralNode.GetStructuralFeatureClasses(this.Document.Connection);
            MapPromptFeatureListResult result = this.ElectricHelper.SelectFeaturesFromMap(structureClasses, null, Properties.Resources.CLI_SelectTheStructures);

            if (result.Status == MapPromptStatus.Cancel)
            {
                return;
            }            

            // Only a cancel stops the command here. An OK result with an empty list still reaches
            // OpenStructuresInternal, unlike in ELDeleteStructureInternal.
            this.Functions.OpenStructuresInternal(result.FeatureList);
        }

        /// <summary>
        ///   TB Command to delete internal Structures
        /// </summary>
        /// <param name="args"> parameter </param>
        [UsedImplicitly]
        [TBCommand("ELDeleteStructureInternal", "MapCommandELDeleteStructureInternal", TBCommandFlags.CMD_DOCLEVEL, "{51B47849-4D10-4289-9C73-A295B876080A}", MapCommandFlags.Modal, false)]
        public void ELDeleteStructureInternal([CanBeNull]params object[] args)
        {
            if (!this.ElectricHelper.CheckActionStartConditions(true))
            {
                return;
            }

            IList<FeatureClass> structureClasses = StructuralNode.GetStructuralFeatureClasses(this.Document.Connection);
            MapPromptFeatureListResult result = this.ElectricHelper.SelectFeaturesFromMap(structureClasses, null, Properties.Resources.CLI_SelectTheStructures);

            if (result.Status == MapPromptStatus.Cancel)
            {
                return;
            }

            // An empty selection is not treated as an error. The command simply ends without
            // calling DeleteStructuresInternals.
            if (result.FeatureList.Count == 0)
            {
                return;
            }

            this.Functions.DeleteStructuresInternals(result.FeatureList);
        }

        /// <summary>
        ///   TB Command to create new/delete Cross Sections
        /// </summary>
        /// <param name="args"> parameter </param>
        [UsedImplicitly]
        [TBCommand("ELCrossSection", "MapCommandELCrossSection", TBCommandFlags.CMD_DOCLEVEL, "{5C74FCEC-3DA2-4870-AE6B-9FB725A71C49}", MapCommandFlags.Modal, false)]
        public void ELCrossSection([CanBeNull]params object[] args)
        {
            if (!this.ElectricHelper.CheckActionStartConditions(true))
            {
                return;
            }
            
            // The current pick set is read once and offered as pre-selection to every feature
            // prompt in both loops below.
            FeatureList preSelectedFeatures = this.Document.Map.GetUserPickSetFeatures(false);

            var options = new MapPromptKeywordOptions(Properties.Resources.CLI_Prompt_CrossSection, null);
            options.KeyWordList.Add(CLI_Global_KeyWord_Crosssection_New, Properties.Resources.CLI_KeyWord_New);
            options.KeyWordList.Add(CLI_Global_KeyWord_Crosssection_Delete, Properties.Resources.CLI_KeyWord_Delete);
            options.KeyWordList.Add(CLI_Global_KeyWord_Crosssection_Mirror, Properties.Resources.CLI_KeyWord_Mirror);
            options.KeyWordList.Add(CLI_Global_KeyWord_Crosssection_Rotate, Properties.Resources.CLI_KeyWord_Rotate);
            options.KeyWordList.Add(CLI_Global_KeyWord_Crosssection_Scale, Properties.Resources.CLI_KeyWord_Scale);
            options.ReFormatKeyWords();
            int keywordResult = this.Document.Map.GetKeyword(options);

            // Only -1 ends the command here. Other values outside 0 to 4 reach the
            // NotSupportedException further down.
            if (keywordResult == -1)
            {
                //canceled
                return;
            }

            // With continuous create on, both do-while loops keep prompting until a pick is
            // cancelled or fails. With it off, each loop body runs once.
            bool continuousCreate = this.ElectricHelper.ElectricSettings.ContinuousCreate;
            string promptForSegmentToChange;

            if (keywordResult == 0)
            {
                //generate new cross section
                FeatureClass segmentClass = this.Document.Connection.FeatureClasses.Get("EL_SEGMENT");
                do
                {
                    // Each pass rebuilds the pickable classes from segment classes and their child
                    // classes, so the user may pick a segment or one of its related child
                    // features.
                    var selectableFCs = new List<FeatureClass>(67);

                    selectableFCs.AddRange(Segment.GetMapSelectableFeatureClasses(this.Document.Connection));
                    selectableFCs.AddRange(Segment.GetMapSelectableChildFeatureClasses(this.Document.Connection));
                    MapPromptFeatureResult result = this.ElectricHelper.SelectFeatureFromMap(selectableFCs, preSelectedFeatures, string.Format(Properties.Resources.SelectPrompt, segmentClass.Caption));

                    if (result == null || result.Status != MapPromptStatus.OK || result.Feature == null)
                    {
                        break;
                    }

                    // The pick is first read as a segment directly, then through the child
                    // classes. The first segment found receives the new cross section.
                    IList<ISegment> segments = Segment.GetSegmentsFromSelectableFeatureClasses(new[] {result.Feature});

                    if (segments.Count == 0)
                    {
                        segments = Segment.GetSegmentsMapSelectableChildFeatureClasses(new[] {result.Feature});
                    }

                    ISegment segment = segments.Count == 0 ? null : segments[0];
                    
                    // An invalid pick shows a message and ends the whole command, while a
                    // cancelled pick only breaks the loop and reaches the return below.
                    if (segment == null)
                    {
                        this.ElectricHelper.ShowMessageToUser(Properties.Resources.CLI_Msg_TheSelectedFeatureIsNotAValidSegment, false);
                        return;
                    }

                    this.Functions.AddNewCrossSection_Segment(segment);
                }
                while (continuousCreate);

                return;
            }

            if (keywordResult == 1)
            {
                //delete cs
                promptForSegmentToChange = Properties.Resources.PromptSelectCrossSectionToDelete;
            }
            else if (keywordResult == 2)
            {
                //mirror cs
                promptForSegmentToChange = Properties.Resources.PromptSelectCrossSectionToMirror;
            }
            else if (keywordResult == 3)
            {
                //rotate cs
                promptForSegmentToChange = Properties.Resources.PromptSelectCrossSectionToRotate;
            }
            else if (keywordResult == 4)
            {
                //scale cs
                promptForSegmentToChange = Properties.Resources.PromptSelectCrossSectionToScale;
            }
            else
            {
                throw new System.NotSupportedException(Properties.Resources.PromptKeywordNotSupported);
            }

            // Shared loop for delete, mirror, rotate and scale. The chosen keyword only changes
            // the prompt text and the action taken inside the draw burst.
            do
            {
                IList<FeatureClass> selectableFCs = CrossSection.GetMapSelectableFeatureClasses(this.Document.Connection);
                MapPromptFeatureResult result = this.ElectricHelper.SelectFeatureFromMap(selectableFCs, preSelectedFeatures, promptForSegmentToChange);

                if (result == null || result.Status != MapPromptStatus.OK || result.Feature == null)
                {
                    break;
                }

                IList<CrossSection> crossSections = CrossSection.GetCrossSectionsFromSelectableFeatureClasses(new[] {result.Feature});

                // A picked feature that yields no cross section ends the command without any
                // message.
                if (crossSections.Count == 0)
                {
                    return;
                }

                CrossSection crossSection = crossSections[0];

                // Each action runs inside a draw burst. The burst is disposed whenever continue or
                // break leaves the using block, as well as at the end of scaling.
                using (this.Document.Map.InitiateDrawBurst(true))
                {
                    if (keywordResult == 1)
                    {
                        crossSection.Delete();
                        // In a do-while, continue jumps to the continuousCreate test. With the
                        // setting off, one action is done and the command ends.
                        continue;
                    }

                    if (keywordResult == 2)
                    {
                        crossSection.Mirror();
                        continue;
                    }

                    if (keywordResult == 3)
                    {
                        double azimuth;
                        // Asks for an orientation against the cross section's geometry. Declining
                        // ends the loop without rotating.
                        if (!this.Document.Map.GetOrientation(Properties.Resources.PromptSelectCrossSectionOrientation, crossSection.Geometry, out azimuth))
                        {
                            break;
                        }

                        // The returned azimuth is converted by Conversion.FromAzimuth into
                        // clockwise radians and wrapped in a MathOrientation for
                        // RotateCrossSection.
                        double radAzimuth = ((Double)Conversion.FromAzimuth(azimuth, MeasuringUnit.RadianClockwise, Math.PI / 2));
                        this.Functions.RotateCrossSection(crossSection, new MathOrientation(radAzimuth));
                        continue;
                    }

                    if (keywordResult == 4)
                    {
                        var optionsScale = new MapPromptDoubleOptions(Properties.Resources.PromptScaleCrossSectionFactor);
                        // The current scale is offered as the default, so accepting it unchanged
                        // passes the same value to ScaleCrossSection.
                        optionsScale.DefaultValue = crossSection.Scale;

                        MapPromptDoubleResult resultScale = this.Document.Map.GetNumber(optionsScale);
                        // A non-OK status or a missing value ends the loop. Only a present value
                        // is cast to double.
                        if (resultScale.Status != MapPromptStatus.OK || !resultScale.Value.HasValue)
                        {
                            break;
                        }

                        double newScale = (double)resultScale.Value;

                        this.Functions.ScaleCrossSection(crossSection, newScale);
                    }
                }
            }
            while (continuousCreate);
        }

        /// <summary>
        ///   TB Command to creates a new Duct
        /// </summary>
        /// <param name="args"> parameter </param>
        [UsedImplicitly]
        [TBCommand("ELCreateDuct", "MapCommandELCreateDuct", TBCommandFlags.CMD_DOCLEVEL, "{514DB072-8787-4529-A13B-0DB64CE9EF54}", MapCommandFlags.Modal, false)]
        public void ELCreateDuct([CanBeNull]params object[] args)
        {
            if (!this.ElectricHelper.CheckActionStartConditions(true))
            {
                return;
            }

            using (new ElectricExplorerCommand(this.ElectricHelper.ElectricExplorer, Properties.Resources.CommandNameCreateDuct))
            {
                // The duct class is looked up by table name only to drive the history FID prompt.
                // CreateNewDuct then receives null as its first argument and the prompted feature
                // as its second.
                FeatureClass ductClass = this.Document.Connection.FeatureClasses.Get("EL_DUCT");
                Feature historyFeatureOrNull = null;

                historyFeatureOrNull = this.ElectricHelper.PromptForFeatureFID(ductClass);

                this.Functions.CreateNewDuct(null, historyFeatureOrNull);
            }
        }

        /// <summary>
        ///   TB Command to swap/flip pull order of Ducts
        /// </summary>
        /// <param name="args"> parameter </param>
        [UsedImplicitly]
        [TBCommand("ELSwapDucts", "MapCommandELSwapDucts", TBCommandFlags.CMD_DOCLEVEL, "{64712C73-C68D-465C-ADA9-AF386D9867FE}", MapCommandFlags.Modal, false)]
        public void ELSwapDuct([CanBeNull]params object[] args)
        {
            // Runs with no start-condition check and no explorer scope. All further work is left
            // to Functions.SwapDucts.
            this.Functions.SwapDucts();
        }

        /// <summary>
        ///   TB Command to create a new UG Conductor
        /// </summary>
        /// <param name="args"> parameter </param>
        [UsedImplicitly]
        [TBCommand("ELAddUndergroundConductor", "MapCommandELAddUndergroundConductor", TBCommandFlags.CMD_DOCLEVEL, "{B2EF0A15-8681-41C4-AD89-545392C3283B}", MapCommandFlags.Modal, false)]
        public void ELAddUndergroundConductor([CanBeNull]params object[] args)
        {
            if (!this.ElectricHelper.CheckActionStartConditions(true))
            {
                return;
            }

            using (new ElectricExplorerCommand(this.ElectricHelper.ElectricExplorer, Properties.Resources.CommandNameCreateConductor))
            {
                FeatureClass conductorClass = this.Document.Connection.FeatureClasses.Get("EL_CONDUCTOR");
                Feature historyFeatureOrNull = null;

                historyFeatureOrNull = this.ElectricHelper.PromptForFeatureFID(conductorClass);

                // CreateNewConductor receives null for its first two arguments and the prompted
                // feature. ELDuplicateFeature calls it the same way for conductors that are not
                // standalone.
                this.Functions.CreateNewConductor(null, null, historyFeatureOrNull);
            }
        }

        /// <summary>
        ///   TB Command to digitize an Linestring Conductor
        /// </summary>
        /// <param name="args"> parameter </param>
        [UsedImplicitly]
        [TBCommand("ELCreateLinestringConductor", "MapCommandELCreateLinestringConductor", TBCommandFlags.CMD_DOCLEVEL, "{B7FC2DDA-5FAE-4F84-912E-68A1514A7517}", MapCommandFlags.Modal, false)]
        public void ELCreateLinestringConductor([CanBeNull]params object[] args)
        {
            if (!this.ElectricHelper.CheckActionStartConditions(true))
            {
                return;
            }

            // Unlike most create commands, no ElectricExplorerCommand scope is opened around the
            // prompt and the digitizing call.
            FeatureClass conductorClass = this.Document.Connection.FeatureClasses.Get("EL_CONDUCTOR");
            Feature historyFeatureOrNull = null;

            historyFeatureOrNull = this.ElectricHelper.PromptForFeatureFID(conductorClass);

            //create a new conductor
            this.Functions.DigitizeConductor(historyFeatureOrNull);
        }

        /// <summary>
        ///   TB Command to open the Electric Profile form
        /// </summary>
        /// <param name="args"> parameter </param>
        [UsedImplicitly]
        [TBCommand("ELProfile", "MapCommandELProfile", TBCommandFlags.CMD_DOCLEVEL, "{44ED0DC6-F543-4F07-80CA-D14F9980AC8B}", MapCommandFlags.Modal, false)]
        public void ELProfile([CanBeNull]params object[] args)
        {
            // Only profiles granted to the SelectedUser of the system connection are listed.
            List<FeatureContainerProfile> availableProfiles = this.Document.Connection.FeatureContainerBase.GetGrantedProfiles(this.Document.Connection.TBSysConnection.SelectedUser);
            var profileNameList = new List<string>(availableProfiles.Select(x => x.Name));
            // Names are sorted before they become keywords, and the result indexes the same sorted
            // list, so keyword i always names profileNameList[i].
            profileNameList.Sort();
            var options = new MapPromptKeywordOptions(Properties.Resources.CLI_Prompt_SelectProfile, profileNameList.ToArray());
            options.ReFormatKeyWords();

            int result = this.Document.Map.GetKeyword(options);

            if (result < 0)
            {
                return;
            }

            // Setting CurrentProfileName is the command's only effect. There is no start check and
            // no explorer scope around it.
            this.ElectricHelper.ElectricExplorer.CurrentProfileName = profileNameList[result];
        }

        /// <summary>
        ///   Create a new Circuit from selected Devices/Conductors
        /// </summary>
        /// <param name="args"> parameter </param>
        [UsedImplicitly]
        [TBCommand("ELCreateCircuitFromSelection", "MapCommandELCreateCircuitFromSelection", TBCommandFlags.CMD_DOCLEVEL, "{CBAA64AE-E195-4730-8F9D-3BCDBE3EF1DE}", MapCommandFlags.Modal, false)]
        public void ELCreateCircuitFromSelection([CanBeNull]params object[] args)
        {
            if (!this.ElectricHelper.CheckActionStartConditions(true))
            {
                return;
            }

            using (new ElectricExplorerCommand(this.ElectricHelper.ElectricExplorer, Properties.Resources.CommandNameCreateCircuit))
            {
                // The circuit class only drives the history FID prompt. Which devices or
                // conductors form the circuit is decided inside CreateCircuitFromSelection.
                FeatureClass circuitFC = this.Document.Connection.FeatureClasses.Get("EL_CIRCUIT");
                Feature historyFeatureOrNull = null;
                historyFeatureOrNull = this.ElectricHelper.PromptForFeatureFID(circuitFC);

                this.Functions.CreateCircuitFromSelection(historyFeatureOrNull);
            }
        }

        /// <summary>
        ///   Create a new Circuit from a selected trace, connected Devices/Conductors
        /// </summary>
        /// <param name="args"> parameter </param>
        [UsedImplicitly]
        [TBCommand("ELCreateCircuitFromTrace", "MapCommandsELCreateCircuitFromTrace", TBCommandFlags.CMD_DOCLEVEL, "{AB0E377B-A58C-4fc8-94E3-A5E665076E10}", MapCommandFlags.Modal, false)]
        public void ELCreateCircuitFromTrace([CanBeNull]params object[] args)
        {
            if (!this.ElectricHelper.CheckActionStartConditions(true))
            {
                return;
            }

            using (new ElectricExplorerCommand(this.ElectricHelper.ElectricExplorer, Properties.Resources.CommandNameCreateCircuit))
            {
                // Same sequence as ELCreateCircuitFromSelection, ending in CreateCircuitFromTrace.
                FeatureClass circuitFC = this.Document.Connection.FeatureClasses.Get("EL_CIRCUIT");
                Feature historyFeatureOrNull = null;
                historyFeatureOrNull = this.ElectricHelper.PromptForFeatureFID(circuitFC);

                this.Functions.CreateCircuitFromTrace(historyFeatureOrNull);
            }
        }

        /// <summary>
        ///   Creates a new Fiber
        /// </summary>
        /// <param name="args"> parameter </param>
        [UsedImplicitly]
        [TBCommand("ELCreateFiber", "MapCommandELCreateFiber", TBCommandFlags.CMD_DOCLEVEL, "{536412E3-4088-42f9-972C-74C4002AEB29}", MapCommandFlags.Modal, false)]
        public void ELCreateFiber([CanBeNull]params object[] args)
        {
            if (!this.ElectricHelper.CheckActionStartConditions(true))
            {
                return;
            }

            using (new ElectricExplorerCommand(this.ElectricHelper.ElectricExplorer, Properties.Resources.CommandNameCreateFiber))
            {
                // Follows the prompt-then-delegate pattern, with the fixed fiber class feeding the
                // history prompt before CreateFiber runs.
                FeatureClass fiberClass = this.Document.Connection.FeatureClasses.Get("EL_FIBER");
                Feature historyFeatureOrNull = null;

                historyFeatureOrNull = this.ElectricHelper.PromptForFeatureFID(fiberClass);

                this.Functions.CreateFiber(historyFeatureOrNull);
            }
        }

        /// <summary>
        ///   TB Command to duplicate all supported Features. 
        /// </summary>
        /// <param name="args"> parameter </param>
        [UsedImplicitly]
        [TBCommand("ELDuplicateFeature", "MapCommandELDuplicateFeature", TBCommandFlags.CMD_DOCLEVEL, "{3FC7C942-F06B-443e-B171-259B3422E324}", MapCommandFlags.Modal, false)]
        public void ELDuplicateFeature([CanBeNull]params object[] args)
        {
            if (!this.ElectricHelper.CheckActionStartConditions(true))
            {
                return;
            }

            // The pickable classes cover segments, ducts and conductors, the cross-section classes
            // GetMainFeature can map back to them, and all device and structural node classes.
            var selectionFeatureClasses = new List<FeatureClass>();
            FeatureClass[] standardFeats = new[] { Document.Connection.FeatureClasses.Get("EL_SEGMENT"), Document.Connection.FeatureClasses.Get("EL_CS_DECORATION"), Document.Connection.FeatureClasses.Get("EL_CS_DECORATION_L"), Document.Connection.FeatureClasses.Get("EL_CS_ORIGIN_TBL") };
            selectionFeatureClasses.AddRange(standardFeats);
            FeatureClass[] ductFeats = new[] { this.Document.Connection.FeatureClasses.Get("EL_DUCT"), this.Document.Connection.FeatureClasses.Get("EL_CS_DUCT") };
            selectionFeatureClasses.AddRange(ductFeats);
            FeatureClass[] conductorFeats = new[] { this.Document.Connection.FeatureClasses.Get("EL_CONDUCTOR"), this.Document.Connection.FeatureClasses.Get("EL_CS_CONDUCTOR") };
            selectionFeatureClasses.AddRange(conductorFeats);

            selectionFeatureClasses.AddRange(Device.GetDeviceFeatureClasses(this.Document.Connection));
            selectionFeatureClasses.AddRange(StructuralNode.GetStructuralNodeFeatureClasses(this.Document.Connection));

            MapPromptFeatureResult result = this.ElectricHelper.SelectFeatureFromMap(selectionFeatureClasses, null, Properties.Resources.CLIMapStandard_SelectObject);

            if (result == null || result.Status == MapPromptStatus.Cancel || result.Feature == null)
            {
                return;
            }

            // An auxiliary pick such as a cross-section duct is replaced by its main feature.
            // False is passed as the message flag, and a null result simply ends the command.
            Feature feature = this.GetMainFeature(result.Feature, false);

            if (feature == null)
            {
                return;
            }

            // Starts as null. Only the module hook or the segment branch sets it, and the
            // structural node and device branches use whatever value it holds at that point.
            IFeatureContainer container = null;

            // The hook's return value is ignored, so it can affect the result only through
            // container. The type checks below always run afterwards.
            this.ModuleSpecificDuplicateFeature(feature, ref container);

            // The type checks run in this order and the first match wins. Each branch passes the
            // existing feature where the create commands pass the prompted history feature.
            if (Segment.IsValidFeature(feature))
            {
                ISegment segment = Segment.Get(feature);

                if (segment == null)
                {
                    throw new InvalidOperationElectricException(Properties.Resources.ErrorMessageCouldNotCreateASegmentObject);
                }

                container = helper.ElectricExplorer.Containers["Segment"];

                this.Functions.DigitizeNewFeature<ISegment>(segment.FeatureClass, container, segment.Feature, 
                    this.ElectricHelper.DisplayFormForNewFeatures, ElectricHelper.ElectricSettings.ContinuousCreate);
            }
            else if (Duct.IsValidFeature(feature))
            {
                IDuct duct = Duct.Get(feature);

                if (duct == null)
                {
                    throw new InvalidOperationElectricException(Properties.Resources.ErrorMessageCouldNotCreateADuctObject);
                }

                this.Functions.CreateNewDuct(null, duct.Feature);
            }
            else if (Conductor.IsValidFeature(feature))
            {
                IConductor conductor = Conductor.Get(feature);

                if (conductor == null)
                {
                    throw new InvalidOperationElectricException(Properties.Resources.ErrorMessageCouldNotCreateAConductorObject);
                }

                // Standalone conductors are duplicated by digitizing, as in
                // ELCreateLinestringConductor. Other conductors go through CreateNewConductor, as
                // in ELAddUndergroundConductor.
                if (conductor.IsStandaloneConductor())
                {
                    this.Functions.DigitizeConductor(conductor.Feature);
                }
                else
                {
                    this.Functions.CreateNewConductor(null, null, conductor.Feature);
                }
            }
            else if (StructuralNode.IsValidFeature(feature))
            {
                StructuralNode structuralNode = StructuralNode.Get(feature);

                if (structuralNode == null)
                {
                    throw new InvalidOperationElectricException(Properties.Resources.ExceptionTextFeature0IsNotAValidStructuralNode);
                }

                this.Functions.DigitizeNewFeature<IStructuralNode>(structuralNode.FeatureClass, container, structuralNode.Feature, 
                    this.ElectricHelper.DisplayFormForNewFeatures, ElectricHelper.ElectricSettings.ContinuousCreate);
            }
            else if (Device.IsValidFeature(feature))
            {
                Device device = Device.Get(feature);

                if (device == null)
                {
                    throw new InvalidOperationElectricException(Properties.Resources.ErrorMessageCouldNotCreateADeviceObject);
                }

                this.Functions.DigitizeNewFeature<IDevice>(device.FeatureClass, container, device.Feature, 
                    this.ElectricHelper.DisplayFormForNewFeatures, ElectricHelper.ElectricSettings.ContinuousCreate);
            }
            else
            {
                // A pick that matches none of the types raises an exception naming its class
                // caption, its FID and the localized class type.
                throw new InvalidOperationElectricException(string.Format(Properties.Resources.ExceptionMessageNoFunctionFoundToDuplicateThe01Typ2, feature.FeatureClass.Caption, feature.FID, EnumLocalize.GetEnumDescription(feature.FeatureClass.Type)));
            }
        }
        
        /// <summary>
        /// Hook called before the built-in type checks in ELDuplicateFeature. An override can set
        /// the container used for structural nodes and devices. The caller never reads the returned
        /// value.
        /// </summary>
        protected virtual bool ModuleSpecificDuplicateFeature(Feature feature, ref IFeatureContainer container)
        {
        	return false;
        }

        /// <summary>
        ///   Checks an Feature, given as parameter. If the Feature is an valid Main Feature, the Feature
        ///   will be returned. If the Feature is an valid Auxillary Feature, the MainFeature will be returned.
        ///   The function will return <c>null</c> if the Feature is not valid or no related MainFeature found.
        /// </summary>
        /// <param name="feature"> The Feature </param>
        /// <param name="showMessagBox"> Flag, if the Function should print an Message if the check fails, default is false. </param>
        /// <returns> <c>Null</c> or valid MainFeature </returns>
        [CanBeNull]
        private Feature GetMainFeature([NotNull] Feature feature, bool showMessagBox)
        {
            // Segments, ducts and conductors are already main features and are returned unchanged.
            if (Segment.IsValidFeature(feature) ||
                Duct.IsValidFeature(feature) ||
                Conductor.IsValidFeature(feature))
            {
                return feature;
            }

            // Cross-section parts that belong to a cross section set this variable. The segment of
            // that cross section is then resolved once, after all branches.
            CrossSection crossSection = null;

            if (CrossSection.IsValidFeature(feature))
            {
                crossSection = CrossSection.Get(feature);
            }
            else if (CrossSectionDuct.IsValidFeature(feature))
            {
                // A cross-section duct maps straight to its duct and returns here, skipping the
                // segment lookup. A missing duct produces a message and null.
                var csDuct = new CrossSectionDuct(feature);
                IDuct duct = csDuct.GetDuct();

                if (duct == null)
                {
                    this.ElectricHelper.ShowMessageToUser(Properties.Resources.ErrorMessageCrossSectionDuctIsNotRelatedToADuct, showMessagBox);
                    return null;
                }

                return duct.Feature;
            }
            else if (CrossSectionConductor.IsValidFeature(feature))
            {
                var csConductor = new CrossSectionConductor(feature);
                IConductor conductor = csConductor.GetConductor();

                if (conductor == null)
                {
                    this.ElectricHelper.ShowMessageToUser(Properties.Resources.ErrorMessageCrossSectionConductorIsNotRelatedToAConductor, showMessagBox);
                    return null;
                }

                return conductor.Feature;
            }
            else if (CrossSectionDecoration.IsValidFeature(feature))
            {
                // Decorations, decoration lines and labels all resolve to their cross section. A
                // missing cross section produces a message and null.
                var csDecoration = new CrossSectionDecoration(feature);
                crossSection = csDecoration.GetCrossSection();

                if (crossSection == null)
                {
                    this.ElectricHelper.ShowMessageToUser(Properties.Resources.ErrorMessageCrossSectionDecorationIsNotRealtedToACrossSection, showMessagBox);
                    return null;
                }
            }
            else if (CrossSectionDecorationLine.IsValidFeature(feature))
            {
                var csDecorationLine = new CrossSectionDecorationLine(feature);
                crossSection = csDecorationLine.GetCrossSection();

                if (crossSection == null)
                {
                    this.ElectricHelper.ShowMessageToUser(Properties.Resources.ErrorMessageDecorationLineIsNotRelatedToACrossSection, showMessagBox);
                    return null;
                }
            }
            else if (CrossSectionLabel.IsValidFeature(feature))
            {
                var csLabel = new CrossSectionLabel(feature);
                crossSection = csLabel.GetCrossSection();

                if (crossSection == null)
                {
                    this.ElectricHelper.ShowMessageToUser(string.Format("Label ({0}) is not related to a cross section", csLabel.FID), showMessagBox);
                    return null;
                }
            }
            else if (Snappoint.IsValidFeature(feature))
            {
                var snappoint = new Snappoint(feature);
                crossSection = snappoint.GetCrossSection();

                if (crossSection == null)
                {
                    this.ElectricHelper.ShowMessageToUser(string.Format("Snappoint ({0}) is not related to a cross section", snappoint.FID), showMessagBox);
                }
            }

            // Worked path: a picked label resolves to its cross section, then to that cross
            // section's segment, and the segment feature is returned. A cross section with no
            // segment yields null.
            if (crossSection != null)
            {
                ISegment relatedSegment = crossSection.GetSegment();

                if (relatedSegment == null)
                {
                    this.ElectricHelper.ShowMessageToUser(Properties.Resources.ErrorMessageCrossSectionIsNotRelatedToASegment, showMessagBox);
                    return null;
                }

                feature = relatedSegment.Feature;
            }

            // A feature of none of the checked types is returned as it came in. Callers such as
            // ELDuplicateFeature apply their own type checks afterwards.
            return feature;
        }

        /// <summary>
        ///   Executes the Command "ELSplit".
        ///   Used to split Electric Features, e.g. Segments, Ducts or Conductors.
        /// </summary>
        /// <param name="args">Parameters</param>
        [UsedImplicitly]
        [TBCommand("ELSplit", "MapCommandELSplit", TBCommandFlags.CMD_DOCLEVEL, "{6570F4EC-CA85-4310-9F32-1DE71CEBCC37}", MapCommandFlags.Modal, false)]
        public void ELSplit([CanBeNull] params object[] args)
        {
            if (!this.ElectricHelper.CheckActionStartConditions(true))
            {
                return;
            }

            // The pick set is passed to the feature prompt below as pre-selection.
            FeatureList preSelectedFeatures = this.Document.Map.GetUserPickSetFeatures(false);
            int selectedChoice = -1;

            // A first argument of SEGMENT, DUCT or CONDUCTOR skips the type prompt. Any other
            // value, or no argument, leaves -1 and the prompt is shown.
            if (args != null && args.Length > 0)
            {
                string firstArg = args[0] as string;

                if (!string.IsNullOrEmpty(firstArg))
                {
                    if (firstArg.Equals(CLI_Global_KeyWord_JoinSplit_Segment))
                    {
                        selectedChoice = 0;
                    }
                    else if (firstArg.Equals(CLI_Global_KeyWord_JoinSplit_Duct))
                    {
                        selectedChoice = 1;
                    }
                    else if (firstArg.Equals(CLI_Global_KeyWord_JoinSplit_Conductor))
                    {
                        selectedChoice = 2;
                    }
                }
            }

            if (selectedChoice == -1)
            {
                var options = new MapPromptKeywordOptions(Properties.Resources.CLI_Prompt_WhichFeatureTypeWouldYouLikeToSplit, null);
                options.KeyWordList.Add(CLI_Global_KeyWord_JoinSplit_Segment, Properties.Resources.CLI_KeyWord_SplitJoinSegment);
                options.KeyWordList.Add(CLI_Global_KeyWord_JoinSplit_Duct, Properties.Resources.CLI_KeyWord_SplitJoinDuct);
                options.KeyWordList.Add(CLI_Global_KeyWord_JoinSplit_Conductor, Properties.Resources.CLI_KeyWord_SplitJoinConductor);
                options.ReFormatKeyWords();
                options.AppendKeywordsToMessage = true;
                // Defaults to the last successful choice, which is 0 (segment) until a split has
                // picked a feature.
                options.DefaultKeyword = this.lastSplitFeatureType;

                selectedChoice = this.Document.Map.GetKeyword(options);
            }

            // Cancelling the type prompt throws OperationCanceledException instead of returning,
            // unlike the keyword prompts in the other commands.
            if (selectedChoice == -1)
            {
                //aborted by user!
                throw new Autodesk.Map.IM.Exception.OperationCanceledException(Properties.Resources.ExceptionTextSelectFeatureTypeOperationCanceled);
            }

            FeatureClasses fcCollection = this.Document.Connection.FeatureClasses;
            var selectionFeatureClasses = new List<FeatureClass>();
            string promptMessage;
            // For segments, the pickable classes also include several cross-section classes and
            // snappoints, which GetMainFeature later maps back to the segment.
            if (selectedChoice == 0)
            {
                //Segment
                selectionFeatureClasses.AddRange(new[] { fcCollection.Get("EL_SEGMENT"), fcCollection.Get("EL_CS_ORIGIN"),
                        fcCollection.Get("EL_CS_DECORATION"), fcCollection.Get("EL_CS_DECORATION_L"), fcCollection.Get("EL_CS_ORIGIN_TBL"), fcCollection.Get("EL_SNAPPOINT") });
                promptMessage = Properties.Resources.CLI_Prompt_SelectTheSegmentToSplit;
            }
            else if (selectedChoice == 1)
            {
                //Duct
                selectionFeatureClasses.AddRange(new[] { fcCollection.Get("EL_DUCT"), fcCollection.Get("EL_CS_DUCT") });
                promptMessage = Properties.Resources.CLI_Prompt_SelectTheDuctToSplit;
            }
            else if (selectedChoice == 2)
            {
                //Conductor
                selectionFeatureClasses.AddRange(new[] { fcCollection.Get("EL_CONDUCTOR"), fcCollection.Get("EL_CS_CONDUCTOR") });
                promptMessage = Properties.Resources.CLI_Prompt_SelectTheConductorToSplit;
            }
            else
            {
                throw new System.InvalidOperationException(string.Format("Selected type ({0}) is not supported", selectedChoice));
            }

            MapPromptFeatureResult result = this.ElectricHelper.SelectFeatureFromMap(selectionFeatureClasses, preSelectedFeatures, promptMessage);

            if (result == null || result.Status == MapPromptStatus.Cancel || result.Feature == null)
            {
                //Aborted by user (esc)
                return;
            }

            // The choice is remembered only after a feature was picked, so a cancelled pick keeps
            // the earlier default.
            this.lastSplitFeatureType = selectedChoice;
            // The pick is mapped to its main feature before splitting, so picking a cross-section
            // duct splits the duct it belongs to.
            Feature feature = this.GetMainFeature(result.Feature, false);

            if (selectedChoice == 0)
            {
                this.Functions.SplitSegment(feature);
            }
            else if (selectedChoice == 1)
            {
                this.Functions.SplitDuct(feature);
            }
            else if (selectedChoice == 2)
            {
                this.Functions.SplitConductor(feature);
            }
            else
            {
                throw new InvalidOperationElectricException(string.Format("Split is not available for \"{0}\"", feature.FeatureClass.Caption));
            }
        }

        /// <summary>
        ///   Executes the Command "ELJoin".
        ///   Used to join Electric Features, e.g. Segments, Ducts or Conductors.
        /// </summary>
        /// <param name="args">Parameters</param>
        [UsedImplicitly]
        [TBCommand("ELJoin", "MapCommandELJoin", TBCommandFlags.CMD_DOCLEVEL, "{23E2A015-EB46-4b95-871A-3792B136D9DE}", MapCommandFlags.Modal, false)]
        public void ELJoin([CanBeNull] params object[] args)
        {
            if (!this.ElectricHelper.CheckActionStartConditions(true))
            {
                return;
            }

            FeatureList preSelectedFeatures = this.Document.Map.GetUserPickSetFeatures(false);
            // Argument parsing and the type prompt mirror ELSplit, with lastJoinFeatureType as the
            // default keyword.
            int selectedChoice = -1;
            if (args != null && args.Length > 0)
            {
                string firstArg = args[0] as string;

                if (!string.IsNullOrEmpty(firstArg))
                {
                    if (firstArg.Equals(CLI_Global_KeyWord_JoinSplit_Segment))
                    {
                        selectedChoice = 0;
                    }
                    else if (firstArg.Equals(CLI_Global_KeyWord_JoinSplit_Duct))
                    {
                        selectedChoice = 1;
                    }
                    else if (firstArg.Equals(CLI_Global_KeyWord_JoinSplit_Conductor))
                    {
                        selectedChoice = 2;
                    }
                }
            }

            if (selectedChoice == -1)
            {
                var options = new MapPromptKeywordOptions(Properties.Resources.CLI_Prompt_WhichFeatureTypeWouldYouLikeToJoin, null);
                options.KeyWordList.Add(CLI_Global_KeyWord_JoinSplit_Segment, Properties.Resources.CLI_KeyWord_SplitJoinSegment);
                options.KeyWordList.Add(CLI_Global_KeyWord_JoinSplit_Duct, Properties.Resources.CLI_KeyWord_SplitJoinDuct);
                options.KeyWordList.Add(CLI_Global_KeyWord_JoinSplit_Conductor, Properties.Resources.CLI_KeyWord_SplitJoinConductor);
                options.ReFormatKeyWords();
                options.AppendKeywordsToMessage = true;
                options.DefaultKeyword = this.lastJoinFeatureType;

                selectedChoice = this.Document.Map.GetKeyword(options);
            }

            if (selectedChoice == -1)
            {
                //aborted by user!
                throw new Autodesk.Map.IM.Exception.OperationCanceledException(Properties.Resources.ExceptionTextSelectFeatureTypeOperationCanceled);
            }

            FeatureClasses fcCollection = this.Document.Connection.FeatureClasses;
            var selectionFeatureClasses = new List<FeatureClass>();
            string promptMessage;
            string promptFirstFeature;
            string promptSubsequentFeatures;
            // Each type sets three prompt texts: one for the whole selection, one for a separately
            // picked primary, and one for the features to join onto that primary.
            if (selectedChoice == 0)
            {
                //Segment
                selectionFeatureClasses.AddRange(new[] { fcCollection.Get("EL_SEGMENT"), fcCollection.Get("EL_CS_ORIGIN"),
                        fcCollection.Get("EL_CS_DECORATION"), fcCollection.Get("EL_CS_DECORATION_L"), fcCollection.Get("EL_CS_ORIGIN_TBL"), fcCollection.Get("EL_SNAPPOINT") });
                promptMessage = Properties.Resources.CLI_Prompt_SelectSegmentsToJoin;
                promptFirstFeature = Properties.Resources.CLI_Prompt_SelectPrimarySegment;
                promptSubsequentFeatures = Properties.Resources.CLI_Prompt_SelectSegmentsToJoinOntoThePrimary;
            }
            else if (selectedChoice == 1)
            {
                //Duct
                selectionFeatureClasses.AddRange(new[] { fcCollection.Get("EL_DUCT"), fcCollection.Get("EL_CS_DUCT") });
                promptMessage = Properties.Resources.CLI_Prompt_SelectDuctsToJoin;
                promptFirstFeature = Properties.Resources.CLI_Prompt_SelectPrimaryDuct;
                promptSubsequentFeatures = Properties.Resources.CLI_Prompt_SelectDuctsToJoinOntoThePrimary;
            }
            else if (selectedChoice == 2)
            {
                //Conductor
                selectionFeatureClasses.AddRange(new[] { fcCollection.Get("EL_CONDUCTOR"), fcCollection.Get("EL_CS_CONDUCTOR") });
                promptMessage = Properties.Resources.CLI_Prompt_SelectConductorsToJoin;
                promptFirstFeature = Properties.Resources.CLI_Prompt_SelectPrimaryConductor;
                promptSubsequentFeatures = Properties.Resources.CLI_Prompt_SelectConductorsToJoinOntoThePrimary;
            }
            else
            {
                throw new System.InvalidOperationException(string.Format("Selected type ({0}) is not supported", selectedChoice));
            }

            Feature mainFeature = null;            
            // With an empty pick set, the user first chooses the primary feature, and the list
            // prompt then uses the subsequent-features text. A non-empty pick set goes straight to
            // the list prompt as pre-selection.
            if (preSelectedFeatures != null && preSelectedFeatures.Count == 0)
            {
                MapPromptFeatureResult featureResult = this.ElectricHelper.SelectFeatureFromMap(selectionFeatureClasses, null, promptFirstFeature);
                if (featureResult == null || featureResult.Status != MapPromptStatus.OK || featureResult.Feature == null)
                {
                    return;
                }
                mainFeature = featureResult.Feature;
                promptMessage = promptSubsequentFeatures;
            }

            MapPromptFeatureListResult result = this.ElectricHelper.SelectFeaturesFromMap(selectionFeatureClasses, preSelectedFeatures, promptMessage);
            FeatureList selectedFatures = result.FeatureList;

            if (result == null || result.Status == MapPromptStatus.Cancel || selectedFatures == null || selectedFatures.Count == 0)
            {
                //Aborted by user (esc)
                return;
            }

            // Remove followed by Insert puts a separately picked primary at index 0 exactly once,
            // even if the user selected it again in the list.
            if (mainFeature != null)
            {
                selectedFatures.Remove(mainFeature);
                selectedFatures.Insert(0, mainFeature);
            }

            this.lastJoinFeatureType = selectedChoice;
            // FIDs already accepted for joining. A feature is added only when Put succeeds for its
            // FID, which drops repeats within a pass and across retries.
            var usedFeatures = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(selectedFatures.Count);
            // The first selected feature, mapped to its main feature, is the primary. Its class
            // decides which of the selected features may join.
            Feature primaryFeature = this.GetMainFeature(selectedFatures[0], false);

            if (primaryFeature == null)
            {
                return;
            }

            var featuresToJoin = new List<Feature>(selectedFatures.Count);

            // Repeats until at least two distinct features of the primary's class are gathered.
            // featuresToJoin is never cleared between passes, so features from earlier prompts
            // still count.
            while (true)
            {
                for (int i = 0; i < selectedFatures.Count; i++)
                {
                    var feature = this.GetMainFeature(selectedFatures[i], false);

                    if (feature == null)
                    {
                        return;
                    }

                    // Example: primary segment S1 and a selection of S1, a duct, S1 again and S2
                    // collects S1 and S2. The duct is skipped for its class and the second S1 for
                    // its FID.
                    if (feature.FeatureClass.Equals(primaryFeature.FeatureClass) && usedFeatures.Put(feature.FID))
                    {
                        featuresToJoin.Add(feature);
                    }
                }

                // Two or more collected features end the loop. Otherwise the user is asked again,
                // with a message stating the two-feature minimum for the chosen type.
                if (featuresToJoin.Count >= 2)
                {
                    break;
                }

                if (selectedChoice == 0)
                {
                    promptMessage = Properties.Resources.ExceptionAtLeast2SegmentsMustBeSelectedToPerformeAJoin;
                }
                else if (selectedChoice == 1)
                {
                    promptMessage = Properties.Resources.ExceptionAtLeast2DuctsMustBeSelectedToPerformeAJoin;
                }
                else if (selectedChoice == 2)
                {
                    promptMessage = Properties.Resources.Exception_AtLeast2ConductorsMustBeSelectedToPerformeAJoin;
                }

                result = this.ElectricHelper.SelectFeaturesFromMap(selectionFeatureClasses, null, promptMessage);
                if (result == null || result.Status == MapPromptStatus.Cancel || selectedFatures == null || selectedFatures.Count == 0)
                {
                    return;
                }
                selectedFatures = result.FeatureList;
            }

            // The collected list goes to the join method for the chosen type with false as the
            // second argument. The primary comes first because it is processed first in the first
            // pass.
            if (selectedChoice == 0)
            {
                this.Functions.JoinSegments(featuresToJoin, false);
            }
            else if (selectedChoice == 1)
            {
                this.Functions.JoinDucts(featuresToJoin, false);
            }
            else if (selectedChoice == 2)
            {
                this.Functions.JoinConductors(featuresToJoin, false);
            }
            else
            {
                throw new InvalidOperationElectricException(string.Format("Join is not available for \"{0}\"", primaryFeature.FeatureClass.Caption));
            }
        }

        [UsedImplicitly]
        [TBCommand("ELContinuousCreate", "ELContinuousCreate", TBCommandFlags.CMD_DOCLEVEL, "{C120631B-B93B-414c-A44F-81E092466362}", MapCommandFlags.Modal, false)]
        public void ELContinuousCreate([CanBeNull]params object[] args)
        {
            // Settings are fetched straight from the connection through the extension rather than
            // from the cached ElectricHelper property. A null result ends the command with an
            // exception.
            IElectricSettings electricSettings = ElectricHelperExtension.GetElectricHelper(this.Document.Connection).ElectricSettings;

            if (electricSettings == null)
            {
                throw new InvalidOperationElectricException("Settings not found");
            }

            // Inverted so that the default answer flips the setting, as in ELAutoZoom.
            bool currentValue = !electricSettings.ContinuousCreate;

            var options = new MapPromptKeywordOptions("Enable continuous create", null);
            options.KeyWordList.Add(CLI_Global_KeyWord_ON, Properties.Resources.CLI_KeyWord_On);
            options.KeyWordList.Add(CLI_Global_KeyWord_OFF, Properties.Resources.CLI_KeyWord_Off);
            options.DefaultKeyword = currentValue ? 0 : 1;

            int result = this.Document.Map.GetKeyword(options);

            if (result < 0)
            {
                // canceled
                return;
            }

            electricSettings.ContinuousCreate = result == 0;
            // The new value is saved with the current-user dependency. The create commands read
            // ContinuousCreate afresh on each run.
            electricSettings.Save(Autodesk.Map.IM.Settings.Dependency.CurrentUser);
        }


        #endregion Methods
    }
}
