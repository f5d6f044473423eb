using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.Reference;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <exclude/>
    internal class PlotText:PlotEntity, IPlotText
    {
        /// <summary>
        /// Resolves the connection for the base constructor call, so a null parent fails with
        /// ArgumentNullException before the base constructor runs.
        /// </summary>
        private static IPlotConnection GetPlotConnection (IPlotBase plotBase)
        {
            if (plotBase == null)
            {
                throw new ArgumentNullException ("plotBase");
            }

            return plotBase.Connection;
        }

        /// <summary>
        /// Initializes a new instance of the PlotText class for a new text added to a paper. Invokes the base constructor PlotEntity(IPlotConnection, Feature).
        /// </summary>
        /// <param name="parent">The parent IPlotBase object.</param>
        /// <param name="textFeature">The feature on which this PlotText should be based.</param>
        /// <exception cref="System.ArgumentNullException">If any of the parameters is null.</exception>
		public PlotText (IPlotBase parent, Feature textFeature)
			: base(GetPlotConnection(parent), textFeature)
        {
            // This check runs only after the base constructor has already received the feature.
            if (textFeature == null)
            {
                throw new System.ArgumentNullException ("textFeature");
            }
            // The template lock checks rely on this parent. A pool parent never counts as
            // template-based.
            ParentPlotBase = parent;
        }

        /// <summary>Creates new text for the given Plot based on the static text string and worldPaperPoint. The default attribute settings of the feature table are
        /// being used to initialize the rest of the text's attributes.</summary>
        /// <param name="plotBase">The plot base to which the text needs to be added.</param>
        /// <param name="worldPaperPoint">The point on the screen/on the paper at which the text will be added.</param>
        /// <param name="staticText">The static text which is to be displayed.</param>
        /// <param name="relativeOrientation">The orientation of the text relative to the plot. Can be null.</param>
        /// <param name="defaultValues">Helper class defining the default values for the new text.</param>
        /// <exception cref="System.ArgumentNullException">If plotBase or worldPaperPoint is null.</exception>
        /// <exception cref="Autodesk.Map.IM.Plot.Data.PlotEntityCreationFailedException">If the creation of the new text failed.
        /// Possible reason, an invalid rule was applied on the PLT_PLOT_DECORATION_TEXT feature class probably by an ER function.</exception>
        /// <returns>The new PlotText object.</returns>
        [NotNull]
        public static PlotText Create([NotNull] IPlotBase plotBase, [NotNull] Point worldPaperPoint, [CanBeNull] string staticText, [CanBeNull] double? relativeOrientation, [CanBeNull] ReferenceRow defaultValues)
        {
            if (plotBase == null)
            {
                throw new System.ArgumentNullException("plotBase");
            }
            if (worldPaperPoint == null)
            {
                throw new System.ArgumentNullException("worldPaperPoint");
            }
            // Without defaults, this delegates to the full overload with every optional value
            // null. The point is already known to be non-null, which that overload requires when
            // no fixed positioning is given.
            if (defaultValues == null)
            {
                return Create (plotBase, worldPaperPoint, staticText, null, null, relativeOrientation, null, null, null, null, null);
            }

            PlotConnection plotConnection = (PlotConnection)plotBase.Connection;

            TBConnection connection = plotConnection.Connection;
            FeatureClass textFc = plotConnection.GetPlotFeatureClass("PLT_PLOT_DECORATION_TEXT");
            Feature textFeature = new Feature (textFc, connection.NextFID, false);

            // add default values from the TEXT table
            defaultValues.SetDefaultValues (textFeature);

            // set all other values
            textFeature.Geometry = worldPaperPoint;

            double textOrientation;

            // A given relative orientation is converted to an absolute one using the plot. Without
            // one, the parameterless overload supplies the absolute orientation.
            if (relativeOrientation != null)
            {
                textOrientation = PlotDataExtensions.CalculateAbsoluteTextOrientation (plotBase, (double)relativeOrientation);
            }
            else
            {
                textOrientation = PlotDataExtensions.CalculateAbsoluteTextOrientation (plotBase);
            }

            IndustryModelDataExtensions.GetPlotAttribute(textFeature, "ORIENTATION").Value = textOrientation;

            IndustryModelDataExtensions.GetPlotAttribute(textFeature, "LABEL_TEXT").Value = staticText;

            // Links the text to its plot so that it is treated as a sub feature and deleted
            // together with the plot.
            IndustryModelDataExtensions.GetPlotAttribute(textFeature, "FID_PARENT_PLOT").Value = plotBase.Feature.FID;

            // The feature is passed by ref, so the variable may hold a different instance
            // afterwards. The returned PlotText wraps whatever it holds then.
            if (!textFc.InsertFeature (ref textFeature, true, true))
            {
                throw new PlotEntityCreationFailedException (plotBase, textFc);
            }

            return (new PlotText (plotBase, textFeature));
        }

        /// <summary>
        /// Creates new text for the given Plot based on the static text string and worldPaperPoint. Either worldPaperPoint or fixedPaperPositioning can be null.
        /// </summary>
        /// <param name="plotBase">The plot to which the text needs to be added.</param>
        /// <param name="worldPaperPoint"> The point on the screen/on the paper at which the text will be added. Can be null if fixedPaperPositioning is not null.</param>
        /// <param name="staticText"> The static text which is to be displayed.</param>
        /// <param name="comment"> The comment of the text.</param>
        /// <param name="textLockedByTemplate"> Should the text be locked by the template?</param>
        /// <param name="relativeOrientation"> The orientation of the given text relative to the plot.</param>
        /// <param name="fixedPaperPositioning"> The fixed paper positioning. This will be used to calculate the worldPaperPoint. Can be null if worldPaperPoint is not null.</param>
        /// <param name="horizontalAlignment"> The horizontal alignment of the text.</param>
        /// <param name="verticalAlignment"> The vertical alignment of the text.</param>
        /// <param name="textSizeId">Id of the text size reference.</param>
        /// <param name="textStyleId">Id of the text style reference.</param>
        /// <exception cref="System.ArgumentNullException">If plotBase is null.</exception>
        /// <exception cref="System.ArgumentException">If both worldPaperPoint and fixedPaperPositioning are null, if relativeOrientation is not a valid number or if an invalid IFixedPaperPositioning object is passed.</exception>
        /// <exception cref="Autodesk.Map.IM.Plot.Data.PlotEntityCreationFailedException">If the creation of the new text failed.
        /// Possible reason, an invalid rule was applied on the PLT_PLOT_DECORATION_TEXT feature class probably by an ER function.</exception>
        /// <returns>The newly created text.</returns>
        [NotNull]
        public static PlotText Create([NotNull] IPlotBase plotBase, [CanBeNull] Point worldPaperPoint,
        			[CanBeNull] string staticText, [CanBeNull] string comment, [CanBeNull] bool? textLockedByTemplate,
					[CanBeNull] double? relativeOrientation, [CanBeNull] IFixedPaperPositioning fixedPaperPositioning,
					[CanBeNull] string horizontalAlignment, [CanBeNull] string verticalAlignment,
					[CanBeNull] long? textSizeId, [CanBeNull] long? textStyleId)
        {
            if (plotBase == null)
            {
                throw new ArgumentNullException("plotBase");
            }

            // All argument checks run before the connection is touched and before any feature is
            // built.
            if (relativeOrientation.HasValue)
            {
                if (double.IsNaN(relativeOrientation.Value) || double.IsInfinity(relativeOrientation.Value))
                {
                    throw new ArgumentException ("Parameter value has to be a valid double number", "relativeOrientation");
                }
            }

            if ((worldPaperPoint == null) && fixedPaperPositioning == null)
            {
                throw new ArgumentException ("Either [worldPaperPoint] or [fixedPaperPositioning] has to be not null.");
            }

            if (fixedPaperPositioning != null && !fixedPaperPositioning.IsValid)
            {
                throw new ArgumentException ("The IFixedPaperPositioning parameter has to be valid as returned by [IFixedPaperPositioning.IsValid]", "fixedPaperPositioning");
            }

            PlotConnection plotConnection = (PlotConnection)plotBase.Connection;

            TBConnection connection = plotConnection.Connection;
            FeatureClass textFc = plotConnection.GetPlotFeatureClass ("PLT_PLOT_DECORATION_TEXT");
            Feature textFeature = new Feature (textFc, connection.NextFID, false);

            // Fixed paper positioning takes precedence: when both are given, the passed
            // worldPaperPoint is replaced by the computed insert point.
            if (fixedPaperPositioning != null)
            {
                Autodesk.Map.IM.Graphic.Point pnt = new Autodesk.Map.IM.Graphic.Point (0.0, 0.0, 0.0);
                worldPaperPoint = GeomUtils.GetPositioningInsertPoint (plotBase, fixedPaperPositioning, pnt);
            }
            textFeature.Geometry = worldPaperPoint;

            double textOrientation;

            if (relativeOrientation != null)
            {
                textOrientation = PlotDataExtensions.CalculateAbsoluteTextOrientation (plotBase, (double)relativeOrientation);
            }
            else
            {
                textOrientation = PlotDataExtensions.CalculateAbsoluteTextOrientation (plotBase);
            }

            IndustryModelDataExtensions.GetPlotAttribute(textFeature, "ORIENTATION").Value = textOrientation;

            // PLT_PLOT_DECORATION_TEXT.FID_PARENT_PLOT is not defaulted. We have to ensure being recognized as a sub feature
            // of the plot in order to make it being deleted together with the plot
            IndustryModelDataExtensions.GetPlotAttribute(textFeature, "FID_PARENT_PLOT").Value = plotBase.Feature.FID;

            // A null alignment, size or style leaves the attribute as the new feature holds it.
            // Label text and comment below are written even when null.
            if (horizontalAlignment != null)
            {
                IndustryModelDataExtensions.GetPlotAttribute(textFeature, "HORIZONTAL_ALIGNMENT").Value = horizontalAlignment;
            }

            if (verticalAlignment != null)
            {
                IndustryModelDataExtensions.GetPlotAttribute(textFeature, "VERTICAL_ALIGNMENT").Value = verticalAlignment;
            }

            IndustryModelDataExtensions.GetPlotAttribute(textFeature, "LABEL_TEXT").Value = staticText;

            IndustryModelDataExtensions.GetPlotAttribute(textFeature, "NARRATIVE").Value = comment;

            if (textLockedByTemplate.HasValue)
            {
                IndustryModelDataExtensions.GetPlotAttribute(textFeature, "TEXT_LOCKED_BY_TEMPLATE").Value = (bool)textLockedByTemplate;
            }

            if (textSizeId.HasValue)
            {
                IndustryModelDataExtensions.GetPlotAttribute(textFeature, "ID_TEXT_SIZE").Value = (long)textSizeId;
            }

            if (textStyleId.HasValue)
            {
                IndustryModelDataExtensions.GetPlotAttribute(textFeature, "ID_TEXT_STYLE").Value = (long)textStyleId;
            }

            // always override the fixed paper position fields with the value from the current iFixedPaperPositioning
            // because they may differ from all default settings
            PlotDataExtensions.SetOnFeature (fixedPaperPositioning, textFeature);

            if (!textFc.InsertFeature(ref textFeature, true, true))
            {
                throw new PlotEntityCreationFailedException (plotBase, textFc);
            }

            return (new PlotText (plotBase, textFeature));
        }

        /// <inheritdoc/>
        public string Text
        {
            get
            {
                return ReadString ("LABEL_TEXT");
            }

			set
            {
                // Text has its own lock rule. It is blocked only when the plot uses a template,
                // that template is not being edited, and TEXT_LOCKED_BY_TEMPLATE is set.
                VerifyTextUpdate ();
                GetAttribute ("LABEL_TEXT").Value = value;
                ConditionalUpdate ();
            }
        }

        /// <inheritdoc/>
        public string Comment
        {
            get
            {
                return ReadString ("NARRATIVE");
            }

            set
            {
                SetValue ("NARRATIVE", value);
            }
        }

        /// <inheritdoc/>
        public string FieldName
        {
            get
            {
                return ReadString ("FIELD_NAME");
            }

            set
            {
                SetValue ("FIELD_NAME", value);
            }
        }

        /// <inheritdoc/>
        public bool IsFixedByTemplate
        {
            get
            {
                return ReadAttribute ("TEXT_LOCKED_BY_TEMPLATE").ValueBool;
            }

            set
            {
                SetValue ("TEXT_LOCKED_BY_TEMPLATE", value);
            }
        }

        /// <inheritdoc/>
        public Autodesk.Map.IM.Graphic.Point Position
        {
            get
            {
                VerifyValid();
                return (Autodesk.Map.IM.Graphic.Point)(Feature.Geometry);
            }
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException ("value");
                }
                // Geometry changes are checked under the name "GEOM", the same name the
                // FixedPaperPosition setter uses.
                VerifyUpdateOnTemplateInstance("GEOM");
                Feature.Geometry = value;
                ConditionalUpdate ();
            }
        }

        /// <inheritdoc/>
        public double Orientation
        {
            get
            {
                return ReadAttribute ("ORIENTATION").ValueDouble;
            }
            set
            {
                // NaN and infinity are rejected before anything is written to the feature.
                if (double.IsNaN(value) || double.IsInfinity(value))
                {
                    throw new ArgumentException ("Parameter must be a valid double number", "value");
                }

                SetValue ("ORIENTATION", value);
            }
        }

        /// <inheritdoc/>
        public IFixedPaperPositioning FixedPaperPosition
        {
            get
            {
                VerifyValid();

                // Returns null when the stored positioning fields do not form a valid positioning.
                DefFixedPaperPositioning fpp = new DefFixedPaperPositioning(Feature);
                if (fpp.IsValid)
                {
                    return fpp;
                }

                return null;
            }

            set
            {
                // With a null value the geometry is kept and only the positioning fields are
                // rewritten. With a valid value the geometry is recomputed from the positioning,
                // so the point and the positioning stay consistent.
                VerifyUpdateOnTemplateInstance("GEOM");
                if (value != null)
                {
                    if (!value.IsValid)
                    {
                        throw new System.ArgumentException ("The IFixedPaperPositioning object passed is not valid", "value");
                    }

                    Point pnt = GeomUtils.GetPositioningInsertPoint (ParentPlotBase, value);
                    Feature.Geometry = pnt;
                }

                PlotDataExtensions.SetOnFeature(value, Feature);

                ConditionalUpdate();
            }
        }

        /// <inheritdoc/>
        public string HorizontalAlignment
        {
            get
            {
                return ReadString ("HORIZONTAL_ALIGNMENT");
            }

			set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException ("value");
                }
				
                SetValue ("HORIZONTAL_ALIGNMENT", value);
            }
        }

        /// <inheritdoc/>
        public string VerticalAlignment
        {
            get
            {
                return ReadString ("VERTICAL_ALIGNMENT");
            }

			set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException ("value");
                }
				
                SetValue ("VERTICAL_ALIGNMENT", value);
            }
        }

        /// <summary>
        /// Gets the parent plot base of the plot text object.
        /// May be an IPlot or an IPlotPool object at the time when the method is called.
        /// </summary>
        public IPlotBase ParentPlotBase
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns true only when the parent is an IPlot that has a PlotTemplate. Pool parents and
        /// plots without a template return false, leaving parentPlot null or untemplated.
        /// </summary>
        private bool IsBasedOnTemplate (out IPlot parentPlot)
        {
            VerifyValid();
            parentPlot = ParentPlotBase as IPlot;
             if (parentPlot == null || parentPlot.PlotTemplate == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The check runs before the write, so a rejected change leaves the attribute untouched and
        /// skips ConditionalUpdate.
        /// </summary>
        private void SetValue (string attributeName, object value)
        {
            VerifyUpdateOnTemplateInstance (attributeName);
            WriteAttribute (attributeName, value);
            ConditionalUpdate ();
        }

        /// <summary>
        /// Blocks a change to any attribute while the parent plot uses a template and
        /// PlotBase.IsEditing reports false for that plot. The attribute name only feeds the
        /// exception.
        /// </summary>
        internal void VerifyUpdateOnTemplateInstance (string attributeName)
        {
            if (attributeName == null)
            {
                throw new System.ArgumentNullException ("attributeName");
            }

            if (attributeName.Length == 0)
            {
                throw new System.ArgumentException ("Parameter must not be an empty string", "attributeName");
            }

            IPlot PlotTemplate;
            // The variable holds the parent plot, not its template. That plot is what gets passed
            // to IsEditing and to the exception.
            if (IsBasedOnTemplate (out PlotTemplate) && (!PlotBase.IsEditing (PlotTemplate)))
            {
                throw new ProhibitedByTemplateException (PlotTemplate, this, attributeName);
            }
        }

        /// <summary>
        /// Returns quietly in each allowed case. It throws only when all three lock conditions
        /// hold.
        /// </summary>
        internal void VerifyTextUpdate()
        {
            IPlot plot;
            if (IsBasedOnTemplate (out plot) == false)
            {
                return;
            }

            if (PlotBase.IsEditing(plot))
            {
                return;
            }

            if (IsFixedByTemplate == false)
            {
                return;
            }

            throw new ProhibitedByTemplateException (plot, this, "LABEL_TEXT");
        }
    }
}
