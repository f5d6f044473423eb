using System;
using System.Collections.Generic;
using System.IO;
using log4net;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Modules.ElectricCE.Properties;
using Autodesk.Map.IM.Modules.ElectricCE.Workflows;
using Autodesk.Map.IM.Modules.ElectricCE.API;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Modules.ElectricCE.Tracing;
using Version = System.Version;
using Record = Autodesk.Map.IM.Data.DAL.Queries.Record;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    /// <summary>
    /// This class is based on the class DocumentStructureUpdatePlugIn and provides specific properties and methods for the updating process of the cable editor module.
    /// </summary>
    public class ElectricCEUpdatePlugIn : XmlBasedDocumentStructureUpdatePlugIn
    {
        #region Fields

        private const string dataModelFileName = @"ElectricCEDataModel.genx.gz";

        #endregion Fields

        #region Properties

        /// <summary>
        /// This property overrides the base Caption-property and provides the caption corresponding to the cable editor module.
        /// </summary>
        /// <value>Current caption value</value>
        public override string CaptionPrefixFallback
        {
            // Trailing space is part of the prefix, as in the "EL CE Template" style task names.
            get { return @"EL CE "; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// This method checks if current plug-in is compatible with a set of plug-ins of the same type.
        /// </summary>
        /// <param name="updatePlugIns">Plug-ins for check list</param>
        /// <param name="errorMessage">Error message if not compatible</param>
        /// <returns>True if compatible</returns>
        public override bool IsCompatible(List<DocumentStructureUpdatePlugIn> updatePlugIns, out string errorMessage)
        {
            // The base check runs first; the electric core test below is only made when the base
            // already reports compatibility.
            bool compatible = base.IsCompatible(updatePlugIns, out errorMessage);

            if (compatible)
            {
                // Check if the electric core module is also in the list
                foreach (DocumentStructureUpdatePlugIn pl in updatePlugIns)
                {
                    // Any plug-in with data model code 2.11.0 in the same set makes this module
                    // refuse; the first match returns false with the module's own message,
                    // replacing any base message.
                    if (pl.DataModelCode.Equals(new DMCodeNumber(2, 11, 0)))
                    {
                        // -> incompatible
                        errorMessage = Properties.Resources.ErrorMessageBothElectricModulesInSameDocumentSelected;
                        return false;
                    }
                }
            }

            return compatible;
        }

        /// <summary>
        /// This method searches the xml-file for storing the new structure information and provides the file info together with the full qualified resource name
        /// </summary>
        /// <param name="xmlStructureUpdateFile">File information</param>
        /// <param name="fullQualifiedXmlStructureUpdateResourceName">Full qualified file name</param>
        protected override void GetXmlStructurePath(out FileInfo xmlStructureUpdateFile, out string fullQualifiedXmlStructureUpdateResourceName)
        {
            // No file on disk is used; the data model is read only from the embedded resource
            // named below.
            xmlStructureUpdateFile = null;

            // Resource name is this class's namespace plus the file name, so moving the class to
            // another namespace or renaming the embedded file breaks the lookup.
            fullQualifiedXmlStructureUpdateResourceName = this.GetType().Namespace + @"." + dataModelFileName;
        }

        /// <summary>
        /// This method returns a list of all those structure update versions that could not be inserted into the document history table without any doubt.
        /// </summary>
        /// <returns>List of structure update versions</returns>
        protected override ICollection<DocumentStructureUpdateVersionBase> GetConventionalStructureVersions()
        {
            // Every version listed here is applied through its own UpdateStructure code instead of
            // the XML model; removing an entry drops that version's rules and workflows.
            List<DocumentStructureUpdateVersionBase> conventionalList = new List<DocumentStructureUpdateVersionBase>();
            conventionalList.Add(new Version10001());
            conventionalList.Add(new Version10005());
#if CE_STEPS_OF_ANOTHER_VERSION // Version10006/20038/20055 (out, csproj): tracing templates and device types this version lacks
            conventionalList.Add(new Version10006());
#endif
            conventionalList.Add(new Version10008());
            conventionalList.Add(new Version10009());
            conventionalList.Add(new Version10010());
            conventionalList.Add(new Version10012());
            conventionalList.Add(new Version10016());
            conventionalList.Add(new Version10018());
            conventionalList.Add(new Version10019());
            conventionalList.Add(new Version10020());
            conventionalList.Add(new Version10021());
            conventionalList.Add(new Version10022());
            conventionalList.Add(new Version10024());
            conventionalList.Add(new Version20004());
            conventionalList.Add(new Version20005());
            conventionalList.Add(new Version20009());
            conventionalList.Add(new Version20010());
            conventionalList.Add(new Version20014());
            conventionalList.Add(new Version20015());
            conventionalList.Add(new Version20022());
            conventionalList.Add(new Version20025());
            conventionalList.Add(new Version20026());
            conventionalList.Add(new Version20027());
            conventionalList.Add(new Version20028());
            conventionalList.Add(new Version20031());
            conventionalList.Add(new Version20032());
            conventionalList.Add(new Version20034());
#if CE_STEPS_OF_ANOTHER_VERSION
            conventionalList.Add(new Version20038());
#endif
            conventionalList.Add(new Version20039());
            conventionalList.Add(new Version20040());
            conventionalList.Add(new Version20042());
            conventionalList.Add(new Version20043());
            conventionalList.Add(new Version20044());
            conventionalList.Add(new Version20045());
            conventionalList.Add(new Version20047());
            conventionalList.Add(new Version20050());
            conventionalList.Add(new Version20051());
            conventionalList.Add(new Version20052());
            conventionalList.Add(new Version20053());
            conventionalList.Add(new Version30001());
            conventionalList.Add(new Version30002());
            conventionalList.Add(new Version40001());
            conventionalList.Add(new Version50001());

            return conventionalList;
        }

        /// <summary>
        /// This method attaches the event methods corresponding to the several structure update versions (opportunity to execute additional/update procedures before or after executing the 
        /// update of the data model)
        /// </summary>
        /// <param name="versionEvents">List of version events</param>
        protected override void AttachVersionEvents(IDictionary<Version, XmlBasedStructureVersionEvents> versionEvents)
        {
            // Each key must exist in versionEvents, otherwise the indexer throws; the versions
            // hooked here differ from the conventional list, so these run around the XML-based
            // steps.
            Version version = new Version(1, 0, 11);
            // Before handlers run ahead of that version's XML structure change, After handlers
            // once it has been applied.
            versionEvents[version].BeforeStructureUpdate += V10011_BeforeStructureUpdate;

            version = new Version(1, 0, 14);
            versionEvents[version].AfterStructureUpdate += V10014_AfterStructureUpdate;

            version = new Version(1, 0, 17);
            versionEvents[version].BeforeStructureUpdate += V10017_BeforeStructureUpdate;

            version = new Version(2, 0, 1);
            versionEvents[version].AfterStructureUpdate += V20001_AfterStructureUpdate;

            version = new Version(2, 0, 2);
            versionEvents[version].AfterStructureUpdate += V20002_AfterStructureUpdate;

            version = new Version(2, 0, 11);
            versionEvents[version].AfterStructureUpdate += V20011_AfterStructureUpdate;

            version = new Version(2, 0, 16);
            versionEvents[version].BeforeStructureUpdate += V20016_BeforeStructureUpdate;

            version = new Version(2, 0, 19);
            versionEvents[version].BeforeStructureUpdate += V20019_BeforeStructureUpdate;

            version = new Version(2, 0, 20);
            versionEvents[version].AfterStructureUpdate += V20020_AfterStructureUpdate;

            version = new Version(2, 0, 24);
            versionEvents[version].AfterStructureUpdate += V20024_AfterStructureUpdate;

#if CE_STEPS_OF_ANOTHER_VERSION
            version = new Version(2, 0, 55);
            versionEvents[version].AfterStructureUpdate += V20055_AfterStructureUpdate;
#endif
        }

        /// <summary>
        /// Do some corrections for device class records that were added with an update, because the DeviceTypeID column do not have a value
        /// </summary>
        private void V20024_AfterStructureUpdate(object sender, XmlBasedStructureVersionEventArgs e)
        {
            Autodesk.Map.IM.Modules.Electric.Common.API.DeviceClasses deviceClasses = new Autodesk.Map.IM.Modules.Electric.Common.API.DeviceClasses(TBConnection);

            // Set the missing device type values of record in TB_DEVC_CLASS table
            foreach (Autodesk.Map.IM.Modules.Electric.Common.API.DeviceClass deviceClass in deviceClasses)
            {
                // A DeviceTypeID of 0 marks a record left without a type by the update; only those
                // get 5, records that already have a type are left alone.
                if (deviceClass.DeviceTypeID == 0)
                {
                    deviceClass.DeviceTypeID = 5;
                    // Each fixed record is written back on its own, so an exception part way
                    // leaves earlier records already updated.
                    deviceClass.Update();
                }
            }
        }

#if CE_STEPS_OF_ANOTHER_VERSION
        /// <summary>
        /// Removes duplicates on Electric Helper after DM update
        /// </summary>
        private void V20055_AfterStructureUpdate(object sender, XmlBasedStructureVersionEventArgs e)
        {
            // The version object is created fresh and bound to this plug-in with Init before
            // UpdateStructure, since it works through the plug-in's connection; the same pattern
            // holds for the handlers below.
            Version20055 structureVersion = new Version20055();
            structureVersion.Init(this);
            structureVersion.UpdateStructure();
        }
#endif

        /// <summary>
        /// Add the ElCE datamodel specific tools and menu structures into the document
        /// </summary>
        private void V20020_AfterStructureUpdate(object sender, EventArgs e)
        {
            Version20020 structureVersion = new Version20020();
            structureVersion.Init(this);
            structureVersion.UpdateStructure();
        }

        /// <summary>
        /// Move conductor layouts to point features and place them inside the CE datamodel
        /// </summary>
        private void V20019_BeforeStructureUpdate(object sender, EventArgs e)
        {
            Version20019 structureVersion = new Version20019();
            structureVersion.Init(this);
            structureVersion.UpdateStructure();
        }

        /// <summary>
        /// Scale the conductor layer to match the CE preferences
        /// </summary>
        private void V20016_BeforeStructureUpdate(object sender, EventArgs e)
        {
            Version20016 structureVersion = new Version20016();
            structureVersion.Init(this);
            structureVersion.UpdateStructure();
        }

        /// <summary>
        /// Copy the conductor layout for in cable splicedevices to the structure class
        /// </summary>
        private void V20011_AfterStructureUpdate(object sender, EventArgs e)
        {
            Version20011 structureVersion = new Version20011();
            structureVersion.Init(this);
            structureVersion.UpdateStructure();
        }

        /// <summary>
        /// Move the octet define for the Crosssection label to the structure point feature class and remap it to the new structure classes
        /// </summary>
        private void V20002_AfterStructureUpdate(object sender, EventArgs e)
        {
            Version20002 structureVersion = new Version20002();
            structureVersion.Init(this);
            structureVersion.UpdateStructure();
        }

        /// <summary>
        /// Set the correct definition for structure classes and remap the anchor point to the structure class
        /// </summary>
        private void V20001_AfterStructureUpdate(object sender, EventArgs e)
        {
            Version20001 structureVersion = new Version20001();
            structureVersion.Init(this);
            structureVersion.UpdateStructure();
        }

        /// <summary>
        /// Remap the symbolization and tools to the latest structure classes after an update
        /// </summary>
        private void V10017_BeforeStructureUpdate(object sender, EventArgs e)
        {
            Version10017 structureVersion = new Version10017();
            structureVersion.Init(this);
            structureVersion.UpdateStructure();
        }

        /// <summary>
        /// Delete all old structure classes after an update
        /// </summary>
        private void V10014_AfterStructureUpdate(object sender, EventArgs e)
        {
            Version10014 structureVersion = new Version10014();
            structureVersion.Init(this);
            structureVersion.UpdateStructure();
        }

        /// <summary>
        /// Create structure classes and a relationship to the device class to use decoupled from the old device classes.
        /// </summary>
        private void V10011_BeforeStructureUpdate(object sender, EventArgs e)
        {
            Version10011 structureVersion = new Version10011();
            structureVersion.Init(this);
            structureVersion.UpdateStructure();
        }

        /// <summary>
        /// Event that is invoked when TBConnection.MetaTablesLoaded event occurs.
        /// </summary>
        /// <param name="sender">Sender identifier</param>
        /// <param name="e">Event arguments</param>
        private void Connection_MetaTablesLoadedElectricHelper(object sender, EventArgs e)
        {
            // Uses the connection's map logic when one exists, otherwise creates one for this
            // connection, so the helper always gets a map logic.
            ElectricHelper helper = new ElectricHelper(null, TBConnection, TBConnection.GetMapLogic() ?? MapLogicService.GetInstance().CreateMapLogic(null, TBConnection));
            helper.ModuleName = Resources.ModuleName;
            CEFeatureFetcher.GetInstance(TBConnection);
        }

        /// <summary>
        /// Initialize the connection class after loading it and do some checks
        /// </summary>
        public override void Init()
        {
            // Base initialisation has to run first because it provides TBConnection; with no
            // connection there is nothing to check.
            base.Init();

            if (TBConnection == null) return;

            // Check if structure was updated 
            bool isUndergroundDataModelLoaded = false;
            // Selects a constant 1 per TB_VERSION row whose DATA_MODEL_CODE matches this module;
            // any row at all means the model is present.
            Query query = new Query();
            query.Select(Expression.Constant(1)).
                From(new QTable("TB_VERSION"))
                .Where(new QField(@"DATA_MODEL_CODE") == DataModelCode);

            // The loop only tests for existence, so one row or many give the same result and no
            // row leaves the flag false.
            foreach (Record record in query.Execute(TBConnection))
            {
                isUndergroundDataModelLoaded = true;
            }

            if (isUndergroundDataModelLoaded)
            {
                UserTagKey electricHelperUserTagKey = new UserTagKey(typeof(Electric.Common.IElectricHelper));
                // The helper is set up only when no IElectricHelper tag is stored yet, so a
                // connection that already has one is not given a second.
                if (!TBConnection.UserTags.TryGetValue(electricHelperUserTagKey, out Electric.Common.IElectricHelper userTag))
                {
                    ElectricHelper helper = new ElectricHelper(null, TBConnection, TBConnection.GetMapLogic() ?? MapLogicService.GetInstance().CreateMapLogic(null, TBConnection));
                    helper.ModuleName = Resources.ModuleName;
                    CEFeatureFetcher.GetInstance(TBConnection);
                    TopologySearchTemplatesFactory.GetInstance(TBConnection);
                    // Unsubscribe then subscribe so repeated Init calls attach the handler once,
                    // and the helper and fetcher are set up again after meta tables reload.
                    TBConnection.MetaTablesLoaded -= Connection_MetaTablesLoadedElectricHelper;
                    TBConnection.MetaTablesLoaded += Connection_MetaTablesLoadedElectricHelper;
                }
            }

        } // Init()

        #endregion Methods
    }
}
