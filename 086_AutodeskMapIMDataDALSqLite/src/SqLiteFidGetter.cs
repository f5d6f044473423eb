namespace Autodesk.Map.IM.Data.DAL.SqLite
{
  using System;
  using System.Collections.Generic;

  using Autodesk.Map.IM.Data.DAL.SqLite.Schema;
  using Autodesk.Map.IM.Data.Provider;

  /// <summary>
  /// The FidGetter reserving and handing out fids for a SQLite database.
  /// </summary>
  public class SqLiteFidGetter : FidGetter
  {
    /// <summary>
    /// Hands out fids from an in-memory block: nextFid is the next value to give, reservedFids how
    /// many remain in the block.
    /// </summary>
    private TBConnection connection;
    private long nextFid;
    private int reservedFids;
    private int autoRequestAmount;
    /// <summary>
    /// Amounts queued by ReserveFids; each is fetched only when the current block runs out.
    /// </summary>
    private Queue<int> requestQueue;

    /// <summary>Initializes a new instance of the <see cref="SqLiteFidGetter" /> class.</summary>
    /// <param name="connection">The data connection.</param>
    /// <exception cref="ArgumentNullException">Connection is null.</exception>
    public SqLiteFidGetter(TBConnection connection)
    {
      if (connection == null)
      {
        throw new ArgumentNullException("connection");
      }

      this.connection = connection;
      this.requestQueue = new Queue<int>();
    }

    /// <summary>
    /// Gets or sets the amount to request in advance automatically.
    /// </summary>
    /// <value>The auto request amount, is 0 if no auto requesting should be done.</value>
    public override int AutoReserveAmount
    {
      get
      {
        return this.autoRequestAmount;
      }

      set
      {
        if (value < 0)
        {
          throw new ArgumentOutOfRangeException("value");
        }

        this.autoRequestAmount = value;
      }
    }

    /// <summary>Gets NextFid (will reserve a new fid if there is no fid left).</summary>
    public override long NextFid
    {
      get
      {
        // A new block is fetched only when the current one is used up, first from queued
        // reservations, else the auto amount. With neither set, asking for a fid fails.
        if (this.reservedFids == 0)
        {
          // First try to take the first item from the reservation queue
          int amount;
          if (this.requestQueue.Count > 0) 
          {
            amount = this.requestQueue.Dequeue(); 
          }
          else
          {
            // No more items then check the auto request amount
            if (this.autoRequestAmount == 0)
            {
              throw new InvalidOperationException();
            }

            amount = this.autoRequestAmount;
          }

          this.GetFidsFromDatabase(amount);
        }

        this.reservedFids--;
        long oldFid = this.nextFid;
        // Example: a block fetched with amount 5 from value 100 yields 100 to 104, then a new
        // fetch.
        this.nextFid += 1;
        return oldFid;
      }
    }

    /// <summary>
    /// Reserves fids
    /// </summary>
    /// <param name="amount">Amount is the amount of fids that need to be reserved</param>
    /// <remarks>
    /// These fids cannot be used for something else
    /// </remarks>
    /// <exception cref="ArgumentOutOfRangeException">When <paramref name="amount" /> is negative.</exception>
    public override void ReserveFids(int amount)
    {
      // Zero reserves nothing and is ignored; only negatives are rejected.
      if (amount <= 0)
      {
        if (amount < 0)
        {
          throw new ArgumentOutOfRangeException();
        }

        return;
      }

      this.requestQueue.Enqueue(amount);
    }

    /// <summary>Gets a value indicating whether there are still fids left in the memory.</summary>
    public override bool FidsInMemory
    {
      get
      {
        return this.reservedFids > 0;
      }
    }

    private void GetFidsFromDatabase(int amount)
    {
      if (amount <= 0)
      {
        throw new ArgumentOutOfRangeException();
      }

      // Refuses to replace a block that still has fids, which would lose them.
      if (this.reservedFids > 0)
      {
        throw new InvalidOperationException();
      }

      // If the amount to retrieve only 1 fid just use TB_NFID since
      // this is incremented by 1 every time one is retrieved.
      if (amount == 1)
      {
        // One fid comes from the connection's NextFID, so single requests skip the sequence.
        this.nextFid = this.connection.NextFID;
        this.reservedFids = 1;
      }
      else
      {
        // Use the sequence to retrieve more FIds
        // the first is returned the rest is counted in reservedFids
        this.nextFid = SqLiteSequence.GetSequenceValueAndIncrement(this.connection, SqLiteConstants.FID_SEQUENCE_NAME, amount);
        this.reservedFids = amount;
      }
    }
  }
}
