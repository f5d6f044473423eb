using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.ElectricNA;
using Autodesk.Map.IM.Modules.ElectricNA.API;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Autodesk.Map.IM.Modules.ElectricNA.Tracing;
using Autodesk.Map.IM.Update;
using Version = System.Version;
using Record = Autodesk.Map.IM.Data.DAL.Queries.Record;
using UserTagKey = Autodesk.Map.IM.Data.Doc.UserTagKey;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
	public class ElectricNAUpdatePlugIn
		: XmlBasedDocumentStructureUpdatePlugIn
	{
		private const string dataModelFileName = "ElectricNADataModel.genx.gz";

		public override string CaptionPrefixFallback
		{
			get
			{
				return "EL NA ";
			}
		}

		/// <summary>
		/// Runs the base compatibility check first; only when that passes are the other selected
		/// plug-ins scanned, so any error message from the base check is kept as it is.
		/// </summary>
		public override bool IsCompatible(List<DocumentStructureUpdatePlugIn> updatePlugIns, out string errorMessage)
		{
			bool isCompatible = base.IsCompatible(updatePlugIns, out errorMessage);

			if (isCompatible)
			{
				foreach (DocumentStructureUpdatePlugIn plugIn in updatePlugIns)
				{
					// A plug-in with data model code 2.7.0 in the same selection makes this one
					// incompatible; the error message says both electric modules were selected for
					// one document. The first match returns at once.
					if (plugIn.DataModelCode.Equals(new DMCodeNumber(2, 7, 0)))
					{
						errorMessage = Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.ErrorMessageBothElectricModulesInSameDocumentSelected;
						return false;
					}
				}
			}

			return isCompatible;
		}

		#region IDataModelStructureUpdatePlugIn Members

		/// <summary>
		/// The structure definition is read only from an embedded resource. The file output is
		/// always null, and the resource name is this type's namespace plus the data model file
		/// name.
		/// </summary>
		protected override void GetXmlStructurePath(out FileInfo xmlStructureUpdateFile,
			out string fullQualifiedXmlStructureUpdateResourceName)
		{
			xmlStructureUpdateFile = null;
			fullQualifiedXmlStructureUpdateResourceName = GetType().Namespace + "." + dataModelFileName;
		}

		/// <summary>
		/// The order of this list is the order the conventional steps are handed to the base class.
		/// A new step belongs at its version position, after the step for the version before it.
		/// </summary>
		protected override ICollection<DocumentStructureUpdateVersionBase> GetConventionalStructureVersions()
		{
			List<DocumentStructureUpdateVersionBase> dataModelUpdaters =
				new List<DocumentStructureUpdateVersionBase>()
				{
					new Version10001(),
					new Version10002(),
					new Version10004(),
					new Version10009(),
					new Version10011(),
					new Version10012(),
					new Version10013(),
					new Version20001(),
					new Version20002(),
					new Version20003(),
					new Version20004(),
					new Version20006(),
					new Version20008(),
					new Version20009(),
					new Version20010(),
					new Version20013(),
					new Version20014(),
					new Version20016(),
					new Version20018(),
					new Version20019(),
					new Version20020(),
					new Version20022(),
					new Version20027(),
					new Version30002(),
					new Version30006(),
					new Version30007(),
					new Version30009(),
					new Version30010(),
					new Version30014(),
					new Version30015(),
					new Version30022(),
					new Version30025(),
					new Version30026(),
					new Version30031(),
					new Version30032(),
					new Version30034(),
#if NA_STEPS_OF_ANOTHER_VERSION // left out of the build (csproj): tracing templates this version lacks
					new Version30038(),
#endif
					new Version30039(),
					new Version30040(),
					new Version30042(),
					new Version30043(),
					new Version30044(),
					new Version30046(),
					new Version30049(),
					new Version30052(),
					new Version30053(),
					new Version40001(),
					new Version40002(),
					new Version50001(),
					new Version60001(),
				};
			return dataModelUpdaters;
		}

		/// <summary>
		/// The indexer is used without a presence check, so each target version here must already
		/// have an entry in the dictionary, or the lookup throws. Before handlers run ahead of that
		/// version's XML structure update, After handlers run once it has finished.
		/// </summary>
		protected override void AttachVersionEvents(IDictionary<Version, XmlBasedStructureVersionEvents> versionEvents)
		{
			var targetVersion100 = new Version(1, 0, 0);
			versionEvents[targetVersion100].AfterStructureUpdate += new EventHandler<XmlBasedStructureVersionEventArgs>(V10000_AfterStructureUpdate);

			var targetVersion103 = new Version(1, 0, 3);
			versionEvents[targetVersion103].BeforeStructureUpdate += new EventHandler<XmlBasedStructureVersionEventArgs>(V10003_BeforeStructureUpdate);

			var targetVersion205 = new Version(2, 0, 5);
			versionEvents[targetVersion205].BeforeStructureUpdate += new EventHandler<XmlBasedStructureVersionEventArgs>(V20005_BeforeStructureUpdate);

			var targetVersion211 = new Version(2, 0, 11);
			versionEvents[targetVersion211].BeforeStructureUpdate += new EventHandler<XmlBasedStructureVersionEventArgs>(V20011_BeforeStructureUpdate);

			var targetVersion217 = new Version(2, 0, 17);
			versionEvents[targetVersion217].AfterStructureUpdate += new EventHandler<XmlBasedStructureVersionEventArgs>(V20017_AfterStructureUpdate);

			var targetVersion225 = new Version(2, 0, 25);
			versionEvents[targetVersion225].AfterStructureUpdate += new EventHandler<XmlBasedStructureVersionEventArgs>(V20025_AfterStructureUpdate);

			var targetVersion301 = new Version(3, 0, 1);
			versionEvents[targetVersion301].BeforeStructureUpdate += new EventHandler<XmlBasedStructureVersionEventArgs>(V30001_BeforeStructureUpdate);

			var targetVersion303 = new Version(3, 0, 3);
			versionEvents[targetVersion303].AfterStructureUpdate += new EventHandler<XmlBasedStructureVersionEventArgs>(V30003_AfterStructureUpdate);

			var targetVersion304 = new Version(3, 0, 4);
			versionEvents[targetVersion304].AfterStructureUpdate += new EventHandler<XmlBasedStructureVersionEventArgs>(V30004_AfterStructureUpdate);

			var targetVersion311 = new Version(3, 0, 11);
			versionEvents[targetVersion311].AfterStructureUpdate += new EventHandler<XmlBasedStructureVersionEventArgs>(V30011_AfterStructureUpdate);

			var targetVersion316 = new Version(3, 0, 16);
			versionEvents[targetVersion316].BeforeStructureUpdate += new EventHandler<XmlBasedStructureVersionEventArgs>(V30016_BeforeStructureUpdate);

			var targetVersion319 = new Version(3, 0, 19);
			versionEvents[targetVersion319].BeforeStructureUpdate += new EventHandler<XmlBasedStructureVersionEventArgs>(V30019_BeforeStructureUpdate);

			var targetVersion320 = new Version(3, 0, 20);
			versionEvents[targetVersion320].AfterStructureUpdate += new EventHandler<XmlBasedStructureVersionEventArgs>(V30020_AfterStructureUpdate);

			var targetVersion324 = new Version(3, 0, 24);
			versionEvents[targetVersion324].AfterStructureUpdate += new EventHandler<XmlBasedStructureVersionEventArgs>(V30024_AfterStructureUpdate);

			var targetVersion327 = new Version(3, 0, 27);
			versionEvents[targetVersion327].BeforeStructureUpdate += new EventHandler<XmlBasedStructureVersionEventArgs>(V30027_BeforeStructureUpdate);

			var targetVersion350 = new Version(3, 0, 50);
			versionEvents[targetVersion350].AfterStructureUpdate += new EventHandler<XmlBasedStructureVersionEventArgs>(V30050_AfterStructureUpdate);

			var targetVersion403 = new Version(4, 0, 3);
			versionEvents[targetVersion403].AfterStructureUpdate += new EventHandler<XmlBasedStructureVersionEventArgs>(V40003_AfterStructureUpdate);
		}

		/// <summary>
		/// Rebuilds the electric elements view once the 4.0.3 structure exists, so the view
		/// reflects the tables and columns of that version.
		/// </summary>
		private void V40003_AfterStructureUpdate(object sender, EventArgs e)
		{
			CreateOrReplaceViews.CreateOrUpdateElectricElementsView(TBConnection);
		}

		private void V30050_AfterStructureUpdate(object sender, EventArgs e)
		{
			Version30050 version = new Version30050();
			version.Init(this);
			version.UpdateStructure();
		}

		private void V30027_BeforeStructureUpdate(object sender, EventArgs e)
		{
			Version30027 version = new Version30027();
			version.Init(this);
			version.UpdateStructure();
		}

		/// <summary>
		/// Every device class still at type 0 after the 3.0.24 update is moved to type 5. Classes
		/// with any other type keep it, and each changed class is saved on its own.
		/// </summary>
		private void V30024_AfterStructureUpdate(object sender, EventArgs e)
		{
			Electric.Common.API.DeviceClasses deviceClasses = new Electric.Common.API.DeviceClasses(TBConnection);
			foreach (Electric.Common.API.DeviceClass deviceClass in deviceClasses)
			{
				if (deviceClass.DeviceTypeID == 0)
				{
					deviceClass.DeviceTypeID = 5;
					deviceClass.Update();
				}
			}
		}

		private void V30020_AfterStructureUpdate(object sender, EventArgs e)
		{
			Version30020 version = new Version30020();
			version.Init(this);
			version.UpdateStructure();
		}

		private void V30019_BeforeStructureUpdate(object sender, EventArgs e)
		{
			Version30019 version = new Version30019();
			version.Init(this);
			version.UpdateStructure();
		}

		private void V30016_BeforeStructureUpdate(object sender, EventArgs e)
		{
			Version30016 version = new Version30016();
			version.Init(this);
			version.UpdateStructure();
		}

		private void V30011_AfterStructureUpdate(object sender, EventArgs e)
		{
			Version30011 version = new Version30011();
			version.Init(this);
			version.UpdateStructure();
		}

		private void V30004_AfterStructureUpdate(object sender, EventArgs e)
		{
			Version30004 version = new Version30004();
			version.Init(this);
			version.UpdateStructure();
		}

		private void V30003_AfterStructureUpdate(object sender, EventArgs e)
		{
			Version30003 version = new Version30003();
			version.Init(this);
			version.UpdateStructure();
		}

		private void V30001_BeforeStructureUpdate(object sender, EventArgs e)
		{
			Version30001 version = new Version30001();
			version.Init(this);
			version.UpdateStructure();
		}

		private void V20025_AfterStructureUpdate(object sender, EventArgs e)
		{
			Version20025 version = new Version20025();
			version.Init(this);
			version.UpdateStructure();
		}

		private void V20017_AfterStructureUpdate(object sender, EventArgs e)
		{
			Version20017 version = new Version20017();
			version.Init(this);
			version.UpdateStructure();
		}

		private void V20011_BeforeStructureUpdate(object sender, EventArgs e)
		{
			Version20011 version = new Version20011();
			version.Init(this);
			version.UpdateStructure();
		}

		private void V20005_BeforeStructureUpdate(object sender, EventArgs e)
		{
			Version20005 version = new Version20005();
			version.Init(this);
			version.UpdateStructure();
		}

		/// <summary>
		/// This is the only handler typed with the XML event args; the others take plain EventArgs.
		/// All of them create the version step, bind it to this plug-in and run its structure
		/// update.
		/// </summary>
		private void V10003_BeforeStructureUpdate(object sender, XmlBasedStructureVersionEventArgs e)
		{
			Version10003 version = new Version10003();
			version.Init(this);
			version.UpdateStructure();
		}

		private void V10000_AfterStructureUpdate(object sender, EventArgs e)
		{
			Version10000 version = new Version10000();
			version.Init(this);
			version.UpdateStructure();
		}

		/// <summary>
		/// Runs whenever the connection reloads its meta tables and builds a new electric helper
		/// with the module name. An existing map logic is reused; one is created only when the
		/// connection has none.
		/// </summary>
		private void Connection_MetaTablesLoadedElectricHelper(object sender, EventArgs e)
		{
			if (TBConnection == null)
			{
				// The handler is attached only while a connection exists, so a null connection
				// here breaks that assumption and stops the reload with an exception.
				throw new InvalidOperationException("TBConnection cannot be null");
			}
			MapLogic mapLogic = TBConnection.GetMapLogic() ?? MapLogicService.GetInstance().CreateMapLogic(null, TBConnection);
			ElectricHelper electricHelper = new ElectricHelper(null, TBConnection, mapLogic);
			electricHelper.ModuleName = Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.ModuleName;
		}

		#endregion IDataModelStructureUpdatePlugIn Members

		#region PlugIn Members

		/// <summary>
		/// Does nothing more than the base initialisation when there is no connection, because the
		/// TB_VERSION query needs one.
		/// </summary>
		public override void Init()
		{
			base.Init();
			if (TBConnection == null)
			{
				return;
			}

			bool isElectricModelInstalled = false;

			// a query on the TB_VERSION to check for this plug-in's data model code
			foreach (Record record in new Query()
				.Select(Expression.Constant(1, DbDataType.Int32))
				.From(new QTable("TB_VERSION"))
				.Where(new QField("DATA_MODEL_CODE") == (object)DataModelCode)
				.Execute(TBConnection))
			{
				// Any returned row marks this data model as installed; the selected constant is
				// never read.
				isElectricModelInstalled = true;
			}

			if (isElectricModelInstalled)
			{
				//Register only if the electric datamodel already exists
				UserTagKey key = new UserTagKey(typeof(IElectricHelper));
				IElectricHelper electricHelper;
				// The helper is only created when the connection holds no IElectricHelper under
				// this key, so a second Init on the same connection builds nothing new.
				if (!TBConnection.UserTags.TryGetValue(key, out electricHelper))
				{
					MapLogic mapLogic = TBConnection.GetMapLogic() ?? MapLogicService.GetInstance().CreateMapLogic(null, TBConnection);
					ElectricHelper helper = new ElectricHelper(null, TBConnection, mapLogic);
					helper.ModuleName = Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.ModuleName;
					// The fetcher and the search template factory are created for this connection
					// here, ahead of any later use.
					NAFeatureItemFetcher.GetInstance(TBConnection);
					TopologySearchTemplatesFactory.GetInstance(TBConnection);

					// Detaching before attaching keeps the reload handler attached only once, even
					// when Init runs again on the same connection.
					TBConnection.MetaTablesLoaded -= new EventHandler(Connection_MetaTablesLoadedElectricHelper);
					TBConnection.MetaTablesLoaded += new EventHandler(Connection_MetaTablesLoadedElectricHelper);
				}
			}
		}

		#endregion PlugIn Members
	}
}
