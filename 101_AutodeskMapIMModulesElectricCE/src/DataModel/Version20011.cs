/*
 * Registers voltage attribute entries for the point and line string feature classes of the EL
 * utility as the 2.0.11 structure step. UpdateStructure gets the connection's VoltageAttributes
 * collection and passes each point class, then each line string class, to
 * TryCreateVoltageAttribute. That method inserts an entry naming ID_VOLTAGE as primary voltage
 * and, where one is present, a secondary voltage column, then sends an info message. Classes that
 * already have an entry, or that lack ID_VOLTAGE, are left alone.
 */
using System;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;

using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    /// <summary>
    /// Configures the <see cref="VoltageAttributes"/> for currently existing FeatureClasses (and SubTypes).
    /// </summary>
    /// <remarks>
    /// The implementation uses hard-coded attribute names and does not use any <see cref="ConfigParam"/>s.
    /// </remarks>
    public class Version20011 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version
        {
            get { return new VersionNumber(2, 0, 11); }
        }

        public override string Commentary
        {
            get { return Properties.Resources.Version20011Description; }
        }

        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
            //------ Check if the VoltageAttributes dataStructure already exists
            Data.DAL.Schema.ITable voltageAttributesTable;
            this.TBConnection.GetSchemaInfo()
                .TryGetTable("EL_VOLTAGE_ATTRIBUTE", out voltageAttributesTable);

            Data.Utility elUtility = this.TBConnection.Utilities["EL"];
            VoltageAttributes voltageAttributes = this.TBConnection.GetVoltageAttributes();
            // Point classes are handled first, then line string classes, all against the same
            // VoltageAttributes instance; classes of any other geometry type get no entry.
            foreach (FeatureClass currentFc in elUtility.Dictionary.GetFeatureClasses(FeatureClassType.Point))
            {
                this.TryCreateVoltageAttribute(voltageAttributes, currentFc);
            }
            foreach (FeatureClass currentFc in elUtility.Dictionary.GetFeatureClasses(FeatureClassType.LineString))
            {
                this.TryCreateVoltageAttribute(voltageAttributes, currentFc);
            }
        }

        /// <summary>
        /// Tries to create a <see cref="VoltageAttribute"/> for the specified <see cref="FeatureClass"/>.
        /// </summary>
        void TryCreateVoltageAttribute([JetBrains.Annotations.NotNull] VoltageAttributes voltageAttributes, [JetBrains.Annotations.NotNull] FeatureClass fc)
        {
            #region [Preconditions]
            if (voltageAttributes == null) throw new ArgumentNullException("voltageAttributes");
            if (fc == null) throw new ArgumentNullException("fc");
            #endregion

            // The class is looked up by fc.ID; an existing entry means it was configured before,
            // so nothing is created or reported again for it.
            VoltageAttribute currentvoltageAttribute = voltageAttributes[fc.ID];
            if (currentvoltageAttribute == null)
            {
                // Nothing registered so far for this FC!
                if (fc.Attributes.Contains("ID_VOLTAGE"))
                {
                    // Create
                    currentvoltageAttribute = new VoltageAttribute(this.TBConnection);
                    currentvoltageAttribute.FeatureClassId = fc.ID;
                    currentvoltageAttribute.PrimaryVoltageName = "ID_VOLTAGE";

                    // ID_VOLTAGE_2 wins when a class has both candidates. For example, a class
                    // with ID_VOLTAGE, ID_VOLTAGE_2 and ID_VOLTAGE_OUTPUT gets ID_VOLTAGE_2 as
                    // secondary, while one with only ID_VOLTAGE gets no secondary name.
                    if (fc.Attributes.Contains("ID_VOLTAGE_2"))
                        currentvoltageAttribute.SecondaryVoltageName = "ID_VOLTAGE_2";
                    else if (fc.Attributes.Contains("ID_VOLTAGE_OUTPUT"))
                        currentvoltageAttribute.SecondaryVoltageName = "ID_VOLTAGE_OUTPUT";

                    voltageAttributes.Insert(currentvoltageAttribute);

                    // The message resource is chosen by whether a secondary name was set:
                    // primary-only classes report the class caption and primary name, others also
                    // report the secondary name.
                    if (string.IsNullOrEmpty(currentvoltageAttribute.SecondaryVoltageName))
                    {
                        // Currently only primary voltage supported
                        this.SendUpdateInfoMessage(Properties.Resources.VoltageAttributesConfiguredPrimary,
                            fc.Caption,
                            currentvoltageAttribute.PrimaryVoltageName);
                    }
                    else
                    {
                        this.SendUpdateInfoMessage(Properties.Resources.VoltageAttributesConfiguredPrimarySecondary,
                            fc.Caption,
                            currentvoltageAttribute.PrimaryVoltageName,
                            currentvoltageAttribute.SecondaryVoltageName);
                    }
                }
            }
        }
    }
}
