/*
 * Works out what happens to devices found at each end of a conductor's line geometry. Execute
 * takes the start point and then the end point. For each point, the DigitizingFromEE flag picks
 * one of two paths. The workflow path moves the devices into the internals of a structure, and may
 * open a structure, create one, or ask the user first. The non-workflow path only tells the user
 * that several devices share the spot. Both paths add the devices they handle to
 * CancelLinkGeomFeatures, which collects entries across both end points. CreateNewWorkflowHelper
 * supplies the structure feature-class prompt and the comma-joined feature text used in the
 * messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    internal class ConductorAIUProcessWorkflow
    {
        private readonly ElectricHelper electricHelper;
        private readonly ConductorAIUProcessWorkflowData data;
        /// <summary>
        /// Holds the geometry features of every device that was either moved into a structure or
        /// reported, once each. It starts empty in the constructor and grows over both end points
        /// during Execute.
        /// </summary>
        public List<Data.Feature> CancelLinkGeomFeatures { get; private set; }

        public ConductorAIUProcessWorkflow(ConductorAIUProcessWorkflowData data)
        {
            this.data = data;
            // This is an explicit cast, so the constructor throws InvalidCastException if the
            // connection returns some other helper type.
            electricHelper = (ElectricHelper)data.Document.Connection.GetElectricHelper();
            CancelLinkGeomFeatures = new List<Data.Feature>();
        }

        public void Execute()
        {
            // The `as` cast leaves null when the geometry is null or is not a LineString, and then
            // neither end point is processed.
            var lineString = data.Conductor.Geometry as Graphic.LineString;
            if (lineString == null)
            {
                return;
            }

            // The start point is handled before the end point. A device found at both ends gets
            // its messages twice but is kept in CancelLinkGeomFeatures only once.
            ProcessTerminalPoint(lineString.StartPoint);
            ProcessTerminalPoint(lineString.EndPoint);
        }

        private void ProcessTerminalPoint(Graphic.Point point)
        {
            if (point == null)
            {
                throw new ArgumentNullException("point");
            }

            // The devices interacting with this point are found once here and passed down
            // whichever path is chosen.
            var devices = electricHelper.GetInteractingDevices(point);
            if (data.DigitizingFromEE)
            {
                ProcessByWorkflow(point, devices);
            }
            else
            {
                ProcessByNonWorkflow(devices);
            }
        }

        private void ProcessByNonWorkflow(FeatureItemCollection<IDevice> devices)
        {
            if (devices == null)
            {
                throw new ArgumentNullException("devices");
            }

            // With zero or one device there is no conflict to report, so the method shows nothing
            // and adds nothing to CancelLinkGeomFeatures.
            if (devices.Count <= 1)
            {
                return;
            }

            // Only items that are Device instances are checked. One device with an
            // ExternalStructureFID is enough to switch the advice to moving the devices into a
            // structure.
            bool existsDeviceAlreadyHasStructure = false;
            foreach (var device in devices)
            {
                var d = device as Device;
                if (d != null && d.ExternalStructureFID.HasValue)
                {
                    existsDeviceAlreadyHasStructure = true;
                    break;
                }
            }

            string message = string.Format(Resources.MsgMultiDevices0AtSamePotion, CreateNewWorkflowHelper.FormatFeaturesInfo(devices.GetFeatures().ToArray()));
            if (existsDeviceAlreadyHasStructure)
            {
                message += Resources.MsgMoveDevicesToStructure;
            }
            else
            {
                message += Resources.MsgEstablishConnByHand;
            }

            electricHelper.ShowMessageToUser(message, false);
            // The devices are added even though none were moved here.
            AddToCancelLinkFeatures(devices);
        }

        private void ProcessByWorkflow(Graphic.Point point, FeatureItemCollection<IDevice> devices)
        {
            if (point == null)
            {
                throw new ArgumentNullException("point");
            }

            if (devices == null)
            {
                throw new ArgumentNullException("devices");
            }

            // The branch depends on the device count. With no device, the single structure at the
            // point may be opened. With one device, it may be moved into a structure. With two or
            // more, ProcessWithDevicesFound runs.
            var structures = electricHelper.GetInteractingStuctures(point);
            if (devices.Count == 0)
            {
                // Only exactly one structure goes on. Zero or several structures end the method
                // silently.
                if (structures.Count > 1 || structures.Count == 0)
                {
                    return;
                }
                var structure = structures[0] as StructuralNode;
                if (structure == null || !structure.CanHaveInternals())
                {
                    string caption = string.Format(Resources.exception_InvalidStructureFeature01AttriNoFound, structures[0].FeatureClass.Caption, structures[0].FID);
                    electricHelper.ShowMessageToUser(caption, false);
                }
                else if (structure.HasInternalCell())
                {
                    // A structure that can have internals but has no internal cell yet is left
                    // alone.
                    structure.OpenInMap(data.Document.ApplicationObject, electricHelper.Map, false);
                }
            }
            else if (devices.Count == 1)
            {
                var d = devices[0] as Device;
                if (d == null)
                {
                    return;
                }

                IExternalStructureFeatureItem chosenStructure = null;
                // The device's own external structure wins if it already has an internal cell. For
                // example, suppose the device's structure has no cell and two structures lie at
                // the point: chosenStructure stays null and nothing happens.
                if (d.ExternalStructure != null && d.ExternalStructure.HasInternalCell())
                {
                    chosenStructure = d.ExternalStructure;
                }
                else if (structures.Count == 1)
                {
                    var structuralNode = structures[0] as StructuralNode;
                    if (structuralNode != null && structuralNode.CanHaveInternals())
                    {
                        if (structuralNode.HasInternalCell())
                        {
                            chosenStructure = structuralNode;
                        }
                    }
                }

                if (chosenStructure == null)
                {
                    return;
                }
                MoveDevicesToStructureInternal(chosenStructure, devices);
            }
            else
            {
                ProcessWithDevicesFound(point, devices);
            }
        }

        private void ProcessWithDevicesFound(Graphic.Point point, FeatureItemCollection<IDevice> devices)
        {
            if (devices == null)
            {
                throw new ArgumentNullException("devices");
            }

            if (devices.Count <= 1)
            {
                // Callers reach this method only when ProcessByWorkflow has found two or more
                // devices.
                throw new ArgumentException("the count of devices must more than 1");
            }

            // The structure count picks the next step: none leads to creating a structure, one or
            // more leads to ProcessWithStructuresFound.
            var structures = electricHelper.GetInteractingStuctures(point);

            string prompt = Resources.MsgDeviceFound + " ";
            if (structures.Count == 0)
            {
                electricHelper.ShowMessageToUser(prompt + Resources.MsgNoStructureFound, false);
                ProcessWithNoStructureFound(point, devices);
            }
            else
            {
                electricHelper.ShowMessageToUser(prompt + Resources.MsgStructureFound, false);
                ProcessWithStructuresFound(point, devices, structures);
            }
        }

        private void ProcessWithNoStructureFound(Graphic.Point point, FeatureItemCollection<IDevice> devices)
        {
            if (point == null)
            {
                throw new ArgumentNullException("point");
            }

            if (devices == null)
            {
                throw new ArgumentNullException("devices");
            }

            if (devices.Count <= 1)
            {
                throw new ArgumentException("the count of devices must be more than 1");
            }

            // This returns null when the user cancels the prompt. In that case the devices are
            // only reported through ProcessByNonWorkflow.
            var fc = CreateNewWorkflowHelper.SelectStructureFeatureClass(electricHelper);
            if (fc != null)
            {
                var structure = StructuralNode.UnknownStructuralNode.CreateNew(data.Document.Connection, fc.Name);
                // The new structure is placed at the conductor end point, and neighbouring points
                // are searched before the insert.
                structure.Geometry = point;
                data.Document.Map.SearchNeighbourPoints(structure.GeomFeature);
                structure.Insert();
                // The inserted structure is added to the explorer container looked up under the
                // key "Structural" before the devices move into it.
                var structureContainer = electricHelper.ElectricExplorer.Containers["Structural"];

                electricHelper.AddFeaturesToContainer(structureContainer, new[] { structure }, false);
                MoveDevicesToStructureInternal(structure, devices);
            }
            else
            {
                ProcessByNonWorkflow(devices);
            }
        }

        private void ProcessWithStructuresFound(Graphic.Point point, FeatureItemCollection<IDevice> devices, FeatureItemCollection<IStructuralNode> structures)
        {
            if (point == null)
            {
                throw new ArgumentNullException("point");
            }

            if (devices == null)
            {
                throw new ArgumentNullException("devices");
            }

            if (structures == null)
            {
                throw new ArgumentNullException("structures");
            }

            if (devices.Count <= 1)
            {
                throw new ArgumentException("the count of devices must be more than 1");
            }

            if (structures.Count == 0)
            {
                throw new ArgumentException("the count of structures must be more than 0");
            }

            // Several structures at one point give no single target, so the method falls back to
            // the message-only path.
            if (structures.Count > 1)
            {
                ProcessByNonWorkflow(devices);
                return;
            }

            var structure = structures[0] as StructuralNode;

            // The structure must be a StructuralNode that can have internals, or the user sees an
            // invalid-structure message and then the fallback message.
            if (structure == null || !structure.CanHaveInternals())
            {
                string caption = string.Format(Resources.exception_InvalidStructureFeature01AttriNoFound, structures[0].FeatureClass.Caption, structures[0].FID);
                electricHelper.ShowMessageToUser(caption, false);
                ProcessByNonWorkflow(devices);
                return;
            }

            if (structure.HasInternalCell())
            {
                MoveDevicesToStructureInternal(structure, devices);
            }
            else
            {
                var prompt = Resources.MsgNoStructureInternalFound + Resources.PromptCreateStructureInternal;
                // Without an internal cell the user is asked. Yes still calls
                // MoveDevicesToStructureInternal on the same structure; No falls back to the
                // message-only path.
                if (data.Document.Map.GetYesNo(prompt))
                {
                    MoveDevicesToStructureInternal(structure, devices);
                }
                else
                {
                    ProcessByNonWorkflow(devices);
                }
            }
        }

        /// <summary>
        /// This removes from the caller's devices collection every item that is not a Device, or is
        /// a Device failing IsValidInternalFeature. Only the remaining devices are added to the
        /// structure, announced and recorded in CancelLinkGeomFeatures.
        /// </summary>
        private void MoveDevicesToStructureInternal(IExternalStructureFeatureItem structure, FeatureItemCollection<IDevice> devices)
        {
            var invalidDevices = new FeatureItemCollection<IDevice>(data.Document.Connection);

            foreach (IDevice device in devices)
            {
                var d = device as Device;
                if (d == null)
                {
                    invalidDevices.Add(device);
                }
                else if (!d.IsValidInternalFeature())
                {
                    string caption = string.Format(Resources.exception_InvalidInternalFeature01AttriNoFound, d.FeatureClass.Caption, d.FID);
                    electricHelper.ShowMessageToUser(caption, false);
                    invalidDevices.Add(device);
                }
            }

            // The removal runs in a second loop, after the enumeration of devices has finished,
            // rather than inside the first loop.
            foreach (IDevice device in invalidDevices)
            {
                devices.Remove(device);
            }

            // If every device was filtered out, AddDevices and the message still run, with an
            // empty collection.
            structure.AddDevices(devices);
            electricHelper.ShowMessageToUser(string.Format(Resources.MsgDevices0MovedToInternal, CreateNewWorkflowHelper.FormatFeaturesInfo(devices.GetFeatures().ToArray())), false);
            AddToCancelLinkFeatures(devices);
        }

        private void AddToCancelLinkFeatures(IEnumerable<IDevice> devices)
        {
            foreach (var device in devices)
            {
                // Contains keeps the list free of duplicates when the same device appears again,
                // for example at both conductor ends.
                if (!CancelLinkGeomFeatures.Contains(device.GeomFeature))
                {
                    CancelLinkGeomFeatures.Add(device.GeomFeature);
                }
            }
        }
    }

    /// <summary>
    /// Static helpers shared by the workflow: one prompts for a structure feature class, the other
    /// formats features for messages.
    /// </summary>
    internal class CreateNewWorkflowHelper
    {
        public static Data.FeatureClass SelectStructureFeatureClass(ElectricHelper helper)
        {
            var structureFeatureClasses = StructuralNode.GetStructuralNodeFeatureClasses(helper.Connection);
            Data.FeatureClass fc;
            try
            {
                // The prompt repeats until the user picks a class that can have internals. The
                // only other way out is the caught OperationCanceledException, which turns into a
                // null result.
                while (true)
                {
                    fc = helper.PromptForFeatureClass("ELCreateStructure", Resources.MsgInsertStructure, structureFeatureClasses);
                    if (!StructuralNode.CanHaveInternals(fc))
                    {
                        string msg = string.Format(Resources.exception_InvalidStructureFeatureClass0, fc.Caption);
                        helper.ShowMessageToUser(msg, false);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            catch (Exception.OperationCanceledException)
            {
                fc = null;
            }

            return fc;
        }

        [NotNull]
        public static string FormatFeaturesInfo(params Data.Feature[] features)
        {
            // Joins each feature's user string with ", ". For example, three features give "A, B,
            // C", one gives "A" with no separator, and an empty array gives an empty string.
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < features.Length; i++)
            {
                sb.Append(features[i].GetStringForUser());
                if (i < features.Length - 1)
                {
                    sb.Append(", ");
                }
            }

            return sb.ToString();
        }
    }
}
