/*
 * NA version of the web electric explorer fly-in: it supplies NA explorer functions and map
 * commands, its own main page, and separate Pole and Tower containers for EL_POLE and EL_TOWER,
 * which are taken out of the structures container. On load it registers itself with the
 * connection's ElectricHelper, where the NA options page looks it up. Image updaters hook
 * feature-class events so that changes to segment conductors, conductor classes or structural
 * classes re-apply images to every item in the Pole and Tower containers. Settings are stored with
 * document scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.CommandRegistry.API.Util;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Settings;
using log4net;
using Autodesk.Map.IM.Modules.Electric.Common.NARules;
using Autodesk.Map.IM.Modules.Electric.Common.Settings;
using JetBrains.Annotations;
#pragma warning disable 618

namespace Autodesk.Map.IM.Modules.ElectricNA.Forms
{
    public class WebElectricExplorerDocumentFlyIn : Electric.Common.Forms.WebElectricExplorerDocumentFlyIn
    {
        /// <summary>
        /// Initialistion of the logger support
        /// </summary>
        static readonly ILog Log = LogManager.GetLogger(typeof(WebElectricExplorerDocumentFlyIn));

        #region Fields

        /// <summary>
        /// Created on the first read of EEFunctions and reused, so the map commands and the image
        /// updates share one instance.
        /// </summary>
        private ElectricExplorerFunctions eeFunctions;

        #endregion

		/// <summary>
		/// Java script handler functions that deserves/consumes navigation events
		/// from HTML pages.
		/// </summary>
		[NotNull]
		protected override Electric.Common.ElectricExplorerFunctions EEFunctions
        {
            get
            {
                if (this.eeFunctions == null)
                {
                    this.eeFunctions = new ElectricExplorerFunctions(this.Document);
                }

                return this.eeFunctions;
            }
        }

        protected override void RegisterMapCommands()
        {
            // The cast holds because the EEFunctions getter only ever creates the NA
            // ElectricExplorerFunctions.
            this.MapCommands = new NAMapCommands(this.Document, (ElectricExplorerFunctions)this.EEFunctions);
            this.MapCommands.RegisterMapCommands();
        }

        #region Methods

        /// ***********************************************************
        /// WebGUI methods
        /// ***********************************************************
        /// 
        /// The default page that no highest conductor is defined/chosen.
        /// Must be overridden, if another default page should shown. 
        /// 

        [NotNull]
        public override string MainPage
        {
            get
            {
                return "ElectricExplorer.aspx"; 
            }
        }

        protected override void WebElectricExplorerDocumentFlyIn_Load(object sender, EventArgs e)
        {
            ElectricHelper helper = ElectricHelper.GetInstance(this.Document.Connection);
            // Registered before the base load runs, so during that call and afterwards the helper
            // already refers to this fly-in.
            helper.ElectricExplorer = this;
  
            base.WebElectricExplorerDocumentFlyIn_Load(sender, e);
        }

        protected override void StoreElectricSettings()
        {
            // Document scope here, unlike the all-users scope that the options page saves.
            ElectricNASettings.GetInstance(this.Document.Connection, Dependency.Document).Save(Dependency.Document);           
        }

        protected override void OnSelectFromTrace()
        {
            // Starts a map interaction, passing ToolBtnHandler_Interaction as the handler and the
            // functions' SelectFromTrace as the function.
            this.Document.ApplicationObject.Interaction(new InteractionEventHandler(this.ToolBtnHandler_Interaction), new ElectricExplorerFunction(this.EEFunctions.SelectFromTrace));
        }

        

        /// ***********************************************************
        /// Logic/Business rules methods  datagrid/Treeview
        /// ***********************************************************
        protected override void InitFeatureContainers()
        {
            // initImageUpdater reads the Conductor and Structural containers, which must already
            // exist when this runs; the Pole and Tower containers its handlers refresh are added
            // by the two calls before it.
            this.initPoleContainer();
            this.initTowerContainer();
            this.initImageUpdater();
        }

        /// <summary>
        /// Initialize the Structures Container
        /// </summary>
        protected override void initStructuresContainer()
        {
            IList<FeatureClass> structClasses = StructuralNode.GetStructuralNodeFeatureClasses(this.Document.Connection);

            // Pole and tower features get their own containers below, so they are removed here to
            // keep them out of the structures list; Remove does nothing if a class is absent.
            structClasses.Remove(this.Document.Connection.FeatureClasses.Get("EL_POLE"));
            structClasses.Remove(this.Document.Connection.FeatureClasses.Get("EL_TOWER"));

            base.initStructuresContainer(structClasses);
        }

        private void initPoleContainer()
        {
            string title = Resources.FeatureContainerTitle_Pole;

            // The key "Pole" is what PoleImageUpdater_FeatureClass and the profile in InitProfiles
            // use to find this container.
            FeatureContainerWeb poleContainer = this.AddNewContainer("Pole", title);
            poleContainer.Document = this.Document;
            FeatureClass poleFC = this.Document.Connection.FeatureClasses.Get("EL_POLE");
            poleContainer.FeatureClasses = new FeatureClass[] { poleFC };
            poleContainer.HasFeatureImage = true;
            //First - Build the grid colums
            SetColumnsVisible(poleContainer, "FID", "NAME_NUMBER", "MODELFC_SELECTOR", "FID_TEMPLATE", "FID_EXTENDED_TEMPLATE");
        }

        private void initTowerContainer()
        {
            string title = Resources.FeatureContainerTitle_Tower;

            // Same setup as the pole container, keyed "Tower" for TowerImageUpdater_FeatureClass.
            FeatureContainerWeb towerContainer = this.AddNewContainer("Tower", title);
            towerContainer.Document = this.Document;
            FeatureClass towerFC = this.Document.Connection.FeatureClasses.Get("EL_TOWER");
            towerContainer.FeatureClasses = new FeatureClass[] { towerFC };
            towerContainer.HasFeatureImage = true;

            //First - Build the grid colums
            SetColumnsVisible(towerContainer, "FID", "NAME_NUMBER", "MODELFC_SELECTOR", "FID_TEMPLATE", "FID_EXTENDED_TEMPLATE");
        }

        private void initImageUpdater()
        {
            // Segment conductors hook insert, delete and update; the conductor and structural
            // classes below hook only insert and delete.
            FeatureClass fcSegment = this.Document.Connection.FeatureClasses.Get("EL_SEGMENT_CONDUCTOR");
            fcSegment.Inserted += PoleImageUpdater_FeatureClass;
            fcSegment.Deleted += PoleImageUpdater_FeatureClass;
            fcSegment.Updated += PoleImageUpdater_FeatureClass;

            fcSegment.Inserted += TowerImageUpdater_FeatureClass;
            fcSegment.Deleted += TowerImageUpdater_FeatureClass;
            fcSegment.Updated += TowerImageUpdater_FeatureClass;

            // Every class in these containers gets both handlers, so one insert or delete
            // refreshes images for all pole and tower items.
            foreach (FeatureClass fc in this.Containers["Conductor"].FeatureClasses)
            {
                fc.Deleted += PoleImageUpdater_FeatureClass;
                fc.Inserted += PoleImageUpdater_FeatureClass;

                fc.Deleted += TowerImageUpdater_FeatureClass;
                fc.Inserted += TowerImageUpdater_FeatureClass;
            }
            foreach (FeatureClass fc in this.Containers["Structural"].FeatureClasses)
            {
                fc.Deleted += TowerImageUpdater_FeatureClass;
                fc.Inserted += TowerImageUpdater_FeatureClass;

                fc.Deleted += PoleImageUpdater_FeatureClass;
                fc.Inserted += PoleImageUpdater_FeatureClass;
            }
        }

        protected override void InitProfiles()
        {
            // The names are container keys; "Pole" and "Tower" match the containers added above.
            this.AddProfile(Resources.DefaultProfileName_Transmission, new string[] { "Segment", "Conductor", "Devices", "Pole", "Tower", "Structural" });
        }

        private void PoleImageUpdater_FeatureClass(object sender, EventArgs e)
        {
            // Re-applies the image for every item in the Pole container regardless of which
            // feature changed, so the work grows with the number of listed poles.
            try
            {
                IFeatureContainer poleContainer = this.Containers["Pole"];

                foreach (FeaturePropertyItem item in poleContainer.Items)
                {
                    Log.DebugFormat("Update image for Pole {0}", item.Feature.FID);

                    this.EEFunctions.FeatureImageApply_Pole(item);
                }
            }
            catch (ElectricException elex)
            {
                // Only ElectricException is caught and shown in a message box; other exceptions
                // reach whatever raised the feature-class event.
                ElectricHelper.GetInstance(this.Document.Connection).ShowExceptionMessageBox(elex);
            }
        }

        private void TowerImageUpdater_FeatureClass(object sender, EventArgs e)
        {
            try
            {
                // Same full refresh as the pole handler, for the Tower container.
                IFeatureContainer towerContainer = this.Containers["Tower"];

                foreach (FeaturePropertyItem item in towerContainer.Items)
                {
                    Log.DebugFormat("Update image for Tower {0}", item.Feature.FID);

                    this.EEFunctions.FeatureImageApply_Tower(item);
                }
            }
            catch (ElectricException elex)
            {
                ElectricHelper.GetInstance(this.Document.Connection).ShowExceptionMessageBox(elex);
            }
        }

        /// <summary>
        /// init Menu and ModifyRules, with common functions for Rangemarks and ElectricExplorer
        /// </summary>
        protected override void InitMenu()
        {
            // The menu is extended twice, first from this fly-in and then from the explorer
            // functions.
            this.ExtendMenu(this);
            this.ExtendMenu(this.EEFunctions);
        }

        #endregion
    }
}
