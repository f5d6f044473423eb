/*
 * Copies the properties marked with the DbSerializable attribute between an object and a
 * Hashtable, reading and writing each one by late binding and using the property name as the key.
 * Serialize first stores the object's assembly name, class namespace and runtime type under fixed
 * keys, then adds its marked readable properties. DeSerialize sets the marked writable properties
 * back from the bag. Both methods walk the type chain from the runtime type up to the root, record
 * the names they handle so a name is processed once, and honour an optional switch property that
 * can turn a marked property off. Only Boolean, String, integer, Double and enum property types
 * are handled; any other type raises an error.
 */
using Autodesk.Map.IM.Data.Tools;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Runtime;
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Forms.Designer
{
    /// <summary>
    /// Holds no state. Each call builds its own list of handled names, so one instance can be
    /// reused.
    /// </summary>
    class ControlSerializer
    {
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public void DeSerialize(object ctrl, Hashtable propertyBag)
        {
            PropertyInfo nextProperty;
            var ctrlType = ctrl.GetType();
            // Properties named in this list are skipped. It starts with Name, so a Name entry in
            // the bag is never written back. It grows as properties are handled, so a name reached
            // again from a base type is not set twice.
            ArrayList ignoreAttribute = new ArrayList();
            ignoreAttribute.Clear();
            ignoreAttribute.Add("Name");
            // Each pass inspects one level of the type chain, most derived first. GetProperties
            // also returns public inherited properties, so the same name can turn up on several
            // passes.
            do
            {
                foreach (PropertyInfo nextProperty_loopVariable in ctrlType.GetProperties())
                {
                    nextProperty = nextProperty_loopVariable;
                    // Read-only properties are passed over, even when they are marked.
                    if (nextProperty.CanWrite)
                    {
                        // get attributes
                        foreach (DbSerializable dbSerializable in nextProperty.GetCustomAttributes(typeof(DbSerializable), false))
                        {
                            if (ignoreAttribute.Contains(nextProperty.Name))
                            {
                            }
                            else
                            {
                                bool switchFlag;
                                // An empty or missing switch name means the property is always
                                // handled. Otherwise the switch property is read from the object
                                // and converted to a number: any nonzero value turns the property
                                // on, 0 skips it, and a value that can't be converted throws.
                                if ((dbSerializable.SwitchPropertyName ?? "") == "")
                                {
                                    switchFlag = true;
                                }
                                else
                                {
                                    switchFlag = (Conversions.ToLong(NewLateBinding.LateGet(ctrl, null, dbSerializable.SwitchPropertyName, new object[] { }, null, null, null)) == 0 ? false : true);
                                }

                                if (switchFlag == false)
                                {
                                }
                                else
                                {
                                    // Only a property whose switch is on is recorded here. One
                                    // that was switched off is not recorded, so it is checked
                                    // again on later passes up the chain.
                                    ignoreAttribute.Add(nextProperty.Name);
                                    switch (nextProperty.PropertyType.FullName ?? "")
                                    {
                                        case "System.Boolean":
                                        case "System.String":
                                        case "System.Int16":
                                        case "System.Int32":
                                        case "System.Int64":
                                        case "System.Long":
                                        case "System.Double":
                                            {
                                                // The bag value is passed on unchanged, and a
                                                // missing key gives null from the Hashtable.
                                                // Serialize stores numbers as strings, such as "42"
                                                // for an Int32, so this relies on the late-bound
                                                // setter converting them back.
                                                NewLateBinding.LateSet(ctrl, null, nextProperty.Name, new object[] { propertyBag[nextProperty.Name] }, null, null);
                                                break;
                                            }

                                        default:
                                            {
                                                // BaseType is null for interface types and for
                                                // Object itself, so such property types are
                                                // rejected. Raising the error throws, which ends the
                                                // whole call, and properties not yet reached stay
                                                // unset.
                                                if (nextProperty.PropertyType.BaseType is null)
                                                {
                                                    // Exception for the objecttype
                                                    Microsoft.VisualBasic.Information.Err().Raise(-2147221503, null, "Can not serialize Type " + nextProperty.PropertyType.FullName + " for " + ctrl.GetType().FullName + " -> " + nextProperty.Name, null, null);
                                                }
                                                else if (string.Equals(nextProperty.PropertyType.BaseType.FullName ?? "", "System.Enum"))
                                                {
                                                    // An enum is recognised because its direct base type
                                                    // is System.Enum. It is set from the bag value,
                                                    // which Serialize stores as a Long.
                                                    NewLateBinding.LateSet(ctrl, null, nextProperty.Name, new object[] { propertyBag[nextProperty.Name] }, null, null);
                                                }
                                                else
                                                {
                                                    // Exception for the objecttype
                                                    Microsoft.VisualBasic.Information.Err().Raise(-2147221503, null, "Can not serialize Type " + nextProperty.PropertyType.FullName + " for " + ctrl.GetType().FullName + " -> " + nextProperty.Name, null, null);
                                                }

                                                break;
                                            }
                                    }
                                }
                            }

                            // Only the first DbSerializable attribute on a property is used. The
                            // loop stops after it whether or not the property was handled.
                            break;
                        }
                    }
                }

                // Moves one level up the chain. The walk ends after Object, whose BaseType is
                // null.
                if (ctrlType.BaseType is not null)
                {
                    ctrlType = ctrlType.BaseType;
                }
                else
                {
                    break;
                }
            }
            while (true);
        }

        /// <summary>
        /// Hashtable.Add throws on a key that is already present. So the bag must not already hold
        /// any of these keys, and no marked property may be named AssemblyName, ClassNamespace or
        /// Type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public void Serialize(object ctrl, Hashtable propertyBag)
        {
            // Add these values so the serializer knows what to create when it deserializes
            propertyBag.Add("AssemblyName", NewLateBinding.LateGet(ctrl, null, "AssemblyName", new object[] { }, null, null, null));
            // AssemblyName and ClassNamespace are read by late binding, so ctrl must expose
            // readable members with these names or the call fails before any property is stored.
            propertyBag.Add("ClassNamespace", NewLateBinding.LateGet(ctrl, null, "ClassNamespace", new object[] { }, null, null, null));
            // Add the objecttype
            propertyBag.Add("Type", ctrl.GetType());
            PropertyInfo nextProperty;
            var ctrlType = ctrl.GetType();
            // Unlike DeSerialize, this list starts empty, so a marked Name property is written
            // here even though it is not read back.
            ArrayList ignoreAttribute = new ArrayList();
            ignoreAttribute.Clear();
            do
            {
                // Add each property that marked with DBSerializable attribute
                foreach (PropertyInfo nextProperty_loopVariable in ctrlType.GetProperties())
                {
                    nextProperty = nextProperty_loopVariable;
                    // Write-only properties are skipped here, even when they are marked.
                    if (nextProperty.CanRead)
                    {
                        // get attributes
                        foreach (DbSerializable dbSerializable in nextProperty.GetCustomAttributes(typeof(DbSerializable), false))
                        {
                            string key;
                            if (ignoreAttribute.Contains(nextProperty.Name))
                            {
                            }
                            else
                            {
                                bool switchFlag;
                                if ((dbSerializable.SwitchPropertyName ?? "") == "")
                                {
                                    switchFlag = true;
                                }
                                else
                                {
                                    // Same switch rule as DeSerialize: a named switch must read as
                                    // a nonzero number for the property to be stored.
                                    switchFlag = (Conversions.ToLong(NewLateBinding.LateGet(ctrl, null, dbSerializable.SwitchPropertyName, new object[] { }, null, null, null)) == 0 ? false : true);
                                }

                                if (switchFlag == false)
                                {
                                }
                                else
                                {
                                    key = nextProperty.Name;

                                    // Recording the name stops a property that is seen again on a
                                    // base type from being added twice, which would make
                                    // Hashtable.Add throw.
                                    ignoreAttribute.Add(nextProperty.Name);
                                    switch (nextProperty.PropertyType.FullName ?? "")
                                    {
                                        case "System.Boolean":
                                            {
                                                // Booleans are stored as the value itself, not as
                                                // text.
                                                propertyBag.Add(key, NewLateBinding.LateGet(ctrl, null, nextProperty.Name, new object[] { }, null, null, null));

                                                break;
                                            }

                                        case "System.String":
                                            {
                                                // Concatenating with an empty string turns the value
                                                // into a string.
                                                propertyBag.Add(key, Operators.ConcatenateObject(NewLateBinding.LateGet(ctrl, null, nextProperty.Name, new object[] { }, null, null, null), ""));

                                                break;
                                            }

                                        case "System.Int16":
                                        case "System.Int32":
                                        case "System.Int64":
                                        case "System.Long":
                                            {
                                                // Integers are stored as text, so an Int32 holding
                                                // 42 goes into the bag as "42".
                                                propertyBag.Add(key, Operators.ConcatenateObject(NewLateBinding.LateGet(ctrl, null, nextProperty.Name, new object[] { }, null, null, null), ""));

                                                break;
                                            }

                                        // every property type serilized should enumerate here
                                        // If it has new premitive type, we should add here.

                                        case "System.Double":
                                            {
                                                // Doubles are also stored as text, by the same
                                                // concatenation.
                                                propertyBag.Add(key, Operators.ConcatenateObject(NewLateBinding.LateGet(ctrl, null, nextProperty.Name, new object[] { }, null, null, null), ""));

                                                break;
                                            }

                                        default:
                                            {
                                                {
                                                    var withBlock = nextProperty.PropertyType;
                                                    // A property type with no base type cannot be
                                                    // stored, and raising the error throws, leaving the
                                                    // bag partly filled.
                                                    if (withBlock.BaseType is null)
                                                    {
                                                        // Exception for the objecttype
                                                        Microsoft.VisualBasic.Information.Err().Raise(-2147221503, null, "Can not serialize Type " + nextProperty.PropertyType.FullName + " for " + ctrl.GetType().FullName + " -> " + nextProperty.Name, null, null);
                                                    }
                                                    else if (string.Equals(nextProperty.PropertyType.BaseType.FullName ?? "", "System.Enum"))
                                                    {
                                                        // Enums are stored as their numeric value converted
                                                        // to Long, so a member whose underlying value is 2
                                                        // is stored as 2L rather than by name.
                                                        propertyBag.Add(key, Conversions.ToLong(NewLateBinding.LateGet(ctrl, null, nextProperty.Name, new object[] { }, null, null, null)));
                                                    }
                                                    else
                                                    {
                                                        // Exception for the objecttype
                                                        Microsoft.VisualBasic.Information.Err().Raise(-2147221503, null, "Can not serialize Type " + nextProperty.PropertyType.FullName + " for " + ctrl.GetType().FullName + " -> " + nextProperty.Name, null, null);
                                                    }
                                                }

                                                // Falls out of the switch after storing or rejecting
                                                // the value, leaving the attribute loop below to
                                                // stop.
                                                break;
                                            }
                                    }
                                }
                            }

                            // Only the first DbSerializable attribute on a property counts. The
                            // loop stops here whether or not a value was stored.
                            break;
                        }
                    }
                }

                // Climbs to the base type so properties declared higher up are also visited.
                if (ctrlType.BaseType is not null)
                {
                    ctrlType = ctrlType.BaseType;
                }
                else
                {
                    // Reached after Object, which has no base type, and ends the walk.
                    break;
                }
            }
            while (true);
        }
    }
}
