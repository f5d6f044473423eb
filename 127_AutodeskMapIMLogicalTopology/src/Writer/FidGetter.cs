/*
 * Wraps a fid getter made by Autodesk.Map.IM.Data.DAL.FidGetter.Create for the given connection
 * and forwards each member to it. Because the Obsolete attribute has error set to true, any use of
 * this class fails to compile.
 */
using System;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.LogicalTopology.Writer
{
    [Obsolete("This class is obsolete and will not be available in Topobase 2011. Please use Autodesk.Map.IM.Data.DAL.FidGetter instead.", true)]
    public class FidGetter : Autodesk.Map.IM.Data.DAL.FidGetter, IFidGetter
    {
        private readonly Autodesk.Map.IM.Data.DAL.FidGetter innerFidGetter;

        [DelegationMethod]
        public FidGetter(Autodesk.Map.IM.Data.TBConnection connection)
        {
            this.innerFidGetter = Autodesk.Map.IM.Data.DAL.FidGetter.Create(connection);
        }

        [DelegationMethod]
        public override int AutoReserveAmount
        {
            get
            {
                return this.innerFidGetter.AutoReserveAmount;
            }
            set
            {
                this.innerFidGetter.AutoReserveAmount = value;
            }
        }

        [DelegationMethod]
        public override long NextFid
        {
            get
            {
                return innerFidGetter.NextFid;
            }
        }

        [DelegationMethod]
        public override void ReserveFids(int amount)
        {
            this.innerFidGetter.ReserveFids(amount);
        }

        [DelegationMethod]
        public override bool FidsInMemory
        {
            get
            {
                return innerFidGetter.FidsInMemory;
            }
        }

        [DelegationMethod]
        protected override void Dispose(bool disposing)
        {
            // The inner getter is disposed only on explicit disposal; the base class then runs its
            // own cleanup.
            if (disposing)
            {
                this.innerFidGetter.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
