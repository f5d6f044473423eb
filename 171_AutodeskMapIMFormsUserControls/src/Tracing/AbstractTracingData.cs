using System;
using Autodesk.Map.IM.Data.Doc.Topologies;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing
{
    /// <summary>
    /// The data of an TracingControl
    /// </summary>
    public class AbstractTracingData : Autodesk.Map.IM.Tools.DataValidation.ValidationBaseNotify
    {
        /// <summary>
        /// Every property of this data reads through the controller, so the controller owns the
        /// document and topology and this class never caches them.
        /// </summary>
        readonly AbstractTracingController abstractTracingController;

        /// <summary>
        /// Initializes a new instance of the <see cref="AbstractTracingData"/> class.
        /// </summary>
        /// <param name="abstractTracingController"></param>
        /// <exception cref="System.ArgumentNullException">abstractTracingController</exception>
        /// <exception cref="System.ArgumentException">Document</exception>
        /// <exception cref="System.ArgumentException">Topology</exception>
        public AbstractTracingData(AbstractTracingController abstractTracingController)
        {
            // The controller, its Document and its Topology are all checked before assignment, so
            // a half-built instance is never left with a null controller.
            if (abstractTracingController == null)
            {
                throw new ArgumentNullException("abstractTracingController");
            }
            if (abstractTracingController.Document == null)
            {
                throw new ArgumentException("Document");
            }
            if (abstractTracingController.Topology == null)
            {
                throw new ArgumentException("Topology");
            }
            this.abstractTracingController = abstractTracingController;

            // DataComplete is virtual and runs before a derived constructor body, so an override
            // here sees its own fields still unset.
            DataComplete();
            InitializeEventHandlers();
        }

        /// <summary>
        /// Gets the document.
        /// </summary>
        public Document Document
        {
            get { return abstractTracingController.Document; }
        }

        /// <summary>
        /// Gets the topology.
        /// </summary>
        public Topology Topology
        {
            get { return abstractTracingController.Topology; }
        }

        /// <summary>
        /// Gets the abstract tracing controller.
        /// </summary>
        public AbstractTracingController AbstractTracingController
        {
            get { return abstractTracingController; }
        }

        /// <summary>
        /// Gets or sets an error message.
        /// </summary>
        public string ErrorMessage { get; set; }

        private void InitializeEventHandlers()
        {
            ITracingContainerData tracingContainerData = AbstractTracingController.TracingContainerData;
            // A controller without container data is allowed; this instance then simply never
            // refreshes from container changes.
            if (tracingContainerData == null) return;
            tracingContainerData.DataChanged += TracingContainerData_DataChanged;
        }

        void TracingContainerData_DataChanged(object sender, EventArgs e)
        {
            // The empty property name tells listeners that every property may have changed,
            // forcing a full revalidation and rebind.
            NotifyPropertyChanged("");
        }

        /// <summary>
        /// Validates the data.
        /// </summary>
        protected virtual void DataComplete()
        {
            ErrorMessage = null;
        }
    }
}
