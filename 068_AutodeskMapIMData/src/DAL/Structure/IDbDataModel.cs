/*
 * Tests whether the stored data model fits this code and whether updates are pending; each test
 * has a form that also hands out details.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.DAL.Jobs;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data.Util;

namespace Autodesk.Map.IM.Data.DAL.Structure
{
    /// <summary>
    /// What the data model asks of the provider's DbDataModel.
    /// </summary>
    public interface IDbDataModel
    {
        bool CheckDataModelCompatibility();
        /// <summary>
        /// Like the overload above, but also returns an error message through errorMessage.
        /// </summary>
        bool CheckDataModelCompatibility(out string errorMessage);
        bool HasPendingUpdates();
        /// <summary>
        /// Each pending update comes as a name paired with an action that takes a Connection and an
        /// IStatusDisplay, so the caller decides when to run it.
        /// </summary>
        bool HasPendingUpdates(out List<KeyValuePair<string, Action<Connection, IStatusDisplay>>> updates);
    }
}
