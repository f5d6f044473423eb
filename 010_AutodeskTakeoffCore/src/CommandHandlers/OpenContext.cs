using Autodesk.Takeoff.Common.Interfaces;

namespace Autodesk.Takeoff.Core.CommandHandlers
{
    /// <summary>
    /// Names the project file that the open command handler opens; without a name the handler
    /// asks the user for one.
    /// </summary>
    public class OpenContext : CmdContext
    {
        private string mFileName;

        public OpenContext(string fileName)
        {
            mFileName = fileName;
        }

        public string FileName
        {
            get { return mFileName; }
        }
    }
}
