using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// Indicates that the plot (original) data structures  - feature classes, plot hierarchy,  single plot structure, Topics (Plot..) etc. 
    /// does not meet the required constrains to ensure correct operation.<br />
    /// Mostly this error indicates that some attributes are missing, are corrupted or other - not expected - information violate some constrains. 
    /// </summary>
    /// <since>DevKit 13.6</since>
    [Serializable]
    public class PlotDataModelMissingException : PlotDataException, IConfigurationRelatedException
    {
        /// <summary>
        /// Default ctor - don't use. Call PlotDataModelMissingException(MissingDataModelPart missingModelPart, ...) 
        /// </summary>
        /// <since>DevKit 13.6</since>
        [Obsolete("Default ctor - don't use. Call PlotDataModelMissingException(MissingDataModelPart missingModelPart, ...)", true)]
        public PlotDataModelMissingException()
            : this(Properties.Resources.MsgDataModelCorruptedOrMissing)
        {
        }

        /// <since>DevKit 13.6</since>
        public PlotDataModelMissingException(string message)
            : base(message)
        {
        }


        private static string BuildExceptionMessage(MissingDataModelPart missingModelPart, [NotNull]params string[] names)
        {
            // A null or empty names array gives a generic message instead of an index error.
            if (names == null || names.Length == 0) 
                return Properties.Resources.MsgDataModelCorruptedOrMissing;

            switch (missingModelPart)
            {
                case MissingDataModelPart.FeatureClass:
                    // Only names[0] is used here; any extra names are ignored.
                    return Properties.Resources.MsgMissingFeatureClass(names[0]);
                case MissingDataModelPart.Attribute:
                    // With a single name, the attribute is reported without its feature class.
                    if (names.Length < 2)
                        return Properties.Resources.MsgMissingAttribute(names[0]);

                    return Properties.Resources.MsgMissingFeatureClassAttribute(names[0], names[1]);
                default:
                    // A MissingDataModelPart value with no case here still gets the generic
                    // message in release builds.
                    Debug.Assert(false, "this switch case should never happen");
                    return Properties.Resources.MsgDataModelCorruptedOrMissing;
            }
        }

        /// <param name="missingModelPart">Technically string representation of the missing ("required") information (typically FC/attribute name(s))</param>
        /// <since>DevKit 13.6</since>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "The null check is in the BuildExceptionMessage used by this method")] // for the ReSharper warning
        public PlotDataModelMissingException(MissingDataModelPart missingModelPart, params string[] names)
            : this(BuildExceptionMessage(missingModelPart, names))
        {
        }
    }
}
