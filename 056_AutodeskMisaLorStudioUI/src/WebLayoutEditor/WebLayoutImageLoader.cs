/*
 * Provides one shared ImageLoader for the web layout editor, using embedded 16x16 symbol GIFs for
 * the pending, empty and broken icons.
 */
namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    using System.Threading;
    using System.Windows.Forms;
    using Autodesk.MisaLor.Studio.Site.Comm;
    

    public class WebLayoutImageLoader : ImageLoader
    {
        static WebLayoutImageLoader instance;
        public static WebLayoutImageLoader GetInstance()
        {
            if (instance == null)
            {
                Monitor.Enter(typeof(WebLayoutImageLoader));
                try
                {
                    // Rechecked under the lock on the type, so two threads that both saw null
                    // create only one instance.
                    if (instance == null)
                        instance = new WebLayoutImageLoader();
                }
                finally
                {
                    Monitor.Exit(typeof(WebLayoutImageLoader));
                }
            }
            return instance;
        }
        /// <summary>
        /// Private, so GetInstance is the only way to obtain one.
        /// </summary>
        private WebLayoutImageLoader()
            : base("Autodesk.MisaLor.Studio.UI.WebLayoutEditor.pending_symbol_16x16.gif",
                "Autodesk.MisaLor.Studio.UI.WebLayoutEditor.empty_symbol_16x16.gif",
                "Autodesk.MisaLor.Studio.UI.WebLayoutEditor.broken_symbol_16x16.gif")
        {
            
        }
    }
}
