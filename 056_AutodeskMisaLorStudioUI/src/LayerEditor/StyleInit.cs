using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.MisaLor.Studio.Feature;
using Autodesk.Gis.ObjectModels.ApplicationDefinition;
using Autodesk.MisaLor.Studio.Site;
using Autodesk.Gis.ObjectModels.SymbolDefinition;

namespace Autodesk.MisaLor.Studio.UI.LayerEditor
{
	/// <summary>
	/// This class contains utilites used during the initialization of a layer to
	/// predefined values.
	/// </summary>
	public class StyleInit
	{
		/// <summary>
		/// Tests a drawing layer to see if it has the default label settings
		/// </summary>
		/// <param name="layer"></param>
		/// <returns></returns>
		public static bool IsDefaultDrawingLayer(DrawingLayerDefinition layer)
		{
			// The template supplies the constructor's defaults as the reference values. ResourceId
			// and Sheet are copied onto it but are not part of the comparison.
			DrawingLayerDefinition templateLayer = new DrawingLayerDefinition();
			templateLayer.ResourceId = layer.ResourceId;
			templateLayer.Sheet = layer.Sheet;
			
			// Only the layer filter and the min/max scale decide the result. Any other
			// drawing-layer setting can differ and the layer still counts as default.
			return 
				layer.LayerFilter == templateLayer.LayerFilter &&
				layer.MinScale == templateLayer.MinScale &&
				layer.MaxScale == templateLayer.MaxScale;
		}

		/// <summary>
		/// Indicates that a grid has the default values.
		/// </summary>
		/// <param name="layer"></param>
		/// <returns></returns>
		public static bool IsDefaultGridLayer(GridLayerDefinition layer)
		{
			// Starts true and is narrowed with &=, so each later check can only clear it.
			bool isDefault = true;
			GridLayerDefinition templateLayer = new GridLayerDefinition();

			templateLayer.ResourceId = layer.ResourceId;

			//Check to verify that the default scale range is defined.
			//It is configured correctly.
			if (layer.GridScaleRanges.Count == 1)
			{
				//Check to verify the color scheme is correct.

				GridScaleRange gridScaleRange = layer.GridScaleRanges[0];
				// A freshly constructed range provides the reference scale bounds and rebuild
				// factor.
				GridScaleRange templateGridScaleRange = new GridScaleRange();

				isDefault &=
					gridScaleRange.MinScale == templateGridScaleRange.MinScale &&
					gridScaleRange.MaxScale == templateGridScaleRange.MaxScale &&
					gridScaleRange.RebuildFactor == templateGridScaleRange.RebuildFactor;

				// If there is no color style, or it does not have exactly two rules, the colors
				// are not checked at all. The result then rests on the scale bounds and rebuild
				// factor alone.
				if (gridScaleRange.ColorStyle != null && gridScaleRange.ColorStyle.ColorRules.Count == 2)
				{
					string firstColorRule = gridScaleRange.ColorStyle.ColorRules[0].Color.ExplicitColor;
					// The first rule must carry the explicit color "000000" and the second
					// "FFFFFF". A null explicit color fails, and so does the same pair in reverse
					// order.
					isDefault &= firstColorRule != null && firstColorRule == "000000"; 
					
					string secondColorRule = gridScaleRange.ColorStyle.ColorRules[1].Color.ExplicitColor;
					isDefault &= secondColorRule != null && secondColorRule == "FFFFFF";


				}
			}
			else
			{
				// Zero or several scale ranges never count as default.
				isDefault = false;
			}
			return isDefault;

		}

