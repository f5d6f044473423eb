using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.LogicalTopology.Writer
{
    /// <summary>
    /// Abstraction of a FID getter / generator object.
    /// </summary>
    [System.Obsolete("This class is obsolete and will not be available in Topobase 2011. Please use Autodesk.Map.IM.Data.DAL.FidGetter instead.", true)]
    public interface IFidGetter : System.IDisposable
    {
        /// <summary>
        /// Gets the next free Fid. The number is reserved for one time only, after than it cannot be used
        /// anymore.
        /// </summary>
        /// <value>The next fid.</value>
        long NextFid { get; }

        /// <summary>
        /// Ensure that the specified amount of fids are reserved. This way multiple calls to NextFid are a lot
        /// faster.
        /// </summary>
        /// <param name="amountFids">The amount of FIDs to reserve.</param>
        void ReserveFids(int amountFids);
    }
}
