/*
 * Decides how a new device is placed at a digitized point, then inserts it. The workflow state
 * lives in the shared data object: BuildDataWithElectricFeatureFound and
 * BuildDataWithStructureFeatureFound fill ExistingDevice, ExistingStructure, StructureFeatureClass
 * and CreateOption, and SelectStructureToAttach asks the user to choose when several structures
 * qualify. CreatedDevice runs afterwards and branches on those fields to cancel, replace an
 * existing device, or attach the new device to an existing or newly created structure. The build
 * methods therefore have to run before CreatedDevice for its branches to see the user's choices.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Common.API;
using System.Globalization;
using Autodesk.Map.IM.Modules.Electric.Common.Topology;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    partial class CreateNewDeviceWorkflow
    {
        /// <summary>
        /// Creates the New Device.
        /// </summary>
        private void CreatedDevice()
        {
            // Cancel is only set when the user declines to replace an existing device, so nothing
            // is created and NewDevice keeps whatever value it already had.
            if (data.CreateOption == DeviceCreateOption.Cancel)
            {
                return;
            }

            // create new IDevice
            NewDevice = API.Device.CreateNew(data.Connection, data.DeviceFeatureClass.Name);

            // assign attirbutes
            NewDevice.Geometry = data.DeviceGeom;

            if (data.DeviceFeatureClass.UserDefinedElevation)
            {
                // Only feature classes with user-defined elevation take the Z value of the
                // digitized point.
                NewDevice.Z = data.DeviceGeom.Z; // Allow snap z to mvGemotry
            }

            if (data.Orientation.HasValue)
            {
                NewDevice.Orientation = data.Orientation.Value;
            }

            Document document = data.Connection.GetDocument();
            // Runs on the device's geometry feature before Insert, so the insert happens after the
            // neighbour-point search.
            document.Map.SearchNeighbourPoints(NewDevice.GeomFeature);

            if (!NewDevice.Insert())
            {
                // A failed insert leaves NewDevice null, which is how callers can tell that no
                // device was created.
                NewDevice = null;
                return; // Insert failed
            }

            // On Replace the new device is already inserted before the old one is deleted, and no
            // structure handling follows.
            if (data.CreateOption == DeviceCreateOption.Replace)
            {
                electricHelper.ShowMessageToUser(string.Format(CultureInfo.CurrentCulture, Properties.Resources.MsgExistingDevice0Deleted, CreateNewWorkflowHelper.FormatFeaturesInfo(new[] { data.ExistingDevice.Feature })), false);
                data.ExistingDevice.Delete();
                return;
            }

            IStructuralNode structure = null;

            // An existing structure takes priority; a new one is only built when the user picked a
            // structure feature class instead.
            if (data.ExistingStructure != null) // There is an existing structure
            {
                structure = data.ExistingStructure;
            }
            else if (data.StructureFeatureClass != null) // Added a new structure
            {
                // The new structure uses the same point as the device, so the two coincide.
                structure = StructuralNode.UnknownStructuralNode.CreateNew(data.Connection, data.StructureFeatureClass.Name);
                structure.Geometry = data.DeviceGeom;
                document.Map.SearchNeighbourPoints(structure.GeomFeature);
                structure.Insert();

                // Add the new structure to the Structural category
                var structuralContainer = this.electricHelper.ElectricExplorer.Containers["Structural"];

                this.electricHelper.AddFeaturesToContainer(structuralContainer, new[] { structure }, false);

                electricHelper.ShowMessageToUser(string.Format(CultureInfo.CurrentCulture, Properties.Resources.MsgStructure0Created, CreateNewWorkflowHelper.FormatFeaturesInfo(new[] { structure.Feature })), false);
            }

            // The structure is null when neither branch applied, for example when the user
            // cancelled the structure prompt, and the device then stays standalone.
            if (structure == null)
            {
                return; // No structure was attached
            }

            StructuralNode structureImpl = StructuralNode.Get(structure.Feature);

            // Z-order devices based on this operation:
            // * If the existing device is allowed to have internals, it must be lower than the new device.

            if (!structureImpl.HasInternalCell() && data.ExistingDevice == null)
            {
                // A structure without an internal cell and no existing device only gets a
                // reference: the device stores the structure FID and is updated, instead of being
                // added as an internal device.
                NewDevice.StructureFID = structureImpl.FID;
                NewDevice.Update();
                return;
            }

            if (data.ExistingDevice == null)
            {
                structureImpl.AddDevices(new List<IDevice> { NewDevice });

                string message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.MsgDevices0MovedToInternal, CreateNewWorkflowHelper.FormatFeaturesInfo(new[] { NewDevice.Feature }));
                electricHelper.ShowMessageToUser(message, false);
            }
            else
            {
                CommonElectricTopologyUpdater updater = CommonElectricTopologyUpdater.GetTopologyUpdater(data.Connection);

                // The existing device is added first, inside the suspended topology scope, and the
                // new device afterwards outside it; following the code's own rule, this keeps the
                // existing device lower than the new one.
                using (updater.suspended.GetController(true))
                {
                    // Move existing device to bottom
                    structureImpl.AddDevices(new List<IDevice> { (IDevice)data.ExistingDevice });
                }

                structureImpl.AddDevices(new List<IDevice> { (IDevice)NewDevice });

                string message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.MsgDevices0MovedToInternal, CreateNewWorkflowHelper.FormatFeaturesInfo(new[] { NewDevice.Feature, data.ExistingDevice.Feature }));
                electricHelper.ShowMessageToUser(message, false);
            }
        }

        /// <summary>
        /// Null arguments throw, and more than one device throws MultipleDevicesFoundException.
        /// With zero devices the data is left unchanged, and the conductors are only checked for
        /// null.
        /// </summary>
        private void BuildDataWithElectricFeatureFound(FeatureItemCollection<IDevice> devices, FeatureItemCollection<IConductor> conductors)
        {
            if (devices == null)
            {
                throw new ArgumentNullException("devices");
            }

            if (conductors == null)
            {
                throw new ArgumentNullException("conductors");
            }

            if (devices.Count > 1)
            {
                throw new MultipleDevicesFoundException(Properties.Resources.exception_MultipleDevicesFound);
            }

            if (devices.Count == 0)
            {
                return;
            }

            // There is one device
            data.ExistingDevice = devices[0];

            Device deviceImpl = data.ExistingDevice as Device;

            if (deviceImpl != null)
            {
                // A device already linked to a structure reuses it and skips the structure search
                // and the replace prompt.
                if (deviceImpl.StructureFID.HasValue)
                {
                    data.ExistingStructure = deviceImpl.GetStructure();
                    return;
                }
            }

            // Device have no structure
            GeometryFeatureItemCollection<IStructuralNode> structures = this.electricHelper.GetInteractingStuctures(data.DeviceGeom);
            // The structure search runs only for a device without a structure, and it may set
            // ExistingStructure or StructureFeatureClass.
            this.BuildDataWithStructureFeatureFound(structures);

            // If nothing can hold both devices, the user chooses: yes gives Replace, no gives
            // Cancel.
            if ((data.ExistingStructure == null) && (data.StructureFeatureClass == null)) // No structure found and none to be added
            {
                bool result = this.electricHelper.Map.GetYesNo(string.Format(CultureInfo.CurrentCulture, Properties.Resources.PromptReplaceExistingFeature, CreateNewWorkflowHelper.FormatFeaturesInfo(new[] { data.ExistingDevice.Feature })));
                if (result)
                {
                    data.CreateOption = DeviceCreateOption.Replace;
                }
                else
                {
                    data.CreateOption = DeviceCreateOption.Cancel;
                }
            }
        }

        private void BuildDataWithStructureFeatureFound(GeometryFeatureItemCollection<IStructuralNode> structures)
        {
            if (structures == null)
            {
                throw new ArgumentNullException("structures");
            }

            // With no structures at the point, the user picks a feature class for a new structure,
            // and that class may be null if nothing is chosen.
            if (structures.Count == 0)
            {
                data.StructureFeatureClass = CreateNewWorkflowHelper.SelectStructureFeatureClass(this.electricHelper);
                return;
            }

            // Filter all available structures
            List<IStructuralNode> availableStructures = new List<IStructuralNode>(structures.Count);
            // Only structures whose feature class can have internals are offered as candidates.
            foreach (IStructuralNode structure in structures)
            {
                if (StructuralNode.CanHaveInternals(structure.FeatureClass))
                {
                    availableStructures.Add(structure);
                }
            }

            if (availableStructures.Count == 0)
            {
                this.electricHelper.ShowMessageToUser(Properties.Resources.MsgNoAvailableStructureFound, false);
                data.StructureFeatureClass = CreateNewWorkflowHelper.SelectStructureFeatureClass(this.electricHelper);
                return;
            }

            // A single candidate is taken without prompting.
            if (availableStructures.Count == 1)
            {
                data.ExistingStructure = availableStructures[0];
                return;
            }

            // A copy is passed because SelectStructureToAttach sorts the list in place.
            data.ExistingStructure = SelectStructureToAttach(new List<IStructuralNode>(availableStructures));
        }

        private IStructuralNode SelectStructureToAttach(List<IStructuralNode> structures)
        {
            // Sorting by FID keeps the keyword order aligned with the list index; for example,
            // FIDs 12 and 5 become 5, 12, so choosing index 0 returns FID 5.
            structures.Sort(delegate(IStructuralNode x, IStructuralNode y)
            {
                return x.FID.CompareTo(y.FID);
            });



            Autodesk.Map.IM.Map.PromptResults.MapPromptKeywordOptions keywordOptions = new Autodesk.Map.IM.Map.PromptResults.MapPromptKeywordOptions(Properties.Resources.PromptSelectStructure, null);
            foreach (IStructuralNode structure in structures)
            {
                // The FID serves as both key and global name, and the display text adds the
                // feature class caption, for example "5 (Caption)".
                keywordOptions.KeyWordList.Add(structure.FID.ToString(System.Globalization.CultureInfo.InvariantCulture), structure.FID.ToString(System.Globalization.CultureInfo.InvariantCulture), string.Format(CultureInfo.CurrentCulture, "{0} ({1})", structure.FID, structure.FeatureClass.Caption));
            }

            while (true)
            {
                int index = this.electricHelper.Map.GetKeyword(keywordOptions);

                // A negative index means the prompt was cancelled, so null is returned and no
                // existing structure is set.
                if (index < 0)
                {
                    return null;
                }

                IStructuralNode structure = structures[index];

                if (StructuralNode.CanHaveInternals(structure.FeatureClass))
                {
                    return structure;
                }

                // An invalid choice shows a message and the loop prompts again until a valid
                // structure is picked or the prompt is cancelled.
                this.electricHelper.ShowMessageToUser(string.Format(CultureInfo.CurrentCulture, Properties.Resources.exception_InvalidStructureFeature01AttriNoFound, structure.FeatureClass.Caption, structure.FID), false);
            }
        }
    }
}