		/// <summary>
		/// Returns true if the default layer is a point layer or has the default values
		/// already set.  This function need only be called if we are applying the default
		/// style.
		/// </summary>
		/// <param name="layer"></param>
		/// <returns></returns>
		public static bool IsDefaultVectorLayer(VectorLayerDefinition layer)
		{
			//First check the obviouse attributes
			if (layer.VectorScaleRanges.Count == 1 &&
				layer.Filter == string.Empty &&
				layer.Url == string.Empty &&
				layer.ToolTip == string.Empty &&
				layer.PropertyMappings.Count == 0)
			{
				// Reached only when there is one range and Filter, Url and ToolTip are exactly
				// string.Empty. A null in any of them fails, and there must be no property
				// mappings.
				VectorScaleRange existingStyleScaleRange = layer.VectorScaleRanges[0];
				VectorScaleRange templateScaleRange = new VectorScaleRange();

				// The single range must keep the scale bounds of a newly constructed
				// VectorScaleRange.
				if (existingStyleScaleRange.MinScale == templateScaleRange.MinScale &&
					existingStyleScaleRange.MaxScale == templateScaleRange.MaxScale)
				{
					//The default layer template has a default area symbolzation
					AreaSymbolizationFill templateArea = DefaultSymbolizations.DefaultAreaSymbolization();
					// The bare Stroke and Fill give a second accepted stroke thickness and unit
					// for areas. Colors, line style and fill must still match the default
					// symbolization.
					AreaSymbolizationFill templateAreaBlack = new AreaSymbolizationFill();
					templateAreaBlack.Fill = new Fill();
					templateAreaBlack.Stroke = new Stroke();
					//and a default line
					Stroke templateLineColored = DefaultSymbolizations.DefaultStroke();
					// Plays the same role for lines: thickness and unit may match either the
					// default stroke or a bare Stroke.
					Stroke templateLineBlack = new Stroke();
					//and point symbolization
					PointSymbolization2D templatePoint = DefaultSymbolizations.DefaultPointSymbolization2D();

					//With that information, we can check to see if the rules that were created were alll equal
					//to the default rules.
					//This is more troublesome than you would expect because we need to compare all the fields of each
					//symbolization and get them all equal.
					foreach (FeatureTypeStyle fts in existingStyleScaleRange.FeatureTypeStyles)
					{
						if (fts is AreaTypeStyle)
						{
							// A style with zero or several rules never matches, and the loop moves
							// on to the next style.
							if ((fts as AreaTypeStyle).AreaRules.Count == 1)
							{
								if (RuleComponentsAreDefault(((AreaTypeStyle)fts).AreaRules[0]))
								{
									//The rule components are default
									AreaSymbolizationFill area = ((AreaTypeStyle)fts).AreaRules[0].AreaSymbolization2D;

									// A missing stroke or fill makes this style a non-match rather
									// than an exception.
									if (area != null && area.Stroke != null && area.Fill != null)
									{
										//check for all the values of the area symbolization
										if (area.Stroke.Color == templateArea.Stroke.Color &&
											area.Stroke.LineStyle == templateArea.Stroke.LineStyle)
										{
											//Yuck.  Check the value in a locale-safe way
											if (Conversion.LocaleIndependentStringToDouble(area.Stroke.Thickness) == Conversion.LocaleIndependentStringToDouble(templateArea.Stroke.Thickness) || 	
												Conversion.LocaleIndependentStringToDouble(area.Stroke.Thickness) == Conversion.LocaleIndependentStringToDouble(templateAreaBlack.Stroke.Thickness))
											{
												// Thickness is compared as parsed numbers, so
												// spellings such as "0.5" and "0.50" count as equal.
												if (area.Stroke.Unit == templateArea.Stroke.Unit ||
													area.Stroke.Unit == templateAreaBlack.Stroke.Unit)
												{
													if (area.Fill.BackgroundColor == templateArea.Fill.BackgroundColor &&
														area.Fill.FillPattern == templateArea.Fill.FillPattern &&
														area.Fill.ForegroundColor == templateArea.Fill.ForegroundColor)
													{

														return true;
													}
												}
											}
										}
									}
								}
							}
						}

						if (fts is LineTypeStyle)
						{
							if (((LineTypeStyle)fts).LineRules.Count == 1)
							{
								if (RuleComponentsAreDefault(((LineTypeStyle)fts).LineRules[0]))
								{
									// The rule must hold exactly one stroke.
									if (((LineTypeStyle)fts).LineRules[0].LineSymbolization2Ds.Count == 1)
									{
										Stroke s2 = ((LineTypeStyle)fts).LineRules[0].LineSymbolization2Ds[0];

										if (s2 != null && s2.Color == templateLineColored.Color &&
											s2.LineStyle == templateLineColored.LineStyle)
										{
											//Yuck.  Check the value in a locale-safe way
											if (Conversion.LocaleIndependentStringToDouble(s2.Thickness) == Conversion.LocaleIndependentStringToDouble(templateLineColored.Thickness) ||
												Conversion.LocaleIndependentStringToDouble(s2.Thickness) == Conversion.LocaleIndependentStringToDouble(templateLineBlack.Thickness))
											{
												if (s2.Unit == templateLineColored.Unit ||
													s2.Unit == templateLineBlack.Unit)
												{
													return true;
												}
											}
										}
									}
								}
							}
						}

						if (fts is PointTypeStyle)
						{
							if (((PointTypeStyle)fts).PointRules.Count == 1)
							{
								if (RuleComponentsAreDefault(((PointTypeStyle)fts).PointRules[0]))
								{
									PointSymbolization2D p = ((PointTypeStyle)fts).PointRules[0].PointSymbolization2D;
									// A symbol that is not a MarkSymbol gives null here and the
									// style does not match.
									MarkSymbol mp = p != null ? p.Symbol as MarkSymbol : null;
									MarkSymbol tp = templatePoint.Symbol as MarkSymbol;
									

									if (mp != null && mp.Edge != null && mp.Fill != null && 
										mp.SizeContext == tp.SizeContext &&
										mp.Unit == tp.Unit &&
										mp.SizeX == tp.SizeX &&
										mp.SizeY == tp.SizeY &&
										mp.InsertionPointX == tp.InsertionPointX &&
										mp.InsertionPointY == tp.InsertionPointY &&
										mp.MaintainAspect == tp.MaintainAspect &&
										mp.Rotation == tp.Rotation)
									{
										// Unlike areas and lines, the edge has only one accepted
										// thickness and unit: the default point symbolization's.
										if (mp.Edge.Color == tp.Edge.Color &&
											mp.Edge.LineStyle == tp.Edge.LineStyle &&
											Conversion.LocaleIndependentStringToDouble(mp.Edge.Thickness) == Conversion.LocaleIndependentStringToDouble(tp.Edge.Thickness) &&
											mp.Edge.Unit == tp.Edge.Unit &&
											mp.Fill.BackgroundColor == tp.Fill.BackgroundColor &&
											mp.Fill.FillPattern == tp.Fill.FillPattern &&
											mp.Fill.ForegroundColor == tp.Fill.ForegroundColor)
										{
											return true;
										}
									}
								}
							}
						}
					}
				}
			}

			// No style matched its template, or the layer-level or range-level checks failed.
			return false;
		}

