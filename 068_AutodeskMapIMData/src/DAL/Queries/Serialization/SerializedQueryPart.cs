/*
 * Carries one piece of serialized query text with an operator string and an integer precedence,
 * all fixed at construction and exposed only through read-only internal properties, so one
 * instance can stand in as a query, a condition or an expression.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.Queries.Serialization
{
	internal sealed class SerializedQueryPart : ITranslatedQuery, ITranslatedCondition, ITranslatedExpression //implement it all, one class!
	{
		private string text;
		private string oper;
		private int precedence;

		internal SerializedQueryPart(string text, string oper, int precedence)
		{
			this.text = text;
			this.oper = oper;
			this.precedence = precedence;
		}

		internal string Text
		{
			get
			{
				return this.text;
			}
		}

		internal string Operator
		{
			get
			{
				return this.oper;
			}
		}

		internal int Precedence
		{
			get
			{
				return this.precedence;
			}
		}

		#region ITranslatedQuery Members

		/// <summary>
		/// The ITranslatedQuery members are implemented explicitly and every one throws
		/// NotSupportedException, so an instance can be passed where a translated query is expected
		/// but can never be executed or asked for a connection.
		/// </summary>
		Connection ITranslatedQuery.Connection
		{
			get { throw new NotSupportedException(); }
		}

		IEnumerable<Record> ITranslatedQuery.Execute()
		{
			throw new NotSupportedException();
		}

		IEnumerable<Record> ITranslatedQuery.Execute(params Parameter.PValue[] values)
		{
			throw new NotSupportedException();
		}
		#endregion
	}
}
