using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.FeatureRules;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Data.Doc.Topologies;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    /// <summary>
    /// Class Version file for Version 3.0.11.
    /// </summary>
    public class Version30011 : DocumentStructureUpdateVersionBase
    {
        #region DocumentStructureUpdateVersionBase members

        /// <summary>
        /// Gets version number (ID) of this version.
        /// </summary>
        /// <value></value>
        /// <remarks>
        /// <para>
        /// Required. This property should be implemented to return the version number of the update/upgrade process.
        /// </para>
        /// <para>
        /// Used by Upgrade Wizard to determine the version number of the update.
        /// If this method fails to return the version number, the user is informed and the update is not executed.
        /// </para>
        /// </remarks>
        public override VersionNumber Version
        {
            get
            {
                return new VersionNumber(3, 0, 11);
            }
        }

        /// <summary>
        /// Gets information about this structure version.
        /// </summary>
        /// <value></value>
        public override string Commentary
        {
            get
            {
                return Properties.Resources.Version30011Description;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this version should be updated.
        /// </summary>
        /// <value></value>
        /// <remarks>
        /// <para>
        /// Required. This property should be overridden to return
        /// <c>true</c> if the version related update should be executed and <c>false</c> otherwise.
        /// </para>
        /// </remarks>
        public override bool UpdateCondition
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Update structure.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Required. This method should be implemented to perform all the necessary steps to update the document structure.
        /// </para>
        /// <para>
        /// Called by Upgrade Wizard when it is determined that document needs to be updated.
        /// This method should create version specific updates. If any error occurs this method should rise an exception.
        /// </para>
        /// </remarks>
        public override void UpdateStructure()
        {
            ITable voltageAttributeTable;
            // The table result is not used afterward; the voltage attributes below are read
            // through the connection.
            this.TBConnection.GetSchemaInfo().TryGetTable("EL_VOLTAGE_ATTRIBUTE", out voltageAttributeTable);
           
            // The topology is looked up by the name "Electric", and only its defining feature
            // classes are considered.
            var electricTopology = this.TBConnection.Topologies["Electric"];
            VoltageAttributes voltageAttributes = this.TBConnection.GetVoltageAttributes();
            foreach (FeatureClass fc in electricTopology.DefiningFeatureClasses)
            {
                TryCreateVoltageAttribute(voltageAttributes, fc);
            }
        }
        #endregion

        /// <summary>
        /// Verifies if the feature class does not already contains configuration and that it contains <c>PrimaryVoltageName</c>.
        /// This method store additional voltage attribute configuration to <paramref name="fc"/>. 
        /// </summary>
        /// <remarks>
        /// <c>ID_VOLTAGE_2</c> or
        /// <c>ID_VOLTAGE_OUTPUT</c> are treateded as secondary voltage.
        /// If both exists, <c>ID_VOLTAGE_2</c> is preferred.
        /// </remarks>
        /// <param name="voltageAttributes">Voltage attributes.</param>
        /// <param name="fc">Feature class to verify.</param>
        private void TryCreateVoltageAttribute([NotNull]VoltageAttributes voltageAttributes, [NotNull]FeatureClass fc)
        {
            if (voltageAttributes == null)
                throw new ArgumentNullException("voltageAttributes");
            if (fc == null)
                throw new ArgumentNullException("fc");

            // Classes that already have a voltage configuration are left unchanged, so running
            // this step again adds no duplicates.
            VoltageAttribute voltageAttribute = voltageAttributes[fc.ID];
            // A class without an "ID_VOLTAGE" attribute gets no configuration at all, even if it
            // has one of the secondary attributes.
            if (voltageAttribute == null && fc.Attributes.Contains("ID_VOLTAGE"))
            {
                voltageAttribute = new VoltageAttribute(this.TBConnection);
                voltageAttribute.FeatureClassId = fc.ID;
                voltageAttribute.PrimaryVoltageName = "ID_VOLTAGE";

                // When both candidates exist, "ID_VOLTAGE_2" wins and "ID_VOLTAGE_OUTPUT" is
                // ignored.
                if (fc.Attributes.Contains("ID_VOLTAGE_2"))
                {
                    voltageAttribute.SecondaryVoltageName = "ID_VOLTAGE_2";
                }
                else if (fc.Attributes.Contains("ID_VOLTAGE_OUTPUT"))
                {
                    voltageAttribute.SecondaryVoltageName = "ID_VOLTAGE_OUTPUT";
                }

                // The message that follows depends on whether a secondary name was set, so it is
                // chosen only after the insert.
                voltageAttributes.Insert(voltageAttribute);

                // An empty secondary name means neither candidate attribute exists, so only the
                // primary voltage is reported.
                if (string.IsNullOrEmpty(voltageAttribute.SecondaryVoltageName))
                {
                    this.SendUpdateInfoMessage(Properties.Resources.VoltageAttributesConfiguredPrimary, fc.Caption, voltageAttribute.PrimaryVoltageName);
                }
                else
                {
                    this.SendUpdateInfoMessage(Properties.Resources.VoltageAttributesConfiguredPrimarySecondary, fc.Caption, voltageAttribute.PrimaryVoltageName, voltageAttribute.SecondaryVoltageName);
                }
            }
        }
    }
}
