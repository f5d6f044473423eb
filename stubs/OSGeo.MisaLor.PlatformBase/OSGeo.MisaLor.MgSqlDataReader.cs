// Stand-in for the map platform's SQL reader (OSGeo.MisaLor.MgSqlDataReader), which the map
// server's feature service returns. No server is here, so no reader is ever made: it only carries
// the members that the data-access wrapper reads.
using System;

namespace OSGeo.MisaLor
{
    public partial class MgSqlDataReader : MgDisposable
    {
        private MgSqlDataReader()
        {
        }

        /// <summary>
        /// Every member of this stub throws an MgException with this message, ReadNext and Close
        /// included, and the private constructor means no reader is ever made; the platform's
        /// reader instead steps through the rows of a query the feature service ran and returns
        /// their values.
        /// </summary>
        private static Exception NoServer() => new MgException("No map server is connected.");

        public bool ReadNext() => throw NoServer();
        public int GetPropertyCount() => throw NoServer();
        public string GetPropertyName(int index) => throw NoServer();
        public int GetPropertyType(int index) => throw NoServer();
        public bool IsNull(int index) => throw NoServer();
        public bool GetBoolean(int index) => throw NoServer();
        public byte GetByte(int index) => throw NoServer();
        public MgDateTime GetDateTime(int index) => throw NoServer();
        public double GetDouble(int index) => throw NoServer();
        public short GetInt16(int index) => throw NoServer();
        public int GetInt32(int index) => throw NoServer();
        public long GetInt64(int index) => throw NoServer();
        public float GetSingle(int index) => throw NoServer();
        public string GetString(int index) => throw NoServer();
        public MgByteReader GetBLOB(int index) => throw NoServer();
        public MgByteReader GetGeometry(int index) => throw NoServer();
        public void Close() => throw NoServer();
        public bool IsNull(string propertyName) => throw NoServer();
        public bool GetBoolean(string propertyName) => throw NoServer();
        public byte GetByte(string propertyName) => throw NoServer();
        public MgDateTime GetDateTime(string propertyName) => throw NoServer();
        public double GetDouble(string propertyName) => throw NoServer();
        public short GetInt16(string propertyName) => throw NoServer();
        public int GetInt32(string propertyName) => throw NoServer();
        public long GetInt64(string propertyName) => throw NoServer();
        public float GetSingle(string propertyName) => throw NoServer();
        public string GetString(string propertyName) => throw NoServer();
        public MgByteReader GetBLOB(string propertyName) => throw NoServer();
        public MgByteReader GetGeometry(string propertyName) => throw NoServer();
        public int GetPropertyType(string propertyName) => throw NoServer();
        public int GetPropertyIndex(string propertyName) => throw NoServer();
    }
}
