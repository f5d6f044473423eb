/*
 * Lists the data checks stored in TB_DATACHECK, opening the table on first use and building a
 * DataCheck per entry through the factory passed to the base list. Root checks are those without a
 * parent check, and both the root and module queries drop inactive checks unless asked to include
 * them. ID and module lookups go through indexes on the ID and MODULE_NAME columns, while the name
 * lookup scans every check.
 */
using System.Collections.Generic;
using Autodesk.Map.IM.Data.MetaData;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    public class DataChecks : MetaDataList<DataCheck>
    {
        public const string TABLE_NAME = "TB_DATACHECK";
        private DBTable _table;
        private readonly TBConnection _tbConnection;

        internal DataChecks(TBConnection tbConnection) : base(() => new DataCheck(tbConnection))
        {
            _tbConnection = tbConnection;
        }

        [NotNull]
        protected override Table Table
        {
            get
            {
                if (_table == null)
                {
                    _table = new DBTable(_tbConnection, TABLE_NAME);
                }
                return _table;
            }
        }

        public IList<DataCheck> RootChecks
        {
            // Same as GetRootChecks(false), so inactive root checks are left out.
            get { return GetRootChecks(false); }
        }

        public IList<DataCheck> GetRootChecks(bool includeInactiveChecks)
        {
            IList<DataCheck> checks = new List<DataCheck>();

            foreach (var dataCheck in this)
            {
                if (! dataCheck.HasParentDataCheck)
                {
                    if (includeInactiveChecks || dataCheck.Active)
                    {
                        checks.Add(dataCheck);
                    }
                }
            }

            return checks;
        }

        public DataCheck this[long dataCheckID]
        {
            get
            {
                DataCheck dataCheck = null;
                TryGetWithIndex("ID", dataCheckID, out dataCheck);
                return dataCheck;
            }
        }

        public IList<DataCheck> this[string moduleName]
        {
            get { return this[moduleName, false]; }
        }

        public IList<DataCheck> this[string moduleName, bool includeInactiveChecks]
        {
            get
            {
                IList<DataCheck> dataChecks = new List<DataCheck>();

                // An empty module name is turned into null, so the empty string and null query the
                // same MODULE_NAME key.
                if (string.Equals(string.Empty, moduleName))
                {
                    moduleName = null;
                }

                ICollection<DataCheck> checksCollection = null;

                // When the index lookup fails, an empty list is returned rather than null.
                if (TryGetWithIndex("MODULE_NAME", moduleName, out checksCollection))
                {
                    foreach (var check in checksCollection)
                    {
                        if (includeInactiveChecks || check.Active)
                        {
                            dataChecks.Add(check);
                        }
                    }
                }

                return dataChecks;
            }
        }

        public bool Contains(string dataCheckName)
        {
            foreach (var check in this)
            {
                // Uses string equality, so the match is exact and case-sensitive.
                if (check.Name == dataCheckName) { return true; }
            }

            return false;
        }

        public bool Contains(long dataCheckId)
        {
            DataCheck check;
            // Unlike the name overload, this goes through the ID index instead of enumerating
            // every check.
            return TryGetWithIndex("ID", dataCheckId, out check);
        }
    }
}
