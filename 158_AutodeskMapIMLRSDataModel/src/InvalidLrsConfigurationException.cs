/*
 * Defines the exception for an LRS configuration that is not defined, with its message formatted
 * from a resource string.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.LRS.DataModel.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.LRS.DataModel
{
    [Serializable]
    public class InvalidLrsConfigurationException : LrsException
    {

        /// <summary>
        /// The feature class name is taken as an object and passed straight into the resource
        /// formatter.
        /// </summary>
        public InvalidLrsConfigurationException(string name, object featureClassName)
            : base(Resources.Exception_UndefinedConfiguration(name, featureClassName))
        {}

        protected InvalidLrsConfigurationException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {}
    }
}
