using System;
using System.Resources;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Modules.Electric.Common.API;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    /// <summary>
    /// Update to version 2.00.020
    /// 
    /// The default values for the EL_DEVICE_CLASS.DEVICE_TYPE field have changed for electrical devices. Please update these values in your document file.
    /// 
    /// You can correct them by executing the following SQL commands on your document file after the update:
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'LOAD' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_ATTACHMENT_DEVICE');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'FEEDER' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_BREAKER');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'LOAD' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_BUS_BAR');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'LOAD' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_CAPACITOR');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'CONDUCTOR' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_CONDUCTOR');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'LOAD' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_CURRENT_REGULATOR');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'SWITCHABLE' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_ELBOW');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'PROTECTIVE' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_FAULT_THROWER');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'FEEDER' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_FEEDER');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'PROTECTIVE' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_FUSE');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'LOAD' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_GENERATOR');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'LOAD' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_GROUND');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'LOAD' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_HEAD_BOLT_OUTLET');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'SWITCHABLE' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_ISOLATOR');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'LOAD' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_JUNCTION');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'LOAD' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_LIGHT');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'LOAD' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_LIGHTNING_ARRESTER');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'LOAD' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_LOAD_TAP_CHANGER');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'LOAD' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_METER');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'LOAD' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_MINOR_CONSUMER');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'LOAD' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_MOTOR');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'FEEDER' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_RECLOSER');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'LOAD' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_REGULATOR');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'LOAD' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_RISER');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'SWITCHABLE' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_SECTIONALIZER');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'SWITCHABLE' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_SECONDARY_RELAY');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'LOAD' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_SERVICE_POINT');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'LOAD' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_SLEEVE');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'SWITCHABLE' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_SWITCH');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'LOAD' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_TERMINATION');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'FEEDER' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_TRANSFORMER');
    /// UPDATE EL_DEVICE_CLASS SET DEVICE_TYPE = 'LOAD' WHERE FID_FEATURE_CLASS = (SELECT FID FROM FEATURE_CLASS WHERE NAME = 'EL_WAY');
    /// </summary>
    public class Version20020 : DocumentStructureUpdateVersionBase
    {
        /// <summary>
        /// Created on the first GetString call and reused for every later lookup in this update.
        /// </summary>
        private ResourceManager _resourcesManager;

        #region Overrides of Version
        /// <summary>
        /// The number this update is recorded under: 2.00.020.
        /// </summary>
        public override VersionNumber Version
        {
            get { return new VersionNumber(2, 00, 020); }
        }

        public override string Commentary
        {
            get { return Properties.Resources.Version20020Description; }
        }

        /// <summary>
        /// Always true, so the update runs whenever the document is below this version.
        /// </summary>
        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
            SendUpdateInfoMessage(Properties.Resources.UpdateMessageSettingDefaultValuesEL_DEVICE_CLASS);
            // Each feature class name maps to a DeviceType member name. Enum.Parse below ignores
            // case, so "LOAD" resolves to DeviceType.Load; a name with no matching member makes
            // Enum.Parse throw and stops the update.
            var map = new[]
                          {
                              new { FC = "EL_ATTACHMENT_DEVICE", Type = "LOAD" },
                              new { FC = "EL_BREAKER", Type = "FEEDER" },
                              new { FC = "EL_BUS_BAR", Type = "LOAD" },
                              new { FC = "EL_CAPACITOR", Type = "LOAD" },
                              new { FC = "EL_CONDUCTOR", Type = "CONDUCTOR" },
                              new { FC = "EL_CURRENT_REGULATOR", Type = "LOAD" },
                              new { FC = "EL_ELBOW", Type = "SWITCHABLE" },
                              new { FC = "EL_FAULT_THROWER", Type = "PROTECTIVE" },
                              new { FC = "EL_FEEDER", Type = "FEEDER" },
                              new { FC = "EL_FUSE", Type = "PROTECTIVE" },
                              new { FC = "EL_GENERATOR", Type = "LOAD" },
                              new { FC = "EL_GROUND", Type = "LOAD" },
                              new { FC = "EL_HEAD_BOLT_OUTLET", Type = "LOAD" },
                              new { FC = "EL_ISOLATOR", Type = "SWITCHABLE" },
                              new { FC = "EL_JUNCTION", Type = "LOAD" },
                              new { FC = "EL_LIGHT", Type = "LOAD" },
                              new { FC = "EL_LIGHTNING_ARRESTER", Type = "LOAD" },
                              new { FC = "EL_LOAD_TAP_CHANGER", Type = "LOAD" },
                              new { FC = "EL_METER", Type = "LOAD" },
                              new { FC = "EL_MINOR_CONSUMER", Type = "LOAD" },
                              new { FC = "EL_MOTOR", Type = "LOAD" },
                              new { FC = "EL_RECLOSER", Type = "FEEDER" },
                              new { FC = "EL_REGULATOR", Type = "LOAD" },
                              new { FC = "EL_RISER", Type = "LOAD" },
                              new { FC = "EL_SECTIONALIZER", Type = "SWITCHABLE" },
                              new { FC = "EL_SECONDARY_RELAY", Type = "SWITCHABLE" },
                              new { FC = "EL_SERVICE_POINT", Type = "LOAD" },
                              new { FC = "EL_SLEEVE", Type = "LOAD" },
                              new { FC = "EL_SWITCH", Type = "SWITCHABLE" },
                              new { FC = "EL_TERMINATION", Type = "LOAD" },
                              new { FC = "EL_TRANSFORMER", Type = "FEEDER" },
                              new { FC = "EL_WAY", Type = "LOAD" }
                          };

            var deviceClasses = new DeviceClasses(TBConnection);
 
            foreach (var entry in map)
            {
                // A class missing from the document is skipped, so a document without some of
                // these classes still updates.
                var fc = TBConnection.FeatureClasses[entry.FC];
                if (fc == null)
                {
                    continue;
                }

                var dt = (DeviceType)Enum.Parse(typeof(DeviceType), entry.Type, true);
                // Only FEEDER classes that carry FID_CIRCUIT get a relation to EL_CIRCUIT.FID;
                // other feeder classes are left without one.
                if (dt == DeviceType.Feeder)
                {
                    if (fc.Attributes.Contains("FID_CIRCUIT"))
                    {
                        this.AddAttributeRelation(fc.Name, "FID_CIRCUIT", "EL_CIRCUIT", "FID");
                    }

                }

                // An existing device class record is never overwritten, so a device type already
                // set in the document is kept. Only classes with no record get the default from
                // the map.
                if (deviceClasses[fc.ID] == null)
                {
                    var deviceClass = new DeviceClass(TBConnection);
                    deviceClass.FeatureClassId = fc.ID;
                    deviceClass.DeviceType = dt;
                    deviceClasses.Add(deviceClass);
                    SendUpdateInfoMessage(Properties.Resources.UpdateMessageDeviceClassSet, fc.Caption, dt);
                }
            }

            // Unlike the loop above, this assumes EL_CIRCUIT and its FID_DEVICE_ORIGIN attribute
            // exist in the document.
            FeatureClass circuit = TBConnection.FeatureClasses.Get("EL_CIRCUIT");
            circuit.Attributes.Get("FID_DEVICE_ORIGIN").Caption = GetString("attrFID_DEVICE_ORIGINCaption");
        }

        /// <summary>
        /// Gets localized string.
        /// </summary>
        /// <param name="englishName">The english name.</param>
        /// <returns>Localized string</returns>
        private string GetString(string englishName)
        {
            if (_resourcesManager == null)
            {
                Type type = GetType();
                _resourcesManager = new ResourceManager(type.Namespace + ".DBResources", type.Assembly);
            }
            string localizedString = _resourcesManager.GetString(englishName, Properties.Resources.Culture);
            return localizedString;
        }
        #endregion
    }
}
