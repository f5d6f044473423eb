/*
 * Defines the exception raised when a feature class is added to an LRS definition that already
 * contains it. The message names both captions, and the feature class and definition are kept as
 * properties for callers handling the error.
 */
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.LRS.DataModel.Properties;
using Autodesk.Map.IM.Update.DataModels.LRS;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.LRS.DataModel
{
    [Serializable]
    public class FeatureClassAlreadyAddedException : LrsException
    {
        public FeatureClass FeatureClass { get; private set; }
        public LrsDefinition Definition { get; private set; }


        /// <summary>
        /// The message is formatted from the feature class caption and the definition caption. Both
        /// properties are set only here.
        /// </summary>
        public FeatureClassAlreadyAddedException([NotNull] FeatureClass featureClass, [NotNull] LrsDefinition definition)
            : base(Resources.Exception_FeatureClassAlreadyConfiguredForDefinition(featureClass.Caption, definition.Caption))
        {
            if (featureClass == null) throw new ArgumentNullException("featureClass");
            if (definition == null) throw new ArgumentNullException("definition");

            FeatureClass = featureClass;
            Definition = definition;
        }

        /// <summary>
        /// The serialization constructor leaves FeatureClass and Definition unset.
        /// </summary>
        protected FeatureClassAlreadyAddedException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {}
    }
}
