/*
 * Keeps an in-memory list of schema plan business objects that mirrors the connection's stored
 * schema plans, and writes added or removed plans through to the connection. Initialize wraps each
 * stored plan together with its location definition. Save stores the location definition first,
 * then the plan, inside one transaction. Delete removes only the plan record. Lookups by name
 * ignore case.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Schematics;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception.DbException;
using log4net;

namespace Autodesk.Map.IM.Schematics.Core.BusinessObjects
{
	public class SchemaPlanList<T> : BaseBOList<BaseBO> where T : SchemaPlan
	{
		private static readonly ILog logger = LogManager.GetLogger(typeof(SchemaPlanList<T>));

		public SchemaPlanList(TBConnection connection) : base(connection)
		{
		}

		protected internal override void Initialize()
		{
			foreach (var plan in Connection.SchemaPlans)
			{
				Add(new SchemaPlan(this, Connection.LocationDefs[plan.LocationDefID], plan));
			}
		}

		public SchemaPlan CreateSchemaPlan()
		{
			return (SchemaPlan) CreateBO();
		}

		public override BaseBO CreateBO()
		{
			SchemaPlan plan = new SchemaPlan(this);
			plan.New = true;
			return plan;
		}

		protected internal override bool Save(BaseBO bo)
		{
			// Items that are not of type T are refused with false, and nothing is written.
			if (!(bo is T plan))
			{
				return false;
			}
			Transaction t = Connection.BeginTransaction();
			try
			{
				Connection.LocationDefs.Add(plan.DLLocationDef);
				// The plan's LocationDefID is copied from the definition only after the definition
				// has been added to the connection.
				plan.DLSchemaPlan.LocationDefID = plan.DLLocationDef.ID;
				Connection.SchemaPlans.Add(plan.DLSchemaPlan);
				t.Commit();
				plan.New = false;
				if (!Contains(plan))
				{
					lock(this)
					{
						Initializing = true;
						Add(plan);
						Initializing = false;
					}
				}
				return true;
			}
			catch (DatabaseException ex)
			{
				// On a database error the transaction is rolled back, the error is logged as a
				// warning and false is returned, so plan.New stays true.
				t.Rollback();
				logger.Warn(ex.Message, ex);
				return false;
			}
		}

		protected internal override bool Delete(BaseBO bo)
		{
			if (!(bo is T plan))
			{
				return false;
			}
			try
			{
				// Unlike Save, the removal runs without a transaction, and the location definition
				// is left in place.
				Connection.SchemaPlans.Remove(plan.DLSchemaPlan);
				if (Contains(plan))
				{
					lock(this)
					{
						Initializing = true;
						Remove(plan);
						Initializing = false;
					}
				}
				return true;
			}
			catch (DatabaseException ex)
			{
				logger.Warn(ex.Message, ex);
				return false;
			}
		}

		public bool Contains(string schemaPlanName)
		{
			if (string.IsNullOrEmpty(schemaPlanName))
			{
				return false;
			}
			// Both sides are upper-cased, so "Plan A" matches "plan a"; plans with a null name
			// never match.
			string s = schemaPlanName.ToUpper();
			foreach (SchemaPlan plan in this)
			{
				if (plan.Name != null && plan.Name.ToUpper().Equals(s))
				{
					return true;
				}
			}
			return false;
		}

		public T this[string schemaPlanName]
		{
			get
			{
				// A null or empty name throws ArgumentNullException, where Contains returns false;
				// the first plan that matches is returned, and KeyNotFoundException is thrown if
				// none does.
				if (string.IsNullOrEmpty(schemaPlanName))
				{
					throw new ArgumentNullException();
				}
				string s = schemaPlanName.ToUpper();
				foreach (SchemaPlan plan in this)
				{
					if (plan.Name != null && plan.Name.ToUpper().Equals(s))
					{
						return (T) plan;
					}
				}
				throw new KeyNotFoundException();
			}
		}
	}
}
