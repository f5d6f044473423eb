/*
 * Opens or creates a database file and reports success as a bool. Work can be bracketed in a
 * transaction, and TransActionIsOpened tells whether one is open.
 */
using System;

namespace Autodesk.Takeoff.Common.Interfaces
{
    public interface IDbConnection
    {
        void Close();
        bool OpenExistingDatabase(string dbFilePath);
        bool CreateDatabase(string dbFilePath);
        bool BeginTransaction();
        bool EndTransaction();
        bool TransActionIsOpened { get; }
        /// <summary>
        /// Gets the Microsoft.Data.SQLite.SQLiteConnection.Handle
        /// </summary>
        IntPtr NativeConnection { get; }
    }
}
