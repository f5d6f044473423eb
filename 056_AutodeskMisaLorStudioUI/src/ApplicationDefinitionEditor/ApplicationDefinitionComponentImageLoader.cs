/*
 * Provides one shared loader of 16×16 images for the application definition editor. Callers get it
 * through GetInstance, which creates it on first use. The constructor passes the base class three
 * embedded GIF resource names, for the pending, empty and broken widget images. It then adds a map
 * image and a separator image, stored under the MAP_WIDGET_IMAGE and SEPARATOR_IMAGE keys.
 */
#pragma warning disable 1591

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor {
    public class ApplicationDefinitionComponentImageLoader : ImageLoader {
        public const string MAP_WIDGET_IMAGE = "MapWidgetImage";
        public const string SEPARATOR_IMAGE = "SeparatorImage";

        public const string DEFAULT_SPRITE_CSS_FILE = "icons.css";

        private static ApplicationDefinitionComponentImageLoader instance;

        /// <summary>
        /// The outer null check skips the lock once the instance exists. The inner check stops two
        /// threads that both passed the outer check from each building a loader.
        /// </summary>
        public static ApplicationDefinitionComponentImageLoader GetInstance() {
            if (instance == null) {
                lock (typeof(ApplicationDefinitionComponentImageLoader)) {
                    if (instance == null) {
                        instance = new ApplicationDefinitionComponentImageLoader();
                    }
                }
            }
            return instance;
        }

        private ApplicationDefinitionComponentImageLoader()
            : base("Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.pending_widget_image.gif",
                   "Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.empty_widget_image.gif",
                   "Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.broken_widget_image.gif") {
            ImageList.ImageSize = new System.Drawing.Size(16, 16);
            ImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            // Callers look up these two images by the key constants above, at the 16×16, 32-bit
            // settings made just before.
            imageList.Images.Add(MAP_WIDGET_IMAGE, GetImageResource("Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.map_widget_image.png"));
            imageList.Images.Add(SEPARATOR_IMAGE, GetImageResource("Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.separator_image.gif"));
        }
    }
}
