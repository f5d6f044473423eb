/*
 * Declares a contract for controls whose validation can be triggered on demand.
 */
using System.Windows;
using System.Windows.Controls;
using Autodesk.Gis.UI.CoordinateSystem.Properties;

namespace Autodesk.Gis.UI.CoordinateSystem.CustomControls
{
    internal interface IForceValidation
    {
        void ForceValidation();
    }
}
