/*
 * Builds a case-insensitive catalogue of public types and namespaces from the assemblies in a
 * VbCodeTextBox's References, then answers reflection queries over it for code completion. Refresh
 * fills the two dictionaries once through AddDll, and Reset empties them so the next Refresh
 * reloads. FindType and FindNamespace read only those caches. AddListMembers, FindMemberType and
 * GetHint walk a type and then each of its base types. GetParams and GetTypeString turn method
 * signatures into VB-style text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;
using System.IO;
using Microsoft.VisualBasic;

namespace Autodesk.Map.IM.Forms.Desktop.Scripting
{
    class ClassInspector
    {
         /// <summary>
         /// Only its References list is read, by Refresh.
         /// </summary>
         private VbCodeTextBox mTextBox;

        /// <summary>
        /// Maps each upper-cased full type name to its Type; the first assembly to supply a name
        /// keeps it.
        /// </summary>
        private Dictionary<string, Type> mClassNamesList = new Dictionary<string, Type>();
        /// <summary>
        /// Maps each upper-cased namespace to its spelling as first seen, so lookups ignore case
        /// while FindNamespace can still show the original casing.
        /// </summary>
        private Dictionary<string, string> mNamespaces = new Dictionary<string, string>();

        public ClassInspector(VbCodeTextBox TextBox)
        {
            mTextBox = TextBox;
        }
        /// <summary>
        /// Returns the live dictionary itself, so callers see later loads and a Reset; keys look
        /// like "SYSTEM.STRING".
        /// </summary>
        public IDictionary<string, Type> ClassNamesList
        {
            get { return mClassNamesList; }
        }
        /// <summary>
        /// Adds the public properties, non-special methods and fields of classItem and of each base
        /// type, walking up until BaseType is null. A name already in the list is not added again,
        /// so an override or overload shows once. The list is not cleared here.
        /// </summary>
        public void AddListMembers(Type classItem, ListBox list)
        {
            bool go;
            bool match = false;
            do
            {
                // add all the members
                foreach (PropertyInfo info in classItem.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public))
                {
                    if (info.DeclaringType.Equals(classItem) == true && list.Items.Contains(info.Name) == false)
                    {
                        list.Items.Add(info.Name);
                    }
                }
                match = false;
                // add all the methods
                foreach (MethodInfo methodInfo in classItem.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public))
                {
                    if (methodInfo.DeclaringType.Equals(classItem) == true)
                    {
                        // match is set again for every declared method, so one hidden method does
                        // not hide the next.
                        match = true;
                        // Methods flagged SpecialName, such as the get_Text and set_Text accessors
                        // behind a property, are skipped, so only the property name appears.
                        if ((methodInfo.Attributes & MethodAttributes.SpecialName) == 0)
                        {
                            foreach (System.Attribute attribute in methodInfo.GetCustomAttributes(false))
                            {
                                // The attribute's full name is matched upper-cased with InStr; an
                                // EditorBrowsable state of Never keeps the method out of the list.
                                if ((Strings.InStr(attribute.GetType().FullName.ToUpper(), "System.ComponentModel.EditorBrowsableAttribute".ToUpper(), Microsoft.VisualBasic.CompareMethod.Binary)) > 0)
                                {
                                    if (((System.ComponentModel.EditorBrowsableAttribute)attribute).State.ToString() == "Never")
                                    {
                                        match = false;
                                    }
                                }
                            }
                            if (match && !list.Items.Contains(methodInfo.Name)) list.Items.Add(methodInfo.Name);
                        }
                    }
                }

                // if it is an Enum, we dont want to show values__
                if (!classItem.IsEnum)
                {
                    // Without DeclaredOnly, inherited fields come back too; the DeclaringType test
                    // keeps only this level's fields and leaves the base ones to a later pass.
                    foreach (FieldInfo info in classItem.GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public))
                    {
                        if ((info.DeclaringType.Equals(classItem) && info.IsPublic && !list.Items.Contains(info.Name)))
                        {
                            list.Items.Add(info.Name);
                        }
                    }
                }
                // check for the base type members
                // stop if we are at the end of the line
                if (classItem.BaseType == null)
                {
                    // BaseType is null only for System.Object and for interfaces, which ends the
                    // walk.
                    go = false;
                }
                else
                {
                    // Reassigning the parameter moves the next pass to the parent, e.g. Button,
                    // then ButtonBase, Control, and on up to Object.
                    go = true;
                    // goto the base item
                    classItem = classItem.BaseType;
                }
            } while (go != false);
        }

        // generates the list of parameters for this method
        public string GetParams(ParameterInfo[] parameters)
        {
            // Example: a signature (ref int count, string name) gives "ByRef count As Integer,
            // ByVal name As String"; with no parameters the result is an empty string.
            string result = string.Empty;
            // returns a list of the method's params
            string constraint = null; // byval or byref

            foreach (ParameterInfo paramInfo in parameters)
            {
                string type = paramInfo.ParameterType.ToString();
                // A by-ref parameter type prints with a trailing '&', e.g. "System.Int32&";
                // stripping it lets GetTypeString match the plain name.
                if (type.EndsWith("&", StringComparison.Ordinal))
                {
                    type = type.Substring(0, type.Length - 1);
                    constraint = "ByRef ";
                }
                else
                {
                    constraint = "ByVal ";
                }

                // Every entry ends with ", ", so the last two characters are cut below.
                result = result + constraint + paramInfo.Name + " As " + GetTypeString(type) + ", ";
            }

            // remove the last comma and space
            if (!string.IsNullOrEmpty(result))
            {
                result = result.Substring(0, result.Length - 2);
            }

            return result;
        }

        /// <summary>
        /// Returns the type of the public property or field called name, ignoring case, searching
        /// theType and then each base type. The most derived match wins, and a property wins over a
        /// field at the same level. Methods are not searched, and null means no match. Example:
        /// Button with "forecolor" gives System.Drawing.Color, found at the Control level.
        /// </summary>
        public Type FindMemberType(Type theType, string name)
        {
            Type result = null;
            name = name.Trim().ToUpper();
            do
            {
                // see if it is a property
                foreach (PropertyInfo info in theType.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public))
                {
                    if (info.DeclaringType.Equals(theType) && info.Name.ToUpper() == name)
                    {
                        result = info.PropertyType;
                        return result;
                    }
                }

                // see if it is a field
                if (!theType.IsEnum)
                {
                    foreach (FieldInfo info in theType.GetFields(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public))
                    {
                        if ((info.DeclaringType.Equals(theType) && info.IsPublic && info.Name.ToUpper() == name))
                        {
                            result = info.FieldType;
                            return result;
                        }
                    }
                }

                // dont go too far
                if (theType.BaseType == null)
                {
                    break;
                }
                else
                {
                    theType = theType.BaseType;
                }
            } while (true);

            return result;
        }
        /// <summary>
        /// Maps a full CLR type name to the word shown in hints, e.g. System.Int32 gives Integer
        /// and System.Void gives an empty string. Any unlisted name, including arrays such as
        /// "System.Int32[]", is returned as given.
        /// </summary>
        public string GetTypeString(string typeName)
        {
            string result = null;
            switch (typeName)
            {
                case "System.Void":
                    result = "";
                    break;
                case "System.Object":
                    result = "Object";
                    break;
                case "System.Boolean":
                    result = "Boolean";
                    break;
                case "System.Byte":
                    result = "Byte";
                    break;
                case "System.SByte":
                    result = "sbyte";
                    break;
                case "System.Char":
                    result = "char";
                    break;
                case "System.Enum":
                    result = "enum";
                    break;
                case "System.Int16":
                    result = "short";
                    break;
                case "System.Int32":
                    result = "Integer";
                    break;
                case "System.Int64":
                    result = "Long";

                    break;
                case "System.UInt16":
                    result = "ushort";
                    break;
                case "System.UInt32":
                    result = "uint";
                    break;
                case "System.UInt64":
                    result = "ulong";
                    break;
                case "System.Single":
                    result = "float";
                    break;
                case "System.Double":
                    result = "double";
                    break;
                case "System.Decimal":
                    result = "decimal";
                    break;
                case "System.String":
                    result = "String";
                    break;
                default:
                    result = typeName;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Empties both caches. Refresh skips its work while any class name is cached, so only
        /// after this does it reload.
        /// </summary>
        public void Reset()
        {
            mClassNamesList.Clear();
            mNamespaces.Clear();
        }

        public void Refresh()
        {
            // check to see if already loaded
            if (mClassNamesList.Count > 0)
            {
                // Later changes to References take effect only after Reset.
                return;
            }

            // load classnames from referenced dlls
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            string dllName = null;
            mClassNamesList.Clear();

            // load all the dlls
            foreach (string item in mTextBox.References)
            {
                dllName = item;
                // References load in order, so when two assemblies define the same full name, the
                // earlier one keeps the entry.
                AddDll(dllName);
            }
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        private void AddDll(string dllName)
        {
            System.Reflection.Assembly asm = null;
            string asmName = null;
            // A reference that exists on disk is loaded from that path; anything else is treated
            // as an assembly name such as "System.Drawing" and resolved by Assembly.Load.
            if (File.Exists(dllName))
            {
                asm = System.Reflection.Assembly.LoadFrom(dllName);
                asmName = Path.GetFileNameWithoutExtension(dllName);
            }
            else
            {
                asmName = dllName;
                asm = System.Reflection.Assembly.Load(dllName);
            }
            if (asm == null)
            {
                return;
            }

            foreach (Type assemblyType in asm.GetTypes())
            {
                // get the  namespacess
                if (!string.IsNullOrEmpty(assemblyType.Namespace))
                {
                    // Namespaces are recorded for every type that has one, even non-public ones,
                    // so a namespace can be offered without any listed class.
                    if (mNamespaces.ContainsKey(assemblyType.Namespace.ToUpper()) == false)
                    {
                        mNamespaces.Add(assemblyType.Namespace.ToUpper(), assemblyType.Namespace);
                    }

                    // get all the actual Classnames
                    if (assemblyType.IsPublic && mClassNamesList.ContainsKey(assemblyType.FullName.ToUpper()) == false)
                    {
                        // Type.IsPublic is false for nested types, so only top-level public types
                        // with a namespace enter the list.
                        mClassNamesList.Add(assemblyType.FullName.ToUpper(), assemblyType);
                    }
                }
            }

        }


        //' returns a the type found that matches the fullclassname string
        public Type FindType(string className)
        {
            // The key must equal an upper-cased full name; the indexer throws KeyNotFoundException
            // for an unknown name.
            className = className.ToUpper().Trim();
            return mClassNamesList[className];
        }

        //' returns a list of namspaces and class names that match the keyword
        public void FindNamespace(string keyWord, ListBox list)
        {
            // The trailing dot makes "SYSTEM" match "SYSTEM.DRAWING" but not "SYSTEMX".
            string word = keyWord.ToUpper() + ".";
            // get namespace names
            foreach (KeyValuePair<string, string> kvp in mNamespaces)
            {

                if ((kvp.Key.StartsWith(word, StringComparison.Ordinal)))
                {
                    // Mid is 1-based, so keyWord.Length + 2 skips the keyword and its dot: for
                    // "System", "System.Windows.Forms" adds "Windows.Forms" with its inner dot
                    // kept.
                    list.Items.Add(Strings.Mid(kvp.Value, keyWord.Length + 2));
                }
            }

            // get class names from namespaces
            foreach (KeyValuePair<string, Type> kvp in mClassNamesList)
            {
                if ((kvp.Key.StartsWith(word, StringComparison.Ordinal)))
                {
                    Type t = kvp.Value;
                    string tm = Strings.Mid(t.FullName, keyWord.Length + 2);
                    // Only classes directly in the typed namespace are added: "System.String"
                    // gives "String", while "System.Collections.ArrayList" leaves
                    // "Collections.ArrayList", which holds a dot and is skipped.
                    if ((Strings.InStr(tm, ".", Microsoft.VisualBasic.CompareMethod.Binary)) == 0)
                    {
                        list.Items.Add(tm);
                    }
                }
            }
        }



        // gets the description for this method name

        public string GetHint(Type classItem, string itemName)
        {
            // Collects one line per overload whose name equals itemName case-sensitively, across
            // the type and its base types, e.g. "IndexOf(ByVal value As Char)". Lines end in CR
            // LF; an empty string means none matched.
            string result = null;
            result = "";
            bool go;
            do
            {
                // add all the methods
                bool match = false;
                foreach (MethodInfo methodInfo in classItem.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public))
                {
                    if (methodInfo.DeclaringType.Equals(classItem) == true)
                    {
                        match = true;
                        if ((methodInfo.Attributes & MethodAttributes.SpecialName) == 0)
                        {
                            foreach (System.Attribute attribute in methodInfo.GetCustomAttributes(false))
                            {
                                if ((Strings.InStr(attribute.GetType().FullName.ToUpper(), "System.ComponentModel.EditorBrowsableAttribute".ToUpper(), Microsoft.VisualBasic.CompareMethod.Binary)) > 0)
                                {
                                    if (((System.ComponentModel.EditorBrowsableAttribute)attribute).State.ToString() == "Never")
                                    {
                                        match = false;
                                    }
                                }
                            }
                            // UBound of an empty parameter array is -1, so a method with no
                            // parameters adds nothing to the hint.
                            if (match && methodInfo.Name == itemName && Information.UBound(methodInfo.GetParameters(), 1) != -1)
                                result = result + methodInfo.Name + "(" + GetParams(methodInfo.GetParameters()) + ")" + "\r\n";
                        }
                    }
                }

                // check for base type members
                // if at end of the line, stop
                if (classItem.BaseType == null)
                {
                    go = false;
                }
                else
                {
                    go = true;
                    // Overloads inherited from base classes are appended after those of the
                    // derived type.
                    classItem = classItem.BaseType;
                }
            } while (go != false);

            return result;
        }

    }
}
