/*
 * Defines the exception raised when a feature class configuration already belongs to another LRS
 * definition. The constructor builds its message from the feature class caption and the definition
 * caption, and keeps the configuration so handlers can inspect it.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.LRS.DataModel.Properties;
using Autodesk.Map.IM.Update.DataModels.LRS;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.LRS.DataModel
{
    [Serializable]
    public class ConfigurationAlreadyAssignedException : LrsException
    {
        /// <summary>
        /// The configuration that caused the conflict. Only the public constructor sets it.
        /// </summary>
        public FeatureClassConfiguration Configuration { get; private set; }

        /// <summary>
        /// When the configuration has no feature class, the fixed text "feature class not found"
        /// takes the place of the caption in the message.
        /// </summary>
        public ConfigurationAlreadyAssignedException([NotNull] FeatureClassConfiguration configuration)
            : base(Resources.Exception_ConfigurationIsAlreadyAssigendToADifferentDefintion(configuration.FeatureClass == null ? "feature class not found" : configuration.FeatureClass.Caption, configuration.LrsDefinition.Caption))
        {
            if (configuration == null) throw new ArgumentNullException("configuration");
            Configuration = configuration;
        }

        protected ConfigurationAlreadyAssignedException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        { 
        
        }
    }
}
