/*
 * Stands in for a disposed command, keeping the replaced command's connection and reporting
 * IsDisposed as true. It throws ObjectDisposedException from the wrapped command, parameters,
 * parameter creation, readers, transaction and fetch size.
 */
using System;
using System.Data;

using Autodesk.Map.IM.Data.Properties;

namespace Autodesk.Map.IM.Data.Provider.Common
{
	internal class DisposedCommand : CommonCommand
	{
		internal DisposedCommand (CommonCommand commandToReplace)
			: base (commandToReplace.Connection)
		{ // cannot be used
		}

		protected override void Dispose (bool disposing)
		{
			// nothing to do
		}

		public override bool IsDisposed	{ get { return true; }}

		/// <summary>
		/// Inherited members that reach the wrapped command or Parameters fail as well, though the
		/// base class may replace that exception with the factory's mapped one.
		/// </summary>
		protected override IDbCommand IDbCommand { get { throw new ObjectDisposedException ("Command"); }}

		public override int FetchSize
		{
			get { throw new ObjectDisposedException ("Command"); }
			set { throw new ObjectDisposedException ("Command"); }
		}

		public override CommonDataParameter CreateParameter ()
		{
			throw new ObjectDisposedException ("Command");
		}

		public override CommonDataReader ExecuteReader (CommandBehavior behavior)
		{
			throw new ObjectDisposedException ("Command");
		}

		public override CommonDataReader ExecuteReader ()
		{
			throw new ObjectDisposedException ("Command");
		}

		public override CommonDataParameterCollection Parameters { get { throw new ObjectDisposedException ("Command"); }}

		public override CommonTransaction Transaction
		{
			get { throw new ObjectDisposedException ("Command"); }
			set { throw new ObjectDisposedException ("Command"); }
		}
	}
}
