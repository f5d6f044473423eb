/*
 * Holds the user's choices for the house connection workflow: a straight-segment flag, a
 * conduct-only flag, device and structure feature classes, a segment model feature and a reference
 * row. It persists them as one semicolon-separated settings string. Every property setter raises
 * OnDataChanged so the form can react to the change. The device, structure and segment model lists
 * are loaded lazily from the document connection on first read and then cached. SaveSettings also
 * pushes the reference choice to the connection before writing, and RetrieveSettings parses the
 * string back by matching stored IDs against the cached lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.ElectricCE.Workflows.Forms
{
    /// <summary>
    /// Data for the <see cref="HouseConnection"/> workflow
    /// </summary>
    [WorkflowDataControlAttribute(typeof(HouseConnectionDesktop), typeof(HouseConnectionWeb))]
    internal class HouseConnectionData : WorkflowData
    {
        #region Data members
        /// <summary>
        /// Defaults to true, so an instance with no stored settings reports a straight segment.
        /// </summary>
        private bool straightSegment = true;
        /// <summary>
        /// Separates "never assigned" from "assigned null": SaveLastReference acts only after the
        /// ReferenceRow setter has run.
        /// </summary>
        private bool isRefRowSetted;
        private ReferenceRow refRow;
        private Feature selectedSegmentModel;
        private FeatureClass selectedStructure;
        private FeatureClass selectedDevice;
        private bool createConductOnlyInNewSegment;
        private List<FeatureClass> devices;
        private List<FeatureClass> structures;
        private List<KeyValuePair<long, string>> segmentModels;
        #endregion

        #region Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="HouseConnectionData"/> class.
        /// </summary>
        /// <param name="workflowSupport">The workflow support.</param>
        /// <param name="key">The key.</param>
        /// <param name="settingThema">The settings thema.</param>
        /// <param name="settingKey">The setting key.</param>
        public HouseConnectionData(WorkflowSupport workflowSupport, string key, string settingThema, string settingKey)
            : base(workflowSupport, key, settingThema, settingKey)
        { }
        #endregion

        #region Properties

        public override bool DataComplete
        {
            // The structure test goes through the getter, so an unset structure is first replaced
            // by the EL_CONNECTOR class before it is checked.
            get { return (SelectedStructure != null) && (SelectedSegmentModel != null); }
        }

        internal ReferenceRow ReferenceRow
        {
            get { return refRow; }
            set
            {
                // The flag is set even for a null value, so an explicit null still counts as a
                // choice that SaveLastReference must apply.
                isRefRowSetted = true;
                refRow = value;
                OnDataChanged();
            }
        }

        public bool StraightSegment
        {
            get { return straightSegment; }
            set
            {
                straightSegment = value;
                OnDataChanged();
            }
        }

        public Feature SelectedSegmentModel
        {
            get { return selectedSegmentModel; }
            set
            {
                selectedSegmentModel = value;
                OnDataChanged();
            }
        }

        public FeatureClass SelectedStructure
        {
            get
            {
                if (selectedStructure == null)
                {
                    // Lazy default: a null structure is replaced on read by EL_CONNECTOR, so
                    // assigning null through the setter lasts only until the next read.
                    selectedStructure = Document.Connection.FeatureClasses["EL_CONNECTOR"];
                }
                return selectedStructure;
            }
            set
            {
                selectedStructure = value;
                OnDataChanged();
            }
        }

        public FeatureClass SelectedDevice
        {
            get
            {
                if (selectedDevice == null)
                {
                    // Same lazy default as SelectedStructure, using EL_SLEEVE.
                    selectedDevice = Document.Connection.FeatureClasses["EL_SLEEVE"];
                }
                return selectedDevice;
            }
            set
            {
                selectedDevice = value;
                OnDataChanged();
            }
        }

        public bool CreateConductOnlyInNewSegment
        {
            get { return createConductOnlyInNewSegment; }
            set
            {
                createConductOnlyInNewSegment = value;
                OnDataChanged();
            }
        }

        internal List<FeatureClass> Devices
        {
            get
            {
                if (devices == null)
                {
                    // Fetched once and cached, so later changes to the device classes are not seen
                    // by this instance.
                    devices = new List<FeatureClass>(Device.GetDeviceFeatureClasses(Document.Connection));
                }
                return devices;
            }
        }

        internal List<FeatureClass> Structures
        {
            get
            {
                if (structures == null)
                {
                    structures = new List<FeatureClass>(StructuralNode.GetStructuralNodeFeatureClasses(Document.Connection));
                }
                return structures;
            }
        }

        [NotNull]
        internal List<KeyValuePair<long, string>> SegmentModels
        {
            get
            {
                if (segmentModels == null)
                {
                    FeatureClass segmentModelFc = WorkflowSupport.Document.Connection.FeatureClasses.Get("EL_SEGMENT_MODEL");
                    segmentModels = new List<KeyValuePair<long, string>>();
                    foreach (Feature segmentModelFeature in segmentModelFc.GetFeatures())
                    {
                        // Features without a MODEL_NAME attribute are skipped. Features with a
                        // null name are listed under their FID as text, so FID 42 appears as "42".
                        if (segmentModelFeature.Attributes.Contains("MODEL_NAME"))
                        {
                            if (!segmentModelFeature.Attributes.Get("MODEL_NAME").IsDBNull)
                            {
                                segmentModels.Add(new KeyValuePair<long, string>(segmentModelFeature.FID,
                                    segmentModelFeature.Attributes.Get("MODEL_NAME").ValueString));
                            }
                            else
                            {
                                segmentModels.Add(new KeyValuePair<long, string>(segmentModelFeature.FID,
                                    segmentModelFeature.FID.ToString()));
                            }
                        }
                    }
                    // Ordinal comparison sorts by character code, so "B" comes before "a" and "10"
                    // before "9".
                    segmentModels.Sort((x, y) => String.Compare(x.Value, y.Value, StringComparison.Ordinal));
                    if (segmentModels.Count > 0)
                    {
                        // First-time loading has a side effect: the first sorted model becomes
                        // SelectedSegmentModel, raises OnDataChanged and replaces any earlier
                        // selection.
                        SelectedSegmentModel = segmentModelFc.GetFeature(segmentModels[0].Key);
                    }
                }
                return segmentModels;
            }
        }
        #endregion

        #region Private methods

        private void SaveLastReference()
        {
            if (isRefRowSetted)
            {
                // A non-null row is selected as the last reference. An explicit null instead
                // clears the EL_SERVICE_POINT selection, when that class exists.
                if (refRow != null)
                {
                    Document.Connection.ReferenceRows.SelectReferenceRow(refRow);
                }
                else if (Document.Connection.FeatureClasses.Contains("EL_SERVICE_POINT"))
                {
                    Document.Connection.ReferenceRows.DeleteSelection(Document.Connection.FeatureClasses["EL_SERVICE_POINT"]);
                }
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Called when [user control closed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="isCanceled">if set to <c>true</c> [is canceled].</param>
        public void OnUserControlClosed(object sender, bool isCanceled)
        {
            // Checks for subscribers first, because raising an event with no handlers would
            // dereference null.
            if (UserControlClosed != null)
            {
                UserControlClosed(sender, isCanceled);
            }
        }

        /// <summary>
        /// Occurs when [user control closed].
        /// </summary>
        public event UserControlClosedDelegate UserControlClosed;

        /// <summary>
        /// Delegate for the UserControlClosed delegate
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="isCanceled">Tells if the control was canceled by the user</param>
        public delegate void UserControlClosedDelegate(object sender, bool isCanceled);

        /// <summary>
        /// Saves the settings.
        /// </summary>
        public override void SaveSettings()
        {
            // Invariant culture writes "True"/"False" and plain digits, so RetrieveSettings can
            // parse the string under any user locale.
            var culture = System.Globalization.CultureInfo.InvariantCulture;
            var settings = new StringBuilder();
            // Saving settings also commits the reference choice to the connection as a side
            // effect.
            SaveLastReference();
            // The field order is fixed: straight flag, conduct flag, device ID, structure ID,
            // segment model FID, e.g. "True;False;12;7;305". A missing value is written as -1.
            settings.Append(StraightSegment.ToString(culture)).Append(";");
            settings.Append(CreateConductOnlyInNewSegment.ToString(culture)).Append(";");
            string id = SelectedDevice != null ? SelectedDevice.ID.ToString(culture) : "-1";
            settings.Append(id).Append(";");
            id = SelectedStructure != null ? SelectedStructure.ID.ToString(culture) : "-1";
            settings.Append(id).Append(";");
            id = SelectedSegmentModel != null ? SelectedSegmentModel.FID.ToString(culture) : "-1";
            settings.Append(id);
            Document.Settings.Write(SettingsThema, SettingsKey, SettingsDependency, settings.ToString());
        }

        /// <summary>
        /// Retrieves the settings.
        /// </summary>
        public override void RetrieveSettings()
        {
            var culture = System.Globalization.CultureInfo.InvariantCulture;
            string settings = Document.Settings.ReadString(SettingsThema, SettingsKey, SettingsDependency, "");
            if (!string.IsNullOrEmpty(settings))
            {
                string[] settingsArray = settings.Split(';');
                // Any string that does not split into exactly five fields is ignored, and the
                // current values are kept.
                if ((settingsArray != null) && (settingsArray.Length == 5))
                {
                    // Fields are applied one by one, so a parse failure part-way keeps the earlier
                    // ones. For example, a bad device ID after two valid booleans keeps the
                    // restored booleans.
                    try
                    {
                        StraightSegment = Convert.ToBoolean(settingsArray[0], culture);
                        CreateConductOnlyInNewSegment = Convert.ToBoolean(settingsArray[1], culture);
                        long id = Convert.ToInt64(settingsArray[2], culture);
                        // If no class has the stored ID, SelectedDevice is not assigned and the
                        // getter's EL_SLEEVE fallback stays in effect.
                        foreach (FeatureClass deviceFc in Devices)
                        {
                            if (deviceFc.ID == id)
                            {
                                SelectedDevice = deviceFc;
                                break;
                            }
                        }
                        // Same matching as for devices. When nothing matches, the EL_CONNECTOR
                        // fallback remains.
                        id = Convert.ToInt64(settingsArray[3], culture);
                        foreach (FeatureClass structureFc in Structures)
                        {
                            if (structureFc.ID == id)
                            {
                                SelectedStructure = structureFc;
                                break;
                            }
                        }
                        if (Document.Connection.FeatureClasses.Contains("EL_SEGMENT_MODEL"))
                        {
                            FeatureClass segmentModelFc = Document.Connection.FeatureClasses["EL_SEGMENT_MODEL"];
                            id = Convert.ToInt64(settingsArray[4], culture);
                            // Only long.MinValue clears the model. The -1 that SaveSettings writes
                            // goes to the loop below and changes the selection only if a listed
                            // model has that FID.
                            if (id == long.MinValue)
                            {
                                SelectedSegmentModel = null;
                            }
                            else
                            {
                                // Reading SegmentModels may load it first, which already selects
                                // the first sorted model. A matching key then replaces that
                                // choice, and without a break the last match wins.
                                foreach (var modelFeature in SegmentModels)
                                {
                                    if (modelFeature.Key == id)
                                    {
                                        SelectedSegmentModel = segmentModelFc.GetFeature(modelFeature.Key);
                                    }
                                }
                            }
                        }
                    }
                    catch (InvalidCastException) {}
                    catch (FormatException) {}
                }
            }
        }
        #endregion
    }
}
