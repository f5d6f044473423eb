/*
 * Reports that a feature class is not part of the plot topic, keeping the class's name and a
 * display caption for callers. The message and the stored caption both use the class caption,
 * falling back to its name when the caption is null.
 */
using System;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Plot.Data {
    [Serializable]
    public class NotInPlotTopicException : PlotDataException, Autodesk.Map.IM.Exception.IConfigurationRelatedException {
        private readonly String featureClassCaption;
        private readonly String featureClassName;

        /// <summary>
        /// Runs inside the base constructor call, before the constructor body, so a null class
        /// throws ArgumentNullException instead of failing when Caption is read.
        /// </summary>
        [JetBrains.Annotations.NotNull]
        private static FeatureClass VerifyNotNullAttribute([JetBrains.Annotations.CanBeNull] FeatureClass featureClass) {
            if (featureClass == null)
                throw new ArgumentNullException("featureClass");
            return featureClass;
        }

        /// <summary>
        /// Marked obsolete as an error, so any code that calls this constructor fails to compile.
        /// </summary>
        [Obsolete("Don't call this ctor - use one of the parameterized ctors instead", true)]
        public NotInPlotTopicException() {}

        public NotInPlotTopicException([JetBrains.Annotations.NotNull] FeatureClass featureClass)
            : base(String.Format(Properties.Resources.MsgFeatureClassNotInPlotTopic(VerifyNotNullAttribute(featureClass).Caption ?? featureClass.Name))) {
            this.featureClassName = featureClass.Name;
            this.featureClassCaption = featureClass.Caption ?? this.featureClassName;
        }

        [JetBrains.Annotations.NotNull]
        public String FeatureClassCaption { get { return this.featureClassCaption; } }

        [JetBrains.Annotations.NotNull]
        public String FeatureClassName { get { return this.featureClassName; } }
    }
}
