using System;
using System.Data;

using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Util.Layers;
using Autodesk.Map.IM.Modules.Survey.API.Util.Layers.RowWrapper.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;

using log4net;

namespace Autodesk.Map.IM.Modules.Survey.API.Util
{
    using Exception = System.Exception;
    /// <summary>
    /// A BindingList for IDataRowWrapper
    /// </summary>
    /// <typeparam name="T">A class of IDataRowWrapper</typeparam>
    /// <typeparam name="D">A class of DataRow</typeparam>
    public class RowWrapperListBase<T, D> : StateLayerListBase<T>
        where T : LightDataRowWrapper<D>
        where D : struct
    {
        /// <summary>
        /// Gets a RowWrapperListBase which has no items.
        /// </summary>
        public RowWrapperListBase()
            : base() { }

        /// <summary>
        /// Initializes a new instance of the Collection class with a specified capacity.
        /// </summary>
        /// <param name="capacity"></param>
        public RowWrapperListBase(int capacity)
            : base(capacity) { }

        /// <summary>
        /// saves all items in list
        /// </summary>
        public virtual void SaveInTransaction()
        {
            // get connection
            TBConnection connection = null;
            // The connection is taken from the first live item, or from the first removed item
            // when the list is empty, so a list holding only deletions still gets saved.
            if (this.Count > 0)
            {
                T item = this[0];
                connection = item.Connection;
            }
            else if (this.RemovedItems != null && RemovedItems.Count > 0)
            {
                T item = RemovedItems[0];
                connection = item.Connection;
            }
            else
            {
                // return if there is no item in the list
                return;
            }

            Transaction trans = null;

            try
            {
                // Save runs inside this transaction so items and deletions commit or roll back
                // together.
                trans = connection.BeginTransaction();
                this.Save();
                trans.Commit();
            }
            catch (SurveyDataException)
            {
                // A SurveyDataException commits whatever Save already wrote instead of rolling
                // back; the exception is still rethrown to the caller.
                try
                {
                    if (trans != null)
                    {
                        trans.Commit();
                    }
                }
                catch (Exception ex)
                {
                    // A failed commit is only logged, so the original SurveyDataException, not the
                    // commit error, reaches the caller.
                    ILog log = LogManager.GetLogger(typeof(RowWrapperListBase<T, D>));
                    log.Error(string.Format(Properties.Resources.LogSaveFeatureCollectionFailed, TableCache.GetType(typeof(T).TypeHandle).TableName), ex);
                }
                throw;
            }
            catch (Exception)
            {
                if (trans != null)
                {
                    // Rollback errors are swallowed so the exception from Save or Commit is the
                    // one rethrown.
                    try
                    {
                        trans.Rollback();
                    }
                    catch
                    {
                    }
                }
                throw;
            }
        }
    }
}
