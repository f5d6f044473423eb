using System.Windows;

namespace Autodesk.MisaLor.Studio.UI.SymbolLibraryEditor
{
    /// <summary>
    /// Additional parameters to events fired by the providers.
    /// </summary>
    public class SymbolLibraryEventArgs
    {
        /// <summary>
        /// Set only by the constructors and exposed without setters, so an instance cannot change
        /// after construction.
        /// </summary>
        private string property;
        private object oldValue;
        private object newValue;
        private bool symbolsToBeAdded;

        /// <summary>
        /// Default constructor setting all values to the arguments
        /// </summary>
        /// <param name="property">The property being modified.</param>
        /// <param name="oldValue">The old value of the property.</param>
        /// <param name="newValue">The new value of the property.</param>
        public SymbolLibraryEventArgs(string property, object oldValue, object newValue)
        {
            this.property = property;
            this.oldValue = oldValue;
            this.newValue = newValue;

            // The three-argument form always sets SymbolsToBeAdded to true.
            symbolsToBeAdded = true;
        }

        /// <summary>
        /// Default constructor setting all values to the arguments
        /// </summary>
        /// <param name="property">The property being modified.</param>
        /// <param name="oldValue">The old value of the property.</param>
        /// <param name="newValue">The new value of the property.</param>
        /// <param name="symbolsToBeAdded">true if symbols must be added false otherwise.</param>
        public SymbolLibraryEventArgs(string property, object oldValue, object newValue, bool symbolsToBeAdded)
        {
            this.property = property;
            this.oldValue = oldValue;
            this.newValue = newValue;
            // The four-argument form lets the caller pass false so that symbols are not added.
            this.symbolsToBeAdded = symbolsToBeAdded;
        }

        /// <summary>
        /// Gets the name of the property being modified.
        /// </summary>
        public string Property
        {
            get
            {
                return property;
            }
        }

        /// <summary>
        /// Gets the old value of the property
        /// </summary>
        public object OldValue
        {
            get
            {
                return oldValue;
            }
        }

        /// <summary>
        /// Gets the new value of the property
        /// </summary>
        public object NewValue
        {
            get
            {
                return newValue;
            }
        }

        /// <summary>
        /// True if the symbol definition must be added into the symbol library
        /// </summary>
        public bool SymbolsToBeAdded
        {
            get
            {
                return symbolsToBeAdded;
            }
        }
    }
}