		/// <summary>
		/// Static method to inspect a rule to see if it has default values
		/// </summary>
		/// <param name="rule"></param>
		/// <returns>true if the rule as default values, false otherwise</returns>
		private static bool RuleComponentsAreDefault(Rule rule)
		{
			// The filter and legend label must be exactly empty (null fails), and the rule must
			// have no label at all.
			return rule.Filter == string.Empty &&
				rule.LegendLabel == string.Empty &&
				rule.Label == null;
		}


		/// <summary>
		/// Determines if the geometry of the two layers matches for the purposes to create
		/// a style from template.
		/// </summary>
		/// <param name="firstLayer"></param>
		/// <param name="secondLayer"></param>
		/// <returns></returns>
		public static bool HaveSameGeometry(VectorLayerDefinition firstLayer, VectorLayerDefinition secondLayer)
		{
			// Stays false when either feature class or either geometry cannot be resolved.
			bool return_result = false;

			//To determine if two geometry expressions are equal, we must do three things:
			//	 1) determine the FeatureClass by resource Id and name, possibly falling back to the same
			//      feature class
			//   2) determine the geometry that is most applicable to the layer, possibly falling back to
			//      the first geometry 
			//   3) Compare the geometry usages. If they are the same, then the geometry is possibly the
			//      same class, and we can proceed, otherwise the geometry is probably not applicable.
 
			//Find the feature class
			FeatureClass templateClass = FindBestFeatureClass(firstLayer.ResourceId, firstLayer.FeatureName);
			FeatureClass existingClass = FindBestFeatureClass(secondLayer.ResourceId, secondLayer.FeatureName);

			if (templateClass != null && existingClass != null)
			{
				//Find the geometries
				FeatureProperty templateGeometry = FindBestGeometry(firstLayer.Geometry, templateClass, FeatureGeometryType.GeometryType_None);
				// Passing None skips the type-based search, so each side uses its named geometry
				// or else its class's first geometry property.
				FeatureProperty existingGeometry = FindBestGeometry(secondLayer.Geometry, existingClass, FeatureGeometryType.GeometryType_None);

				if (templateGeometry != null && existingGeometry != null)
				{
					//Geometry types must match to use this template
					return_result = templateGeometry.GeometryType == existingGeometry.GeometryType;
				}
			}

			return return_result;
		}

