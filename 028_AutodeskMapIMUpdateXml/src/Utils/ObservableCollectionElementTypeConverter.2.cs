using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Reflection;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Text;

namespace Autodesk.Map.IM.Update.Xml.Utils {
    /// <summary>
    /// By default a type converter is determined by the type of the property being displayed 
    /// in the grid, not the type of the element being converted. For collection-like controls 
    /// (such as our <see cref="ObservableCollection&lt;T&gt;"/>),
    /// the type converter for the collection cannot know how to convert strings into an item 
    /// of type T. The instance of the type converter must therefore know the element type. 
    /// Therefore we can assign a custom type converter to <see cref="ObservableCollection&lt;T&gt;"/>, 
    /// that type converter will be used regardless of the property type (which would be <see cref="ObservableCollection&lt;T&gt;"/>).
    /// </summary>
    public class ObservableCollectionElementTypeConverter : TypeConverter {

        /// <summary>
        /// Reports true only for a generic IList property whose first type argument either
        /// implements IConvertible or has a public constructor taking one string, because
        /// ConvertFrom can build elements only in these two ways.
        /// </summary>
        public override bool CanConvertFrom([CanBeNull] ITypeDescriptorContext context, [NotNull] Type sourceType)
        {
            // Without a property descriptor there is no collection type to inspect, so the
            // decision goes to the base converter.
            if (context == null || context.PropertyDescriptor == null || context.PropertyDescriptor.PropertyType == null)
                return base.CanConvertFrom(context, sourceType);

            Type collectionType = context.PropertyDescriptor.PropertyType;
            // if this requester is not for a generic type, we can't support it
            if (!collectionType.IsGenericType)
                return false;

            // The check runs against the open generic definition, e.g. ObservableCollection<>,
            // which still implements the non-generic IList.
            Type collectionGenericType = collectionType.GetGenericTypeDefinition();
            // if it's not a list, we don't care what it is:
            if (!typeof(IList).IsAssignableFrom(collectionGenericType))
                return false;

            Type elementType = collectionType.GetGenericArguments()[0];

            if (typeof(IConvertible).IsAssignableFrom(elementType))
                return true;
            if (GetConstructorWithStringParam(elementType) != null)
                return true;

            return false;
        }

