/*
 * Turns expression text into a template by replacing literal parts with localized placeholder
 * words and copying all text between them verbatim. ExpressionParser splits the text into chunks
 * that carry start positions and lengths, and it also reports geometric items. Chunks lying wholly
 * inside a geometric item are kept as source text. The ExpressionTemplate overload decides whether
 * any conversion is needed and, if so, delegates to the string overload.
 */
using System;
using System.Text;
using Autodesk.Gis.UI.ExpressionEditor.Xml;


namespace Autodesk.Gis.UI.ExpressionEditor
{
    // Template extractor is used to extract a template from the actual expression content
    internal class TemplateExtractor
    {
        private ExpressionParser splitter;
         
        // To convert the contents of the expression content to a template
        internal TemplateExtractor(ExpressionParser splitter)
        {
            this.splitter = splitter;
        }

        // Extract the template from the content that was passed
        public string ExtractTemplate( string templateContent, Xml.ExpressionTemplateType templateDestType )
        {
            System.Collections.ArrayList SplittedContents = null;
            string template, number, property, text;
            int prevSrcFormulaIndex = 0; 

            // Content is the unconverted form, so the input comes back as is.
            if (templateDestType == Autodesk.Gis.UI.ExpressionEditor.Xml.ExpressionTemplateType.Content)
            {
                return templateContent; 
            }

            template = "";
            number = LocalizedStrings.GetString("Number");
            property = LocalizedStrings.GetString("Property");
            text = LocalizedStrings.GetString("Text");

            

            // Chunks must come in ascending StartPos order without overlap. Each Substring copies
            // from the end of the last replaced chunk up to the next chunk's start, and an earlier
            // start gives a negative length, which makes Substring throw.
            SplittedContents = splitter.GetSplitExpression(templateContent, true);
            System.Collections.ArrayList geomExpression = splitter.GeometricItems;
            
            foreach( ExpressionChunk chunk in SplittedContents )
            {  
                bool hasGeomItemChunk = false;

                if (geomExpression.Count > 0)
                {
                    foreach (AliasGeomItem gItem in geomExpression)
                    {
                        // Containment test on spans: a chunk at 5 with length 3 lies inside an
                        // item at 4 with length 6, since 5 >= 4 and 8 <= 10.
                        if (chunk.StartPos >= gItem.StartPos && chunk.StartPos + chunk.Length <= gItem.StartPos + gItem.Length)
                        {
                            //extract template this chunk has already in the geom item chunk
                            hasGeomItemChunk = true;
                            break;
                        }
                    }
                }
                if (hasGeomItemChunk == false)
                {
                    switch (chunk.Type)
                    {
                        case ExpressionItemType.Value:
                        case ExpressionItemType.Constant:
                            // Example: for "A + 5" with a Constant chunk at 4 of length 1, this
                            // appends "A + " and the Number word, then moves the copy point to 5.
                            template += templateContent.Substring(prevSrcFormulaIndex, chunk.StartPos - prevSrcFormulaIndex) + number;
                            prevSrcFormulaIndex = chunk.StartPos + chunk.Length;
                            break;

                        case ExpressionItemType.String:
                            template += templateContent.Substring(prevSrcFormulaIndex, chunk.StartPos - prevSrcFormulaIndex) + text;
                            prevSrcFormulaIndex = chunk.StartPos + chunk.Length;
                            break;

                        case ExpressionItemType.Property:
                            // Properties become placeholders only for a full Template; for
                            // PartialTemplate their text is copied with the next gap.
                            if (templateDestType == ExpressionTemplateType.Template)
                            {
                                template += templateContent.Substring(prevSrcFormulaIndex, chunk.StartPos - prevSrcFormulaIndex) + property;
                                prevSrcFormulaIndex = chunk.StartPos + chunk.Length;
                            }
                            break;

                        default:
                            break;
                    }
                }
            }

            // Appends the text after the last replaced chunk. In the example above the copy point
            // already equals the length 5, so nothing is added.
            if (prevSrcFormulaIndex != templateContent.Length)
            {
                template += templateContent.Substring(prevSrcFormulaIndex);
            }

            return template;
        }

        // Extract the template from the ExpressionTemplate
        public string ExtractTemplate(ExpressionTemplate template, ExpressionTemplateType templateDestType)
        {
            // There is nothing to convert when the template already has the requested type, when
            // Content is requested, or when there is no text.
            if (template.TemplateType == templateDestType ||
                templateDestType == Autodesk.Gis.UI.ExpressionEditor.Xml.ExpressionTemplateType.Content ||
                template.Content.Length == 0)
            {
                return template.Content;
            }

            return ExtractTemplate(template.Content, templateDestType);
        }
    }
}
