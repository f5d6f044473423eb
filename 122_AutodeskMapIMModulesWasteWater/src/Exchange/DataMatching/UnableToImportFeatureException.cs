/*
 * Wraps a failure to import one feature to match in a wastewater exception that carries a resource
 * message, the inner cause and the feature itself. The Feature property is tagged with the nested
 * formatter. That formatter renders a feature to match as its user-facing string, gives empty text
 * when the argument or its feature is null, and passes any other object to the default provider.
 */
using System;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.FormatProviders;
using Autodesk.Map.IM.Modules.WasteWater.API;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching
{
    public class UnableToImportFeatureException : WastewaterException
    {
        IFeatureToMatch feature;

        public UnableToImportFeatureException([NotNull]IFeatureToMatch feature, System.Exception inner)
            : base(Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.UnableToImportFeature, inner)
        {
            this.feature = feature;
        }

        /// <summary>
        /// The attribute names FeatureToMatchFormatProvider as the formatter for the value of this
        /// property.
        /// </summary>
        [IndustryModelExceptionExtraInfo(typeof(FeatureToMatchFormatProvider))]
        public IFeatureToMatch Feature
        {
            get { return feature; }
        }

        public class FeatureToMatchFormatProvider : IFormatProvider, ICustomFormatter
        {
            public FeatureToMatchFormatProvider()
            {
            }

            public string Format(string format, object arg, IFormatProvider formatProvider)
            {
                if (arg == null)
                {
                    return string.Empty;
                }

                IFeatureToMatch f = arg as IFeatureToMatch;
                if (f == null)
                {
                    // Objects that are not an IFeatureToMatch fall back to DefaultFormatProvider,
                    // with the format and provider passed through unchanged.
                    return (new DefaultFormatProvider()).Format(format, arg, formatProvider);
                }

                Feature feature = f.Feature;
                if (feature == null)
                {
                    return string.Empty;
                }
                
                return feature.GetStringForUser();
            }

            public object GetFormat(Type formatType)
            {
                // It returns itself only when asked for an ICustomFormatter; any other format type
                // gets null, as IFormatProvider expects.
                if (typeof (ICustomFormatter).Equals(formatType))
                {
                    return this;
                }

                return null;
            }
        }
    }
}
