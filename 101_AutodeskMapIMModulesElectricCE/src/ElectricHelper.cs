/*
 * Specializes the shared electric helper for this module. It maps duct-area features onto their
 * owning duct for the explorer, and gathers a duct together with its cross-section ducts and duct
 * areas for highlighting. It also resolves settings, the move-in-cross-section feature rule and
 * two named topologies. Each override works through the Connection supplied at construction, so an
 * instance does its work only when it was built with a connection.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using log4net;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using Autodesk.Map.IM.Settings;

namespace Autodesk.Map.IM.Modules.ElectricCE
{
	/// <inheritdoc cref="Autodesk.Map.IM.Modules.Electric.Common.ElectricHelper" />
	internal class ElectricHelper : Electric.Common.ElectricHelper
	{
		/// <inheritdoc cref="Autodesk.Map.IM.Modules.Electric.Common.ElectricHelper" />
		[Obsolete("Use the constructor with Application instance.", true)]
		public ElectricHelper(TBConnection connection, MapLogic mapLogic)
			: base(connection, mapLogic)
		{
		}
		/// <inheritdoc cref="Autodesk.Map.IM.Modules.Electric.Common.ElectricHelper" />
		public ElectricHelper(Autodesk.Map.IM.Forms.Application application, TBConnection connection, MapLogic mapLogic)
			: base(application, connection, mapLogic)
		{
		}

		/// <inheritdoc cref="Autodesk.Map.IM.Modules.Electric.Common.ElectricHelper.GetInstance(TBConnection)" />
		[NotNull]
		public new static ElectricHelper GetInstance([NotNull] TBConnection connection)
		{
			// The explicit cast throws InvalidCastException if the instance that the base class
			// returns for this connection is not of this subclass.
			return (ElectricHelper)Electric.Common.ElectricHelper.GetInstance(connection);
		}

		/// <inheritdoc cref="Autodesk.Map.IM.Modules.Electric.Common.ElectricHelper.GetAllRepresentingFeatureItems" />
		protected override List<IFeatureItem> GetAllRepresentingFeatureItems([NotNull]IElectricExplorer electricExplorer,
			[NotNull]Feature feature, out Autodesk.Map.IM.Forms.UserControls.FeatureContainer.IFeatureContainer container)
		{
			// Duct-area features are answered here because they are represented by their duct;
			// every other feature falls through to the base lookup at the end.
			if (API.DuctArea.IsValidFeature(feature))
			{
				// The out container is set before the duct lookup, so callers get the "Duct"
				// container even when the returned list is empty.
				container = ElectricExplorer.Containers["Duct"];

				API.DuctArea ductArea = new API.DuctArea(feature);
				IDuct duct = ductArea.GetDuct();
				if (duct != null)
				{
					return new List<IFeatureItem>(new[] { duct });
				}

				// A duct area whose duct cannot be resolved yields an empty list rather than null.
				return new List<IFeatureItem>(0);
			}

			return base.GetAllRepresentingFeatureItems(electricExplorer, feature, out container);
		}

		#region Highlight

		/// <inheritdoc />
		public override FeatureList GetHighlightFeatures_Duct(ICollection<DynamicPropertyItem> ductFeatureItems)
		{
			FeatureList ret = new FeatureList();

			// The foreach casts each element to FeaturePropertyItem, so any other kind of
			// DynamicPropertyItem in the collection makes the loop throw InvalidCastException.
			foreach (FeaturePropertyItem item in ductFeatureItems)
			{
				Duct duct = new Duct(item.Feature);

				// The result lists the duct first, then its cross-section ducts, then its duct
				// areas. For example, one duct with 2 inner ducts and 3 areas adds 6 features.
				ret.Add(duct.Feature);

				foreach (CrossSectionDuct innerDuct in duct.GetCrossSectionDucts())
				{
					ret.Add(innerDuct.Feature);
				}

				foreach (API.DuctArea ductArea in duct.GetDuctAreas())
				{
					ret.Add(ductArea.Feature);
				}
			}

			return ret;
		}

		#endregion

		/// <inheritdoc cref="Autodesk.Map.IM.Modules.Electric.Common.ElectricHelper.GetElectricSettings" />
		public override IElectricSettings GetElectricSettings(Dependency dependency)
		{
			return Forms.ElectricCESettings.GetInstance(this.Connection, dependency);
		}

		/// <inheritdoc cref="Autodesk.Map.IM.Modules.Electric.Common.ElectricHelper.SuspendFeatureRuleMoveInCrossSection" />
		public override bool SuspendFeatureRuleMoveInCrossSection()
		{
			// Returns whatever SuspendMoveInCrossSection reports;
			// ResumeFeatureRuleMoveInCrossSection takes a bool named baseState, which is where
			// this value goes when the suspension ends.
			CommonFeatureRules featureRules = CommonFeatureRules.GetFeatureRules(this.Connection);
			return featureRules.SuspendMoveInCrossSection();
		}

		/// <inheritdoc cref="Autodesk.Map.IM.Modules.Electric.Common.ElectricHelper.ResumeFeatureRuleMoveInCrossSection" />
		public override void ResumeFeatureRuleMoveInCrossSection(bool baseState)
		{
			CommonFeatureRules featureRules = CommonFeatureRules.GetFeatureRules(this.Connection);
			featureRules.ResumeMoveInCrossSection(baseState);
		}

		/// <inheritdoc cref="Autodesk.Map.IM.Modules.Electric.Common.ElectricHelper.StructureTopology"/>
		[NotNull]
		public override Autodesk.Map.IM.Data.Doc.Topologies.Topology StructureTopology
		{
			get
			{
				// Both topology getters check the connection first, so a helper without one fails
				// with InvalidOperationException instead of a null reference.
				if (this.Connection == null)
				{
					throw new InvalidOperationException("connection not defined");
				}

				return this.Connection.Topologies.Get("EL_STR");
			}
		}

		/// <inheritdoc cref="Autodesk.Map.IM.Modules.Electric.Common.ElectricHelper.ElectricalTopology"/>
		[NotNull]
		public override Autodesk.Map.IM.Data.Doc.Topologies.Topology ElectricalTopology
		{
			get
			{
				if (this.Connection == null)
				{
					throw new InvalidOperationException("connection not defined");
				}

				return this.Connection.Topologies.Get("EL");
			}
		}

		private static readonly ILog Log = LogManager.GetLogger(typeof(ElectricHelper));
	}
}
