/*
 * Compares data model descriptions, and creates or removes data models in a remote feature
 * service's data store. The add and delete methods first ask OperationHelper for permission on the
 * data source. A denial is recorded as an UpdateError in the caller's list rather than thrown.
 * Otherwise they recurse into the sub-models of a sub-type parent container before handling the
 * parent itself. Each model is addressed by the last segment of its DataModelUri.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Warning = Autodesk.Map.IM.Update.Xml.Properties.Resources;
using Autodesk.Map.IM.Data.DataModel;
using Autodesk.Map.IM.Data.DataStore;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Services.Interfaces;
using Autodesk.Map.IM.Update.Xml.Model;
using Autodesk.Map.IM.Update.Xml.Node;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    /// <summary>
    /// File node related helper class
    /// </summary>
    public class CommonNodeHelper
    {
        /// <summary>
        /// Check whether two date type info have same datamodel property
        /// other than object id
        /// </summary>
        /// <param name="objTypeInfo">Primary info</param>
        /// <param name="remoteObjTypeInfo">Info to be compared</param>
        /// <returns>True if identical</returns>
        public static bool IsIdenticalDataModel(IDataModelInfo objTypeInfo, IDataModelInfo remoteObjTypeInfo)
        {
            // Returns false on either null or on unequal infos. Then every local property must
            // equal some remote property, so extra remote properties still count as identical.
            if (null == objTypeInfo || null == remoteObjTypeInfo
                || !objTypeInfo.Equals(remoteObjTypeInfo))
                return false;

            //Check each property
            return objTypeInfo.PropertyList.All(propInfo => remoteObjTypeInfo.PropertyList.Any(remotePropInfo => propInfo.Equals(remotePropInfo)));
        }

        /// <summary>
        /// Add a data model to remote server
        /// </summary>
        /// <param name="service">Feature service</param>
        /// <param name="fileScheme">File scheme</param>
        /// <param name="dataSourceName">Data source name</param>
        /// <param name="dataModelInfo">Data model info</param>
        /// <param name="errors">list of errors to be populated</param>
        public static void AddDataModelToRemote(IFeatureService service,
            string fileScheme,
            string dataSourceName,
            IDataModelInfo dataModelInfo,
            List<UpdateError> errors)
        {
            // A denied write adds exactly one error and returns before anything is defined.
            if (!OperationHelper.CanWriteModel(dataSourceName))
            {
                string error = string.Format(Warning.AM_IM_NO_DEFINE_MODEL_PERMISSION, dataSourceName);
                errors.Add(new UpdateError(error, UpdateErrorCode.DefineModelPermissionError));
                return;
            }
            // Sub-models are defined before their parent, and each recursive call repeats the
            // permission check.
            if (IsSubTypeModel(dataModelInfo))
            {
                foreach (var submodelInfo in dataModelInfo.SubModelInfo)
                {
                    AddDataModelToRemote(service, fileScheme, dataSourceName, submodelInfo, errors);
                }
            }
            // The model name is the final URI segment, for example a URI ending in "/models/Pipe"
            // gives "Pipe". A relative or malformed URI string makes the Uri constructor throw.
            var uri = new Uri(dataModelInfo.DataModelUri);
            service.DataStoreManager.DefineObjectDataModel(fileScheme,
                dataSourceName, uri.Segments.Last(), dataModelInfo);
        }

        /// <summary>
        /// True only for an object container flagged as a sub-type parent; only these have their
        /// SubModelInfo walked.
        /// </summary>
        internal static bool IsSubTypeModel(IDataModelInfo dataModelInfo)
        {
            return DataModelType.ObjectContainer == dataModelInfo.DataModelType &&
                   dataModelInfo.IsSubTypeParent;
        }

        public static void DeleteDataModelToRemote(IFeatureService service,
            string fileScheme,
            string dataSourceName,
            IDataModelInfo dataModelInfo, List<UpdateError> errors)
        {
            // Mirrors the add path: a denied delete records one error and removes nothing.
            if (!OperationHelper.CanDeleteModel(dataSourceName))
            {
                string error = string.Format(Warning.AM_IM_NO_DELETE_MODEL_PERMISSION, dataSourceName);
                errors.Add(new UpdateError(error, UpdateErrorCode.DeleteModelPermissionError));
                return;
            }
            // Sub-models are deleted before their parent.
            if (IsSubTypeModel(dataModelInfo))
            {
                foreach (var submodelInfo in dataModelInfo.SubModelInfo)
                {
                    DeleteDataModelToRemote(service, fileScheme, dataSourceName, submodelInfo, errors);
                }
            }
            var uri = new Uri(dataModelInfo.DataModelUri);
            service.DataStoreManager.DeleteObjectDataModel(fileScheme,
                dataSourceName, uri.Segments.Last());
        }
    }
}
