/*
 * Stores string values under keys that are trimmed and upper-cased before every lookup and write,
 * so " name " and "NAME" address the same entry. SetValue overwrites an existing key. GetValue
 * returns an empty string for a missing key, so only ContainsKey distinguishes a missing key from
 * a stored empty value.
 */
using System.Collections;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Specialized;

/// <summary>
/// This class is designed to share simple values, key value pairs.
/// </summary>
public class SharedValueCollection
{
    private Hashtable mItems;

    public SharedValueCollection()
    {
        mItems = new Hashtable();
    }

    public bool ContainsKey(string key)
    {
        key = key.Trim().ToUpper();
        var result = mItems.ContainsKey(key);
        return result;
    }

    public void SetValue(string key, string value)
    {
        key = key.Trim().ToUpper();

        if (mItems.ContainsKey(key))
        {
            mItems[key] = value;
        }
        else
        {
            mItems.Add(key, value);
        }
    }

    public string GetValue(string key)
    {
        key = key.Trim().ToUpper();
        string result;
        if (mItems.ContainsKey(key))
        {
            result = Conversions.ToString(mItems[key]);
        }
        else
        {
            result = "";
        }

        return result;
    }
}
