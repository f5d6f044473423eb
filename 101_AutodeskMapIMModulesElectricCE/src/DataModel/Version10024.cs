/*
 * Declares the 1.0.24 structure step with its version number and commentary. UpdateStructure is
 * empty, so applying this step changes no tables, attributes or rules.
 */
using System;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;


namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    public class Version10024 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version
        {
            get { return new VersionNumber(1, 0, 24); }
        }

        public override string Commentary
        {
            get { return Properties.Resources.Version10024Description; }
        }

        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
        }
    }
}
