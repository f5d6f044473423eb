using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Doc.FeatureContainers
{
    /// <summary>
    /// The base class for exceptions related to the <see cref="FeatureContainer"/>
    /// class.
    /// </summary>
    [Serializable]
    public abstract class FeatureContainerException : IndustryModelException
    {
        /// <summary>
        /// Every feature container exception asks for the Abort response, whatever the subclass.
        /// </summary>
        protected override Response? FixedResponse
        {
            get
            {
                return Response.AbortAction;
            }
        }

        protected FeatureContainerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected FeatureContainerException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Exception thrown when a <see cref="FeatureContainerProfile"/> is being added 
    /// to a <see cref="TBConnection"/>'s <see cref="FeatureContainerProfileList"/>but
    /// a <see cref="FeatureContainerProfile"/> with the same <see cref="FeatureContainerProfile.Name"/>
    /// already exists.
    /// </summary>
    [Serializable]
    public sealed class ProfileNameAlreadyUsedException : FeatureContainerException
    {
        private ProfileNameAlreadyUsedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// The message names the duplicate profile, formatted in the current culture.
        /// </summary>
        internal ProfileNameAlreadyUsedException(FeatureContainerProfile profile)
            : base(string.Format(System.Globalization.CultureInfo.CurrentCulture,Resources.Msg_ProfileNameAlreadyUsedException, profile.Name))
        {
        }
    }
}
