/*
 * Moves the link between structure decorations and internal cells out of USER_FLAG. It finds
 * decorations with no FID_FEATURE that are closed five-point outlines, whose USER_FLAG holds the
 * FID of an existing internal cell and whose start point sits on that cell's insertion point. For
 * each one, it assigns the cell FID to StructureFID and clears USER_FLAG. The update runs only
 * outside enterprise mode. The features are read through lazy queries and written back in one
 * UpdateFeatures call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using static Autodesk.Map.IM.Modules.Electric.Common.API.StructuralNode;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.Electric.Common.DataModel
{
    /// <summary>
    /// This class handles the database structure version update for version 40.001.0001 to 50.001.0001 
    /// </summary>
    public abstract class Common_V40001_50001 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Description of what is to be done in this update, taken from resources file to enable multi language
        /// </summary>
        public override string Commentary
        {
            get
            {
                return Resources.Version4000150001Description;
            }
        }

        /// <summary>
        /// This method determines if the update has to be executed; it is only executed outside enterprise mode
        /// </summary>
        public override bool UpdateCondition => !((Connection)TBConnection).Identifier.EnterpriseMode;

        /// <summary>
        /// During this update the structure elements are updated
        /// </summary>
        public override void UpdateStructure()
        {
            FeatureClass decoFC = TBConnection.FeatureClasses.Get("EL_STRUCTURE_DECO");

            // Fetches at most one row to test whether any decoration has USER_FLAG set. If none
            // does, the method returns before loading settings or cells.
            bool usedUserFlag = new Query()
                .Select(Expression.Constant(1, DbDataType.Int32))
                .From(decoFC)
                .Where(new QField("USER_FLAG").IsNotNull)
                .LimitTo(1)
                .Execute(TBConnection).Any();

            if (!usedUserFlag)
            {
                return;
            }
            
            StructureInternalSettings internalSettings =
                StructureInternalSettings.GetInstance(TBConnection, Dependency.AllUsers);

            Point basePoint = new Point(internalSettings.BaseInternalsHor, internalSettings.BaseInternalsVer);
            
            // Keys the cells by FID so USER_FLAG values can be looked up directly. ToDictionary
            // throws if two cells share a FID.
            Dictionary<long, InternalCell> cells =
                InternalCell.GetAllInternalCells(TBConnection, basePoint, internalSettings.CellWidth)
                .ToDictionary(c => c.FID);

            Condition condition = new QField("FID_FEATURE").IsNull;
            
            // USER_FLAG is compared as text, so the cell FIDs are turned into strings. Split
            // divides the IN list into several conditions, and each one is combined with the
            // FID_FEATURE null test.
            IEnumerable<Condition> conditions =
                Condition.In(new QField("USER_FLAG"), cells.Keys.Select(fid => fid.ToString()))
                .Split(TBConnection);

            IEnumerable<Feature> decorations = Enumerable.Empty<Feature>();
            
            foreach (Condition c in conditions)
            {
                // Concat only chains the queries. They run when UpdateFeatures enumerates
                // toUpdate.
                decorations = decorations
                    .Concat(decoFC.GetFeatures(condition & c));
            }

            IEnumerable<Feature> toUpdate = decorations
                .Select(StructureDecoration.Get)
                .Where(sd =>
                {
                    if (sd.Geometry is LineString ls)
                    {
                        // Keeps only closed outlines: exactly five points, with the start equal to
                        // the end within the feature's tolerance. Any geometry that is not a
                        // LineString is dropped.
                        return ls.Count == 5 && ls.StartPoint.Tolerance2DEquals(ls.EndPoint, sd.Tolerance);
                    }

                    return false;
                })
                .Where(sd =>
                {
                    // A non-numeric flag such as "A12" aborts the whole update instead of skipping
                    // the feature.
                    if (!long.TryParse(sd.UserFlag, out long cellFid))
                    {
                        throw new StructureUpdateException(
                            string.Format(Resources.Version4000150001_UpdateStructure_Failed_to_convert_the_attribute_UserFlag_of_StructureDeco___0___to_long,
                                sd.FID));
                    }

                    // A parsed FID with no matching cell is skipped, not treated as an error.
                    if (!cells.TryGetValue(cellFid, out InternalCell cell))
                    {
                        return false;
                    }

                    Point insertionPoint = new Point(cell.Hor, cell.Ver);

                    // The outline must start at the cell's Hor/Ver insertion point, within
                    // tolerance.
                    return ((LineString)sd.Geometry).StartPoint.Tolerance2DEquals(insertionPoint, sd.Tolerance);
                })
                .Select(sd =>
                {
                    // The flag is parsed again because the filter above does not pass the value
                    // on. A feature that reaches this point has already parsed once.
                    if (!long.TryParse(sd.UserFlag, out long cellFid))
                    {
                        throw new StructureUpdateException(
                            string.Format(Resources.Version4000150001_UpdateStructure_Failed_to_convert_the_attribute_UserFlag_of_StructureDeco___0___to_long,
                                sd.FID));
                    }
                    
                    sd.StructureFID = cellFid;
                    sd.UserFlag = null;

                    return sd.Feature;
                });
            // All queries, filters and any StructureUpdateException happen during this call,
            // because toUpdate is enumerated here.
            decoFC.UpdateFeatures(toUpdate, false);
        }
    }
}