		/// <summary>
		/// Attempts to find the best match for the given feature class
		/// </summary>
		/// <returns></returns>
		public static FeatureClass FindBestFeatureClass(string resId, string featName)
		{
			return FindBestFeatureClass(resId, featName, null); 
		}

		/// <summary>
		/// Attempts to find the best match for the given feature class
		/// </summary>
		/// <param name="helper"></param>
		/// <param name="featName"></param>
		/// <returns></returns>
		public static FeatureClass FindBestFeatureClass(FeatureSourceHelper helper, string featName)
		{
			return FindBestFeatureClass(helper, featName, null);
		}

		/// <summary>
		/// Attempts to find the best match for the given feature class
		/// </summary>
		/// <returns></returns>
		public static FeatureClass FindBestFeatureClass(string resId, string featName, FeatureClass equivalentFeatureClass)
		{
			// A new helper is built on every call from the resource id and feature name.
			FeatureSourceHelper helper = new FeatureSourceHelper(resId, featName);
			return FindBestFeatureClass(helper, featName, equivalentFeatureClass);
		}

		/// <summary>
		/// Attempts to find the best match for the given feature class
		/// </summary>
		/// <param name="helper"></param>
		/// <param name="featName"></param>
		/// <returns></returns>
		public static FeatureClass FindBestFeatureClass(FeatureSourceHelper helper, string featName, FeatureClass equivalentFeatureClass)
		{
			//Start by trying to find the feature name
			FeatureClass featureClass = helper.GetFeatureClass(featName);

			// The lookup order is the named class, then a class equivalent to the given one, then
			// the first class. When an equivalent class is given but none matches, the method does
			// not fall back to the first class and returns null.
			if (featureClass == null)
			{
				//Next try to find an equivalent
				if (equivalentFeatureClass != null)
				{
					foreach (FeatureClass cls in helper.FeatureClasses)
					{
						if (cls.IsEquivalent(equivalentFeatureClass))
						{
							featureClass = cls;
							break;
						}

					}
				}

				//Last fall back on the first feature class if it exists
				else if (helper.FeatureClasses.Count > 0)
				{
					// A source with no feature classes leaves the result null.
					featureClass = helper.FeatureClasses[0];
				}
			}

			return featureClass;
		}

		/// <summary>
		/// Search the feature class to find the geometry
		/// </summary>
		/// <param name="layerGeom"></param>
		/// <param name="featureClass"></param>
		/// <param name="featureGeometryType"></param>
		/// <returns></returns>
		public static FeatureProperty FindBestGeometry(string layerGeom, FeatureClass featureClass, FeatureGeometryType featureGeometryType)
		{
			// featureClass must not be null. Only Geometry and ClobProperty data types are ever
			// returned.
			FeatureProperty geometry = null;

			//Try the specified geometry.
			if (layerGeom != "")
			{
				foreach (FeatureProperty fp in featureClass.FeatureProperties)
				{
					if (fp.Name == layerGeom)
					{
						if (fp.DataType == default(FeatureDataType) ||
							fp.DataType == FeatureDataType.DataType_Clob)
						{
							geometry = fp;
							break;
						}
					}
				}
			}

			//Try the geometry type.
			if (null == geometry)
			{
				// Here the property's GeometryType must equal the requested type exactly, not
				// merely share flags.
				if (featureGeometryType != FeatureGeometryType.GeometryType_None)
				{
					foreach (FeatureProperty fp in featureClass.FeatureProperties)
					{
						if (fp.GeometryType == featureGeometryType)
						{
							if (fp.DataType == default(FeatureDataType) ||
								fp.DataType == FeatureDataType.DataType_Clob)
							{
								geometry = fp;
								break;
							}
						}
					}
				}
			}

			//Use the first geometry
			if (null == geometry)
			{
				// When the class has no geometry or clob property, null is returned.
				foreach (FeatureProperty fp in featureClass.FeatureProperties)
				{
					if (fp.DataType == default(FeatureDataType) ||
						fp.DataType == FeatureDataType.DataType_Clob)
					{
						geometry = fp;
						break;
					}
				}
			}

			return geometry;
		}


