/*
 * Provides map commands for duct areas and conductors as modal, document-level toolbar commands.
 * Each command is registered through a TBCommand attribute that carries its name constant,
 * resource key and id. The duct-area, offset and multi-conductor commands first check start
 * conditions through ElectricHelper. They then prompt for a feature of EL_DUCT or EL_CONDUCTOR and
 * pass it to the ElectricExplorerFunctions given to the constructor. Labeling, merging and
 * extending call those functions directly, with no check or prompt.
 */
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Forms;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.CommandRegistry.API;

namespace Autodesk.Map.IM.Modules.ElectricCE
{
    /// <summary>
    /// Аннотации команд, вызываемых пользователем
    /// </summary>
    public class CEMapCommands : CommonMapCommands
    {
        public CEMapCommands([NotNull] Document document, [NotNull] ElectricExplorerFunctions functions)
           : base(document, functions)
        {
        }

        [NotNull]
        public ElectricExplorerFunctions CEFunctions
        {
            // The cast depends on the constructor having handed an ElectricExplorerFunctions
            // instance to the base class as Functions.
            get { return (ElectricExplorerFunctions)Functions; }
        }

        /// <summary>
        /// Public so callers can run or refer to the command by the same name the attribute
        /// registers.
        /// </summary>
        public const string MapCommandELCreateDuctArea = "ELCreateDuctArea";
        [UsedImplicitly]
        [TBCommand(
           MapCommandELCreateDuctArea,
           @"MapCommandELCreateDuctArea",
           TBCommandFlags.CMD_DOCLEVEL,
           @"{572DC2BC-2F71-41d5-84B3-511957B3CDEC}", MapCommandFlags.Modal, false)]
        public void ElCreateDuctArea(params object[] parameters)
        {
            // When the start conditions fail, the command ends before any prompt or data change.
            if (!ElectricHelper.CheckActionStartConditions(true))
            {
               return;
            }
           
            // The class is looked up by its fixed name, so the command depends on EL_DUCT existing
            // in the connection.
            FeatureClass clTerm = Document.Connection.FeatureClasses.Get(@"EL_DUCT");
            Feature f = ElectricHelper.PromptForFeatureFID(clTerm);

            CEFunctions.CreateDuctAreaAutomated(f, null);
        }

        public const string MapCommandELDigitizeDuctArea = "ELDigitizeDuctArea";
        [UsedImplicitly]
        [TBCommand(
           MapCommandELDigitizeDuctArea,
           @"MapCommandELDigitizeDuctArea",
           TBCommandFlags.CMD_DOCLEVEL,
           @"{862F84AC-4AC6-4ade-8C12-01E99EFB70FA}", MapCommandFlags.Modal, false)]
        public void ELDigitizeDuctArea(params object[] parameters)
        {
            if (!ElectricHelper.CheckActionStartConditions(true))
            {
               return;
            }
           
            FeatureClass clTerm = Document.Connection.FeatureClasses.Get(@"EL_DUCT");
            Feature f = ElectricHelper.PromptForFeatureFID(clTerm);

            // Uses the same duct prompt as ElCreateDuctArea, but sends the duct to interactive
            // digitizing instead of automated creation.
            CEFunctions.DigitizeDuctArea(f, null);
        }

        public const string MapCommandELOffsetConductor = "ELOffsetConductor";
        [UsedImplicitly]
        [TBCommand(
           MapCommandELOffsetConductor,
           @"MapCommandELOffsetConductor",
           TBCommandFlags.CMD_DOCLEVEL,
           @"{E669E0BF-B617-4CBD-A7D8-00B49E1D6B02}", MapCommandFlags.Modal, false)]
        public void ELOffsetConductor([CanBeNull] params object[] args)
        {
            if (!ElectricHelper.CheckActionStartConditions(true))
            {
               return;
            }
           
            FeatureClass clTerm = Document.Connection.FeatureClasses.Get(@"EL_CONDUCTOR");
            // The pick set is read before the prompt, so OffsetConductor gets the features
            // selected when the command started, along with the chosen conductor.
            FeatureList pickSetFeatures = Document.Map.GetUserPickSetFeatures(false);
            Feature cond = ElectricHelper.PromptForFeatureFID(clTerm);

            CEFunctions.OffsetConductor(cond, pickSetFeatures);
        }

        public const string MapCommandELCreateMultiConductor = "ELCreateMultiConductor";
        [UsedImplicitly]
        [TBCommand(
           MapCommandELCreateMultiConductor, @"MapCommandELCreateMultiConductor",
           TBCommandFlags.CMD_DOCLEVEL,
           @"{BB0AD1EE-B41C-432A-B79A-87E8E968985B}", MapCommandFlags.Modal, false)]
        public void ELCreateMultiConductor([CanBeNull] params object[] args)
        {
            if (!ElectricHelper.CheckActionStartConditions(true))
            {
               return;
            }
           
            FeatureClass clTerm = Document.Connection.FeatureClasses.Get(@"EL_CONDUCTOR");
            Feature cond = ElectricHelper.PromptForFeatureFID(clTerm);

            // The chosen conductor is the only input; the digitizing itself happens inside
            // DigitizeMultiConductor.
            CEFunctions.DigitizeMultiConductor(cond);
        }
        
        public const string MapCommandELCreateConductorLabel = "ELCreateConductorLabel";
        [UsedImplicitly]
        [TBCommand(
          MapCommandELCreateConductorLabel,
          @"MapCommandELCreateConductorLabel",
          TBCommandFlags.CMD_DOCLEVEL,
          @"{082DDE74-846F-4307-968A-DA3D451FA174}",
          MapCommandFlags.Modal, false)]
        public void ELCreateConductorLabel([CanBeNull] params object[] args)
        {
            // Unlike the duct and offset commands, this one runs no start-condition check and does
            // not prompt for a feature.
            CEFunctions.LabelConductors();
        }

        public const string MapCommandELMergeConductor = "ELMergeConductor";
        [UsedImplicitly]
        [TBCommand(
          MapCommandELMergeConductor,
          @"MapCommandELMergeConductor",
          TBCommandFlags.CMD_DOCLEVEL,
          @"{361E051C-8064-4EB3-A123-15F41EEB6CE4}",
          MapCommandFlags.Modal, false)]
        public void ELMergeConductor([CanBeNull] params object[] args)
        {
           // Calls the merge directly with no start-condition check; any feature selection happens
           // inside MergeConductors.
           CEFunctions.MergeConductors();
        }

        public const string MapCommandELExtendConductor = "ELExtendConductor";
        [UsedImplicitly]
        [TBCommand(
           MapCommandELExtendConductor,
           @"MapCommandELExtendConductor",
           TBCommandFlags.CMD_DOCLEVEL,
           @"{ADD2714B-A391-412E-8B14-9FC30E2508A8}",
           MapCommandFlags.Modal, false)]
        public void ELExtendConductor([CanBeNull] params object[] args)
        {
           // Calls the extend directly with no start-condition check; any feature selection
           // happens inside ExtendConductors.
           CEFunctions.ExtendConductors();
        }
    }
}
