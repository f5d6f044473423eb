/*
 * Registers two document-level modal map commands for the North American electric module and
 * supplies the pole and tower containers to the common command base. Each command checks start
 * conditions, opens an ElectricExplorerCommand scope, gets features from the user and hands them
 * to the ElectricExplorerFunctions held by the base class. An OperationCanceledException is caught
 * inside the scope, so a cancel ends the command without an error and the scope is still disposed.
 */
using Autodesk.Map.IM.CommandRegistry.API;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.ElectricNA;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using JetBrains.Annotations;
using System;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    public class NAMapCommands : CommonMapCommands
    {
        /// <summary>
        /// Command identifiers passed to the TBCommand attributes on the two command methods below.
        /// </summary>
        public const string MapCommandELCreateTransmissionConductor = @"ELCreateTransmissionConductor";
        public const string MapCommandELAddExtendedCrossSection = @"ELAddExtendedCrossSection";

        public NAMapCommands([NotNull] Document document, [NotNull] ElectricExplorerFunctions functions) : base(document, functions)
        {
        }

        /// <summary>
        /// Casts the base Functions to the NA type; it relies on the constructor having passed an
        /// ElectricExplorerFunctions to the base.
        /// </summary>
        [NotNull]
        public ElectricExplorerFunctions NAFunctions => (ElectricExplorerFunctions) this.Functions;

        /// <summary>
        /// Picks the Pole or Tower container by case-insensitive class name, so "el_pole" matches
        /// EL_POLE. For any other class the ref container stays as passed in. Returns false in
        /// every case.
        /// </summary>
        protected override bool CreateStructureSpecificImplementation(FeatureClass selectedFc, Feature historyFeatureOrNull, ref IFeatureContainer container)
        {
            if (string.Equals(selectedFc.Name, @"EL_POLE", StringComparison.InvariantCultureIgnoreCase))
            {
                container = this.ElectricHelper.ElectricExplorer.Containers[@"Pole"];
            }
            else if (string.Equals(selectedFc.Name, @"EL_TOWER", StringComparison.InvariantCultureIgnoreCase))
            {
                container = this.ElectricHelper.ElectricExplorer.Containers[@"Tower"];
            }

            return false;
        }

        /// <summary>
        /// Same container choice as above, but decided by feature validity instead of class name.
        /// Pole is tested first, so a feature that passes both checks gets the Pole container.
        /// </summary>
        protected override bool ModuleSpecificDuplicateFeature(Feature feature, ref IFeatureContainer container)
        {
            if (Pole.IsValidFeature(feature))
            {
                container = this.ElectricHelper.ElectricExplorer.Containers[@"Pole"];
            }
            else if (Tower.IsValidFeature(feature))
            {
                container = this.ElectricHelper.ElectricExplorer.Containers[@"Tower"];
            }

            return false;
        }

        [UsedImplicitly]
        [TBCommand(MapCommandELCreateTransmissionConductor, @"MapCommandELCreateTransmissionConductor", TBCommandFlags.CMD_DOCLEVEL, @"{73B25E3E-82A2-4223-A655-C51DE2254AE8}", MapCommandFlags.Modal, false)]
        public void ELCreateTransmissionConductor([CanBeNull] params object[] args)
        {
            // Stops before any prompt is shown when the helper reports that start conditions are
            // not met.
            if (!this.ElectricHelper.CheckActionStartConditions(true))
            {
                return;
            }

            using (new ElectricExplorerCommand(this.ElectricHelper.ElectricExplorer, Resources.CreateConductorLinestringCommandName, true))
            {
                try
                {
                    FeatureClass transmissionConductorFc = this.Document.Connection.FeatureClasses.Get(@"EL_CONDUCTOR");
                    // The user picks one feature of EL_CONDUCTOR. If the prompt throws
                    // OperationCanceledException, control goes to the catch below and nothing is
                    // created.
                    Feature selectedTransmissionLine = this.ElectricHelper.PromptForFeatureFID(transmissionConductorFc);
                    this.NAFunctions.CreateTransmissionConductor(selectedTransmissionLine);
                }
                catch (OperationCanceledException)
                {
                    // Do nothing.
                }
            }
        }

        [UsedImplicitly]
        [TBCommand(MapCommandELAddExtendedCrossSection, @"MapCommandELAddExtendedCrossSection", TBCommandFlags.CMD_DOCLEVEL, @"{1C0400AE-22AD-4e02-A7E7-39FBC5499C57}", MapCommandFlags.Modal, false)]
        public void ELAddExtendedCrossSection([CanBeNull] params object[] args)
        {
            if (!this.ElectricHelper.CheckActionStartConditions(true))
            {
                return;
            }

            using (new ElectricExplorerCommand(this.ElectricHelper.ElectricExplorer, Resources.AddExtendedCrossSectionPoleCommandName, true))
            {   
                try
                {
                    FeatureClass poleFc = this.Document.Connection.FeatureClasses.Get(@"EL_POLE");
                    FeatureClass towerFc = this.Document.Connection.FeatureClasses.Get(@"EL_TOWER");

                    // Selection is limited to the pole and tower classes passed in the array.
                    MapPromptFeatureListResult res = this.ElectricHelper.SelectFeaturesFromMap(new[] { poleFc, towerFc }, null, Resources.MapStandard_SelectObject);
                    // Both a cancelled prompt and an empty selection end the command. Returning
                    // inside the using block still disposes the command scope.
                    if (res.Status == MapPromptStatus.Cancel || res.FeatureList.Count == 0)
                    {
                        return;
                    }

                    this.NAFunctions.AddExtendedCrossSection(res.FeatureList);
                }
                catch (OperationCanceledException)
                {
                    // Do nothing
                }
            }
        }
    }
}
