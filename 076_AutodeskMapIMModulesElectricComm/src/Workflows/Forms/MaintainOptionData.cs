using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Workflows.Forms;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms
{
    /// <summary>
    /// Workflow Data Control For Maintain Option
    /// </summary>
#if WEB_CONTROLS
    [WorkflowDataControl(typeof(MaintainOptionCtrlDesktop), typeof(MaintainOptionCtrlWeb))]
#else
    // the web half stays out: it names web-label and image members of another version (ImageNames, Label.TextAlignHorizontal)
    [WorkflowDataControl(typeof(MaintainOptionCtrlDesktop), null)]
#endif
    internal class MaintainOptionData : WorkflowData
    {
        #region enum OptionType
        public enum OptionType
        {
            FromScratch,
            FromExisting,
            Redefine,
            // no template option: the maintenance workflow then updates no segment and needs no origin
            None
        };
        #endregion
       
        private Feature selectedModelFeature;
        private FeatureList selectedSegments;
        private bool hasInvalidSegment;

        public MaintainOptionData(Autodesk.Map.IM.Workflows.WorkflowSupport support, string key,
            string settingsThema, string settingsKey, FeatureList modelFeatureList)
            : base(support, key, settingsThema, settingsKey)
        {
            if (modelFeatureList == null)
            {
                throw new ArgumentNullException("modelFeatureList");
            }

            // Copies the passed list into a new FeatureList, so adding to or removing from the
            // caller's list later does not change Models.
            Models = new Autodesk.Map.IM.Data.FeatureList(modelFeatureList);
            this.selectedSegments = new FeatureList();
            // By default user select option is 'From Scratch'
            this.UserOption = OptionType.FromScratch;
            // Null means it is not yet known whether a template is used, as distinct from true or
            // false.
            IsTemplateBeingUsed = null;
        }

        internal static string GetFeatureName(Feature feature)
        {
            // Attributes are tried in this order and the first non-null, non-empty value wins; a
            // feature with none of them yields an empty string.
            string[] attributeNames = "NAME_NUMBER;MODEL_NAME;NAME;VALUE;SHORT_VALUE;FID;ID".Split(';');

            foreach (string name in attributeNames)
            {
                if (feature.Attributes.Contains(name))
                {
                    Autodesk.Map.IM.Data.Attribute attr = feature.Attributes.Get(name);
                    if (!attr.IsDBNull && !string.IsNullOrEmpty(attr.ValueString))
                    {
                        return attr.ValueString;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Nothing in this step is persisted between sessions.
        /// </summary>
        public override void SaveSettings()
        {
        }
        public override void RetrieveSettings()
        {
        }

        public override bool DataComplete
        {
            get
            {
                // FromScratch needs no model, so it is complete at once; FromExisting and Redefine
                // need a chosen model and no invalid segment.
                return (this.UserOption == OptionType.FromScratch) || ((this.SelectedModel != null) && !this.HasInvalidSegment);
            }
        }

        /// <summary>
        /// Get the Valid Model List that is allowed to the selceted Conductor Segments to redefine or 
        /// convert line to model
        /// </summary>
        public FeatureList Models { get; private set; }

        /// <summary>
        /// Get or Set the selected model feature for the Conductor Segments
        /// </summary>
        public Feature SelectedModel
        {
            get
            {
                return this.selectedModelFeature;
            }
            set
            {
                this.selectedModelFeature = value;
                // Raises the change notification so that DataComplete is evaluated again after a
                // model is picked or cleared.
                this.OnDataChanged();
            }
        }

        public FeatureList SelectedSegments
        {
            get
            {
                return this.selectedSegments;
            }
        }

        public IElectricHelper EletricHelper
        { 
            get
            {
                // Resolved on each call from the current document connection; nothing is cached
                // here.
                return ElectricHelper.GetInstance(this.Document.Connection);
            }
        }

        public bool? IsTemplateBeingUsed { get; set; }

        /// <summary>
        /// Gets or Sets the option selected by the user to convert line/Redefine model
        /// </summary>
        public OptionType UserOption { get; set; }

        internal bool HasInvalidSegment
        {
            get
            {
                return this.hasInvalidSegment;
            }
            set
            {
                this.hasInvalidSegment = value;
                // Notifies even when the value is unchanged, because setting this flag can change
                // DataComplete.
                OnDataChanged();
            }
        }
    }
}
