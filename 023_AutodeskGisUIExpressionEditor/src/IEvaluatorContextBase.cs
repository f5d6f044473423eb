/*
 * Host-side context that the expression editor calls into. It validates and previews expressions,
 * reads the values of a property through an ISimpleDataReader, defines boundaries for spatial
 * conditions, keeps setup keys and constant definitions, and carries the options the host sets for
 * the editor's purpose and expected result. It extends IDisposable, so whoever creates it is the
 * one to dispose it.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    public interface IEvaluatorContextBase:IDisposable
    {
        //Event Handlers
        void OnDiscardPreview(object sender, EventArgs e);
        void OnConfigDataChanged(object sender, EventArgs e);

        IConstantDefinitionInfo AddConstantDefinition(string name, VisibleType visibleType, bool needsSpecialHandling, ConstantType type);

        Hashtable ConstantDefinitions { get; }

        ValidateDetails ValidateExpression(string expression);

        ISimpleDataReader GetValues(string sourceName, string qualifiedClassName, string propertyName, string likeValue);

        DefinedBoundaryDetails DefineBoundary(BoundaryType boundaryType, SelectionType selectionType);

        void Preview(string expression);
        void ShowLocation(string geometryCondition);

        void ZoomToExtents(ArrayList classNames);

        string GetSetupKey(string keyName);
        void SetSetupKey(string keyName, string keyValue);

        string ActiveCoordinateSystem { get; }
        string TransformExpression(string expression, string fromCS, string toCS);

        //The following methods are mostly client specific
        void RefreshCachedData();
        bool AllowEmptyExpressionResult { get; set; }
        /// <summary>
        /// ExpectedResultType is a [Flags] enum whose bits start at 16, so one setting can combine
        /// several kinds, for example Text|Number.
        /// </summary>
        ExpectedResultType ExpectedResultType { get; set; }
        ExpressionBuilderPurpose Purpose { get; set; }
        ProcessPropetiesType ProcPropetiesType { get; set; }
        OptionsInterfaceType UIOptions { get; set; }
        //This is used as hoder for floating panel for client implementation (AutoCAD/MAP)
        Form HolderWindow { get; set; }

        ArrayList ExtendedFdoClasses { get; }
        string ProviderName { get; set; }
        bool ShowHelp(string keyValue);
    }
}
