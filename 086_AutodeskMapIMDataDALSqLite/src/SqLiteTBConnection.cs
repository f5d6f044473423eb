/*
 * Provides the SQLite-specific connection services. Feature IDs are drawn from a sequence named
 * tb_ufid_s, FDO connection parameters point at the database file, and document settings are read
 * from the connection. Opening a connection also checks the industry model version and updates it
 * when needed.
 */
namespace Autodesk.Map.IM.Data.DAL.SqLite
{
    #region Namespaces
    using System;
    using System.IO;
    using System.Collections.Generic;
    using JetBrains.Annotations;

    using Tools;
    using Data.Provider;
    using Collections.Generic;
    using Autodesk.Map.IM.Data.DAL.Common;
    using Autodesk.Map.IM.Data.DAL.Sys;
    using Schema;
    using Sys;
    #endregion

    /// <summary>
    /// SQLlite implementation of <see cref="CommonTBConnection"/>.
    /// </summary>
    public class SqLiteTBConnection : CommonTBConnection
    {
        //constructors

        public SqLiteTBConnection(TBConnection tbConnection)
            : base(tbConnection)
        {
        }

        //methods
        public override void ResetFIDSequence()
        {
            // The sequence is created starting at 1 if it is missing; otherwise it restarts one
            // past the highest FID in TB_UFID, so a maximum of 41 restarts it at 42, and an empty
            // table falls back to 1 through ifnull.
            if (!SqLiteSequence.ExistsSequence(this.TbConnection, "tb_ufid_s"))
            {
                SqLiteSequence.CreateSequence(this.TbConnection, "tb_ufid_s", 1);
            }
            else
            {
                long startValue;

                using (Provider.Command command = new Provider.Command(
                    "select ifnull(max(FID)+1, 1) from TB_UFID",
                     this.TbConnection))
                {
                    startValue = Convert.ToInt64(command.ExecuteScalar());
                }
                SqLiteSequence.ResetSequence(this.TbConnection, "tb_ufid_s", startValue);
            }
        }

        //properties

        public override long NextFID
        {
            get
            {
                // Reading this property has a side effect: every get calls
                // GetSequenceValueAndIncrement on tb_ufid_s with step 1.
                return SqLiteSequence.GetSequenceValueAndIncrement(this.TbConnection, "tb_ufid_s", 1);
            }
        }

        public override IDictionary<string, string> FdoConnectionParameters
        {
            get
            {
                HashMap<string, string> connProps = new HashMap<string, string>(2);

                // The cast throws InvalidCastException unless the connection identifier is the
                // SQLite kind.
                ConnectionIdentifier.SQLite sqLiteIdentifier = (ConnectionIdentifier.SQLite)this.TbConnection.Identifier;
                connProps.Add("File", sqLiteIdentifier.FileName);
                connProps.Add("UseFdoMetadata", "true");
                return connProps;
            }
        }

        [NotNull]
        public override IDocumentSettings DocumentSettings
        {
            get
            {
                // Settings are read from the connection on every access; nothing is cached here.
                return TbConnection.ReadDocumentSettings();
            }
        }

        public override void InitOpenConnection()
        {
            base.InitOpenConnection();

            // The base initialisation runs first, and a positive result from the version check
            // triggers the industry model update.
            int ret = this.TbConnection.CheckIndustryModelVersion();

            if (ret > 0)
            {
                //need to update the industry model
                this.TbConnection.UpdateIndustryModel();
            }
        }
    }
}
