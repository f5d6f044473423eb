/*
 * Rewrites every rule of a themed feature type style so its symbolization steps evenly from the
 * first rule's look to the last rule's look. Each Interpolate method walks the style's rules in
 * order with a portion that starts at 0 and grows by 1/(count-1) each step, so it reaches 1 at the
 * last rule. Numbers and colours are blended linearly. Settings that can't be blended, such as
 * fill pattern, line style, unit, font or shape, are copied from the first rule. Property values
 * are strings, so the private helpers parse them with the invariant culture, blend them and format
 * the result back. RuleCount, GetRule and Rules let the label pass treat area, line and point
 * styles alike.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Globalization;
using System.Collections;

using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.MisaLor.Studio.UI.StyleEditor.Theming
{
	public class RuleInterpolator
	{
        /// <summary>
        /// Dispatches on the kind of firstRule. lastRule must be the same kind, or its cast throws,
        /// and fts must be the matching style kind, or the `as` cast yields null and the callee
        /// fails on it. A line style is handled one stroke index at a time, so composite lines
        /// blend each stroke layer separately.
        /// </summary>
        public static void InterpolateSymbolizations(Rule firstRule, Rule lastRule, FeatureTypeStyle fts)
        {
            if (firstRule is AreaRule)
            {
                InterpolateAreaSymbolization((AreaRule)firstRule, (AreaRule)lastRule, fts as AreaTypeStyle);
            }
            else if (firstRule is PointRule)
            {
                InterpolatePointSymbolization((PointRule)firstRule, (PointRule)lastRule, fts as PointTypeStyle);
            }
            else // assume line rule
            {
                // The stroke count comes from the first line rule, so LineRules must not be empty,
                // and every rule, including firstRule and lastRule, needs at least that many
                // strokes.
                int nSymbolizations = (fts as LineTypeStyle).LineRules[0].LineSymbolization2Ds.Count;
                for (int i = 0; i < nSymbolizations; i++ )
                {
                    InterpolateLineSymbolization((LineRule)firstRule, (LineRule)lastRule, fts as LineTypeStyle, i);
                }
            }
		}

		public static void InterpolateAreaSymbolization(AreaRule firstRule, AreaRule lastRule, AreaTypeStyle fts)
		{
			AreaSymbolizationFill startAreaSymbol = firstRule.AreaSymbolization2D;
			AreaSymbolizationFill endAreaSymbol = lastRule.AreaSymbolization2D;

			double portion = 0;
			// With 5 rules the step is 0.25, giving portions 0, 0.25, 0.5, 0.75 and 1. A single
			// rule gets portion 0, which is the first rule's values.
			double incrementalAmount = fts.AreaRules.Count > 1 ? 1.0 / (fts.AreaRules.Count - 1) : 1.0;

			for (int i = 0; i < fts.AreaRules.Count; i++ )
			{
				AreaRule ar = ((AreaTypeStyle)fts).AreaRules[i];

                AreaSymbolizationFill currentAreaSymbol = ar.AreaSymbolization2D;

                // If either end has no fill, every rule in the style loses its fill. Otherwise a
                // missing fill is created so it can take the blended colours.
                if (startAreaSymbol.Fill == null || endAreaSymbol.Fill == null)
                {
                    currentAreaSymbol.Fill = null;
                }
                else
                {
                    if (currentAreaSymbol.Fill == null)
                        currentAreaSymbol.Fill = new Fill();

                    currentAreaSymbol.Fill.ForegroundColor = InterpolateColor(portion, startAreaSymbol.Fill.ForegroundColor, endAreaSymbol.Fill.ForegroundColor);
                    currentAreaSymbol.Fill.BackgroundColor = InterpolateColor(portion, startAreaSymbol.Fill.BackgroundColor, endAreaSymbol.Fill.BackgroundColor);
                    // The pattern is not blendable, so all rules take the first rule's pattern.
                    currentAreaSymbol.Fill.FillPattern = startAreaSymbol.Fill.FillPattern;
                }

                // Same rule as for the fill: a missing stroke at either end removes the outline
                // from every rule.
                if (startAreaSymbol.Stroke == null || endAreaSymbol.Stroke == null)
                {
                    currentAreaSymbol.Stroke = null;
                }
                else
                {
                    if (currentAreaSymbol.Stroke == null)
                        currentAreaSymbol.Stroke = new Stroke();

                    currentAreaSymbol.Stroke.Thickness = InterpolateDouble(portion, startAreaSymbol.Stroke.Thickness, endAreaSymbol.Stroke.Thickness);
                    currentAreaSymbol.Stroke.Color = InterpolateColor(portion, startAreaSymbol.Stroke.Color, endAreaSymbol.Stroke.Color);
                    currentAreaSymbol.Stroke.LineStyle = startAreaSymbol.Stroke.LineStyle;
                    currentAreaSymbol.Stroke.Unit = startAreaSymbol.Stroke.Unit;
                }

				portion += incrementalAmount;
			}
		}

        public static void InterpolatePointSymbolization(PointRule firstRule, PointRule lastRule, PointTypeStyle fts)
        {
            Symbol startSymbol = firstRule.PointSymbolization2D.Symbol;
            Symbol endSymbol = lastRule.PointSymbolization2D.Symbol;
            
            // Only one of the three casts of the start symbol can succeed, and it picks the branch
            // below. The end symbol must be of the same kind, since the matching end variable is
            // read without a null check.
            W2DSymbolX startW2d = startSymbol as W2DSymbolX;
            W2DSymbolX endW2d = endSymbol as W2DSymbolX;
            
            MarkSymbol startMark = startSymbol as MarkSymbol;
            MarkSymbol endMark = endSymbol as MarkSymbol;

            FontSymbol startFont = startSymbol as FontSymbol;
            FontSymbol endFont = endSymbol as FontSymbol;

            double portion = 0;
            double incrementalAmount = fts.PointRules.Count > 1 ? 1.0 / (fts.PointRules.Count - 1) : 1.0;

            for (int i = 0; i < fts.PointRules.Count; i++)
            {
                PointRule pr = ((PointTypeStyle)fts).PointRules[i];
                Symbol currentSymbol = null;

                if (startW2d != null)
                {
                    W2DSymbolX currentW2d = pr.PointSymbolization2D.Symbol as W2DSymbolX;
                    if (currentW2d == null)
                    {
                        // A rule whose symbol is of another kind gets a new symbol of the start
                        // kind, so after the loop all rules share the first rule's symbol type.
                        currentW2d = new W2DSymbolX();
                        pr.PointSymbolization2D.Symbol = currentW2d;
                    }
                    currentW2d.W2DSymbol.ResourceId = startW2d.W2DSymbol.ResourceId;
                    currentW2d.W2DSymbol.LibraryItemName = startW2d.W2DSymbol.LibraryItemName;
                    currentW2d.FillColor = InterpolateColor(portion, startW2d.FillColor, endW2d.FillColor);
                    currentW2d.LineColor = InterpolateColor(portion, startW2d.LineColor, endW2d.LineColor);
                    currentW2d.TextColor = InterpolateColor(portion, startW2d.TextColor, endW2d.TextColor);
                    currentSymbol = currentW2d;
                }
                else if (startMark != null)
                {
                    MarkSymbol currentMark = pr.PointSymbolization2D.Symbol as MarkSymbol;
                    if (currentMark == null)
                    {
                        currentMark = new MarkSymbol();
                        pr.PointSymbolization2D.Symbol = currentMark;
                    }
                    currentMark.Shape = startMark.Shape;

                    // If either end mark lacks a fill, the fill is cleared on every rule; the edge
                    // below follows the same rule.
                    if (startMark.Fill == null || endMark.Fill == null)
                    {
                        currentMark.Fill = null;
                    }
                    else
                    {
                        if (currentMark.Fill == null)
                            currentMark.Fill = new Fill();

                        currentMark.Fill.ForegroundColor = InterpolateColor(portion, startMark.Fill.ForegroundColor, endMark.Fill.ForegroundColor);
                        currentMark.Fill.BackgroundColor = InterpolateColor(portion, startMark.Fill.BackgroundColor, endMark.Fill.BackgroundColor);
                        currentMark.Fill.FillPattern = startMark.Fill.FillPattern;
                    }

                    if (startMark.Edge == null || endMark.Edge == null)
                    {
                        currentMark.Edge = null;
                    }
                    else
                    {
                        if (currentMark.Edge == null)
                            currentMark.Edge = new Stroke();

                        currentMark.Edge.Thickness = InterpolateDouble(portion, startMark.Edge.Thickness, endMark.Edge.Thickness);
                        currentMark.Edge.Color = InterpolateColor(portion, startMark.Edge.Color, endMark.Edge.Color);
                        currentMark.Edge.LineStyle = startMark.Edge.LineStyle;
                        currentMark.Edge.Unit = startMark.Edge.Unit;
                    }
                    currentSymbol = currentMark;
                }
                else if (startFont != null)
                {
                    FontSymbol currentFont = pr.PointSymbolization2D.Symbol as FontSymbol;
                    if (currentFont == null)
                    {
                        currentFont = new FontSymbol();
                        pr.PointSymbolization2D.Symbol = currentFont;
                    }
                    currentFont.FontName = startFont.FontName;
                    currentFont.Character = startFont.Character;
                    currentFont.Bold = startFont.Bold;
                    currentFont.Italic = startFont.Italic;
                    currentFont.Underlined = startFont.Underlined;

                    currentFont.ForegroundColor = InterpolateColor(portion, startFont.ForegroundColor, endFont.ForegroundColor);
                    currentSymbol = currentFont;
                }

                // If the start symbol is none of the three handled kinds, currentSymbol is still
                // null and this line throws.
                currentSymbol.SizeContext = startSymbol.SizeContext;
                currentSymbol.Unit = startSymbol.Unit;
                // Sizes and rotation may hold expressions rather than numbers, so they use the
                // helper that passes an expression through unchanged.
                currentSymbol.SizeX = InterpolateDoubleOrExpression(portion, startSymbol.SizeX, endSymbol.SizeX);
                currentSymbol.SizeY = InterpolateDoubleOrExpression(portion, startSymbol.SizeY, endSymbol.SizeY);
                currentSymbol.MaintainAspect = startSymbol.MaintainAspect;
                currentSymbol.InsertionPointX = startSymbol.InsertionPointX;
                currentSymbol.InsertionPointY = startSymbol.InsertionPointY;
                currentSymbol.Rotation = InterpolateDoubleOrExpression(portion, startSymbol.Rotation, endSymbol.Rotation);
                
                portion += incrementalAmount;
            }
        }

		/// <summary>
		/// index selects one stroke of a composite line. Strokes are updated in place and never
		/// created, so every rule must already have a stroke at that position.
		/// </summary>
		public static void InterpolateLineSymbolization(LineRule firstRule, LineRule lastRule, LineTypeStyle fts, int index)
		{
			Stroke startLineSymbol = firstRule.LineSymbolization2Ds[index];
			Stroke endLineSymbol = lastRule.LineSymbolization2Ds[index];
			double portion = 0.0;
			double incrementalAmount = fts.LineRules.Count > 1 ? 1.0 / (fts.LineRules.Count - 1) : 1.0;

			for (int i = 0; i < fts.LineRules.Count; i++)
			{
                LineRule lr = fts.LineRules[i];
                Stroke currentLineSymbol = lr.LineSymbolization2Ds[index];
				currentLineSymbol.Thickness = InterpolateDouble(portion, startLineSymbol.Thickness, endLineSymbol.Thickness);
				currentLineSymbol.Color = InterpolateColor(portion, startLineSymbol.Color, endLineSymbol.Color);
                currentLineSymbol.LineStyle = startLineSymbol.LineStyle;
                currentLineSymbol.Unit = startLineSymbol.Unit;

				portion += incrementalAmount;
			}
		}

        /// <summary>
        /// Works for any style kind through RuleCount and GetRule. Every rule must already have a
        /// Label with an AdvancedPlacement, because these are written without null checks. Only
        /// size, colours and rotation are blended; text, font and alignment come from the first
        /// label.
        /// </summary>
        public static void InterpolateLabelSymbol(Rule firstRule, Rule lastRule, FeatureTypeStyle fts)
        {
            TextSymbol startLabel = firstRule.Label;
            TextSymbol endLabel = lastRule.Label;

            double portion = 0.0;
            double incrementalAmount = RuleCount(fts) > 1 ? 1.0 / (RuleCount(fts) - 1) : 1.0;

            for (int i = 0; i < RuleCount(fts); i++)
            {
                Rule r = GetRule(fts, i);
                TextSymbol currentLabel = r.Label;

                currentLabel.Text = startLabel.Text;
                currentLabel.FontName = startLabel.FontName;
                currentLabel.SizeY = InterpolateDoubleOrExpression(portion, startLabel.SizeY, endLabel.SizeY);
                currentLabel.SizeContext = startLabel.SizeContext;
                currentLabel.Unit = startLabel.Unit;
                currentLabel.Bold = startLabel.Bold;
                currentLabel.Italic = startLabel.Italic;
                currentLabel.Underlined = startLabel.Underlined;
                currentLabel.ForegroundColor = InterpolateColor(portion, startLabel.ForegroundColor, endLabel.ForegroundColor);
                currentLabel.BackgroundStyle = startLabel.BackgroundStyle;
                currentLabel.BackgroundColor = InterpolateColor(portion, startLabel.BackgroundColor, endLabel.BackgroundColor);
                currentLabel.HorizontalAlignment = startLabel.HorizontalAlignment;
                currentLabel.VerticalAlignment = startLabel.VerticalAlignment;
                currentLabel.Rotation = InterpolateDoubleOrExpression(portion, startLabel.Rotation, endLabel.Rotation);
                currentLabel.AdvancedPlacement.ScaleLimit = startLabel.AdvancedPlacement.ScaleLimit;

                portion += incrementalAmount;
            }
        }

        /// <summary>
        /// Returns the rule list of the matching style kind, or null for any other kind.
        /// </summary>
        internal static IList Rules(FeatureTypeStyle fts)
        {
            if (fts is AreaTypeStyle)
                return ((AreaTypeStyle)fts).AreaRules;
            else if (fts is LineTypeStyle)
                return ((LineTypeStyle)fts).LineRules;
            else if (fts is PointTypeStyle)
                return ((PointTypeStyle)fts).PointRules;

            return null;
        }
        /// <summary>
        /// Returns 0 for an unknown style kind, which makes the label loop run zero times.
        /// </summary>
        internal static int RuleCount(FeatureTypeStyle fts)
        {
            if (fts is AreaTypeStyle)
                return ((AreaTypeStyle)fts).AreaRules.Count;
            else if (fts is LineTypeStyle)
                return ((LineTypeStyle)fts).LineRules.Count;
            else if (fts is PointTypeStyle)
                return ((PointTypeStyle)fts).PointRules.Count;

            return 0;
        }

        /// <summary>
        /// Unlike Rules and RuleCount, an unknown style kind throws here instead of returning an
        /// empty value.
        /// </summary>
        internal static Rule GetRule(FeatureTypeStyle fts, int i)
        {
            if (fts is AreaTypeStyle)
                return ((AreaTypeStyle)fts).AreaRules[i];
            else if (fts is LineTypeStyle)
                return ((LineTypeStyle)fts).LineRules[i];
            else if (fts is PointTypeStyle)
                return ((PointTypeStyle)fts).PointRules[i];

            throw new Exception("can't find rule when there are no feature type styles");
        }

        /// <summary>
        /// Blends two integer strings and rounds only the difference. For example "1" and "4" at
        /// portion 0.5 give 1 + Math.Round(1.5) = 3. If either string fails to parse, the result is
        /// "0".
        /// </summary>
        static string InterpolateInteger(double portion, string int1, string int2)
        {
            double d1, d2;
            int intInterp = 0;
            if (Double.TryParse(int1, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out d1) &&
                Double.TryParse(int2, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out d2))
            {
                intInterp = (int)(d1 + Math.Round(portion * (d2 - d1)));
            }
            return intInterp.ToString(NumberFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// A value that is not a plain number, such as an expression, is kept as it is: an
        /// unparsable first value wins, otherwise an unparsable second value. So every rule gets
        /// that same string. Two numbers blend linearly, for example "2" and "10" at portion 0.25
        /// give "4".
        /// </summary>
        static string InterpolateDoubleOrExpression(double portion, String double1, String double2)
        {
            double d1;
            bool isD1Number = Double.TryParse(double1, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out d1);
            double d2;
            
            bool isD2Number = Double.TryParse(double2, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out d2);

            string result;
            if (!isD1Number)
            {
                result = double1;
            }
            else if (!isD2Number)
            {
                result = double2;
            }
            else
            {
                result = (d1 + portion * (d2 - d1)).ToString(NumberFormatInfo.InvariantInfo);
            }

            return result;
        }

        /// <summary>
        /// Unlike InterpolateDoubleOrExpression, an unparsable value on either side yields "0"
        /// instead of being passed through. For example "1" and "3" at portion 0.5 give "2".
        /// </summary>
        static string InterpolateDouble(double portion, string double1, string double2)
        {
            double d1, d2;
            double interpolatedDouble = 0;
            if (Double.TryParse(double1, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out d1) &&
                Double.TryParse(double2, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out d2))
            {
                interpolatedDouble = (d1 + portion * (d2 - d1));
            }
            return interpolatedDouble.ToString(NumberFormatInfo.InvariantInfo);
        }

        static string InterpolateColor(double portion, string color1, string color2)
        {
            // An empty colour at either end leaves every rule with an empty colour string.
            if (color1 == "" || color2 == "") return "";

            Color c1;
            Color c2;
            
            c1 = Conversion.StringToColor(color1);
            c2 = Conversion.StringToColor(color2);

            
            double a = (double)c1.A;
            double r = (double)c1.R;
            double g = (double)c1.G;
            double b = (double)c1.B;

            double a2 = (double)c2.A;
            double r2 = (double)c2.R;
            double g2 = (double)c2.G;
            double b2 = (double)c2.B;

            Color interpolatedColor;
            // Each ARGB channel is blended separately and truncated toward zero. For example, red
            // from 0 to 255 at portion 0.5 is 127.5, which becomes 127.
            interpolatedColor = Color.FromArgb(
                (int)(a + portion * (a2 - a)),
                (int)(r + portion * (r2 - r)),
                (int)(g + portion * (g2 - g)),
                (int)(b + portion * (b2 - b)));

            return Conversion.ColorToString(interpolatedColor);
        }
    }
}
