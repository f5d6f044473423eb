using System.Windows;
using System.Windows.Controls;
using Autodesk.Gis.Map.Platform;
using Autodesk.Gis.UI.CoordinateSystem.Properties;
using Autodesk.Gis.UI.CoordinateSystem.Pages;

namespace Autodesk.Gis.UI.CoordinateSystem.CustomControls
{
    internal interface IForceValidation
    {
        /// <summary>
        /// Runs validation on demand rather than waiting for user input.
        /// </summary>
        void ForceValidation();
    }
}
