using System;

namespace Autodesk.Pelvotor.Api.Plugins
{
    /// <summary>
    /// AddInPlugin is a class which extends Plugin to have the addition of Execute and CanExecute.
    /// AddInPlugins are invoked by the user from menus or the ribbon bar.
    /// Generally You should Sub-Class this class yourself however you can use
    /// an AddInPlugin class directly for simple situations.
    /// </summary>
    public abstract class AddInPlugin : Plugin
    {
        #region Methods

        ///<summary>
        /// Execute the Plugin, 0 for success, All other values represent failure.
        ///</summary>
        ///<param name="parameters">parameters passed to the Plugin</param>
        ///<returns>error code</returns>
        public abstract Int32 Execute(params String[] parameters);

        ///<summary>
        /// Default always returns a CommandState enabled.
        ///</summary>
        ///<returns>CommandState (never null!)</returns>
        public virtual CommandState CanExecute()
        {
            return new CommandState(true);
        }

        ///<summary>
        /// Override this method to provide help about this plugin.
        /// History - Previous versions of Navisworks did this in <see cref="Execute"/> using a -1 value.
        /// To be compatible with this you can simply do the same thing in Execute -1 along with this method returning true.
        /// To be compatible older versions of Navisworks, prior to NW-2010 can simply implement the -1 result in Execute
        /// instead of implementing this method.
        ///</summary>
        ///<returns>true or false</returns>
        public virtual Boolean TryShowHelp()
        {
            return false;
        }


        #endregion
    }
}