        [CanBeNull]
        public override object ConvertFrom([CanBeNull] ITypeDescriptorContext context, [CanBeNull] CultureInfo culture,
                                           [CanBeNull] object value)
        {
            // A null context falls back to the base, which does not convert strings, because the
            // property type is needed to choose the element type.
            if (context == null)
                return base.ConvertFrom(context, culture, value);

            var stringValue = value as string;
            if (stringValue != null) {
                // CanConvertFrom checked that PropertyDescriptor is not null, but this method does
                // not check it again.
                Type collectionType = context.PropertyDescriptor.PropertyType;
                if (collectionType.IsGenericType) {
                    Type elementType = collectionType.GetGenericArguments()[0];
                    // The collection type needs a public parameterless constructor. A new, empty
                    // collection is returned on every call rather than the existing list being
                    // changed.
                    var collection = (IList) Activator.CreateInstance(collectionType);
                    // The text is split on ';' with empty parts dropped and each part trimmed, so
                    // "a; ;b;" gives two elements, "a" and "b". Whitespace-only parts are kept as
                    // empty strings, so the middle part here is converted as "".
                    var substrings = stringValue.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string substring in substrings) {
                        var element = substring.Trim();
                        object actualValue;

                        if (typeof(IConvertible).IsAssignableFrom(elementType)) {
                            // Convert.ChangeType parses the text in the culture given by the grid,
                            // so "1,5" becomes a double only in a culture that uses a decimal
                            // comma.
                            actualValue = Convert.ChangeType(element, elementType, culture);
                        } else {
                            ConstructorInfo constructor = GetConstructorWithStringParam(elementType);
                            if (constructor == null) {
                                throw new InvalidOperationException(
                                    "Control flow shouldn't run into this branch since the implementation of CanConvertFrom should avoid that with returning false.");
                            }
                            try {
                                // Constructor exceptions arrive wrapped in
                                // TargetInvocationException. They are rethrown as
                                // NotSupportedException with the inner exception, so the grid
                                // shows the real cause.
                                actualValue = constructor.Invoke(new object[] {element});
                            }
                            catch (TargetInvocationException ex) {
                                throw new NotSupportedException(
                                    String.Format(Properties.Resources.ExceptionTextUnableToConvertValueToRequiredType,
                                                  element), ex.InnerException);
                            }
                        }
                        collection.Add(actualValue);
                    }

                    // An input with no usable parts, such as "" or ";;", gives an empty collection
                    // rather than null.
                    return collection;
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertTo([CanBeNull] ITypeDescriptorContext context, [NotNull] Type destinationType)
        {
            // The property type must be known to confirm that the value is a list.
            if (context == null)
                return base.CanConvertTo(context, destinationType);
            // Only convertions to string are supported:
            if (destinationType == typeof(string) && typeof(IList).IsAssignableFrom(context.PropertyDescriptor.PropertyType))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        [CanBeNull]
        public override object ConvertTo([CanBeNull] ITypeDescriptorContext context, [CanBeNull] CultureInfo culture,
                                         [CanBeNull] object value, [NotNull] Type destinationType)
        {
            if (context == null)
                return base.ConvertTo(context, culture, value, destinationType);

            // A null collection is shown as an empty cell.
            if (value == null)
                return null;
            
            if (destinationType == typeof(string)) {
                // per default all items are "visible" and included into the string
                Func<object, bool> filterFunc = node => true;

                // The editor service is cast to Control only to find its hosting form. If the form
                // implements INodeFilterProvider, it decides which items are shown in the text.
                var control = context.GetService(typeof (IWindowsFormsEditorService)) as Control;
                if (control != null) {
                    // get the owner form
                    var iNodeFilterProvider = control.FindForm() as INodeFilterProvider;
                    if (iNodeFilterProvider != null) {
                        filterFunc = iNodeFilterProvider.NodeFilter;
                    }
                }

                var builder = new StringBuilder();
                // The cast assumes that the value is enumerable, which CanConvertTo makes sure of
                // only for IList property types.
                var elements = (IEnumerable) value;
                foreach (var element in elements) {
                    if (filterFunc(element)) {
                        builder.Append(GetTextForObject(element, culture)).Append("; ");
                    }
                }

                // Each item is followed by "; ". Cutting the last two characters turns "a; b; "
                // into "a; b", which matches the format that ConvertFrom splits.
                if (builder.Length > 0)
                    return builder.ToString(0, builder.Length - 2); //we strip off the last separator

                // An empty collection, or one whose items were all filtered out, gives null
                // instead of an empty string.
                return null;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        [CanBeNull]
        private static ConstructorInfo GetConstructorWithStringParam([NotNull] Type type)
        {
            // An abstract type cannot be built with a constructor, so it counts as having none.
            if (type.IsAbstract)
                return null;
            return type.GetConstructor(new Type[] {typeof (string)});
        }

        /// <summary>
        /// Returns equivalent string representation for a given object.
        /// </summary>
        /// <param name="o">Object which should be represented as string.</param>
        /// <param name="culture">Culture used for conversion.</param>
        /// <returns>String representation of the object.</returns>
        [CanBeNull]
        private static string GetTextForObject([CanBeNull] object o, [CanBeNull] IFormatProvider culture)
        {
            if (o == null)
                return null;

            string currentPropertyValueText = null;
            var type = o.GetType();

            // if the type defines a default property, its value is displayed
            if (type.IsDefinedCached(typeof (DefaultPropertyAttribute), true)) {
                var defaultPropertyAttribute =
                    (DefaultPropertyAttribute[]) type.GetCustomAttributes(typeof (DefaultPropertyAttribute), true);
                // Only the first DefaultPropertyAttribute is used. If the property it names does
                // not exist, the code falls back to Name.
                PropertyInfo defaultPropInfo = type.GetProperty(defaultPropertyAttribute[0].Name);
                if (defaultPropInfo != null) {
                    var propValue = defaultPropInfo.GetValue(o, null);
                    if (propValue != null)
                        currentPropertyValueText = ObjectToString(propValue, culture);
                }
            }
            // otherwise the value of a "Name" property is displayed, if there is one
            if (string.IsNullOrEmpty(currentPropertyValueText)) {
                PropertyInfo nameProperty = type.GetProperty("Name");
                if (nameProperty != null) {
                    var value = nameProperty.GetValue(o, null);
                    if (value != null)
                        currentPropertyValueText = ObjectToString(value, culture);
                }
            }


            // fall back to ToString-method in case no value could be determined so far
            if (string.IsNullOrEmpty(currentPropertyValueText))
                currentPropertyValueText = ObjectToString(o, culture);

            return currentPropertyValueText;
        }

        [NotNull]
        private static string ObjectToString([NotNull] object propValue, [CanBeNull] IFormatProvider culture)
        {
            // IFormattable values are formatted with the grid culture, so numbers and dates match
            // the culture used when the text is parsed back.
            if (propValue is IFormattable)
                return ((IFormattable) propValue).ToString(null, culture);

            return propValue.ToString();
        }
    }

    /// <summary>
    /// Hands every editing call to the SQL editor from the globally registered ISqlEditorService.
    /// If no such service is registered, it falls back to a plain UITypeEditor, which offers no
    /// editing.
    /// </summary>
    internal class ExternalSqlEditor : UITypeEditor
    {
        private UITypeEditor sqlEditor;

        internal UITypeEditor SqlEditor
        {
            get
            {
                // The service is looked up on the first use rather than at construction. After
                // this, the editor that was found, or the fallback, is kept for the life of this
                // instance.
                if(sqlEditor == null)
                {
                    ISqlEditorService service = (ISqlEditorService)Services.ServiceRegistry.GlobalServices.GetService(typeof(ISqlEditorService));
                    if (service != null)
                    {
                        sqlEditor = service.Editor;
                    }
                }
                if(sqlEditor == null)
                {
                    sqlEditor = new UITypeEditor();
                }
                return sqlEditor;
            }
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return SqlEditor.EditValue(context, provider, value);
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return SqlEditor.GetPaintValueSupported(context);
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return SqlEditor.GetEditStyle(context);
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            SqlEditor.PaintValue(e);
        }

        public override bool IsDropDownResizable
        {
            get
            {
                return SqlEditor.IsDropDownResizable;
            }
        }
    }
}
