using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Provider;
using System.Data;
using System.Globalization;

using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Data.DAL.Oracle
{
    /// <summary>
    /// Gets FIds by stepping one at a time.
    /// </summary>
    /// <seealso cref="Autodesk.Map.IM.Data.DAL.FidGetter" />
    public class OracleFidGetter : FidGetter
    {
        private int autoRequestAmount;
        private Queue<int> requestQueue;
        private long nextFid;
        private int reservedFids;
        private TBConnection connection;

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleFidGetter" /> class.
        /// </summary>
        /// <param name="connection"><see cref="TBConnection" /> to use.</param>
        /// <exception cref="ArgumentNullException"><paramref name="connection" /> is <see langword="null" />.</exception>
        public OracleFidGetter(TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            this.connection = connection;
            requestQueue = new Queue<int>();
        }

        /// <summary>
        /// Gets or sets the amount of fids requested when requests runs out, if no <see cref="FidGetter.ReserveFids" /> were
        /// made.
        /// </summary>
        /// <value>The auto request amount.</value>
        public override int AutoReserveAmount
        {
            get
            {
                return autoRequestAmount;
            }
            set
            {
                // Zero is allowed and turns off automatic fetching, so NextFid throws once the
                // queue and the current block are both empty.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                autoRequestAmount = value;
            }
        }

        /// <summary>
        /// Gets the next fid.
        /// </summary>
        public override long NextFid
        {
            get
            {
                //
                // If out of already reserved fids, request more from
                // the database.
                //

                int amount;
                // A new block is fetched only when the current one is used up. Amounts queued by
                // ReserveFids are used before AutoReserveAmount, one queued amount per fetch and
                // in the order they were queued. With nothing queued and AutoReserveAmount at
                // zero, the call throws InvalidOperationException.
                if (reservedFids == 0)
                {
                    if (requestQueue.Count > 0)
                    {
                        amount = requestQueue.Dequeue();
                    }
                    else if (autoRequestAmount > 0)
                    {
                        amount = autoRequestAmount;
                    }
                    else
                    {
                        throw new InvalidOperationException();
                    }
                    GetFidsFromDatabase(amount);
                }
                // Post-increment hands out the current value and then advances. For example, a
                // block of 3 starting at 100 yields 100, 101 and 102, and the fourth call triggers
                // a new fetch.
                reservedFids--;
                return nextFid++;
            }
        }

        /// <summary>
        /// Reserve a number of fids to be loaded from the database when needed. Performs not database I/O.
        /// </summary>
        /// <param name="amount">Amount of fids to reserve.</param>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="amount" /> is less than zero.</exception>
        public override void ReserveFids(int amount)
        {
            // Zero is accepted and queues nothing, and a negative amount throws. This keeps every
            // queued amount positive, which GetFidsFromDatabase requires.
            if (amount <= 0)
            {
                if (amount < 0)
                {
                    throw new ArgumentOutOfRangeException();
                }
                return;
            }
            requestQueue.Enqueue(amount);
        }

        /// <summary>
        /// Gets a value indicating whether this instance has fids in memory to give out.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has the specified amount of fids in memory; otherwise, <c>false</c>.
        /// </value>
        public override bool FidsInMemory
        {
            get
            {
                return reservedFids > 0;
            }
        }

        /// <summary>
        /// Gets the fids from the database.
        /// </summary>
        /// <param name="amount">The amount to reserve.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// The amount should be larger than zero.
        /// </exception>
        /// <exception cref="System.InvalidOperationException">
        /// Reserved fids are still left.
        /// </exception>
        private void GetFidsFromDatabase(int amount)
        {

            if (amount <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            // Fetching while fids remain would overwrite nextFid and reservedFids and silently
            // drop the rest of the current block.
            if (reservedFids > 0)
            {
                throw new InvalidOperationException();
            }
            // A single fid comes from connection.NextFID instead of the stored procedure.
            if (amount == 1)
            {
                nextFid = connection.NextFID;
                reservedFids = 1;
            }
            else
            {
                //
                //  This method doesn't return an exact NextFID, but is significantly faster than TlNextFID when
                //  requesting several FIDs.
                //

                using (Command command = new Command("TB_NET.ALLOCATE_NEXT_FIDS", connection))
                {
                    command.CommandType = CommandType.StoredProcedure;

                    command.Parameters.Add(new DataParameter("quantity", DbDataType.Int32, amount, ParameterDirection.Input));

                    command.Parameters.Add(new DataParameter("RESULT", DbDataType.Int64, ParameterDirection.ReturnValue));

                    command.ExecuteNonQuery();

                    // The RESULT return value is taken as the first of amount consecutive fids. If
                    // the command throws, reservedFids stays 0, so the next call fetches again,
                    // but an amount already dequeued from requestQueue is not put back.
                    nextFid = Convert.ToInt64( command.Parameters["RESULT"].Value,CultureInfo.InvariantCulture);
                }
                reservedFids = amount;
            }
        }

    }
}
