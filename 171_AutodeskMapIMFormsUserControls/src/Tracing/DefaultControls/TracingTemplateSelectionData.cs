using System.Collections.Generic;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms.UserControls.Properties;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls
{
    /// <summary>
    /// Data behind template selection. It lists the topology's active templates, and the chosen
    /// template lives in the controller's shared container data.
    /// </summary>
    public class TracingTemplateSelectionData : AbstractTracingData
    {
        #region Private Instance Variables

        private List<NetworkSearchTemplate> networkSearchTemplates;

        private bool isTracingControlVisible = true;
        private bool isTracingControlEnabled = true;

        #endregion

        #region Constructors

        public TracingTemplateSelectionData(AbstractTracingController abstractTracingController)
            : base(abstractTracingController)
        {
        }

        #endregion

        #region Protected Methods

        protected override void DataComplete()
        {
            // The error is set only for an empty list. A null list, meaning no topology, sets no
            // error. A missing topology gives an empty name in the message.
            if (NetworkSearchTemplates != null && NetworkSearchTemplates.Count == 0)
            {
                ErrorMessage = string.Format(Resources.TRNoTracingTemplateFound, Topology != null ? Topology.Name : string.Empty);
            }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Throws instead of returning null, so reading or writing the selection fails at once
        /// without a controller or container data.
        /// </summary>
        private ITracingContainerData TracingContainerData
        {
            get
            {
                if (AbstractTracingController == null)
                {
                    throw new System.InvalidOperationException("The AbstractTracingController cannot be null.");
                }
                if (AbstractTracingController.TracingContainerData == null)
                {
                    throw new System.InvalidOperationException("The ITracingContainerData cannot be null.");
                }
                return AbstractTracingController.TracingContainerData;
            }
        }

        #endregion

        #region ITracingControl Members

        /// <summary>
        /// Built once, lazily. Later changes to the topology's templates or their Active flags are
        /// not seen. The property stays null while Topology is null, and the build is retried on
        /// the next read.
        /// </summary>
        public List<NetworkSearchTemplate> NetworkSearchTemplates
        {
            get
            {
                if (networkSearchTemplates == null && Topology != null)
                {
                    networkSearchTemplates = new List<NetworkSearchTemplate>();
                    foreach (NetworkSearchTemplate networkSearchTemplate in Topology.NetworkSearchTemplates)
                    {
                        if (networkSearchTemplate.Active)
                        {
                            networkSearchTemplates.Add(networkSearchTemplate);
                        }
                    }
                    if (networkSearchTemplates.Count > 0)
                    {
                        // Ordinal, case-sensitive order: "Zone" sorts before "area" because
                        // uppercase letters come first.
                        networkSearchTemplates.Sort((x, y) => string.Compare(x.Name, y.Name, System.StringComparison.Ordinal));
                    }
                }

                return networkSearchTemplates;
            }
        }

        public NetworkSearchTemplate SelectedNetworkSearchTemplate
        {
            get { return TracingContainerData.SelectedNetworkSearchTemplate; }
            set
            {
                // The selection cannot be cleared through this property.
                if (value == null)
                {
                    throw new System.ArgumentNullException("value");
                }

                TracingContainerData.SelectedNetworkSearchTemplate = value;
            }
        }

        /// <summary>
        /// This property is used to determine the visibility of the Tracing Filter control. It is visible by default, but control writers are,
        /// welcome to set this property to <strong>false</strong> if tracing filter should not be displayed for this specific tracing control.
        /// </summary>
        public bool IsTracingControlVisible
        {
            get { return isTracingControlVisible; }
            set
            {
                isTracingControlVisible = value;
                // Raised on every set, even when the value is unchanged.
                NotifyPropertyChanged("IsTracingControlVisible");
            }
        }
        /// <summary>
        /// This property is used to determine if Tracing Filter control is enabled or not. It is enabled by default, but control writers are,
        /// welcome to set this property to <strong>false</strong> if tracing filter should remain disabled for this specific tracing control.
        /// </summary>
        public bool IsTracingControlEnabled
        {
            get { return isTracingControlEnabled; }
            set
            {
                isTracingControlEnabled = value;
                NotifyPropertyChanged("IsTracingControlEnabled");
            }
        }

        #endregion

    }
}
