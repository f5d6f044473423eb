/*
 * Wraps a host context and adds what the editor works on: which class is active, which classes are
 * selected, and the properties, functions, operators and capabilities derived from them. Most
 * settings and all host actions pass straight through to the wrapped source, while the provider
 * name is copied once and then kept locally. Derived tables are computed lazily and cached until
 * the active class changes, a selection rebuild runs or the source raises ConfigDataChanged. An
 * active class change or a source change also raises RebuildUIItems so listeners can redraw.
 * RebuildSelectedData splits the filters of several selected classes into one shared part and
 * per-class remainders.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Autodesk.Gis.UI.ExpressionEditor
{

internal class EvaluatorContextHolder : IEvaluatorContextBase, IDisposable
	{
		public delegate void RebuildUIItemsEventHandler(object sender);
		/// <summary>
		/// Raised by RefreshUI with this holder as sender, and by a source config change with the
		/// source's sender.
		/// </summary>
		public event RebuildUIItemsEventHandler RebuildUIItems;

		private IEvaluatorContextBase    source;
		/// <summary>
		/// Cached properties of the active class; acrossProperties caches the merged set for the
		/// selection. Null means not yet built.
		/// </summary>
		private Hashtable                properties;
		private Hashtable                acrossProperties;
		/// <summary>
		/// Null means not yet computed; the getters rebuild these on the next read.
		/// </summary>
		private ExtendedCapabilityHolder acrossCachedCapabilities;
		private ExtendedCapabilityHolder cachedCapabilities;
		private ArrayList                selectedClasses;
		private ExtendedFdoClass         activeClass;
		private String                   commonFilterValue;
		private bool                     isGetDataDisabled;
		private String                   providerName;
		private bool                     disposed;

		/// <summary>
		/// The holder owns the source: Dispose(true) disposes it. With exactly one class, that
		/// class starts as active; otherwise no class is active. The source's ExtendedFdoClasses
		/// must not be null.
		/// </summary>
		public EvaluatorContextHolder(IEvaluatorContextBase source)
		{
			this.source = source;
			
			if(source.ExtendedFdoClasses.Count == 1)
				this.activeClass = (this.source.ExtendedFdoClasses[0] as ExtendedFdoClass);

			this.selectedClasses      = new ArrayList();
			this.commonFilterValue    = "";
			// Copied once here, so later changes to the source's ProviderName are not seen, and
			// setting the holder's ProviderName does not reach the source.
			this.providerName         = this.source.ProviderName;

			// Only an EvaluatorContextBase exposes ConfigDataChanged, so other sources never reset
			// this holder's caches on their own.
			EvaluatorContextBase contextBase = this.source as EvaluatorContextBase;
			if(contextBase != null)
				contextBase.ConfigDataChanged += new EvaluatorContextBase.ConfigDataChangedEventHandler(Source_ConfigDataChanged);
		}

		/// <summary>
		/// Makes the class active again if exactly one remains, and otherwise clears the active
		/// class. It then drops the per-class caches and asks the UI to rebuild. The selection and
		/// the across caches are left as they were.
		/// </summary>
		private void Source_ConfigDataChanged(object sender, System.EventArgs e)
			{
			if(this.source.ExtendedFdoClasses.Count == 1)
				this.activeClass = (this.source.ExtendedFdoClasses[0] as ExtendedFdoClass);
			else
				this.activeClass = null;

			ClearCachedCapabilities();
			OnRebuildUIItems(sender);
			}

		protected virtual void Dispose(bool disposing)
			{
			if(!disposed)
				{
				// Removing a newly created delegate works because delegates compare equal by
				// target and method.
				EvaluatorContextBase contextBase = this.source as EvaluatorContextBase;
				if(contextBase != null)
					contextBase.ConfigDataChanged -= new EvaluatorContextBase.ConfigDataChangedEventHandler(Source_ConfigDataChanged);
				if(this.properties != null)
					this.properties.Clear();
				if(this.acrossProperties != null)
					this.acrossProperties.Clear();
				if(this.selectedClasses != null)
					this.selectedClasses.Clear();
				this.activeClass = null;
				// The source is disposed only on the explicit path, not from the finalizer.
				if(disposing)
					using(this.source){}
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
		~EvaluatorContextHolder()
			{
			Dispose(false);
			}

		public IEvaluatorContextBase Source
			{
			get{return this.source;}
			}

		public void OnDiscardPreview(object sender, System.EventArgs e)
			{
			this.source.OnDiscardPreview(sender, e);
			}

		public void OnConfigDataChanged(object sender, System.EventArgs e)
			{
			this.source.OnConfigDataChanged(sender, e);
			}

		/// <summary>
		/// Raises the source's change event with the source as sender. For an EvaluatorContextBase
		/// this reaches Source_ConfigDataChanged here, so the caches reset and RebuildUIItems
		/// fires.
		/// </summary>
		public void RefreshCachedData()
			{
			this.source.OnConfigDataChanged(this.source, new System.EventArgs());
			}

		public ExpectedResultType ExpectedResultType
			{
			get{ return this.source.ExpectedResultType;}
			set{ this.source.ExpectedResultType = value;}
			}

		public ExpressionBuilderPurpose Purpose
			{
			get{ return this.source.Purpose;}
			set{ this.source.Purpose = value;}
			}

		public bool AllowEmptyExpressionResult
			{
			get{ return this.source.AllowEmptyExpressionResult;}
			set{ this.source.AllowEmptyExpressionResult = value;}
			}

		public ProcessPropetiesType ProcPropetiesType
			{
			get{ return this.source.ProcPropetiesType;}
			set{ this.source.ProcPropetiesType = value;}
			}

		public Form HolderWindow
			{
			get{ return this.source.HolderWindow;}
			set{ this.source.HolderWindow = value;}
			}

		public OptionsInterfaceType UIOptions
			{
			get{ return this.source.UIOptions;}
			set{ this.source.UIOptions = value;}
			}

		public String ProviderName
			{
			get{ return providerName;}
			set{ providerName = value;}
			}

		public IConstantDefinitionInfo AddConstantDefinition(String name, VisibleType visibleType, bool needsSpecialHandling, ConstantType type)
			{
			return this.source.AddConstantDefinition(name, visibleType, needsSpecialHandling, type);
			}

		public Hashtable ConstantDefinitions
			{
			get{ return this.source.ConstantDefinitions;}
			}

		public ArrayList ExtendedFdoClasses
			{
			get{ return this.source.ExtendedFdoClasses;}
			}

		internal bool IsGetDataDisabled
			{
			get{ return this.isGetDataDisabled;}
			set
				{
				this.isGetDataDisabled = value;
				}
			}

		/// <summary>
		/// Invokes the RebuildUIItems event.
		/// </summary>
		protected virtual void OnRebuildUIItems(Object sender)
			{
			if(RebuildUIItems != null)
				RebuildUIItems(sender);
			}

		public ExtendedFdoClass ActiveClass
			{
			get{ return this.activeClass;}
			set
				{
				// Setting the same class again does nothing. A different class, including null,
				// discards the per-class caches and raises RebuildUIItems.
				if(this.activeClass != value)
					{
					this.activeClass = value;
					ClearCachedCapabilities();
					RefreshUI();
					}
				}
			}
		public ArrayList SelectedExtendedFdoClasses
			{
			get{ return this.selectedClasses;}
			}
		/// <summary>
		/// Empties the selection, unselects every class and sets each class's uncommon filter to
		/// its full filter, so no part counts as shared. The across caches and commonFilterValue
		/// are not reset here.
		/// </summary>
		public void ClearSelected()
			{
			this.selectedClasses.Clear();
			
			for(int cnt = 0; cnt < this.ExtendedFdoClasses.Count; cnt++)
				{
				if(((ExtendedFdoClass)this.ExtendedFdoClasses[cnt]).IsSelected)
					((ExtendedFdoClass)this.ExtendedFdoClasses[cnt]).IsSelected = false;
				((ExtendedFdoClass)this.ExtendedFdoClasses[cnt]).UncommonFilterValue = ((ExtendedFdoClass)this.ExtendedFdoClasses[cnt]).FilterValue;
				}
			}
		/// <summary>
		/// Collects the selected classes in list order. When at least two are selected and each has
		/// a non-empty filter, it parses every filter and lets CommonFilterDetector find the shared
		/// part. That part goes into CommonFilterValue, and each class gets the rest in
		/// UncommonFilterValue. Caches and the common value are cleared first, so even an early
		/// return leaves a fresh state.
		/// </summary>
		public void RebuildSelectedData(ExpressionParser splitter, bool initialize)
			{
			this.selectedClasses.Clear();
			bool allHaveValues = true;
			
			for(int cnt = 0; cnt < this.ExtendedFdoClasses.Count; cnt++)
				{
				if(((ExtendedFdoClass)this.ExtendedFdoClasses[cnt]).IsSelected)
					{
					if(((ExtendedFdoClass)this.ExtendedFdoClasses[cnt]).FilterValue.Length == 0)
						allHaveValues = false;
					this.selectedClasses.Add(this.ExtendedFdoClasses[cnt]);
					}
				}

			// One or zero selected classes have nothing to share, so they take the early path.
			if(this.selectedClasses.Count < 2)
				allHaveValues = false;
			
			ClearAcrossCapabilities();
			ClearCachedCapabilities();
			this.commonFilterValue = "";
			
			// Splitting happens only when the add-layers UI flag is set or properties are
			// intersected; otherwise the method ends with the new selection and cleared caches.
			if(((this.UIOptions & OptionsInterfaceType.ShowAddLayersInterface) == OptionsInterfaceType.ShowAddLayersInterface) ||
				(this.ProcPropetiesType == ProcessPropetiesType.IntersectProperties))
				{
				if(!allHaveValues)
					{
					// With initialize set, each selected class gets its whole filter as its
					// uncommon part; without it, those values stay unchanged.
					if(initialize)
						{
						foreach(ExtendedFdoClass clss in this.selectedClasses)
							clss.UncommonFilterValue = clss.FilterValue;
						}
					return;
					}
			
				CommonFilterDetector detector = null;
				int                cnt        = 0;
				bool               anyImports = true;
				// One alias table per selected class, filled by GetExpression and indexed in the
				// same order as selectedClasses.
				Hashtable[]        allImports = new Hashtable[this.selectedClasses.Count];
				try
					{
					// A parser created here is seeded with the holder's constants; a parser passed
					// in keeps its own.
					if(splitter == null)
						{
						splitter = new ExpressionParser();
						splitter.SetConstants(this.ConstantDefinitions);
						}

					splitter.HideAggregates = ((this.UIOptions & OptionsInterfaceType.ShowAggregateInterface) == 0);
					detector = new CommonFilterDetector();

					foreach(ExtendedFdoClass clss in this.selectedClasses)
						{
						// The parser is reconfigured for each class, so each filter is read
						// against that class's functions, properties and operators.
						splitter.SetFunctions(clss.Functions);
						splitter.SetProperties(clss.Properties);
						splitter.SetOperators(clss.Operators.Values);

						allImports[cnt] = new Hashtable();
						// anyImports stays true only if every class's filter produced at least one
						// alias; a single class without aliases turns off alias renaming in the
						// common value.
						IExpressionItem expr = splitter.GetExpression(cnt, clss.FilterValue, allImports[cnt]);
						if(allImports[cnt].Count == 0)
							anyImports = false;
						++cnt;
						detector.Expressions.Add(expr);
						}
					// Afterwards the parser is pointed back at the holder's functions, properties
					// and operators, which are the selection's shared sets when no class is
					// active; this runs only if nothing threw.
					splitter.SetFunctions(this.Functions);
					splitter.SetProperties(this.Properties);
					splitter.SetOperators(this.Operators.Values);

					detector.Execute();
					}
				catch
					{
					// Any exception during parsing or detection drops the detector, so
					// commonFilterValue stays empty and no class's uncommon value changes.
					detector = null;
					}

				if(detector != null)
					{
					this.commonFilterValue = detector.CommonValue;
					// Only the first class's alias keys are searched. Every occurrence of a key is
					// replaced by one alias generated on its first hit, so two occurrences share
					// the same new name.
					if(this.commonFilterValue.Length != 0 & anyImports)
						{
						Hashtable aliases = allImports[0];
						foreach(string key in aliases.Keys)
							{
							int index = -1;
							
							AliasGeomItem useAlias = null;
							while((index = this.commonFilterValue.IndexOf(key)) != -1)
								{
								if(useAlias == null)
									useAlias = splitter.GenerateNewAlias(aliases[key] as AliasGeomItem);
								this.commonFilterValue = this.commonFilterValue.Substring(0, index) + useAlias.FullAliasName +
									this.commonFilterValue.Substring(index + key.Length);
								}
							}
						}

					cnt = 0;
					foreach(ExtendedFdoClass clss in this.selectedClasses)
						{
						// Index cnt follows the order in which expressions were added to the
						// detector.
						clss.UncommonFilterValue = detector.GetUncommonValue(cnt);

						if(allImports[cnt].Count != 0)
							{
							Hashtable aliases = allImports[cnt];
							foreach(string key in aliases.Keys)
								{
								// Only the first occurrence of each key is replaced, using the
								// class's own alias rather than a newly generated one.
								int index = clss.UncommonFilterValue.IndexOf(key);
								if(index != -1)
									{
									AliasGeomItem aliasItem = aliases[key] as AliasGeomItem;
									clss.UncommonFilterValue = clss.UncommonFilterValue.Substring(0, index) + aliasItem.FullAliasName +
										clss.UncommonFilterValue.Substring(index + key.Length);
									}
								}
							}
						++cnt;
						}
					}
				}
			}
		/// <summary>
		/// Clears the per-class caches; the next read of Properties or CachedCapabilities rebuilds
		/// them.
		/// </summary>
		private void ClearCachedCapabilities()
			{
			this.properties       = null;
			this.cachedCapabilities = null;
			}
		private void ClearAcrossCapabilities()
			{
			this.acrossProperties       = null;
			this.acrossCachedCapabilities = null;
			}
		public void RefreshUI()
			{
			OnRebuildUIItems(this);
			}
		public String CommonFilterValue
			{
			get{ return this.commonFilterValue;}
			set{ this.commonFilterValue = value;}
			}
		/// <summary>
		/// Intersects the capability holders of all selected classes once and keeps the result
		/// until ClearAcrossCapabilities runs; it does not check that any class is selected.
		/// </summary>
		public ExtendedCapabilityHolder CommonCachedCapabilities
			{
			get
				{
				if(this.acrossCachedCapabilities == null)
					{
					ArrayList holders = new ArrayList();
					foreach(ExtendedFdoClass clss in this.selectedClasses)
						holders.Add(clss.CachedCapabilities);
					this.acrossCachedCapabilities = ExtendedCapabilityHolder.IntersectHolderCapabilities(holders);
					}
				return this.acrossCachedCapabilities;
				}
			}
		public ExtendedCapabilityHolder CachedCapabilities
			{
			get
				{
				// With no active class but a non-empty selection, the shared capabilities are
				// used. Otherwise it uses the active class's holder, or an intersection of an
				// empty list when nothing is active or selected.
				if((this.activeClass == null) && (this.selectedClasses.Count != 0))
					return CommonCachedCapabilities;
				
				if(this.cachedCapabilities == null)
					{
					if(this.activeClass != null)
						this.cachedCapabilities = this.activeClass.CachedCapabilities;
					else
						this.cachedCapabilities = ExtendedCapabilityHolder.IntersectHolderCapabilities(new ArrayList());
					}
				return this.cachedCapabilities;
				}
			}
		/// <summary>
		/// Counts each property name across the selected classes; a later match raises the count
		/// only if its data type equals that of the first holder seen. For example, with three
		/// classes, a name typed String in all three reaches 3 and is kept when intersecting. A
		/// name typed Double in the first two classes and String in the third stops at 2 and is
		/// dropped. In the other mode every name seen is kept, with its first holder.
		/// </summary>
		public Hashtable CommonProperties
			{
			get
				{
				if(this.acrossProperties != null)
					return this.acrossProperties;
				
				 this.acrossProperties = new Hashtable();
				Hashtable ctr         = new Hashtable();

				foreach(ExtendedFdoClass clss in this.selectedClasses)
					{
					foreach(PropertyDefinitionHolder prop in clss.Properties.Values)
						{
						PropertyDefinitionInfo info = (PropertyDefinitionInfo)ctr[prop.Name];
						if(info != null)
							{
							if(info.PropertyHolder.DataType == prop.DataType)
								info.CountAppearance ++;
							}
						else
							{
							info = new PropertyDefinitionInfo(1, prop);
							ctr.Add(prop.Name, info);
							}
						}
					}

				foreach(PropertyDefinitionInfo info in ctr.Values)
					{
					if(this.ProcPropetiesType == ProcessPropetiesType.IntersectProperties)
						{
						if(info.CountAppearance == this.selectedClasses.Count)
							this.acrossProperties.Add(info.PropertyHolder.Name, info.PropertyHolder);
						}
					else
						this.acrossProperties.Add(info.PropertyHolder.Name, info.PropertyHolder);
					}
				return this.acrossProperties;
				}
			}
		public Hashtable Properties
			{
			get
				{
				// Chooses the same way as CachedCapabilities: the selection's shared properties
				// when no class is active, otherwise the active class's table, and an empty table,
				// also cached, when neither exists.
				if((activeClass == null) && (this.selectedClasses.Count != 0))
					return CommonProperties;
				
				if(this.properties != null)
					return properties;

				if(this.activeClass != null)
					this.properties = this.activeClass.Properties;
				else
					this.properties = new Hashtable();
				return this.properties;
				}
			}

		/// <summary>
		/// Returns the properties whose data type is not in excl, or all of them when excl is null.
		/// Each element of excl is cast to FeatureDataType, so it must hold values of that enum.
		/// </summary>
		public System.Collections.Generic.List<PropertyDefinitionHolder> GetPropertiesExclusive(System.Array excl)
			{
			System.Collections.Generic.List<PropertyDefinitionHolder> props = new System.Collections.Generic.List<PropertyDefinitionHolder>();
		
			foreach(PropertyDefinitionHolder prop in Properties.Values)
				{
				bool foundMatch = false;
			    if(excl != null)
					foreach(Object dataType in excl)
						if((FeatureDataType)dataType == prop.DataType)
							{foundMatch = true; break;}
				
				if(!foundMatch)
			        props.Add(prop);
				}
		
			return props;
			}

		/// <summary>
		/// Functions, Operators and SpatialOperations follow whichever capabilities
		/// CachedCapabilities picks; the Common variants always use the selection's intersection.
		/// </summary>
		public Hashtable Functions
			{
			get
				{
				return this.CachedCapabilities.FunctionDefinitions;
				}
			}

		public Hashtable CommonFunctions
			{
			get
				{
				return CommonCachedCapabilities.FunctionDefinitions;
				}
			}

		public Hashtable Operators
			{
			get
				{
				return this.CachedCapabilities.Operators;
				}
			}

		public Hashtable CommonOperators
			{
			get
				{
				return CommonCachedCapabilities.Operators;
				}
			}

		public Hashtable SpatialOperations
			{
			get
				{
				return this.CachedCapabilities.DefinedSpatialOperations;
				}
			}

		public ValidateDetails ValidateExpression(String expression)
			{
			return this.source.ValidateExpression(expression);
			}

		public ISimpleDataReader GetValues(String sourceName, String qualifiedClassName, String propertyName,
											String likeValue)
			{
			// The property name goes through GetUnsafePropertyName before the source sees it; the
			// other host calls are forwarded unchanged.
			propertyName = UtilsFdoCapabilities.GetUnsafePropertyName(propertyName);
			return this.source.GetValues(sourceName, qualifiedClassName, propertyName, likeValue);
			}

		public DefinedBoundaryDetails DefineBoundary(BoundaryType boundaryType, SelectionType selectionType)
			{
			return this.source.DefineBoundary(boundaryType, selectionType);
			}
		public void Preview(String expression)
			{
			this.source.Preview(expression);
			}
		public void ShowLocation(String geometryCondition)
			{
			this.source.ShowLocation(geometryCondition);
			}
		public void ZoomToExtents(ArrayList classNames)
			{
			this.source.ZoomToExtents(classNames);
			}
		public String GetSetupKey(String keyName)
			{
			return this.source.GetSetupKey(keyName);
			}
		public void SetSetupKey(String keyName, String keyValue)
			{
			this.source.SetSetupKey(keyName, keyValue);
			}
		public String ActiveCoordinateSystem
			{
			get
				{
				return this.source.ActiveCoordinateSystem;
				}
			}

		public String TransformExpression(String expression, String fromCS, String toCS)
			{
			return this.source.TransformExpression(expression, fromCS, toCS);
			}
		public bool ShowHelp(String keyValue)
			{
			return this.source.ShowHelp(keyValue);
			}

		}
}
