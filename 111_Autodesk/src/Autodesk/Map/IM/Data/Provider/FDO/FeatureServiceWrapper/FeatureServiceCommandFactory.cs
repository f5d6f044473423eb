using System.Data;
using Autodesk.Gis.Map.Platform;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper.Delete;
using Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper.Insert;
using Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper.Update;

namespace Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper
{
    /// <summary>
    /// This class contains several static methods for producing instances of command classes
    /// </summary>
    public static class FeatureServiceCommandFactory
    {
        /// <summary>
        /// This method creates an instance of the class that implements IUpdate interface
        /// </summary>
        /// <param name="commonConnection">The required connection for an IUpdate and therefore is the parameter of the method. The type of its two generic type parameters will be instantiated to this type</param>
        /// <param name="adoNetConnection">The required ADO.NET connection for an IUpdate and therefore is the parameter of the method. The type of its only one generic type parameter will be instantiated to this type.
        /// In fact it is enough to pass the connection object here and IUpdate knows about its two ore more required connection objects as generic type paramater.
        /// This paramater that is redundant for us, is only here because of symmetry and also if in future we design an IUpdate that depends on only one (or more that we know now) type of connection (i.e the base interface
        /// becomes IUpdate<ADONETBasedClass> but for now the base interface is IUpdate<ADONETBasedClass,CommonConnectionBasedClass>), the method's signature will be preserved and not changed.</param>
        /// <returns></returns>
        public static IFeatureServiceUpdater CreateUpdate(CommonConnection commonConnection, IDbConnection adoNetConnection)
        {
            // Read from the current feature service at call time. With UseFdoConnection the
            // standalone updater over an FDO-based connection is used. adoNetConnection must then
            // implement IFdoBasedDbConnection, otherwise IFeatureServiceBasedDbConnection. A
            // mismatch throws InvalidCastException.
            if (!FeatureServiceManagerFactory.Instance.CurrentFeatureService.UseFdoConnection)
            {
                return new FeatureServiceUpdater(commonConnection, (IFeatureServiceBasedDbConnection)adoNetConnection);
            }
            return new StandaloneFeatureServiceUpdater(commonConnection, (IFdoBasedDbConnection)adoNetConnection);
        }

        /// <summary>
        /// This method creates an instance of the class that implements IInsert interface
        /// </summary>
        /// <param name="commonConnection">The required connection for an IUpdate and therefore is the parameter of the method. The type of its two generic type parameters will be instantiated to this type</param>
        /// <param name="adoNetConnection">The required ADO.NET connection for an IUpdate and therefore is the parameter of the method. The type of its only one generic type parameter will be instantiated to this type.
        /// In fact it is enough to pass the connection object here and IUpdate knows about its two ore more required connection objects as generic type paramater.
        /// This paramater that is redundant for us, is only here because of symmetry and also if in future we design an IUpdate that depends on only one (or more that we know now) type of connection (i.e the base interface
        /// becomes IUpdate<ADONETBasedClass> but for now the base interface is IUpdate<ADONETBasedClass,CommonConnectionBasedClass>), the method's signature will be preserved and not changed.</param>
        /// <returns></returns>
        public static IFeatureServiceInserter CreateInsert(CommonConnection commonConnection, IDbConnection adoNetConnection)
        {
            // Same selection as CreateUpdate. adoNetConnection must implement
            // IFdoBasedDbConnection when UseFdoConnection is set, otherwise
            // IFeatureServiceBasedDbConnection.
            if (!FeatureServiceManagerFactory.Instance.CurrentFeatureService.UseFdoConnection)
            {
                return new FeatureServiceInserter(commonConnection, (IFeatureServiceBasedDbConnection)adoNetConnection);
            }
            return new StandaloneFeatureServiceInserter(commonConnection, (IFdoBasedDbConnection)adoNetConnection);
        }

        /// <summary>
        /// This method creates an instance of the class that implements IDelete interface
        /// </summary>
        /// <param name="commonConnection">The required connection for an IUpdate and therefore is the parameter of the method. The type of its two generic type parameters will be instantiated to this type</param>
        /// <param name="adoNetConnection">The required ADO.NET connection for an IUpdate and therefore is the parameter of the method. The type of its only one generic type parameter will be instantiated to this type.
        /// In fact it is enough to pass the connection object here and IUpdate knows about its two ore more required connection objects as generic type paramater.
        /// This paramater that is redundant for us, is only here because of symmetry and also if in future we design an IUpdate that depends on only one (or more that we know now) type of connection (i.e the base interface
        /// becomes IUpdate<ADONETBasedClass> but for now the base interface is IUpdate<ADONETBasedClass,CommonConnectionBasedClass>), the method's signature will be preserved and not changed.</param>
        /// <returns></returns>
        public static IFeatureServiceDeleter CreateDelete(CommonConnection commonConnection, IDbConnection adoNetConnection)
        {
            // Same selection as CreateUpdate. A connection of the wrong kind fails the cast with
            // InvalidCastException.
            if (!FeatureServiceManagerFactory.Instance.CurrentFeatureService.UseFdoConnection)
            {
                return new FeatureServiceDeleter(commonConnection, (IFeatureServiceBasedDbConnection)adoNetConnection);
            }
            return new StandaloneFeatureServiceDeleter(commonConnection, (IFdoBasedDbConnection)adoNetConnection);
        }

        /// <summary>
        /// This method creates an instance of the class that implements IFeatureServiceContext interface
        /// </summary>
        /// <returns></returns>
        public static IFeatureServiceContext CreateContext()
        {
            // A new context each call, with FireEvents and RecordUndo both false.
            return new FeatureServiceContext();
        }
    }
}
