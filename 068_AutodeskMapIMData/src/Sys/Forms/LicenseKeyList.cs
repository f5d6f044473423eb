/*
 * Lists license key entries from TB_LICENSE over a given connection. The constructor rejects a
 * null connection and creates the table object at once.
 */
using System;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.Sys.Forms
{
    public class LicenseKeyList : MetaData.MetaDataList<LicenseKey>
    {
        public const string TABLE_NAME = "TB_LICENSE";

        private readonly DBTable table;

        public LicenseKeyList([JetBrains.Annotations.NotNull] Connection connection)
            : base(() => new LicenseKey())
        {
            if (connection == null) throw new ArgumentNullException(nameof(connection));
            table = new DBTable(connection, TABLE_NAME);
        }

        [JetBrains.Annotations.NotNull]
        protected override Table Table => table;
    }
}
