using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using static Autodesk.Map.IM.Settings.Extensions;
using Autodesk.Map.IM.Update;

using Autodesk.Map.IM.Modules.Electric.Common.API;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    //Voltage Source class cannot be fixed in this upgrade
    //The reason being is that it using a FC not maintained by Electric
    //and having different attribute fields.
    
    /// <summary>
    /// This class will repair older drawings devices which 
    /// were not properly added to the Device Class list.
    /// </summary>
    public class Version20055 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Gets the version number for this class.
        /// </summary>
        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(2, 0, 55);
            }
        }

        public override string Commentary => Properties.Resources.Version20055Description;

        public override bool UpdateCondition => true;

        /// <summary>
        /// Each listed class gets a device class entry of its matching type and, when it has
        /// ID_VOLTAGE, a voltage entry, but only where none exists yet.
        /// </summary>
        public override void UpdateStructure()
        {
            string[] strArray = new[] { "EL_CURRENT_CONVERTER",
                            "EL_DISCHARGER", "EL_VOLTAGE_CONVERTER" };

            string primaryVoltage = "ID_VOLTAGE";

            DeviceClasses priClasses = new
                    DeviceClasses(TBConnection);
            VoltageAttributes volClasses = new
                    VoltageAttributes(TBConnection);

            foreach (var name in strArray)
            {
                // A class missing from the list goes straight on to fC.ID with no null check.
                FeatureClass fC = TBConnection.FeatureClasses.Get(name);

                DeviceClass priClass = priClasses[fC.ID];
                if (priClass == null)
                {
                    priClass = new DeviceClass(TBConnection);

                    // The names are matched exactly and case-sensitively against the array
                    // entries, so exactly one type applies.
                    if (name.Equals("EL_VOLTAGE_CONVERTER"))
                    {
                        priClass.DeviceType = DeviceType.VoltageConverter;
                    }
                    if (name.Equals("EL_CURRENT_CONVERTER"))
                    {
                        priClass.DeviceType = DeviceType.CurrentConverter;
                    }
                    if (name.Equals("EL_DISCHARGER"))
                    {
                        priClass.DeviceType = DeviceType.Discharger;
                    }

                    priClass.FeatureClassId = fC.ID;
                    priClasses.Add(priClass);
                }

                VoltageAttribute volClass = volClasses[fC.ID];
                // Classes without an ID_VOLTAGE attribute get no voltage entry.
                if (volClass == null && fC.Attributes.Contains(primaryVoltage))
                {
                    volClass = new VoltageAttribute(TBConnection);
                    volClass.FeatureClassId = fC.ID;
                    volClass.PrimaryVoltageName = primaryVoltage;
                    volClasses.Add(volClass);
                }
            }
        }
    }
}
