/*
 * Declares the exceptions raised while fetching feature items: a general fetcher exception
 * carrying only a message, and three sealed subtypes. The subtypes keep the type, feature class
 * name or searched assemblies involved, so handlers can inspect them without parsing the text.
 * Messages are built from localized resource templates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.Map.IM.Modules.Common.Properties;
using Autodesk.Map.IM.Modules.Common.Utils;

namespace Autodesk.Map.IM.Modules.Common.API
{
    [Serializable]
    public class FeatureItemFetcherException : ModuleException
    {
        public FeatureItemFetcherException(string message) : base(message)
        {
        }

        public FeatureItemFetcherException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }

    [Serializable]
    public sealed class FeatureItemTypeNotFoundException : FeatureItemFetcherException
    {
        public FeatureItemTypeNotFoundException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Used for interface-based lookups; the message lists the searched assemblies joined by
        /// semicolons through StringUtils.Join, and FeatureClassName stays null on this path.
        /// </summary>
        public FeatureItemTypeNotFoundException(
            Type type, IList<Assembly> assembliesSearched)
            : base(string.Format(Resources.ExceptionTextFeatureFeatcherTypeNotFound,
                                 type.FullName, StringUtils.Join(";", assembliesSearched)))
        {
            Type = type;
            AssemblySearched = assembliesSearched;
        }

        /// <summary>
        /// Used for lookups by feature class name; Type stays null here, so handlers must check
        /// which of Type and FeatureClassName is set.
        /// </summary>
        public FeatureItemTypeNotFoundException(string featureClassName, IList<Assembly> assembliesSearched) :
            base(string.Format(Resources.ExceptionTextFeatureFeatcherTypeNotFoundWithFCName,
                                 featureClassName, StringUtils.Join(";", assembliesSearched)))
        {
            FeatureClassName = featureClassName;
            AssemblySearched = assembliesSearched;
        }

        public Type Type { get; private set; }
        
        public string FeatureClassName { get; set; }

        /// <summary>
        /// The same list instance the caller passed, so later registrations on the fetcher can show
        /// up in it.
        /// </summary>
        public IList<Assembly> AssemblySearched { get; private set; }
    }

    [Serializable]
    public sealed class MissingFeatureItemAttributeException : FeatureItemFetcherException
    {
        /// <summary>
        /// baseType must be non-null, because its FullName is formatted into the message before
        /// BaseType is stored.
        /// </summary>
        public MissingFeatureItemAttributeException(Type baseType) : base(string.Format(Resources.ExceptionText_FeatureFetcherFeatureItemAttributeNotDefined, baseType.FullName))
        {
            BaseType = baseType;
        }

        public MissingFeatureItemAttributeException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public Type BaseType { get; private set; }
    }

    [Serializable]
    public sealed class UnspecificFeatureItemException : FeatureItemFetcherException
    {

        /// <summary>
        /// baseType must be non-null for the same reason; it is kept as BaseType for handlers.
        /// </summary>
        public UnspecificFeatureItemException(Type baseType) : base(string.Format(Resources.ExceptionTextUsing0ReturnsToManyFeatureClassNames, baseType.FullName))
        {
            BaseType = baseType;
        }

        public UnspecificFeatureItemException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {

        }

        public Type BaseType { get; private set; }
    }
}
