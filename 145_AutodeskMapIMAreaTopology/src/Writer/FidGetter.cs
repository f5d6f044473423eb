// This file is a wrapper for the class that has moved to Autodesk.Map.IM.Data.DAL.FidGetter.
// Do not add new members to this any more.

using System;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.AreaTopology.Writer
{
	/// <summary>
	/// Wrapper for the moved class <see cref="Autodesk.Map.IM.Data.DAL.FidGetter"/>. Use that one please.
	/// </summary>
	[Obsolete("This class is obsolete and will not be available in Topobase 2011. Please use Autodesk.Map.IM.Data.DAL.FidGetter instead.", true)]
	public class FidGetter :
		Autodesk.Map.IM.Data.DAL.FidGetter,
		IFidGetter
	{
		/// <summary>
		/// Every member forwards to this inner instance rather than to the inherited base state.
		/// The class is marked obsolete as an error, so any use of it fails to compile.
		/// </summary>
		private readonly Autodesk.Map.IM.Data.DAL.FidGetter innerFidGetter;

		/// <summary>
		/// Initializes a new instance of <see cref="FidGetter"/> class.
		/// </summary>
		/// <param name="connection">Connection object</param>
		[Autodesk.Map.IM.Exception.DelegationMethodAttribute]
		public FidGetter(Autodesk.Map.IM.Data.TBConnection connection)
		{
			// The inner getter is created from the connection, and its lifetime is tied to this
			// wrapper's Dispose.
			this.innerFidGetter = Autodesk.Map.IM.Data.DAL.FidGetter.Create(connection);
		}

		/// <summary>
		/// The 'amount' parameter of the last call to <see cref="ReserveFids"/>, or the configured AutoReserveAmount.
		/// </summary>
		/// <seealso cref="Autodesk.Map.IM.Data.DAL.FidGetter.AutoReserveAmount"/>
		[Autodesk.Map.IM.Exception.DelegationMethodAttribute]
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

		/// <summary>
		/// Next FID from internal buffer.
		/// </summary>
		/// <value>Next FID value from internal buffer.</value>
		[Autodesk.Map.IM.Exception.DelegationMethodAttribute]
		public override long NextFid
		{
			get
			{
				return innerFidGetter.NextFid;
			}
		}

		/// <summary>
		/// Reserve the specified amount of FIDs.
		/// </summary>
		/// <param name="amount">Number of FIDs to return.</param>
		[Autodesk.Map.IM.Exception.DelegationMethodAttribute]
		public override void ReserveFids(int amount)
		{
			this.innerFidGetter.ReserveFids(amount);
		}

		/// <summary>
		/// FIDs are reserved and held in memory for future use.
		/// </summary>
		/// <value>The value of the wrapped FID getter.</value>
		/// <seealso cref="Autodesk.Map.IM.Data.DAL.FidGetter.FidsInMemory"/>
		[Autodesk.Map.IM.Exception.DelegationMethodAttribute]
		public override bool FidsInMemory
		{
			get
			{
				return this.innerFidGetter.FidsInMemory;
			}
		}

		/// <summary>
		/// The inner getter is disposed only on an explicit Dispose, not during finalization, and
		/// base disposal always runs afterwards.
		/// </summary>
		[Autodesk.Map.IM.Exception.DelegationMethodAttribute]
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.innerFidGetter.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
