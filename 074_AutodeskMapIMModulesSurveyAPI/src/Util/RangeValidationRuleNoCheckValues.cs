namespace Autodesk.Map.IM.Tools.DataValidation
{
    /// <summary>
    /// The NoCheckValue sentinels that SurveyStructureUpdater sets on the range validation rules:
    /// a range bound equal to one of them is not checked. The range rules of Autodesk.Map.IM.Tools
    /// compare against their bounds as given, and the survey sentinels (double.MinValue and
    /// double.PositiveInfinity, int.MinValue, long.MinValue) are the extremes of their type, so a
    /// bound set to one of them already lets every value pass there; the values are kept for
    /// callers that read them.
    /// </summary>
    public static class RangeDoubleValidationRuleNoCheckValue
    {
        private static double[] noCheckValue;

        extension(RangeDoubleValidationRuleAttribute)
        {
            public static double[] NoCheckValue
            {
                get { return noCheckValue; }
                set { noCheckValue = value; }
            }
        }
    }

    /// <summary>The int range rule's sentinel; see RangeDoubleValidationRuleNoCheckValue.</summary>
    public static class RangeIntValidationRuleNoCheckValue
    {
        private static int[] noCheckValue;

        extension(RangeIntValidationRuleAttribute)
        {
            public static int[] NoCheckValue
            {
                get { return noCheckValue; }
                set { noCheckValue = value; }
            }
        }
    }

    /// <summary>
    /// The long range rule's sentinel, set by SurveyStructureUpdater; no survey property carries
    /// a long range rule.
    /// </summary>
    public static class RangeLongValidationRuleAttribute
    {
        public static long[] NoCheckValue { get; set; }
    }
}
