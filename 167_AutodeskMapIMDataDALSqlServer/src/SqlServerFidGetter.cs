/*
 * Hands out feature ids one at a time from blocks reserved in the database. ReserveFids queues
 * block sizes, and NextFid fetches a new block only when the current one is used up, taking the
 * oldest queued size or else AutoReserveAmount. A block of one id comes from the connection's
 * NextFID; larger blocks advance the tb_ufid_s sequence by the block size.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.SqlServer.Schema.Sequence;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.DAL.SqlServer
{
    public class SqlServerFidGetter : FidGetter
    {
        private readonly TBConnection connection;

        public SqlServerFidGetter(TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            this.connection = connection;
            requestQueue = new Queue<int>();
        }

        /// <summary>
        /// nextFid is the id to return next, and reservedFids counts how many ids of the current
        /// block remain. NextFid changes both together.
        /// </summary>
        private long nextFid;
        private int reservedFids;
        /// <summary>
        /// Starts at zero, so until it is set, NextFid throws InvalidOperationException whenever
        /// the block is empty and no queued request remains.
        /// </summary>
        private int autoRequestAmount;
        private Queue<int> requestQueue;

        public override int AutoReserveAmount
        {
            get { return autoRequestAmount; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                autoRequestAmount = value; 
            }
        }

        public override long NextFid
        {
            get
            {
               // Example: after ReserveFids(3), if the sequence returns 100, three calls return
               // 100, 101 and 102. The fourth call starts a new block.
               if (reservedFids == 0)
               {
                   int amount;
                   if (requestQueue.Count > 0)
                   {
                       amount = requestQueue.Dequeue();
                   }
                   else
                   {
                       if (autoRequestAmount == 0)
                       {
                           throw new InvalidOperationException();
                       }
                       amount = autoRequestAmount;
                   }
                   GetFidsFromDatabase(amount);
               }

                reservedFids--;
                return nextFid++;
            }
        }

        /// <summary>
        /// A zero amount is ignored and a negative one throws. Queued sizes are used only as blocks
        /// run out, in the order they were requested.
        /// </summary>
        public override void ReserveFids(int amount)
        {
            if (amount > 0)
            {
                requestQueue.Enqueue(amount);
            }
            else
            {
                if (amount < 0)
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
        }

        public override bool FidsInMemory
        {
            get
            {
                return reservedFids > 0;
            }
        }

        private void GetFidsFromDatabase(int amount)
        {
            if (amount <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (reservedFids > 0)
            {
                throw new InvalidOperationException();
            }

            // A single id needs no sequence; connection.NextFID supplies it.
            if (amount == 1)
            {
                nextFid = connection.NextFID;
                reservedFids = 1;
                return;
            }

            var sequence = ((SqlServerFactory)Factory.GetInstance(connection)).CreateSqlServerSequence(connection);
            nextFid = sequence.GetSequenceValueAndIncrement("tb_ufid_s", amount);
            reservedFids = amount;
        }
    }
}
