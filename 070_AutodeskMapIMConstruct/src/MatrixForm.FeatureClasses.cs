using System;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Construct
{
    public partial class MatrixForm
    {
        /// <summary>
        /// Fills the save combo with the document's writable feature classes of the given type. Each
        /// item is keyed by the class ID (invariant culture, as SetSelectedFeatureClass looks it up)
        /// and tagged with the function that inserts a new feature of that class with a geometry
        /// (GetSelectedInsertFunction). A job change fills the list again for the same type.
        /// </summary>
        protected void PopulateComboBox(FeatureClassType type)
        {
            _populateComboBoxArgument = type;
            if (base.DesignMode)
            {
                return;
            }
            comboBoxFeatureClass.Items.Clear();
            TBConnection connection = this.Connection;
            if (connection == null)
            {
                return;
            }
            foreach (FeatureClass fc in connection.FeatureClasses)
            {
                if (fc.Type != type || fc.ReadOnly)
                {
                    continue;
                }
                FeatureClass featureClass = fc;
                Func<Geometry, Feature> insert = geometry =>
                {
                    Feature feature = featureClass.CreateFeature();
                    feature.Geometry = geometry;
                    featureClass.InsertFeature(ref feature);
                    return feature;
                };
                comboBoxFeatureClass.Items.Add(fc.ID.ToString(CultureInfo.InvariantCulture), fc.Caption, insert);
            }
            if (comboBoxFeatureClass.Items.Count > 0 && comboBoxFeatureClass.Items.SelectedItem == null)
            {
                comboBoxFeatureClass.Items.SelectedIndex = 0;
            }
        }
    }
}
