using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Topology;
using Autodesk.Map.IM.Settings;


namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// Input and outcome of one device placement. The build steps fill in the structure, existing
    /// device and create option, which then decide what CreatedDevice does.
    /// </summary>
    class CreateNewDeviceWorkflowData
    {
        /// <summary>
        /// Gets the connection.
        /// </summary>
        /// <value>
        /// The connection.
        /// </value>
        public TBConnection Connection { get; private set; }
        /// <summary>
        /// Gets the device feature class.
        /// </summary>
        /// <value>The device feature class.</value>
        public FeatureClass DeviceFeatureClass { get; private set; }
        /// <summary>
        /// Gets the device geometry.
        /// </summary>
        /// <value>The device geometry.</value>
        public Point DeviceGeom { get; private set; }
        /// <summary>
        /// Gets the orientation.
        /// </summary>
        /// <value>The orientation.</value>
        public double? Orientation { get; private set; }
        /// <summary>
        /// Gets or sets the create option.
        /// </summary>
        /// <value>The create option.</value>
        public DeviceCreateOption CreateOption { get; set; }
        /// <summary>
        /// Gets or sets the structure feature class.
        /// </summary>
        /// <value>The structure feature class.</value>
        public FeatureClass StructureFeatureClass { get; set; }
        /// <summary>
        /// Gets or sets the existing device which interacts the special selecting point.
        /// </summary>
        /// <value>The existing device.</value>
        public IDevice ExistingDevice { get; set; }
        /// <summary>
        /// Gets or sets the existing structure.
        /// </summary>
        /// <value>The existing structure.</value>
        public IStructuralNode ExistingStructure { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateNewDeviceWorkflowData"/> class.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="fc">The fc.</param>
        /// <param name="point">The point.</param>
        /// <param name="orientation">The orientation.</param>
        public CreateNewDeviceWorkflowData(TBConnection connection, FeatureClass fc, Point point, double? orientation)
        {
            this.Connection = connection;
            this.DeviceFeatureClass = fc;
            this.DeviceGeom = point;
            this.Orientation = orientation;
            // Insert is the default; only an existing device found without a structure can turn
            // this into Replace or Cancel.
            this.CreateOption = DeviceCreateOption.Insert;
        }
    }

    partial class CreateNewDeviceWorkflow
    {
        private readonly ElectricHelper electricHelper;

        private readonly CreateNewDeviceWorkflowData data;

        /// <summary>
        /// Gets the new device.
        /// </summary>
        /// <value>The new device.</value>
        public Device NewDevice { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateNewDeviceWorkflow"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        public CreateNewDeviceWorkflow(CreateNewDeviceWorkflowData data)
        {
            this.data = data;
            // The helper is cast to ElectricHelper; if the extension returns another type, the
            // constructor throws InvalidCastException.
            this.electricHelper = (ElectricHelper)ElectricHelperExtension.GetElectricHelper(data.Connection);
        }

        /// <summary>
        /// Executes the workflow.
        /// </summary>
        public void Execute()
        {
            // Devices and conductors take priority: structures and segments are only looked at
            // when neither is found at the point.
            GeometryFeatureItemCollection<IDevice> devices = this.electricHelper.GetInteractingDevices(data.DeviceGeom);
            GeometryFeatureItemCollection<IConductor> conductors = this.electricHelper.GetInteractingConductors(data.DeviceGeom);

            // A conductor alone still goes through the device path, which returns with no
            // structure set, so the device is inserted unattached.
            if (devices.Count > 0 || conductors.Count > 0)
            {
                // Builds a two-part report, e.g. MsgConductorFound + " " + MsgNoDeviceFound, so
                // the user sees both results in one message.
                string message = string.Empty;

                if (conductors.Count == 0)
                {
                    message = message + Properties.Resources.MsgNoConductorFound + " ";
                }
                else
                {
                    message = message + Properties.Resources.MsgConductorFound + " ";
                }

                if (devices.Count == 0)
                {
                    message += Properties.Resources.MsgNoDeviceFound;
                }
                else
                {
                    message += Properties.Resources.MsgDeviceFound;
                }

                this.electricHelper.ShowMessageToUser(message, false);
                // May throw MultipleDevicesFoundException when more than one device is hit, which
                // ends Execute before anything is created.
                this.BuildDataWithElectricFeatureFound(devices, conductors);
            }
            else
            {
                GeometryFeatureItemCollection<IStructuralNode> structures = this.electricHelper.GetInteractingStuctures(data.DeviceGeom);
                GeometryFeatureItemCollection<ISegment> segments = this.electricHelper.GetInteractingSegments(data.DeviceGeom);

                // Segments only affect the message; only the structures are passed on, so a
                // segment alone leads to a prompt for a new structure class.
                if (structures.Count > 0 || segments.Count > 0)
                {
                    string message = string.Empty;

                    if (segments.Count == 0)
                    {
                        message = message + Properties.Resources.MsgNoSegmentFound + " ";
                    }
                    else
                    {
                        message = message + Properties.Resources.MsgSegmentFound + " ";
                    }

                    if (structures.Count == 0)
                    {
                        message += Properties.Resources.MsgNoStructureFound;
                    }
                    else
                    {
                        message += Properties.Resources.MsgStructureFound;
                    }

                    this.electricHelper.ShowMessageToUser(message, false);
                    this.BuildDataWithStructureFeatureFound(structures);
                }
            }

            // Always runs, including when nothing was found; the create option and structure data
            // decide what it does.
            this.CreatedDevice();
        }
    }
}
