/*
 * Creates, updates and drops a topic in the database, and refreshes its label texts.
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

namespace Autodesk.Map.IM.Data.DAL.Structure
{
    /// <summary>
    /// What the data model asks of the provider's Topic.
    /// </summary>
    public interface ITopic
    {
        /// <summary>
        /// Create returns a long and Update a bool; Drop returns nothing.
        /// </summary>
        long Create();
        bool Update();
        void UpdateLabelTexts();
        void Drop();
    }
}
