/*
 * Lists what the data model needs from a server time stamp: its value and its function's kind and
 * name, the connection it belongs to, and conversion to DateTime or text under a given format
 * provider.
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

namespace Autodesk.Map.IM.Data.DAL.Schema
{
    /// <summary>
    /// What the data model asks of the provider's ServerTimeStamp.
    /// </summary>
    public interface IServerTimeStamp
    {
        /// <summary>
        /// A property, whereas EvaluateFunctionOnServer is a method call that runs the function
        /// through the connection.
        /// </summary>
        DateTime EstimatedValue { get; }
        DateTime EvaluateFunctionOnServer();
        TimeStampType FunctionType { get; }
        string FunctionName { get; }
        Connection Connection { get; }
        DateTime ToDateTime(IFormatProvider provider);
        string ToString(IFormatProvider provider);
    }
}
