/*
 * Hands the base collection the parameter list of the command's underlying FDO ADO command. The
 * base class then reads and changes that command's own parameters instead of a separate copy.
 */
using System.Data;
using Autodesk.Map.IM.Data.Provider.Common;

namespace Autodesk.Map.IM.Data.Provider.FDO
{
    class FdoDataParameterCollection : CommonDataParameterCollection
    {
        private readonly IDataParameterCollection collection;

        internal FdoDataParameterCollection(FdoCommand command)
            : base(command)
        {
            collection = command.FdoAdoCommand.Parameters;
        }

        protected override IDataParameterCollection IDbDataParameterCollection
        {
            get { return collection; }
        }
    }
}
