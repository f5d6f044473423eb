/*
 * Declares callback types for critical identical point pairs and for two points whose field codes
 * differ, and the answers the second callback returns.
 */
namespace Autodesk.Map.IM.Modules.Survey.API.Logic
{
    using BusinessLayer;
    using DataLayer;

    /// <summary>Fires an event.</summary>
    public delegate void AddCriticalPointPairHandler( SurveyIdenticalPointPair identicalPointPair );

    public enum ConnectWhenFieldCodesAreNotIdentical
    {
        ConnectWithFirstFieldCode,
        ConnectWithSecondFieldCode,
        DoNotConnect,
        StopSearchingIdenticalPoints
    }//ConnectWhenFieldCodesAreNotIdentical

    /// <summary>
    /// Receives the FID, identifier and field code of both points.
    /// </summary>
    public delegate ConnectWhenFieldCodesAreNotIdentical FieldCodeDiffersHandler(long fidFirst, string identifierFirst, string fieldcodeFirst, long fidSecond, string identifierSecond, string fieldcodeSecond);
}
