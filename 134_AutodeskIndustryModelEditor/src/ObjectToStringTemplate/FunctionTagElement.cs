/*
 * Parses a method-call tag such as Name(arg1, "text") into a method name, argument elements and an
 * optional dotted child, and at evaluation invokes that method by reflection on the parent
 * element's CurrentComponent. The constructor finds the matching close bracket, and
 * ResetProperties turns the bracket contents into argument elements. GetValue evaluates each
 * argument against BaseComponent, resolves the overload once from the arguments' runtime types and
 * caches it. The call's return value becomes CurrentComponent and is passed on to the child, if
 * any.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using Autodesk.Map.IM.Data;

namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate
{
    public class FunctionTagElement : TemplateTagElement
    {
        private MethodInfo methodInfo = null;
        private readonly string methodName;
        private TemplateTagElement[] properties;

        public FunctionTagElement() { }
        public FunctionTagElement(string tagElements, int startIndex, TemplateTagElement parent)
            : base(tagElements, startIndex, parent)
        {
            int bracketIndex = tagElements.IndexOf('(');
            // A bracket at position zero leaves no method name; IsMatch already requires word
            // characters before the bracket.
            if (bracketIndex == 0)
            {
                throw new ArgumentException(string.Format("String \"{0}\" contains not a method", tagElements), "tagElements");
            }
            this.methodName = tagElements.Substring(0, bracketIndex);
            // after (
            bracketIndex++;
            Stack nests = new Stack();
            int endOfBracketIndex = -1; // element ends with index-1
            // This entry stands for the opening bracket. Each nested '(' pushes and each ')' pops,
            // so the stack empties at the matching close. For "Get(a(b)).X" the scan starts at 4,
            // pushes at 5, pops at 7 and 8, and sets endOfBracketIndex to 9.
            nests.Push(null);

            for (int i = bracketIndex; i < tagElements.Length; i++){
                if (tagElements[i] == '(') {
                    nests.Push(null);
                }
                else if (tagElements[i] == ')') {
                    nests.Pop();
                    if (nests.Count == 0) {
                        i++;
                        endOfBracketIndex = i; // element ends with index-1
                        break;
                    }
                }
            }
            // With no matching close bracket, as in "Get(a", the marker stays at -1.
            if (endOfBracketIndex == -1)
            {
                throw new ArgumentException(string.Format("\"{0}\" is not a valid method", tagElements));
            }
            this.TagElement = tagElements.Substring(0, endOfBracketIndex);

            // element ends with endOfBracketIndex-1
            // parameters lie between the brackets
            string parameters = tagElements.Substring(bracketIndex, endOfBracketIndex - bracketIndex - 1);
            // The contents between the brackets, "a(b)" in the example above, are split into
            // argument elements; empty brackets give no arguments.
            ResetProperties(parameters);

            string remaining = tagElements.Substring(this.Length);
            if (!string.IsNullOrEmpty(remaining))
            {
                if (remaining[0] == '.')
                {
                    this.Child = GetTemplateTagElement(remaining.Substring(1), startIndex + this.Length + 1, this);
                }
            }
        }

        /// <summary>
        /// Read contents as Template syntax. (like function call syntax)
        /// e.g. read as element1,element2,"constant"
        /// </summary>
        /// <param name="parameters"></param>
        private void ResetProperties(string parameters)
        {
            List<TemplateTagElement> tagElementsList = new List<TemplateTagElement>();
            int currentIndex = StartIndex + 1;
            string parameter = parameters;
            while (parameter.Trim().Length > 0)
            {
                // Each pass consumes one argument's LengthTotal characters, then strips the commas
                // and spaces before the next one, keeping currentIndex in step with the consumed
                // text.
                TemplateTagElement argument = GetTemplateTagElement(parameter, currentIndex, null);
                parameter = parameter.Substring(argument.LengthTotal);
                currentIndex += argument.LengthTotal;
                // trimLength is the number of separator characters removed, e.g. 2 for ", Name".
                int trimLength = parameter.Length - (parameter = parameter.TrimStart(new char[] { ',', ' ' })).Length;
                currentIndex += trimLength;
                tagElementsList.Add(argument);
            }
            this.properties = tagElementsList.ToArray();
        }

        public string MethodName
        {
            get { return this.methodName; }
        }

        TemplateTagElement[] Properties
        {
            get { return this.properties; }
        }

        public override int ValidateOrder
        {
            get { return 500; }
        }

        public override bool IsMatch(string elementText)
        {
            return Regex.IsMatch(elementText, @"^[\w\d_]+\(");
        }


        public override object GetValue()
        {
            // Get values from property class
            List<object> values = new List<object>();
            List<string> typeFullNames = new List<string>();
            List<Type> types = new List<Type>();
            // Each argument's CurrentComponent is set to BaseComponent first, so arguments are
            // evaluated against the chain's base rather than against the method's target.
            foreach (TemplateTagElement element in Properties)
            {
                // property are evalute from current component
                element.CurrentComponent = BaseComponent;

                object value = element.GetValue();
                values.Add(value);
                // Overload lookup uses runtime types; an argument that evaluates to null is looked
                // up as object.
                types.Add(value != null ? value.GetType() : typeof(object));
                typeFullNames.Add(value != null ? value.GetType().FullName : "null");
            }

            // Call using reflection
            if (this.methodInfo == null)
            {
                // Public and non-public instance methods are searched on the runtime type of the
                // parent's CurrentComponent. The lookup runs only on the first evaluation, and the
                // cached MethodInfo is reused afterwards whatever the later argument types are.
                BindingFlags methodBindingFlag = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                methodInfo = Parent.CurrentComponent.GetType().GetMethod(MethodName, methodBindingFlag, null, types.ToArray(), null);
                if (methodInfo == null && values.Contains(null))
                {
                    // A null argument fits any parameter that takes null.
                    object[] args = values.ToArray();
                    object state;
                    // Only methods of the same name are offered to the default binder, which
                    // matches them against the actual argument values.
                    MethodBase[] candidates = Array.FindAll(Parent.CurrentComponent.GetType().GetMethods(methodBindingFlag), m => m.Name == MethodName);
                    methodInfo = candidates.Length > 0 ? (MethodInfo)Type.DefaultBinder.BindToMethod(methodBindingFlag, candidates, ref args, null, null, null, out state) : null;
                }
                if (methodInfo == null)
                {
                    // The message lists each argument's runtime type name, with "null" for null
                    // arguments, e.g. Format(System.String, null).
                    throw new MissingMethodException(Parent.CurrentComponent.GetType().FullName, string.Format("{0}({1})", MethodName, string.Join(", ", typeFullNames.ToArray())));
                }
            }

            // get "return value" for CurrentComponent
            this.CurrentComponent = this.methodInfo.Invoke(Parent.CurrentComponent, values.ToArray());
            // The invoked method's return value is now CurrentComponent, so the child chain
            // continues from it.
            if (this.Child != null)
            {
                return this.Child.GetValue();
            }
            return this.CurrentComponent;
        }
    }
}
