using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.UI.StyleEditor;
using Autodesk.Spatial.Studio.UI.Forms;

namespace Autodesk.Spatial.Studio.Fdo
{
    public static class FdoUtil
    {
        /// <summary>
        /// Shows the studio's colour dialog opened on the given colour. Returns the chosen colour,
        /// or Color.Transparent when the dialog is cancelled; the custom colours are kept on OK.
        /// </summary>
        public static Color ShowColorDialog(Color color)
        {
            using (CustomColorDialog dialog = new CustomColorDialog())
            {
                dialog.Color = color;
                dialog.FullOpen = true;
                if (dialog.ShowDialog() != DialogResult.OK)
                    return Color.Transparent;
                dialog.SaveCustomColors();
                return dialog.Color;
            }
        }

        /// <summary>
        /// The folder of the style ramps (colour palette files, *.pf) that the theming editors offer: "StyleRamps"
        /// beside the program. Null when there is none, and the editors then offer no palette.
        /// </summary>
        public static string GetStyleRampPath()
        {
            string path = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "StyleRamps");
            return System.IO.Directory.Exists(path) ? path : null;
        }
    
        /// <summary>
        /// Adds the feature classes of the feature source to featureClasses, the named class with its
        /// properties, read through the studio's FdoHelper as the theming dialogs read a layer's.
        /// </summary>
        public static void ReadSchema(string resourceId, string featureClassName, ArrayList featureClasses)
        {
            Helper(resourceId, featureClassName).ReadSchema(featureClasses);
        }

        /// <summary>
        /// Adds the distinct values of the feature class's property to values, as text.
        /// </summary>
        public static void SelectDistinct(string resourceId, string featureClassName, string property, ArrayList values)
        {
            List<string> distinct = new List<string>();
            Helper(resourceId, featureClassName).SelectDistinct(property, distinct);
            values.AddRange(distinct);
        }

        private static FdoHelper Helper(string resourceId, string featureClassName)
        {
            VectorLayerDefinition layer = new VectorLayerDefinition();
            layer.ResourceId = resourceId;
            layer.FeatureName = featureClassName;
            return new FdoHelper(layer);
        }
    }
}
