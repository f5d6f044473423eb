using Autodesk.Pelvotor.Api.ApplicationParts;

namespace Autodesk.Pelvotor.Api
{
    public static partial class Application
    {
        private static readonly ApplicationPlugins s_plugins = new ApplicationPlugins();

        /// <summary>
        /// The plugin records the application knows.
        /// </summary>
        public static ApplicationPlugins Plugins
        {
            get { return s_plugins; }
        }
    }
}
