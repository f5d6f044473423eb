using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate
{
    /// <summary>
    /// Represents a constrait against property of a specific type.
    /// This class doesn't check whether specified type has the property or not.
    /// </summary>
    [Serializable]
    public class PropertyConstraint : ICloneable, IWithParent, INotifyPropertyChanged
    {
        #region Fileds

        private string propertyName;
        private string pattern;
        private bool  isDefined;

        private bool hasTemplateTag;
        private Template template;
        private IWithChildren parent;
        #endregion

        #region Public methods and properties ...

        /// <summary>
        /// Gets and sets the property name.
        /// </summary>
        [XmlAttribute("property")]
        public string PropertyName
        {
            get { return this.propertyName; }
            set
            {
                this.propertyName = value;

                // Substring(4) strips the "set_" prefix of the setter method, so the reported name
                // is "PropertyName". The other setters use the same trick.
                this.OnPropertyChanged(new PropertyChangedEventArgs(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)));
            }
        }

        /// <summary>
        /// Gets and sets the pattern.
        /// </summary>
        [XmlAttribute("pattern")]
        public string Pattern
        {
            get { return this.pattern; }
            set
            {
                if (value != null)
                {
                    // Constructing the Regex validates the pattern; an invalid one throws
                    // ArgumentException before any field changes. A null pattern skips this check.
                    Regex tmp = new Regex(value);
                }
                this.pattern = value;
                // Assigning any pattern, null included, marks the constraint as defined. It also
                // drops the cached template so that it is rebuilt from the new pattern.
                this.isDefined = true;
                template = null;
                // Decides in MatchConstraints whether the pattern is first expanded through a
                // Template.
                hasTemplateTag = TemplateTag.ContainsTags(pattern);

                this.OnPropertyChanged(new PropertyChangedEventArgs(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)));
            }
        }

        /// <summary>
        /// Gets and sets trivial if the properties is regulated as defined
        /// </summary>
        [XmlAttribute("defined")]
        public bool IsDefined
        {
            get { return this.isDefined; }
            set
            {
                // This is an assignment inside the condition. Setting false also clears the
                // pattern, while setting true keeps the current one.
                if (!(this.isDefined = value))
                {
                    this.pattern = null;
                    this.template = null;
                    this.hasTemplateTag = false;
                }

                this.OnPropertyChanged(new PropertyChangedEventArgs(System.Reflection.MethodBase.GetCurrentMethod().Name.Substring(4)));
            }
        }
        #endregion

        #region Private or protected methods and fields ...

        /// <summary>
        /// Gets the flags for querying the types of this instance.
        /// </summary>
        [XmlIgnore()]
        private System.Reflection.BindingFlags Flags
        {
            // Matches public and non-public instance properties, but not static ones.
            get
            {
                // public and non-public instance members
                return System.Reflection.BindingFlags.Default |
                        System.Reflection.BindingFlags.NonPublic |
                        System.Reflection.BindingFlags.Public |
                        System.Reflection.BindingFlags.Instance;
            }
        }
        #endregion

        #region Constructor ...

        /// <summary>
        /// Default constructor
        /// </summary>
        protected PropertyConstraint() { }

        /// <summary>
        /// Constructor with property name provided
        /// </summary>
        /// <param name="propertyName"></param>
        public PropertyConstraint(string propertyName)
        {
            // Goes through the setter, so PropertyChanged is raised even during construction.
            this.PropertyName = propertyName;
        }
        #endregion

        Template GetTemplate(object component)
        {
            // Built once from the first component's type and reused for later components until
            // Pattern is set again.
            if(template == null)
            {
                
                template = new Template(component.GetType());
                template.Content = pattern;
            }
            return template;
        }

        /// <summary>
        /// Checks whether the value of the constrained property of the specified instance
        /// matches the pattern.
        /// </summary>
        /// <param name="component">the instance to check</param>
        /// <returns><code>true</code> when the value matches; if the type doesn't contain such the property, returns false.</returns>
        public bool MatchConstraints(object component)
        {
            // An undefined constraint never matches.
            if (!IsDefined) 
                return false;

            Type type = component.GetType();

            // Unlike ObjectTagElement, non-public properties count here too. A missing property
            // means no match.
            System.Reflection.PropertyInfo prop = type.GetProperty(propertyName, Flags);
            if (prop == null)
            {
                return false;
            }

            string ptn = this.pattern;
            if (hasTemplateTag)
            {
                try
                {
                    // The pattern is expanded against the component first, and the resulting text
                    // is then used as the regex.
                    ptn = GetTemplate(component).ToString(component, null) ;
                }
                catch (Exception e)
                {
                    Template p = this.Parent as Template;
                    string templateFile = p != null ? p.GetFullPath() : "Template not found";
                    // ptn still holds the raw pattern here because the expansion threw. The
                    // element is built from it with the first and last characters removed.
                    TemplateTagElement elm = new EntryTagElement(ptn.Substring(1, ptn.Length - 2), 0, null);
                    string message = string.Format("Could not resolve tags in constraint {0}=\"{1}\" of {2}"
                        , PropertyName, Pattern, templateFile);
                    throw new TemplateException(message, p, elm, e);
                }
            }

            object value = prop.GetValue(component, null);
            // A null value matches an empty pattern; either one alone does not. E.g. null with ""
            // gives true, while "a" with "" gives false.
            if (null == value && string.IsNullOrEmpty(ptn))
            {
                return true;
            }
            if (string.IsNullOrEmpty(ptn))
            {
                return false;
            }
            if (null == value)
            {
                return false;
            }
            string str = value.ToString();
            // The match is unanchored: pattern "ab" matches "xaby". Use ^ and $ in the pattern to
            // match the whole value.
            return Regex.IsMatch(str, ptn);
        }

        /// <summary>
        /// Gets all matching PropertyConstraints to the specified instance
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        public ReadOnlyCollection<PropertyConstraint> GetPropertyMatches(object component)
        {
            // Returns one new constraint per property of the component. This instance's own name
            // and pattern are not used.
            PropertyInfo[] propInfo = component.GetType().GetProperties(Flags);
            System.Collections.Generic.List<PropertyConstraint> constraints = new System.Collections.Generic.List<PropertyConstraint>(propInfo.Length);
            foreach (PropertyInfo prop in propInfo)
            {
                constraints.Add(new PropertyConstraint(prop.Name));
            }

            return constraints.AsReadOnly();
        }

        #region Implements ICloneable ...

        /// <summary>
        /// Implements ICloneable
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Shallow copy. The clone shares the parent and the cached template and keeps the
            // PropertyChanged, Deleting and Deleted subscribers.
            return this.MemberwiseClone() as PropertyConstraint;
        }

        #endregion

        #region Implements IWithParent ...

        public event EventHandler Deleted;

        public event CancelEventHandler Deleting;

        /// <summary>
        /// References the parent object of this class instance which implements <see cref="IWithParent"/>
        /// </summary>
        [XmlIgnore()]
        public IWithChildren Parent
        {
            get
            {
                return this.parent;
            }
            set
            {
                this.parent = value;
            }
        }

        public object TopMost
        {
            get { throw new NotImplementedException(); }
        }

        public U GetTopMost<U>() where U : class
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Deletes this instance from the tree hierarchy
        /// </summary>
        public bool Delete()
        {
            // Requires a parent; the removal itself is delegated to it.
            return this.Parent.DeleteChild(this);
        }

        /// <summary>
        /// Event triggered after this instance has been deleted.
        /// </summary>
        /// <param name="e"></param>
        public void OnDeleted(EventArgs e)
        {
            if (Deleted != null)
            {
                Deleted(this, e);
            }
        }

        /// <summary>
        /// Event triggered when this instance is about to be deleted.
        /// </summary>
        /// <param name="e">the args that allows to cancel the operation</param>
        public void OnDeleting(CancelEventArgs e)
        {
            if (Deleting != null)
            {
                Deleting(this, e);
            }
        }

        #endregion

        #region PropertyChanged event
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }
        #endregion
    }
}
