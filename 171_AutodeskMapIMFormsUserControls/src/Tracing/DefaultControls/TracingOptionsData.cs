namespace Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls
{
    using System;
    using System.Collections.Generic;

    using static Autodesk.Map.IM.Data.Doc.Topologies.NetworkSearchTemplate;
    using Autodesk.Map.IM.Logging;
    using Autodesk.Map.IM.Tools.Localization;

    /// <summary>Represents the tracing options control data.</summary>
    public class TracingOptionsData : AbstractTracingData
    {
        /// <summary>The value of the Include Stop Features checkbox is enabled.</summary>
        private bool checkBoxIncludeStopFeatureEnabled = true;

        /// <summary>Initializes a new instance of the <see cref="TracingOptionsData"/> class.</summary>
        /// <param name="abstractTracingController">The abstract tracing controller.</param>
        public TracingOptionsData(AbstractTracingController abstractTracingController)
            : base(abstractTracingController)
        {
        }

        /// <summary>Gets the tracing data of <see cref="ITracingContainerData"/>.</summary>
        private ITracingContainerData TracingContainerData
        {
            get
            {
                // Each access checks the controller chain and throws InvalidOperationException if
                // any link is null, so every property below can throw.
                if (this.AbstractTracingController == null)
                {
                    throw new InvalidOperationException(
                        "The AbstractTracingController cannot be null.");
                }

                if (this.AbstractTracingController.TracingContainerData == null)
                {
                    throw new InvalidOperationException(
                        "The ITracingContainerData cannot be null.");
                }

                return this.AbstractTracingController.TracingContainerData;
            }
        }

        /// <summary>Gets the tracing directions.</summary>
        public IList<KeyValuePair<Enum, string>> TraceDirections
        {
            get
            {
                // This builds a new list on every read, so callers can change it without touching
                // the enumeration.
                List<KeyValuePair<Enum, string>> list = new List<KeyValuePair<Enum, string>>(EnumLocalize.GetList(typeof(TraceDirection)));

                // Sort the value.
                if (list.Count > 0)
                {
                    // The ordinal comparison sorts the localized display names by character code,
                    // not by culture rules.
                    list.Sort((x, y) => { return string.Compare(x.Value, y.Value, StringComparison.Ordinal); });
                }

                return list;
            }
        }

        /// <summary>Gets or sets the tracing direction.</summary>
        public TraceDirection TraceDirection
        {
            get
            {
                // The value lives on the container data and is not stored here, so every options
                // view stays in sync.
                return this.TracingContainerData.TraceDirection;
            }
            set
            {
                this.TracingContainerData.TraceDirection = value;
            }
        }

        /// <summary>Gets or sets a value indicating whether to include the stop features.</summary>
        public bool IncludeStopFeatures
        {
            get
            {
                return this.TracingContainerData.IncludeStopFeatures;
            }
            set
            {
                this.TracingContainerData.IncludeStopFeatures = value;
            }
        }

        /// <summary>Gets a value indicating whether the ComboBox is enabled.</summary>
        public bool ComboBoxTraceDirectionEnabled
        {
            get
            {
                // The direction combo box is enabled only when the container supports directions.
                return this.TracingContainerData.SupportsDirections;
            }
        }

        /// <summary>Gets or sets a value indicating whether the CheckBox IncludeStopFeature is enabled.</summary>
        public bool CheckBoxIncludeStopFeatureEnabled
        {
            get
            {
                // This is stored locally, starts as true and raises no change notification.
                return this.checkBoxIncludeStopFeatureEnabled;
            }
            set
            {
                this.checkBoxIncludeStopFeatureEnabled = value;
            }
        }
    }
}
