/*
 * Rescales the horizontal and vertical offset values in four tables as the 1.0.20 structure step.
 * UpdateStructure calls UpdateOffsetScale for EL_SEGMENT_DUCT, EL_SEGMENT_CONDUCTOR,
 * EL_DUCT_CONDUCTOR and EL_DUCT_DUCT, each time with the columns OFFSET_HOR and OFFSET_VER. The
 * helper runs one UPDATE per table and sends an info message naming that table.
 */
using System;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version10020 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version
        {
            get { return new VersionNumber(1, 0, 20); }
        }

        public override string Commentary
        {
            get { return Properties.Resources.Version10020Description; }
        }

        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
            string offsetHorName ;
            string offsetVerName;
            //------ EL_SEGMENT_DUCT
            offsetHorName = "OFFSET_HOR";
            offsetVerName = "OFFSET_VER";
            UpdateOffsetScale("EL_SEGMENT_DUCT", offsetHorName, offsetVerName);

            //------ EL_SEGMENT_CONDUCTOR
            offsetHorName = "OFFSET_HOR";
            offsetVerName = "OFFSET_VER";
            UpdateOffsetScale("EL_SEGMENT_CONDUCTOR", offsetHorName, offsetVerName);

            //------ EL_DUCT_CONDUCTOR
            offsetHorName = "OFFSET_HOR";
            offsetVerName = "OFFSET_VER";
            UpdateOffsetScale("EL_DUCT_CONDUCTOR", offsetHorName, offsetVerName);

            //------ EL_DUCT_DUCT
            offsetHorName = "OFFSET_HOR";
            offsetVerName = "OFFSET_VER";
            UpdateOffsetScale("EL_DUCT_DUCT", offsetHorName, offsetVerName);

        }

        private void UpdateOffsetScale(string featureClassName, string offsetHorName, string offsetVerName)
        {
            // Divides both offsets by 10000 on every row where either offset exceeds 100. For
            // example, OFFSET_HOR 250000 and OFFSET_VER 30000 become 25 and 3, while rows with
            // both offsets at 100 or less are left as they are.
            string sql = "UPDATE {0} SET {1} = {1}/10000, {2} = {2}/10000 WHERE {1} > 100 OR {2} > 100";
            string sqlString = string.Format(sql, featureClassName, offsetHorName, offsetVerName);
            // The statement runs on the job connection, not on TBConnection, which the other steps
            // use for metadata work.
            using (Command cmd = new Command(sqlString, this.TBConnection.Jobs.JobConnection))
            {
                cmd.ExecuteNonQuery();
            }
            this.SendUpdateInfoMessage(Properties.Resources.ScaleUpdated, new object[] {featureClassName});
        }


    }
}
