/*
 * Hands out coordinate-system and transformation services: each call to CoordinateSystems or
 * Transformations builds a new object, and the factory holds no state, so instances can be created
 * and used in any order. The CallerType enum and the members that take or return it are marked
 * obsolete as errors, so any code that uses them fails to compile.
 */
using System;
using System.Diagnostics;
using Autodesk.Map.IM.CoordinateSystem.API;
using Autodesk.Map.IM.CoordinateSystem.SpatialReferenceApi;
using CoordinateSystems = Autodesk.Map.IM.CoordinateSystem.SpatialReferenceApi.CoordinateSystems;
using Transformations = Autodesk.Map.IM.CoordinateSystem.SpatialReferenceApi.Transformations;

namespace Autodesk.Map.IM.CoordinateSystem.Factory
{
    public class CoordinateSystemFactory
    {
        #region Constructors

        /// <summary>
        /// Chains to the parameterless constructor and ignores caller.
        /// </summary>
        [Obsolete("Use the parameterless constructor", true)]
        public CoordinateSystemFactory(CallerType caller)
            : this()
        {
        }

        public CoordinateSystemFactory()
        {
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns a new instance on every call, and the caller disposes it, as the extension
        /// methods do with using.
        /// </summary>
        public ICoordinateSystems CoordinateSystems()
        {
            return new CoordinateSystems();
        }

        [Obsolete("The CallerType enumeration has been deprecated", true)]
        public static CallerType GetEnvironment()
        {
            Process currentProcess = Process.GetCurrentProcess();
            // Reports Desktop only when the process's main module is named acad.exe in any letter
            // case, and Web for every other host.
            if (!String.Equals("acad.exe", currentProcess.MainModule.ModuleName, StringComparison.InvariantCultureIgnoreCase))
                return CallerType.Web;
            return CallerType.Desktop;
        }

        public ITransformations Transformations()
        {
            return new Transformations();
        }
        #endregion
    }

    [Obsolete("The CallerType enumeration has been deprecated. The CS API can be invoked " +
                "without having to specify the calling context.", true)]
    public enum CallerType
    {
        Desktop,
        Web
    }
}
