/*
 * Signals that a named feature class is not part of a named topology. The message is built from a
 * localized resource template with the class name as the first argument and the topology name as
 * the second.
 */
using Autodesk.Map.IM.Modules.Common.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Common.API
{
    [System.Serializable]
    public class FeatureClassNotFoundInTopologyException : ModuleException
    {
        public FeatureClassNotFoundInTopologyException(
            System.Runtime.Serialization.SerializationInfo info, 
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Private, so outside callers must pass the two names and cannot supply a free-form
        /// message; the public constructor formats the text and forwards it here.
        /// </summary>
        private FeatureClassNotFoundInTopologyException(string message) : base(message)
        {
        }

        public FeatureClassNotFoundInTopologyException([NotNull] string featureClassName, [NotNull] string topologyName) : this(string.Format(Resources.TheFeatureClass0IsNotPartOfTheTopology1, featureClassName, topologyName))
        {
        }
    }
}
