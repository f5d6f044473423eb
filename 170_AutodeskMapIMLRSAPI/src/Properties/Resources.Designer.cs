namespace Autodesk.Map.IM.LRS.API.Properties {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Autodesk.Map.IM.ResXFileCodeGenerator.IMResXFileCodeGenerator", "1.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Map.IM.LRS.API.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Exception_FailedToGetTheMeasureAndOffsetForAPoinOnSegment(object arg0, object arg1, object arg2, object arg3) {
            return string.Format(ResourceManager.GetString("Exception_FailedToGetTheMeasureAndOffsetForAPoinOnSegment", resourceCulture), arg0, arg1, arg2, arg3);
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Exception_FailedToGetTheMeasureAndOffsetForAPoinOnSegment([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0, object arg1, object arg2, object arg3) {
            return string.Format(provider, ResourceManager.GetString("Exception_FailedToGetTheMeasureAndOffsetForAPoinOnSegment", resourceCulture), arg0, arg1, arg2, arg3);
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Exception_FailedToGetTheOriginalSegmentInformationForMeasure(object arg0) {
            return string.Format(ResourceManager.GetString("Exception_FailedToGetTheOriginalSegmentInformationForMeasure", resourceCulture), arg0);
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Exception_FailedToGetTheOriginalSegmentInformationForMeasure([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
            return string.Format(provider, ResourceManager.GetString("Exception_FailedToGetTheOriginalSegmentInformationForMeasure", resourceCulture), arg0);
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Exception_LrsFailedToCalculatePointException_MeasureAndOffset(object arg0, object arg1) {
            return string.Format(ResourceManager.GetString("Exception_LrsFailedToCalculatePointException_MeasureAndOffset", resourceCulture), arg0, arg1);
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Exception_LrsFailedToCalculatePointException_MeasureAndOffset([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0, object arg1) {
            return string.Format(provider, ResourceManager.GetString("Exception_LrsFailedToCalculatePointException_MeasureAndOffset", resourceCulture), arg0, arg1);
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Exception_LRSMissingMeasureException_LRSMissingMeasureException_Segments_have_no_measure_defined {
            get {
                return ResourceManager.GetString("Exception_LRSMissingMeasureException_LRSMissingMeasureException_Segments_have_no_measure_defined", resourceCulture);
            }
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Exception_MeasureIsOutsideOfSegment(object arg0, object arg1, object arg2) {
            return string.Format(ResourceManager.GetString("Exception_MeasureIsOutsideOfSegment", resourceCulture), arg0, arg1, arg2);
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Exception_MeasureIsOutsideOfSegment([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0, object arg1, object arg2) {
            return string.Format(provider, ResourceManager.GetString("Exception_MeasureIsOutsideOfSegment", resourceCulture), arg0, arg1, arg2);
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Exception_SegmentLengthNotDefined(object arg0) {
            return string.Format(ResourceManager.GetString("Exception_SegmentLengthNotDefined", resourceCulture), arg0);
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Exception_SegmentLengthNotDefined([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
            return string.Format(provider, ResourceManager.GetString("Exception_SegmentLengthNotDefined", resourceCulture), arg0);
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Exception_SegmentMeasureNotDefined(object arg0) {
            return string.Format(ResourceManager.GetString("Exception_SegmentMeasureNotDefined", resourceCulture), arg0);
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Exception_SegmentMeasureNotDefined([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
            return string.Format(provider, ResourceManager.GetString("Exception_SegmentMeasureNotDefined", resourceCulture), arg0);
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Exception_SegmentsMeasureAreNotContinuous(object arg0) {
            return string.Format(ResourceManager.GetString("Exception_SegmentsMeasureAreNotContinuous", resourceCulture), arg0);
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Exception_SegmentsMeasureAreNotContinuous([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
            return string.Format(provider, ResourceManager.GetString("Exception_SegmentsMeasureAreNotContinuous", resourceCulture), arg0);
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Exception_TheCalculatedMeasureIsSmallerOrEqualsTheBaseMeasure(object arg0, object arg1) {
            return string.Format(ResourceManager.GetString("Exception_TheCalculatedMeasureIsSmallerOrEqualsTheBaseMeasure", resourceCulture), arg0, arg1);
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Exception_TheCalculatedMeasureIsSmallerOrEqualsTheBaseMeasure([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0, object arg1) {
            return string.Format(provider, ResourceManager.GetString("Exception_TheCalculatedMeasureIsSmallerOrEqualsTheBaseMeasure", resourceCulture), arg0, arg1);
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Exception_TheSegmentHasNoGeometry(object arg0) {
            return string.Format(ResourceManager.GetString("Exception_TheSegmentHasNoGeometry", resourceCulture), arg0);
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Exception_TheSegmentHasNoGeometry([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
            return string.Format(provider, ResourceManager.GetString("Exception_TheSegmentHasNoGeometry", resourceCulture), arg0);
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ExceptionFailedToGetOffsetLineForSegments(object arg0, object arg1) {
            return string.Format(ResourceManager.GetString("ExceptionFailedToGetOffsetLineForSegments", resourceCulture), arg0, arg1);
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ExceptionFailedToGetOffsetLineForSegments([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0, object arg1) {
            return string.Format(provider, ResourceManager.GetString("ExceptionFailedToGetOffsetLineForSegments", resourceCulture), arg0, arg1);
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MeasureStartBiggerMeasureEndException_Text(object arg0, object arg1) {
            return string.Format(ResourceManager.GetString("MeasureStartBiggerMeasureEndException_Text", resourceCulture), arg0, arg1);
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MeasureStartBiggerMeasureEndException_Text([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0, object arg1) {
            return string.Format(provider, ResourceManager.GetString("MeasureStartBiggerMeasureEndException_Text", resourceCulture), arg0, arg1);
        }
        
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MeasureStartBiggerMeasureEndException_Text_WithID(object arg0, object arg1, object arg2) {
            return string.Format(ResourceManager.GetString("MeasureStartBiggerMeasureEndException_Text_WithID", resourceCulture), arg0, arg1, arg2);
        }

        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MeasureStartBiggerMeasureEndException_Text_WithID([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0, object arg1, object arg2) {
            return string.Format(provider, ResourceManager.GetString("MeasureStartBiggerMeasureEndException_Text_WithID", resourceCulture), arg0, arg1, arg2);
        }
        
        /// <summary>
        ///   Defines constants for each resource name defined within Resources.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1812")]
        public static class KeyNames {
            /// <summary>
            ///   The name for resource string 'Exception_FailedToGetTheMeasureAndOffsetForAPoinOnSegment'.
            /// </summary>
            public const string Exception_FailedToGetTheMeasureAndOffsetForAPoinOnSegment = "Exception_FailedToGetTheMeasureAndOffsetForAPoinOnSegment";

            /// <summary>
            ///   The name for resource string 'Exception_FailedToGetTheOriginalSegmentInformationForMeasure'.
            /// </summary>
            public const string Exception_FailedToGetTheOriginalSegmentInformationForMeasure = "Exception_FailedToGetTheOriginalSegmentInformationForMeasure";

            /// <summary>
            ///   The name for resource string 'Exception_LrsFailedToCalculatePointException_MeasureAndOffset'.
            /// </summary>
            public const string Exception_LrsFailedToCalculatePointException_MeasureAndOffset = "Exception_LrsFailedToCalculatePointException_MeasureAndOffset";

            /// <summary>
            ///   The name for resource string 'Exception_LRSMissingMeasureException_LRSMissingMeasureException_Segments_have_no_measure_defined'.
            /// </summary>
            public const string Exception_LRSMissingMeasureException_LRSMissingMeasureException_Segments_have_no_measure_defined = "Exception_LRSMissingMeasureException_LRSMissingMeasureException_Segments_have_no_measure_defined";

            /// <summary>
            ///   The name for resource string 'Exception_MeasureIsOutsideOfSegment'.
            /// </summary>
            public const string Exception_MeasureIsOutsideOfSegment = "Exception_MeasureIsOutsideOfSegment";

            /// <summary>
            ///   The name for resource string 'Exception_SegmentLengthNotDefined'.
            /// </summary>
            public const string Exception_SegmentLengthNotDefined = "Exception_SegmentLengthNotDefined";

            /// <summary>
            ///   The name for resource string 'Exception_SegmentMeasureNotDefined'.
            /// </summary>
            public const string Exception_SegmentMeasureNotDefined = "Exception_SegmentMeasureNotDefined";

            /// <summary>
            ///   The name for resource string 'Exception_SegmentsMeasureAreNotContinuous'.
            /// </summary>
            public const string Exception_SegmentsMeasureAreNotContinuous = "Exception_SegmentsMeasureAreNotContinuous";

            /// <summary>
            ///   The name for resource string 'Exception_TheCalculatedMeasureIsSmallerOrEqualsTheBaseMeasure'.
            /// </summary>
            public const string Exception_TheCalculatedMeasureIsSmallerOrEqualsTheBaseMeasure = "Exception_TheCalculatedMeasureIsSmallerOrEqualsTheBaseMeasure";

            /// <summary>
            ///   The name for resource string 'Exception_TheSegmentHasNoGeometry'.
            /// </summary>
            public const string Exception_TheSegmentHasNoGeometry = "Exception_TheSegmentHasNoGeometry";

            /// <summary>
            ///   The name for resource string 'ExceptionFailedToGetOffsetLineForSegments'.
            /// </summary>
            public const string ExceptionFailedToGetOffsetLineForSegments = "ExceptionFailedToGetOffsetLineForSegments";

            /// <summary>
            ///   The name for resource string 'MeasureStartBiggerMeasureEndException_Text'.
            /// </summary>
            public const string MeasureStartBiggerMeasureEndException_Text = "MeasureStartBiggerMeasureEndException_Text";

            /// <summary>
            ///   The name for resource string 'MeasureStartBiggerMeasureEndException_Text_WithID'.
            /// </summary>
            public const string MeasureStartBiggerMeasureEndException_Text_WithID = "MeasureStartBiggerMeasureEndException_Text_WithID";
        }
    }
}
