namespace Autodesk.Map.IM.LRS.DataModel.Properties;

using System;


[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Autodesk.Map.IM.ResXFileCodeGenerator.IMResXFileCodeGenerator", "1.0.0.0")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
internal class Resources {

    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    internal Resources() {
    }

    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static global::System.Resources.ResourceManager ResourceManager {
        get 
		{
			if ((resourceMan == null)) 
			{
				global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Map.IM.LRS.DataModel.Properties.Resources", typeof(global::Autodesk.Map.IM.LRS.DataModel.Properties.Resources).Assembly);
				resourceMan = temp;
			}
			return resourceMan;
		}
    }

    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static global::System.Globalization.CultureInfo Culture {
        get 
		{
			return resourceCulture;
		}
        set {
            resourceCulture = value;
        }
    }

    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AssetsIn(object arg0) {
        return string.Format(ResourceManager.GetString("AssetsIn", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AssetsIn([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("AssetsIn", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Axis_ColumnName_Name {
        get {
            return ResourceManager.GetString("Axis_ColumnName_Name", resourceCulture);
        }
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Axis_Exception_NoRouteSegmentFeatureClassFoundInLrsDefinition(object arg0, object arg1) {
        return string.Format(ResourceManager.GetString("Axis_Exception_NoRouteSegmentFeatureClassFoundInLrsDefinition", resourceCulture), arg0, arg1);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Axis_Exception_NoRouteSegmentFeatureClassFoundInLrsDefinition([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0, object arg1) {
        return string.Format(provider, ResourceManager.GetString("Axis_Exception_NoRouteSegmentFeatureClassFoundInLrsDefinition", resourceCulture), arg0, arg1);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisAsset_ValidateFeatures_AssetFClassIDDoesNotMatchForFeatures(object arg0) {
        return string.Format(ResourceManager.GetString("AxisAsset_ValidateFeatures_AssetFClassIDDoesNotMatchForFeatures", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisAsset_ValidateFeatures_AssetFClassIDDoesNotMatchForFeatures([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("AxisAsset_ValidateFeatures_AssetFClassIDDoesNotMatchForFeatures", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisAsset_ValidateFeatures_AssetFIDNodeDefined(object arg0) {
        return string.Format(ResourceManager.GetString("AxisAsset_ValidateFeatures_AssetFIDNodeDefined", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisAsset_ValidateFeatures_AssetFIDNodeDefined([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("AxisAsset_ValidateFeatures_AssetFIDNodeDefined", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisAsset_ValidateFeatures_AssetsNotFound(object arg0) {
        return string.Format(ResourceManager.GetString("AxisAsset_ValidateFeatures_AssetsNotFound", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisAsset_ValidateFeatures_AssetsNotFound([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("AxisAsset_ValidateFeatures_AssetsNotFound", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisAsset_ValidateFeatures_AxesNotFound(object arg0) {
        return string.Format(ResourceManager.GetString("AxisAsset_ValidateFeatures_AxesNotFound", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisAsset_ValidateFeatures_AxesNotFound([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("AxisAsset_ValidateFeatures_AxesNotFound", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisAsset_ValidateFeatures_AxisFIDNotDefined(object arg0) {
        return string.Format(ResourceManager.GetString("AxisAsset_ValidateFeatures_AxisFIDNotDefined", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisAsset_ValidateFeatures_AxisFIDNotDefined([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("AxisAsset_ValidateFeatures_AxisFIDNotDefined", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisAsset_ValidateFeatures_InvalidAssetFeatureClasses(object arg0) {
        return string.Format(ResourceManager.GetString("AxisAsset_ValidateFeatures_InvalidAssetFeatureClasses", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisAsset_ValidateFeatures_InvalidAssetFeatureClasses([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("AxisAsset_ValidateFeatures_InvalidAssetFeatureClasses", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisAsset_ValidateFeatures_InvalidAxisFeatuerClass(object arg0) {
        return string.Format(ResourceManager.GetString("AxisAsset_ValidateFeatures_InvalidAxisFeatuerClass", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisAsset_ValidateFeatures_InvalidAxisFeatuerClass([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("AxisAsset_ValidateFeatures_InvalidAxisFeatuerClass", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisSegment_ValidateFeatures_AxesNotFound(object arg0) {
        return string.Format(ResourceManager.GetString("AxisSegment_ValidateFeatures_AxesNotFound", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisSegment_ValidateFeatures_AxesNotFound([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("AxisSegment_ValidateFeatures_AxesNotFound", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisSegment_ValidateFeatures_AxisFIDNotDefined(object arg0) {
        return string.Format(ResourceManager.GetString("AxisSegment_ValidateFeatures_AxisFIDNotDefined", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisSegment_ValidateFeatures_AxisFIDNotDefined([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("AxisSegment_ValidateFeatures_AxisFIDNotDefined", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisSegment_ValidateFeatures_InvalidAxisFeatuerClass(object arg0) {
        return string.Format(ResourceManager.GetString("AxisSegment_ValidateFeatures_InvalidAxisFeatuerClass", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisSegment_ValidateFeatures_InvalidAxisFeatuerClass([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("AxisSegment_ValidateFeatures_InvalidAxisFeatuerClass", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisSegment_ValidateFeatures_InvalidSegmentFeatureClasses(object arg0) {
        return string.Format(ResourceManager.GetString("AxisSegment_ValidateFeatures_InvalidSegmentFeatureClasses", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisSegment_ValidateFeatures_InvalidSegmentFeatureClasses([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("AxisSegment_ValidateFeatures_InvalidSegmentFeatureClasses", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisSegment_ValidateFeatures_SegmentFClassIDDoesNotMatchForFeatures(object arg0) {
        return string.Format(ResourceManager.GetString("AxisSegment_ValidateFeatures_SegmentFClassIDDoesNotMatchForFeatures", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisSegment_ValidateFeatures_SegmentFClassIDDoesNotMatchForFeatures([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("AxisSegment_ValidateFeatures_SegmentFClassIDDoesNotMatchForFeatures", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisSegment_ValidateFeatures_SegmentFIDNodeDefined(object arg0) {
        return string.Format(ResourceManager.GetString("AxisSegment_ValidateFeatures_SegmentFIDNodeDefined", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisSegment_ValidateFeatures_SegmentFIDNodeDefined([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("AxisSegment_ValidateFeatures_SegmentFIDNodeDefined", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisSegment_ValidateFeatures_SegmentsNotFound(object arg0) {
        return string.Format(ResourceManager.GetString("AxisSegment_ValidateFeatures_SegmentsNotFound", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string AxisSegment_ValidateFeatures_SegmentsNotFound([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("AxisSegment_ValidateFeatures_SegmentsNotFound", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string CaptionTooLongToBeUsedForFeatureClassCreation(object arg0) {
        return string.Format(ResourceManager.GetString("CaptionTooLongToBeUsedForFeatureClassCreation", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string CaptionTooLongToBeUsedForFeatureClassCreation([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("CaptionTooLongToBeUsedForFeatureClassCreation", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string CreateNew_LRS_with_the_prefix_not_found(object arg0) {
        return string.Format(ResourceManager.GetString("CreateNew_LRS_with_the_prefix_not_found", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string CreateNew_LRS_with_the_prefix_not_found([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("CreateNew_LRS_with_the_prefix_not_found", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string ErrorWhenCreatingLRSDefinitionOnDataStore {
        get {
            return ResourceManager.GetString("ErrorWhenCreatingLRSDefinitionOnDataStore", resourceCulture);
        }
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_AxisAsset_OffsetMathematical_Undefined_is_not_a_valid_offset_system___0__(object arg0) {
        return string.Format(ResourceManager.GetString("Exception_AxisAsset_OffsetMathematical_Undefined_is_not_a_valid_offset_system___0__", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_AxisAsset_OffsetMathematical_Undefined_is_not_a_valid_offset_system___0__([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("Exception_AxisAsset_OffsetMathematical_Undefined_is_not_a_valid_offset_system___0__", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_CannotSplitAxisAtPointWithLessOrMoreSegments(object arg0) {
        return string.Format(ResourceManager.GetString("Exception_CannotSplitAxisAtPointWithLessOrMoreSegments", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_CannotSplitAxisAtPointWithLessOrMoreSegments([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("Exception_CannotSplitAxisAtPointWithLessOrMoreSegments", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_ConfigurationIsAlreadyAssigendToADifferentDefintion(object arg0, object arg1) {
        return string.Format(ResourceManager.GetString("Exception_ConfigurationIsAlreadyAssigendToADifferentDefintion", resourceCulture), arg0, arg1);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_ConfigurationIsAlreadyAssigendToADifferentDefintion([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0, object arg1) {
        return string.Format(provider, ResourceManager.GetString("Exception_ConfigurationIsAlreadyAssigendToADifferentDefintion", resourceCulture), arg0, arg1);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_CouldNotCreateNewAxesForSplit {
        get {
            return ResourceManager.GetString("Exception_CouldNotCreateNewAxesForSplit", resourceCulture);
        }
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_CouldNotCreateNewAxisWhenMergingAxisWithAxis(object arg0, object arg1) {
        return string.Format(ResourceManager.GetString("Exception_CouldNotCreateNewAxisWhenMergingAxisWithAxis", resourceCulture), arg0, arg1);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_CouldNotCreateNewAxisWhenMergingAxisWithAxis([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0, object arg1) {
        return string.Format(provider, ResourceManager.GetString("Exception_CouldNotCreateNewAxisWhenMergingAxisWithAxis", resourceCulture), arg0, arg1);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_CouldNotFetchBundariesForAxis(object arg0) {
        return string.Format(ResourceManager.GetString("Exception_CouldNotFetchBundariesForAxis", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_CouldNotFetchBundariesForAxis([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("Exception_CouldNotFetchBundariesForAxis", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_CouldNotFetchEndSegmentForAxis(object arg0) {
        return string.Format(ResourceManager.GetString("Exception_CouldNotFetchEndSegmentForAxis", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_CouldNotFetchEndSegmentForAxis([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("Exception_CouldNotFetchEndSegmentForAxis", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_CouldNotFetchStartsegmentForAxis(object arg0) {
        return string.Format(ResourceManager.GetString("Exception_CouldNotFetchStartsegmentForAxis", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_CouldNotFetchStartsegmentForAxis([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("Exception_CouldNotFetchStartsegmentForAxis", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_CouldNotFindTheLRSDefinition(object arg0) {
        return string.Format(ResourceManager.GetString("Exception_CouldNotFindTheLRSDefinition", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_CouldNotFindTheLRSDefinition([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("Exception_CouldNotFindTheLRSDefinition", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_CouldNotMergeAnAxisWithItself(object arg0) {
        return string.Format(ResourceManager.GetString("Exception_CouldNotMergeAnAxisWithItself", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_CouldNotMergeAnAxisWithItself([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("Exception_CouldNotMergeAnAxisWithItself", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_FailedToCreateAxisWrapper {
        get {
            return ResourceManager.GetString("Exception_FailedToCreateAxisWrapper", resourceCulture);
        }
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_FclassIdIsNotPartOfLRSDefinition(object arg0) {
        return string.Format(ResourceManager.GetString("Exception_FclassIdIsNotPartOfLRSDefinition", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_FclassIdIsNotPartOfLRSDefinition([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("Exception_FclassIdIsNotPartOfLRSDefinition", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_FeatureClassAlreadyConfiguredForDefinition(object arg0, object arg1) {
        return string.Format(ResourceManager.GetString("Exception_FeatureClassAlreadyConfiguredForDefinition", resourceCulture), arg0, arg1);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_FeatureClassAlreadyConfiguredForDefinition([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0, object arg1) {
        return string.Format(provider, ResourceManager.GetString("Exception_FeatureClassAlreadyConfiguredForDefinition", resourceCulture), arg0, arg1);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_FeatureRule0InClass1NotFound(object arg0, object arg1) {
        return string.Format(ResourceManager.GetString("Exception_FeatureRule0InClass1NotFound", resourceCulture), arg0, arg1);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_FeatureRule0InClass1NotFound([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0, object arg1) {
        return string.Format(provider, ResourceManager.GetString("Exception_FeatureRule0InClass1NotFound", resourceCulture), arg0, arg1);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_InvalidLineAssetGeometry(object arg0) {
        return string.Format(ResourceManager.GetString("Exception_InvalidLineAssetGeometry", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_InvalidLineAssetGeometry([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("Exception_InvalidLineAssetGeometry", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_InvalidUtilityModelForFeatureClass(object arg0) {
        return string.Format(ResourceManager.GetString("Exception_InvalidUtilityModelForFeatureClass", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_InvalidUtilityModelForFeatureClass([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("Exception_InvalidUtilityModelForFeatureClass", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_LineStringAssetCanOnlyWorkInCombinationWithLineAsset {
        get {
            return ResourceManager.GetString("Exception_LineStringAssetCanOnlyWorkInCombinationWithLineAsset", resourceCulture);
        }
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_LRSAlreadyExists(object arg0) {
        return string.Format(ResourceManager.GetString("Exception_LRSAlreadyExists", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_LRSAlreadyExists([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("Exception_LRSAlreadyExists", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_LRSDefinitionNotFound(object arg0) {
        return string.Format(ResourceManager.GetString("Exception_LRSDefinitionNotFound", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_LRSDefinitionNotFound([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("Exception_LRSDefinitionNotFound", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_MergingSegmentsToNewAxisRequiresUpdateTheMeasureOfAllFollowingSegments(object arg0, object arg1) {
        return string.Format(ResourceManager.GetString("Exception_MergingSegmentsToNewAxisRequiresUpdateTheMeasureOfAllFollowingSegments", resourceCulture), arg0, arg1);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_MergingSegmentsToNewAxisRequiresUpdateTheMeasureOfAllFollowingSegments([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0, object arg1) {
        return string.Format(provider, ResourceManager.GetString("Exception_MergingSegmentsToNewAxisRequiresUpdateTheMeasureOfAllFollowingSegments", resourceCulture), arg0, arg1);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_OrderingLogicNotDefinedForOtherTypes(object arg0) {
        return string.Format(ResourceManager.GetString("Exception_OrderingLogicNotDefinedForOtherTypes", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_OrderingLogicNotDefinedForOtherTypes([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("Exception_OrderingLogicNotDefinedForOtherTypes", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_PointAssetCanOnlyWorkInCombinationWithPointAsset {
        get {
            return ResourceManager.GetString("Exception_PointAssetCanOnlyWorkInCombinationWithPointAsset", resourceCulture);
        }
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_PointNotLocatedOnStartEndpointOfSegments(object arg0) {
        return string.Format(ResourceManager.GetString("Exception_PointNotLocatedOnStartEndpointOfSegments", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_PointNotLocatedOnStartEndpointOfSegments([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("Exception_PointNotLocatedOnStartEndpointOfSegments", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_TheCaptionIsNotDefined(object arg0) {
        return string.Format(ResourceManager.GetString("Exception_TheCaptionIsNotDefined", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_TheCaptionIsNotDefined([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("Exception_TheCaptionIsNotDefined", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_UnableToCreateNewRouteSegmentForAxis(object arg0) {
        return string.Format(ResourceManager.GetString("Exception_UnableToCreateNewRouteSegmentForAxis", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_UnableToCreateNewRouteSegmentForAxis([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("Exception_UnableToCreateNewRouteSegmentForAxis", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_UndefinedConfiguration(object arg0, object arg1) {
        return string.Format(ResourceManager.GetString("Exception_UndefinedConfiguration", resourceCulture), arg0, arg1);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_UndefinedConfiguration([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0, object arg1) {
        return string.Format(provider, ResourceManager.GetString("Exception_UndefinedConfiguration", resourceCulture), arg0, arg1);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exception_UpdatingOtherAssetsThanPointOrLineAssetsIsNotImplemented {
        get {
            return ResourceManager.GetString("Exception_UpdatingOtherAssetsThanPointOrLineAssetsIsNotImplemented", resourceCulture);
        }
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exceptiont_UtilityFeatureHasNoGeometryFeature(object arg0) {
        return string.Format(ResourceManager.GetString("Exceptiont_UtilityFeatureHasNoGeometryFeature", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Exceptiont_UtilityFeatureHasNoGeometryFeature([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("Exceptiont_UtilityFeatureHasNoGeometryFeature", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Execption_FeatureIsASoftSplittedUtilityFeature(object arg0) {
        return string.Format(ResourceManager.GetString("Execption_FeatureIsASoftSplittedUtilityFeature", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string Execption_FeatureIsASoftSplittedUtilityFeature([global::JetBrains.Annotations.CanBeNullAttribute()] global::System.IFormatProvider provider, object arg0) {
        return string.Format(provider, ResourceManager.GetString("Execption_FeatureIsASoftSplittedUtilityFeature", resourceCulture), arg0);
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string help_CreateLrsDialog {
        get {
            return ResourceManager.GetString("help_CreateLrsDialog", resourceCulture);
        }
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string help_LrsDocumentOptionsForm {
        get {
            return ResourceManager.GetString("help_LrsDocumentOptionsForm", resourceCulture);
        }
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string LoadingFeatureClasses {
        get {
            return ResourceManager.GetString("LoadingFeatureClasses", resourceCulture);
        }
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string LrsAbbreviation {
        get {
            return ResourceManager.GetString("LrsAbbreviation", resourceCulture);
        }
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string LrsCaptionAlreadyExists {
        get {
            return ResourceManager.GetString("LrsCaptionAlreadyExists", resourceCulture);
        }
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string LrsNameAlreadyExists {
        get {
            return ResourceManager.GetString("LrsNameAlreadyExists", resourceCulture);
        }
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string LrsPrefixAlreadyExists {
        get {
            return ResourceManager.GetString("LrsPrefixAlreadyExists", resourceCulture);
        }
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string NoSegmentFeatureClassDefined {
        get {
            return ResourceManager.GetString("NoSegmentFeatureClassDefined", resourceCulture);
        }
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string NoSegmentFeatureClassFound {
        get {
            return ResourceManager.GetString("NoSegmentFeatureClassFound", resourceCulture);
        }
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string NoSegmentFeatureClassSelected {
        get {
            return ResourceManager.GetString("NoSegmentFeatureClassSelected", resourceCulture);
        }
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string NoSegmentFeatureClassSelectedDescription {
        get {
            return ResourceManager.GetString("NoSegmentFeatureClassSelectedDescription", resourceCulture);
        }
    }
    
    [global::JetBrains.Annotations.NotNullAttribute()]
    internal static string TopicCaption_LinearReferencingSystem {
        get {
            return ResourceManager.GetString("TopicCaption_LinearReferencingSystem", resourceCulture);
        }
    }
    
    public static class KeyNames {
        
        public const string AssetsIn = "AssetsIn";
        
        public const string Axis_ColumnName_Name = "Axis_ColumnName_Name";
        
        public const string Axis_Exception_NoRouteSegmentFeatureClassFoundInLrsDefinition = "Axis_Exception_NoRouteSegmentFeatureClassFoundInLrsDefinition";
        
        public const string AxisAsset_ValidateFeatures_AssetFClassIDDoesNotMatchForFeatures = "AxisAsset_ValidateFeatures_AssetFClassIDDoesNotMatchForFeatures";
        
        public const string AxisAsset_ValidateFeatures_AssetFIDNodeDefined = "AxisAsset_ValidateFeatures_AssetFIDNodeDefined";
        
        public const string AxisAsset_ValidateFeatures_AssetsNotFound = "AxisAsset_ValidateFeatures_AssetsNotFound";
        
        public const string AxisAsset_ValidateFeatures_AxesNotFound = "AxisAsset_ValidateFeatures_AxesNotFound";
        
        public const string AxisAsset_ValidateFeatures_AxisFIDNotDefined = "AxisAsset_ValidateFeatures_AxisFIDNotDefined";
        
        public const string AxisAsset_ValidateFeatures_InvalidAssetFeatureClasses = "AxisAsset_ValidateFeatures_InvalidAssetFeatureClasses";
        
        public const string AxisAsset_ValidateFeatures_InvalidAxisFeatuerClass = "AxisAsset_ValidateFeatures_InvalidAxisFeatuerClass";
        
        public const string AxisSegment_ValidateFeatures_AxesNotFound = "AxisSegment_ValidateFeatures_AxesNotFound";
        
        public const string AxisSegment_ValidateFeatures_AxisFIDNotDefined = "AxisSegment_ValidateFeatures_AxisFIDNotDefined";
        
        public const string AxisSegment_ValidateFeatures_InvalidAxisFeatuerClass = "AxisSegment_ValidateFeatures_InvalidAxisFeatuerClass";
        
        public const string AxisSegment_ValidateFeatures_InvalidSegmentFeatureClasses = "AxisSegment_ValidateFeatures_InvalidSegmentFeatureClasses";
        
        public const string AxisSegment_ValidateFeatures_SegmentFClassIDDoesNotMatchForFeatures = "AxisSegment_ValidateFeatures_SegmentFClassIDDoesNotMatchForFeatures";
        
        public const string AxisSegment_ValidateFeatures_SegmentFIDNodeDefined = "AxisSegment_ValidateFeatures_SegmentFIDNodeDefined";
        
        public const string AxisSegment_ValidateFeatures_SegmentsNotFound = "AxisSegment_ValidateFeatures_SegmentsNotFound";
        
        public const string CaptionTooLongToBeUsedForFeatureClassCreation = "CaptionTooLongToBeUsedForFeatureClassCreation";
        
        public const string CreateNew_LRS_with_the_prefix_not_found = "CreateNew_LRS_with_the_prefix_not_found";
        
        public const string ErrorWhenCreatingLRSDefinitionOnDataStore = "ErrorWhenCreatingLRSDefinitionOnDataStore";
        
        public const string Exception_AxisAsset_OffsetMathematical_Undefined_is_not_a_valid_offset_system___0__ = "Exception_AxisAsset_OffsetMathematical_Undefined_is_not_a_valid_offset_system___0__";
        
        public const string Exception_CannotSplitAxisAtPointWithLessOrMoreSegments = "Exception_CannotSplitAxisAtPointWithLessOrMoreSegments";
        
        public const string Exception_ConfigurationIsAlreadyAssigendToADifferentDefintion = "Exception_ConfigurationIsAlreadyAssigendToADifferentDefintion";
        
        public const string Exception_CouldNotCreateNewAxesForSplit = "Exception_CouldNotCreateNewAxesForSplit";
        
        public const string Exception_CouldNotCreateNewAxisWhenMergingAxisWithAxis = "Exception_CouldNotCreateNewAxisWhenMergingAxisWithAxis";
        
        public const string Exception_CouldNotFetchBundariesForAxis = "Exception_CouldNotFetchBundariesForAxis";
        
        public const string Exception_CouldNotFetchEndSegmentForAxis = "Exception_CouldNotFetchEndSegmentForAxis";
        
        public const string Exception_CouldNotFetchStartsegmentForAxis = "Exception_CouldNotFetchStartsegmentForAxis";
        
        public const string Exception_CouldNotFindTheLRSDefinition = "Exception_CouldNotFindTheLRSDefinition";
        
        public const string Exception_CouldNotMergeAnAxisWithItself = "Exception_CouldNotMergeAnAxisWithItself";
        
        public const string Exception_FailedToCreateAxisWrapper = "Exception_FailedToCreateAxisWrapper";
        
        public const string Exception_FclassIdIsNotPartOfLRSDefinition = "Exception_FclassIdIsNotPartOfLRSDefinition";
        
        public const string Exception_FeatureClassAlreadyConfiguredForDefinition = "Exception_FeatureClassAlreadyConfiguredForDefinition";
        
        public const string Exception_FeatureRule0InClass1NotFound = "Exception_FeatureRule0InClass1NotFound";
        
        public const string Exception_InvalidLineAssetGeometry = "Exception_InvalidLineAssetGeometry";
        
        public const string Exception_InvalidUtilityModelForFeatureClass = "Exception_InvalidUtilityModelForFeatureClass";
        
        public const string Exception_LineStringAssetCanOnlyWorkInCombinationWithLineAsset = "Exception_LineStringAssetCanOnlyWorkInCombinationWithLineAsset";
        
        public const string Exception_LRSAlreadyExists = "Exception_LRSAlreadyExists";
        
        public const string Exception_LRSDefinitionNotFound = "Exception_LRSDefinitionNotFound";
        
        public const string Exception_MergingSegmentsToNewAxisRequiresUpdateTheMeasureOfAllFollowingSegments = "Exception_MergingSegmentsToNewAxisRequiresUpdateTheMeasureOfAllFollowingSegments";
        
        public const string Exception_OrderingLogicNotDefinedForOtherTypes = "Exception_OrderingLogicNotDefinedForOtherTypes";
        
        public const string Exception_PointAssetCanOnlyWorkInCombinationWithPointAsset = "Exception_PointAssetCanOnlyWorkInCombinationWithPointAsset";
        
        public const string Exception_PointNotLocatedOnStartEndpointOfSegments = "Exception_PointNotLocatedOnStartEndpointOfSegments";
        
        public const string Exception_TheCaptionIsNotDefined = "Exception_TheCaptionIsNotDefined";
        
        public const string Exception_UnableToCreateNewRouteSegmentForAxis = "Exception_UnableToCreateNewRouteSegmentForAxis";
        
        public const string Exception_UndefinedConfiguration = "Exception_UndefinedConfiguration";
        
        public const string Exception_UpdatingOtherAssetsThanPointOrLineAssetsIsNotImplemented = "Exception_UpdatingOtherAssetsThanPointOrLineAssetsIsNotImplemented";
        
        public const string Exceptiont_UtilityFeatureHasNoGeometryFeature = "Exceptiont_UtilityFeatureHasNoGeometryFeature";
        
        public const string Execption_FeatureIsASoftSplittedUtilityFeature = "Execption_FeatureIsASoftSplittedUtilityFeature";
        
        public const string help_CreateLrsDialog = "help_CreateLrsDialog";
        
        public const string help_LrsDocumentOptionsForm = "help_LrsDocumentOptionsForm";
        
        public const string LoadingFeatureClasses = "LoadingFeatureClasses";
        
        public const string LrsAbbreviation = "LrsAbbreviation";
        
        public const string LrsCaptionAlreadyExists = "LrsCaptionAlreadyExists";
        
        public const string LrsNameAlreadyExists = "LrsNameAlreadyExists";
        
        public const string LrsPrefixAlreadyExists = "LrsPrefixAlreadyExists";
        
        public const string NoSegmentFeatureClassDefined = "NoSegmentFeatureClassDefined";
        
        public const string NoSegmentFeatureClassFound = "NoSegmentFeatureClassFound";
        
        public const string NoSegmentFeatureClassSelected = "NoSegmentFeatureClassSelected";
        
        public const string NoSegmentFeatureClassSelectedDescription = "NoSegmentFeatureClassSelectedDescription";
        
        public const string TopicCaption_LinearReferencingSystem = "TopicCaption_LinearReferencingSystem";
    }
}
