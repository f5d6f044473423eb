using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// Extension helpers that walk the EL_DUCT_DUCT and EL_SEGMENT_DUCT link tables to find nesting
    /// ducts, segments and cross-section entries by FID.
    /// </summary>
    public static class DuctCollectionExtensionMethods
    {
        /// <summary>
        /// Получить колекцию внешних кабельных канализаций для данной коллекции кабельных канализаций
        /// </summary>
        /// <param name="ducts"></param>
        /// <param name="onlyImmediatDucts">получить только непосредственно внешние кабельные канализации</param>
        /// <returns></returns>
        public static IEnumerable<long> GetOuterDuctsFID(this IEnumerable<IDuct> ducts, bool onlyImmediatDucts)
        {
            //Запомним первую кабельную канализацию, чтобы получить соединение
            IDuct duct = ducts.FirstOrDefault();
            //Если колекция пуста вернем пустую коллекцию
            if (duct == null) return new long[0];
            // The connection of the first duct is used for all of them, so every duct in the
            // collection is assumed to share it.
            return GetOuterDuctsFID(duct.Connection, ducts.Select(d => d.FID), onlyImmediatDucts);
        }

        /// <summary>
        /// Получить колекцию внешних кабельных канализаций для данной коллекции кабельных канализаций
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="ductsFID"></param>
        /// <param name="onlyImmediatDucts">получить только непосредственно внешние кабельные канализации</param>
        /// <returns></returns>
        public static IEnumerable<long> GetOuterDuctsFID([NotNull] TBConnection connection, [NotNull] IEnumerable<long> ductsFID, bool onlyImmediatDucts)
        {
            // The argument checks run eagerly; only the record lookups below are deferred.
            if (connection == null)
            {
                throw new System.ArgumentNullException("connection");
            }
            if (ductsFID == null)
            {
                throw new System.ArgumentNullException("ductsFID");
            }
            // An empty input returns an empty array without opening the link table.
            if (ductsFID.Any() == false)
            {
                return new long[0];
            }
            // Each EL_DUCT_DUCT row links a duct (FID_DUCT) to the duct that encloses it
            // (FID_OUTER_DUCT).
            DBTable connectionTable = new DBTable(connection, "EL_DUCT_DUCT");
            //Получим все кабельные канализации
            IEnumerable<long> outerDuctsFID = connectionTable.GetRecords("FID_DUCT", ductsFID, "FID_OUTER_DUCT").Select(record => record.GetInt64(0,0));
            //Если нам нужно получить только непосредственно внешние кабельные канализации, то просто вернем их коллекцию
            if (onlyImmediatDucts == false)
            {
                // The walk goes one nesting level per pass: ducts found on the last pass become
                // the keys of the next lookup, and it stops when a level yields no outer duct. A
                // cycle in the link rows would keep it from ending.
                IEnumerable<long> lastRowDucts = outerDuctsFID;

                //Будем проходить по циклу до тех пор, пока коллекция не будет пустой
                while (lastRowDucts.Any())
                {
                    // Sequences here are lazy, so each Any() and the final enumeration re-run the
                    // lookup chain built so far; a deep nesting costs repeated queries.
                    lastRowDucts =
                        connectionTable.GetRecords("FID_DUCT", lastRowDucts, "FID_OUTER_DUCT").Select(record => record.GetInt64(0,0));
                    // Each level is appended, so the result may hold a duct several times until
                    // Distinct removes repeats.
                    outerDuctsFID = outerDuctsFID.Concat(lastRowDucts);
                }
            }
            // Distinct keeps the first occurrence, so nearer levels come before farther ones.
            return outerDuctsFID.Distinct();
        }

        /// <summary>
        /// Получить внутренние кабельные канализации для данной коллекции кабельных канализаций
        /// </summary>
        /// <param name="ducts"></param>
        /// <param name="onlyImmediatDucts">Получить непосредственно внутренние кабельные канализации</param>
        /// <returns></returns>
        public static IEnumerable<long> GetInnerDuctsFID(this IEnumerable<IDuct> ducts, bool onlyImmediatDucts)
        {
            //Запомним коллекцию если она не пустая для того, чтобы получить соединение
            IDuct duct = ducts.FirstOrDefault();
            //Если колекция пуста вернем пустую коллекцию
            if (duct == null) return new long[0];
            // Mirror of the outer lookup: the first duct's connection serves the whole collection.
            return GetInnerDuctsFID(duct.Connection, ducts.Select(d => d.FID), onlyImmediatDucts);
        }

        /// <summary>
        /// Получить внутренние кабельные канализации для данной коллекции кабельных канализаций
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="ductsFID">Коллекция кабельных канализаций</param>
        /// <param name="onlyImmediatDucts">Получить непосредственно внутренние кабельные канализации</param>
        /// <returns></returns>
        public static IEnumerable<long> GetInnerDuctsFID([NotNull] TBConnection connection, [NotNull] IEnumerable<long> ductsFID, bool onlyImmediatDucts)
        {
            if (connection == null)
            {
                throw new System.ArgumentNullException("connection");
            }
            if (ductsFID == null)
            {
                throw new System.ArgumentNullException("ductsFID");
            }
            if (ductsFID.Any() == false)
            {
                return new long[0];
            }
            // Same link table as for outer ducts, read the other way: keyed by FID_OUTER_DUCT and
            // returning FID_DUCT, so each pass goes one level deeper inward.
            DBTable connectionTable = new DBTable(connection, "EL_DUCT_DUCT");
            //Получим все кабельные канализации
            IEnumerable<long> outerDuctsFID = connectionTable.GetRecords("FID_OUTER_DUCT", ductsFID, "FID_DUCT").Select(record => record.GetInt64(0,0));
            //Если нам нужно получить только непосредственно внутренние кабельные канализации, то просто вернем их коллекцию
            if (onlyImmediatDucts == false)
            {
                IEnumerable<long> lastRowDucts = outerDuctsFID;

                //Будем проходить по циклу до тех пор, пока коллекция не будет пустой
                while (lastRowDucts.Any())
                {
                    // Stops when no duct on the last level encloses another; a cycle in the links
                    // would loop without end.
                    lastRowDucts =
                        connectionTable.GetRecords("FID_OUTER_DUCT", lastRowDucts, "FID_DUCT").Select(record => record.GetInt64(0,0));
                    outerDuctsFID = outerDuctsFID.Concat(lastRowDucts);
                }
            }
            // Repeats from several levels are removed here, nearer levels first.
            return outerDuctsFID.Distinct();
        }

        /// <summary>
        /// Получить сегменты для данной коллекции кабельных канализаций
        /// </summary>
        /// <param name="ducts"></param>
        /// <param name="onlyImmediateSegments"></param>
        /// <returns></returns>
        public static IEnumerable<long> GetSegmentsFID(this IEnumerable<IDuct> ducts, bool onlyImmediateSegments)
        {
            //Запомним коллекцию если она не пустая для того, чтобы получить соединение
            IDuct duct = ducts.FirstOrDefault();
            //Если колекция пуста вернем пустую коллекцию
            if (duct == null) return new long[0];
            //в противном случае вернем коллекцию сегментов соответсвующей данной коллекции кабельных канализаций
            return GetSegmentsFID(duct.Connection, ducts.Select(d => d.FID), onlyImmediateSegments);
        }

        /// <summary>
        /// Получить сегменты для данной коллекции кабельных канализаций
        /// </summary>
        /// <returns>The segments associated with the collection of cable ducts given.</returns>
        /// <param name="connection"></param>
        /// <param name="ductsFID"></param>
        /// <param name="onlyImmediateSegments">Следует ли получать только непосредственные сегменты</param>
        public static IEnumerable<long> GetSegmentsFID(TBConnection connection, IEnumerable<long> ductsFID, bool onlyImmediateSegments)
        {
            // Unlike the other overloads, no null or empty check is made here; those cases are
            // left to the table calls.
            DBTable connectionTable = new DBTable(connection, "EL_SEGMENT_DUCT");
            IEnumerable<long> segmentsFID = connectionTable.GetRecords("FID_DUCT", ductsFID, "FID_SEGMENT").Select(record => record.GetInt64(0, 0));

            if (onlyImmediateSegments == false)
            {
                // Segments counted as passing through a duct include those routed through any duct
                // enclosing it at any depth, so outer ducts are collected all the way up.
                IEnumerable<long> outerDucts = GetOuterDuctsFID(connection, ductsFID, false);
                IEnumerable<long> outerDuctSegments = connectionTable.GetRecords("FID_DUCT", outerDucts, "FID_SEGMENT").Select(record => record.GetInt64(0, 0));
                // A segment linked to both a duct and its outer duct appears twice until Distinct.
                segmentsFID = segmentsFID.Concat(outerDuctSegments);
            }
            return segmentsFID.Distinct();
        }

        /// <summary>
        /// Получить кабельные канализации из таблицы EL.CS_DUCT для данной коллекции кабельных канализаций
        /// </summary>
        /// <returns>The cross section ducts FI.</returns>
        /// <param name="ducts">Ducts.</param>
        public static IEnumerable<long> GetCrossSectionDuctsFID(this IEnumerable<IDuct> ducts)
        {
            // An empty collection gives an empty array; otherwise the first duct's connection
            // serves all.
            IDuct duct = ducts.FirstOrDefault();
            if (duct == null) return new long[0];
            return GetCrossSectionDuctsFID(duct.Connection, ducts.Select(d => d.FID));
        }

        /// <summary>
        /// Получить кабельные канализации из таблицы EL.CS_DUCT для данной коллекции кабельных канализаций
        /// </summary>
        /// <returns>The cross section ducts FID.</returns>
        /// <param name="connection">Connection.</param>
        /// <param name="ductsFID">Ducts FID.</param>
        [NotNull]
        public static IEnumerable<long> GetCrossSectionDuctsFID(TBConnection connection, IEnumerable<long> ductsFID)
        {
            //Получим обычные кабельные канализации, находящиеся в сегментах
            DBTable csDucts = new DBTable(connection, "EL_CS_DUCT");
            // EL_CS_DUCT rows reference either a segment-duct link or a duct-duct link, so both
            // link tables are searched.
            DBTable segmentDuct = new DBTable(connection, "EL_SEGMENT_DUCT");
            // The link row FIDs are returned here, not duct or segment FIDs, because EL_CS_DUCT
            // keys on the link row.
            IEnumerable<long> segmentDuctsFID = segmentDuct.GetRecords("FID_DUCT", ductsFID,"FID").Select(r=>r.GetInt64(0,0));
            IEnumerable<long> ductsInCS = csDucts.GetRecords("FID_SEGMENT_DUCT", segmentDuctsFID, "FID").Select(r => r.GetInt64(0, 0));

            DBTable ductConnection = new DBTable(connection, "EL_DUCT_DUCT");
            // Only duct-duct links where the given duct is the inner one (FID_DUCT) are matched.
            IEnumerable<long> ductDuctFID = ductConnection.GetRecords("FID_DUCT", ductsFID, "FID").Select(r => r.GetInt64(0, 0));
            // No Distinct is applied, so an entry could appear twice if both link kinds led to it.
            ductsInCS = ductsInCS.Concat(csDucts.GetRecords("FID_DUCT_DUCT", ductDuctFID, "FID").Select(r => r.GetInt64(0, 0)));
            return ductsInCS;
        }
    }
}
