using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Forms.UserControls.Representation.TreeNode;
using JetBrains.Annotations;

namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate
{
    /// <summary>
    /// One element of a template tag path such as <c>this.Name</c>: it parses its own part of the
    /// tag text, hands the rest after a dot to its child, and gives the value that the path reads
    /// from the component.
    /// </summary>
    public abstract class TemplateTagElement
    {
        private static List<TemplateTagElement> prototypes;

        protected TemplateTagElement()
        {
        }

        protected TemplateTagElement([NotNull] string tagElements, int startIndex, [CanBeNull] TemplateTagElement parent)
        {
            if (tagElements == null)
                throw new ArgumentNullException(nameof(tagElements));

            this.StartIndex = startIndex;
            this.Parent = parent;
        }

        /// <summary>The element before this one in the path; null for the first.</summary>
        [CanBeNull]
        public TemplateTagElement Parent { get; set; }

        /// <summary>The element after this one in the path.</summary>
        [CanBeNull]
        public TemplateTagElement Child { get; protected set; }

        /// <summary>The text of this element alone.</summary>
        public string TagElement { get; protected set; }

        /// <summary>Where the element's text starts in the template.</summary>
        public int StartIndex { get; private set; }

        /// <summary>The length of this element's own text.</summary>
        public int Length
        {
            get { return (this.TagElement ?? string.Empty).Length; }
        }

        /// <summary>The length of this element's text and its children's, with their dots.</summary>
        public int LengthTotal
        {
            get { return this.Length + (this.Child != null ? this.Child.LengthTotal + 1 : 0); }
        }

        /// <summary>The text of the path from this element on, as it stands between the brackets.</summary>
        [NotNull]
        public string FullTagElement
        {
            get { return (this.TagElement ?? string.Empty) + (this.Child != null ? "." + this.Child.FullTagElement : string.Empty); }
        }

        /// <summary>The white space before the tag on its line, put before each further line of its value.</summary>
        [CanBeNull]
        public string Indent { get; set; }

        /// <summary>The object that this element reads from or has read.</summary>
        [CanBeNull]
        public object CurrentComponent { get; set; }

        /// <summary>The component that the whole path started from.</summary>
        [CanBeNull]
        public virtual object BaseComponent
        {
            get { return this.Parent != null ? this.Parent.BaseComponent : this.CurrentComponent; }
        }

        /// <summary>Elements are tried in this order, lower first, when tag text is parsed.</summary>
        public abstract int ValidateOrder { get; }

        /// <summary>Whether the text starts with an element of this kind.</summary>
        public abstract bool IsMatch([NotNull] string elementText);

        /// <summary>The value of the path from this element on, read from CurrentComponent.</summary>
        [CanBeNull]
        public abstract object GetValue();

        /// <summary>The value of the path from this element on, read from the component.</summary>
        [CanBeNull]
        public object GetValue([CanBeNull] object component)
        {
            this.CurrentComponent = component;
            return this.GetValue();
        }

        /// <summary>
        /// Parses the first element of the text with the first kind (by ValidateOrder) that
        /// matches it; that element parses the rest.
        /// </summary>
        [NotNull]
        public static TemplateTagElement GetTemplateTagElement([NotNull] string tagElements, int startIndex, [CanBeNull] TemplateTagElement parent)
        {
            if (tagElements == null)
                throw new ArgumentNullException(nameof(tagElements));

            foreach (TemplateTagElement prototype in Prototypes)
            {
                if (prototype.IsMatch(tagElements))
                    return (TemplateTagElement)Activator.CreateInstance(prototype.GetType(), tagElements, startIndex, parent);
            }

            throw new ArgumentException(string.Format("\"{0}\" is not valid", tagElements), nameof(tagElements));
        }

        [NotNull]
        private static List<TemplateTagElement> Prototypes
        {
            get
            {
                if (prototypes == null)
                {
                    prototypes = CustomTreeNodeFactory.GetLoadableTypes(typeof(TemplateTagElement).Assembly)
                        .Where(t => t.Namespace == typeof(TemplateTagElement).Namespace && !t.IsAbstract && typeof(TemplateTagElement).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                        .Select(t => (TemplateTagElement)Activator.CreateInstance(t))
                        .OrderBy(p => p.ValidateOrder)
                        .ToList();
                }

                return prototypes;
            }
        }
    }
}
