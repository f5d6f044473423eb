using System;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update.Properties;
using JetBrains.Annotations;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Update.DataModels.LRS
{
    /// <summary>
    /// Base class for lrs data model related exceptions
    /// </summary>
    [Serializable]
    public abstract class LrsDataModelException : IndustryModelException
    {        
        /// <summary>
        /// gets the fixed response
        /// </summary>
        protected override Response? FixedResponse
        {
            get
            {
                // Every LRS data model exception reports the Info response, whatever subclass is
                // thrown.
                return Response.ShowMessageBox;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LrsDataModelException"/> class
        /// <para>Made for serialization</para>
        /// </summary>
        protected LrsDataModelException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LrsDataModelException"/> class
        /// </summary><exception cref="ArgumentNullException">thrown when message is null</exception>
        /// <param name="message">exception message</param>
        protected LrsDataModelException([NotNull]string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LrsDataModelException"/> class
        /// </summary>
        /// <param name="message">exception message</param>
        /// <param name="parameters">message params used to build the message</param>
        /// <exception cref="ArgumentNullException">thrown when message is null</exception>
        protected LrsDataModelException([NotNull]string message, [NotNull]params string[] parameters)
            : base(message, parameters)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LrsDataModelException"/> class
        /// </summary>
        /// <param name="message">exception message</param>
        /// <param name="innerException">inner exception</param>
        /// <exception cref="ArgumentNullException">thrown when message is null</exception>
        protected LrsDataModelException([NotNull]string message, [CanBeNull]System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LrsDataModelException"/> class
        /// </summary>
        /// <param name="message">exception message</param>
        /// <param name="innerException">inner exception</param>
        /// <param name="parameters">message params used to build the message</param>
        /// <exception cref="ArgumentNullException">thrown when message is null</exception>
        protected LrsDataModelException([NotNull]string message, [CanBeNull]System.Exception innerException, [NotNull]params string[] parameters)
            : base(message, innerException, parameters)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LrsDataModelException"/> class
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        /// <exception cref="ArgumentNullException">thrown when info is null</exception>
        protected LrsDataModelException([NotNull]SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// exception thrown when an invalid operation occured.
    /// </summary>
    [Serializable]
    public class LrsInvalidOperationException : LrsDataModelException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LrsInvalidOperationException"/> class
        /// </summary>
        /// <param name="message">the exception message</param>
        /// <exception cref="ArgumentNullException">thrown when message is null</exception>
        public LrsInvalidOperationException([NotNull]string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LrsInvalidOperationException"/> class
        /// </summary>
        /// <param name="message">the exception message</param>
        /// <param name="innerException">the inner exception</param>
        /// <exception cref="ArgumentNullException">thrown when message is null</exception>
        public LrsInvalidOperationException([NotNull]string message, [CanBeNull]System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LrsInvalidOperationException"/> class
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        /// <exception cref="ArgumentNullException">thrown when info is null</exception>
        public LrsInvalidOperationException([NotNull]SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// exception thrown when an LrsDefinition allready exists.
    /// </summary>
    [Serializable]
    public class LrsDefinitionAlreadyExistsException : LrsDataModelException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LrsDefinitionAlreadyExistsException"/> class
        /// </summary>
        /// <param name="nameOrPrefix">name or prefix</param>
        public LrsDefinitionAlreadyExistsException(string nameOrPrefix)
            : base(String.Format(Resources.Exception_LRSAlreadyExists, nameOrPrefix))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LrsDefinitionAlreadyExistsException"/> class
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        /// <exception cref="ArgumentNullException">thrown when info is null</exception>
        protected LrsDefinitionAlreadyExistsException([NotNull]SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// exception thrown when an LrsDefinition was not found
    /// </summary>
    [Serializable]
    public class LrsDefinitionNotFoundException : LrsDataModelException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LrsDefinitionNotFoundException"/> class
        /// </summary>
        /// <param name="nameOrPrefix">lrs name or prefix</param>
        public LrsDefinitionNotFoundException(string nameOrPrefix)
            : base(String.Format(Resources.Exception_LRSDefinitionNotFound, nameOrPrefix))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LrsDefinitionNotFoundException"/> class
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        /// <exception cref="ArgumentNullException">thrown when info is null</exception>
        protected LrsDefinitionNotFoundException([NotNull]SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// exception thrown when an Asset configuration we expected
    /// </summary>
    [Serializable]
    public class InvalidLrsConfigurationException : LrsDataModelException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidLrsConfigurationException"/> class
        /// </summary>
        /// <param name="name">name of either Segment or Event configuration</param>
        /// <param name="featureClassName">feature class where It's missing</param>
        public InvalidLrsConfigurationException(string name, object featureClassName)
            : base(String.Format(Resources.Exception_UndefinedConfiguration, name, featureClassName))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidLrsConfigurationException"/> class
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        /// <exception cref="ArgumentNullException">thrown when info is null</exception>
        protected InvalidLrsConfigurationException([NotNull]SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
    
    /// <summary>
    /// thrown when a feature class is already added to a definition
    /// </summary>
    [Serializable]
    public class FeatureClassAlreadyAddedException : LrsDataModelException
    {
        /// <summary>
        /// gets the feature class thats already added to a definitions.
        /// </summary>
        public FeatureClass FeatureClass { get; private set; }

        /// <summary>
        /// gets the definition a feature class is already added to
        /// </summary>
        public LrsDefinition Definition { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureClassAlreadyAddedException"/> class
        /// </summary>
        /// <param name="featureClass">the feature class thats already added</param>
        /// <param name="definition">the definition the feature class is already added to.</param>
        /// <exception cref="ArgumentNullException">featureClass and definition can't be null</exception>
        public FeatureClassAlreadyAddedException([NotNull] FeatureClass featureClass, [NotNull] LrsDefinition definition)
            : base(String.Format(Resources.Exception_FeatureClassAlreadyConfiguredForDefinition, featureClass.Caption, definition.Caption))
        {
            // The base constructor has already read featureClass.Caption, so a null argument fails
            // there before this check runs.
            if (featureClass == null)
            {
                throw new ArgumentNullException("featureClass");
            }

            if (definition == null)
            {
                throw new ArgumentNullException("definition");
            }

            // Stored so that callers can see which feature class and which definition clashed
            // without parsing the message.
            FeatureClass = featureClass;
            Definition = definition;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureClassAlreadyAddedException"/> class
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        /// <exception cref="ArgumentNullException">thrown when info is null</exception>
        protected FeatureClassAlreadyAddedException([NotNull]SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// exception thrown when a (segment, event or asset) configuration was already assigned to a definition
    /// </summary>
    [Serializable]
    public class ConfigurationAlreadyAssignedException : LrsDataModelException
    {
        /// <summary>
        /// gets the configuration that was already assigned
        /// </summary>
        public FeatureClassConfiguration Configuration { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationAlreadyAssignedException"/> class
        /// </summary>
        /// <param name="configuration">configuration thats already assigend</param>
        /// <exception cref="ArgumentNullException">configuration can't be null</exception>
        public ConfigurationAlreadyAssignedException([NotNull]FeatureClassConfiguration configuration)
            : base(String.Format(Resources.Exception_ConfigurationIsAlreadyAssigendToADifferentDefintion,
                                 (configuration.FeatureClass == null ? "feature class not found" : configuration.FeatureClass.Caption),
                                 (configuration.LrsDefinition.Caption)))
        {
            // The base call has already read configuration.FeatureClass and LrsDefinition.Caption,
            // so a null configuration, or one whose LrsDefinition is null, fails before this
            // check.
            if (configuration == null)
            {
                throw new ArgumentNullException("configuration");
            }

            // Kept so that a handler can reach the configuration that caused the error.
            Configuration = configuration;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationAlreadyAssignedException"/> class
        /// </summary>
        /// <param name="info">serialization info</param>
        /// <param name="context">streaming context</param>
        /// <exception cref="ArgumentNullException">thrown when info is null</exception>
        protected ConfigurationAlreadyAssignedException([NotNull]SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
