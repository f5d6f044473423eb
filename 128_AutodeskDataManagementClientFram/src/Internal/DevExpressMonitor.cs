namespace Autodesk.DataManagement.Client.Framework.Forms.Internal
{
    using System;
    using System.Reflection;
    using System.ComponentModel;

    /// <summary>
    /// Tracks whether DevExpress have been loaded or not.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class DevExpressMonitor
    {
        #region fields
        // the singleton instance of this class
        private static DevExpressMonitor m_instance;
        // DevExpress assembly name
        private const string devExpressAssemblyName = "DevExpress";
        #endregion

        /// <summary>
        /// Lazily created singleton; the first caller decides when the initial assembly scan
        /// happens. The null check has no lock, so two threads racing on first access could each
        /// build an instance.
        /// </summary>
        public static DevExpressMonitor Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new DevExpressMonitor();
                }

                return m_instance;
            }
        }

        /// <summary>
        /// Build the singleton monitor, set to monitor assemblys loading and check if DevExpress is already loaded.
        /// </summary>
        private DevExpressMonitor()
        {
            // Starts false and flips to true at most once; nothing in this class ever sets it back
            // to false.
            this.IsDevExpressLoaded = false;

            //check if any of the assemblies loaded satisfies the name given in devExpressAssemblyName
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Prefix match on the full assembly name, so any assembly whose name begins with
                // "DevExpress" counts, whatever its version or culture.
                if (asm.FullName.StartsWith(devExpressAssemblyName))
                {
                    this.IsDevExpressLoaded = true;
                    break;
                }
            }

            //monitor any other assembly that might get loaded
            if (!this.IsDevExpressLoaded)
            {
                // Subscribe only when nothing matched yet, so an already loaded library never
                // costs a handler on every later assembly load.
                AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler(this.assemblyLoadHandler);
            }
        }

        #region events
        /// <summary>
        /// Event raised once DevExpress is loaded.
        /// </summary>
        public event EventHandler DevExpressLoaded;
        #endregion

        #region properties
        /// <summary>
        /// Gets a value indicating whether DevExpress assemblies have been loaded.
        /// </summary>
        public bool IsDevExpressLoaded { get; private set; }
        #endregion

        #region methods
        /// <summary>
        /// Fired by the monitor when an assembly is loaded.
        /// The event raised will only occur once, if DevExpress has already been loaded when the last assembly is loaded.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="args"><see cref="EventArgs"/> object.</param>
        private void assemblyLoadHandler(object sender, AssemblyLoadEventArgs args)
        {
            //check if the assembly being loaded has a name that satisfies DevExpress assemblies
            if (args.LoadedAssembly.FullName.StartsWith(devExpressAssemblyName))
            {
                // Unsubscribe before raising the event, so the event fires at most once even if
                // more DevExpress assemblies load afterwards.
                AppDomain.CurrentDomain.AssemblyLoad -= new AssemblyLoadEventHandler(this.assemblyLoadHandler);

                this.IsDevExpressLoaded = true;

                // Listeners that subscribe after this point never hear the event and must read
                // IsDevExpressLoaded instead.
                if (this.DevExpressLoaded != null)
                {
                    this.DevExpressLoaded(this, EventArgs.Empty);
                }
            }
        }
        #endregion
    }
}
