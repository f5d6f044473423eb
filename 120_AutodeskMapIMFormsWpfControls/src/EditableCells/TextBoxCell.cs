/*
 * Edits a cell's Value through a TextBox created as the cell's adorning element. The box's Text is
 * bound two-way to this cell's Value. The text is captured when the box gains keyboard focus. When
 * focus is lost, the cell leaves edit mode and raises TextUpdated with the old and new text if
 * they differ. Return or F2 also ends edit mode while editing.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Autodesk.Map.IM.Forms.WpfControls.EditableCells
{
    public class TextBoxCell : EditableCell
    {
        // ========================
        // Members
        // ========================
        private TextBox textBox;
        /// <summary>
        /// Text as it was when the box last gained keyboard focus. It is compared against the
        /// current text on focus loss.
        /// </summary>
        private string originalValue;
      
        // ========================
        // Overrides
        // ========================
        protected override UIElement CreateAdorningElement()
        {
            textBox = new TextBox();

            // The box copies the cell's own alignment, so it lines up the same way inside the
            // adorner.
            textBox.HorizontalAlignment = HorizontalAlignment;
            textBox.VerticalAlignment = VerticalAlignment;

            InitializeBindings();
            HookUpEvents();

            return textBox;
        }

        /// <summary>
        /// Occurs when the value of the text box is updated.
        /// </summary>
        public event PropertyChangedEventHandler TextUpdated;

        
        // ========================
        // Initialization methods
        // ========================
       private void InitializeBindings()
       {
           Binding b = new Binding("Value");
           b.Mode = BindingMode.TwoWay;
           // Every keystroke is pushed to Value at once, instead of only when focus is lost.
           b.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
           b.Source = this;
           
           textBox.SetBinding(TextBox.TextProperty, b);
       }

       private void HookUpEvents()
       {
           textBox.KeyDown += OnTextBoxKeyDown;

           textBox.LostKeyboardFocus += OnTextBoxLostKeyboardFocus;
           textBox.GotKeyboardFocus += OnTextBoxGotKeyboardFocus;
       }

       private void HandleIfTextChanges(string oldString, string newString)
       {
           // Copying to a local keeps a handler removed between the null check and the call from
           // causing a null invocation.
           PropertyChangedEventHandler textUpdated = TextUpdated;

           // Example: "abc" edited and restored to "abc" raises nothing, while "abc" to "abd"
           // raises one event.
           if(textUpdated != null && !oldString.Equals(newString))
           {
               textUpdated(this, new TextBoxCellTextUpdatedEventArgs(oldString, newString));
           }
       }
        
        // ========================
        // Events
        // ========================
        private void OnTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (this.IsInEditMode)
            {
                // Leave edit mode when Return or F2 is hit
                if (e.Key == Key.Return || e.Key == Key.F2)
                {
                    IsInEditMode = false;
                    couldSwitchToEditMode = false;
                }
            }
        }

        private void OnTextBoxLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Edit mode is left before the change is reported, so TextUpdated handlers see the
            // cell out of edit mode.
            IsInEditMode = false;

            HandleIfTextChanges(originalValue, textBox.Text);
        }

        private void OnTextBoxGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            originalValue = textBox.Text;
        }
    }

    /// <summary>
    /// Carries the old and new text of one edit through a PropertyChanged-style event.
    /// </summary>
    public class TextBoxCellTextUpdatedEventArgs : PropertyChangedEventArgs
    {
        /// <summary>
        /// The property name is empty, so handlers must read OldText and NewText rather than
        /// PropertyName.
        /// </summary>
        public TextBoxCellTextUpdatedEventArgs(string oldValue, string newValue) : base(string.Empty)
        {
            OldText = oldValue;
            NewText = newValue;
        }

        public string OldText { get; private set; }

        public string NewText { get; private set; }
    }


 
}
