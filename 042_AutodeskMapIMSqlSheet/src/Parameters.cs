/*
 * Keeps named string parameters in a BindingSource, so the collection can be bound as a list
 * through IListSource and also enumerated. Add works as an upsert. Lookup is a case-insensitive
 * linear scan, so names that differ only in case refer to one entry. For example, Add("a","1")
 * followed by Add("A","2") leaves a single parameter named "a" with the value "2".
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Map.IM.SqlSheet {
  /// <summary>
  /// Parameter.
  /// </summary>
  public class Parameter
	{
    private string _Name = "";
    private string _Value = "";

    /// <summary>
    /// The constructor is internal, so outside code gets parameters only through Parameters.Add.
    /// The name cannot change afterwards.
    /// </summary>
    internal Parameter(string name)
    {
      _Name = name;
    }

    public string Name
    {
      get { return _Name; }
    }

    public string Value
    {
      get { return _Value; }
      set { _Value = value; }
    }
	}

  /// <summary>
  /// Parameters.
  /// </summary>
  public class Parameters : System.Collections.IEnumerable, System.ComponentModel.IListSource
  {
    private BindingSource _Items = new BindingSource();

    public Parameters()
    {
    }

    public void Clear()
    {
      _Items.Clear();
    }

    public void Add(string name, string value)
    {
      Parameter newParameter;
      if (this.Contains(name))
      {
        newParameter = this[name];
      }
      else
      {
        newParameter = new Parameter(name);
        _Items.Add(newParameter);
      }
      newParameter.Value = value;
    }

    public Parameter this[string name]      
    {
      get
      {
        // A null name throws NullReferenceException here. A name with no match returns null, not
        // an exception.
        name = name.ToUpper();
        foreach (Parameter parameter in _Items)
        {
          if (parameter.Name.ToUpper() == name)
          {
            return parameter;
          }
        }
        return null;
      }      
    }

    public bool Contains(string name)
    {
      return (this[name] != null);
    }

    public System.Collections.IEnumerator GetEnumerator()
    {
      return _Items.GetEnumerator();
    }

    #region IListSource Members

    public bool ContainsListCollection
    {
      get { return false; }
    }

    /// <summary>
    /// The BindingSource itself is handed to data binding. ContainsListCollection returns false, so
    /// the binding treats it as the list to show.
    /// </summary>
    public System.Collections.IList GetList()
    {
      return _Items;
    }
    #endregion
  }


}
