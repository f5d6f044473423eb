using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff
{
    /// <summary>
    /// The takeoff program: it starts one takeoff instance, shows its main window (with the project
    /// named on the command line open) and tells when it has started and when it shuts down.
    /// </summary>
    internal class TakeoffApplication : ITakeoffApplication
    {
        private const string ProductName = "Takeoff";

        private TakeoffInstance mInstance;

        public event EventHandler TakeoffApplicationStarted;

        public event EventHandler TakeoffApplicationShutdown;

        /// <summary>
        /// Starts the instance with the settings kept in the file given.
        /// </summary>
        public TakeoffInstance Start(string settingsFile)
        {
            mInstance = new TakeoffInstance(this, settingsFile);
            mInstance.TakeoffForm.Form.Shown += (sender, e) => OnEvent(TakeoffApplicationStarted);
            return mInstance;
        }

        public void Shutdown()
        {
            OnEvent(TakeoffApplicationShutdown);
        }

        public string ApplicationProductName
        {
            get { return ProductName; }
        }

        public Icon ApplicationIcon
        {
            get { return SystemIcons.Application; }
        }

        /// <summary>
        /// The main window's title names the file, after the program.
        /// </summary>
        public bool SetFileName(string name)
        {
            mInstance.TakeoffForm.Form.Text = string.IsNullOrEmpty(name) ? ProductName : ProductName + " - " + name;
            return true;
        }

        public string InstanceIdentifier
        {
            get { return Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture); }
        }

        private void OnEvent(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
