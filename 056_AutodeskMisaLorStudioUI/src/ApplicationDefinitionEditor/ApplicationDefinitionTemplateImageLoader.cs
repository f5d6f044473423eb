/*
 * Provides one shared ImageLoader for template images. It is created on the first GetInstance
 * call, passes three embedded image resource names to the base, and uses a 126 by 96, 32-bit image
 * list.
 */
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor
{
    public class ApplicationDefinitionTemplateImageLoader : ImageLoader
    {
        private static ApplicationDefinitionTemplateImageLoader instance;

        #region public members
        /// <summary>
        /// Double-checked creation: the outer test skips the lock once the instance exists, and the
        /// inner test under a lock on the type stops two threads from each building one.
        /// </summary>
        public static ApplicationDefinitionTemplateImageLoader GetInstance()
        {
            if (instance == null)
            {
                lock (typeof(ApplicationDefinitionTemplateImageLoader))
                {
                    if (instance == null)
                    {
                        instance = new ApplicationDefinitionTemplateImageLoader();
                    }
                }
            }
            return instance;
        }
        #endregion
        #region constructors
        private ApplicationDefinitionTemplateImageLoader()
            : base("Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.pending_template_image.png", "Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.empty_template_image.png", "Autodesk.MisaLor.Studio.UI.ApplicationDefinitionEditor.broken_template_image.png")
        {
            this.ImageList.ImageSize = new Size(126, 96);
            this.ImageList.ColorDepth = ColorDepth.Depth32Bit;
        }
        #endregion
    }
}
