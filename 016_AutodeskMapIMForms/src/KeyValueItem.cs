/*
 * Holds a string key paired with a display value, plus a free tag object and a web-enabled flag.
 * The class is marked serializable, and showing an item as text shows only its value.
 */
using System;

namespace Autodesk.Map.IM.Forms;

[Serializable()]
public class KeyValueItem
{

    private string mKey;
    private string mValue;

    private object mTag;
    /// <summary>
    /// Both constructors set this to true, so an item counts as web-enabled unless a caller clears
    /// it.
    /// </summary>
    private bool mWebEnabled;

    public KeyValueItem()
    {
        mWebEnabled = true;
    }

    public KeyValueItem(string key, string value)
    {
        mKey   = key;
        mValue = value;
        mWebEnabled = true;
    }

    public string Key
    {
        get
        {
            return mKey;
        }
        set
        {
            mKey = value;
        }
    }

    public string Value
    {
        get
        {
            return mValue;
        }
        set
        {
            mValue = value;
        }
    }

    public object Tag
    {
        get
        {
            return mTag;
        }
        set
        {
            mTag = value;
        }
    }

    public bool WebEnabled
    {
        get
        {
            return mWebEnabled;
        }
        set
        {
            mWebEnabled = value;
        }
    }

    /// <summary>
    /// Returns the value rather than the key, so the text form of an item is its value; a null
    /// value gives null.
    /// </summary>
    public override string ToString()
    {
        return mValue;
    }
}
