namespace Autodesk.Map.IM.Forms
{
    internal class WebHelper
    {
        public WebHelper()
        {
        }

        /// <summary>
        /// Gets the JavaScript function needed to implement the MaxLength behavior for AJAX TemplateType.TextAreaField controls.
        /// </summary>
        /// <param name="guid">The Guid of the TemplateType.TextAreaField control.</param>
        /// <returns>The JavaScript function as a string.</returns>
        /// <remarks>Please note that in the AJAX implementation, the HTML of the TextArea control is not available for modification, therefore we'll have to took a different approach. 
        /// In addition to setting the JavaScript fields in the ControlEventRegistrationCode attribute coming from 'GetTextAreaMaxLengthEventRegistrationCode', we need to write down the 
        /// body of the used JavaScript function too, hence the reason for this function. The syntax used for the events is important for Fireindirect, because by repeatedly pressing the Enter
        /// key and no events are fired due to the fact that the text was not changed, the dialog AJAX script can freeze the dialog.</remarks>
        internal static string GetTextAreaMaxLengthJavaScriptFunction(string guid)
        {
            // The guid is spliced into JavaScript names and the control path, so null or empty is
            // rejected.
            if (guid == null)
            {
                throw new System.ArgumentNullException("guid");
            }

            if (guid.Equals(string.Empty))
            {
                throw new System.ArgumentException("The passed Guid is empty.");
            }

            string result;
            System.Text.StringBuilder stream = new System.Text.StringBuilder();
            stream.AppendLine("<script type='text/javascript' language='javascript'>");
            stream.AppendLine("<!--");
            // All names carry the guid, so several text areas on one page each get their own
            // variable and function.
            stream.AppendLine("var previousControlValue" + guid + ";");
            stream.AppendLine("function CheckMaxLength" + guid + "(maxLength) {");
            stream.AppendLine("   var numberOfCharacters = window.document._Generic." + guid + ".value.length;");
            // Text over the limit is reverted to the last accepted value, not cut to the limit.
            stream.AppendLine("   if (numberOfCharacters > maxLength) {");
            stream.AppendLine("       window.document._Generic." + guid + ".value = previousControlValue" + guid + ";");
            stream.AppendLine("   }");
            // Runs on every check, so the stored value always holds the latest text within the
            // limit.
            stream.AppendLine("   previousControlValue" + guid + " = window.document._Generic." + guid + ".value;");
            stream.AppendLine("}");
            stream.AppendLine("//-->");
            stream.AppendLine("</script>");
            result = stream.ToString();
            return result;
        }

        /// <summary>
        /// Gets the necessary JavaScript event registration code to give a TemplateType.TextAreaField control the MaxLength behavior.
        /// </summary>
        /// <param name="guid">The Guid of the TemplateType.TextAreaField control.</param>
        /// <param name="maxLength">The maxLength that is to be implemented.</param>
        /// <returns>The JavaScript event registration code as a string.</returns>
        internal static string GetTextAreaMaxLengthEventRegistrationCode(string guid, int maxLength)
        {
            // Use the same guid as GetTextAreaMaxLengthJavaScriptFunction; this code calls the
            // CheckMaxLength function defined there.
            if (guid == null)
            {
                throw new System.ArgumentNullException("guid");
            }

            if (guid.Equals(string.Empty))
            {
                throw new System.ArgumentException("The passed Guid is empty.");
            }

            // maxLength must be at least 1.
            if (maxLength <= 0)
            {
                throw new System.ArgumentException("The MaxLength cannot be smaller or equal 0.");
            }

            string result;
            System.Text.StringBuilder stream = new System.Text.StringBuilder();
            // The check is bound to five events so pasted or typed text is checked even when no
            // change event fires. For guid g and maxLength 200 each handler reads
            // CheckMaxLengthg(200).
            stream.AppendLine("onChange=\"CheckMaxLength" + guid + "(" + maxLength + ")\" onFocus=\"CheckMaxLength" + guid + "(" + maxLength + ")\" onBlur=\"CheckMaxLength" + guid + "(" + maxLength + ")\" onKeyDown=\"CheckMaxLength" + guid + "(" + maxLength + ")\" onKeyUp=\"CheckMaxLength" + guid + "(" + maxLength + ")\" ");
            result = stream.ToString();
            return result;
        }
    }
}
