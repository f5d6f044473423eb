/*
 * Replaces a reader while keeping the replaced reader's command, and reports itself as disposed.
 * Its wrapped-reader getter throws ObjectDisposedException, so each inherited CommonDataReader
 * member passes that exception through the factory. The geometry, database value and field
 * information methods throw it directly.
 */
using System;
using System.Data;

using Autodesk.Map.IM.Graphic;

namespace Autodesk.Map.IM.Data.Provider.Common
{
    internal class DisposedDataReader : CommonDataReader
    {
        internal DisposedDataReader(CommonDataReader readerToReplace)
            : base(readerToReplace.Command)
        {
        }

        /// <summary>
        /// Nothing is held here, so disposing does nothing, however often it is called.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
        }

        public override bool IsDisposed
        {
            get { return true; }
        }

        protected override IDataReader IDataReader
        {
            get { throw new ObjectDisposedException("DataReader"); }
        }

        public override DatabaseValues GetDatabaseValues(int i)
        {
            throw new ObjectDisposedException("DataReader");
        }

        public override Geometry GetGeometry(int i)
        {
            throw new ObjectDisposedException("DataReader");
        }

        public override DataReader.FieldInformation[] GetFieldInformation()
        {
            throw new ObjectDisposedException("DataReader");
        }
    }
}
