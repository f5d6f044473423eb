using System;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Modules.Survey.API.Util;

namespace Autodesk.Map.IM.Modules.Survey.API.Util
{
    /// <summary>
    /// The exception checks the survey files call on an exception itself; they hand on to
    /// <see cref="SurveyExceptionUtil"/>.
    /// </summary>
    public static class ExceptionExtensions
    {
        public static bool IsNoCritical(this System.Exception ex)
        {
            return SurveyExceptionUtil.IsNoCritical(ex);
        }

        public static bool IsFeatureDataException(this IndustryModelException ex, out string message)
        {
            return SurveyExceptionUtil.IsFeatureDataException(ex, out message);
        }
    }
}
