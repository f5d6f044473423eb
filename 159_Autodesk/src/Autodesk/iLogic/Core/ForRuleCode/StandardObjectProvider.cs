/*
 * Supplies the standard objects that rule code uses for one document (parameters, iProperties,
 * components, features, Excel access, logging and more). Each object is created on first access
 * and cached for the provider's lifetime. The Component and Feature objects are also handed to a
 * shared StylesInEnglishHandler, which the iProperties object receives as well. Dispose quits the
 * Excel object if it was ever created and finishes item management for the assembly and drawing
 * objects. InitializeExternalFactory installs a factory that builds a provider for a given
 * document.
 */
using System;
using Autodesk.iLogic.Interfaces;
using Inventor;
using iLogic;

namespace Autodesk.iLogic.Core.ForRuleCode
{
    /// <summary>
    /// Does extra handling in situations when an iLogic rule code method is run.
    /// Takes care of the Styles in English handling.
    /// </summary>
    internal class StandardObjectProvider : IStandardObjectProvider, IDisposable, IAssetNameLanguageProvider
    {
        private readonly Document _document;
        private readonly InventorServer _server;
        private readonly iLogicCentral _iLogicCentral;

        private IParamDynamic _parameter;
        private IiProperties _iProperty;
        private IMultiValueParam _multiValue;
        private ICadDoc _thisDocument;
        private IManagedAssembly _thisAssembly;
        private IManagedDrawing _thisDrawing;
        private ICadBom _thisBom;
        private IAssemConstraint _constraint;
        private IAssemJoint _joint;
        private ICadComponent _component;
        private ICadFeature _feature;
        private ICadWorkPlane _workPlane;
        private ICadSketch _sketch;
        private ICadMeasure _measure;
        private IiPartRowChanger _iPart;
        private IiFeatureRowChanger _iFeature;
        private IGoExcel _goExcel;
        private ISheetMetal _sheetMetal;
        private ISharedVariable _sharedVariable;
        private ILowLevelSupport _iLogicVb;
        private IiLogicForm _iLogicForm;
        private IRuleLogger _logger;

        private bool _disposed;

        /// <summary>
        /// One handler shared by iProperties, Component and Feature, which links the objects
        /// created so far.
        /// </summary>
        private readonly StylesInEnglishHandler _stylesInEnglishHandler = new StylesInEnglishHandler();

        internal StandardObjectProvider(Document document, InventorServer server)
        {
            _document = document;
            _server = server;
            // Captured once at construction; iLogicForm uses this field, while GoExcel, iLogicVb
            // and the factory read iLogicCentral.Instance at the time they run.
            _iLogicCentral = iLogicCentral.Instance;
        }

        public IParamDynamic Parameter { get { return _parameter ?? (_parameter = new global::iLogic.ParamDynamic(_document)); } }
        public IiProperties iProperties { get { return _iProperty ?? (_iProperty = new global::iLogic.CadPropertiesInRule(_document, _stylesInEnglishHandler)); } }

        public IMultiValueParam MultiValue { get { return _multiValue ?? (_multiValue = new global::iLogic.MultiValueParam(_document)); } }
        public ICadDoc ThisDocument { get { return _thisDocument ?? (_thisDocument = new Runtime.CadDoc(_document, _server)); } }
        /// <summary>
        /// Passes this provider into the assembly object; the same instance is later cast back in
        /// FinishRuleExecution.
        /// </summary>
        public IManagedAssembly ThisAssembly { get { return _thisAssembly ?? (_thisAssembly = new ManagedAssembly(_document, _server, null, this)); } }
        public IManagedDrawing ThisDrawing { get { return _thisDrawing ?? (_thisDrawing = new ManagedDrawing.ManagedDrawing(_document, _server, null)); } }
        public ICadBom ThisBom { get { return _thisBom ?? (_thisBom = new global::iLogic.CadBom(_document)); } }
        public IAssemConstraint Constraint { get { return _constraint ?? (_constraint = new global::iLogic.AssemConstraintForRule(_document)); } }
        public IAssemJoint Joint { get { return _joint ?? (_joint = new global::iLogic.AssemJointForRule(_document)); } }

