/*
 * Enumerations for survey calculations: the ordered calculation steps with their localization
 * keys, the kinds of field point list and measure list, and the netplan measure, point and segment
 * kinds.
 */
using Autodesk.Map.IM.Tools.Localization;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    /// <summary>
    /// Members without explicit values count up from None = 0, so SearchConnectingPoints is 1 and
    /// Distribute is 7, and inserting a step shifts every later value.
    /// </summary>
    public enum CalculationSteps
    {
        [LRKeyDescription("CalculationStepNone")]
        None = 0,
        [LRKeyDescription("CalculationStepSearchConnectingPoints")]
        SearchConnectingPoints,
        [LRKeyDescription("CalculationStepApproximateCoordinates")]
        ApproximateCoordinates,
        [LRKeyDescription("CalculationStepSearchIdenticalPoints")]
        SearchIdenticalPoints,
        [LRKeyDescription("CalculationStepSearchExistingPoints")]
        SearchExistingPoints,
        [LRKeyDescription("CalculationStepCalculateProject")]
        CalculateProject,
        [LRKeyDescription("CalculationStepBuildNetplan")]
        BuildNetplan,
        [LRKeyDescription("CalculationStepDistribute")]
        Distribute,
        /// <summary>
        /// All is not a value of its own but an alias of Distribute (7), so the two compare equal
        /// and a value-to-name lookup may report either name.
        /// </summary>
        [LRKeyDescription("CalculationStepAll")]
        All = Distribute
    }//CalculationSteps

    /// <summary>
    /// Implicit values run from All = 0 to None = 7, so an unset field of this type reads as All.
    /// </summary>
    public enum SurveyFieldPointsTypeList
    {
        All,
        PlanimetryFixActive,
        PlanimetryMoveableActive,
        PlanimetryNewActive,
        AltimetryFixActive,
        AltimetryMoveableActive,
        AltimetryNewActive,
        None
    }//SurveyFieldPointsTypeList

    /// <summary>
    /// Here too All is 0 and None is 4, so an unset field reads as All.
    /// </summary>
    public enum SurveyMeasuresTypeList
    {
        All,
        CalcProject,
        CalcProjectOnlyDetailPoints,
        Session,
        None
    }//SurveyMeasuresTypeList

    public enum SurveyNetplanMeasureType
    {
        SimpleMeasure,    //one station
        DoubleMeasure,    //two stations
        SimpleReturnMeasure,
        NoMeasure         //for distribution between existent netplan points
    }//SurveyNetplanMeasureType

    public enum SurveyNetplanPointType
    {
        Standpoint,
        Targetpoint,
        Middlepoint
    }//SurveyNetplanPointType

    public enum SurveyNetplanLineSegmentType
    {
        StartSegment,
        EndSegment
    }//SurveyNetplanLineSegmentType
}//namespace
