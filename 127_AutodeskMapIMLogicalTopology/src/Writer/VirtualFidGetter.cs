/*
 * Hands out fids without touching the database, counting down -1, -2, -3 with each NextFid read;
 * reserving does nothing, and AutoReserveAmount stays 1 whatever is assigned to it.
 */
using Autodesk.Map.IM.Data.DAL;

namespace Autodesk.Map.IM.LogicalTopology.Writer
{
    internal class VirtualFidGetter : Autodesk.Map.IM.Data.DAL.FidGetter
    {
        private long fid = -1;

        public override int AutoReserveAmount
        {
            get
            {
                return 1;
            }
            set
            {
                
            }
        }

        public override long NextFid
        {
            get
            {
                long ret = fid;
                fid--;
                return ret;
            }
        }

        public override void ReserveFids(int amountFids)
        {
            // nothing to do for virtual fids
        }

        public override bool FidsInMemory
        {
            get { return true; }
        } 
    }
}
