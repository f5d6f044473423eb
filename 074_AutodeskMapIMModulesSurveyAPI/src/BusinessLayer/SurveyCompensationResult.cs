/*
 * Three outcomes of a survey compensation: succeeded, failed, or not possible.
 */
namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
    public enum SurveyCompensationResult
    {
        Successful,
        NotSuccessful,
        NotPossible
    }
}
