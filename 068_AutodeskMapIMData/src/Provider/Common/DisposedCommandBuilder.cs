/*
 * Stands in for a disposed command builder: it keeps the replaced builder's data adapter readable,
 * reports IsDisposed as true, and throws ObjectDisposedException whenever a command is requested.
 */
using System;

namespace Autodesk.Map.IM.Data.Provider.Common
{
	internal class DisposedCommandBuilder : CommonCommandBuilder
	{
		internal DisposedCommandBuilder (CommonCommandBuilder builderToReplace)
			: base (builderToReplace.DataAdapter)
		{ // cannot be used
		}

		protected override void Dispose (bool disposing)
		{
			// nothing to do
		}

		public override bool IsDisposed	{ get { return true; }}

		public override CommonCommand GetInsertCommand ()
		{
			throw new ObjectDisposedException ("CommandBuilder");
		}

		public override CommonCommand GetUpdateCommand ()
		{
			throw new ObjectDisposedException ("CommandBuilder");
		}

		public override CommonCommand GetDeleteCommand ()
		{
			throw new ObjectDisposedException ("CommandBuilder");
		}
	}
}
