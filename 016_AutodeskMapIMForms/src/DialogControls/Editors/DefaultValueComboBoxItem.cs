/*
 * Holds one entry of the default-value combo box: a display name, a tooltip description, the
 * stored key and the enum type it stands for. For patterned types it also holds the placeholder,
 * the prompt resource key and the format specifier that the dialog uses when it turns a choice
 * into a stored default. Two items are equal when they are the same instance or when their keys
 * match in a case-sensitive comparison.
 */
using System;
using System.Reflection;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors;

[Obfuscation(Exclude = true)]
internal class DefaultValueComboBoxItem : IEquatable<DefaultValueComboBoxItem>
{
    private string _Name;

    private string _Description;

    private string _Key;

    private AttributeDefaultValueType _Type;

    private AttributeDefaultValueType _DefaultTypeReference;

    private string _UserDefinedValuePattern;

    private string _UserDefinedValueNameResourceKey;

    private string _FormatSpecifier;

    /// <summary>
    /// Starts with both type fields at None and an empty format specifier. Name, Key and the
    /// pattern fields stay null until set, and the dialog tests them with null-or-empty checks.
    /// </summary>
    public DefaultValueComboBoxItem()
    {
        Type = AttributeDefaultValueType.None;
        DefaultTypeReference = AttributeDefaultValueType.None;
        FormatSpecifier = string.Empty;
    }

    public string Name
    {
        get
        {
            return _Name;
        }
        set
        {
            _Name = value;
        }
    }

    public string Description
    {
        get
        {
            return _Description;
        }
        set
        {
            _Description = value;
        }
    }

    public string Key
    {
        get
        {
            return _Key;
        }
        set
        {
            _Key = value;
        }
    }

    public AttributeDefaultValueType Type
    {
        get
        {
            return _Type;
        }
        set
        {
            _Type = value;
        }
    }

    /// <summary>
    /// For a user-defined item, this is the type parsed from its stored text. The dialog treats a
    /// UserDefined item with a None reference as an unrecognised entry and validates it as free
    /// text.
    /// </summary>
    public AttributeDefaultValueType DefaultTypeReference
    {
        get
        {
            return _DefaultTypeReference;
        }
        set
        {
            _DefaultTypeReference = value;
        }
    }

    /// <summary>
    /// Placeholder inside Key that the dialog replaces with the user's input. Null or empty means
    /// the key is stored as it is.
    /// </summary>
    public string UserDefinedValuePattern
    {
        get
        {
            return _UserDefinedValuePattern;
        }
        set
        {
            _UserDefinedValuePattern = value;
        }
    }

    public string UserDefinedValueNameResourceKey
    {
        get
        {
            return _UserDefinedValueNameResourceKey;
        }
        set
        {
            _UserDefinedValueNameResourceKey = value;
        }
    }

    public string FormatSpecifier
    {
        get
        {
            return _FormatSpecifier;
        }
        set
        {
            _FormatSpecifier = value;
        }
    }

    /// <summary>
    /// An item with a name hashes by that name. An item with a null or empty name falls back to the
    /// object's identity hash.
    /// </summary>
    public int GetHashCode()
    {
        int result;
        if (string.IsNullOrEmpty(Name))
        {
            result = base.GetHashCode();
        }
        else
        {
            result = Name.GetHashCode();
        }
        return result;
    }

    /// <summary>
    /// Keys are compared in binary, case-sensitive mode, so "ABC" and "abc" differ. A null argument
    /// is never equal.
    /// </summary>
    public bool Equals(DefaultValueComboBoxItem? otherCmbItem)
    {
        bool result;
        if (otherCmbItem == null)
        {
            result = false;
        }
        else if (ReferenceEquals(this, otherCmbItem) || Operators.CompareString(Key, otherCmbItem.Key, TextCompare: false) == 0)
        {
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Any object that is not a DefaultValueComboBoxItem becomes null through the cast and so
    /// compares unequal.
    /// </summary>
    public override bool Equals(object? obj)
    {
        return Equals(obj as DefaultValueComboBoxItem);
    }
}
