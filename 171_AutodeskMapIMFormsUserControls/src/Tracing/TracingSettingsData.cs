using System;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing
{
    /// <summary>
    /// Class holding the keys for settings saving.
    /// </summary>
    public sealed class TracingSettingsData
    {
        /// <summary>
        /// All values are fixed at construction and there are no setters, so an instance never
        /// changes after it is created.
        /// </summary>
        private readonly String settingsThema;
        private readonly String tracingTemplateKey;
        private readonly String tracingStopConditionsKey;
        private readonly String tracingDirectionKey;
        private readonly String tracingIncludeStopFeaturesKey;

        /// <summary>
        /// TracingSettingsData constructor.
        /// </summary>
        /// <param name="settingsThema"> Thema to be used. </param>
        public TracingSettingsData(string settingsThema) : this(settingsThema, null, null, null, null)
        {
        }

        /// <summary>
        /// TracingSettingsData constructor.
        /// </summary>
        /// <param name="settingsThema">Thema to be used</param>
        /// <param name="tracingTemplateKey">Setting key for the selected template id</param>
        /// <param name="tracingStopConditionsKey">Setting key for the selected singleRule condition id</param>
        /// <param name="tracingDirectionKey">Setting key for the selected direction</param>
        /// <param name="tracingIncludeStopFeaturesKey">Setting key for the selected ignores start and stop features or not</param>
        public TracingSettingsData(String settingsThema, String tracingTemplateKey, String tracingStopConditionsKey, String tracingDirectionKey, String tracingIncludeStopFeaturesKey)
        {
            // Only the thema is required; null and empty both raise ArgumentNullException. The key
            // arguments may be null, and the one-argument constructor leaves all four keys null.
            if (string.IsNullOrEmpty(settingsThema))
            {
                throw new ArgumentNullException(nameof(settingsThema));
            }

            this.settingsThema = settingsThema;
            // Keys are stored as given, with no check for null, empty or duplicate values.
            this.tracingTemplateKey = tracingTemplateKey;
            this.tracingStopConditionsKey = tracingStopConditionsKey;
            this.tracingDirectionKey = tracingDirectionKey;
            this.tracingIncludeStopFeaturesKey = tracingIncludeStopFeaturesKey;
        }

        /// <summary>
        /// Gets the thema
        /// </summary>
        /// <value>The settings thema.</value>
        public String SettingsThema
        {
            get
            {
                return this.settingsThema;
            }
        }

        /// <summary>
        /// Gets the key for the tracing template.
        /// </summary>
        /// <value>The tracing template key.</value>
        public String TracingTemplateKey
        {
            get
            {
                return this.tracingTemplateKey;
            }
        }

        /// <summary>
        /// Gets the key for the selected tracing stop conditions.
        /// </summary>
        /// <value>The tracing stop conditions key.</value>
        public String TracingStopConditionsKey
        {
            get
            {
                return this.tracingStopConditionsKey;
            }
        }


        /// <summary>
        /// Gets the key for the selected tracing direction.
        /// </summary>
        /// <value>The tracing direction key.</value>
        public String TracingDirectionKey
        {
            get
            {
                return this.tracingDirectionKey;
            }
        }


        /// <summary>
        /// Gets the key for the include start and stop features as a tracing result.
        /// </summary>
        /// <value>The tracing include stop features key.</value>
        public String TracingIncludeStopFeaturesKey
        {
            get
            {
                return this.tracingIncludeStopFeaturesKey;
            }
        }


    }
}
