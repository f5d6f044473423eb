using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Update;

namespace Autodesk.Map.IM.Modules.Water.DataModel
{
    public class Version10020 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version => new VersionNumber(1, 0, 20);
        public override string Commentary => Properties.Resources.Version10020Description;
        public override bool UpdateCondition => true;

        private const string OldDomainName = "WA_HYDRANT_MESURE_TYPE_TBD";
        private const string NewDomainName = "WA_HYDRANT_MEASURE_TYPE_TBD";

        private System.Resources.ResourceManager _resourcesManager;

        public override void UpdateStructure()
        {
            // Add the new domain and copy it's content from the the old domain.
            var oldDomain = TBConnection.Domains[OldDomainName];
            // With no old domain there is nothing to move, so the step ends at once and the new
            // domain is neither created nor checked.
            if (oldDomain == null)
            {
                var domain = TBConnection.Domains[NewDomainName];
                return;
            }

            // The new table must exist before the copy below. SELECT * only works if both tables
            // have the same columns in the same order.
            AddDomainTable(NewDomainName, GetString("domainWA_HYDRANT_MEASURE_TYPE_TBD"));

            // Rows are copied rather than the table renamed, so that existing codes keep their
            // values under the new name.
            string sqlStatement = "INSERT INTO WA_HYDRANT_MEASURE_TYPE_TBD SELECT * FROM WA_HYDRANT_MESURE_TYPE_TBD";
            using (Command cmd = new Command(sqlStatement, TBConnection))
            {
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (TableViewNotExistsException)
                {
                    // Ignore that execption and go ahead
                }
                catch (UniqueConstraintViolatedException)
                {
                    // Sometimes a user accidentaly added a domain named the new name (typo...), because the old name was totaly misleading
                    // e.g. domain environment is shared among domains and you don't try to find typos :-)
                    // Nevermind. The old rows whose ID is not yet taken are copied now.
                    using (Command copyCmd = new Command("INSERT INTO WA_HYDRANT_MEASURE_TYPE_TBD SELECT * FROM WA_HYDRANT_MESURE_TYPE_TBD WHERE ID NOT IN (SELECT ID FROM WA_HYDRANT_MEASURE_TYPE_TBD)", TBConnection))
                    {
                        copyCmd.ExecuteNonQuery();
                    }
                }
            }

            // Now all relations on the old domain table must be changed to point to the new domain table
            sqlStatement = "UPDATE tb_relations SET parent_table_name = 'WA_HYDRANT_MEASURE_TYPE_TBD' WHERE parent_table_name = 'WA_HYDRANT_MESURE_TYPE_TBD'";
            // Relations must point to the new table before the old domain is removed, or they
            // would be left referring to a missing table.
            using (Command cmd = new Command(sqlStatement, TBConnection))
            {
                cmd.ExecuteNonQuery();
            }

            // ...all the references form the attribute table tb_attribute
            TBConnection.Domains.Remove(oldDomain);

            // ...and in the control table
            sqlStatement = string.Format(System.Globalization.CultureInfo.CurrentCulture, "UPDATE tb_gn_control SET detailtable = '{0}' WHERE detailtable = '{1}'", NewDomainName, OldDomainName);
            using (Command cmd = new Command(sqlStatement, TBConnection))
            {
                cmd.ExecuteNonQuery();
            }

            // ...and of course we must update the connection to let all schema changes come into effect!
            TBConnection.LoadMetaTables(false);
        }

        /// <summary>
        /// Looks up localized database captions in the DBResources table, using the culture of the
        /// module resources. The manager is created on first use.
        /// </summary>
        private string GetString(string englishName)
        {
            if (_resourcesManager == null)
            {
                _resourcesManager = new System.Resources.ResourceManager("Autodesk.Map.IM.Modules.Water.DataModel.DBResources", GetType().Assembly);
            }
            return _resourcesManager.GetString(englishName, Properties.Resources.Culture);
        }
    }
}
