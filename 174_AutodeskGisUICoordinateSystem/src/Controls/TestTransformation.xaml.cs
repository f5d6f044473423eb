using System.Globalization;
using System.Windows;
using Autodesk.Gis.UI.CoordinateSystem.ViewModel;
using Autodesk.Infrastructure.SpatialReferenceMgd;
using adPathDef = Autodesk.Infrastructure.SpatialReferenceMgd.GeodeticPathDefinition;
using GeodeticPathDefinition = Autodesk.Gis.UI.CoordinateSystem.ViewModel.GeodeticPathDefinition;

namespace Autodesk.Gis.UI.CoordinateSystem.Controls
{
    /// <summary>
    /// Runs a transformation or path that a wizard is building on a longitude and latitude the
    /// user types, before it is saved.
    /// </summary>
    internal partial class TestTransformation : Window
    {
        private GeodeticTransformation transformation;

        public TestTransformation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// False when the transformation cannot be saved or run as it stands.
        /// </summary>
        internal bool SetTransformation(GeodeticTransformDefinition definition)
        {
            DefinitionBase adDefinition = null;
            transformation = definition.SaveToAdSrObject(ref adDefinition) ? GeodeticTransformation.Create((GeodeticTransformationDefinition)adDefinition) : null;
            return transformation != null;
        }

        /// <summary>
        /// False when the path cannot be saved or one of its transformations cannot run.
        /// </summary>
        internal bool SetTransformation(GeodeticPathDefinition definition)
        {
            DefinitionBase adDefinition = null;
            transformation = definition.SaveToAdSrObject(ref adDefinition) ? GeodeticTransformation.Create((adPathDef)adDefinition) : null;
            return transformation != null;
        }

        /// <summary>
        /// The target fields stay empty while either source value is not a number.
        /// </summary>
        private void btTransform_Click(object sender, RoutedEventArgs e)
        {
            tbTargetLongitude.Text = string.Empty;
            tbTargetLatitude.Text = string.Empty;
            double longitude, latitude;
            if (double.TryParse(tbSourceLongitude.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out longitude)
                && double.TryParse(tbSourceLatitude.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out latitude))
            {
                transformation.Transform(ref longitude, ref latitude);
                tbTargetLongitude.Text = longitude.ToString(CultureInfo.CurrentCulture);
                tbTargetLatitude.Text = latitude.ToString(CultureInfo.CurrentCulture);
            }
        }
    }
}
