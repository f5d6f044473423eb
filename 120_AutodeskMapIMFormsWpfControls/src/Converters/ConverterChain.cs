using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms.WpfControls.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Forms.WpfControls.Converters
{
    /// <summary>Chains several value converters into a single value converter. Takes the data in the source section into the first value converter and chains the result of each value converter into the next one until the end of the chain. The result of the last value converter is then displayed in the target area.</summary>
    [ContentProperty("Converters")]
    public class ConverterChain : IValueConverter
    {
        /// <summary>Holds the internal collection of value converters. Use the exposed property to add value converters.</summary>
        private readonly ObservableCollection<IValueConverter> converters =
            new ObservableCollection<IValueConverter>();

        /// <summary>Holds the attributes of all value converters and caches them so through reflection to be faster.</summary>
        private readonly Dictionary<IValueConverter, ValueConversionAttribute> cachedAttributes =
            new Dictionary<IValueConverter, ValueConversionAttribute>();

        /// <summary>Constructor. Also attaches an event handler to keep track of all value converters.</summary>
        public ConverterChain()
        {
            // Subscribed before any item can exist, so every converter, including those added as
            // XAML content, is validated and cached.
            this.converters.CollectionChanged += this.OnConvertersCollectionChanged;
        }

        /// <summary>Gets the value converters.</summary>
        /// <value>The converters.</value>
        [NotNull]
        public ObservableCollection<IValueConverter> Converters
        {
            get { return this.converters; }
        }

        /// <summary>Performs conversions from the data source into the content of the target element of the binding. Conversions take place in a chain, starting with the first value converter all the way to the last value converter.</summary>
        /// <returns>A converted value that is used in the binding target element.</returns>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target element.</param>
        /// <param name="parameter">Contains an array of parameter objects that is used to pass information to all the value converters in the chain. The array must contain as many elements as there are value converters in the chain or null should be passed to get the unaltered result out from this method.</param>
        /// <param name="culture">Use parameter to pass the information of which culture to use to format the value of the source binding.</param>
        /// <exception cref="T:System.ArgumentException">Occurs if parameter is neither null nor an array.</exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException">Occurs if parameter is an array, but not of the same length as the collection of value converters.</exception>
        [CanBeNull]
        [BlameCallerForException(typeof(ArgumentOutOfRangeException))]
        object IValueConverter.Convert([CanBeNull] object value, [NotNull] Type targetType, [CanBeNull] object parameter, [CanBeNull] CultureInfo culture)
        {
            // Fails before any converter runs if the parameter array length differs from the chain
            // length. A null parameter gives each converter a null parameter.
            var parameters = this.GetConverterParameters(parameter);

            // An empty chain returns the value unchanged.
            object result = value;
            for (int i = 0; i < this.Converters.Count; ++i)
            {
                var converter = this.Converters[i];
                // Each intermediate step is asked for the source type declared by the next
                // converter. Only the last step gets the binding's own target type.
                var convertTargetType = this.GetTargetType(i, targetType, true);
                result = converter.Convert(result, convertTargetType, parameters[i], culture);
                // DoNothing stops the chain and goes straight to the binding, so later converters
                // never receive it.
                if (result == Binding.DoNothing)
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>Performs conversions from the content of the target element of the binding into the data source. Conversions take place in a chain, starting with the last value converter all the way to the first value converter.</summary>
        /// <returns>A converted value that is used in the binding source.</returns>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">Contains an array of parameter objects that is used to pass information to all the value converters in the chain. The array must contain as many elements as there are value converters in the chain or null should be passed to get the unaltered result out from this method.</param>
        /// <param name="culture">Use parameter to pass the information of which culture to use to format the value of the target binding.</param>
        /// <exception cref="T:System.ArgumentException">Occurs if parameter is neither null nor an array.</exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException">Occurs if parameter is an array, but not of the same length as the collection of value converters.</exception>
        [CanBeNull]
        [BlameCallerForException(typeof(ArgumentOutOfRangeException))]
        object IValueConverter.ConvertBack([CanBeNull] object value, [NotNull] Type targetType, [CanBeNull] object parameter, [CanBeNull] CultureInfo culture)
        {
            var parameters = this.GetConverterParameters(parameter);

            object result = value;
            // Runs from the last converter back to the first, the reverse of the Convert order.
            for (int i = this.Converters.Count - 1; i > -1; --i)
            {
                var converter = this.Converters[i];
                // In reverse, each step targets the TargetType declared by the preceding
                // converter. The first converter gets the type the binding asked for.
                var convertTargetType = this.GetTargetType(i, targetType, false);
                result = converter.ConvertBack(result, convertTargetType, parameters[i], culture);
                if (result == Binding.DoNothing)
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>If there are any more value converters in the chain, it gets the type of the next value converter, otherwise it simply returns the tentative target type.</summary>
        /// <returns>A type.</returns>
        /// <param name="converterIndex">The index of the current value converter.</param>
        /// <param name="finalTargetType">The final target type.</param>
        /// <param name="convert">tru if and only if called from IValueConverter.Convert, false if and only if called from IValueConverter.ConvertedBack.</param>
        [NotNull]
        protected virtual Type GetTargetType(int converterIndex, [NotNull] Type finalTargetType, bool convert)
        {
            // Example for three converters in Convert: index 0 gets the SourceType of
            // Converters[1], index 1 gets the SourceType of Converters[2], and index 2 gets
            // finalTargetType.
            IValueConverter nextConverter = null;

            if (convert)
            {
                if (converterIndex < (this.Converters.Count - 1))
                {
                    nextConverter = this.Converters[converterIndex + 1];
                    // Reports the index of a null entry instead of failing on the dictionary
                    // lookup below.
                    if (nextConverter == null)
                    {
                        throw new InvalidOperationException("The Converters collection of the ValueConverterGroup contains a null reference at index: " + (converterIndex + 1).ToString());
                    }
                }
            }
            else
            {
                if (converterIndex > 0)
                {
                    nextConverter = this.Converters[converterIndex - 1];
                    if (nextConverter == null)
                    {
                        throw new InvalidOperationException("The Converters collection of the ValueConverterGroup contains a null reference at index: " + (converterIndex - 1).ToString());
                    }
                }
            }

            if (nextConverter != null)
            {
                // Relies on the cache filled by OnConvertersCollectionChanged. A converter absent
                // from it throws KeyNotFoundException.
                var conversionAttribute = this.cachedAttributes[nextConverter];
                // Convert needs the input type of the next converter. ConvertBack needs the output
                // type, TargetType, of the previous one.
                return convert ? conversionAttribute.SourceType : conversionAttribute.TargetType;
            }

            return finalTargetType;
        }

        /// <summary>Validates all value converters added to the internal collection to ensure that they are decorated with the proper ValueConversionAttribute attribute and caches the information.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event arguments.</param>
        /// <exception cref="T:System.InvalidOperationException">Occurs if a value converter added to the collection of value converters is not decorated with the ValueConversionAttribute attribute exactly once.</exception>
        private void OnConvertersCollectionChanged([NotNull] object sender, [NotNull] NotifyCollectionChangedEventArgs e)
        {
            IList changedItems = null;

            // Move needs no handling because the cache is keyed by instance, not by position.
            if (e.Action == NotifyCollectionChangedAction.Add ||
                e.Action == NotifyCollectionChangedAction.Replace)
            {
                // new or replacement items detected
                changedItems = e.NewItems;
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // cleanup removed items
                foreach (IValueConverter converter in e.OldItems)
                {
                    this.cachedAttributes.Remove(converter);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // cleanup the cache and validate everything again
                this.cachedAttributes.Clear();
                // A reset event carries no item list, so the whole current collection is validated
                // again.
                changedItems = this.converters;
            }

            if ((changedItems != null) && (changedItems.Count > 0))
            {
                foreach (IValueConverter converter in changedItems)
                {
                    // The inherit argument is false, so the attribute must be declared on the
                    // converter's own class, not only on a base class.
                    var attributes = converter.GetType().GetCustomAttributes(typeof(ValueConversionAttribute), false);
                    // Exactly one attribute is required because GetTargetType reads SourceType and
                    // TargetType from it.
                    if (attributes.Length != 1)
                    {
                        throw new InvalidOperationException(
                            "All value converters added to a ValueConverterGroup must be decorated with the ValueConversionAttribute attribute exactly once.");
                    }
                    // Adding an instance already in the cache throws ArgumentException from the
                    // dictionary, so each instance can appear only once in the chain.
                    this.cachedAttributes.Add(converter, (ValueConversionAttribute) attributes[0]);
                }
            }
        }

        /// <summary>Takes the given parameter and tries to extract an array of parameter objects from it that is to be used in the chain of value converters.</summary>
        /// <returns>Returns an array of parameter objects.</returns>
        /// <param name="parameter">The parameter that was passed into the Convert or ConvertBack method.</param>
        /// <exception cref="T:System.ArgumentException">Occurs if parameter is neither null nor an array.</exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException">Occurs if parameter is an array, but not of the same length as the collection of value converters.</exception>
        [NotNull]
        private object[] GetConverterParameters([CanBeNull] object parameter)
        {
            object[] parameters;

            // Null yields an array of nulls, one per converter.
            if (parameter == null)
            {
                parameters = new object[this.Converters.Count];
            }
            else if (parameter is object[])
            {
                parameters = (object[])parameter;
            }
            else if (parameter is Array)
            {
                // Value-type arrays such as int[] are not object[], so their elements are copied
                // into a new object[] as boxed values.
                var arrayParameter = (Array)parameter;
                parameters = new object[arrayParameter.Length];
                arrayParameter.CopyTo(parameters, 0);
            }
            else
            {
                throw new ArgumentException(Resources.ExceptionConverterParameterNotProperlySet, "parameter");
            }

            // Parameters match converters by position. For example, three converters need an array
            // of length three, with null for any converter that takes no parameter.
            if (parameters.Length != this.Converters.Count)
            {
                throw new ArgumentOutOfRangeException("parameter", parameter, Resources.ExceptionConverterParameterInvalidNumberOfArguments);
            }

            return parameters;
        }
    }
}
