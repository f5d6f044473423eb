using System;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// This is an ElectricExplorerCommand and it is wholly responsible for setting the
    /// Electric Explorer Enabled property to turn off the explorer when a command is
    /// performed that does not wish the Explorer to repaint during the processing.
    /// </summary>
    /// <remarks>
    /// <para>Create a variable in a <code>using</code> block so it will be disposed.</para>
    /// </remarks>
    public class ElectricExplorerCommand : IDisposable
    {
        #region Member Variables

        /// <summary>
        /// Serialises Start, End and Dispose on one instance, so the Enabled flag and
        /// SuppressRefresh change together.
        /// </summary>
        private readonly object commandLock = new object();

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the <see cref="ElectricExplorerCommand"/> object.
        /// </summary>
        /// <param name="electricExplorer">The <see cref="IElectricExplorer"/> that this ElectricExplorerCommand controls.</param>
        /// <param name="command">The string identifier for the commmand that this comamnd is controlling.</param>
        public ElectricExplorerCommand(IElectricExplorer electricExplorer, string command)
            : this(electricExplorer, command, false)
        {
        }

        /// <summary>
        /// Initializes the <see cref="ElectricExplorerCommand"/> object.
        /// </summary>
        /// <param name="electricExplorer">The <see cref="IElectricExplorer"/> that this ElectricExplorerCommand controls.</param>
        /// <param name="command">The string identifier for the commmand that this comamnd is controlling.</param>
        /// <param name="start">If <see langword="true"/>, then Start will be called immediately.
        /// If <see langword="false"/>, then Start will not be called automatically - the
        /// object will wait for Start to be called.</param>
        public ElectricExplorerCommand(IElectricExplorer electricExplorer, string command, bool start)
        {
            ElectricExplorer = electricExplorer;
            // Captured once at construction; RestoreInitialState compares against this value, so
            // an explorer that was already disabled stays disabled after Dispose.
            InitialState = electricExplorer.Enabled;
            Command = command;
            if (start)
            {
                Start();
            }
        }

        #endregion

        /// <summary>
        /// Gets the <see cref="IElectricExplorer"/> that this <see cref="ElectricExplorerCommand"/> controls.
        /// </summary>
        public IElectricExplorer ElectricExplorer { get; private set; }

        /// <summary>
        /// Gets the initial state of the <see cref="IElectricExplorer"/> that
        /// this <see cref="ElectricExplorerCommand"/> controls, saved when the object is created.
        /// </summary>
        public bool InitialState { get; private set; }

        /// <summary>
        /// Gets the command String identifier for the command that this object controls.
        /// </summary>
        public string Command { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the <see cref="IDisposable.Dispose"/>
        /// method has been called.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this command is active, that is, whether
        /// the ElectricExplorer it controls is currently disabled.
        /// </summary>
        public bool Active
        {
            // Reads the explorer's live state, so another command that disabled the same explorer
            // also makes this one look active.
            get { return !ElectricExplorer.Enabled; }
        }

        /// <summary>
        /// Event triggered when the <see cref="Dispose()"/> method is called.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Event triggered when the <see cref="RestoreInitialState"/> method restores the state.
        /// </summary>
        public event EventHandler RestoredState;

        /// <summary>
        /// Starts this command and disables the ElectricExplorer that it controls.
        /// </summary>
        public void Start()
        {
            lock (commandLock)
            {
                ElectricExplorer.Enabled = false;
                // In the web product refreshing is suppressed explicitly, since the desktop
                // message pump is not used there.
                if (Product.Web == ProductInfo.CurrentlyRunning)
                {
#if WEB_CONTROLS // the web explorer and workflow fly-ins stay out (084 keeps WorkflowExplorerWebFlyIn out)
                    var webElectricExplorer = ElectricExplorer as WebElectricExplorerDocumentFlyIn;
                    if (webElectricExplorer != null)
                    {
                        webElectricExplorer.SuppressRefresh = true;
                    }
#endif
                }
                else // Desktop
                {
                    // Allow the explorers to update before the command runs - this is done
                    // because DoEvents is only called once the command is over.
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// End this command and enable the ElectricExplorer it controls.
        /// </summary>
        public void End()
        {
            lock (commandLock)
            {
                ElectricExplorer.Enabled = true;
                if (Product.Web == ProductInfo.CurrentlyRunning)
                {
#if WEB_CONTROLS // the web explorer and workflow fly-ins stay out (084 keeps WorkflowExplorerWebFlyIn out)
                    var webElectricExplorer = ElectricExplorer as WebElectricExplorerDocumentFlyIn;
                    if (webElectricExplorer != null)
                    {
                        webElectricExplorer.SuppressRefresh = false;
                    }
#endif
                }
                else // Desktop
                {
                    // Allow the Explorer to update itself now that the command is completed.
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Ends the command if the current enabled state of the
        /// <see cref="ElectricExplorer">ElectricExplorer</see> differs from the <see cref="InitialState"/>.
        /// </summary>
        public void RestoreInitialState()
        {
            // End is called only when the state changed, and End always enables the explorer; the
            // event fires before End, while the explorer is still disabled.
            if (InitialState != ElectricExplorer.Enabled)
            {
                OnRestoredState(new EventArgs());
                End();
            }
        }

        /// <summary>
        /// Raises the <see cref="Disposed">Disposed</see> event.
        /// </summary>
        /// <param name="e"> <see cref="EventArgs"/> that contains the event data.</param>
        private void OnDisposed(EventArgs e)
        {
            if (Disposed != null)
                Disposed(this, e);
        }

        /// <summary>
        /// Raises the <see cref="RestoredState">RestoredState</see> event.
        /// </summary>
        /// <param name="e"> <see cref="EventArgs"/> that contains the event data.</param>
        private void OnRestoredState(EventArgs e)
        {
            if (RestoredState != null)
                RestoredState(this, e);
        }

        #region IDisposable Members

        /// <summary>
        /// Restores the state of the ElectricExplorer and frees any resources
        /// that are used by this object.
        /// </summary>
        public void Dispose()
        {
            // A second Dispose returns at once, so the state is restored and the Disposed event
            // raised only once.
            if (IsDisposed)
                return;

            lock (commandLock)
            {
                try
                {
                    // Wrapped in try so that the object is marked disposed and Disposed is raised
                    // even if restoring throws.
                    RestoreInitialState();
                }
                finally
                {
                    IsDisposed = true;
                    // After this the property is null, so Start, End or Active called on a
                    // disposed object throw NullReferenceException.
                    ElectricExplorer = null;
                    System.GC.SuppressFinalize(this);
                    OnDisposed(new EventArgs());
                } // end try
            } // end lock
        }

        #endregion
    }
}
