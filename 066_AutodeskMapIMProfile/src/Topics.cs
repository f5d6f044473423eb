/*
 * Declares the PROFILE topic name as a single compile-time string constant.
 */
using System;

namespace Autodesk.Map.IM.Profile
{
    internal static class Topics
    {
        public const String PROFILE = "PROFILE";
    }
}