        public ICadComponent Component
        {
            get
            {
                // The handler is wired only when the component object is first created, so it
                // always holds the same instance that this property returns.
                if (_component == null)
                {
                    global::iLogic.ComponentInRule componentInRule = new global::iLogic.ComponentInRule(_document, _server);
                    _component = componentInRule;
                    _stylesInEnglishHandler.ComponentInRule = componentInRule;
                }
                return _component;
            }
        }

        public ICadFeature Feature
        {
            get
            {
                if (_feature == null)
                {
                    global::iLogic.FeatureInRule featureInRule = new global::iLogic.FeatureInRule(_document);
                    _feature = featureInRule;
                    _stylesInEnglishHandler.FeatureInRule = featureInRule;
                }
                return _feature;
            }
        }

        public ICadWorkPlane WorkPlane { get { return _workPlane ?? (_workPlane = new global::iLogic.CadWorkPlane(_document, _server)); } }
        public ICadSketch Sketch { get { return _sketch ?? (_sketch = new global::iLogic.CadSketch(_document)); } }
        public ICadMeasure Measure { get { return _measure ?? (_measure = new global::iLogic.CadMeasure(_document, _server)); } }
        public IiPartRowChanger iPart { get { return _iPart ?? (_iPart = new global::iLogic.iPartRowChanger(_document, _server)); } }
        /// <summary>
        /// iAssembly and iPart return one shared instance, created by whichever is read first.
        /// </summary>
        public IiPartRowChanger iAssembly { get { return iPart; } }
        public IiFeatureRowChanger iFeature { get { return _iFeature ?? (_iFeature = new global::iLogic.iFeatureRowChanger(_document)); } }
        public IGoExcel GoExcel { get { return _goExcel ?? (_goExcel = new global::iLogic.GoExcel(_document, _server, iLogicCentral.Instance.MyExcelCache)); } }
        public ISheetMetal SheetMetal { get { return _sheetMetal ?? (_sheetMetal = new global::iLogic.SheetMetalInRule(_document)); } }
        public ISharedVariable SharedVariable { get { return _sharedVariable ?? (_sharedVariable = new global::iLogic.SharedVariableInRule()); } }
        public ILowLevelSupport iLogicVb { get { return _iLogicVb ?? (_iLogicVb = new global::iLogic.LowLevelInRule(_document, iLogicCentral.Instance)); } }
        /// <summary>
        /// Alias of iLogicVb, returning the same cached instance.
        /// </summary>
        public ILowLevelSupport InventorVb { get { return iLogicVb; } }
        /// <summary>
        /// If the server object is not an Application, the cast passes null to the form builder.
        /// </summary>
        public IiLogicForm iLogicForm { get { return _iLogicForm ?? (_iLogicForm = _iLogicCentral.UiBuilderGlue.CreateFormObjectForRuleCode(_document, _server as Application)); } }
        /// <summary>
        /// Created with the parameterless constructor, so the logger is not tied to this provider's
        /// document.
        /// </summary>
        public IRuleLogger Logger { get { return _logger ?? (_logger = new RuleLogger()); } }

        public string AssetNameLanguage { get; set; }

        public void Dispose()
        {
            if (!_disposed)
            {
                (_goExcel as global::iLogic.GoExcel)?.Quit();
                // Runs even when ThisAssembly and ThisDrawing were never read; both casts then
                // yield null and FinishItemManagement receives nulls.
                FinishRuleExecution();

                // Set only after both steps finish, so if Quit or FinishRuleExecution throws, a
                // later Dispose call tries again.
                _disposed = true;
            }
        }

        private void FinishRuleExecution()
        {
            ManagedAssembly thisAssembly = _thisAssembly as ManagedAssembly;
            ManagedDrawing.ManagedDrawing thisDrawing = _thisDrawing as ManagedDrawing.ManagedDrawing;
            RuleEvalContainer.FinishItemManagement(thisAssembly, thisDrawing);
        }

        internal static void InitializeExternalFactory()
        {
            // The lambda reads iLogicCentral.Instance on every call, so each provider uses the
            // instance current at creation time.
            StandardObjectFactory._CreatorFunction
                = document => new StandardObjectProvider(document, iLogicCentral.Instance.InventorServerObject as InventorServer);
        }
    }
}
