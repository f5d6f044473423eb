namespace Autodesk.Map.IM.Modules.ElectricCE.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Autodesk.Map.IM.ResXFileCodeGenerator.IMSimpleResXFileCodeGenerator", "1" +
        ".0.0.0")]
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
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Map.IM.Modules.ElectricCE.Properties.Resources", typeof(global::Autodesk.Map.IM.Modules.ElectricCE.Properties.Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        [global::JetBrains.Annotations.CanBeNullAttribute()]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   AttributesForFeatureClass '{0}' added
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string AttributesForFeatureClassAdded {
            get {
                return ResourceManager.GetString("AttributesForFeatureClassAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   endpoint:
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string CommandLineMessage_EndPoint {
            get {
                return ResourceManager.GetString("CommandLineMessage_EndPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Select conductors to extend or [MId]:
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string CommandLineMessage_SelectConductorsToExtend {
            get {
                return ResourceManager.GetString("CommandLineMessage_SelectConductorsToExtend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   start point:
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string CommandLineMessage_StartPoint {
            get {
                return ResourceManager.GetString("CommandLineMessage_StartPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Create Multi Conductor by Axis
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string CommandNameCreateConductor {
            get {
                return ResourceManager.GetString("CommandNameCreateConductor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Digitize Duct Area
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string CommandNameDigitizeDuctArea {
            get {
                return ResourceManager.GetString("CommandNameDigitizeDuctArea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Extend Conductors
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string CommandNameExtendConductorS {
            get {
                return ResourceManager.GetString("CommandNameExtendConductorS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Merge Conductors to One
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string CommandNameMergeConductors {
            get {
                return ResourceManager.GetString("CommandNameMergeConductors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Create Multi Conductor by Offset
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string CommandNameOffsetConductor {
            get {
                return ResourceManager.GetString("CommandNameOffsetConductor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Full Line
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string CrossSectionComplexLabel_FullLine {
            get {
                return ResourceManager.GetString("CrossSectionComplexLabel_FullLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Full line color
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string CrossSectionComplexLabel_FullLineColor {
            get {
                return ResourceManager.GetString("CrossSectionComplexLabel_FullLineColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Full Tree
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string CrossSectionComplexLabel_FullTree {
            get {
                return ResourceManager.GetString("CrossSectionComplexLabel_FullTree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Full tree color
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string CrossSectionComplexLabel_FullTreeColor {
            get {
                return ResourceManager.GetString("CrossSectionComplexLabel_FullTreeColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Grouped Line
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string CrossSectionComplexLabel_GroupedLine {
            get {
                return ResourceManager.GetString("CrossSectionComplexLabel_GroupedLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Grouped line color
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string CrossSectionComplexLabel_GroupedLineColor {
            get {
                return ResourceManager.GetString("CrossSectionComplexLabel_GroupedLineColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Grouped Tree
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string CrossSectionComplexLabel_GroupedTree {
            get {
                return ResourceManager.GetString("CrossSectionComplexLabel_GroupedTree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Grouped tree color
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string CrossSectionComplexLabel_GroupedTreeColor {
            get {
                return ResourceManager.GetString("CrossSectionComplexLabel_GroupedTreeColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Transmission
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string DefaultProfileName_Transmission {
            get {
                return ResourceManager.GetString("DefaultProfileName_Transmission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Not supported for multi line layout
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string DefineDistributionLayout {
            get {
                return ResourceManager.GetString("DefineDistributionLayout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Digitize line string:
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string DigitizeLineStringPrompt {
            get {
                return ResourceManager.GetString("DigitizeLineStringPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Segment:
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string DigitizeSegment {
            get {
                return ResourceManager.GetString("DigitizeSegment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Service Point:
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string DigitizeServicePoint {
            get {
                return ResourceManager.GetString("DigitizeServicePoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Digitize the axis of the conductors:
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string DigitizeTheAxisOfTheConductors {
            get {
                return ResourceManager.GetString("DigitizeTheAxisOfTheConductors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Digitize the duct area automatically (Underground Electric)
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string DigitizeTheDuctAreaAuto {
            get {
                return ResourceManager.GetString("DigitizeTheDuctAreaAuto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Electric CE
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ElectricCEExplorerOptionPage {
            get {
                return ResourceManager.GetString("ElectricCEExplorerOptionPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Electric CE
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ElectricCEOptionPageTitle {
            get {
                return ResourceManager.GetString("ElectricCEOptionPageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   All Electric Elements
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ElectricElementsView {
            get {
                return ResourceManager.GetString("ElectricElementsView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Geometry of selected conductor (ObjectID: {0}) is invalid
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ErrorMessage_GeometryOfSelectedConductorIsInvalid {
            get {
                return ResourceManager.GetString("ErrorMessage_GeometryOfSelectedConductorIsInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Both Electric base and Electric CE ar available but the selected atlas doesn't support both.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ErrorMessageBothElectricModulesInSameDocumentSelected {
            get {
                return ResourceManager.GetString("ErrorMessageBothElectricModulesInSameDocumentSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Couldn't create a conductor labeled '{0}'. A snap point is not defined.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ErrorMsg_CantCreateConductor0WithoutSnappoint {
            get {
                return ResourceManager.GetString("ErrorMsg_CantCreateConductor0WithoutSnappoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Couldn't create a conductor, template not found.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ErrorMsg_CantCreateConductor0WithoutTemplate {
            get {
                return ResourceManager.GetString("ErrorMsg_CantCreateConductor0WithoutTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Couldn't add an incoming connection to {0}, it's not placed on a segment
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ErrorMsg_Device01CantReachSegment {
            get {
                return ResourceManager.GetString("ErrorMsg_Device01CantReachSegment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The new conductor/segment must touch the servicepoint
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ErrorMsg_NewSegmentMustTouchServicePoint {
            get {
                return ResourceManager.GetString("ErrorMsg_NewSegmentMustTouchServicePoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Conductor {0} is not a standalone conductor
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ErrorMsg_NotAStandaloneConductor {
            get {
                return ResourceManager.GetString("ErrorMsg_NotAStandaloneConductor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ServicePoint {0} is attached on segment, ignoring it.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ErrorMsg_ServicePointIsOnSegment {
            get {
                return ResourceManager.GetString("ErrorMsg_ServicePointIsOnSegment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   To extend a single conductor 'Collinear' use the Cogo functions
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string errorMSG_ToExtendASingleConductorCollinearUseTheCogoFunctions {
            get {
                return ResourceManager.GetString("errorMSG_ToExtendASingleConductorCollinearUseTheCogoFunctions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The Topology was not found.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string errorMsg_TopologyNotFound {
            get {
                return ResourceManager.GetString("errorMsg_TopologyNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Create, digitize or auto create Underground Duct Areas is supported only for 2D data
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ErrorMsg_UndergroundDuctsAreNotSupported {
            get {
                return ResourceManager.GetString("ErrorMsg_UndergroundDuctsAreNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Value must be greater then 0 and not empty
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ErrorMSG_ValueMustBeGreaterThan0 {
            get {
                return ResourceManager.GetString("ErrorMSG_ValueMustBeGreaterThan0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Value must be smaller then max value
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ErrorMSG_ValueMustBeSmallerThanMaxValue {
            get {
                return ResourceManager.GetString("ErrorMSG_ValueMustBeSmallerThanMaxValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Defined geometries are not valid. Make sure the intersection is not located on a vertex.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string exception_DefinedGeometriesAreNotValidMakeSureTheIntersectionIsNotLocatedOnAVertex {
            get {
                return ResourceManager.GetString("exception_DefinedGeometriesAreNotValidMakeSureTheIntersectionIsNotLocatedOnA" +
                        "Vertex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Defined geometry is not valid
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string exception_DefinedGeometryIsNotValid {
            get {
                return ResourceManager.GetString("exception_DefinedGeometryIsNotValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Duct Area geometry cannot be calculated. The start or end point of the conductor equals the position of the conductor. An offset of 0 is not supported, use an other offset.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string exception_DuctAreaCanNotBeCalculatedOffsetIs0 {
            get {
                return ResourceManager.GetString("exception_DuctAreaCanNotBeCalculatedOffsetIs0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Duct area geometry cannot be calculated. The conductor contains points that are equal to the position of the conductor
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string exception_DuctAreaCanNotBeCalculatedPointsOnConductor {
            get {
                return ResourceManager.GetString("exception_DuctAreaCanNotBeCalculatedPointsOnConductor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} has no attribute '{1}'.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string exception_ElectricFeature0NoAttribute1 {
            get {
                return ResourceManager.GetString("exception_ElectricFeature0NoAttribute1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Failed to create a conductor with the specified offset value
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string exception_FailedToCreateConductorWithOffset {
            get {
                return ResourceManager.GetString("exception_FailedToCreateConductorWithOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Feature {0} is not a conductor.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string exception_Feature0IsNotAConductor {
            get {
                return ResourceManager.GetString("exception_Feature0IsNotAConductor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   '{0}' is not a valid value
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Exception_InvalidValue0 {
            get {
                return ResourceManager.GetString("Exception_InvalidValue0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Couldn't find label using class '{0}', attribute '{1}' and value '{2}'
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string exception_Label0NotFound {
            get {
                return ResourceManager.GetString("exception_Label0NotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The labeling parameters are not defined
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string exception_LabelDefinitionForLableConductorNotDefined {
            get {
                return ResourceManager.GetString("exception_LabelDefinitionForLableConductorNotDefined", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Could not find label using the Labeling rule
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string exception_NoLabelsFoundForConductors {
            get {
                return ResourceManager.GetString("exception_NoLabelsFoundForConductors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Select a different conductor
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string exception_SelectADifferentConductor {
            get {
                return ResourceManager.GetString("exception_SelectADifferentConductor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   StructureNode {0} with {1} and {2}.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string exception_StructureNode0NoAttributes12 {
            get {
                return ResourceManager.GetString("exception_StructureNode0NoAttributes12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Supports only straits.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string exception_SupportsOnlyStraits {
            get {
                return ResourceManager.GetString("exception_SupportsOnlyStraits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Utility Network '{0}' not found in MapByDWGInfo
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string exception_UtilityELNotFound {
            get {
                return ResourceManager.GetString("exception_UtilityELNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Condition {0} not supported.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string exception_ValueIsToobigToMakeSense {
            get {
                return ResourceManager.GetString("exception_ValueIsToobigToMakeSense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Value must be greater than or equals 0
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string exception_ValueMustBeGreaterThanOrEquals0 {
            get {
                return ResourceManager.GetString("exception_ValueMustBeGreaterThanOrEquals0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Command Aborted
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ExceptionMessage_CommandAborted {
            get {
                return ResourceManager.GetString("ExceptionMessage_CommandAborted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The Electric CE module doesn't support soft split. For hard split there are no restrictions.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ExceptionTextTheElectricModuleDoesNotSupportSoftSplit {
            get {
                return ResourceManager.GetString("ExceptionTextTheElectricModuleDoesNotSupportSoftSplit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Failed to schematize conductor: {0}
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FailedSchematizingConductor {
            get {
                return ResourceManager.GetString("FailedSchematizingConductor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   False
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string False {
            get {
                return ResourceManager.GetString("False", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Create updates segment borders
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FeatureRuleDescrCreateSegmentBorders {
            get {
                return ResourceManager.GetString("FeatureRuleDescrCreateSegmentBorders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Deletes a Duct Area if the related Power Line is deleted.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FeatureRuleDescrDeleteDuctArea {
            get {
                return ResourceManager.GetString("FeatureRuleDescrDeleteDuctArea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Delete isolated Power Lines before their deletion.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FeatureRuleDescrDeleteElLine {
            get {
                return ResourceManager.GetString("FeatureRuleDescrDeleteElLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Delete after deletion.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FeatureRuleDescrDeleteSegmentBorders {
            get {
                return ResourceManager.GetString("FeatureRuleDescrDeleteSegmentBorders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Delete isolated Structure Lines before their deletion.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FeatureRuleDescrDeleteStructureLine {
            get {
                return ResourceManager.GetString("FeatureRuleDescrDeleteStructureLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Propagates electrical values for connected features after modification or deletion of the feature that was connected.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FeatureRuleDescrPropagateElectricValues {
            get {
                return ResourceManager.GetString("FeatureRuleDescrPropagateElectricValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Update after change.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FeatureRuleDescrUpdateSegmentBorders {
            get {
                return ResourceManager.GetString("FeatureRuleDescrUpdateSegmentBorders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Create Duct Area
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameCreateDuctAreaAutomated {
            get {
                return ResourceManager.GetString("FunctionNameCreateDuctAreaAutomated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Digitize Duct Area
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameDigitizeDuctArea {
            get {
                return ResourceManager.GetString("FunctionNameDigitizeDuctArea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Extend Conductors
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameExtendConductors {
            get {
                return ResourceManager.GetString("FunctionNameExtendConductors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Label Conductors
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameLabelConductors {
            get {
                return ResourceManager.GetString("FunctionNameLabelConductors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Merge Conductors to One
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameMergeConductors {
            get {
                return ResourceManager.GetString("FunctionNameMergeConductors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Create Multi Conductor
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameNewMultiConductor {
            get {
                return ResourceManager.GetString("FunctionNameNewMultiConductor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Create Multi Conductor Along with Analytical Object
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionNameOffsetConductor {
            get {
                return ResourceManager.GetString("FunctionNameOffsetConductor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Create Multi Conductor
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionSettingsMultiConductor {
            get {
                return ResourceManager.GetString("FunctionSettingsMultiConductor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Digitizes a Duct Area automatically to envelop a selected conductor.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionToolTipCreateDuctAreaAuto {
            get {
                return ResourceManager.GetString("FunctionToolTipCreateDuctAreaAuto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Digitizes a Duct Area based on the polyline point values.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionToolTipDigitizeDuctArea {
            get {
                return ResourceManager.GetString("FunctionToolTipDigitizeDuctArea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Extends the conductor endpoints up to the angular bisector
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionToolTipExtendConductors {
            get {
                return ResourceManager.GetString("FunctionToolTipExtendConductors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Label conductors with its properties.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionToolTipLabelConductors {
            get {
                return ResourceManager.GetString("FunctionToolTipLabelConductors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Merges two conductors collinear or at the axis transversally to a single one
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionToolTipMergeTwoConductorsToOneConductor {
            get {
                return ResourceManager.GetString("FunctionToolTipMergeTwoConductorsToOneConductor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Creates a new Multi Conductor.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionToolTipNewMultiConductor {
            get {
                return ResourceManager.GetString("FunctionToolTipNewMultiConductor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Creates a new Multi Conductor by an offset based on the axis of a selected conductor.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string FunctionToolTipOffsetConductor {
            get {
                return ResourceManager.GetString("FunctionToolTipOffsetConductor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Default new multi conductor creation settings
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string help_ElectricCEOptionPage {
            get {
                return ResourceManager.GetString("help_ElectricCEOptionPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Define feature rules scope
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string help_FormAffectedFeaturesChooser {
            get {
                return ResourceManager.GetString("help_FormAffectedFeaturesChooser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Line '{0}' has no line segments.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string LineHasNoLineSegments {
            get {
                return ResourceManager.GetString("LineHasNoLineSegments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Label Conductor
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELCreateConductorLabel {
            get {
                return ResourceManager.GetString("MapCommandELCreateConductorLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Auto Create Duct Area
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELCreateDuctArea {
            get {
                return ResourceManager.GetString("MapCommandELCreateDuctArea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Create Multi Conductor
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELCreateMultiConductor {
            get {
                return ResourceManager.GetString("MapCommandELCreateMultiConductor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Digitize Duct Area
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELDigitizeDuctArea {
            get {
                return ResourceManager.GetString("MapCommandELDigitizeDuctArea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Extend Conductor
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELExtendConductor {
            get {
                return ResourceManager.GetString("MapCommandELExtendConductor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Merge Conductor
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELMergeConductor {
            get {
                return ResourceManager.GetString("MapCommandELMergeConductor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Offset Conductor To New
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MapCommandELOffsetConductor {
            get {
                return ResourceManager.GetString("MapCommandELOffsetConductor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (truncated)
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MessageTruncated {
            get {
                return ResourceManager.GetString("MessageTruncated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Electric CE
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ModuleName {
            get {
                return ResourceManager.GetString("ModuleName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Warning
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string msgtitle_Warning {
            get {
                return ResourceManager.GetString("msgtitle_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   No Layout Changes
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MultiConductorNoLayout {
            get {
                return ResourceManager.GetString("MultiConductorNoLayout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Distance from Digitized Conductor Axis
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MultiConductorOffsetLayout {
            get {
                return ResourceManager.GetString("MultiConductorOffsetLayout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Arc around Center
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MultiConductorRadialLayout {
            get {
                return ResourceManager.GetString("MultiConductorRadialLayout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Operations to invoke when radial or offset multi-conductor layout is used.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MultilineDistributionDescription {
            get {
                return ResourceManager.GetString("MultilineDistributionDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Multiline distribution
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MultilineDistributionSetting {
            get {
                return ResourceManager.GetString("MultilineDistributionSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Operations to invoke when new multi-conductor is created with an offset to the original line segment (digitized).
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MultilineOffsetDescription {
            get {
                return ResourceManager.GetString("MultilineOffsetDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   MultiLine Offset layout
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string MultilineOffsetSetting {
            get {
                return ResourceManager.GetString("MultilineOffsetSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Duct Area {0} is not a related Duct of Electric Structure {1}. It's related to a different structure.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string NotCorrectChildParentAssignment {
            get {
                return ResourceManager.GetString("NotCorrectChildParentAssignment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Total number of conductors
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string NumberOfConductors {
            get {
                return ResourceManager.GetString("NumberOfConductors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Not supported in 3D data
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string OffsetConductorNotSupportIn3D {
            get {
                return ResourceManager.GetString("OffsetConductorNotSupportIn3D", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Multi Conductor
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string OptionPageTabTitle_MultiConductor {
            get {
                return ResourceManager.GetString("OptionPageTabTitle_MultiConductor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Feature Service package created successfully.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PackageCreated {
            get {
                return ResourceManager.GetString("PackageCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Least Common Segments First
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PathSortOrderLeastCommonSegmentsFirst {
            get {
                return ResourceManager.GetString("PathSortOrderLeastCommonSegmentsFirst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Most Common Segments First
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PathSortOrderMostCommonSegmentsFirst {
            get {
                return ResourceManager.GetString("PathSortOrderMostCommonSegmentsFirst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Command aborted
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PromptAbort {
            get {
                return ResourceManager.GetString("PromptAbort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Select one or more conductors or [MId]:
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PromptDigitizeConductors {
            get {
                return ResourceManager.GetString("PromptDigitizeConductors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Digitize other conductor to extend to:
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PromptDigitizeTheExtendingAxis {
            get {
                return ResourceManager.GetString("PromptDigitizeTheExtendingAxis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Specify label's insert base point or [MId than endpoint subtract]
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PromptLabelSInsertPoint {
            get {
                return ResourceManager.GetString("PromptLabelSInsertPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Select a conductor:
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PromptSelectAConductor {
            get {
                return ResourceManager.GetString("PromptSelectAConductor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Select base conductor:
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PromptSelectBaseConductor {
            get {
                return ResourceManager.GetString("PromptSelectBaseConductor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Select one or more conductors to label or [MId than subtract]:
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PromptSelectConductorsToLabel {
            get {
                return ResourceManager.GetString("PromptSelectConductorsToLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Select conductor to merge:
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PromptSelectConductorToMerge {
            get {
                return ResourceManager.GetString("PromptSelectConductorToMerge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Select the conductor(s) to be updated:
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PromptSelectInferiorConductorS {
            get {
                return ResourceManager.GetString("PromptSelectInferiorConductorS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Select base line:
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PromptSpecifyPointOnSideToOffset {
            get {
                return ResourceManager.GetString("PromptSpecifyPointOnSideToOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   (Conductor Type: {0}, All Properties: {1}, Label offset: {2})
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string PropmptCurrentSettingsLabelDefinition01LabelOffset2 {
            get {
                return ResourceManager.GetString("PropmptCurrentSettingsLabelDefinition01LabelOffset2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Last Used
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ReferenceLastUsed {
            get {
                return ResourceManager.GetString("ReferenceLastUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   None
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ReferenceNone {
            get {
                return ResourceManager.GetString("ReferenceNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Scale for all Electric Utility Networks and the utility network overrides was updated successfully
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ScaleUpdated {
            get {
                return ResourceManager.GetString("ScaleUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Electric CE - Find Fed Devices (Breaker File)
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SearchTemplateNameFindFedDevicesBreaker {
            get {
                return ResourceManager.GetString("SearchTemplateNameFindFedDevicesBreaker", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Electric - Find Fed Devices (Transformer)
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SearchTemplateNameFindFedDevicesTransforator {
            get {
                return ResourceManager.GetString("SearchTemplateNameFindFedDevicesTransforator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Electric CE - Find Feeders (Breaker File)
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SearchTemplateNameFindFeedersBreaker {
            get {
                return ResourceManager.GetString("SearchTemplateNameFindFeedersBreaker", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Electric - Find Feeders (Transformer)
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SearchTemplateNameFindFeedersTransformator {
            get {
                return ResourceManager.GetString("SearchTemplateNameFindFeedersTransformator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Cannot find segment with ID:
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SegmentNotFonud {
            get {
                return ResourceManager.GetString("SegmentNotFonud", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Failed fetching device.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SelectDevice {
            get {
                return ResourceManager.GetString("SelectDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Failed fetching the update segment.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SelectMainSegment {
            get {
                return ResourceManager.GetString("SelectMainSegment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sorting functions applied to the traced path
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SortOrderDescription {
            get {
                return ResourceManager.GetString("SortOrderDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Preferred Path
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string SortOrderSetting {
            get {
                return ResourceManager.GetString("SortOrderSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {0} {1}
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string StopConditionNameFormat {
            get {
                return ResourceManager.GetString("StopConditionNameFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Apply values on the structure feature
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ToolTip_ApplyOnStructureFeature {
            get {
                return ResourceManager.GetString("ToolTip_ApplyOnStructureFeature", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Distance from the conductor axis to the new created conductor
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ToolTip_ConductorOffset {
            get {
                return ResourceManager.GetString("ToolTip_ConductorOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   The radius of the radial layout. The center point is defined by the digitized conductor axis.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ToolTip_LayoutRadiusOffset {
            get {
                return ResourceManager.GetString("ToolTip_LayoutRadiusOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Select a text size for the value displayed next to the labeled image.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ToolTip_OffsetBetweenLabels {
            get {
                return ResourceManager.GetString("ToolTip_OffsetBetweenLabels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Distance to conductor
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ToolTip_OffsetDuctToConductor {
            get {
                return ResourceManager.GetString("ToolTip_OffsetDuctToConductor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   This template is used as part of feature services for finding label values on a shown
        ///in the map.
        ///Used with Electric CE create conductor label command.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string TracingTemplateCommentFormat {
            get {
                return ResourceManager.GetString("TracingTemplateCommentFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   True
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string True {
            get {
                return ResourceManager.GetString("True", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Device class set to {0}
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateMessageDeviceClassSet {
            get {
                return ResourceManager.GetString("UpdateMessageDeviceClassSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Search template {0} removed
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateMessageNetworkSearchTemplateRemoved {
            get {
                return ResourceManager.GetString("UpdateMessageNetworkSearchTemplateRemoved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {2} Setting default values for '{0}' in Utility Families: {1}
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateMessageSettingDefaultValuesEL_DEVICE_CLASS {
            get {
                return ResourceManager.GetString("UpdateMessageSettingDefaultValuesEL_DEVICE_CLASS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Entry '{0}' created in the Tree Builder dictionary.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateMessageTBDictionaryEntryCreated {
            get {
                return ResourceManager.GetString("UpdateMessageTBDictionaryEntryCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Failed to create entry '{0}' in Tree Builder dictionary.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateMessageTBDictionaryEntryCreationFailed {
            get {
                return ResourceManager.GetString("UpdateMessageTBDictionaryEntryCreationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Entry '{0}' updated in the Tree Builder dictionary.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateMessageTBDictionaryEntryUpdated {
            get {
                return ResourceManager.GetString("UpdateMessageTBDictionaryEntryUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   View '{0}' has been successfully created.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateMessageViewCreated {
            get {
                return ResourceManager.GetString("UpdateMessageViewCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Failed to create view '{0}'. {1}
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string UpdateMessageViewCreationFailed {
            get {
                return ResourceManager.GetString("UpdateMessageViewCreationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Added field EL_CIRCUIT.DEVICE_CLASS
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version10001Description {
            get {
                return ResourceManager.GetString("Version10001Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Added CircuitStatus,PhaseADesignationLabel,PHASE_A_DESIGNATION_LABEL to Voltage
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version10005Description {
            get {
                return ResourceManager.GetString("Version10005Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Added field EL_NEUTRAL_CIRCUIT.DEVICE_CLASS
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version10006Description {
            get {
                return ResourceManager.GetString("Version10006Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Update for using service points to provide voltage
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version10008Description {
            get {
                return ResourceManager.GetString("Version10008Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Added Fields, Analysis feature rules, network search templates
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version10009Description {
            get {
                return ResourceManager.GetString("Version10009Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Add DuctArea, Anchor and Guy feature classes and update schema version
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version10010Description {
            get {
                return ResourceManager.GetString("Version10010Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Changed edit template for EL_NEUTRAL_CIRCUIT
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version10011Description {
            get {
                return ResourceManager.GetString("Version10011Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Add fields LABEL and LABELING_PARAMETERS to EL_SEGMENT_BORDER
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version10012Description {
            get {
                return ResourceManager.GetString("Version10012Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Adds analysis feature rules network search templates
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version10014Description {
            get {
                return ResourceManager.GetString("Version10014Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Added Fields EL_SEGMENT_BORDER.U_DUCT_WIDTH,DuctTileFillPattern and DuctTileFillScale,
        ///EL_XFORM.NO_SOAK_CALCULATION
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version10016Description {
            get {
                return ResourceManager.GetString("Version10016Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Add LABEL, FIGURE_ORDERING and ICON_PROPERTY_MAP fields to EL_XFORM
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version10017Description {
            get {
                return ResourceManager.GetString("Version10017Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Schema Upgrededfrom 22.4 till 24.2
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version10018Description {
            get {
                return ResourceManager.GetString("Version10018Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Add EL_SEGMENT_BORDER.DISABLE_BY_2D_VIEWS, EL_XFORM.DISABLE_BY_2D_VIEWS
        ///Update coordinates in FAC_* and related fields (LABEL_*) from 4 to 9 precise
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version10019Description {
            get {
                return ResourceManager.GetString("Version10019Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Added analysis template Find Open Electric Devices
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version10020Description {
            get {
                return ResourceManager.GetString("Version10020Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Set EL_XFORM DutyCycle default value to 100
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version10021Description {
            get {
                return ResourceManager.GetString("Version10021Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Updated Pole Label Colors In High Contrast View
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version10022Description {
            get {
                return ResourceManager.GetString("Version10022Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Removed template change-attribute workflows parts
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version10024Description {
            get {
                return ResourceManager.GetString("Version10024Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Updated voltage analysis templates
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20001Description {
            get {
                return ResourceManager.GetString("Version20001Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Updated Change Circuit ID(s) template
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20002Description {
            get {
                return ResourceManager.GetString("Version20002Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Added Soak2 to EL_XFORM,EL_SWITCH and EL_CAP_BANK
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20004Description {
            get {
                return ResourceManager.GetString("Version20004Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Updated deletion TrueString descriptions of LABEL_* features
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20005Description {
            get {
                return ResourceManager.GetString("Version20005Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Updated the view FacilityNetworkData
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20009Description {
            get {
                return ResourceManager.GetString("Version20009Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Updated Trace Electric Features template
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20010Description {
            get {
                return ResourceManager.GetString("Version20010Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Add CircuitPhaseTable feature class
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20011Description {
            get {
                return ResourceManager.GetString("Version20011Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Changes in some field tooltips and question-mark links
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20014Description {
            get {
                return ResourceManager.GetString("Version20014Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Create substitution EL_NEUTRAL_SYMBOL_LABEL -> EL_LABELING_PARAMETERS
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20015Description {
            get {
                return ResourceManager.GetString("Version20015Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Changes EL_CAP_BANK.ControlVoltage from 0 to -1.0 so as to set value to not specified
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20016Description {
            get {
                return ResourceManager.GetString("Version20016Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Added update workflow Update Label Extents and Update Label Extents over circuits
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20019Description {
            get {
                return ResourceManager.GetString("Version20019Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Updated Analysis Guide Information Templates
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20020Description {
            get {
                return ResourceManager.GetString("Version20020Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Added creation workflow Create Multi Conductor Offset
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20022Description {
            get {
                return ResourceManager.GetString("Version20022Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Updated creation workflows Create Duct Area, Create Duct Area Auto
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20025Description {
            get {
                return ResourceManager.GetString("Version20025Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Updated creation workflows Create Duct Area
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20026Description {
            get {
                return ResourceManager.GetString("Version20026Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Update Cross Section Label Definition to use formats instead of not-crossed separators
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20027Description {
            get {
                return ResourceManager.GetString("Version20027Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Update Power Line Cross Section Label Definition to use formats instead of not-crossed separators
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20028Description {
            get {
                return ResourceManager.GetString("Version20028Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Added new model workflow Create Multi Conductor along with analytical object
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20031Description {
            get {
                return ResourceManager.GetString("Version20031Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Add new view for displaying structure attached conductors in network topology trace explorer
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20032Description {
            get {
                return ResourceManager.GetString("Version20032Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Set scale for utility networks
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20034Description {
            get {
                return ResourceManager.GetString("Version20034Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Updated EL_XFORM.XFMR_DESIGNATION, EL_VOLTAGE.XFMR_DESIGNATION template for excluding content
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20038Description {
            get {
                return ResourceManager.GetString("Version20038Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Updated Edit templates
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20039Description {
            get {
                return ResourceManager.GetString("Version20039Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Create the network search template 'Find Labels'
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20040Description {
            get {
                return ResourceManager.GetString("Version20040Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Fix SecondaryVoltage1 and SecondaryVoltage2 edit template domains
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20042Description {
            get {
                return ResourceManager.GetString("Version20042Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Updated navigation descriptions
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20044Description {
            get {
                return ResourceManager.GetString("Version20044Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Updated workflow descriptions
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20045Description {
            get {
                return ResourceManager.GetString("Version20045Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Raise the default SideCounter for conventional switches to 3
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20047Description {
            get {
                return ResourceManager.GetString("Version20047Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Update EL_SEGMENT_BORDER Duct edit and display tempaltes
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20050Description {
            get {
                return ResourceManager.GetString("Version20050Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Updated Edit-templates
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20051Description {
            get {
                return ResourceManager.GetString("Version20051Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Updates EL_STRUCTURE.VoltageDesignation
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20052Description {
            get {
                return ResourceManager.GetString("Version20052Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Adds the Feature Rules to the Circuit featureclass
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20053DescriptionAddsTheFeatureRulesToTheCircuitFeatureClass {
            get {
                return ResourceManager.GetString("Version20053DescriptionAddsTheFeatureRulesToTheCircuitFeatureClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Updated Workflow descriptions
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20055Description {
            get {
                return ResourceManager.GetString("Version20055Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Adds the Feature Rules to the StructureNode featureclass
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version20057Description_AddsFeatureRulesToTheStructuralNodeFeatureClass {
            get {
                return ResourceManager.GetString("Version20057Description_AddsFeatureRulesToTheStructuralNodeFeatureClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Create Physical tree feeder label file (2D-View)
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version30002Description {
            get {
                return ResourceManager.GetString("Version30002Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Updated EL_LABELING_PARAMETERS.SKIP_INSTALLED_LABELS_CHECK Template for excluding content
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string Version50001Description {
            get {
                return ResourceManager.GetString("Version50001Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {view:{0}}
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string ViewWithPlaceholderForCaption {
            get {
                return ResourceManager.GetString("ViewWithPlaceholderForCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Voltage attributes configured
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string VoltageAttributesConfiguredPrimary {
            get {
                return ResourceManager.GetString("VoltageAttributesConfiguredPrimary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Voltage attributes configured
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string VoltageAttributesConfiguredPrimarySecondary {
            get {
                return ResourceManager.GetString("VoltageAttributesConfiguredPrimarySecondary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Device for specified point: '{0}', already exists , so there is no need for such warning.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string WarnMsg_NoDevice0CreatedThereIsAlready {
            get {
                return ResourceManager.GetString("WarnMsg_NoDevice0CreatedThereIsAlready", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Structure for specified point: '{0}', already exists , so there is no need for such warning.
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string WarnMsg_NoStructure0CreatedThereIsAlready {
            get {
                return ResourceManager.GetString("WarnMsg_NoStructure0CreatedThereIsAlready", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Acquisition
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string WorkflowCaptionAcquisition {
            get {
                return ResourceManager.GetString("WorkflowCaptionAcquisition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Information
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string WorkflowCaptionAnalysis {
            get {
                return ResourceManager.GetString("WorkflowCaptionAnalysis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Alternative Supply
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string WorkflowCaptionFindAlternativeSupply {
            get {
                return ResourceManager.GetString("WorkflowCaptionFindAlternativeSupply", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Connected
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string WorkflowCaptionFindConnected {
            get {
                return ResourceManager.GetString("WorkflowCaptionFindConnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Fed Devices
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string WorkflowCaptionFindFedDevices {
            get {
                return ResourceManager.GetString("WorkflowCaptionFindFedDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Feeders
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string WorkflowCaptionFindFeeders {
            get {
                return ResourceManager.GetString("WorkflowCaptionFindFeeders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Open Devices
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string WorkflowCaptionFindOpenDevices {
            get {
                return ResourceManager.GetString("WorkflowCaptionFindOpenDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Provide House Connection
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string WorkflowCaptionHouseConnection {
            get {
                return ResourceManager.GetString("WorkflowCaptionHouseConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Maintenance
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string WorkflowCaptionMaintenance {
            get {
                return ResourceManager.GetString("WorkflowCaptionMaintenance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Report
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string WorkflowCaptionReport {
            get {
                return ResourceManager.GetString("WorkflowCaptionReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Report Generation
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string WorkflowCaptionReportGeneration {
            get {
                return ResourceManager.GetString("WorkflowCaptionReportGeneration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Underground Templates
        /// </summary>
        [global::JetBrains.Annotations.NotNullAttribute()]
        internal static string WorkflowCaptionUndergroundTemplate {
            get {
                return ResourceManager.GetString("WorkflowCaptionUndergroundTemplate", resourceCulture);
            }
        }

    public static class KeyNames
    {
        public const string AttributesForFeatureClassAdded = "AttributesForFeatureClassAdded";
        public const string CommandLineMessage_EndPoint = "CommandLineMessage_EndPoint";
        public const string CommandLineMessage_SelectConductorsToExtend = "CommandLineMessage_SelectConductorsToExtend";
        public const string CommandLineMessage_StartPoint = "CommandLineMessage_StartPoint";
        public const string CommandNameCreateConductor = "CommandNameCreateConductor";
        public const string CommandNameDigitizeDuctArea = "CommandNameDigitizeDuctArea";
        public const string CommandNameExtendConductorS = "CommandNameExtendConductorS";
        public const string CommandNameMergeConductors = "CommandNameMergeConductors";
        public const string CommandNameOffsetConductor = "CommandNameOffsetConductor";
        public const string CrossSectionComplexLabel_FullLine = "CrossSectionComplexLabel_FullLine";
        public const string CrossSectionComplexLabel_FullLineColor = "CrossSectionComplexLabel_FullLineColor";
        public const string CrossSectionComplexLabel_FullTree = "CrossSectionComplexLabel_FullTree";
        public const string CrossSectionComplexLabel_FullTreeColor = "CrossSectionComplexLabel_FullTreeColor";
        public const string CrossSectionComplexLabel_GroupedLine = "CrossSectionComplexLabel_GroupedLine";
        public const string CrossSectionComplexLabel_GroupedLineColor = "CrossSectionComplexLabel_GroupedLineColor";
        public const string CrossSectionComplexLabel_GroupedTree = "CrossSectionComplexLabel_GroupedTree";
        public const string CrossSectionComplexLabel_GroupedTreeColor = "CrossSectionComplexLabel_GroupedTreeColor";
        public const string DefaultProfileName_Transmission = "DefaultProfileName_Transmission";
        public const string DefineDistributionLayout = "DefineDistributionLayout";
        public const string DigitizeLineStringPrompt = "DigitizeLineStringPrompt";
        public const string DigitizeSegment = "DigitizeSegment";
        public const string DigitizeServicePoint = "DigitizeServicePoint";
        public const string DigitizeTheAxisOfTheConductors = "DigitizeTheAxisOfTheConductors";
        public const string DigitizeTheDuctAreaAuto = "DigitizeTheDuctAreaAuto";
        public const string ElectricCEExplorerOptionPage = "ElectricCEExplorerOptionPage";
        public const string ElectricCEOptionPageTitle = "ElectricCEOptionPageTitle";
        public const string ElectricElementsView = "ElectricElementsView";
        public const string ErrorMessage_GeometryOfSelectedConductorIsInvalid = "ErrorMessage_GeometryOfSelectedConductorIsInvalid";
        public const string ErrorMessageBothElectricModulesInSameDocumentSelected = "ErrorMessageBothElectricModulesInSameDocumentSelected";
        public const string ErrorMsg_CantCreateConductor0WithoutSnappoint = "ErrorMsg_CantCreateConductor0WithoutSnappoint";
        public const string ErrorMsg_CantCreateConductor0WithoutTemplate = "ErrorMsg_CantCreateConductor0WithoutTemplate";
        public const string ErrorMsg_Device01CantReachSegment = "ErrorMsg_Device01CantReachSegment";
        public const string ErrorMsg_NewSegmentMustTouchServicePoint = "ErrorMsg_NewSegmentMustTouchServicePoint";
        public const string ErrorMsg_NotAStandaloneConductor = "ErrorMsg_NotAStandaloneConductor";
        public const string ErrorMsg_ServicePointIsOnSegment = "ErrorMsg_ServicePointIsOnSegment";
        public const string errorMSG_ToExtendASingleConductorCollinearUseTheCogoFunctions = "errorMSG_ToExtendASingleConductorCollinearUseTheCogoFunctions";
        public const string errorMsg_TopologyNotFound = "errorMsg_TopologyNotFound";
        public const string ErrorMsg_UndergroundDuctsAreNotSupported = "ErrorMsg_UndergroundDuctsAreNotSupported";
        public const string ErrorMSG_ValueMustBeGreaterThan0 = "ErrorMSG_ValueMustBeGreaterThan0";
        public const string ErrorMSG_ValueMustBeSmallerThanMaxValue = "ErrorMSG_ValueMustBeSmallerThanMaxValue";
        public const string exception_DefinedGeometriesAreNotValidMakeSureTheIntersectionIsNotLocatedOnAVertex = "exception_DefinedGeometriesAreNotValidMakeSureTheIntersectionIsNotLocatedOnAVertex";
        public const string exception_DefinedGeometryIsNotValid = "exception_DefinedGeometryIsNotValid";
        public const string exception_DuctAreaCanNotBeCalculatedOffsetIs0 = "exception_DuctAreaCanNotBeCalculatedOffsetIs0";
        public const string exception_DuctAreaCanNotBeCalculatedPointsOnConductor = "exception_DuctAreaCanNotBeCalculatedPointsOnConductor";
        public const string exception_ElectricFeature0NoAttribute1 = "exception_ElectricFeature0NoAttribute1";
        public const string exception_FailedToCreateConductorWithOffset = "exception_FailedToCreateConductorWithOffset";
        public const string exception_Feature0IsNotAConductor = "exception_Feature0IsNotAConductor";
        public const string Exception_InvalidValue0 = "Exception_InvalidValue0";
        public const string exception_Label0NotFound = "exception_Label0NotFound";
        public const string exception_LabelDefinitionForLableConductorNotDefined = "exception_LabelDefinitionForLableConductorNotDefined";
        public const string exception_NoLabelsFoundForConductors = "exception_NoLabelsFoundForConductors";
        public const string exception_SelectADifferentConductor = "exception_SelectADifferentConductor";
        public const string exception_StructureNode0NoAttributes12 = "exception_StructureNode0NoAttributes12";
        public const string exception_SupportsOnlyStraits = "exception_SupportsOnlyStraits";
        public const string exception_UtilityELNotFound = "exception_UtilityELNotFound";
        public const string exception_ValueIsToobigToMakeSense = "exception_ValueIsToobigToMakeSense";
        public const string exception_ValueMustBeGreaterThanOrEquals0 = "exception_ValueMustBeGreaterThanOrEquals0";
        public const string ExceptionMessage_CommandAborted = "ExceptionMessage_CommandAborted";
        public const string ExceptionTextTheElectricModuleDoesNotSupportSoftSplit = "ExceptionTextTheElectricModuleDoesNotSupportSoftSplit";
        public const string FailedSchematizingConductor = "FailedSchematizingConductor";
        public const string False = "False";
        public const string FeatureRuleDescrCreateSegmentBorders = "FeatureRuleDescrCreateSegmentBorders";
        public const string FeatureRuleDescrDeleteDuctArea = "FeatureRuleDescrDeleteDuctArea";
        public const string FeatureRuleDescrDeleteElLine = "FeatureRuleDescrDeleteElLine";
        public const string FeatureRuleDescrDeleteSegmentBorders = "FeatureRuleDescrDeleteSegmentBorders";
        public const string FeatureRuleDescrDeleteStructureLine = "FeatureRuleDescrDeleteStructureLine";
        public const string FeatureRuleDescrPropagateElectricValues = "FeatureRuleDescrPropagateElectricValues";
        public const string FeatureRuleDescrUpdateSegmentBorders = "FeatureRuleDescrUpdateSegmentBorders";
        public const string FunctionNameCreateDuctAreaAutomated = "FunctionNameCreateDuctAreaAutomated";
        public const string FunctionNameDigitizeDuctArea = "FunctionNameDigitizeDuctArea";
        public const string FunctionNameExtendConductors = "FunctionNameExtendConductors";
        public const string FunctionNameLabelConductors = "FunctionNameLabelConductors";
        public const string FunctionNameMergeConductors = "FunctionNameMergeConductors";
        public const string FunctionNameNewMultiConductor = "FunctionNameNewMultiConductor";
        public const string FunctionNameOffsetConductor = "FunctionNameOffsetConductor";
        public const string FunctionSettingsMultiConductor = "FunctionSettingsMultiConductor";
        public const string FunctionToolTipCreateDuctAreaAuto = "FunctionToolTipCreateDuctAreaAuto";
        public const string FunctionToolTipDigitizeDuctArea = "FunctionToolTipDigitizeDuctArea";
        public const string FunctionToolTipExtendConductors = "FunctionToolTipExtendConductors";
        public const string FunctionToolTipLabelConductors = "FunctionToolTipLabelConductors";
        public const string FunctionToolTipMergeTwoConductorsToOneConductor = "FunctionToolTipMergeTwoConductorsToOneConductor";
        public const string FunctionToolTipNewMultiConductor = "FunctionToolTipNewMultiConductor";
        public const string FunctionToolTipOffsetConductor = "FunctionToolTipOffsetConductor";
        public const string help_ElectricCEOptionPage = "help_ElectricCEOptionPage";
        public const string help_FormAffectedFeaturesChooser = "help_FormAffectedFeaturesChooser";
        public const string LineHasNoLineSegments = "LineHasNoLineSegments";
        public const string MapCommandELCreateConductorLabel = "MapCommandELCreateConductorLabel";
        public const string MapCommandELCreateDuctArea = "MapCommandELCreateDuctArea";
        public const string MapCommandELCreateMultiConductor = "MapCommandELCreateMultiConductor";
        public const string MapCommandELDigitizeDuctArea = "MapCommandELDigitizeDuctArea";
        public const string MapCommandELExtendConductor = "MapCommandELExtendConductor";
        public const string MapCommandELMergeConductor = "MapCommandELMergeConductor";
        public const string MapCommandELOffsetConductor = "MapCommandELOffsetConductor";
        public const string MessageTruncated = "MessageTruncated";
        public const string ModuleName = "ModuleName";
        public const string msgtitle_Warning = "msgtitle_Warning";
        public const string MultiConductorNoLayout = "MultiConductorNoLayout";
        public const string MultiConductorOffsetLayout = "MultiConductorOffsetLayout";
        public const string MultiConductorRadialLayout = "MultiConductorRadialLayout";
        public const string MultilineDistributionDescription = "MultilineDistributionDescription";
        public const string MultilineDistributionSetting = "MultilineDistributionSetting";
        public const string MultilineOffsetDescription = "MultilineOffsetDescription";
        public const string MultilineOffsetSetting = "MultilineOffsetSetting";
        public const string NotCorrectChildParentAssignment = "NotCorrectChildParentAssignment";
        public const string NumberOfConductors = "NumberOfConductors";
        public const string OffsetConductorNotSupportIn3D = "OffsetConductorNotSupportIn3D";
        public const string OptionPageTabTitle_MultiConductor = "OptionPageTabTitle_MultiConductor";
        public const string PackageCreated = "PackageCreated";
        public const string PathSortOrderLeastCommonSegmentsFirst = "PathSortOrderLeastCommonSegmentsFirst";
        public const string PathSortOrderMostCommonSegmentsFirst = "PathSortOrderMostCommonSegmentsFirst";
        public const string PromptAbort = "PromptAbort";
        public const string PromptDigitizeConductors = "PromptDigitizeConductors";
        public const string PromptDigitizeTheExtendingAxis = "PromptDigitizeTheExtendingAxis";
        public const string PromptLabelSInsertPoint = "PromptLabelSInsertPoint";
        public const string PromptSelectAConductor = "PromptSelectAConductor";
        public const string PromptSelectBaseConductor = "PromptSelectBaseConductor";
        public const string PromptSelectConductorsToLabel = "PromptSelectConductorsToLabel";
        public const string PromptSelectConductorToMerge = "PromptSelectConductorToMerge";
        public const string PromptSelectInferiorConductorS = "PromptSelectInferiorConductorS";
        public const string PromptSpecifyPointOnSideToOffset = "PromptSpecifyPointOnSideToOffset";
        public const string PropmptCurrentSettingsLabelDefinition01LabelOffset2 = "PropmptCurrentSettingsLabelDefinition01LabelOffset2";
        public const string ReferenceLastUsed = "ReferenceLastUsed";
        public const string ReferenceNone = "ReferenceNone";
        public const string ScaleUpdated = "ScaleUpdated";
        public const string SearchTemplateNameFindFedDevicesBreaker = "SearchTemplateNameFindFedDevicesBreaker";
        public const string SearchTemplateNameFindFedDevicesTransforator = "SearchTemplateNameFindFedDevicesTransforator";
        public const string SearchTemplateNameFindFeedersBreaker = "SearchTemplateNameFindFeedersBreaker";
        public const string SearchTemplateNameFindFeedersTransformator = "SearchTemplateNameFindFeedersTransformator";
        public const string SegmentNotFonud = "SegmentNotFonud";
        public const string SelectDevice = "SelectDevice";
        public const string SelectMainSegment = "SelectMainSegment";
        public const string SortOrderDescription = "SortOrderDescription";
        public const string SortOrderSetting = "SortOrderSetting";
        public const string StopConditionNameFormat = "StopConditionNameFormat";
        public const string ToolTip_ApplyOnStructureFeature = "ToolTip_ApplyOnStructureFeature";
        public const string ToolTip_ConductorOffset = "ToolTip_ConductorOffset";
        public const string ToolTip_LayoutRadiusOffset = "ToolTip_LayoutRadiusOffset";
        public const string ToolTip_OffsetBetweenLabels = "ToolTip_OffsetBetweenLabels";
        public const string ToolTip_OffsetDuctToConductor = "ToolTip_OffsetDuctToConductor";
        public const string TracingTemplateCommentFormat = "TracingTemplateCommentFormat";
        public const string True = "True";
        public const string UpdateMessageDeviceClassSet = "UpdateMessageDeviceClassSet";
        public const string UpdateMessageNetworkSearchTemplateRemoved = "UpdateMessageNetworkSearchTemplateRemoved";
        public const string UpdateMessageSettingDefaultValuesEL_DEVICE_CLASS = "UpdateMessageSettingDefaultValuesEL_DEVICE_CLASS";
        public const string UpdateMessageTBDictionaryEntryCreated = "UpdateMessageTBDictionaryEntryCreated";
        public const string UpdateMessageTBDictionaryEntryCreationFailed = "UpdateMessageTBDictionaryEntryCreationFailed";
        public const string UpdateMessageTBDictionaryEntryUpdated = "UpdateMessageTBDictionaryEntryUpdated";
        public const string UpdateMessageViewCreated = "UpdateMessageViewCreated";
        public const string UpdateMessageViewCreationFailed = "UpdateMessageViewCreationFailed";
        public const string Version10001Description = "Version10001Description";
        public const string Version10005Description = "Version10005Description";
        public const string Version10006Description = "Version10006Description";
        public const string Version10008Description = "Version10008Description";
        public const string Version10009Description = "Version10009Description";
        public const string Version10010Description = "Version10010Description";
        public const string Version10011Description = "Version10011Description";
        public const string Version10012Description = "Version10012Description";
        public const string Version10014Description = "Version10014Description";
        public const string Version10016Description = "Version10016Description";
        public const string Version10017Description = "Version10017Description";
        public const string Version10018Description = "Version10018Description";
        public const string Version10019Description = "Version10019Description";
        public const string Version10020Description = "Version10020Description";
        public const string Version10021Description = "Version10021Description";
        public const string Version10022Description = "Version10022Description";
        public const string Version10024Description = "Version10024Description";
        public const string Version20001Description = "Version20001Description";
        public const string Version20002Description = "Version20002Description";
        public const string Version20004Description = "Version20004Description";
        public const string Version20005Description = "Version20005Description";
        public const string Version20009Description = "Version20009Description";
        public const string Version20010Description = "Version20010Description";
        public const string Version20011Description = "Version20011Description";
        public const string Version20014Description = "Version20014Description";
        public const string Version20015Description = "Version20015Description";
        public const string Version20016Description = "Version20016Description";
        public const string Version20019Description = "Version20019Description";
        public const string Version20020Description = "Version20020Description";
        public const string Version20022Description = "Version20022Description";
        public const string Version20025Description = "Version20025Description";
        public const string Version20026Description = "Version20026Description";
        public const string Version20027Description = "Version20027Description";
        public const string Version20028Description = "Version20028Description";
        public const string Version20031Description = "Version20031Description";
        public const string Version20032Description = "Version20032Description";
        public const string Version20034Description = "Version20034Description";
        public const string Version20038Description = "Version20038Description";
        public const string Version20039Description = "Version20039Description";
        public const string Version20040Description = "Version20040Description";
        public const string Version20042Description = "Version20042Description";
        public const string Version20044Description = "Version20044Description";
        public const string Version20045Description = "Version20045Description";
        public const string Version20047Description = "Version20047Description";
        public const string Version20050Description = "Version20050Description";
        public const string Version20051Description = "Version20051Description";
        public const string Version20052Description = "Version20052Description";
        public const string Version20053DescriptionAddsTheFeatureRulesToTheCircuitFeatureClass = "Version20053DescriptionAddsTheFeatureRulesToTheCircuitFeatureClass";
        public const string Version20055Description = "Version20055Description";
        public const string Version20057Description_AddsFeatureRulesToTheStructuralNodeFeatureClass = "Version20057Description_AddsFeatureRulesToTheStructuralNodeFeatureClass";
        public const string Version30002Description = "Version30002Description";
        public const string Version50001Description = "Version50001Description";
        public const string ViewWithPlaceholderForCaption = "ViewWithPlaceholderForCaption";
        public const string VoltageAttributesConfiguredPrimary = "VoltageAttributesConfiguredPrimary";
        public const string VoltageAttributesConfiguredPrimarySecondary = "VoltageAttributesConfiguredPrimarySecondary";
        public const string WarnMsg_NoDevice0CreatedThereIsAlready = "WarnMsg_NoDevice0CreatedThereIsAlready";
        public const string WarnMsg_NoStructure0CreatedThereIsAlready = "WarnMsg_NoStructure0CreatedThereIsAlready";
        public const string WorkflowCaptionAcquisition = "WorkflowCaptionAcquisition";
        public const string WorkflowCaptionAnalysis = "WorkflowCaptionAnalysis";
        public const string WorkflowCaptionFindAlternativeSupply = "WorkflowCaptionFindAlternativeSupply";
        public const string WorkflowCaptionFindConnected = "WorkflowCaptionFindConnected";
        public const string WorkflowCaptionFindFedDevices = "WorkflowCaptionFindFedDevices";
        public const string WorkflowCaptionFindFeeders = "WorkflowCaptionFindFeeders";
        public const string WorkflowCaptionFindOpenDevices = "WorkflowCaptionFindOpenDevices";
        public const string WorkflowCaptionHouseConnection = "WorkflowCaptionHouseConnection";
        public const string WorkflowCaptionMaintenance = "WorkflowCaptionMaintenance";
        public const string WorkflowCaptionReport = "WorkflowCaptionReport";
        public const string WorkflowCaptionReportGeneration = "WorkflowCaptionReportGeneration";
        public const string WorkflowCaptionUndergroundTemplate = "WorkflowCaptionUndergroundTemplate";
    }
    }
}
