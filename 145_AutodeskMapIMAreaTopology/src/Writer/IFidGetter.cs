/*
 * Marked Obsolete with the error flag set to true, so any reference to this interface fails to
 * compile.
 */
using System;

namespace Autodesk.Map.IM.AreaTopology.Writer
{
    [Obsolete("This class is obsolete and will not be available in Topobase 2011. Please use Autodesk.Map.IM.Data.DAL.FidGetter instead.", true)]
    public interface IFidGetter : IDisposable
    {
        long NextFid { get; }
        void ReserveFids(int amount);
    }
}