		/// <summary>
		/// Creates a default type style for the geometry
		/// </summary>
		/// <param name="layer"></param>
		/// <param name="geometry"></param>
		/// <returns></returns>
		public static VectorScaleRange CreateDefaultScaleRange(VectorLayerDefinition layer,
			FeatureProperty geometry)
		{
			VectorScaleRange scaleRange = new VectorScaleRange();


            // A null geometry yields a range with no type styles.
            if (geometry != null)
            {
                // The preference selects classic point/line/area styles or composite styles. Both
                // branches add one style per geometry flag present.
                if (!Preference.LayerEditor.EnhancedStyle.Value)
                {
                    // The flags are tested independently. For example, a geometry allowing point,
                    // curve and surface gets three styles, added in point, line, area order.
                    if ((geometry.GeometryType & FeatureGeometryType.GeometryType_Point) == FeatureGeometryType.GeometryType_Point)
                    {
                        PointTypeStyle ts = new PointTypeStyle();
                        scaleRange.FeatureTypeStyles.Add(ts);
                        PointRule rule = new PointRule();
                        ts.PointRules.Add(rule);

                        PointSymbolization2D ps = DefaultSymbolizations.DefaultPointSymbolization2D();
                        rule.PointSymbolization2D = ps;
                    }

                    if ((geometry.GeometryType & FeatureGeometryType.GeometryType_Curve) == FeatureGeometryType.GeometryType_Curve)
                    {
                        LineTypeStyle ts = new LineTypeStyle();
                        scaleRange.FeatureTypeStyles.Add(ts);
                        LineRule rule = new LineRule();
                        ts.LineRules.Add(rule);

                        rule.LineSymbolization2Ds.Add(DefaultSymbolizations.DefaultStroke());
                    }

                    if ((geometry.GeometryType & FeatureGeometryType.GeometryType_Surface) == FeatureGeometryType.GeometryType_Surface)
                    {
                        AreaTypeStyle ts = new AreaTypeStyle();
                        scaleRange.FeatureTypeStyles.Add(ts);
                        AreaRule rule = new AreaRule();
                        ts.AreaRules.Add(rule);

                        rule.AreaSymbolization2D = DefaultSymbolizations.DefaultAreaSymbolization();
                    }
                }
                else
                {
                    // The context type is reassigned in each block, so every composite
                    // symbolization is built for its own geometry kind.
                    GeometryContextType geomContexType = GeometryContextType.Unspecified;

                    if ((geometry.GeometryType & FeatureGeometryType.GeometryType_Point) == FeatureGeometryType.GeometryType_Point)
                    {
                        geomContexType = GeometryContextType.Point;
                        CompositeTypeStyle ts = new CompositeTypeStyle();
                        scaleRange.FeatureTypeStyles.Add(ts);
                        ts.ShowInLegend = true;
                        CompositeRule rule = new CompositeRule();
                        ts.CompositeRules.Add(rule);
                        CompositeSymbolization cs = DefaultSymbolizations.DefaultCompositeSymbolization(geomContexType);                        
                        rule.CompositeSymbolization = cs;                        
                    }

                    if ((geometry.GeometryType & FeatureGeometryType.GeometryType_Curve) == FeatureGeometryType.GeometryType_Curve)
                    {
                        geomContexType = GeometryContextType.Line;
                        CompositeTypeStyle ts = new CompositeTypeStyle();
                        scaleRange.FeatureTypeStyles.Add(ts);
                        ts.ShowInLegend = true;

                        CompositeRule rule = new CompositeRule();
                        ts.CompositeRules.Add(rule);
                        CompositeSymbolization cs = DefaultSymbolizations.DefaultCompositeSymbolization(geomContexType);                        
                        rule.CompositeSymbolization = cs;                        
                    }

                    if ((geometry.GeometryType & FeatureGeometryType.GeometryType_Surface) == FeatureGeometryType.GeometryType_Surface)
                    {
                        geomContexType = GeometryContextType.Area;
                        CompositeTypeStyle ts = new CompositeTypeStyle();
                        scaleRange.FeatureTypeStyles.Add(ts);
                        ts.ShowInLegend = true;

                        CompositeRule rule = new CompositeRule();
                        ts.CompositeRules.Add(rule);
                        CompositeSymbolization cs = DefaultSymbolizations.DefaultCompositeSymbolization(geomContexType);                        
                        rule.CompositeSymbolization = cs;                        
                    }
                }

            }
			return scaleRange;
		}
	}
}
