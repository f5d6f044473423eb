/*
 * Empty abstract base for command contexts; the protected constructor lets only derived types be
 * created.
 */
#region using directives

using System.Windows.Forms;

#endregion

namespace Autodesk.Takeoff.Common.Interfaces
{
    public abstract class CmdContext
    {
        #region constructor

        protected CmdContext(){}

        #endregion
        }
}
