/*
 * Holds the root templates together with variable and mapping tables, loads and saves the whole
 * set as XML, and finds the template that should render a given object. Every constructor call,
 * including the one the XML deserializer makes, sets the static Instance that Template uses for
 * root deletion and global lookups. Lookup walks each root depth first with its children sorted,
 * and prefers the deepest matching template. After loading, parent links are rebuilt and the trees
 * sorted, because Parent is not serialized.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using JetBrains.Annotations;

namespace Autodesk.IndustryModelEditor.ObjectToStringTemplate
{
  [Serializable]
  public class TemplateFactory : IWithChildren<Template>, IWithChildren
  {
    #region Privates::Fields

    [NotNull]
    private Dictionary<String, Object> hash = new Dictionary<String, Object>(0);
    /// <summary>
    /// The most recently constructed factory wins; no earlier instance is kept.
    /// </summary>
    internal static TemplateFactory Instance;

    private Boolean addAppliedTemplateAsComment;

    /// <summary>
    /// The default is "cs"; it is serialized under the element name "EditFileExtention".
    /// </summary>
    private String templateEditFileExtension = "cs";

    [CanBeNull]
    private Dictionary<String, String> variables;

    [CanBeNull]
    private List<KeyValueString> variablesElement;

    private ObservableCollection<Template> templates;

    [CanBeNull]
    private Dictionary<String, String> mappings;

    [CanBeNull]
    private List<KeyValueString> mappingsElement;

    #endregion

    public TemplateFactory()
    {
      Instance = this;
    }

    [XmlElement("EditFileExtention")]
    public string TemplateEditFileExtension
    {
        get { return templateEditFileExtension; }
        set { templateEditFileExtension = value; }
    }

    [XmlIgnore]
    public Boolean AddAppliedTemplateAsComment
    {
      get { return addAppliedTemplateAsComment; }
      set { addAppliedTemplateAsComment = value; }
    }

    [NotNull]
    [XmlIgnore]
    public Dictionary<String, String> Variables
    {
      get
      {
        // Variables and VariablesElement are two views of one table, and only one of them is
        // non-null at any time. Reading this one builds a dictionary with case-insensitive keys
        // from the list and then drops the list.
        if (variables == null)
        {
          var comparer = StringComparer.OrdinalIgnoreCase;
          if (variablesElement == null)
          {
            variables = new Dictionary<String, String>(comparer);
          }
          else
          {
            // Distinct removes repeated entries. Two remaining entries whose keys differ only in
            // case make ToDictionary throw ArgumentException.
            variables = variablesElement.Distinct().ToDictionary<KeyValueString, string, string>(pair => pair.Key, pair => pair.Value, comparer);
            variablesElement = null;
          }
        }
        return variables;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("value");
        }
        variables = value;
        variablesElement = null;
      }
    }

    [NotNull]
    [XmlArray("variables")]
    [XmlArrayItem("variable", typeof (KeyValueString))]
    public List<KeyValueString> VariablesElement
    {
      get
      {
        if (variablesElement == null)
        {
          if (variables != null)
          {
            // The serializer's list view is sorted by key. Building it drops the dictionary, so a
            // dictionary reference taken earlier no longer affects what is saved.
            variablesElement = variables.OrderBy(pair => pair.Key).Select(pair => new KeyValueString(pair.Key, pair.Value)).ToList();
            variables = null;
          }
          else
          {
            variablesElement = new List<KeyValueString>();
          }

        }
        return variablesElement;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("value");
        }
        variablesElement = value;
        variables = null;
      }
    }

    [XmlArray("templates")]
    [XmlArrayItem("template")]
    public ObservableCollection<Template> Templates
    {
      get
      {
        if (templates == null)
        {
          templates = new ObservableCollection<Template>();
        }
        return templates;
      }
      set { templates = value; }
    }

    [CanBeNull]
    [XmlIgnore]
    public FileInfo FileName { get; set; }

    [XmlIgnore]
    public Dictionary<string, object> Hash
    {
      get { return hash; }
      set { hash = value; }
    }

    [NotNull]
    [XmlIgnore]
    public Dictionary<string, String> Mappings
    {
      get
      {
        // Follows the same two-view scheme as Variables, again with case-insensitive keys.
        if (mappings == null)
        {
          var comparer = StringComparer.OrdinalIgnoreCase;
          if (mappingsElement == null)
          {
            mappings = new Dictionary<String, String>(comparer);
          }
          else
          {
            mappings = mappingsElement.Distinct().ToDictionary<KeyValueString, string, string>(pair => pair.Key, pair => pair.Value, comparer);
            mappingsElement = null;
          }
        }
        return mappings;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("value");
        }
        mappings = value;
        mappingsElement = null;
      }
    }

    [NotNull]
    [XmlArray("mappings")]
    [XmlArrayItem("mapping", typeof (KeyValueString))]
    public List<KeyValueString> MappingsElement
    {
      get
      {
        if (mappingsElement == null)
        {
          if (mappings != null)
          {
            // Sorted by key for stable XML output; the dictionary is then dropped, as with
            // variables.
            mappingsElement = mappings.OrderBy(pair => pair.Key).Select(pair => new KeyValueString(pair.Key, pair.Value)).ToList();
            mappings = null;
          }
          else
          {
            mappingsElement = new List<KeyValueString>();
          }

        }
        return mappingsElement;
      }
      set
      {
        if (value == null)
        {
          throw new ArgumentNullException("value");
        }
        mappingsElement = value;
        mappings = null;
      }
    }

    public Template GetTemplate(Object component, Boolean throwException)
    {
      if(component is IEnabled && !((IEnabled)component).Enabled)
      {
        return null;
      }
      // Roots are searched in their current collection order, and the first root whose subtree
      // yields a match wins.
      foreach (Template childTemplate in Templates)
      {
        Template result = GetTemplate(component, childTemplate, false);
        if (result != null)
        {
          return result;
        }
      }
      if (throwException)
      {
        throw new MissingTemplateException(component);
      }
      return null;
    }

    internal Template GetTemplate(Object component, Template parent, Boolean throwException)
    {
      if (component is IEnabled && !((IEnabled)component).Enabled)
      {
        return null;
      }
      // The parent is kept only as a fallback: a matching child found below it takes precedence,
      // so a more specific template beats its parent.
      Template resultParent = null;
      if (parent.MatchConstraints(component))
      {
        resultParent = parent;
      }
      // Sorting here changes the tree during lookup, so children are tried by Index, then Name,
      // then ID.
      parent.ChildTemplates.Sort();
      foreach (Template childTemplate in parent.ChildTemplates)
      {
        Template result = GetTemplate(component, childTemplate, throwException);
        if (result != null)
        {
          return result;
        }
      }
      if(resultParent == null && throwException)
      {
        throw new MissingTemplateException(string.Format("Template not found for \"{0}\" ({1})", component, component.GetType().FullName));
      }
      return resultParent;
    }

    public void SaveToFile()
    {
      if (FileName == null)
      {
        throw new InvalidOperationException("The property FileName should be set at this point.");
      }
      // Refresh updates the cached Exists value. The existing file is deleted before it is opened
      // with CreateNew, and that open throws if the file is there again.
      FileName.Refresh();
      if (FileName.Exists)
      {
        FileName.Delete();
      }
      using (Stream stream = File.Open(FileName.FullName, FileMode.CreateNew, FileAccess.Write))
      {
        this.SaveToFile(stream);
      }
    }

    public void SaveToFile([NotNull] Stream stream)
    {
      // Sorting first writes the templates to the file in Index, Name, ID order.
      SortChilds();
      // Template and PropertyConstraint are registered as extra types so the serializer accepts
      // them in the object graph.
      var serializer = new XmlSerializer(typeof(TemplateFactory), new[] { typeof(Template), typeof(PropertyConstraint) });
      var settings = new XmlWriterSettings { Encoding = System.Text.Encoding.UTF8, NewLineHandling = NewLineHandling.Replace, Indent = true };
      using (var writer = XmlWriter.Create(stream, settings))
      {
        serializer.Serialize(writer, this);
      }
    }

    [NotNull]
    public static TemplateFactory LoadFile([NotNull] String fileName)
    {
      using (Stream stream = File.Open(fileName, FileMode.Open, FileAccess.Read))
      {
        TemplateFactory result = TemplateFactory.LoadFile(stream);
        // Only this overload records the path, which the parameterless SaveToFile later needs.
        result.FileName = new FileInfo(fileName);
        return result;
      }
    }

    [NotNull]
    public static TemplateFactory LoadFile([NotNull] Stream reader)
    {
      var serializer = new XmlSerializer(typeof(TemplateFactory), String.Empty);
      var result = (TemplateFactory)serializer.Deserialize(reader);
      // Parent is excluded from XML, so the links must be rebuilt before lookups, Delete or
      // GetFullPath can work.
      result.ResetParent();
      result.SortChilds();
      return result;
    }

    public void ResetParent()
    {
      foreach (Template childTemplate in Templates)
      {
        childTemplate.ResetParent();
      }
    }

    public void SortChilds()
    {
      Templates.Sort();
      foreach (Template childTemplate in Templates)
      {
        childTemplate.SortChilds();
      }
    }

    public Boolean DeleteChild(Template item)
    {
      Boolean isRemoved = Templates.Remove(item);
      return isRemoved;
    }

    public Boolean DeleteChild(object item)
    {
      if (item is Template)
      {
        return DeleteChild((Template)item);
      }
      else
      {
        // Only templates can be children of the factory; any other object throws.
        throw new NotSupportedException();
      }
    }
  }
}
