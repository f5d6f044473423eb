/*
 * Declares an empty contract, so implementing it requires no members.
 */
using System;

namespace Autodesk.Connectivity.WebServices
{
    public interface IAnalyticsService
    {
    }
}
