/*
 * Models preference settings as typed objects that hold a current value and raise Changed only
 * when a different value is assigned. Model classes expose these objects through public static
 * properties. GetModelProperties finds them by reflection over the model's assembly, records each
 * one's PropertyInfo so Path can name it, and caches the list per model type. BackingStore
 * subclasses persist or reload a model by overriding SaveProperty and RestoreProperty, while Save
 * and Restore wrap the per-property loop in Begin and End hooks.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using System.Reflection;
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI.PreferenceFramework
{
    public class ModelProperty
    {
        /// <summary>
        /// Maps a model Type to the ArrayList of its ModelProperty objects. GetModelProperties
        /// fills it once per model and never clears it, so later calls return the same list.
        /// </summary>
        static Hashtable modelProperties = new Hashtable();
        /// <summary>
        /// Only GetModelProperties sets this, so Path works only after that method has run for the
        /// model that owns this property.
        /// </summary>
        PropertyInfo propertyInfo;

        protected ModelProperty(object defaultValue)
        {
            this.mValue = defaultValue;
        }

        protected void RaiseValueChanged()
        {
            if (Changed != null)
                Changed(this, System.EventArgs.Empty);
        }

        public event EventHandler Changed;

        public string Path
        {
            get
            {
                return GetPath(propertyInfo);
            }
        }

        /// <summary>
        /// Nested type names use '+', which becomes '.', so property X on type A.B+C gives
        /// "A.B.C.X".
        /// </summary>
        static string GetPath(PropertyInfo pi)
        {
            return pi.DeclaringType.FullName.Replace("+", ".") + "." + pi.Name;
        }
        public static ArrayList GetModelProperties(Type model)
        {
            ArrayList list = (ArrayList)ModelProperty.modelProperties[model];
            if (list == null)
            {
                list = new ArrayList();
                // Visits every class in the model's assembly whose full name begins with the
                // model's full name. This takes in nested types named Model+Inner, and also any
                // other class whose name merely starts with the same text.
                foreach (Type type in model.Assembly.GetTypes())
                {
                    if (type.IsClass && type.FullName.StartsWith(model.FullName, StringComparison.Ordinal))
                    {
                        foreach (PropertyInfo prop in type.GetProperties())
                        {
                            // Matches only types whose direct base is ModelProperty, such as
                            // BoolProperty or IntArrayProperty, so a class derived from one of
                            // those is not picked up. GetValue with a null target reads a static
                            // property.
                            if (prop.PropertyType.BaseType == typeof(ModelProperty))
                            {
                                ModelProperty mp = (ModelProperty)prop.GetValue(null, null);
                                mp.propertyInfo = prop;
                                list.Add(mp);
                            }
                        }
                    }
                }

                ModelProperty.modelProperties.Add(model, list);
            }

            return list;
        }
        protected object mValue;
    }

    public class BoolProperty : ModelProperty
    {
        public BoolProperty(bool defaultValue) : base(defaultValue)
        {
        }
        public bool Value
        {
            get
            {
                return (bool)mValue;
            }
            set
            {

                // Assigning an equal value does nothing, so Changed fires only on a real change.
                if ((bool)mValue != value)
                {
                    this.mValue = value;
                    RaiseValueChanged();
                }
            }
        }
    }

    public class IntProperty : ModelProperty
    {
        public IntProperty(int defaultValue) : base(defaultValue)
        {
        }

        public int Value
        {
            get
            {
                return (int)mValue;
            }
            set
            {
                if ((int)mValue != value)
                {
                    this.mValue = value;
                    RaiseValueChanged();
                }
            }
        }
    }

    public class BoolArrayProperty : ModelProperty
    {
        public BoolArrayProperty(bool[] defaultValue) : base(defaultValue)
        {
        }
        public bool[] Value
        {
            get
            {
                return (bool[])mValue;
            }
            set
            {
                // Compares array references, not contents: assigning a new array with the same
                // elements raises Changed, while editing elements of the current array in place
                // does not.
                if ((bool[])mValue != value)
                {
                    this.mValue = value;
                    RaiseValueChanged();
                }
            }
        }
    }

    public class IntArrayProperty : ModelProperty
    {
        public IntArrayProperty(int[] defaultValue)
            : base(defaultValue)
        {
        }
        public int[] Value
        {
            get
            {
                return (int[])mValue;
            }
            set
            {
                if ((int[])mValue != value)
                {
                    mValue = value;
                    RaiseValueChanged();
                }
            }
        }
    }

    public abstract class BackingStore
    {
        protected BackingStore()
        {
        }

        /// <summary>
        /// Visits properties in the cached order from GetModelProperties, with BeginSave before the
        /// first and EndSave after the last, so a subclass can open and flush its store around the
        /// loop.
        /// </summary>
        public void Save(Type model)
        {
            BeginSave(model);
            foreach (ModelProperty p in ModelProperty.GetModelProperties(model))
                SaveProperty(model, p);
            EndSave(model);
        }

        protected abstract void SaveProperty(Type model, ModelProperty source);

        protected virtual void BeginSave(Type model)
        {
        }

        protected virtual void EndSave(Type model)
        {
        }

        /// <summary>
        /// Mirrors Save: BeginRestore, then RestoreProperty for each discovered property, then
        /// EndRestore.
        /// </summary>
        public void Restore(Type model)
        {
            BeginRestore(model);
            foreach (ModelProperty p in ModelProperty.GetModelProperties(model))
                RestoreProperty(model, p);
            EndRestore(model);
        }

        protected abstract void RestoreProperty(Type model, ModelProperty destination);

        protected virtual void BeginRestore(Type model)
        {
        }

        protected virtual void EndRestore(Type model)
        {
        }
    }
}
