using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.DAL.SqLite.Structure;

/// <summary>
/// Implements the Parts of the Domain class that are specific to a SQLite TB database
/// </summary>
public class SqLiteDomain : DAL.Structure.Common.CommonDomain
{
	#region Constructor, Destructor

	/// <summary>
	/// Initializes a new instance of the SqLiteDomain class
	/// </summary>
	/// <param name="connection">The TBConnection of the TB database on which the class works</param>
	/// <param name="domain">The General Domain class</param>
	[DelegationMethod]
	public SqLiteDomain(TBConnection connection, Data.Domain domain)
		: base(connection, domain)
	{
	}

	#endregion

	#region Public methods

	/// <summary>
	/// Creates a Domain from Values
	/// </summary>
	[DelegationMethod]
	public override long Create()
	{
		// The base create runs inside a transaction, so its steps are committed together; an
		// exception disposes the transaction without committing.
		using ( var transaction = TBConnection.BeginTransaction() )
		{
			long result = base.Create();
			transaction.Commit();

			return result;
		}
	}

	/// <summary>
	/// Drops this domain from the database
	/// </summary>
	[DelegationMethod]
	public override void Drop()
	{
		// The base drop runs inside a transaction, so a failure partway leaves nothing committed.
		using ( var transaction = TBConnection.BeginTransaction() )
		{
			base.Drop();
			transaction.Commit();
		}
	}

	#endregion
}
