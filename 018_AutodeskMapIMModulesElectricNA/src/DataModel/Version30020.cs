/*
 * Gives each of a fixed list of electric feature classes a default device type. For every listed
 * class that exists in the connection and has no device class yet, it adds a DeviceClass record.
 * Feeder-type classes that have a FID_CIRCUIT column also get a relation to EL_CIRCUIT.FID. Listed
 * classes missing from the connection are skipped with no message. Finally it replaces the caption
 * of EL_CIRCUIT's FID_DEVICE_ORIGIN attribute with a localized string from DBResources, read
 * through the same lazy GetString cache used in Version30019.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    public class Version30020 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Null until GetString first runs, then reused for later lookups.
        /// </summary>
        private System.Resources.ResourceManager _resourcesManager;

        public override VersionNumber Version
        {
            get { return new VersionNumber(3, 0, 20); }
        }

        public override string Commentary
        {
            get { return Resources.Version30020Description; }
        }

        /// <summary>
        /// Returns true unconditionally, so this property never holds the step back.
        /// </summary>
        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
            // Pairs of class name and device type, with the type stored as its enum name and
            // parsed back in the loop. EL_BREAKER, EL_FEEDER, EL_RECLOSER and EL_TRANSFORMER are
            // the Feeder-type entries.
            var defaultClasses = new []
                                                    {
                                                        new { FC = "EL_ATTACHMENT_DEVICE",  Type = DeviceType.Load.ToString()},
                                                        new { FC = "EL_BREAKER",            Type = DeviceType.Feeder.ToString()},
                                                        new { FC = "EL_BUS_BAR",            Type = DeviceType.Load.ToString()},

                                                        new { FC = "EL_CAPACITOR",          Type = DeviceType.Load.ToString()},

                                                        new { FC = "EL_CONDUCTOR",          Type = DeviceType.Conductor.ToString()},

                                                        new { FC = "EL_CURRENT_REGULATOR",  Type = DeviceType.Load.ToString()},

                                                        new { FC = "EL_ELBOW",              Type = DeviceType.Switchable.ToString()},

                                                        new { FC = "EL_FAULT_THROWER",      Type = DeviceType.Protective.ToString()},


                                                        new { FC = "EL_FEEDER",             Type = DeviceType.Feeder.ToString()},
                                                        new { FC = "EL_FUSE",               Type = DeviceType.Protective.ToString()},

                                                        new { FC = "EL_GENERATOR",          Type = DeviceType.Load.ToString()},

                                                        new { FC = "EL_GROUND",             Type = DeviceType.Load.ToString()},

                                                        new { FC = "EL_HEAD_BOLT_OUTLET",   Type = DeviceType.Load.ToString()},
                                                        new { FC = "EL_ISOLATOR",           Type = DeviceType.Switchable.ToString()},

                                                        new { FC = "EL_JUNCTION",           Type = DeviceType.Load.ToString()},

                                                        new { FC = "EL_LIGHT",              Type = DeviceType.Load.ToString()},

                                                        new { FC = "EL_LIGHTNING_ARRESTER", Type = DeviceType.Load.ToString()},

                                                        new { FC = "EL_LOAD_TAP_CHANGER",   Type = DeviceType.Load.ToString()},

                                                        new { FC = "EL_METER",              Type = DeviceType.Load.ToString()},

                                                        new { FC = "EL_MINOR_CONSUMER",     Type = DeviceType.Load.ToString()},

                                                        new { FC = "EL_MOTOR",              Type = DeviceType.Load.ToString()},

                                                        new { FC = "EL_RECLOSER",           Type = DeviceType.Feeder.ToString()},

                                                        new { FC = "EL_REGULATOR",          Type = DeviceType.Load.ToString()},

                                                        new { FC = "EL_RISER",              Type = DeviceType.Load.ToString()},

                                                        new { FC = "EL_SECTIONALIZER",      Type = DeviceType.Switchable.ToString()},

                                                        new { FC = "EL_SECONDARY_RELAY",    Type = DeviceType.Switchable.ToString()},

                                                        new { FC = "EL_SERVICE_POINT",      Type = DeviceType.Load.ToString()},

                                                        new { FC = "EL_SLEEVE",             Type = DeviceType.Load.ToString()},

                                                        new { FC = "EL_SWITCH",             Type = DeviceType.Switchable.ToString()},

                                                        new { FC = "EL_TERMINATION",        Type = DeviceType.Load.ToString()},

                                                        new { FC = "EL_TRANSFORMER",        Type = DeviceType.Feeder.ToString()},

                                                        new { FC = "EL_WAY",                Type = DeviceType.Load.ToString()},
                                                    };
            // Sent once before the loop; each device class created in the loop adds its own
            // message.
            SendUpdateInfoMessage(Resources.UpdateMessageSettingDefaultValuesEL_DEVICE_CLASS);
            // Device class records are read through the connection; the loop checks them by
            // feature class ID before adding.
            DeviceClasses classes = new DeviceClasses(TBConnection);
            foreach (var defaultClass in defaultClasses)
            {
                // The name indexer can return null, and the null check below skips such classes.
                FeatureClass fc = TBConnection.FeatureClasses[defaultClass.FC];
                if (fc != null)
                {
                    // Parses the stored enum name back to its value, ignoring case; for example
                    // "Feeder" gives DeviceType.Feeder.
                    DeviceType devType = (DeviceType)Enum.Parse(typeof(DeviceType), defaultClass.Type, true);
                    // Runs for Feeder-type classes whether or not they already have a device
                    // class. EL_FEEDER from 3.0.19 has FID_CIRCUIT, so it gets this relation
                    // again, this time without the "N" argument.
                    if (devType == DeviceType.Feeder && 
                        fc.Attributes.Contains("FID_CIRCUIT"))
                    {
                        AddAttributeRelation(fc.Name, "FID_CIRCUIT", 
                                             "EL_CIRCUIT", "FID");
                    }
                    // A class that already has a device class keeps its current type; only classes
                    // with none get the default from the table.
                    if (classes[fc.ID] == null)
                    {
                        DeviceClass dClass = new DeviceClass(TBConnection);
                        dClass.FeatureClassId = fc.ID;
                        dClass.DeviceType = devType;
                        classes.Add(dClass);
                        // Reports the class caption and the type given to it, once per new device
                        // class.
                        SendUpdateInfoMessage(Resources.UpdateMessageDeviceClassSet,
                                              fc.Caption, devType);
                    }
                }
            }

            // Uses Get for EL_CIRCUIT, and the next line assumes it has a FID_DEVICE_ORIGIN
            // attribute.
            FeatureClass fc2 = TBConnection.FeatureClasses.Get("EL_CIRCUIT");
            fc2.Attributes.Get("FID_DEVICE_ORIGIN").Caption = GetString("attrFID_DEVICE_ORIGINCaption");
        }

        /// <summary>
        /// Retrieve localized string by its name
        /// </summary>
        /// <param name="englishName">name of string to retrieve</param>
        /// <returns>localized string</returns>
        private string GetString(string englishName)
        {
            // Created on first use from the namespace-based DBResources name, the same way as in
            // Version30019.
            if (_resourcesManager == null)
            {
                Type type = GetType();
                _resourcesManager = new System.Resources.ResourceManager(
                     type.Namespace + ".DBResources",
                     type.Assembly);
            }

            // A missing key returns null; Resources.Culture chooses the language, or the current
            // UI culture when it is null.
            return _resourcesManager.GetString(englishName, Resources.Culture);
        }
    }
}
