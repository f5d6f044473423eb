using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Map.IM.Update;


namespace Autodesk.Map.IM.Modules.Gas.DataModel
{
    /// <summary>
    /// Update plug-in for the gas data model structure.
    /// </summary>
    public class GasUpdatePlugIn : XmlBasedDocumentStructureUpdatePlugIn
    {
        #region Constants

        private const string dataModelFileName = "GasDataModel.genx.gz";

        #endregion

        #region Protected methods

        /// <summary>
        /// 	<para>Gets the development's xml structure file.</para>
        /// </summary>
        /// <param name="xmlStructureUpdateFile">
        /// 	<para>Where to place the reference on the development's xml structure file, its xml structure update file.</para>
        /// </param>
        /// <param name="fullQualifiedXmlStructureUpdateResourceName">
        /// 	<para>Where to place the full qualified embedded resource name of the development's xml structure update file.</para>
        /// </param>
        protected override void GetXmlStructurePath(out FileInfo xmlStructureUpdateFile, out string fullQualifiedXmlStructureUpdateResourceName)
        {
            // There is no file on disk. The data model is loaded from the embedded resource named
            // below.
            xmlStructureUpdateFile = null;
            // The resource name is this type's namespace plus the file name, so the .genx.gz file
            // must be embedded under that namespace.
            fullQualifiedXmlStructureUpdateResourceName = GetType().Namespace + "." + dataModelFileName;

        }

        /// <summary>
        /// 	<para>Tells whether the update plug-in belongs to a structure update or to an application relating structure update, i.e. a module update.</para>
        /// </summary>
        /// <returns>
        /// 	<para>The category of this update plug-in.</para>
        /// </returns>
        public override CategoryType Category()
        {
            return CategoryType.Extension;
        }

        /// <summary>
        /// 	<para>Gets the development's xml version structures.</para>
        /// </summary>
        /// <returns>
        /// 	<para>The development's xml version structures.</para>
        /// </returns>
        protected override ICollection<DocumentStructureUpdateVersionBase> GetConventionalStructureVersions()
        {
            // These are the code-defined update steps. Each one reports its own VersionNumber.
            var versionList = new List<DocumentStructureUpdateVersionBase>
                {
                    new Version10002(),
                    new Version10006(),
                    new Version10007(),
                    new Version10009(),
                    new Version10010(),
                    new Version10012(),
                    new Version10016(),
                    new Version20001(),
                    new Version30001(),
                    new Version30002()
                };
            return versionList;
        }

        /// <summary>
        /// 	<para> Wires the respective events to the structure version base object's events.</para>
        /// </summary>
        /// <param name="versionEvents">
        /// 	<para>The list of version events.</para>
        /// </param>
        protected override void AttachVersionEvents(IDictionary<Version, XmlBasedStructureVersionEvents> versionEvents)
        {
            // The dictionary indexer throws KeyNotFoundException if the XML structure defines no
            // 1.0.11 or 2.0.3 version, so these versions must exist there.
            Version versionValue = new Version(1, 0, 11);
            versionEvents[versionValue].AfterStructureUpdate += Version10011_AfterStructureUpdate;
            versionValue = new Version(2, 0, 3);
            versionEvents[versionValue].BeforeStructureUpdate += Version20003_BeforeStructureUpdate;
        }

        private void Version10011_AfterStructureUpdate([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            // This looks up the same CreateStartEndNode rule that Version10002 registered on
            // GA_C_LINE.
            Data.RuleDef ruleDef = TBConnection.RuleDefs["CreateStartEndNode", "Autodesk.Map.IM.Utilities.App.dll", "Autodesk.Map.IM.Utilities.App.FeatureRules.UtilityLineFeatureRules"];
            var ruleBaseList = TBConnection.RuleBases[ruleDef];
            foreach (var rueleBase in ruleBaseList)
            {
                // Only the rule instance on GA_C_LINE is changed. Other line classes keep their
                // parameters.
                if (rueleBase.FeatureClass.Name == "GA_C_LINE")
                {
                    // The first parameter is the point class the rule creates. It was "GA_C_CABLE"
                    // as registered in Version10002.
                    rueleBase.Parameters[0] = "GA_C_CABLE_POINT";
                    TBConnection.RuleBases.Update(rueleBase);
                }
            }
        }

        #region Version 2.0.3

        /// <summary>
        /// Runs the 2.0.3 structure update before the xml based structure update of that version is applied.
        /// </summary>
        /// <param name="sender">
        /// The sender from which this event was raised.
        /// </param>
        /// <param name="e">
        /// The XmlBasedStructureVersionEventArgs instance containing the event data.
        /// </param>
        private void Version20003_BeforeStructureUpdate([NotNull] object sender, [NotNull] XmlBasedStructureVersionEventArgs e)
        {
            // Version 2.0.3 runs its code-based update before the XML changes for that version are
            // applied.
            Version20003 version20003 = new Version20003();
            version20003.Init(this);
            version20003.UpdateStructure();
        }
        #endregion
        #endregion
    }
}
