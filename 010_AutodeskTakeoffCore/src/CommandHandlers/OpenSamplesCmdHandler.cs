/*
 * Opens takeoff files from a Samples folder under the application's startup directory. It supplies
 * that folder to the base open handler through GetTakeoffFilePath.
 */
using Autodesk.Takeoff.Common;
using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    class OpenSamplesCmdHandler : OpenCmdHandler
    {
        public OpenSamplesCmdHandler(ITakeoffInstance takeoffInstance)
            : base(takeoffInstance)
        {

        }

        protected override string GetTakeoffFilePath()
        {
            // set path to samples
            string filespath = System.Windows.Forms.Application.StartupPath;
            filespath += @"\Samples";

            // check if the directory exsits, if not, create it
            if (!System.IO.Directory.Exists(filespath))
            {
                // Creates the folder on first use, so the returned path exists whenever the method
                // returns normally.
                System.IO.Directory.CreateDirectory(filespath);
            }

            return filespath;
        }

    }
}
