// Stand-in for the map platform's feature service, resource service and transaction (see
// OSGeo.MisaLor.MgFeatureService.cs): no map server is here, so every call that would reach it is
// refused with an MgException.
using System;

namespace OSGeo.MisaLor
{
    public partial class MgFeatureService
    {
        private static Exception NoServer() => new MgException("No map server is connected.");

        public MgSqlDataReader ExecuteSqlQuery(MgResourceIdentifier resource, string sqlStatement, MgParameterCollection parameters, MgTransaction transaction) => throw NoServer();

        public int ExecuteSqlNonQuery(MgResourceIdentifier resource, string sqlStatement, MgParameterCollection parameters, MgTransaction transaction) => throw NoServer();

        public MgTransaction BeginTransaction(MgResourceIdentifier resource) => throw NoServer();

        public void CreateFeatureSource(MgResourceIdentifier resource, MgFeatureSourceParams sourceParams) => throw NoServer();
    }

    public partial class MgResourceService
    {
        public bool ResourceExists(MgResourceIdentifier resource) => throw new MgException("No map server is connected.");

        public void DeleteResource(MgResourceIdentifier resource) => throw new MgException("No map server is connected.");
    }

    public partial class MgTransaction
    {
        public void Commit() => throw new MgException("No map server is connected.");

        public void Rollback() => throw new MgException("No map server is connected.");

        public string AddSavePoint(string suggestedName) => throw new MgException("No map server is connected.");

        public void ReleaseSavePoint(string savePointName) => throw new MgException("No map server is connected.");

        public void Rollback(string savePointName) => throw new MgException("No map server is connected.");
    }

    public partial class MgFdoException : MgException
    {
        private readonly long nativeErrorCode;

        public MgFdoException(string message, long nativeErrorCode) : base(message)
        {
            this.nativeErrorCode = nativeErrorCode;
        }

        public long GetNativeErrorCode() => nativeErrorCode;
    }

    public partial class MgFeatureSchema : MgDisposable
    {
        public MgFeatureSchema(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; set; }

        public string Description { get; set; }
    }

    public abstract partial class MgFeatureSourceParams : MgDisposable
    {
    }

    public partial class MgFileFeatureSourceParams : MgFeatureSourceParams
    {
        public MgFileFeatureSourceParams(string providerName)
        {
            ProviderName = providerName;
        }

        public string ProviderName { get; set; }

        public string FileName { get; set; }

        public MgFeatureSchema FeatureSchema { get; set; }
    }
}
