/*
 * Describes one node in a tree of text templates, each bound to a .NET type, that turns an object
 * into a string by replacing bracketed tags in Content with values read from that object.
 * ToString(component, indent) checks the object's type and enabled state, then ReplaceTags
 * resolves each parsed tag and formats its value through GetSubValues. Nested objects and
 * collection items are rendered by another template, found first in this template's own subtree
 * and then through the shared TemplateFactory.Instance. Parent links are not serialized, so
 * ResetParent rebuilds them and the ChildTemplates change handler keeps them current. Siblings
 * sort by Index, then Name, then ID.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using Autodesk.Map.IM.Update.Xml;
using JetBrains.Annotations;

namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate
{
  [Serializable]
  public class Template : IComparable, IComparable<Template>, ICloneable, IWithParent<Template>, IWithParent, INotifyPropertyChanged, IWithChildren<Template>, IWithChildren, IWithChildren<PropertyConstraint>
  {
    #region Publics::Consts

    [Localizable(false)]
    public static readonly string DEFAULT_FILE_EXTENSION = "tempx";
    /// <summary>
    /// The default is true, and OverwriteExistingFileSpecified makes the serializer write the
    /// attribute only when the value differs from it.
    /// </summary>
    private const bool overwriteExistingFileDefault = true;

    #endregion

    #region Publics::Constructors

    public Template()
    {
    }

    public Template(Type forType)
      : this()
    {
      this.ForType = forType;
    }

    #endregion

    #region Publics::Properties

    [XmlAttribute("id")]
    [ReadOnly(true)]
    public Guid ID
    {
      get
      {
        // The ID is created on first read and stored, so every template has a non-empty ID for
        // CompareTo's final tie-break.
        if (id == Guid.Empty)
        {
          id = Guid.NewGuid();
        }
        return id;
      }
      set
      {
        id = value;
        // GetCurrentMethod returns the accessor, here "set_ID", and Substring(4) strips "set_" so
        // the event carries "ID"; the other setters use the same trick.
        OnPropertyChanged(new PropertyChangedEventArgs(MethodBase.GetCurrentMethod().Name.Substring(4)));
      }
    }

    [XmlAttribute("index")]
    public Int32 Index
    {
      get { return index; }
      set
      {
        index = value;
        OnPropertyChanged(new PropertyChangedEventArgs(MethodBase.GetCurrentMethod().Name.Substring(4)));
      }
    }

    [XmlAttribute("name")]
    public String Name
    {
      get 
      {
        // A null name is replaced by "TBD" and kept, so that placeholder is what gets serialized.
        if(name == null)
        {
          name = "TBD";
        }
        return name; 
      }
      set
      {
        name = value;
        OnPropertyChanged(new PropertyChangedEventArgs(MethodBase.GetCurrentMethod().Name.Substring(4)));
      }
    }

    [XmlAttribute("filename")]
    public String FileName
    {
      get { return fileName; }
      set
      {
        // An empty string is stored as null, so "no file name" has a single representation.
        if (String.IsNullOrEmpty(value))
        {
          fileName = null;
        }
        else
        {
          fileName = value;
        }
        OnPropertyChanged(new PropertyChangedEventArgs(MethodBase.GetCurrentMethod().Name.Substring(4)));

      }
    }

    [XmlAttribute]
    public bool OverwriteExistingFile
    {
      get { return overwriteExistingFile; }
      set
      {
        overwriteExistingFile = value;
        OnPropertyChanged(new PropertyChangedEventArgs(MethodBase.GetCurrentMethod().Name.Substring(4)));
      }
    }

    /// <summary>
    /// XmlSerializer's "Specified" convention: the OverwriteExistingFile attribute is written only
    /// when this returns true, that is, when the value is false. The empty setter discards what the
    /// deserializer assigns.
    /// </summary>
    [Browsable(false)]
    [Obsolete("Only for XML serializer")]
    public bool OverwriteExistingFileSpecified
    {
      get
      {
        return !OverwriteExistingFile;
      }
      set
      {
        
      }
    }

    [XmlIgnore]
    [Browsable(false)]
    public bool HasFileNameDefined
    {
      get { return !String.IsNullOrEmpty(FileName); }
    }

    [XmlArray("constraints")]
    [XmlArrayItem("constraint")]
    [Browsable(false)]
    public ObservableCollection<PropertyConstraint> Constraints
    {
      get
      {
        if (constraints == null)
        {
          constraints = new ObservableCollection<PropertyConstraint>();
        }
        return constraints;
      }
      set
      {
        constraints = value;
        OnPropertyChanged(new PropertyChangedEventArgs(MethodBase.GetCurrentMethod().Name.Substring(4)));
      }
    }

    [XmlArray("childs")]
    [XmlArrayItem("template")]
    [Browsable(false)]
    public ObservableCollection<Template> ChildTemplates
    {
      get
      {
        if (childTemplates == null)
        {
          childTemplates = new ObservableCollection<Template>();
          // The handler is attached once, when the collection is created, so that adding or
          // removing a child updates that child's parent.
          childTemplates.CollectionChanged += childTemplates_CollectionChanged;
        }
        return childTemplates;
      }
      set
      {
        if (childTemplates != null)
        {
          // Detach from the old collection so its later changes stop reparenting items to this
          // template.
          childTemplates.CollectionChanged -= childTemplates_CollectionChanged;
        }
        childTemplates = value;
        // Items already in the new collection raise no Add event, so ResetParent adopts them
        // explicitly.
        ResetParent();
        if (childTemplates != null)
        {
          childTemplates.CollectionChanged += childTemplates_CollectionChanged;
        }
        OnPropertyChanged(new PropertyChangedEventArgs(MethodBase.GetCurrentMethod().Name.Substring(4)));
      }
    }

    #endregion

    #region Publics::Methods

    public event EventHandler Deleted;
    public event CancelEventHandler Deleting;

    /// <summary>
    /// The explicit interface setter casts, so a value of any other type throws
    /// InvalidCastException.
    /// </summary>
    IWithChildren IWithParent.Parent
    {
      get
      {
        return Parent;
      }
      set
      {
        Parent = (Template)value;
      }
    }

    [XmlIgnore]
    [Browsable(false)]
    public object TopMost
    {
      get
      {
        if (Parent == null)
        {
          // The walk ends at the template with no parent, so the result is the root template, not
          // the factory.
          return this;
        }
        return ((IWithParent)Parent).TopMost;
      }
    }

    public U GetTopMost<U>() where U : class
    {
      // As the collections do it: a match further up wins over the direct parent.
      U top = Parent != null ? ((IWithParent)Parent).GetTopMost<U>() : null;
      return top ?? Parent as U;
    }

    public Boolean Delete()
    {
      if (Parent == null)
      {
        // Root templates live in the factory's Templates, so they are removed through the static
        // Instance. The result is false if the template is not found there. Neither path raises
        // Deleting or Deleted.
        return TemplateFactory.Instance.DeleteChild(this);
      }
      else
      {
        return Parent.DeleteChild(this);
      }
    }

    public void OnDeleted(EventArgs e)
    {
      if (Deleted != null)
      {
        Deleted(this, e);
      }
    }

    public void OnDeleting(CancelEventArgs e)
    {
      if (Deleting != null)
      {
        Deleting(this, e);
      }
    }

    [XmlIgnore]
    [Browsable(false)]
    public Template Parent
    {
      get { return parent; }
      set
      {
        // Only the field is set; the template is not added to the parent's ChildTemplates and no
        // change event is raised.
        parent = value;
      }
    }

    [XmlIgnore]
    [Browsable(false)]
    public Type ForType
    {
      get
      {
        if (forType == null)
        {
          // The type is resolved from the assembly-qualified name and cached. throwOnError is
          // true, so a name that cannot be resolved throws here instead of returning null.
          forType = Type.GetType(ForTypeString, true, true);
        }
        return forType;
      }
      set
      {
        // Only the name is stored here; the getter resolves the Type from it.
        this.ForTypeString = value.AssemblyQualifiedName;
        OnPropertyChanged(new PropertyChangedEventArgs(MethodBase.GetCurrentMethod().Name.Substring(4)));
      }
    }

    [XmlAttribute("type")]
    [Browsable(false)]
    [ReadOnly(true)]
    public String ForTypeString
    {
      get { return forTypeString; }
      set 
      { 
        forTypeString = value;
        OnPropertyChanged(new PropertyChangedEventArgs(MethodBase.GetCurrentMethod().Name.Substring(4)));
      }
    }

    [XmlElement("content")]
    [Browsable(false)]
    public String Content
    {
      get { return content; }
      set 
      { 
        content = value;
        // Dropping the parsed tags makes TemplateTagElements parse the new content on its next
        // read.
        templateTagElements = null;
        OnPropertyChanged(new PropertyChangedEventArgs(MethodBase.GetCurrentMethod().Name.Substring(4)));
      }
    }

    [XmlIgnore]
    [Category("Code")]
    public String TypeName
    {
      get
      {
        return ForType.FullName;
      }
    }

    [XmlIgnore]
    [Browsable(false)]
    public List<TemplateTagElement> TemplateTagElements
    {
      get
      {
        if (templateTagElements == null)
        {
          // TemplateTag.GetTemplateTags parses the tags once; the list is reused until Content
          // changes.
          templateTagElements = TemplateTag.GetTemplateTags(this);
        }
        return templateTagElements;
      }
    }

    public String GetTemplateAppliedFileName(Object component)
    {
      // Returns null when no file name is set. Without a "[" the name is returned as stored.
      if (String.IsNullOrEmpty(FileName))
        return null;

      if (FileName.Contains("["))
      {
        // The file name itself is rendered as a template, built for the component's runtime type.
        var toString = new Template(component.GetType());
        toString.Content = FileName;
        String replacedTagsString = toString.ToString(component, null);
        // template is only ment to create a single line string. 
        // Delete all linebreaks if applied accidentally.
        replacedTagsString = Regex.Replace(replacedTagsString, @"[\t\r\n]", "");
        return replacedTagsString;
      }
      return FileName;
    }

    public String GetFullPath()
    {
      // Builds the path from the leaf upward, so Leaf under Child under Root yields
      // "TemplateFactory.Root.Child.Leaf".
      var sb = new StringBuilder(Name);
      var template = Parent;
      while (template != null)
      {
        sb.Insert(0,String.Format("{0}.",template.Name));
        template = template.Parent;
      }
      sb.Insert(0, "TemplateFactory.");
      return sb.ToString();
    }
    #endregion

    #region Privates::Methods

    private void childTemplates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      switch (e.Action)
      {
        // Only Add and Remove touch parent links. Replace, Move and Reset leave them as they are,
        // and any other action throws.
        case NotifyCollectionChangedAction.Add:
          foreach (Template template in e.NewItems)
          {
            template.parent = this;
          }
          break;
        case NotifyCollectionChangedAction.Remove:
          foreach (Template template in e.OldItems)
          {
            template.parent = null;
          }
          break;
        case NotifyCollectionChangedAction.Replace:
          break;
        case NotifyCollectionChangedAction.Move:
          break;
        case NotifyCollectionChangedAction.Reset:
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }

    public bool MatchConstraints(Object component)
    {
      // This needs the exact runtime type. A subclass instance does not match here, even though
      // ToString(component) accepts subclasses.
      if (ForType != component.GetType())
        return false;

      if (Constraints.Count == 0)
        return true;

      foreach (var constraint in Constraints)
      {
        // Constraints whose IsDefined is false are skipped. Every defined constraint must match
        // for the template to match.
        if (constraint.IsDefined && !constraint.MatchConstraints(component))
          return false;
      }
      return true;
    }

    public Boolean DeleteChild(Template item)
    {
      // Remove raises CollectionChanged, and the handler then clears the removed child's parent.
      Boolean isRemoved = ChildTemplates.Remove(item);
      return isRemoved;
    }

    public Boolean DeleteChild(PropertyConstraint item)
    {
      Boolean isRemoved = Constraints.Remove(item);
      return isRemoved;
    }

    public override String ToString()
    {
      // Produces a slash-separated path such as "Root/Child/Leaf", without the factory prefix that
      // GetFullPath adds.
      var sb = new StringBuilder();
      Template template = this;
      do
      {
        sb.Insert(0, template.Name);
        if (template.Parent != null)
        {
          sb.Insert(0, "/");
        }
      } while ((template = template.Parent) != null);

      return sb.ToString();
    }

    public Boolean DeleteChild(object item)
    {
      if (item is Template)
      {
        return DeleteChild((Template)item);
      }
      else if (item is PropertyConstraint)
      {
        return DeleteChild((PropertyConstraint)item);
      }
      else
      {
        // Only templates and constraints can be children; any other object throws.
        throw new NotSupportedException();
      }
    }

    [NotNull]
    public String ToString([NotNull] Object component, [CanBeNull] String indent = null)
    {
      if (String.IsNullOrEmpty(Content))
      {
        // An empty Content returns before the type check, so a template with no content accepts
        // any object.
        return String.Empty;
      }
      else
      {
        Type type = component.GetType();

        // Walks the base-type chain, so instances of classes derived from ForType are accepted.
        // Reaching the root type without a match throws ArgumentException.
        while (type != ForType)
        {
          if (type.BaseType == null)
          {
            throw new ArgumentException("component has the wrong type", "component");
          }

          type = type.BaseType;
        }
      }

      // Disabled components and update nodes that belong to an external data model render as empty
      // text.
      if (component is IEnabled && !((IEnabled)component).Enabled)
      {
        return String.Empty;
      }
      if (component is XmlUpdateNode && ((XmlUpdateNode)component).BelongsToExternalDataModel)
      {
        return String.Empty;
      }
      return ReplaceTags(component, indent);
    }

    public List<String> GetKeys()
    {
      // Lists ForType's public properties in the "this.Name" form used for tags.
      var pis = ForType.GetProperties();
      var list = new List<String>(pis.Length);
      foreach (var propertyInfo in pis)
      {
        list.Add("this."+propertyInfo.Name);
      }
      return list;
    }

    public List<String> GetMethods()
    {
      var mis = ForType.GetMethods();
      var list = new List<String>(mis.Length);
      foreach (MethodInfo methodInfo in mis)
      {
        // Generic methods, methods returning void and property accessors are left out. For
        // example, Foo(int, string) returning string is listed as "this.Foo(System.Int32,
        // System.String)".
        Boolean isIgnorable = methodInfo.IsGenericMethod
          || (methodInfo.ReturnType == typeof(void))
          || (methodInfo.Name.StartsWith("get_", StringComparison.Ordinal))
          || (methodInfo.Name.StartsWith("set_", StringComparison.Ordinal));

        if (isIgnorable)
          continue;

        var parameter = new List<String>();
        foreach (var parameterInfo in methodInfo.GetParameters())
        {
          parameter.Add(parameterInfo.ParameterType.FullName);
        }

        list.Add(String.Format("this.{0}({1})", methodInfo.Name, String.Join(", ", parameter.ToArray())));
      }
      return list;
    }

    [NotNull]
    private String ReplaceTags([NotNull] Object component, [CanBeNull] String indent)
    {
      if (String.IsNullOrEmpty(Content))
      {
        return String.Empty;
      }
      // Uses the cached tag list. Substitution works on a copy of Content in a StringBuilder, so
      // Content itself is not changed.
      var templateTagElements = TemplateTagElements;
      var sb = new StringBuilder(Content);

      foreach (TemplateTagElement templateTagElement in templateTagElements)
      {
        String valueAsString;
        try
        {
          object subValue = templateTagElement.GetValue(component);
          // The "this.Parent" tag always becomes empty instead of rendering the parent object.
          if (templateTagElement.FullTagElement != "this.Parent")
          {
            valueAsString = GetSubValues(subValue, null);
          }
          else
          {
            valueAsString = String.Empty;
          }

          // When the inserted text itself contains tags, it is rendered again as a temporary
          // template of the component's type, against the same component, until no tags remain.
          while (TemplateTag.ContainsTags(valueAsString))
          {
            var tempTemplate = new Template(component.GetType());
            tempTemplate.Content = valueAsString;
            valueAsString = tempTemplate.ToString(component, null);
          }
        }
        catch (TemplateException)
        {
          // A TemplateException is rethrown unchanged to keep the innermost tag context. Any other
          // exception is wrapped with this template and the current tag.
          throw;
        }
        catch (Exception e)
        {
          throw new TemplateException(e.Message, this, templateTagElement, e);
        }

        if (!String.IsNullOrEmpty(templateTagElement.Indent))
        {
          // The tag's indent is inserted after every line break, so multi-line values stay aligned
          // with the tag's column. The first line needs none because it starts where the tag
          // stood.
          valueAsString = Regex.Replace(valueAsString, @"(?<newline>(\n\r|\r\n|\r|\n))", "${newline}" + templateTagElement.Indent);
        }

        var tagString = "[" + templateTagElement.FullTagElement + "]";
        // Every occurrence of the tag text is replaced. Text inserted for an earlier tag is part
        // of the builder too, so a later tag's text inside it is also replaced.
        sb.Replace(tagString, valueAsString);
      }

      return sb.ToString();
    }

    private String GetSubValues(object oValue, String indent)
    {
      if (oValue == null)
      {
        return String.Empty;
      }

      // Strings are tested before IEnumerable, so a string is written whole and never enumerated
      // character by character.
      if (oValue is String ||
        oValue is int ||
        oValue is long ||
        oValue is float ||
        oValue is decimal ||
        oValue is char ||
        oValue is short ||
        oValue is uint ||
        oValue is ulong ||
        oValue is ushort ||
        oValue is bool)
      {
        return oValue.ToString();
      }

      if (oValue is Enum)
      {
        return oValue.ToString();
      }

      Template template;
      if (oValue is System.Collections.IEnumerable)
      {
        StringBuilder builder = new StringBuilder();
        foreach (Object o in (System.Collections.IEnumerable)oValue)
        {
          // Disabled items and items marked for deletion are left out of the joined list.
          if(o is IEnabled && !((IEnabled)o).Enabled)
            continue;

          if(o is IOperation && ((IOperation)o).Operation == StructureOperation.Delete)
            continue;

          var valueAsString = GetSubValues(o, indent);
          // Empty results are dropped, so skipped or blank items leave no empty lines.
          if (!String.IsNullOrEmpty(valueAsString))
          {
            builder.Append(indent).Append(valueAsString);
            builder.AppendLine();
          }
        }
        if (builder.Length > 0)
        {
          // Removes the trailing line break: items "a" and "b" give "a", a newline, then "b".
          builder.Length -= Environment.NewLine.Length;
        }
        String valueAsString2 = builder.ToString();
        indent = indent ?? String.Empty;
        // Strips the indent in front of the first item, because the tag's own position already
        // supplies it.
        if (valueAsString2.StartsWith(indent, StringComparison.Ordinal))
        {
          valueAsString2 = valueAsString2.Substring(indent.Length, valueAsString2.Length - indent.Length);
        }
        return valueAsString2;
      }
      else if ((template = TemplateFactory.Instance.GetTemplate(oValue, this, false)) != null)
      {
        return template.ToString(oValue, indent);
      }
      else if ((template = TemplateFactory.Instance.GetTemplate(oValue, true)) != null)
      {
        return template.ToString(oValue, indent);
      }
      else
      {
        throw new ArgumentException(String.Format("Value not found for {0}\nTemplate: {1}", oValue.GetType(), this));
      }

    }
    #endregion
    #region IComparable Members

    public int CompareTo(Object obj)
    {
      // Any object that is not a Template becomes null and compares as -1.
      return CompareTo(obj as Template);
    }

    #endregion

    #region IComparable<Template> Members

    public int CompareTo(Template other)
    {
      // A null other gives -1, so null sorts after every template.
      if (other == null)
        return -1;

      // Orders by Index first: indices 2 and 5 give -3. Name is compared next, ordinally.
      Int32 result = Index - other.Index;
      if (result == 0)
      {
        result = String.Compare(Name, other.Name, StringComparison.Ordinal);
      }
      if (result == 0)
      {
        // IDs break any remaining tie, so two distinct templates compare equal only if their IDs
        // are equal.
        result = String.Compare(ID.ToString(), other.ID.ToString(), StringComparison.Ordinal);
      }
      return result;
    }
    #endregion

    #region Privates::Fields

    private Guid id;
    private Int32 index;
    private String name;
    private String fileName;
    private Boolean overwriteExistingFile = overwriteExistingFileDefault;
    private ObservableCollection<PropertyConstraint> constraints;
    private ObservableCollection<Template> childTemplates;
    private Template parent;
    
    private Type forType;
    private String forTypeString;
    private String content;
    private List<TemplateTagElement> templateTagElements;

    #endregion

    #region ICloneable Members

    /// <summary>
    /// Rebuilds parent links for the whole subtree, including the parents of constraints, because
    /// Parent is not serialized.
    /// </summary>
    public void ResetParent()
    {
      foreach (Template childTemplate in ChildTemplates)
      {
        childTemplate.parent = this;
        childTemplate.ResetParent();
      }
      foreach (var propertyConstraint in Constraints)
      {
        propertyConstraint.Parent = this;
      }
    }

    public void SortChilds()
    {
      // Sorts only the direct children; the factory's SortChilds recurses into each level.
      ChildTemplates.Sort();
    }

    public Object Clone()
    {
      // MemberwiseClone shares the collections, so both are replaced with new ones holding
      // recursive clones. Each cloned template gets a new ID.
      var clone = (Template)MemberwiseClone();
      clone.id = Guid.NewGuid();
      clone.ChildTemplates = new ObservableCollection<Autodesk.IndustryModelEditor.ObjectToStringTemplate.Template>();
      foreach (var childTemplate in ChildTemplates)
      {
        clone.ChildTemplates.Add(childTemplate.Clone() as Autodesk.IndustryModelEditor.ObjectToStringTemplate.Template);
      }
      clone.Constraints = new ObservableCollection<PropertyConstraint>();
      foreach (var constraint in Constraints)
      {
        clone.Constraints.Add(constraint.Clone() as PropertyConstraint);
      }
      // Parents are re-pointed to the clone's own nodes. The clone is then detached from the
      // original's parent, so the caller must insert it into a tree.
      clone.ResetParent();
      clone.SortChilds();
      clone.parent = null;
      return clone;
    }
    #endregion

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, e);
      }
    }
    #endregion


  }
}
