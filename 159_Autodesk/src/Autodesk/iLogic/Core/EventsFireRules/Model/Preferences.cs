using System.Collections.Generic;
using System.IO;

namespace Autodesk.iLogic.Core.EventsFireRules.Model
{
    /// <summary>
    /// It might be a good idea to better encapsulate the access of the underlying (persisted) preferences
    /// This class also adds certain functionality
    /// </summary>
  public class ExternalRulesSource
  {
    public ICollection<ExternalRuleItem> RuleItems { get; }

    public ExternalRulesSource(System.Func<ExternalRuleItem> externalRulesGetter)
    {
      // The getter is called once; later changes to the source tree's child list show through this
      // reference.
      RuleItems = externalRulesGetter().Children; // the externalRulesGetter is a getter, while the returned object is an item
    }
  }

  public abstract class ExternalRuleItem
  {
    protected ExternalRuleItem()
    {
    }

    public abstract string DisplayName { get; }
    public abstract IList<ExternalRuleItem> Children { get; }
  }

  public class ExternalRuleFolder : ExternalRuleItem
  {
    /// <summary>
    /// The default constructor gives an empty path, so DisplayName is empty.
    /// </summary>
    public ExternalRuleFolder() : this(string.Empty)
    {
    }
    
    public ExternalRuleFolder(string pathName)
    {
      PathName = pathName;
        Children = new List<ExternalRuleItem>();
    }
    public string PathName { get; }

    /// <summary>
    /// DisplayName is the last path segment, i.e. the folder name.
    /// </summary>
    public override string DisplayName { get { return Path.GetFileName(PathName); } }
    public override IList<ExternalRuleItem> Children { get; }

    public void AddChild(ExternalRuleItem item)
    {
        Children.Add(item);
    }
  }
  
  public class ExternalRule : ExternalRuleItem
  {
    public ExternalRule(string fileName)
    {
      FileName = fileName; 
      Children = new List<ExternalRuleItem>();
    }

    public string FileName { get; }

    /// <summary>
    /// DisplayName drops both the directory and the extension.
    /// </summary>
    public override string DisplayName { get { return Path.GetFileNameWithoutExtension(FileName); } }
    public override IList<ExternalRuleItem> Children { get; }
  }

  public class ExternalRuleFlatLists
  {
    /// <summary>
    /// This should contain the lists of the default rules installed by iLogicCore. They are called "StandardFolders".
    /// </summary>
    public IList<ExternalRuleFlatList> StandardFolders { get; } = new List<ExternalRuleFlatList>();

    /// <summary>
    /// This should contain the manually added folders.
    /// </summary>
    public IList<string> ManuallyAdded { get; } = new List<string>();
  }

  public class ExternalRuleFlatList
  {
    public ExternalRuleFlatList(string rootPath)
    {
      RootPath = rootPath;
    }

    public string RootPath { get; }

    public IList<string> FilePaths { get; } = new List<string>();
  }
}
