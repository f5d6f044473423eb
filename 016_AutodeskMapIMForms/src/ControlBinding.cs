/*
 * Holds one data binding, read-only after construction: which control property is bound to which
 * member of a data source, when values are written back, and an optional owning container. The
 * constructor rejects missing required values, and the values are then exposed only through
 * get-only properties.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms;
public class ControlBinding
{
    private string mPropertyName;

    private object mDataSource;

    private string mDataMember;

    private bool mFormattingEnabled;

    private FormsDataSourceUpdateMode mDataSourceUpdateMode;

    /// <summary>
    /// May be null, which is the constructor's default.
    /// </summary>
    private ContainerControl mContainerControl;

    public string PropertyName
    {
        get
        {
            string result = mPropertyName;
            return result;
        }
    }

    public object DataSource
    {
        get
        {
            object result = mDataSource;
            return result;
        }
    }

    public string DataMember
    {
        get
        {
            string result = mDataMember;
            return result;
        }
    }

    public bool FormattingEnabled
    {
        get
        {
            bool result = mFormattingEnabled;
            return result;
        }
    }

    public FormsDataSourceUpdateMode DataSourceUpdateMode
    {
        get
        {
            FormsDataSourceUpdateMode result = mDataSourceUpdateMode;
            return result;
        }
    }

    public ContainerControl ContainerControl
    {
        get
        {
            ContainerControl result = mContainerControl;
            return result;
        }
    }

    /// <summary>
    /// Null and empty strings are both rejected with ArgumentNullException, so PropertyName and
    /// DataMember are never empty. When omitted, the update mode defaults to OnValidation and the
    /// container to null.
    /// </summary>
    public ControlBinding(string propertyName, object dataSource, string dataMember, FormsDataSourceUpdateMode dataSourceUpdateMode = FormsDataSourceUpdateMode.OnValidation, ContainerControl containerControl = null)
    {
        if (string.IsNullOrEmpty(propertyName))
        {
            throw new ArgumentNullException("propertyName");
        }

        if (dataSource == null)
        {
            throw new ArgumentNullException("dataSource");
        }

        if (string.IsNullOrEmpty(dataMember))
        {
            throw new ArgumentNullException("dataMember");
        }

        mPropertyName = propertyName;
        mDataSource = dataSource;
        mDataMember = dataMember;
        mDataSourceUpdateMode = dataSourceUpdateMode;
        mContainerControl = containerControl;
    }
}
