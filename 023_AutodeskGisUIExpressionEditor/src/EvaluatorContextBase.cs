/*
 * Holds the settings a host hands to the editor: expected result type, purpose, UI option flags,
 * property processing mode, owning window, provider name, the list of extended classes and a table
 * of named constants. Derived classes must supply validation, value lookup, boundary definition,
 * preview and map navigation through the abstract members. They may override the setup-key,
 * coordinate-system, transform and help hooks, whose defaults do nothing. The static converters
 * unpack one integer of flags into the three enum settings, and RefreshCachedData raises
 * ConfigDataChanged so listeners can rebuild what they derived.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Autodesk.Gis.UI.ExpressionEditor
{

public abstract class EvaluatorContextBase : IEvaluatorContextBase, IDisposable
	{
		public delegate void ConfigDataChangedEventHandler(object sender, System.EventArgs e);
		/// <summary>
		/// Raised by OnConfigDataChanged, and so by RefreshCachedData; EvaluatorContextHolder
		/// subscribes to it to drop its cached capabilities and rebuild its UI items.
		/// </summary>
		public event ConfigDataChangedEventHandler ConfigDataChanged;

		public delegate void DiscardPreviewEventHandler(object sender, System.EventArgs e);
		public event DiscardPreviewEventHandler DiscardPreview;

		private OptionsInterfaceType     interfaceOptions;
		private ProcessPropetiesType     procPropetiesType;
		private ExpectedResultType       expectedResultType;
		private ExpressionBuilderPurpose exprBuilderPurpose;
		private ArrayList                extendedClasses;
		private Hashtable                constantDefinitions;
		private String                   providerName;
		private Form                     holderWindow;
		private bool                     disposed;
		/// <summary>
		/// The one setting given a value at its declaration; it starts true, while the constructor
		/// sets the others.
		/// </summary>
		private bool                     allowEmptyExpressionResult = true;

		protected EvaluatorContextBase()
			{
			this.expectedResultType   = ExpectedResultType.Unknown;
			this.interfaceOptions     = OptionsInterfaceType.None;
			this.procPropetiesType    = ProcessPropetiesType.IntersectProperties;
			this.exprBuilderPurpose   = ExpressionBuilderPurpose.None;
			this.extendedClasses      = new ArrayList();
			// Constant names are matched ignoring case under the current culture, so
			// AddConstantDefinition("true", ...) updates the TRUE entry below instead of adding a
			// second one.
			this.constantDefinitions  = new Hashtable(System.StringComparer.CurrentCultureIgnoreCase);
			ConstantDefinition cnst = null;
			// TRUE and FALSE, typed Boolean, are present from construction, before any caller adds
			// constants.
			cnst = new ConstantDefinition("TRUE", EvaluatedType.Boolean);
			this.constantDefinitions.Add(cnst.Name, cnst);
			cnst = new ConstantDefinition("FALSE", EvaluatedType.Boolean);
			this.constantDefinitions.Add(cnst.Name, cnst);
			}

		/// <summary>
		/// Value -1 means no flags and gives None; any other value keeps only its low six bits
		/// (mask 63), so 70 (64 + 6) becomes 6.
		/// </summary>
		public static OptionsInterfaceType IntToOptionsInterfaceType(int value)
			{
			OptionsInterfaceType optns = OptionsInterfaceType.None;
			if(value != -1)
				optns = (OptionsInterfaceType)(value & 63);
			return optns;
			}
		/// <summary>
		/// Only bit 8192 is read: 8193 gives DefaultUseProperties, while 4096 or -1 gives
		/// IntersectProperties.
		/// </summary>
		public static ProcessPropetiesType IntToProcessPropetiesType(int value)
			{
			ProcessPropetiesType procType = ProcessPropetiesType.IntersectProperties;
			if(value != -1 && (value & 8192) != 0)
				procType = ProcessPropetiesType.DefaultUseProperties;
			return procType;
			}
		/// <summary>
		/// Bits are tested in a fixed priority, 65536 before 262144 before 131072, so 65536 +
		/// 262144 yields Filter; -1 or a value with none of the three yields Expression.
		/// </summary>
		public static ExpectedResultType IntToExpectedResultType(int value)
			{
			ExpectedResultType expectedType = ExpectedResultType.Expression;
			if(value != -1)
				{
				if((value & 65536)!= 0)
					expectedType = ExpectedResultType.Filter;
				else if((value & 262144) != 0)
					expectedType = ExpectedResultType.Number;
				else if((value & 131072) != 0)
					expectedType = ExpectedResultType.Text;
				}
			return expectedType;
			}
		/// <summary>
		/// Extended classes are disposed only on the explicit path, since from the finalizer they
		/// may already have been finalized; the disposed flag makes repeated calls do nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
			{
			if(!this.disposed)
				{
				if(disposing && this.extendedClasses != null && this.extendedClasses.Count != 0)
					{
					// The empty using block disposes each element; the foreach cast throws if the
					// list holds anything that is not an ExtendedFdoClass.
					foreach(ExtendedFdoClass clss in this.extendedClasses)
						using(clss){}
					this.extendedClasses.Clear();
					}
				disposed = true;
				if(disposing)
					GC.SuppressFinalize(this);
				}
			}
		public void Dispose()
			{
			if(!disposed)
				Dispose(true);
			}
		/// <summary>
		/// Runs only when Dispose was never called, because Dispose(true) suppresses finalization.
		/// </summary>
		~EvaluatorContextBase()
			{
			Dispose(false);
			}

		public virtual void OnDiscardPreview(object sender, System.EventArgs e)
			{
			if(DiscardPreview != null)
				DiscardPreview(sender, e);
			}

		public virtual void OnConfigDataChanged(object sender, System.EventArgs e)
			{
			ConfigDataChanged?.Invoke(sender, e);
			}
		/// <summary>
		/// Raises ConfigDataChanged with this object as sender, so subscribers reload whatever they
		/// built from the classes and settings.
		/// </summary>
		public virtual void RefreshCachedData()
			{
			OnConfigDataChanged(this, new System.EventArgs());
			}
		public virtual ExpectedResultType ExpectedResultType
			{
			get{ return this.expectedResultType;}
			set{ this.expectedResultType = value;}
			}
		public virtual ExpressionBuilderPurpose Purpose
			{
			get{ return this.exprBuilderPurpose;}
			set{ this.exprBuilderPurpose = value;}
			}

		public virtual bool AllowEmptyExpressionResult
			{
			get{ return this.allowEmptyExpressionResult;}
			set{ this.allowEmptyExpressionResult = value;}
			}
		public virtual ProcessPropetiesType ProcPropetiesType
			{
			get{ return this.procPropetiesType;}
			set{ this.procPropetiesType = value;}
			}
		public virtual OptionsInterfaceType UIOptions
			{
			get{ return this.interfaceOptions;}
			set{ this.interfaceOptions = value;}
			}
		public Form HolderWindow
			{
			get{ return this.holderWindow;}
			set{ this.holderWindow = value;}
			}
		/// <summary>
		/// Returns the live list itself, so changes made through it are seen here, and Dispose
		/// disposes whatever it then holds.
		/// </summary>
		public virtual ArrayList ExtendedFdoClasses
			{
			get{ return this.extendedClasses;}
			}

		public String ProviderName
			{
			get{ return this.providerName;}
			set{ this.providerName = value;}
			}
			
		/// <summary>
		/// An existing name, matched ignoring case, keeps its evaluated type and only takes the new
		/// visibility and handling flag; an unknown name gets a new definition whose evaluated type
		/// comes from ConstantToEvaluatedType. In both cases the stored object is returned.
		/// </summary>
		public virtual IConstantDefinitionInfo AddConstantDefinition(String name, VisibleType visibleType, bool needsSpecialHandling, ConstantType type)
			{
			IConstantDefinitionInfo constant = this.constantDefinitions[name] as IConstantDefinitionInfo;
			if(constant != null)
				{
				constant.NeedsSpecialHandling = needsSpecialHandling;
				constant.VisibleType          = visibleType;
				}
			else
				{
				constant = new ConstantDefinition(name, ConstantDefinition.ConstantToEvaluatedType(type), visibleType, needsSpecialHandling);
				this.constantDefinitions.Add(name, constant);
				}
			return constant;
			}
		public virtual Hashtable ConstantDefinitions
			{
			get{ return this.constantDefinitions;}
			}
		
		/// <summary>
		/// The base defaults store no setup values, report an empty coordinate system, return
		/// expressions unchanged and show no help; derived hosts override them as needed.
		/// </summary>
		public virtual String GetSetupKey(String keyName)
			{
			return "";
			}
		public virtual void SetSetupKey(String keyName, String keyValue)
			{
			}
		public virtual String ActiveCoordinateSystem
			{
			get{ return ""; }
			}
		public virtual String TransformExpression(String expression, String fromCS, String toCS)
			{
			return expression;
			}
		public virtual bool ShowHelp(String keyValue)
			{
			return false;
			}

		public abstract ValidateDetails ValidateExpression(String expression);
		public abstract ISimpleDataReader GetValues(String sourceName, String qualifiedClassName, String propertyName, String likeValue);
		public abstract DefinedBoundaryDetails DefineBoundary(BoundaryType boundaryType, SelectionType selectionType);
		public abstract void Preview(String expression);
		public abstract void ShowLocation(String geometryCondition);
		public abstract void ZoomToExtents(ArrayList classNames);
		}
}
