using System;
using Autodesk.Map.IM.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Forms.UserControls.Utils;

namespace Autodesk.Map.IM.Modules.Electric.Common.Forms
{
    /// <summary>
    /// Represents the general electric settings
    /// </summary>
	public abstract class ElectricSettings : SaveRestoreSettings, IElectricSettings
    {
        #region Ctors

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="settings">The settings database</param>
        protected ElectricSettings(Settings.Database settings)
            : base(settings)
        { }

        /// <summary>
        /// Ctor
        /// </summary>
        public ElectricSettings()
        {}

        #endregion




        /// <summary>
        /// The default of 1 applies until a stored value is loaded.
        /// </summary>
        private long lastNumberOfFibers = 1;
        /// <summary>
        /// Gets or sets the last number of fibers created.
        /// </summary>
        [SettingsName]
        public long LastNumberOfFibers
        {
            get { return lastNumberOfFibers; }
            set { lastNumberOfFibers = value; }
        }

        /// <summary>
        /// On by default; the attribute marks this property as a stored setting, like
        /// LastNumberOfFibers.
        /// </summary>
        private bool continuousCreate = true;
        /// <summary>
        /// Gets or sets whether the create process should be continuous
        /// </summary>
        [SettingsName]
        public bool ContinuousCreate
        {
            get { return continuousCreate; }
            set { continuousCreate = value; }
        }
    }
}
